/*
 * Wraps the ZEGO voice SDK, through ZegoSDKManager, behind a lazily created singleton. It covers
 * initialization, room login and logout, stream push and pull, range audio and broadcast messages.
 * Most public methods first call CheckNeedCloseZego and do nothing when the EFunctionSWitch_Mike
 * switch is closed for the player. SDK callbacks update canUse or rebroadcast their data through
 * Messenger under the Event_Chatroom names. The last logged-in room id is kept in PlayerPrefs, so
 * EnterVoiceRoom can log out of it before entering a new room.
 */
using System.Collections.Generic;
using System.Text;
using ClientData;
using UnityEngine;
using Common;
using Common.Messenger;
using JallaRa.Network.Utility;

public class ZegoManager
{
    private string roomID;
    /// <summary>
    /// Set true on login or reconnect and false on logout or any failure. Of the shown methods,
    /// only UpdateSelfPosition reads it.
    /// </summary>
    private bool canUse = false;


    /// <summary>
    /// Listeners should subscribe with these fields rather than retyped strings, since two of the
    /// values capitalize "On" differently from their field names.
    /// </summary>
    public static string Event_Chatroom_onRoomStreamUpdate = "Event_Chatroom_onRoomStreamUpdate";
    public static string Event_Chatroom_onRoomUserUpdate = "Event_Chatroom_onRoomUserUpdate";
    public static string Event_Chatroom_onPlayerQualityUpdate = "Event_Chatroom_onPlayerQualityUpdate";
    public static string Event_Chatroom_onPublisherQualityUpdate = "Event_Chatroom_onPublisherQualityUpdate";
    public static string Event_Chatroom_onCapturedSoundLevelUpdate = "Event_Chatroom_onCapturedSoundLevelUpdate";
    public static string Event_Chatroom_onRemoteSoundLevelUpdate = "Event_Chatroom_onRemoteSoundLevelUpdate";
    public static string Event_Chatroom_onIMRecvBroadcastMessage = "Event_Chatroom_OnIMRecvBroadcastMessage";
    public static string Event_Chatroom_onRangeRoomUserUpdate = "Event_Chatroom_OnRangeRoomUserUpdate";
    /// <summary>
    /// PlayerPrefs key for the saved room id; an empty value means no room is recorded.
    /// </summary>
    private const string ZEGOROOMKEY = "zegoroomidkey";


    private string userID;
    private string otherUserID;

    private static ZegoManager m_instance;

    public static ZegoManager instance
    {
        get
        {
            if (m_instance == null)
                m_instance = new ZegoManager();
            return m_instance;
        }
    }

    #region 初始化
    /// <summary>
    /// 检查是否需要关闭ZEGO
    /// </summary>
    /// <returns></returns>
    public bool CheckNeedCloseZego()
    {
        // Returns true, meaning skip all voice work, whenever the player's EFunctionSWitch_Mike
        // system is not open.
        var close= !CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_Mike);
        return close;
    }

    /// <summary>
    /// 初始化 对SDK进行初始化
    /// </summary>
    public void Init()
    {
        if (CheckNeedCloseZego()) return;
        // InitZegoAppId has to run first, because the SDK Init below reads the GameConfig values
        // that it writes.
        InitZegoAppId();

        PluginSDKManager.Singleton.PluginInit();

        ZegoSDKManager.Singleton.Init(GameConfig.ZEGO_APPID, GameConfig.ZEGO_SIGN);
    }
    /// <summary>
    /// 初始化ZEGO
    /// </summary>
    public void InitRangeAudio()
    {
        if (CheckNeedCloseZego()) return;
        InitZegoAppId();
        PluginSDKManager.Singleton.PluginInit();
        // Follows the same order as Init, but starts the range audio mode and passes this manager
        // to the SDK wrapper.
        ZegoSDKManager.Singleton.InitRangeAudio(GameConfig.ZEGO_APPID, GameConfig.ZEGO_SIGN, this);
    }

    /// <summary>
    /// 初始化ZEGO的id
    /// </summary>
    private void InitZegoAppId()
    {
        GameConfig.ZEGO_APPID = 0;
        GameConfig.ZEGO_SIGN = "YOUR_ZEGO_APP_SIGN";
    }

    /// <summary>
    /// 房间状态改变
    /// </summary>
    /// <param name="roomId"></param>
    /// <param name="state"></param>
    /// <param name="errorCode"></param>
    /// <param name="extendedData"></param>
    public void OnRoomStateChanged(string roomId, ZEGO.ZegoRoomStateChangedReason state, int errorCode, string extendedData) {
        try
        {
            // The check sits inside the try, so an exception from a handler is logged and does not
            // propagate back to the SDK callback's caller.
            if (CheckNeedCloseZego()) return;
            switch (state)
            {
                case ZEGO.ZegoRoomStateChangedReason.Logining:
                    Debug.Log("语音房登录中");
                    break;

                case ZEGO.ZegoRoomStateChangedReason.Logined:
                    Debug.Log("语音房登录成功");
                    // Only a successful login records the room id; a reconnect sets canUse again
                    // but leaves the saved id as it is.
                    canUse = true;
                    //使用playerprefs，记录进入的房间的key，防止卡死后没退出causing下次进入失败
                    SaveRoomId(roomId);
                    break;

                case ZEGO.ZegoRoomStateChangedReason.LoginFailed:
                    Debug.Log("语音房登录失败:" + errorCode);
                    // Login, reconnect, kick-out and logout failures all share RooMCannotUse,
                    // which clears canUse and shows the localized tip followed by the error code.
                    RooMCannotUse(errorCode);
                    break;

                case ZEGO.ZegoRoomStateChangedReason.Reconnecting:
                    Debug.Log("语音房重连中");
                    break;

                case ZEGO.ZegoRoomStateChangedReason.Reconnected:
                    canUse = true;
                    Debug.Log("语音房重连成功");
                    break;

                case ZEGO.ZegoRoomStateChangedReason.ReconnectFailed:
                    Debug.Log("语音房重连失败:" + errorCode);
                    RooMCannotUse(errorCode);
                    break;

                case ZEGO.ZegoRoomStateChangedReason.KickOut:
                    Debug.Log("语音房被踢出房间:" + errorCode);
                    RooMCannotUse(errorCode);
                    break;

                case ZEGO.ZegoRoomStateChangedReason.Logout:
                    canUse = false;
                    Debug.Log("语音房退出房间");
                    // Saving an empty string clears the record, so EnterVoiceRoom treats the next
                    // entry as having no stale room.
                    SaveRoomId("");
                    break;

                case ZEGO.ZegoRoomStateChangedReason.LogoutFailed:
                    Debug.Log("语音房退出房间失败:" + errorCode);
                    RooMCannotUse(errorCode);

                    break;

            }
        }
        catch (System.Exception e)
        { 
            Debug.LogError("zego room state change error:" + e);
        }
    }

    private void RooMCannotUse(int errorCode)
    {
        canUse = false;
        UIMessageMgr.ShowMessageTips(Localization.Get("语音房连接失败:") + errorCode);
    }

    #endregion

    #region ZegoSDK控制的接口
    /// <summary>
    /// 进入发言房间
    /// </summary>
    /// <param name="roomID"></param>
    public void EnterVoiceRoom(string roomID)
    {
        if (CheckNeedCloseZego()) return;
        //如果上次卡死退出，离开这个房间
        var lastroomid = PlayerPrefs.GetString(ZEGOROOMKEY, "");
        // Any saved id is logged out first, even one equal to the room about to be entered. The
        // player's role id then serves as the SDK user id.
        if (!string.IsNullOrEmpty(lastroomid))
        {
            LogoutRoom(lastroomid);
        }
   
        uint roleID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
        Debug.Log(string.Format("EnterZegoRoom, roomID:{0}, roleID:{1}", roomID, roleID));

        ZegoSDKManager.Singleton.LoginRoom(roomID, roleID.ToString());
    }

    public void SwitchRoom(string fromRoomID,string toRoomID)
    {
        if (CheckNeedCloseZego()) return;
        ZegoSDKManager.Singleton.SwitchRoom(fromRoomID, toRoomID);
    }

    /// <summary>
    /// 记录进入的房间id
    /// </summary>
    /// <param name="roomID"></param>
    private void SaveRoomId(string roomID)
    {
        PlayerPrefs.SetString(ZEGOROOMKEY, roomID);
    }
    /// <summary>
    /// 退出房间
    /// </summary>
    /// <param name="roomID"></param>
    public void LogoutRoom(string roomID)
    {
        if (CheckNeedCloseZego()) return;
        Debug.Log("ZeGo.LogoutRoom,roleid:"+roomID);
        ZegoSDKManager.Singleton.LogoutRoom(roomID);
    }
    /// <summary>
    /// 拉取音频流
    /// </summary>
    /// <param name="roleID"></param>
    public void PullStream(string roleID)
    {
        if (CheckNeedCloseZego()) return;
        uint _id = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
        // The player's own role id is skipped, so no stream is pulled for oneself. Example: with
        // role 1001, PullStream("1001") does nothing, while PullStream("1002") opens that voice.
        if (roleID != _id.ToString())
        {
            Debug.Log("#sdk ChatroomVoiceMgr.PullStream,roleid:" + roleID);
            ZegoSDKManager.Singleton.OpenVoice(roleID);
        }

    }


    /// <summary>
    /// 停止拉取音频流
    /// </summary>
    /// <param name="roleId"></param>
    public void StopPullStream(string roleID)
    {
        if (CheckNeedCloseZego()) return;
        Debug.Log("#sdk ChatroomVoiceMgr.StopPullStream,roleid:" + roleID);
        // Unlike PullStream, this does not compare against the player's own id.
        ZegoSDKManager.Singleton.CloseVoice(roleID.ToString());
    }
    /// <summary>
    /// 推流
    /// </summary>
    public void PushStream()
    {
        if (CheckNeedCloseZego()) return;
        uint _id = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
        Debug.Log("#sdk ChatroomVoiceMgr.PushStream,roleID:" + _id);
        // The player's role id is used as the published stream id; StopPushStream uses the id only
        // for its log line.
        ZegoSDKManager.Singleton.OpenMicrophone(_id.ToString());
    }
    /// <summary>
    /// 停止推流
    /// </summary>
    public void StopPushStream()
    {
        if (CheckNeedCloseZego()) return;
        uint _id = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
        Debug.Log("#sdk ChatroomVoiceMgr.StopPushStream,roleid:" + _id);
        ZegoSDKManager.Singleton.CloseMicrophone();
    }
    /// <summary>
    /// 设置变声类型
    /// </summary>
    /// <param name="sound"></param>
    private void SoundChangeType(int sound)
    {
        ZegoSDKManager.Singleton.ZegoSoundChangeType(sound);
    }

    /// <summary>
    /// 是否开启对本人音频流大小的监测
    /// </summary>
    /// <param name="millisecond"></param>
    public void StartSoundLevelMonitor(uint millisecond)
    {
        if (CheckNeedCloseZego()) return;
        ZegoSDKManager.Singleton.StartSoundLevelMonitor(millisecond);
    }
    /// <summary>
    /// 开启视频预览预览
    /// </summary>
    public void StartPreview()
    {
        if (CheckNeedCloseZego()) return;
        ZegoSDKManager.Singleton.StartPreview();
    }
    /// <summary>
    /// 停止对本人音频流大小的监测
    /// </summary>
    public void StopSoundLevelMonitor()
    {
        if (CheckNeedCloseZego()) return;
        ZegoSDKManager.Singleton.StopSoundLevelMonitor();
    }
    /// <summary>
    /// 退出游戏的时候释放
    /// </summary>
    public void onDestory()
    {
        if (CheckNeedCloseZego()) return;
        ZegoSDKManager.Singleton.ondestory();
    }
    /// <summary>
    /// 设置本人麦克风音量大小
    /// </summary>
    /// <param name="volume"></param>
    private void SetCaptureVolume(int volume)
    {
        ZegoSDKManager.Singleton.SetMicrophone(volume);
    }
    /// <summary>
    /// 设置音量
    /// </summary>
    /// <param name="otheruserid"></param>
    /// <param name="volume"></param>
    private void SetPlayVolume(string otheruserid, int volume)
    {
        ZegoSDKManager.Singleton.SetPlayVolume(otheruserid, volume);
    }

    /// <summary>
    /// 设置音量
    /// </summary>
    /// <param name="volume"></param>
    private void SetAllPlayStreamVolume(int volume)
    {
        ZegoSDKManager.Singleton.SetAllPlayVolume( volume);
    }
    /// <summary>
    /// 本人音频监测回调
    /// </summary>
    /// <param name="soundLevel"></param>
    public void OnCapturedSoundLevelUpdate(float soundLevel)
    {
        if (CheckNeedCloseZego()) return;
        // Sound levels are rebroadcast unchanged to Messenger listeners and are not stored here.
        Messenger<float>.Broadcast(Event_Chatroom_onCapturedSoundLevelUpdate, soundLevel);
    }
    /// <summary>
    /// 其他人音频监测回调
    /// </summary>
    /// <param name="soundLevels"></param>
    public void OnRemoteSoundLevelUpdate(Dictionary<string, float> soundLevels)
    {
        if (CheckNeedCloseZego()) return;
        Messenger<Dictionary<string, float>>.Broadcast(Event_Chatroom_onRemoteSoundLevelUpdate, soundLevels);
    }
    /// <summary>
    /// 开始录音
    /// </summary>
    private void StartAudio(string filepath, string filename)
    {
    }

    /// <summary>
    /// 暂停录音
    /// </summary>
    private void PauseRecording()
    {
    }
    /// <summary>
    /// 恢复录音
    /// </summary>
    private void ResumeRecording()
    {
    }


    /// <summary>
    /// 停止录音
    /// </summary>
    private void StopRecording()
    {
    }

    /// <summary>
    /// 播放录音
    /// </summary>
    /// <param name="filepath"></param>
    private void PlayingAudio(string filepath)
    {
    }

    /// <summary>
    /// 暂停播放录音
    /// </summary>
    private void PausePlaying()
    {
    }
    /// <summary>
    /// 恢复播放录音
    /// </summary>
    private void ResumePlaying()
    {
    }
    /// <summary>
    /// 停止播放录音
    /// </summary>
    private void StopPlayingAudio()
    {
    }

    private void AudioDestroy()
    {
    }

    //范围音频sdk
    //范围音频房间人数变化
    //userlist对整个玩家列表拿到按这个列表刷新即可
    public void OnRangeRoomUserUpdate(string roomID, ZEGO.ZegoUpdateType updateType, List<ZEGO.ZegoUser> userList, uint userCount)
    {
        if (CheckNeedCloseZego()) return;
        // Forwards the range room's full user list, with its update type and count, to listeners.
        Messenger<string, ZEGO.ZegoUpdateType, List<ZEGO.ZegoUser>, uint>.Broadcast(Event_Chatroom_onRangeRoomUserUpdate, roomID, updateType, userList, userCount);

    }
    /// <summary>
    /// 广播受到消息
    /// </summary>
    /// <param name="roomID"></param>
    /// <param name="messageList"></param>
    public void OnIMRecvBroadcastMessage(string roomID, List<ZEGO.ZegoBroadcastMessageInfo> messageList)
    {
        if (CheckNeedCloseZego()) return;
        // Broadcast messages are forwarded per room to listeners and are not parsed here.
        Messenger<string, List<ZEGO.ZegoBroadcastMessageInfo>>.Broadcast(Event_Chatroom_onIMRecvBroadcastMessage, roomID, messageList);
    }

    //发送信息
    public void SendBroadcastMessage(string roomID, string pos_msg)
    {
        if (CheckNeedCloseZego()) return;
        ZegoSDKManager.Singleton.SendBroadcastMessage(roomID, pos_msg);
    }

    /// <summary>
    /// 位置更新
    /// </summary>
    /// <param name="userID">用户ID</param>
    /// <param name="position">位置xyz，3个素</param>
    public void UpdateAudioSource(string userID, float[] position)
    {
        if (CheckNeedCloseZego()) return;
        ZegoSDKManager.Singleton.UpdateAudioSource(userID, position);
    }
    //自己位置信息
    public void UpdateSelfPosition(float[] position, float[] axisForward, float[] axisRight, float[] axisUp)
    {
        if (CheckNeedCloseZego()) return;
        // Position updates made before login, or after a logout or failure, are dropped rather
        // than queued.
        if (canUse)
        {
            ZegoSDKManager.Singleton.UpdateSelfPosition(position, axisForward, axisRight, axisUp);
        }



    }

    /// <summary>
    /// 设置音频可听见范围
    /// </summary>
    /// <param name="range"></param>
    public void SetAudioReceiveRange(float range)
    {
        if (CheckNeedCloseZego()) return;
        ZegoSDKManager.Singleton.SetAudioReceiveRange(range);
    }

    /// <summary>
    /// 设置音频接收范围的最小值和最大值
    /// </summary>
    /// <param name="reciveRangeMin"></param>
    /// <param name="reciveRangeMax"></param>
    public void SetAudioReceiveRangeAdvanced(float reciveRangeMin, float reciveRangeMax)
    {
        if (CheckNeedCloseZego()) return;
        ZegoSDKManager.Singleton.SetAudioReceiveRangeAdvanced(reciveRangeMin, reciveRangeMax);
    }

    /// <summary>
    /// 是否开启立体声效果
    /// </summary>
    /// <param name="enable"></param>
    public void EnableSpatializer(bool enable)
    {
        if (CheckNeedCloseZego()) return;
        ZegoSDKManager.Singleton.EnableSpatializer(enable);
    }

    /// <summary>
    /// 开启，关闭麦克风
    /// </summary>
    /// <param name="enable"></param>
    public void EnableMicrophone(bool enable)
    {
        if (CheckNeedCloseZego()) return;
        // Enabling also unmutes and disabling also mutes, because MuteMicrophone treats true as
        // mute. Both calls go to the SDK in that order.
        ZegoSDKManager.Singleton.EnableMicrophone(enable);
        MuteMicrophone(!enable);
    }
    /// <summary>
    /// 静音
    /// </summary>
    /// <param name="enable"></param>
    public void MuteMicrophone(bool enable)
    {
        if (CheckNeedCloseZego()) return;
        // Despite the parameter name, true mutes the microphone.
        ZegoSDKManager.Singleton.MuteMicrophone(enable);
    }

    /// <summary>
    /// 开启关闭耳机
    /// </summary>
    /// <param name="enable"></param>
    public void EnableSpeaker(bool enable)
    {
        if (CheckNeedCloseZego()) return;
        ZegoSDKManager.Singleton.EnableSpeaker(enable);
    }
    //设置小队名称
    public void SetTeamID(string teamID)
    {
        if (CheckNeedCloseZego()) return;
        ZegoSDKManager.Singleton.SetTeamID(teamID);
    }

    /// <summary>
    /// 设置音频范围类型
    /// </summary>
    /// <param name="mode"></param>
    public void SetRangeAudioMode(ZEGO.ZegoRangeAudioMode mode)
    {
        if (CheckNeedCloseZego()) return;
        ZegoSDKManager.Singleton.SetRangeAudioMode(mode);
    }

    public void DestroyRangeAudio()
    {
        if (CheckNeedCloseZego()) return;
        ZegoSDKManager.Singleton.DestroyRangeAudio();
    }
    #endregion

    #region roomID的打包和解包
    /// <summary>
    /// 语音房间号put到ZEGO中
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string PackRoomId(uint id)
    {
        //平台_线路_id+区服id
        return ((int)Main.resLoadType).ToString() + "_" + CSingleton<ClientLogin>.Singleton.CurrentLine.ToString() + "_" + id.ToString()
            + CSingleton<ClientServer>.Singleton.GetSelectServer().id.ToString() + "russ";
    }
    #endregion
}
