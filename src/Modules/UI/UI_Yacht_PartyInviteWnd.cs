/*
 * Lists players who can be invited to the party room, split into free lobby players and friends,
 * in a wrapping scroll list. It sends invitations for the roles that have been marked. Choosing a
 * category asks ClientRoom for that list. The reply arrives as a "RefreshInviteePlayerList"
 * message, which clears the marks and rebuilds the list. The public RefereshHadInvitedPlayerList
 * adds or removes marked roles. When "RefreshInvitePlayersTimeCountDown" arrives, each marked role
 * is stamped with the current time in a static table, the marks are cleared, and every item
 * rechecks its cooldown.
 */
using ClientData;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_Yacht_PartyInviteWnd : UIWndBase
    {
        [SerializeField] GameObject m_CloseBtn;
        [SerializeField] GameObject m_InviteBtn;
        [SerializeField] UICheckBox[] m_BeInviteType;
        [SerializeField] UICheckBox m_EnterPower;
        [SerializeField] GameObject m_PrefabCell;
        [SerializeField] UIWrapContentHelper cellContent;

        private List<UI_Yacht_InviteItem> listContentCell = new List<UI_Yacht_InviteItem>();
        private int nowInfoCount;
        /// <summary>
        /// This is the list most recently received from ClientRoom. Scroll items read from it by
        /// data index.
        /// </summary>
        private List<PlayerInviteEnterRoom> invitePlayerList;
        private InvitePlayerType currInvitePlayerType = InvitePlayerType.None;
        private InviteType inviteeType;
        /// <summary>
        /// Role IDs marked for the next invite. The list is cleared when a new player list arrives
        /// and when invite times are stamped.
        /// </summary>
        private List<uint> inviteePlayerRoleIdList = new List<uint>();
        /// <summary>
        /// The table is static, so invite times keyed by role ID survive window closes and new
        /// instances. Each time is a Time.time value.
        /// </summary>
        private static Dictionary<uint, float> invitedPlayerTime = new Dictionary<uint, float>();

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_yacht_partyinvite;            
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_CloseBtn).onClick = OnClickClose;
            UIEventListener.Get(m_InviteBtn).onClick = OnClickInvite;
            m_EnterPower.onChange = OnEnterPowerChange;
            if (m_BeInviteType != null)
            {
                for (int i = 0; i < m_BeInviteType.Length; ++i)
                {
                    m_BeInviteType[i].onChange = OnTypeChange;
                }
            }
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            // Binds the wrap list's item callback, which fills recycled cells with data as the
            // list scrolls.
            cellContent.onInitItem = OnInitializeItem;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<List<PlayerInviteEnterRoom>>.AddListener("RefreshInviteePlayerList", RefreshInviteePlayerList);
            Messenger.AddListener("RefreshInvitePlayersTimeCountDown", RefreshItemTimeCountDown);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<List<PlayerInviteEnterRoom>>.RemoveListener("RefreshInviteePlayerList", RefreshInviteePlayerList);
            Messenger.RemoveListener("RefreshInvitePlayersTimeCountDown", RefreshItemTimeCountDown);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            ShowCurrentTypeItem();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            for (int i = 0; i < listContentCell.Count; i++)
                listContentCell[i].HideItem();
            // Hiding resets every item and clears ClientRoom's invite data, so each show starts
            // from a fresh request.
            JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.CleanInvitePlayerData();
        }

        void ShowCurrentTypeItem()
        {
            // The first show defaults to free players. FreePlayer maps to a lobby invite and
            // MyFriends to a friend invite, and any other type keeps the previous inviteeType.
            if (currInvitePlayerType == InvitePlayerType.None)
                currInvitePlayerType = InvitePlayerType.FreePlayer;
            if (currInvitePlayerType == InvitePlayerType.FreePlayer)
                inviteeType = InviteType.Lobby;
            else if (currInvitePlayerType == InvitePlayerType.MyFriends)
                inviteeType = InviteType.Friend;
            JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.GetInvitePlayerListByType(currInvitePlayerType);
        }

        void OnEnterPowerChange(UICheckBox checkBox)
        {
            bool enterpower = checkBox.value;
        }

        void OnTypeChange(UICheckBox checkBox)
        {
            if (checkBox.value)
            {
                // The checkbox's mIndex is cast straight to InvitePlayerType, so checkbox indices
                // must match the enum values. Only a box turning on reacts, so the box turning off
                // in a group sends no request.
                currInvitePlayerType = (InvitePlayerType)checkBox.mIndex;
                ShowCurrentTypeItem();
            }
        }

        void RefreshPanelInfo(bool isResetPanel)
        {
            // Scroll cells are created from the prefab only once. listContentCell mirrors them in
            // order, so wrapIndex can index it directly.
            if (!cellContent.WasInitPrefab)
            {
                List<GameObject> cells = cellContent.PrepareCell(m_PrefabCell);
                for (int i = 0, imax = cells.Count; i < imax; ++i)
                {
                    GameObject go = cells[i];
                    UI_Yacht_InviteItem item = go.GetComponent<UI_Yacht_InviteItem>();
                    listContentCell.Add(item);
                }
            }
            // Sets the scrollable range to the data count. Passing true also moves the panel back
            // to its start.
            cellContent.SetItemRange(nowInfoCount);
            if (isResetPanel)
                cellContent.ResetPanelAndClildPos();
            else
                cellContent.ResetChildPositions();
        }

        void RefreshInviteePlayerList(List<PlayerInviteEnterRoom> list)
        {
            inviteePlayerRoleIdList.Clear();
            if (invitePlayerList == null)
                invitePlayerList = new List<PlayerInviteEnterRoom>();
            // The incoming list is kept by reference and replaces any earlier one.
            invitePlayerList = list;
            nowInfoCount = invitePlayerList.Count;
            RefreshPanelInfo(true);
        }

        void OnClickInvite(GameObject go)
        {
            // No request is sent when no role is marked.
            if (inviteePlayerRoleIdList.Count == 0)
                return;
            JallaRa.Network.Utility.CSingleton<ClientParty>.Singleton.SendMsgPartyInviteRole(inviteePlayerRoleIdList);
        }

        void OnClickClose(GameObject go)
        {
            Close();
        }

        public float GetPlayerInvitedTime(uint roleID)
        {
            if (invitedPlayerTime.ContainsKey(roleID))
                return invitedPlayerTime[roleID];
            // A role with no stamp gets -15; otherwise the result is the Time.time recorded when
            // its invite was confirmed.
            return -15f;
        }

        private void RefreshItemTimeCountDown()
        {
            if (listContentCell != null)
            {
                // All roles confirmed in this call share one timestamp.
                float Time = UnityEngine.Time.time;
                for (int i = 0; i < inviteePlayerRoleIdList.Count; i++)
                {
                    invitedPlayerTime[inviteePlayerRoleIdList[i]] = Time;
                }
                inviteePlayerRoleIdList.Clear();
                for (int j = 0; j < listContentCell.Count; j++)
                {
                    listContentCell[j].CheckColdDown();
                }
            }
        }

        public void RefereshHadInvitedPlayerList(bool isAdd, uint roleID)
        {
            // Adding does not check for duplicates, and Remove drops only the first matching
            // entry.
            if (isAdd)
                inviteePlayerRoleIdList.Add(roleID);
            else
                inviteePlayerRoleIdList.Remove(roleID);
        }

        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // minIndex is the data index for this cell. Only indices within the current data count
            // are filled.
            if (minIndex < nowInfoCount)
            {
                listContentCell[wrapIndex].ShowUI(invitePlayerList[minIndex], this);
            }
        }
    }
}
