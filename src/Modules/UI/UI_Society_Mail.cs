/*
 * Shows the player's mail list from the ClientMail singleton as pooled cells in a grid, keeps a
 * checkbox state per mail, and expands one mail at a time with its detail view placed under it.
 * Opening the window runs GetData, which rebuilds the checked map and calls RefreshMailList. Bulk
 * delete and bulk claim send requests through ClientMail, and the replies arrive as Messenger
 * events that run GetData again. Unfolding and folding are coroutines that shift the cells lying
 * below the chosen one by mailContentHeight. CurrUnfoldItem and m_MailID record which mail is
 * open, and isCanClickMailItem is cleared when a cell click starts and set again when the
 * coroutine finishes.
 */
namespace Modules.UI
{
    using ClientData;
    using Common;
    using Common.Messenger;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using JallaRa;
    using JallaRa.Network;
    using JallaRa.Network.Utility;

    public class UI_Society_Mail : UI_AutoSortDepthWnd
    {
        [SerializeField]
        private UITextureEx texBg;
        [SerializeField]
        private GameObject btnClose;
        [SerializeField]
        private GameObject m_BtnDel;
        [SerializeField]
        private GameObject m_BtnGetAll;
        [SerializeField]
        private UICheckBox m_CheckAll;
        [SerializeField]
        private GameObject m_PrefabCell;
        [SerializeField]
        private  UIGrid m_MailGrid;
        [SerializeField]
        private UI_MailDetailView m_DetailView;
        /// <summary>
        /// Added to the chosen cell's local y when UnfoldMail moves m_Position.
        /// </summary>
        [SerializeField]
        private float m_FloatOffsetY;

        /// <summary>
        /// Only its local y is changed, in UnfoldMail; x and z are kept.
        /// </summary>
        [SerializeField]
        private GameObject m_Position;

        //ScrollView
        [SerializeField]
        private  UIScrollView m_MailItemSV;
        [SerializeField]
        private  GUIPanelHelper m_PanelHelper;
        /// <summary>
        /// Mail count from the last GetData or RefreshMailList; OnCheckAll walks this many entries
        /// of m_ListInfo.
        /// </summary>
        private int m_NowInfoCount;
        /// <summary>
        /// GetData rebuilds this with every current mail unchecked, so IDs missing from the list
        /// are ignored by SetCellCheckBox and read as unchecked by IsSelected.
        /// </summary>
        private Dictionary<long, bool> m_DicChecked;
        private UISprite spriteBtnAll;
        //new mail
        private List<UI_Cell_Mail> m_ListCell = new List<UI_Cell_Mail>();
        /// <summary>
        /// Hide swaps in an empty list, so CanGetAll finds nothing until GetData runs again.
        /// </summary>
        private List<ClientData.ClientMailData> m_ListInfo = new List<ClientData.ClientMailData>();
        /// <summary>
        /// Set by InitialMailInfo and not cleared in this class, so every later GetData reopens the
        /// detail view for m_MailID.
        /// </summary>
        private bool m_IsShowMailInfo;
        /// <summary>
        /// ID of the unfolded mail, 0 when none; CheckIsSelected treats 0 as nothing selected.
        /// </summary>
        private long m_MailID;

        //new mail socity
        [SerializeField]
        private UITexture m_NomailTip;
        MainImageAssetItem m_imageAsset;

        /// <summary>
        /// Saved at the start of each UnfoldMail and restored by FoldCurrMail, undoing any
        /// scrolling done while a mail was open.
        /// </summary>
        private Vector2 originClipOff = Vector2.zero;
        private Vector3 originPos = Vector3.zero;

        /// <summary>
        /// Set by OnShowMailInfo and not reset on fold, which is why CheckIsSelected also tests
        /// m_MailID.
        /// </summary>
        public long clickMailID { get; set; }

        protected override UIFlag UIFlag
        {
            get
            {
                return UIFlag.ui_mail;
            }
        }

        //new mail
        List<UI_Cell_Mail> newMailList;
        /// <summary>
        /// Transform of the expanded cell, null when every mail is folded.
        /// </summary>
        Transform CurrUnfoldItem;
        public bool isCanClickMailItem = true;

        /// <summary>
        /// Distance that cells below the open mail are shifted while it is unfolded.
        /// </summary>
        float mailContentHeight = 272;
        float mailCellItmeHeight = 90;

        /// <summary>
        /// Wires the button, checkbox and detail view callbacks once, and caches the claim-all
        /// button's sprite for RefreshGetAll to recolour.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnDel).onClick = new UIEventListener.VoidDelegate(this.OnClickBtnDelete);
            UIEventListener.Get(m_BtnGetAll).onClick = new UIEventListener.VoidDelegate(this.OnClickBtnGetAllItem);

            UIEventListener.Get(btnClose).onClick = delegate (GameObject go)
            {
                this.Close();
            };
            this.m_DetailView.callBack = OnMailInfoViewBack;
            this.m_CheckAll.onChange = OnCheckAll;
            spriteBtnAll = this.m_BtnGetAll.GetComponent<UISprite>();
            CSingleton<WebQueue>.Singleton.Add("13003", WebQueue.SendType.Statistic); //检测界面统计
        }

        /// <summary>
        /// Releases the image loaded in OnShowWnd, so each showing loads a fresh one.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (m_imageAsset != null)
            {
                m_imageAsset.Destroy();
                m_imageAsset = null;
            }
        }

        /// <summary>
        /// RemoveMessage unsubscribes these same handlers, keeping the pair balanced.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<bool>.AddListener("OnMailDeleteRes", OnDeleteMailRes);
            Messenger<List<long>>.AddListener("OnMailGetAllRes", OnGetAllItemRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<bool>.RemoveListener("OnMailDeleteRes", OnDeleteMailRes);
            Messenger<List<long>>.RemoveListener("OnMailGetAllRes", OnGetAllItemRes);
        }

        /// <summary>
        /// Starts with the detail node hidden and check-all cleared, then loads the list. The
        /// no-mail image loads asynchronously, so the tip texture is set only when the Load
        /// callback runs.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            this.m_DetailView.Hide();
            this.SetNodeActive(false);
            this.m_CheckAll.Set(false, false);
            this.GetData(true, false);
            this.texBg.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);

            m_imageAsset = new MainImageAssetItem("UI_BG/", "dabai_xiaohuli_1", true, false);
            m_imageAsset.Load(() =>
            {
                m_NomailTip.mainTexture = m_imageAsset.TexObject;
            });
        }


        /// <summary>
        /// Same reset as OnShowWnd, but waits one frame between hiding the detail node and
        /// reloading the list.
        /// </summary>
        public IEnumerator Show()
        {
            this.m_DetailView.Hide();
            this.SetNodeActive(false);
            yield return null;
            this.m_CheckAll.Set(false, false);
            this.GetData(true, false);
        }

        /// <summary>
        /// Grows the pool to at least the mail count, hides every cell, then shows the first
        /// m_NowInfoCount cells with their mail and index. Example: 3 pooled cells and 5 mails adds
        /// 2 cells; 5 pooled cells and 2 mails leaves cells 2 to 4 hidden.
        /// </summary>
        public void RefreshMailList(bool isExcuteGrid = true)
        {
            if (newMailList == null)
            {
                newMailList = new List<UI_Cell_Mail>();
                newMailList.Clear();
            }

            m_ListInfo = JallaRa.Network.Utility.CSingleton<ClientData.ClientMail>.Singleton.ListMailData;
            m_NowInfoCount = m_ListInfo.Count;

            if (newMailList.Count < m_NowInfoCount )
            {
                GameObject go;
                UI_Cell_Mail cell;
                for (int i = 0, imax = m_NowInfoCount - newMailList.Count; i < imax; i++)
                {
                    go = NGUITools.AddChild(m_MailGrid.gameObject, m_PrefabCell);
                    cell = go.GetComponent<UI_Cell_Mail>();
                    newMailList.Add(cell);
                }
            }

            for (int i = 0; i < newMailList.Count; i++)
            {
                newMailList[i].Hide();
            }
            for (int i = 0; i < m_NowInfoCount; i++)
            {
                newMailList[i].Show(m_ListInfo[i], i, this);
            }
            // OnGetAllItemRes passes false through GetData, so cell positions are left as they
            // are.
            if (isExcuteGrid)
            {
                m_MailGrid.repositionNow = true;
            }
            // With no mail, the tip is shown and both bulk buttons are hidden.
            if (m_NowInfoCount == 0)
            {
                // 没有信息的时候
                this.m_NomailTip.gameObject.SetActive(true);
                m_BtnDel.SetActive(false);
                m_BtnGetAll.SetActive(false);
            }
            else
            {
                this.m_NomailTip.gameObject.SetActive(false);
                m_BtnDel.SetActive(true);
                m_BtnGetAll.SetActive(true);
            }
        }

        /// <summary>
        /// Reloads the list, then updates the detail view: it refreshes goods when a cell is
        /// unfolded, hides the view after a delete, and reopens m_MailID when InitialMailInfo asked
        /// for it. If a delete and m_IsShowMailInfo both apply, the hide is followed by a reopen.
        /// RefreshGetAll runs last so the button colour matches the new list.
        /// </summary>
        public void GetData(bool isResetPanel, bool isDelete = false)
        {
            m_ListInfo = JallaRa.Network.Utility.CSingleton<ClientData.ClientMail>.Singleton.ListMailData;
            m_NowInfoCount = m_ListInfo.Count;
            if (m_DicChecked == null)
            {
                m_DicChecked = new Dictionary<long, bool>();
            }
            m_DicChecked.Clear();
            for (int i = 0, imax = m_NowInfoCount; i < imax; i++)
            {
                m_DicChecked.Add(m_ListInfo[i].MailID, false);
            }

            RefreshMailList(isResetPanel);
            if (CurrUnfoldItem != null)
            {
                this.m_DetailView.RefreshGoodsStatus();
            }
            if (isDelete) {
                this.m_DetailView.Hide();
                this.SetNodeActive(false);
            }
            if(m_IsShowMailInfo) {
                OnShowMailInfo(m_MailID);
            }
            RefreshGetAll();
        }

        /// <summary>
        /// White when some mail still has an unclaimed item, black otherwise.
        /// </summary>
        public void RefreshGetAll()
        {

            bool canGetAll = CanGetAll();
            spriteBtnAll.color = canGetAll ? Color.white : Color.black;
        }

        /// <summary>
        /// Clears the open state and the list reference; m_DicChecked and isCanClickMailItem keep
        /// their values.
        /// </summary>
        public void Hide()
        {
            CurrUnfoldItem = null;
            m_MailID = 0;
            m_ListInfo = new List<ClientData.ClientMailData>();
            SetNodeActive(false);
            m_DetailView.Hide();
            for (int i = 0, imax = m_ListCell.Count; i < imax; i++)
            {
                m_ListCell[i].Hide();
            }
        }

        /// <summary>
        /// Unknown IDs read as unchecked instead of throwing.
        /// </summary>
        public bool IsSelected(long mailID)
        {
            return m_DicChecked.ContainsKey(mailID) && m_DicChecked[mailID];
        }

        /// <summary>
        /// Only existing entries are updated, so a cell cannot add new IDs to the map.
        /// </summary>
        public void SetCellCheckBox(long mailID, bool isSelected)
        {
            if (m_DicChecked.ContainsKey(mailID))
            {
                m_DicChecked[mailID] = isSelected;
            }
        }

        /// <summary>
        /// Asks for confirmation; only the OK callback sends the delete-all request, and its result
        /// comes back through OnMailDeleteRes.
        /// </summary>
        private void OnClickBtnDelete(GameObject go)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Mail_Delete_ReadedNoGoodsMail"), MsgBoxCallbackOK_DeleteAllItem);
        }

        private void MsgBoxCallbackOK_DeleteAllItem()
        {
            CSingleton<ClientMail>.Singleton.SendMsgMailDeleteAll();
        }

        /// <summary>
        /// Checks locally first, so no request is sent when nothing can be claimed.
        /// </summary>
        private void OnClickBtnGetAllItem(GameObject go)
        {
            if (!CanGetAll())
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mail_HasNotItem"));//当前没有可领取的附件
                return;
            }
            CSingleton<ClientMail>.Singleton.SendMsgMailGetAll();
        }

        /// <summary>
        /// Returns true at the first mail with an item not yet taken, and false for an empty list.
        /// </summary>
        private bool CanGetAll()
        {
            for (int i = 0, imax = m_ListInfo.Count; i < imax; i++)
            {
                if (m_ListInfo[i].HasItem && !m_ListInfo[i].IsGetItem)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A failed delete does nothing here; on success, GetData(true, true) reloads the list and
        /// hides the detail view.
        /// </summary>
        private void OnDeleteMailRes(bool isOK)
        {
            if (isOK)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mail_Delete_Suc"));
                if (m_DicChecked != null)
                {
                    m_DicChecked.Clear();
                }
                this.GetData(true, true);
            }
        }

        /// <summary>
        /// Collects the items of each claimed mail still found in ClientMail into one reward list.
        /// For example, two mails holding 2 and 1 items give three entries in a single reward
        /// window. Unknown IDs are skipped, and no window opens when nothing was collected, though
        /// the success message still shows.
        /// </summary>
        private void OnGetAllItemRes(List<long> listID)
        {
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mail_GetItemSuc"));
            if (listID.Count > 0)
            {
                ClientMailData mailInfo;
                List<RewardItemElem> listItem = new List<RewardItemElem>();
                for (int i = 0; i < listID.Count; i++)
                {
                    mailInfo = CSingleton<ClientMail>.Singleton.GetMail(listID[i]);
                    if (mailInfo != null)
                    {
                        for (int k = 0; k < mailInfo.ListItems.Count; k++)
                        {
                            RewardItemElem itemReward = new RewardItemElem
                            {
                                m_nItemID = mailInfo.ListItems[k].ItemID,
                                m_nCount = mailInfo.ListItems[k].Count,
                                m_nMatune = mailInfo.ListItems[k].MatureTimestamp
                            };
                            listItem.Add(itemReward);
                        }
                    }
                }
                if (listItem.Count > 0)
                {
                    UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_society, listItem);
                }
            }
            m_DicChecked.Clear();
            // Reloads without repositioning the grid, then lets the detail view update its buttons
            // for the claimed state.
            this.GetData(false);
            this.m_DetailView.GetButtonState();
        }

        /// <summary>
        /// Makes this call and every later GetData open the detail view for the given mail, without
        /// unfolding any cell.
        /// </summary>
        public void InitialMailInfo(long _mailID)
        {
            m_IsShowMailInfo = true;
            m_MailID = _mailID;
            GetData(true,false);
        }

        ///// new mail add
        public  IEnumerator FoldCurrMail(bool isDetailViewCallback = false, int index = 0)
        {
            if (null != CurrUnfoldItem)
            {
                if ( null != m_DetailView) {
                    this.SetNodeActive(false);
                    this.m_DetailView.Hide();
                    this.m_MailItemSV.transform.localPosition = originPos;
                    this.m_MailItemSV.panel.clipOffset = originClipOff;
                }
                if(newMailList != null)
                {
                    for (int i = 0; i < newMailList.Count; i++)
                    {
                        if (newMailList[i].CachedTransform.localPosition.y < CurrUnfoldItem.localPosition.y)
                        {
                            newMailList[i].UpdatePosY(mailContentHeight);
                        }
                    }
                    yield return null;
                }
                CurrUnfoldItem = null;
                m_MailID = 0;
                // m_MailID is already 0 here, so CheckIsSelected returns false for every cell when
                // they refresh.
                for (int i = 0; i < newMailList.Count; i++)
                {
                    newMailList[i].UpdateSelected();
                }
                isCanClickMailItem = true;
            }
        }

        /// <summary>
        /// Saves the scroll state, then undoes the shift of any previously open mail in the same
        /// way as folding, but without restoring the scroll or waiting a frame. It then shifts
        /// every cell with a lower y than the chosen one by −mailContentHeight. Example: with cells
        /// at 0, −90 and −180, choosing −90 shifts only the −180 cell.
        /// </summary>
        public IEnumerator UnfoldMail(long mailID, Transform itemTrans, int index = 0)
        {
            originClipOff = this.m_MailItemSV.panel.clipOffset;
            originPos = this.m_MailItemSV.transform.localPosition;
            if (null != CurrUnfoldItem)
            {
                if (null != m_DetailView) {
                    this.SetNodeActive(false);
                    this.m_DetailView.Hide();
                }
                if(newMailList != null)
                {
                    for (int i = 0; i <newMailList.Count; i++)
                    {
                        if (newMailList[i].CachedTransform.localPosition.y < CurrUnfoldItem.localPosition.y)
                        {
                            newMailList[i].UpdatePosY(mailContentHeight);
                        }
                    }
                }
            }

            // Runs after the undo, so when the chosen cell sat below the old open mail, its y is
            // already back to its folded value before the comparison.
            if(newMailList != null)
            {
                for (int i = 0; i < newMailList.Count; i++)
                {
                    if (newMailList[i].CachedTransform.localPosition.y < itemTrans.localPosition.y)
                    {
                        newMailList[i].UpdatePosY(-mailContentHeight);
                    }
                }
            }

            yield return null;
            // After one frame, places the detail anchor at the chosen cell's y, records the open
            // mail, and shows its detail.
            Vector3 pos = m_Position.transform.localPosition;
            m_Position.transform.localPosition = new Vector3(pos.x, itemTrans.localPosition.y + m_FloatOffsetY, pos.z);
            CurrUnfoldItem = itemTrans;
            m_MailID = mailID;

            for (int i = 0; i < newMailList.Count; i++)
            {
                newMailList[i].UpdateSelected();
            }

            OnShowMailInfo(m_MailID);
            isCanClickMailItem = true;
        }

        public bool CheckIsSelected(long mailID)
        {
            if (m_MailID == 0) return false;
            return clickMailID == mailID;
        }

        /// <summary>
        /// Blocks further cell clicks until the started coroutine sets isCanClickMailItem again.
        /// Clicking the open cell folds it, and clicking any other cell unfolds that one in its
        /// place.
        /// </summary>
        public void CellClickSelected(long mailID, int index, Transform trans)
        {
            isCanClickMailItem = false;
            if (null != CurrUnfoldItem)
            {
                if (CurrUnfoldItem == trans)
                {
                    StartCoroutine(FoldCurrMail(false,0));
                    return;
                }
                StartCoroutine(UnfoldMail(mailID, trans, index));
            } else
            {
                StartCoroutine(UnfoldMail(mailID, trans, index));
            }
        }

        /// <summary>
        /// Toggles the detail view's parent object rather than the view itself.
        /// </summary>
        private void SetNodeActive(bool active)
        {
            m_DetailView.CachedGameObject.transform.parent.gameObject.SetActive(active);
        }

        /// <summary>
        ///  显示邮件信息
        /// </summary>
        /// <param name="mailID"></param>
        public void OnShowMailInfo(long mailID)
        {
            // Set before showing, so cells that refresh afterwards can match it in
            // CheckIsSelected.
            clickMailID = mailID;
            SetNodeActive(true);
            this.m_DetailView.ShowUI(mailID, this);
        }

        /// <summary>
        /// Back callback from the detail view; it folds only when a cell is unfolded, so a detail
        /// opened through InitialMailInfo stays shown.
        /// </summary>
        private void OnMailInfoViewBack()
        {
            if (null != CurrUnfoldItem)
            {
                StartCoroutine(FoldCurrMail(true, 0));
            }
        }

        /// <summary>
        /// Writes the check-all value for each of the first m_NowInfoCount mails, then calls
        /// SetCheckBox on every pooled cell, hidden ones included.
        /// </summary>
        private void OnCheckAll(UICheckBox checkBox)
        {
            for (int i = 0, imax = m_NowInfoCount; i < imax; i++)
            {
                m_DicChecked[m_ListInfo[i].MailID] = checkBox.value;
            }
            for (int i = 0, imax = newMailList == null ? 0 : newMailList.Count; i < imax; i++)
            {
                newMailList[i].SetCheckBox();
            }
        }
    }
}
