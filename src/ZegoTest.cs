/*
 * Test screen for room audio built on ZegoManager. Init downloads a bundle from the PackageConfig
 * FTP url, instantiates its Canvas prefab and finds the UI Root camera. Start hides that camera,
 * switches BGM state off and subscribes to room-user and room-stream messages. Each message's JSON
 * updates alreadyPull, pulling new IDs and stopping IDs that leave. Button handlers enter or leave
 * room "0", push or stop the microphone stream, and pause or resume one random pull.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using static Common.AppInterface;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using Random = UnityEngine.Random;

public class ZegoTest : MonoBehaviour {

    const string roomId = "0";

    private static GameObject nguiCamera;
    private string randomCloseId;
    public static void Init() {
        GameDefine.Mono.StartCoroutine(Download());
        ZegoManager.instance.Init();
    }

    /// <summary>
    /// The legacy WWW request waits for the whole bundle. Unload(false) frees the bundle but keeps
    /// the instantiated Canvas. Start uses nguiCamera, so it depends on this having finished.
    /// </summary>
    private static IEnumerator Download() {
        var url = PackageConfig.Singleton.GetFtpUrl();
        url += "/Abs_2022/Android/testzego";
        Debug.Log(url);
        var web = new WWW(url);
        yield return web;
        var bundle = web.assetBundle;
        Instantiate(bundle.LoadAsset<GameObject>("Canvas"));
        bundle.Unload(false);
        nguiCamera = GameObject.Find("UI Root/Camera");
    }

    private void Start() {
        nguiCamera.SetActive(false);
        BGMModule.GetBGM().SetDataState(false);
        Messenger<string>.AddListener(ZegoManager.Event_Chatroom_onRoomUserUpdate, RoomIdChange);
        Messenger<string>.AddListener(ZegoManager.Event_Chatroom_onRoomStreamUpdate, StreamIdChange);
    }

    private void RoomIdChange(string text) {
        Debug.Log("RoomIdChange:" + text);
        // Each userID from roomList is passed straight to PullStream as a stream ID. Example: type
        // "0" with users a and b pulls both, skipping any already pulled.
        var jsonData = LitJson.JsonMapper.ToObject(text);
        string type = jsonData["type"].ToString(); // 0进 1出
        List<string> roomIds = new List<string>();
        var roomList = jsonData["roomList"];
        for (int i = 0, length = roomList.Count; i < length; i++) {
            roomIds.Add(roomList[i]["userID"].ToString());
        }

        if (type == "0") {
            foreach (var roomId in roomIds) {
                if (!alreadyPull.Contains(roomId)) {
                    //订阅其他在线玩家
                    ZegoManager.instance.PullStream(roomId);
                    alreadyPull.Add(roomId);
                }
            }
        } else {
            foreach (var roomId in roomIds) {
                if (alreadyPull.Contains(roomId)) {
                    ZegoManager.instance.StopPullStream(roomId);
                    alreadyPull.Remove(roomId);
                }
            }
        }
    }

    /// <summary>
    /// Keeps the same bookkeeping as RoomIdChange, but reads streamList[].streamID. Both handlers
    /// share alreadyPull, so an ID added by either one is not pulled twice.
    /// </summary>
    private void StreamIdChange(string text) {
        Debug.Log("StreamIdChange:" + text);
        var jsonData = LitJson.JsonMapper.ToObject(text);
        string type = jsonData["type"].ToString(); // 0进 1出
        List<string> streamIds = new List<string>();
        var roomList = jsonData["streamList"];
        for (int i = 0, length = roomList.Count; i < length; i++) {
            streamIds.Add(roomList[i]["streamID"].ToString());
        }

        if (type == "0") {
            foreach (var streamId in streamIds) {
                if (!alreadyPull.Contains(streamId)) {
                    //订阅其他在线玩家
                    ZegoManager.instance.PullStream(streamId);
                    alreadyPull.Add(streamId);
                }
            }
        } else {
            foreach (var streamId in streamIds) {
                if (alreadyPull.Contains(streamId)) {
                    ZegoManager.instance.StopPullStream(streamId);
                    alreadyPull.Remove(streamId);
                }
            }
        }
    }

    private List<string> alreadyPull = new List<string>();

    private void StreamChange(string list) {
    }

    #region 输入框等
    public void OnClickEnterRoom() {
        ZegoManager.instance.EnterVoiceRoom(roomId);
    }

    public void OnClickExitRoom() {
        ZegoManager.instance.LogoutRoom(roomId);
    }

    public void OnClickOpenMicrophone() {
        ZegoManager.instance.PushStream();
    }

    // 随机关闭一个玩家，再次调用恢复，测试会不会没声了
    public void OnClickRandomClose() {
        // Only one ID can be closed at a time, and the closed ID stays in alreadyPull.
        if (alreadyPull.Count > 0 && string.IsNullOrEmpty(randomCloseId)) {
            randomCloseId = alreadyPull[Random.Range(0, alreadyPull.Count)];
            ZegoManager.instance.StopPullStream(randomCloseId);
        }
    }

    /// <summary>
    /// Re-pulls the ID closed by OnClickRandomClose and clears randomCloseId so that another ID can
    /// be closed.
    /// </summary>
    public void ResumePull() {
        if (!string.IsNullOrEmpty(randomCloseId)) {
            ZegoManager.instance.PullStream(randomCloseId);
            randomCloseId = null;
        }
    }

    public void OnClickCloseMicrophone() {
        ZegoManager.instance.StopPushStream();
    }
    #endregion
    /// <summary>
    /// Undoes Start by restoring the camera and BGM state and removing both listeners, so the
    /// messenger keeps no reference to this destroyed component.
    /// </summary>
    private void OnDestroy() {
        nguiCamera.SetActive(true);
        BGMModule.GetBGM().SetDataState(true);
        Messenger<string>.RemoveListener(ZegoManager.Event_Chatroom_onRoomUserUpdate, RoomIdChange);
        Messenger<string>.RemoveListener(ZegoManager.Event_Chatroom_onRoomStreamUpdate, StreamIdChange);
    }

    public void OnClose() {
        Destroy(this.gameObject);
    }
}
