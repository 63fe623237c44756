/*
 * Lists players who can be invited on the dream island, and each row can send an invite. Create
 * opens the window with an invite type, and OnShowWndEx reads it back from ExData. Showing the
 * window copies the invite timestamps kept on ClientDreamIsLand into the window, and hiding it
 * writes them back. Each list request goes to the server, and OnTeamInviteListRes filters the
 * reply by the open tab and the invite type. It then refreshes the wrap list, whose recycled cells
 * OnInitializeItem binds, and the window closes itself when a link or bite game starts.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_DreamIsLand_Invite : UI_Invite_Base
    {
        /// <summary>
        /// Shown only when the filtered list is empty, with text chosen by the tab.
        /// </summary>
        [SerializeField]
        private UILabel lblEmptyFriend;

        /// <summary>
        /// Invite mode taken from Create; it picks the status sent in the list request and the
        /// filtering of the reply, and is handed to every cell.
        /// </summary>
        private EDreamIslandInviteType dlInviteType = EDreamIslandInviteType.EDreamIslandInviteType_None;

        /// <summary>
        /// Cell components in the order PrepareCell returned them; OnInitializeItem indexes this by
        /// wrapIndex.
        /// </summary>
        private List<UI_DreamIsLand_InviteItem> m_ListCellInvites = new List<UI_DreamIsLand_InviteItem>();

        /// <summary>
        /// The invite type travels as the window's extra data and is cast back in OnShowWndEx.
        /// </summary>
        public static void Create(EDreamIslandInviteType inviteType)
        {
            UIManager.ShowUISync(UIFlag.ui_dream_is_land, UIFlag.ui_dream_island_invite, UIFlag.none, false, inviteType);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dream_island_invite;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
        }

        /// <summary>
        /// Handlers must match those removed in RemoveMessage; the two start responses are bound to
        /// Close, so the window shuts once a link or bite game starts.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            CSingleton<ClientDreamIsLand>.Singleton.GetIdleInviteListRes += OnTeamInviteListRes;
            CSingleton<ClientDreamIsLand>.Singleton.LandLinkStartRes += Close;
            CSingleton<ClientDreamIsLand>.Singleton.BiteStartRes += Close;
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            CSingleton<ClientDreamIsLand>.Singleton.GetIdleInviteListRes -= OnTeamInviteListRes;
            CSingleton<ClientDreamIsLand>.Singleton.LandLinkStartRes -= Close;
            CSingleton<ClientDreamIsLand>.Singleton.BiteStartRes -= Close;
        }

        protected override void OnShowWndEx(UIWndData wndData)
        {
            // ExData must hold a boxed EDreamIslandInviteType, or this unboxing cast throws.
            dlInviteType = (EDreamIslandInviteType)wndData.ExData;
            // Clearing first makes the shared map the only source, so entries from an earlier
            // showing are dropped.
            m_InvitedPlayerTime.Clear();
            foreach (System.Collections.Generic.KeyValuePair<uint, float> invitedTime in CSingleton<ClientDreamIsLand>.Singleton.m_InvitedPlayerTime)
            {
                m_InvitedPlayerTime[invitedTime.Key] = invitedTime.Value;
            }
            GetFriendList();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // The shared map is replaced by this window's copy, so invites recorded while the
            // window was open still count at the next showing.
            CSingleton<ClientDreamIsLand>.Singleton.m_InvitedPlayerTime.Clear();
            foreach (System.Collections.Generic.KeyValuePair<uint, float> invitedTime in m_InvitedPlayerTime)
            {
                CSingleton<ClientDreamIsLand>.Singleton.m_InvitedPlayerTime[invitedTime.Key] = invitedTime.Value;
            }
        }

        protected override void GetFriendList()
        {
            base.GetFriendList();
            // Both game modes request players with the GameBite status, and every other mode, None
            // included, requests idle ones; for example GameLink sends
            // EDreamIslandStatus_GameBite.
            if ((dlInviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameBite) || (dlInviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameLink))
            {
                CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIslandGetIdleInviteList(EDreamIslandStatus.EDreamIslandStatus_GameBite);
            }
            else
            {
                CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIslandGetIdleInviteList(EDreamIslandStatus.EDreamIslandStatus_Idle);
            }
        }

        protected override void GetIdolList()
        {
            // Sends the same request as GetFriendList, so both tabs are filled from the same
            // reply.
            base.GetIdolList();
            if ((dlInviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameBite) || (dlInviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameLink))
            {
                CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIslandGetIdleInviteList(EDreamIslandStatus.EDreamIslandStatus_GameBite);
            }
            else
            {
                CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIslandGetIdleInviteList(EDreamIslandStatus.EDreamIslandStatus_Idle);
            }
        }

        private void OnTeamInviteListRes(GameMsg_S2C_DreamIsland_GetIdleInviteListRes msg)
        {
            // The list is rebuilt on each reply, so players missing from it disappear.
            m_listFriends.Clear();
            // The game-mode branches call room.GetRoomPlayer, so they rely on the current room
            // being a DreamIsLandRoom.
            Room.DreamIsLandRoom room = AppInterface.RoomModule.GetRoom() as Room.DreamIsLandRoom;
            // The friends tab keeps friends, and in game modes only friends who are also in this
            // room; the idle tab keeps everyone, or in game modes everyone in this room; any other
            // tab value leaves the list empty.
            if (inviteType == EDancePartyType.EDancePartyType_Friend)
            {
                if ((dlInviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameBite) || (dlInviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameLink))
                {
                    for (int i = 0, n = msg.m_listPlayers.Count; i < n; i++)
                    {
                        if ((room.GetRoomPlayer(msg.m_listPlayers[i].m_nRoleID) != null) && CSingleton<ClientFriend>.Singleton.IsFriend(msg.m_listPlayers[i].m_nRoleID))
                        {
                            FriendInfo dbPlayer = new FriendInfo(msg.m_listPlayers[i]);
                            m_listFriends.Add(dbPlayer);
                        }
                    }
                }
                else
                {
                    for (int i = 0, n = msg.m_listPlayers.Count; i < n; i++)
                    {
                        if (CSingleton<ClientFriend>.Singleton.IsFriend(msg.m_listPlayers[i].m_nRoleID))
                        {
                            FriendInfo dbPlayer = new FriendInfo(msg.m_listPlayers[i]);
                            m_listFriends.Add(dbPlayer);
                        }
                    }
                }
            }
            else if (inviteType == EDancePartyType.EDancePartyType_Idle)
            {
                if ((dlInviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameBite) || (dlInviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameLink))
                {
                    for (int i = 0, n = msg.m_listPlayers.Count; i < n; i++)
                    {
                        if (room.GetRoomPlayer(msg.m_listPlayers[i].m_nRoleID) != null)
                        {
                            FriendInfo dbPlayer = new FriendInfo(msg.m_listPlayers[i]);
                            m_listFriends.Add(dbPlayer);
                        }
                    }
                }
                else
                {
                    for (int i = 0, n = msg.m_listPlayers.Count; i < n; i++)
                    {
                        FriendInfo dbPlayer = new FriendInfo(msg.m_listPlayers[i]);
                        m_listFriends.Add(dbPlayer);
                    }
                }
            }
            // Passing the tab lets the empty label's text match it.
            RefreshFriendList(inviteType);
        }

        private void RefreshFriendList(EDancePartyType eType)
        {
            ResetData(true);
            // Example: the friends tab with no matching players shows the label with the
            // friends-tab message.
            lblEmptyFriend.gameObject.SetActive(m_listFriends.Count == 0);
            if (m_listFriends.Count == 0)
            {
                lblEmptyFriend.text = eType == EDancePartyType.EDancePartyType_Friend ? Localization.Get("当前没有好友玩家在线") : Localization.Get("当前没有空闲玩家在线");
            }
        }

        protected override void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // minIndex serves as the data index and wrapIndex as the cell index; with 5 players, a
            // cell asked for index 5 or above is hidden instead of bound.
            if (minIndex >= m_listFriends.Count)
            {
                m_ListCellInvites[wrapIndex].HideItem();
                return;
            }
            m_ListCellInvites[wrapIndex].InitData(m_listFriends[minIndex], this, inviteType, dlInviteType);
        }

        protected override void InitItemPrefab()
        {
            // The guard stops cells being added to m_ListCellInvites a second time when this runs
            // again.
            if (!m_ContentHelper.WasInitPrefab)
            {
                List<GameObject> goList = m_ContentHelper.PrepareCell(m_CellPrefab);
                for (int i = 0, n = goList.Count; i < n; i++)
                {
                    m_ListCellInvites.Add(goList[i].GetComponent<UI_DreamIsLand_InviteItem>());
                }
            }
        }

        protected override void RefreshItemTimeCountDown()
        {
            // CheckColdDown runs before RefreshState on each cell, so the state shown follows this
            // tick's cooldown check.
            for (int i = 0, n = m_ListCellInvites.Count; i < n; i++)
            {
                m_ListCellInvites[i].CheckColdDown();
                m_ListCellInvites[i].RefreshState();
            }
        }
    }
}
