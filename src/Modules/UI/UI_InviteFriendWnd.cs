/*
 * Shows a picker for inviting players into the current room or a PVP match. The chosen tab decides
 * where candidates come from: friend, master and dance-group lists are built from local
 * singletons, while other lists are requested from the server and arrive through the
 * "RefreshInviteePlayerList" message. Each candidate list feeds a wrap-content of reused cells
 * through OnInitializeItem, and the window passes itself to each cell so its public methods can
 * add or remove selected role IDs. Confirm sends the selected IDs. A successful PVP response
 * triggers "RefreshInvitePlayersTimeCountDown", which records Time.time per invited ID in a static
 * dictionary that GetPlayerInvitedTime reads.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_InviteFriendWnd : UI_AutoSortDepthExBase
    {
        //Cache property Start
        [SerializeField]
        private UIWrapContentHelper cellContent;
        [SerializeField]
        private GameObject prefabCell;
        [SerializeField]
        private UI_TagManager tagManager;
        [SerializeField]
        private UIGrid grid;
        [SerializeField]
        private UILabel m_CheckBoxLabel1;
        //Cache property End

        private List<UI_Cell_InviteFriendItem> listContentCell = new List<UI_Cell_InviteFriendItem>();
        /// <summary>
        /// Entry count of invitePlayerList, used both as the wrap-content item range and as the
        /// bound check in OnInitializeItem.
        /// </summary>
        private int nowInfoCount = 0;

        /// <summary>
        /// Read from wndData.ExData on show; Normal routes requests and invites through ClientRoom,
        /// PVP through ClientCasualBattle.
        /// </summary>
        private ClientData.EInviteEntry inviteEntry;

        /// <summary>
        /// None means no tab chosen yet. TagChooseHanedle casts the tab index directly to this
        /// enum, so tab order must match the enum values.
        /// </summary>
        private ClientData.InvitePlayerType currInvitePlayerType = ClientData.InvitePlayerType.None;

        public static void CreateUI(ClientData.EInviteEntry inviteEntry)
        {
            // inviteEntry travels as the window's extra data, which OnShowWnd casts back to
            // EInviteEntry.
            UIManager.ShowUISync(UIFlag.ui_waite_room, UIFlag.ui_invite_friends, UIFlag.none, false, inviteEntry, UIFlag.none);
        }
        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_invite_friends; }
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // The three listeners added here must be removed in RemoveMessage with the same names
            // and delegates, or they keep firing on this window.
            Messenger<List<ClientData.PlayerInviteEnterRoom>>.AddListener("RefreshInviteePlayerList", RefreshInviteePlayerList);
            Messenger.AddListener("RefreshInvitePlayersTimeCountDown", RefreshItemTimeCountDown);
            Messenger<JallaRa.GameMsg_S2C_PVP_InvitePlayerRes>.AddListener(ClientData.ClientCasualBattle.str_CallInvitePlayerRes, CallInvitePlayerRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<List<ClientData.PlayerInviteEnterRoom>>.RemoveListener("RefreshInviteePlayerList", RefreshInviteePlayerList);
            Messenger.RemoveListener("RefreshInvitePlayersTimeCountDown", RefreshItemTimeCountDown);
            Messenger<JallaRa.GameMsg_S2C_PVP_InvitePlayerRes>.RemoveListener(ClientData.ClientCasualBattle.str_CallInvitePlayerRes, CallInvitePlayerRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The cast expects ExData to be a boxed EInviteEntry; any other type throws
            // InvalidCastException.
            inviteEntry = (ClientData.EInviteEntry)wndData.ExData;
            ShowCurrentTypeItem();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            tagManager.onChooseHandle -= TagChooseHanedle;
            for (int i = 0;i < listContentCell.Count;i++)
            {
                listContentCell[i].HideItem();
            }
            // Clears the room singleton's invite data on hide, so the next show starts from
            // whatever ShowCurrentTypeItem reloads.
            JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CleanInvitePlayerData();
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            tagManager.onChooseHandle += TagChooseHanedle;
            cellContent.onInitItem = OnInitializeItem;
            // Indexing TagArray[3] needs at least four tabs; the master tab is visible only when
            // the player has a master.
            tagManager.TagArray[3].m_Cell.gameObject.SetActive(JallaRa.Network.Utility.CSingleton<ClientData.ClientMaster>.Singleton.HasMaster);

            for (int i = 0,count = tagManager.TagArray.Count; i < count; i++)
            {
                // The room-type test does not depend on i, so in idol rooms every tab except index
                // 0 is hidden and the first tab is relabelled; in other rooms nothing changes.
                if (JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.IdolNoticeRoom ||
                    JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.IdolPlayoffRoom ||
                    JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.IdolRoadWaitRoom)
                {
                    if (i > 0)
                    {
                        tagManager.TagArray[i].m_Cell.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_CheckBoxLabel1.text = Localization.Get("IdolGroupMember");
                    }
                    
                }
            }
            // Re-lays out the grid so the visible tabs close the gaps left by hidden ones.
            grid.Reposition();
        }
        private void TagChooseHanedle(int index)
        {
            currInvitePlayerType = (ClientData.InvitePlayerType)index;
            ShowCurrentTypeItem();
        }

        private void ShowCurrentTypeItem()
        {
            List<ClientData.PlayerInviteEnterRoom> listSearchList = new List<ClientData.PlayerInviteEnterRoom>();
            listSearchList.Clear();
            // With no tab chosen yet, the first show falls back to the free-player tab.
            if (currInvitePlayerType == ClientData.InvitePlayerType.None)
                currInvitePlayerType = ClientData.InvitePlayerType.FreePlayer;
            if (currInvitePlayerType == ClientData.InvitePlayerType.FreePlayer)
            {
                // No local list is built for free players; candidates arrive later from the server
                // request below.
                inviteeType = ClientData.InviteType.Lobby;
            }
            else if (currInvitePlayerType == ClientData.InvitePlayerType.MyFriends)
            {
                inviteeType = ClientData.InviteType.Friend;
                // Friends are filtered locally only for PVP. For Normal entry the friend list is
                // requested from ClientRoom in the switch below.
                if (inviteEntry == ClientData.EInviteEntry.PVP)
                {
                    List<ClientData.FriendInfo> friends = JallaRa.Network.Utility.CSingleton<ClientData.ClientFriend>.Singleton.ListFriend;
                    if (friends != null)
                    {
                        for (int i = 0; i < friends.Count; i++)
                        {
                            ClientData.FriendInfo friend = friends[i];
                            // Only friends who are both online and idle become candidates.
                            if (friend.IsOnline && friend.State == ClientData.FriendState.Idle)
                            {
                                ClientData.PlayerInviteEnterRoom inviteEnterRoom = new ClientData.PlayerInviteEnterRoom();
                                inviteEnterRoom.InitData(
                                    friend.RoleID,
                                    friend.Name,
                                    friend.Sex,
                                    friend.VipLevel,
                                    friend.IsHideVIP,
                                    friend.Level,
                                    friend.CityName,
                                    friend.Constellation,
                                    friend.frameID);
                                listSearchList.Add(inviteEnterRoom);
                            }
                        }
                    }
                    listSearchList.Sort((a, b) =>
                    {
                        // Negating CompareTo sorts by level in descending order: levels 5, 12 and
                        // 8 become 12, 8 and 5.
                        return -a.level.CompareTo(b.level);
                    });
                    RefreshInviteePlayerList(listSearchList);
                }
            }
            else if (currInvitePlayerType == ClientData.InvitePlayerType.MyTeam)
            {
                inviteeType = ClientData.InviteType.DanceGroupMember;
                RefreshInviteePlayerList(JallaRa.Network.Utility.CSingleton<ClientData.ClientDanceRegiment>.Singleton.GetDanceGroupMemberEnterRoom());
            }
            else if (currInvitePlayerType == ClientData.InvitePlayerType.Master)
            {
                inviteeType = ClientData.InviteType.MasterMember;
                // Collects master-group members other than the player who are online and idle.
                // This tab relies only on local data, which is why the server request below skips
                // it.
                foreach (var item in JallaRa.Network.Utility.CSingleton<ClientData.ClientMaster>.Singleton.MasterInfo.m_mapPlayer)
                {
                    if (item.Key != JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID && item.Value.m_nBase.m_bOnline && item.Value.m_nState == (byte)ClientData.FriendState.Idle)
                    {
                        ClientData.PlayerInviteEnterRoom inviteEnterRoom = new ClientData.PlayerInviteEnterRoom(item.Value.m_nBase.basePlayer);
                        listSearchList.Add(inviteEnterRoom);
                    }
                }
                RefreshInviteePlayerList(listSearchList);
            }

            if (currInvitePlayerType != ClientData.InvitePlayerType.Master)
            {
                switch (inviteEntry)
                {
                    case ClientData.EInviteEntry.Normal:
                        JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.GetInvitePlayerListByType(currInvitePlayerType);
                        break;
                    case ClientData.EInviteEntry.PVP:
                        // In PVP only the lobby list is fetched from the server; the friend and
                        // team lists were already filled locally above.
                        if (inviteeType == ClientData.InviteType.Lobby)
                        {
                            JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.SendMsgPVPGetInviteeList();
                        }
                        break;
                }

            }
        }

        private void RefreshPanelInfo(bool isResetPanel)
        {
            // Cells are spawned once. listContentCell keeps spawn order because OnInitializeItem
            // indexes it by wrapIndex.
            if (!cellContent.WasInitPrefab)
            {
                var spawnList = cellContent.PrepareCell(prefabCell);
                for (int i = 0,count = spawnList.Count; i < count; i++)
                {
                    var cell = spawnList[i].GetComponent<UI_Cell_InviteFriendItem>();
                    listContentCell.Add(cell);
                }
            }
            // Tells the wrap-content how many data items exist, so indices at or beyond
            // nowInfoCount are never shown.
            cellContent.SetItemRange(nowInfoCount);
            if (isResetPanel) cellContent.ResetPanelAndClildPos();
            else cellContent.ResetChildPositions();
        }

        /// <summary>
        /// Static, so invite timestamps survive the window closing and reopening, keyed by role ID.
        /// </summary>
        static Dictionary<uint, float> invitedPlayerTime = new Dictionary<uint, float>();
        private List<ClientData.PlayerInviteEnterRoom> invitePlayerList;
        private List<uint> inviteePlayerRoleIdList = new List<uint>();
        private ClientData.InviteType inviteeType;
        /// <summary>
        /// Replacing the list drops the current selection, since selected IDs may not appear in the
        /// new list. The caller's list reference is stored, so it must be non-null because Count is
        /// read.
        /// </summary>
        private void RefreshInviteePlayerList(List<ClientData.PlayerInviteEnterRoom> list)
        {
            inviteePlayerRoleIdList.Clear();
            if (invitePlayerList == null)
            {
                invitePlayerList = new List<ClientData.PlayerInviteEnterRoom>();
            }
            invitePlayerList = list;
            nowInfoCount = invitePlayerList.Count;
            RefreshPanelInfo(true);
        }

        protected override void OnClickConfirm(GameObject go)
        {
            // Nothing is sent while no player is selected.
            if (inviteePlayerRoleIdList.Count > 0)
            {
                if (inviteEntry != ClientData.EInviteEntry.PVP)
                {
                    if (JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.IdolPlayoffRoom ||
                        JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.IdolNoticeRoom ||
                        JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.IdolRoadWaitRoom)
                    {
                        // In idol rooms the invite type becomes Global whatever the tab. The field
                        // keeps that value until another tab sets it.
                        inviteeType = ClientData.InviteType.Global;
                    }
                    JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.SendMsgInvitePlayers(inviteePlayerRoleIdList, inviteeType);
                }
                else
                {
                    // The window stays open here and closes in CallInvitePlayerRes only when the
                    // server reports success.
                    JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.SendMsgPVPInvitePlayer(inviteePlayerRoleIdList);
                }
            }
        }

        public void RefereshHadInvitedPlayerList(bool isAdd, uint roleID)
        {
            if (isAdd)
            {
                // Nothing prevents adding the same ID twice, and Remove drops only its first
                // occurrence.
                inviteePlayerRoleIdList.Add(roleID);
            }
            else
            {
                inviteePlayerRoleIdList.Remove(roleID);
            }
        }

        /// <summary>
        /// Only playoff rooms gate by level. For example, with unlockLevel 20 a listed player at
        /// level 18 gives false and one at level 20 gives true. A roleID not found in the list also
        /// gives false. Every other room type always gives true.
        /// </summary>
        public bool IsSatisfy(uint roleID,uint unlockLevel)
        {
            bool isSatisfy = false;
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.IdolPlayoffRoom)
            {
                for (int i = 0; i < invitePlayerList.Count; i++)
                {
                    if (invitePlayerList[i].roleId == roleID)
                    {
                        isSatisfy = invitePlayerList[i].level >= unlockLevel;
                        break;
                    }
                }
            }
            else
            {
                isSatisfy = true;
            }
            return isSatisfy;
        }
        public float GetPlayerInvitedTime(uint roleID)
        {
            if (invitedPlayerTime.ContainsKey(roleID))
            {
                return invitedPlayerTime[roleID];
            }
            else
            {
                // Returned for role IDs with no recorded invite time. Recorded values are
                // Time.time readings in seconds.
                return -15f;
            }
        }
        private void RefreshItemTimeCountDown()
        {
            if(listContentCell != null)
            {
                // One timestamp is shared by the whole batch, and it overwrites any earlier time
                // stored for the same ID.
                float currInvitedTime = Time.time;
                for (int i = 0; i < inviteePlayerRoleIdList.Count; i++)
                {
                    invitedPlayerTime[inviteePlayerRoleIdList[i]] = currInvitedTime;
                }

                // Clearing the selection after stamping means a later confirm does not resend to
                // the same players.
                inviteePlayerRoleIdList.Clear();
                for (int i = 0; i < listContentCell.Count; i++)
                {
                    listContentCell[i].CheckColdDown();
                }
            }
            
        }
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // minIndex is the data index and wrapIndex the reused cell's index. Data indices past
            // the end are skipped, so that cell keeps its previous content.
            if (minIndex < nowInfoCount)
            {
                listContentCell[wrapIndex].ShowUI(invitePlayerList[minIndex],this);
            }
        }

        public override void ResetUIData()
        {
            // Resetting this window's data hides it rather than clearing fields.
            UIManager.HideUIWnd(m_UIID);
        }

        void CallInvitePlayerRes(JallaRa.GameMsg_S2C_PVP_InvitePlayerRes msg)
        {
            if (msg.m_nMsgCode == 0)
            {
                // The broadcast reaches RefreshItemTimeCountDown, which stamps the selected IDs
                // before the window is hidden.
                Messenger.Broadcast("RefreshInvitePlayersTimeCountDown");
                UIManager.HideUIWnd(m_UIID);
            }
            else
            {
                // A non-zero code is shown as a tip, using the code's string form as the message
                // ID.
                UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
            }
        }
    }
}
