/*
 * Keeps the current role's present information and plays incoming present-show notifications.
 * Present info, whether pushed or requested after a successful role creation, replaces the stored
 * value and is rebroadcast as "OnRefreshPresentInfo". Show notifications are queued on arrival,
 * and Update takes at most one per frame, so gifts arriving together are displayed in turn.
 */
using Common;
using static Common.AppInterface;
using Common.Messenger;
using Modules.UI;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using System.Collections.Generic;
namespace ClientData
{
    public class ClientPresent : CSingleton<ClientPresent>, IClentDataProcesser
    {
        public CRolePresentInfo Info
        {
            get { return m_info; }
        }
        /// <summary>
        /// Show notifications waiting to be displayed, oldest first. ShowPresentEffect fills it and
        /// only Update removes from it.
        /// </summary>
        Queue<GameMSG_S2C_MSG_S2C_PlayPresentShow> receivedPresents =
            new Queue<GameMSG_S2C_MSG_S2C_PlayPresentShow>();
        private CRolePresentInfo m_info;
        void IClentDataProcesser.RegisterMessage()
        {
            ClientHandle.RegPushMsgPresentInfo(PushMsgPresentInfoHandle);
            ClientHandle.RegPushMsgPlayPresentShow(ShowPresentEffect);
            Messenger.AddListener("OnCreateRoleSuc", RefreshPresentInfo);
        }
        void IClentDataProcesser.RemoveMessage()
        {
            ClientHandle.RemoveMsgPushPresentInfo();
            Messenger.RemoveListener("OnCreateRoleSuc", RefreshPresentInfo);
        }
        void IClentDataProcesser.ClearData()
        {
            m_info = null;
        }
        void IClentDataProcesser.Update()
        {
            if (receivedPresents.Count>0)
            {
                // A gift is held back while a dance is running, a loading screen is up or the
                // previous gift window is still open, so each message waits its turn instead of
                // replacing the one on screen.
                if (DanceModule.DanceLogic == null && !UI_LoadingWnd.isLoading 
                    && !UIManager.IsUIShowing(UIFlag.ui_present_gift_done))
                {
                    var msg = receivedPresents.Dequeue();
                    UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_present_gift_done, UIFlag.none, false,
                        new UI_PrecentGiftDoneWnd.Content(msg.SenderID, msg.ReceiverID, msg.PresentID, msg.PresentCount));
                }
            }
        }
        private void RefreshPresentInfo()
        {
            // The reply goes to the same handler as unsolicited pushes, so both paths update
            // m_info and notify listeners the same way.
            ClientHandle.SendMsgRequirePresentInfo(PushMsgPresentInfoHandle);
        }
        private void PushMsgPresentInfoHandle(GameMSG_S2C_PushPresentInfo msg)
        {
            m_info = msg.InfoRolePresent;
            Messenger<GameMSG_S2C_PushPresentInfo>.Broadcast("OnRefreshPresentInfo", msg);
        }
        private void ShowPresentEffect(GameMSG_S2C_MSG_S2C_PlayPresentShow msg)
        {
            receivedPresents.Enqueue(msg);
        }
    }
}
