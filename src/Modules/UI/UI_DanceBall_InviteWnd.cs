/*
 * Runs the window for inviting other players to a dance ball team or lobby, with a friends tab and
 * a tab of idle players. On show it copies the per-player invite times saved in ClientDanceBall
 * into the base class's map, and on hide it writes them back, so invite cooldowns carry over
 * between openings. The friends tab filters the local friend list to online players. The idle tab
 * asks the server and rebuilds the same m_listFriends from the reply. Scroll cells read
 * m_listFriends by index, and a send goes out as a lobby or a team invite depending on the flag
 * given to Create.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_DanceBall_InviteWnd : UI_Invite_Base
    {
        [SerializeField] private UITextureEx texEmptyFriend;
        [SerializeField] private UILabel lblEmptyFriend;


        /// <summary>
        /// Holds one component per pooled scroll cell, indexed by wrapIndex; filled once in
        /// InitItemPrefab.
        /// </summary>
        List<UI_Cell_DanceBall_Invite> m_ListCellInvites = new List<UI_Cell_DanceBall_Invite>();

        /// <summary>
        /// Set from the window data on each show and read by SendMsgInvitePlayers to pick the
        /// message type.
        /// </summary>
        bool isLobbyInvite;

        public static void Create(bool isLobby)
        {
            // isLobby travels as the window's ExData and is read back in OnShowWndEx.
            UIManager.ShowUISync(UIFlag.ui_dance_ball, UIFlag.ui_dance_ball_invite, UIFlag.none, false, isLobby);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_ball_invite;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // The idle tab's server reply arrives here; RemoveMessage drops the same listener
            // under the same key.
            Messenger<GameMsg_S2C_DanceParty_TeamInviteListRes>.AddListener("str_CallDancePartyTeamInviteListRes", OnTeamInviteListRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_DanceParty_TeamInviteListRes>.RemoveListener("str_CallDancePartyTeamInviteListRes", OnTeamInviteListRes);
        }

        protected override void OnShowWndEx(UIWndData wndData)
        {
            // ExData must be a boxed bool, as Create supplies; any other value makes this cast
            // throw.
            isLobbyInvite = (bool)wndData.ExData;
            texEmptyFriend.SetMainTexture("DanceBall/", "dance_ball_friend", true, false);
            // Clearing first makes the base map hold exactly the saved entries, with nothing left
            // over from an earlier opening.
            m_InvitedPlayerTime.Clear();
            foreach (var item in CSingleton<ClientDanceBall>.Singleton.m_InvitedPlayerTime)
            {
                m_InvitedPlayerTime[item.Key] = item.Value;
            }
            GetFriendList();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // The singleton map is emptied and refilled so that it ends up equal to this window's
            // map, including cooldowns added while the window was open.
            CSingleton<ClientDanceBall>.Singleton.m_InvitedPlayerTime.Clear();
            foreach (var item in m_InvitedPlayerTime)
            {
                CSingleton<ClientDanceBall>.Singleton.m_InvitedPlayerTime[item.Key] = item.Value;
            }
        }

        protected override void GetFriendList()
        {
            base.GetFriendList();
            // Offline friends are dropped here, so the empty-list message also shows when friends
            // exist but none are online.
            m_listFriends = CSingleton<ClientFriend>.Singleton.ListFriend.FindAll((FriendInfo s) => { return s.IsOnline; });
            RefreshFriendList(inviteType);
        }

        protected override void GetIdolList()
        {
            base.GetIdolList();
            // No list is built here; the list arrives later in OnTeamInviteListRes.
            CSingleton<ClientDanceBall>.Singleton.SendMsgTeamInviteList(EDancePartyType.EDancePartyType_Idle);
        }

        public override void OnInviteSend(uint roleId)
        {
            base.OnInviteSend(roleId);
            // Tag 0 is the friends tab; every other tag counts as the idle tab.
            InviteType inviteType = (m_CurTag == 0) ? InviteType.Friend : InviteType.Idol;
            List<uint> list = new List<uint>();
            list.Add(roleId);
            SendMsgInvitePlayers(list, inviteType);
        }

        protected override void SendMsgInvitePlayers(List<uint> chooseID, InviteType inviteType)
        {
            // A lobby invite returns early, so exactly one of the two messages is sent.
            if (isLobbyInvite)
            {
                CSingleton<ClientDanceBall>.Singleton.SendMsgLobbyInvite(chooseID);
                return;
            }
            CSingleton<ClientDanceBall>.Singleton.SendMsgTeamInvite(chooseID);
        }

        private void OnTeamInviteListRes(GameMsg_S2C_DanceParty_TeamInviteListRes msg)
        {
            // The reply replaces the current list rather than adding to it.
            m_listFriends.Clear();
            for (int i = 0, imax = msg.m_listPlayers.Count; i < imax; i++)
            {
                FriendInfo friend = new FriendInfo(msg.m_listPlayers[i]);
                m_listFriends.Add(friend);
            }

            // The reply's type picks which empty-list text RefreshFriendList shows.
            RefreshFriendList((EDancePartyType)msg.m_nType);
        }

        private void RefreshFriendList(EDancePartyType eType)
        {
            ResetData(true);
            texEmptyFriend.gameObject.SetActive(m_listFriends.Count == 0);
            if (m_listFriends.Count == 0)
            {
                // The default enum value picks the no-friends-online text; any other type picks
                // the no-idle-players text.
                lblEmptyFriend.text = (eType == default(EDancePartyType)) ? (Localization.Get("当前没有好友玩家在线")) : (Localization.Get("当前没有空闲玩家在线"));
            }
        }

        protected override void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // minIndex is the data index and wrapIndex the pooled cell; a cell past the end of the
            // data is hidden rather than left showing old content.
            if (minIndex >= m_listFriends.Count)
            {
                m_ListCellInvites[wrapIndex].HideItem();
                return;
            }
            m_ListCellInvites[wrapIndex].InitData(m_listFriends[minIndex], this, inviteType);
        }


        protected override void InitItemPrefab()
        {
            // Cells are built only once per helper, so repeated calls do not add duplicate entries
            // to m_ListCellInvites.
            if (!m_ContentHelper.WasInitPrefab)
            {
                List<GameObject> lis = m_ContentHelper.PrepareCell(m_CellPrefab);
                for (int i = 0, imax = lis.Count; i < imax; i++)
                {
                    m_ListCellInvites.Add(lis[i].GetComponent<UI_Cell_DanceBall_Invite>());
                }
            }
        }

        protected override void RefreshItemTimeCountDown()
        {
            // Every pooled cell rechecks its cooldown before refreshing its state, so the state
            // shown matches the updated cooldown.
            for (int i = 0, iMax = m_ListCellInvites.Count; i < iMax; i++)
            {
                m_ListCellInvites[i].CheckColdDown();
                m_ListCellInvites[i].RefreshState();
            }
        }
    }
}
