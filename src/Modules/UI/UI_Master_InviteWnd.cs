/*
 * Runs the apprentice-invite window on top of UI_Invite_Base. It asks ClientMaster for a friend or
 * other-player list, fills m_listFriends from the reply, and sends an apprentice request when an
 * invite is sent. The other-player list is paged with a role-id cursor: each non-friend reply
 * stores its last role, and a drag that ends near the bottom asks again from that role. Server
 * events are hooked in RegisterMessage and unhooked in RemoveMessage. Apprentice replies and
 * invalid notices redraw without resetting scroll.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_Master_InviteWnd : UI_Invite_Base
    {
        [SerializeField]
        UITextureEx texEmptyFriend;
        [SerializeField]
        UILabel lblEmptyFriend;
        [SerializeField]
        UIScrollView scrollView;
        [SerializeField]
        UIScrollBar scrollBar;

        /// <summary>
        /// Set from the window's extra data on show.
        /// </summary>
        bool isInviteList = false;
        /// <summary>
        /// The list type last requested; the drag handlers page only when it is the other-player
        /// type.
        /// </summary>
        EMasterInviteType masterInviteType;

        /// <summary>
        /// Paging cursor; it starts at 0, only non-friend replies update it, and every request
        /// sends it.
        /// </summary>
        uint lastRoleid = 0;

        public static void Create(bool isAddInviteList)
        {
            // isAddInviteList travels as the window's ExData and is unboxed in OnShowWndEx.
            UIManager.ShowUISync(UIFlag.ui_master, UIFlag.ui_master_invite, UIFlag.none, false, isAddInviteList, UIFlag.none);
        }
        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_master_invite;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            CSingleton<ClientMaster>.Singleton.InviteListRes += InviteListRes;
            CSingleton<ClientMaster>.Singleton.ApprenticeRes += ApprenticeRes;
            CSingleton<ClientMaster>.Singleton.NotifyApprentInvalid += NotifyApprentInvalid;
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            CSingleton<ClientMaster>.Singleton.InviteListRes -= InviteListRes;
            CSingleton<ClientMaster>.Singleton.ApprenticeRes -= ApprenticeRes;
            CSingleton<ClientMaster>.Singleton.NotifyApprentInvalid -= NotifyApprentInvalid;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            scrollView.onDragFinished = SVDragFinished;
            scrollView.onDragStarted = SVDragStart;
        }

        protected override void OnShowWndEx(UIWndData wndData)
        {
            // Unboxing throws InvalidCastException if ExData is not a bool.
            isInviteList = (bool)wndData.ExData;

            texEmptyFriend.SetMainTexture("DanceBall/", "dance_ball_friend");
            // The empty picture stays hidden until a reply arrives with no players.
            texEmptyFriend.gameObject.SetActive(false);
            GetFriendList();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        protected override void GetFriendList()
        {
            base.GetFriendList();
            masterInviteType = EMasterInviteType.EMasterInviteType_Friend;
            SendInvite(masterInviteType);
        }

        protected override void GetIdolList()
        {
            base.GetIdolList();
            masterInviteType = EMasterInviteType.EMasterInviteType_Other;
            SendInvite(masterInviteType);
        }

        protected override void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Rows past the list hide their cell instead of drawing it.
            if (minIndex >= m_listFriends.Count)
            {
                listCellInvites[wrapIndex].HideItem();
                return;
            }

            // Cells get the base class's inviteType, not masterInviteType.
            listCellInvites[wrapIndex].InitData(m_listFriends[minIndex], this, inviteType);
        }

        protected override void InitItemPrefab()
        {
            if (!m_ContentHelper.WasInitPrefab)
            {
                List<GameObject> listObj = m_ContentHelper.PrepareCell(m_CellPrefab);
                for (int i = 0, max = listObj.Count; i < max; ++i)
                {
                    // Cells are appended in PrepareCell order, so wrapIndex indexes
                    // listCellInvites.
                    listCellInvites.Add(listObj[i].GetComponent<UI_Cell_Master_InviteItem>());
                }
            }
        }

        #region 逻辑

        private void SendInvite(EMasterInviteType type)
        {
            CSingleton<ClientMaster>.Singleton.SendMasterInviteList(type, lastRoleid);
        }

        private void InviteListRes(GameMsg_S2C_Master_InviteListRes res)
        {
            // Friend replies leave the paging cursor unchanged.
            if (res.m_nInviteType != (byte)EMasterInviteType.EMasterInviteType_Friend)
            {
                lastRoleid = res.m_nLastRole;
            }

            // Each reply replaces the list rather than appending to it.
            m_listFriends.Clear();
            int cnt = res.m_setPlayerInfo.Count;
            for (int i = 0; i < cnt; i++)
            {
                FriendInfo info = new FriendInfo(res.m_setPlayerInfo[i]);
                m_listFriends.Add(info);
            }
            texEmptyFriend.gameObject.SetActive(cnt == 0);
            if (cnt == 0)
            {
                // The empty text is chosen by the base class's inviteType.
                lblEmptyFriend.text = inviteType == JallaRa.EDancePartyType.EDancePartyType_Friend ? Localization.Get("当前没有好友玩家在线") : Localization.Get("当前没有空闲玩家在线");

            }
            // A new list resets the view; the apprentice handlers below pass false to keep the
            // scroll.
            ResetData(true);
        }

        Vector3 originVec3 = Vector3.zero;
        Vector3 newVec3 = Vector3.zero;
        public override void OnInviteSend(uint roleId)
        {
            base.OnInviteSend(roleId);
            CSingleton<ClientMaster>.Singleton.SendMasterApprentice(roleId);
        }

        private void ApprenticeRes()
        {
            ResetData(false);
        }

        private void NotifyApprentInvalid()
        {
            ResetData(false);
        }

        bool isDrag = false;

        /// <summary>
        /// Only the other-player list records a drag start, so only it can page.
        /// </summary>
        private void SVDragStart()
        {
            if (masterInviteType == EMasterInviteType.EMasterInviteType_Other)
            {
                originVec3 = scrollView.transform.localPosition;
                isDrag = true;
            }
        }

        private void SVDragFinished()
        {
            // A drag that finishes without a recorded start does nothing.
            if (!isDrag)
            {
                return;
            }

            if (masterInviteType == EMasterInviteType.EMasterInviteType_Other)
            {
                isDrag = false;
                newVec3 = scrollView.transform.localPosition;
                // Asks for the next page when the bar is at 0.8 or more and the view's y dropped
                // by less than 0.2 from the drag start. A rise also passes: origin y 100 and new y
                // 150 gives -50, so the request is sent.
                if (scrollBar.value >= 0.8f)
                {
                    if (originVec3.y - newVec3.y < 0.2f)
                    {
                        CSingleton<ClientMaster>.Singleton.SendMasterInviteList(EMasterInviteType.EMasterInviteType_Other, lastRoleid);
                    }
                }

            }
        }
        #endregion
    }

}
