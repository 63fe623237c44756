/*
 * Lists the world jigsaw fragments the player holds and lets them give one to a friend. Create
 * opens the window only when the player's level reaches the limit in the first world-constant row.
 * OnShowWnd plays the show animation and asks ClientWorld for send info, and the list is built
 * only in that request's callback. A click on a listed cell comes back through the IHandler
 * interface, which filters out friends already sent a fragment and opens a friend picker. The
 * picked friend goes to Present, which sends the item to the server and rebuilds the list when the
 * server reports success.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_FragmentPresentWnd : UI_AutoSortDepthWnd, UI_Cell_PresentFrag.IHandler
    {
        #region Fields

        [SerializeField] BackAndForthWindow m_anim;
        [SerializeField] Transform m_root;

        [SerializeField] GameObject m_btnClose;

        [SerializeField] UI_Cell_PresentFrag m_objFrag;
        [SerializeField] UIGrid m_gridFrags;

        [SerializeField] GameObject m_objScroll;
        [SerializeField] GameObject m_objNoFragTips;

        /// <summary>
        /// Pool of fragment cells, at most one per config entry that has ever been listed; cells
        /// are hidden and reused between rebuilds rather than destroyed.
        /// </summary>
        List<UI_Cell_PresentFrag> m_frags = new List<UI_Cell_PresentFrag>();

        #endregion

        #region Propertys

        protected override UIFlag UIFlag { get { return UIFlag.ui_fragment_present; } }
        #endregion

        #region Unity Methods

        protected override void Awake()
        {
            base.Awake();
            // Starts the content at a tenth of its size on X and Y; OnShowWnd then calls
            // m_anim.Show.
            m_root.localScale = new Vector3(0.1f, 0.1f, 1f);
            UIEventListener.Get(m_btnClose).onClick = OnClickClose;

        }

        #endregion

        #region UI Methods

        public static void Create()
        {
            uint levelLim = Config_t_world_constant.Singleton.Array[0].f_LevelLimits;
            // Example: with a limit of 10, a level-10 player opens the window, while a level-9
            // player gets only the OK message box.
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.Level >= levelLim)
            {
                UIManager.ShowUISync(UIFlag.ui_travel_world,UIFlag.ui_fragment_present);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("您的等级＜{0}，无法赠送碎片"),levelLim),null,null);
            }
        }

        void AnimHide()
        {
            m_anim.Hide();
            m_anim.OnHide = Close;
        }

        void OnClickClose(GameObject go)
        {
            AnimHide();
        }

        #endregion

        #region Public Methods

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_anim.Show();
            // Reset is passed as the callback, so the fragment list is built when the send info
            // request completes.
            CSingleton<ClientWorld>.Singleton.GetDeerAndFragSendInfo(Reset);
        }

        #endregion

        #region Private Methods

        void Reset()
        {
            ResetFrags();
        }
        void ResetFrags()
        {
            Item_t_world_jigsaw_piece[] cfgs = Config_t_world_jigsaw_piece.Singleton.Array;

            bool hasFrag = false;
            // This first pass only decides whether the scroll list or the empty-state tip is
            // visible; it stops at the first fragment with a positive count.
            for (int i = 0; i < cfgs.Length; i++)
            {
                Item_t_world_jigsaw_piece cfg = cfgs[i];
                if (CSingleton<ClientItem>.Singleton.GetItemAllCount(cfg.f_RelationItemID) > 0)
                {
                    hasFrag = true;
                    break;
                }
            }
            m_objScroll.SetActive(hasFrag);
            m_objNoFragTips.SetActive(!hasFrag);
            if (!hasFrag)
                return;

            // Every pooled cell is hidden first, so a cell whose fragment count has dropped to
            // zero stays hidden after the rebuild.
            for (int i = 0; i < m_frags.Count; i++)
            {
                m_frags[i].Show = false;
            }
            for (int i = 0; i < cfgs.Length; i++)
            {

                Item_t_world_jigsaw_piece cfg = cfgs[i];
                if (CSingleton<ClientItem>.Singleton.GetItemAllCount(cfg.f_RelationItemID) >= 1)
                {
                    // Cells are matched to configs by reference, so each config gets at most one
                    // cell; a new cell is cloned from the m_objFrag template under the grid only
                    // when none matches.
                    UI_Cell_PresentFrag frag = m_frags.Find(f => f.ConfigFrag == cfg);
                    if (frag == null)
                    {
                        frag = m_objFrag.Instantiate<UI_Cell_PresentFrag>(m_gridFrags.transform);
                        m_frags.Add(frag);
                    }
                    frag.Show = true;
                    frag.Reset(cfg, this);
                }
            }

            // Re-lays out the grid after cells were shown or hidden.
            m_gridFrags.Reposition();
        }

        void UI_Cell_PresentFrag.IHandler.OnClickPresent(UI_Cell_PresentFrag self)
        {
            List<FriendInfo> friends = CSingleton<ClientFriend>.Singleton.ListFriend;
            if (friends.Count > 0)
            {
                string title = Localization.Get("确认赠送");

                List<FriendInfo> friendsCanSend = new List<FriendInfo>();

                for (int i = 0; i < friends.Count; i++)
                {
                    FriendInfo item = friends[i];
                    // Friends whose RoleID is in ClientWorld's sent-fragment set are left out; if
                    // every friend is excluded, the picker is still created with an empty list.
                    if (!CSingleton<ClientWorld>.Singleton.m_friendsSendedFrag.Contains(item.RoleID))
                        friendsCanSend.Add(item);
                }

                UI_SelectFriendWnd.Create(title, (List<FriendInfo> selectedFriends) =>
                    {
                        Present(self.ConfigFrag.f_RelationItemID, selectedFriends);
                    },false,friendsCanSend);
            }
            else
            {
                // This tip shows only when the friend list itself is empty, not when every friend
                // has been filtered out.
                UIMessageMgr.ShowMessageTips(Localization.Get("您当前没有任何好友"));
            }
        }

        void Present(uint itemid, List<FriendInfo> friends)
        {
            FriendInfo friend = null;
            // Only the first selected friend receives the fragment; any further selections are
            // ignored here.
            if (friends.Count >= 1)
                friend = friends[0];

            if (friend == null)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("未选择任何好友"));
                return;
            }

            CSingleton<ClientWorld>.Singleton.SendFriendFrag(itemid, friend.RoleID, (uint errorcode) =>
            {
                // On a zero error code the list is rebuilt so the new fragment count shows, and
                // the friend picker is hidden if it is still open; any other code goes to the
                // shared error-code window.
                if (errorcode == 0)
                {
                    Reset();
                    UIMessageMgr.ShowMessageTips(Localization.Get("赠送成功!"));

                    // 关闭好友选择面板
                    UI_SelectFriendWnd selectFriendUI = UIManager.GetUIWnd(UIFlag.ui_select_friend) as UI_SelectFriendWnd;
                    if(selectFriendUI != null)
                    {
                        selectFriendUI.AnimHide();
                    }
                }
                else
                {
                    GameHelper.ShowErrorCodeWnd(errorcode);
                }
            });
        }
        #endregion
    }
}
