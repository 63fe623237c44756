/*
 * Sets up a courtyard wait room on top of the courtyard internal room. Once the stage has loaded,
 * it hides two named child objects of the stage. It reads the player list from the client room's
 * current room info and hands movement and player entry to the older handlers. It loads the UI in
 * a coroutine that opens four windows one after another, finishing each before starting the next.
 * It then broadcasts the recording UI state and the player's level change, and sets
 * IsLoadUIComplete last.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using Modules.UI;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;

namespace Room
{
    /// <summary>
    /// 庭院总房间
    /// </summary>
    public class CourtyardWaitRoom : CourtyardInternalRoom
    {
        protected override void LoadStage()
        {
            base.LoadStage();



        }
        protected override void LoadStageCompleteEx()
        {
            // Transform.Find returns null when no child has that name, so the SetActive calls
            // below would throw if the stage prefab is missing either object.
            Transform waitRoomInActive = StageObject.transform.Find("rukoujiantou_001");
            Transform doorRadius = StageObject.transform.Find("255");
            waitRoomInActive.gameObject.SetActive(false);
            doorRadius.gameObject.SetActive(false);
        }

        protected override void LoadCharacter()
        {
            BaseLoadCharacter();
        }
        protected override List<RoomPlayerData> GetAllRoomPlayers()
        {
            return CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer;
        }
        protected override void RemotePlayerMove(uint roleId, Vector3 pos)
        {
            RemotePlayerMove_Old(roleId, pos);
        }
        protected override void OnEnterPlayer(RoomPlayerData playerInfo)
        {
            OnEnterPlayer_Old(playerInfo);
        }


        protected override void LoadUI()
        {
            // The UI loads over several frames, so callers learn it has finished only through
            // IsLoadUIComplete, not from this method returning.
            GameDefine.Mono.StartCoroutine(LoadWaitRoomUI());
        }
        IEnumerator LoadWaitRoomUI()
        {
            var payLoad = new UI_CourtyardInternalMainWnd.Payload();
            payLoad.HideUi = true;
            //2D
            IEnumerator itor = UIManager.ShowUIAsync(UIFlag.ui_joy_stick);
            // Each MoveNext advances the async show by one step and yields a frame between steps.
            // The windows therefore open strictly in order: joystick, room common, wait room, then
            // world with chat bubble.
            while (itor.MoveNext())
            {
                yield return null;
            }
            itor = UIManager.ShowUIAsync(UIFlag.ui_room_common);
            while (itor.MoveNext())
            {
                yield return null;
            }
            //3D
            itor = UIManager.ShowUIAsync(UIFlag.ui_waite_room);
            while (itor.MoveNext())
            {
                yield return null;
            }
            //3D和2D同级
            itor = UIManager.ShowUIAsync(UIFlag.ui_world, UIFlag.ui_chat_bubble, UIFlag.none, false);
            while (itor.MoveNext())
            {
                yield return null;
            }
            //播放语音
            Messenger<bool>.Broadcast("SetRecordShowingUIState", true);

            // Both the original and the current level are sent so that listeners can compare the
            // two.
            Messenger<ushort, ushort>.Broadcast("OnRefreshLevel", CSingleton<ClientPlayer>.Singleton.OriginLevel,
                CSingleton<ClientPlayer>.Singleton.NowLevel);

            // This is set only after all four windows and both broadcasts have finished.
            IsLoadUIComplete = true;
        }
    }
}
