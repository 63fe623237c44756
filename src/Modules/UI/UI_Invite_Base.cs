/*
 * Base window for inviting players from a friends tab or an idol tab. It holds the selected role
 * IDs and the time each one was last invited. It creates reusable cells once from a prefab through
 * the wrap-content helper and fills them from m_listFriends as the list scrolls. The invite button
 * checks the 15-second cooldown before calling SendMsgInvitePlayers, which subclasses implement
 * along with GetFriendList and GetIdolList. When "RefreshInvitePlayersTimeCountDown" arrives,
 * every selected player is stamped with the current time and each cell re-checks its cooldown.
 */
using ClientData;
using Common;
using Common.Messenger;
using Modules;
using Modules.UI;

using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using JallaRa;


namespace Modules.UI
{
    public class UI_Invite_Base : UIWndBase
    {
        [HideInInspector]
        public List<uint> m_ListChooseRoleIDs = new List<uint>();

        public Dictionary<uint, float> m_InvitedPlayerTime = new Dictionary<uint, float>(); //被邀请冷却时间

        [SerializeField]
        private UITextureEx m_BG;
        [SerializeField]
        private UnityEngine.GameObject m_BtnColse;
        [SerializeField]
        private UI_TagManager m_TagManager;
        [SerializeField]
        private GameObject m_BtnInvite;
        [SerializeField]
        protected UIWrapContentHelper m_ContentHelper;
        [SerializeField]
        protected UnityEngine.GameObject m_CellPrefab;

        protected List<FriendInfo> m_listFriends = new List<FriendInfo>();
        protected List<FriendInfo> m_listIdol = new List<FriendInfo>();

        protected List<UI_Cell_InviteItemBase> listCellInvites = new List<UI_Cell_InviteItemBase>();
        protected int m_CurTag = 0;

        protected bool isInitIdolFriend = false; //是否已经初始化好友

        protected EDancePartyType inviteType;

        protected override void SetWndFlag()
        {
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnColse).onClick = delegate (UnityEngine.GameObject go)
            {
                Close();
            };

            if (m_BtnInvite != null)
            {
                UIEventListener.Get(m_BtnInvite).onClick = OnClickInvite;
            }

            m_TagManager.onChooseHandle += OnChangeManager;

            m_ContentHelper.onInitItem = OnInitializeItem;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            Messenger.AddListener("RefreshInvitePlayersTimeCountDown", OnInviteRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("RefreshInvitePlayersTimeCountDown", OnInviteRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            m_BG.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);

            // Cells must exist before ResetData, because filling items indexes listCellInvites.
            InitItemPrefab();
      
            ResetData(true);

            OnShowWndEx(wndData);
        }

        protected virtual void OnShowWndEx(UIWndData wndData)
        {

        }


        public override void OnHideWnd()
        {
            base.OnHideWnd();

            m_TagManager.onChooseHandle -= OnChangeManager;
        }

        /// <summary>
        /// Every player still in the selection gets the response time, not only those just sent.
        /// The selection is not cleared here, so those players stay selected.
        /// </summary>
        protected void OnInviteRes()
        {
            for (int i = 0; i < m_ListChooseRoleIDs.Count; i++)
            {
                m_InvitedPlayerTime[m_ListChooseRoleIDs[i]] = Time.time;
            }

            RefreshItemTimeCountDown();
        }

        protected virtual void RefreshItemTimeCountDown()
        {
            for (int i = 0, max = listCellInvites.Count; i < max; ++i)
            {
                listCellInvites[i].CheckColdDown();
                listCellInvites[i].RefreshState();
            }
        }

        public float GetPlayerInvitedTime(uint roleID)
        {
            if (m_InvitedPlayerTime.ContainsKey(roleID))
            {
                return m_InvitedPlayerTime[roleID];
            }

            // With this default, OnClickInvite sees Time.time + 15, which is at least 15, so a
            // player who was never invited is not in cooldown.
            return -15f; //返回一个已经过去一定时间
        }

        public void ChooseItem(UInt32 roleID, bool value)
        {
            if (value)
            {
                if (!m_ListChooseRoleIDs.Contains(roleID))
                {
                    m_ListChooseRoleIDs.Add(roleID);
                }
            }
            else
            {
                if (m_ListChooseRoleIDs.Contains(roleID))
                {
                    m_ListChooseRoleIDs.Remove(roleID);
                }
            }
        }

        void OnClickInvite(UnityEngine.GameObject go)
        {
            if (m_ListChooseRoleIDs.Count <= 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("未选择玩家"));
                return;
            }

            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < m_ListChooseRoleIDs.Count; i++)
            {
                // A player invited 10 seconds ago gives 10 < 15 and is listed. If any selected
                // player is listed, the whole send is refused.
                if (Time.time - GetPlayerInvitedTime(m_ListChooseRoleIDs[i]) < 15f)
                {
                    // Names are looked up only in the friends list; a player not found there is
                    // shown by role ID. Each entry ends with a comma before the message text.
                    FriendInfo info = m_listFriends.Find(x=>x.RoleID == m_ListChooseRoleIDs[i]);
                    stringBuilder.Append(info != null ? info.Name : m_ListChooseRoleIDs[i].ToString());

                    stringBuilder.Append(",");
                }
            }

            if (stringBuilder.Length > 0)
            {
                stringBuilder.Append(Localization.Get("已邀请过，请稍后再试"));
                UIMessageMgr.ShowMessageBoxOnlyOK(stringBuilder.ToString());
                return;
            }

            // Tab 0 sends a friend invite and any other tab an idol invite. The success tip is
            // shown right after the call, whatever the subclass sends.
            SendMsgInvitePlayers(m_ListChooseRoleIDs, m_CurTag == 0 ? ClientData.InviteType.Friend : ClientData.InviteType.IT_Idol);
            UIMessageMgr.ShowMessageTips(Localization.Get("发送邀请成功"));
        }
        public virtual void OnInviteSend(uint roleId)
        {
            // Adds to the same selection list the toggles use; a duplicate ID is ignored.
            if (!m_ListChooseRoleIDs.Contains(roleId))
            {
                m_ListChooseRoleIDs.Add(roleId);
            }
        }

        protected virtual void SendMsgInvitePlayers(List<UInt32> chooseID, ClientData.InviteType inviteType)
        {

            
        }

        void OnChangeManager(int index)
        {
            m_CurTag = index;

            // Index 0 loads friends and index 1 loads idols; any other index only changes
            // m_CurTag.
            if (index == 0)
            {
                GetFriendList();
            }
            else if (index == 1)
            {
                GetIdolList();
            }
        }

        protected virtual void GetFriendList()
        {
            inviteType =  EDancePartyType.EDancePartyType_Friend;
        }
        protected virtual void GetIdolList()
        {
            inviteType = EDancePartyType.EDancePartyType_Idle;
        }

        protected void ResetData(bool refresh = true)
        {
            // The item count always comes from m_listFriends, whichever tab is active. With
            // refresh true the panel and cell positions are reset; with false only the items are
            // redrawn.
            m_ContentHelper.SetItemRange(m_listFriends.Count);
            if (refresh)
            {
                m_ContentHelper.ResetPanelAndClildPos();
            }
            else
            {
                m_ContentHelper.UpdateAllItem();
            }
        }

        protected virtual void OnInitializeItem(UnityEngine.GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // minIndex is the data index for the cell at wrapIndex. Cells past the end of
            // m_listFriends are hidden instead of filled.
            if (minIndex < m_listFriends.Count)
            {
                listCellInvites[wrapIndex].InitData(m_listFriends[minIndex], this, inviteType);
            }
            else
            {
                listCellInvites[wrapIndex].HideItem();
            }
        }

        protected virtual void InitItemPrefab()
        {
            if (!m_ContentHelper.WasInitPrefab) //只可以加载一次
            {
                List<GameObject> list = m_ContentHelper.PrepareCell(m_CellPrefab);
                for (int i = 0, max = list.Count; i < max; ++i)
                {
                    // OnInitializeItem indexes listCellInvites by wrapIndex, so the cells are
                    // stored in the order the helper returns them.
                    listCellInvites.Add(list[i].GetComponent<UI_Cell_InviteItemBase>());
                }
            }
        }

    }
}
