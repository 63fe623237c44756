/*
 * Shows one page of idol groups in a fixed set of item slots and lets the player page through
 * them, filter to joinable groups, search one group by id, and apply, cancel or auto-apply. Each
 * request goes out through the ClientIdol singleton, and the reply comes back as a Messenger event
 * handled below. The two RefreshGroupList overloads are the only code that redraws the slots.
 * m_currentPage, m_searchType and m_currentGroupList carry the paging, the filter and the last
 * shown page between requests and replies. isSearchGroup switches the auto-apply button between
 * sending an auto-apply and going back to the cached page.
 */
using ClientData;
using Common;
using Common.Messenger;
using JallaRa;
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IdolGroupListWnd : UIWndBase
    {
        [SerializeField] private UITexture m_panelBG;
        [SerializeField] private GameObject m_btnBack;
        /// <summary>
        /// Fixed slots a page is drawn into; entries past the slot count are not shown.
        /// </summary>
        [SerializeField] private UI_IdolGroupItem[] m_idolGroupItemArray;
        [SerializeField] private GameObject m_btnLeft;
        [SerializeField] private GameObject m_btnRight;
        [SerializeField] private UICheckBox m_toggleCanApplyGroup;
        [SerializeField] private UIInput m_inputGroupId;
        [SerializeField] private GameObject m_btnSearch;
        [SerializeField] private GameObject m_btnAutoApply;
        [SerializeField] private UILabel m_labelBtnAutoApply;
        private MainImageAssetItem m_bgAssetItem;
        private IdolDialogType m_dialogType;
        /// <summary>
        /// Page last requested or drawn; an arrow or a swipe changes it before the request is sent.
        /// </summary>
        private ushort m_currentPage;
        private EIdolGroupSearchType m_searchType;
        private UI_IdolGroupItem m_selectedGroupItem;
        private bool isSearchGroup;
        /// <summary>
        /// Last non-empty page received, kept so that leaving search mode can redraw it without a
        /// new request.
        /// </summary>
        private List<IdolGroupListInfo> m_currentGroupList;

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_idol_grouplist;
        }

        #region wnd

        //唤醒时调用
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            // Every button and the filter checkbox is bound once here, not on each show.
            UIEventListener.Get(this.m_btnBack).onClick = OnClickGoBack;
            UIEventListener.Get(this.m_btnSearch).onClick = OnClickSearch;
            UIEventListener.Get(this.m_btnAutoApply).onClick = OnClickAutoApply;
            UIEventListener.Get(this.m_btnLeft).onClick = OnClickLeft;
            UIEventListener.Get(this.m_btnRight).onClick = OnClickRight;
            m_toggleCanApplyGroup.onChange = CheckGroupIsCanApply;
            
            //安全区适配
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_15/Anchor_TL"), ESafeArea.Left);
            // The listed child path is passed along with the right-hand anchor for the safe-area
            // offset.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_15/Anchor_TR"), ESafeArea.Right,
                new List<string>() {"CurrencyRoot/Sprite_TopCurrencyBG"});
            SafeArea.AddComponent(transform.Find("Panel_13/GroupRoom/BtnLeft"), ESafeArea.Left, null, 
                true, ESafeAreaOffset.ThirdFourth);
            SafeArea.AddComponent(transform.Find("Panel_13/GroupRoom/BtnRight"), ESafeArea.Right, null, 
                true, ESafeAreaOffset.ThirdFourth);
        }

        //UI隐藏时调用
        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // The background is loaded on show and released here, so each show loads it again; the
            // texture is detached from the widget before the asset is destroyed.
            if (null != m_bgAssetItem)
            {
                this.m_panelBG.mainTexture = null;
                m_bgAssetItem.Destroy();
                m_bgAssetItem = null;
            }

            SlideInPage.slideDir = eSlideInPage.None;
            SlideInPage.EvSlideLeft -= OnSlideLeft;
            SlideInPage.EvSlideRight -= OnSlideRight;

            // The combination window is re-activated only when it was the window this one opened
            // from.
            if (this.PreUIID == UIFlag.ui_idol_combination)
            {
                var preWnd = UIManager.GetUIWnd(UIFlag.ui_idol_combination);
                if (preWnd != null)
                {
                    preWnd.SetActiveByRoot(true);
                }
            }
        }

        //注册消息
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Each listener added here has a matching RemoveListener with the same delegate in
            // RemoveMessage; an entry added to one list only would stay bound after this window is
            // gone.
            Messenger<ClientIdolGroupListInfo>.AddListener("msg_idolShowGroupMember", ShowGroupMember);
            Messenger<ushort, List<IdolGroupListInfo>>.AddListener("msg_idolGetGroupListFinish", RefreshGroupList);
            Messenger<UI_IdolGroupItem>.AddListener("msg_idolGroupItemClickedToApply", OnSelectedGroupItem);
            Messenger<uint, uint>.AddListener("msg_idolApplyGroupFinish", OnApplyGroupFinish);
            Messenger<uint, uint>.AddListener("msg_idolCancelApplyGroupFinish", OnCancelApplyGroupFinish);
            Messenger<bool, IdolGroupListInfo>.AddListener("msg_idolSearchGroupFinish", OnSearchGroupFinish);
            Messenger<uint, List<uint>>.AddListener("msg_idolAutoApplyGroupFinish", OnAutoApplyGroupFinish);
            Messenger.AddListener("msg_idolBeRemovedGroup", MineBeRemovedGroup);
            Messenger.AddListener("msg_idolJoinApplyGroupFinish", OnJoinApplyGroupFinish);
        }

        //反注册消息
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<ClientIdolGroupListInfo>.RemoveListener("msg_idolShowGroupMember", ShowGroupMember);
            Messenger<ushort, List<IdolGroupListInfo>>.RemoveListener("msg_idolGetGroupListFinish", RefreshGroupList);
            Messenger<UI_IdolGroupItem>.RemoveListener("msg_idolGroupItemClickedToApply", OnSelectedGroupItem);
            Messenger<uint, uint>.RemoveListener("msg_idolApplyGroupFinish", OnApplyGroupFinish);
            Messenger<uint, uint>.RemoveListener("msg_idolCancelApplyGroupFinish", OnCancelApplyGroupFinish);
            Messenger<bool, IdolGroupListInfo>.RemoveListener("msg_idolSearchGroupFinish", OnSearchGroupFinish);
            Messenger<uint, List<uint>>.RemoveListener("msg_idolAutoApplyGroupFinish", OnAutoApplyGroupFinish);
            Messenger.RemoveListener("msg_idolBeRemovedGroup", MineBeRemovedGroup);
            Messenger.RemoveListener("msg_idolJoinApplyGroupFinish", OnJoinApplyGroupFinish);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            if (null == m_bgAssetItem)
            {
                m_bgAssetItem = new MainImageAssetItem("UI_BG/", "BG_Common", true, false);
                m_bgAssetItem.Load(() =>
                {
                    this.m_panelBG.mainTexture = m_bgAssetItem.TexObject;
                });
            }

            // The left arrow stays hidden until a page above 0 is drawn; search mode is reset on
            // each show.
            m_btnLeft.SetActive(false);
            isSearchGroup = false;
            m_labelBtnAutoApply.text = Localization.Get("IdolAutoApply");

            m_currentPage = 0;
            // The swipes are attached before the first page is drawn, so that the hide of a window
            // that an empty first page closes detaches them again.
            SlideInPage.slideDir = eSlideInPage.Horizontal;
            SlideInPage.EvSlideLeft += OnSlideLeft;
            SlideInPage.EvSlideRight += OnSlideRight;

            // The list that came with the show request is drawn as page 0, so an empty or null
            // list closes the window at once.
            RefreshGroupList(0, (List<IdolGroupListInfo>)wndData.ExData);
        }

        #endregion

        #region function

        private void GetGroupList()
        {
            GetGroupList(m_currentPage);
        }

        /// <summary>
        /// Every list request goes through here and records the page before sending, using the
        /// current filter.
        /// </summary>
        private void GetGroupList(ushort page)
        {
            this.m_currentPage = page;
            CSingleton<ClientIdol>.Singleton.SendMsgGetGroupList(page, m_searchType);
        }
        
        /// <summary>
        /// Swiping left acts as the right arrow (next page), and swiping right acts as the left
        /// arrow.
        /// </summary>
        private void OnSlideLeft()
        {
            OnClickRight(null);
        }

        private void OnSlideRight()
        {
            OnClickLeft(null);
        }

        #endregion

        #region 界面按钮回调

        private void OnClickSearch(GameObject go)
        {
            uint groupId;
            // Only text that parses as a uint is sent; empty, negative or overflowing input shows
            // the error tip instead.
            if (uint.TryParse(m_inputGroupId.value, out groupId))
            {
                CSingleton<ClientIdol>.Singleton.SendMsgSearchGroup(groupId);
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById("IdolSearchGroupIdError");
            }
        }

        private void OnClickGoBack(GameObject go)
        {
            this.Close();
        }

        private void OnJoinApplyGroupFinish()
        {
            Close();
        }

        private void OnClickAutoApply(GameObject go)
        {
            // In search mode the button reads "group list" and goes back to the cached page with
            // the filter shown again; otherwise it asks the server to auto-apply.
            if (isSearchGroup)
            {
                isSearchGroup = false;
                m_labelBtnAutoApply.text = Localization.Get("IdolAutoApply");
                this.m_toggleCanApplyGroup.gameObject.SetActive(true);
                RefreshGroupList(m_currentPage,m_currentGroupList);
            }
            else
            {
                Debug.Log("SendMsgAutoApplyGroup");
                CSingleton<ClientIdol>.Singleton.SendMsgAutoApplyGroup();
            }
        }

        private void MineBeRemovedGroup()
        {
            Close();
        }

        private void CheckGroupIsCanApply(UICheckBox box)
        {
            // Checked asks for idle groups only, unchecked for all. Either way the list restarts
            // at page 0.
            if (box.value == true)
            {
                m_searchType = EIdolGroupSearchType.EIdolGroupSearchType_Idle;
            }
            else
            {
                m_searchType = EIdolGroupSearchType.EIdolGroupSearchType_All;
            }

            GetGroupList(0);
        }

        private void OnClickLeft(GameObject go)
        {
            // Page 0 is the lower limit. The right arrow has no upper limit, and an empty reply
            // for a later page only shows a tip.
            if (m_currentPage > 0)
            {
                --m_currentPage;
                GetGroupList();
            }
        }

        private void OnClickRight(GameObject go)
        {
            ++m_currentPage;
            GetGroupList();
        }

        //显示偶像团成员界面
        private void ShowGroupMember(ClientIdolGroupListInfo info)
        {
            // This window is hidden, not closed, while the member window is shown, and its UIID is
            // passed as the previous window.
            SetActiveByRoot(false);
            UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_member, this.UIID, false, info);
        }

        #endregion

        #region 消息回调

        //刷新偶像团列表
        private void RefreshGroupList(ushort pageNum, List<IdolGroupListInfo> list)
        {
            // An empty or null reply closes the window only for page 0; for a later page it keeps
            // the current slots and only shows a tip.
            if (null == list || list.Count == 0)
            {
                if (pageNum == 0) //第一次请求时没数据再关界面
                {
                    UIMessageMgr.ShowMessageTipsById("IdolGroupListNull");
                    Close();
                }
                else
                {
                    UIMessageMgr.ShowMessageTipsById("IdolNoExtraGroup");
                }
            }
            else
            {
                m_currentGroupList = list;
                m_currentPage = pageNum;
                m_btnLeft.SetActive(pageNum > 0);
                // The right arrow shows only when the reply holds 6 or more entries, e.g. 6 keeps
                // it and 4 hides it.
                m_btnRight.SetActive(list.Count >= 6);
                for (var i = 0; i < m_idolGroupItemArray.Length; ++i)
                {
                    // Slots with data get a fresh ClientIdolGroupListInfo; the rest are hidden.
                    // For a 4-entry page, slots 0 to 3 are filled and the rest are switched off.
                    if (i < list.Count)
                    {
                        var info = new ClientIdolGroupListInfo();
                        info.Init(list[i]);
                        m_idolGroupItemArray[i].Init(info);
                    }
                    else
                    {
                        m_idolGroupItemArray[i].cacheGameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Draws a single search result in slot 0 with both arrows hidden, and leaves
        /// m_currentGroupList untouched for the way back.
        /// </summary>
        private void RefreshGroupList(IdolGroupListInfo info)
        {
            m_btnLeft.SetActive(false);
            m_btnRight.SetActive(false);
            var data = new ClientIdolGroupListInfo();
            data.Init(info);
            m_idolGroupItemArray[0].Init(data);
            for (var i = 1; i < m_idolGroupItemArray.Length; ++i)
            {
                m_idolGroupItemArray[i].cacheGameObject.SetActive(false);
            }
        }
        //响应申请偶像团按钮消息
        //秀偶像 请求申请或取消申请
        private void OnSelectedGroupItem(UI_IdolGroupItem groupItem)
        {
            m_selectedGroupItem = groupItem;
            // The item's apply flag decides whether the confirm box offers cancel or apply. The OK
            // callback reads m_selectedGroupItem when it runs, so it uses the item selected last.
            if (m_selectedGroupItem.item.isApply)
            {
                UIMessageMgr.ShowMessageBoxOKCancel(
                    string.Format(Localization.Get("IdolGroupCancelApplyTip"), m_selectedGroupItem.item.groupName),
                    () =>
                    {
                        CSingleton<ClientIdol>.Singleton.SendMsgCancelApplyGroup(m_selectedGroupItem.item.groupId);
                    });
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOKCancel(
                    string.Format(Localization.Get("IdolGroupApplyTip"), m_selectedGroupItem.item.groupName),
                    () =>
                    {
                        CSingleton<ClientIdol>.Singleton.SendMsgApplyGroup(m_selectedGroupItem.item.groupId);
                    });
            }
        }

        //响应申请偶像团完成消息
        //秀偶像 请求申请回反回消息
        private void OnApplyGroupFinish(uint code, uint groupId)
        {
            // A non-zero code is shown as a tip looked up by its number as text; 0 marks the
            // selected item as applied.
            if (code != 0)
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById("IdolApplyGroupSuccess");
                m_selectedGroupItem.RefreshApplySign(true);
            }
        }
        
        private void OnAutoApplyGroupFinish(uint code, List<uint> groupIdList)
        {
            if (code != 0)
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
            }
            else
            {
                // After a successful auto-apply, page 0 is fetched again so the new apply marks
                // appear.
                UIMessageMgr.ShowMessageTipsById("IdolAutoApplyGroupSuccess");
                GetGroupList(0);
            }
        }

        //响应取消申请偶像团完成消息
        //秀偶像收 取消申请回反回消息
        private void OnCancelApplyGroupFinish(uint code, uint groupId)
        {
            if (code != 0)
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById("IdolCancelApplyGroupSuccess");
                // 0 clears the selected item's apply mark; other codes are shown as tips as above.
                m_selectedGroupItem.RefreshApplySign(false);
            }
        }

        private void OnSearchGroupFinish(bool isFind, IdolGroupListInfo info)
        {
            // Search mode starts only when the group is found and its info is not null; the button
            // label and the hidden checkbox are switched here and switched back in
            // OnClickAutoApply.
            if (isFind && info != null)
            {
                RefreshGroupList(info);
                m_labelBtnAutoApply.text = Localization.Get("IdolGroupList");
                this.m_toggleCanApplyGroup.gameObject.SetActive(false);
                isSearchGroup = true;
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById("IdolSearchGroupFail");
            }
        }

        #endregion
    }
}
