/*
 * Handles the invitation a player receives to join someone's dance ball team or room. CreateWnd
 * passes the inviter's details as window data. Accepting first moves the player to the inviter's
 * server line if it differs, then enters the inviter's room or joins the inviter's lobby team. A
 * failed room entry shows a tip keyed by the failure code.
 */
using UnityEngine;
using ClientData;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_DanceBall_InviterWnd : UI_ResponseInviteWnd
    {
        public static void CreateWnd(RoomInviterInfo inviterInfo)
        {
            UIManager.ShowUISync(UIFlag.ui_dance_ball, UIFlag.ui_dance_ball_inviter, UIFlag.none, false, inviterInfo);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_ball_inviter;
        }

        public override void RegisterMessage()
        {
            Messenger<EEnterRoomRes>.AddListener(ClientRoom.str_CallbackEnterRoomFail, EnterRoomFailHandle);
        }

        public override void RemoveMessage()
        {
            Messenger<EEnterRoomRes>.RemoveListener(ClientRoom.str_CallbackEnterRoomFail, EnterRoomFailHandle);
        }

        [SerializeField]
        private UITextureEx m_TexBg;

        protected override void ShowInfo(UIWndData wndData)
        {
            m_TexBg.SetMainTexture("DanceBall/", "bg_dance_ball_invite", true, false);
            base.ShowInfo(wndData);
        }

        protected override void GotoInvitersRoom()
        {
            // m_nExtend carries the inviter's line; -1 or the current line means no line change is
            // needed.
            int lineID = (int)inviterInfo.m_nExtend;
            if (lineID == CSingleton<ClientData.ClientLogin>.Singleton.CurrentLine || lineID == -1)
            {
                //扩展值等于当前分线返回
                GotoTeam();
                return;
            }

            // GotoTeam runs only after the line change reports success; on failure the request is
            // dropped without a message.
            CSingleton<ClientData.ClientCourtyard>.Singleton.SendChangeLine(lineID, (bool ok) =>
            {
                if (ok)
                {
                    //切换分线成功
                    GotoTeam();
                }
            });
        }

        private void GotoTeam()
        {
            // A non-zero room ID means the inviter is already in a room; zero means they are still
            // in the lobby.
            if (inviterInfo.m_nRoomId != 0)
            {
                //邀请者在包房内
                CSingleton<ClientData.ClientRoom>.Singleton.SendMsgEnterLobby(ClientData.CreateRoomType.DanceBall);
                // The lobby request for the dance ball room type goes out before the room entry
                // request.
                CSingleton<ClientData.ClientRoom>.Singleton.SendMsgEnterRoom(inviterInfo.m_nRoomId, "");
            }
            else
            {
                //邀请者还在大厅
                CSingleton<ClientData.ClientDanceBall>.Singleton.SendMsgAcceptTeamInvite(inviterInfo.m_nHostRoleID);

            }
        }

        private void EnterRoomFailHandle(EEnterRoomRes res)
        {
            // The enum value's name is used directly as the localization key.
            UIMessageMgr.ShowMessageTips(Localization.Get(res.ToString()));
        }
    }
}
