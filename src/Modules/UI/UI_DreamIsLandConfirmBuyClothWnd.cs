/*
 * Confirm window for giving clothing to another player, built as a cart that the row cells edit
 * directly. OnShowWnd builds a one-item cart from the mail goods at the seven-day price and
 * computes totals, then a coroutine loads the cell prefab once, binds the rows and sets the
 * check-all box. Rows change the shared ShoppingCart_Goods and call RefreshCartGoodsPrice,
 * SetCheckAllBox or RemoveOneGoodsInCart, each of which recomputes m_price before redrawing. Send
 * requires at least one selected goods, and when there is no present data it asks for confirmation
 * and broadcasts the selected goods with the receiver id.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_DreamIsLandConfirmBuyClothWnd : UI_WndExBase
    {
        #region inspector
        [SerializeField]
        private UILabel m_LabelTotalGold;
        [SerializeField]
        private UILabel m_LabelTotalGem;
        [SerializeField]
        private UILabel m_LabelTotalPt;
        [SerializeField]
        private GameObject m_BtnSend;
        [SerializeField]
        private UICheckBox m_CheckBoxCheckAll;
        [SerializeField]
        private UIWrapContentHelper m_WrapContentHelp;
        #endregion
    
        private uint m_presentId;
        private uint m_receivedId;
        /// <summary>
        /// Number of goods in the cart; OnInitializeItem hides any cell whose data index reaches
        /// it.
        /// </summary>
        private int m_buyCount;
    
        private Item_t_item m_item;

        /// <summary>
        /// Filled once from the prepared prefab cells; a row's position here is the wrapIndex
        /// passed to OnInitializeItem.
        /// </summary>
        private List<UI_Cell_DLConfirmBuyCloth> m_ListGoodsRow = new List<UI_Cell_DLConfirmBuyCloth>();
        private List<ShoppingCart_Goods> m_ListCurGoods = new List<ShoppingCart_Goods>();
        /// <summary>
        /// Slot j holds the total for currency (j + 1); slots 0, 1 and 2 feed the gem, pt and gold
        /// total labels.
        /// </summary>
        private uint[] m_price = new uint[3];
    
    
        #region base
    
        private NGUIAssetItem m_asset;
        private UI_DreamIsLandGiftConfirmWnd.GiftDataContent m_content;    
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dreamislandconfirm_buy_cloth;
        }
    
        protected int MaxCount
        {
            get { return 9999; }
        }
    
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            // Each scroll cell is bound through OnInitializeItem as the wrap content needs it.
            m_WrapContentHelp.onInitItem = OnInitializeItem;
            m_CheckBoxCheckAll.onChange = OnCheckAllChange;
            
            UIEventListener.Get(m_BtnSend).onClick = OnClickBtnSend;
        }
    
        //显示界面初始化
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
        
            // ExData must be a GiftDataContent, or the cast throws.
            UI_DreamIsLandGiftConfirmWnd.GiftDataContent content = (UI_DreamIsLandGiftConfirmWnd.GiftDataContent)wndData.ExData;
            m_content = content;
            // A new list is built on every show because OnHideWnd sets it to null.
            m_ListCurGoods = new List<ShoppingCart_Goods>();
            
            ShoppingCart_Goods goods = new ShoppingCart_Goods(m_content.MailData, ePriceType.ePriceType_SevenDay);
            m_ListCurGoods.Add(goods);
            // Totals are computed before any row exists; the rows take their values when bound in
            // ResetCellPanel.
            ResetPrice();

            UICoroutine.uiCoroutine.StartCoroutine(OnShowWndAsync());
        }
        
        //异步加载
        IEnumerator OnShowWndAsync()
        {
            // The cell prefab is loaded only once. The wait that follows lasts until the load
            // callback has run, so the rows exist before ResetCellPanel runs.
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                bool loaded = false;
                m_asset = new NGUIAssetItem(UIFlag.ui_dreamislandpray, "UI_Cell_DLconfirm_buy_cloth");
                m_asset.Load(() =>
                             {
                                 GameObject prefab = (GameObject)m_asset.Prefab;
                                 List<GameObject> cells = m_WrapContentHelp.PrepareCell(prefab);
                                 for (int i = 0, max = cells.Count; i < max; i++)
                                 {
                                     UI_Cell_DLConfirmBuyCloth row = cells[i].GetComponent<UI_Cell_DLConfirmBuyCloth>();
                                     if(row)
                                        m_ListGoodsRow.Add(row);
                                 }
                                 loaded = true;
                             }
                            );
                while (!loaded)
                    yield return null;
                
            }

            // Waits one more frame in both cases before the panel is reset and rows are bound.
            yield return null;

            ResetCellPanel(true);
            SetCheckAllBox(true);
            // Set only after the rows are bound and the check-all box is updated.
            ReadyShow = true;
        }
    
        //关闭时执行
        public override void OnHideWnd()
        {
            base.OnHideWnd();
        
            // Cells are hidden after the list is cleared, and HideUI releases their icons and cart
            // references.
            m_ListCurGoods = null;
        
            for (int i = 0, max = m_ListGoodsRow.Count; i < max; i++)
            {
                m_ListGoodsRow[i].HideUI();
            }
        
            if (m_asset != null)
            {
                m_asset.Destroy();
                m_asset = null;
            }
        }
    
        void OnClickBtnSend(GameObject go)
        {
            OnConfirm(m_content.Data, m_content.MailData, m_content.ReceiverId.Value);
        }
    
        /// <summary>
        /// When nothing is selected the message is shown and the window stays open. Otherwise it
        /// closes right away; the broadcast runs later from the OK callback using the captured
        /// receiver id and list, so it does not depend on this window staying open.
        /// </summary>
        protected void OnConfirm(Item_t_present present, ClientGoodsData mailData, uint receivedId)
        {
            if (present != null)
            {
                m_presentId = present.f_PresentId;
            }
            m_receivedId = receivedId;
            uint itemID = 0;
            if (present != null)
            {
                itemID = present.f_ItemID;
            }
            else
            {
                itemID = mailData.ItemID;
            }

            if (!HaveSelect())
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mall_Send_NotSelectedGoods"));
                return;
            }
            
            if (present == null)
            {
                // Snapshot of the selected goods taken before closing, so later changes to
                // m_ListCurGoods do not affect what is sent.
                var tempList = new List<ShoppingCart_Goods>();
                for (int i = 0; i < m_ListCurGoods.Count; i++)
                {
                    if (m_ListCurGoods[i].m_IsSelected)
                    {
                        tempList.Add(m_ListCurGoods[i]);
                    }
                }
                // The prompt shows m_price[0], the currency-1 total shown in the gem label.
                UIMessageMgr.ShowMessageBoxOKCancel( string.Format(Localization.Get("Mall_PresentHint"),m_price[0]), () =>
                {
                    Messenger<uint, List<ShoppingCart_Goods>>.Broadcast("OnGiveOtherPlayerCloth", receivedId, tempList);
                });
            }
            
            Close();
        }
        

        #endregion
    
        #region 购物车相关逻辑

        private void ResetPrice()
        {
            // The item config is resolved once, from the present id when present data exists, else
            // from the mail goods.
            if (m_item == null)
            {
                if (m_content.Data != null)
                {
                    m_item = Config_t_item.Singleton.GetConfig(m_content.Data.f_ItemID);
                }
                else if (m_content.MailData != null)
                {
                    m_item = m_content.MailData.ItemData.ConfigData;
                }
            }

            // The player's pt count is passed by ref through every goods in list order, so each
            // CalculatePrice call sees the value left by the one before.
            uint ptCount = CSingleton<ClientPlayer>.Singleton.RoleInfo.PtCount;
            for (int i = 0; i < m_ListCurGoods.Count; i++)
            {
                m_ListCurGoods[i].CalculatePrice(ref ptCount, true);
            }

            // Slots are assigned, not summed: the totals equal the prices of the last selected
            // goods. With the single goods built in OnShowWnd that is its price, and with nothing
            // selected all three stay 0.
            for (int i = 0; i < m_price.Length; i++)
            {
                m_price[i] = 0;
            }
            for (int i = 0; i < m_ListCurGoods.Count; i++)
            {
                if (m_ListCurGoods[i].m_IsSelected)
                {
                    for (int j = 0; j < m_price.Length; j++)
                    {
                        m_price[j] = m_ListCurGoods[i].m_DicPrice[(MallCurrencyType) (byte) (j + 1)];
                    }
                }
            }

            m_LabelTotalGem.text = m_price[0].ToString();
            m_LabelTotalPt.text = m_price[1].ToString();
            m_LabelTotalGold.text = m_price[2].ToString();
        }

        /// <summary>
        /// Entry point for every row change: recompute totals, then let each row redraw its prices,
        /// count and selection from the shared data.
        /// </summary>
        public void RefreshCartGoodsPrice()
        {
            ResetPrice();
            for (int i = 0, max = m_ListGoodsRow.Count; i < max; i++)
            {
                m_ListGoodsRow[i].ShowLabelPrice();
            }
        }

        /// <summary>
        /// Passing false clears the check-all box. Passing true sets it only when there are rows
        /// and every active row is checked; with two visible rows and one unchecked, it stays as it
        /// is.
        /// </summary>
        public void SetCheckAllBox(bool select)
        {
            if (!select)
            {
                if (m_CheckBoxCheckAll.value)
                {
                    m_CheckBoxCheckAll.Set(false, false);
                }
            }
            else
            {
                bool all = true;
                for (int i = 0, max = m_ListGoodsRow.Count; i < max; i++)
                {
                    if (m_ListGoodsRow[i].cachedGameObject.activeSelf && !m_ListGoodsRow[i].IsCheck)
                    {
                        all = false;
                    }
                }
                if (all && !m_CheckBoxCheckAll.value && m_ListGoodsRow.Count > 0)
                {
                    m_CheckBoxCheckAll.Set(true, false);
                }
            }
        }

        /// <summary>
        /// Removes by reference, then refreshes totals and cell positions without resetting the
        /// scroll offset.
        /// </summary>
        public void RemoveOneGoodsInCart(ShoppingCart_Goods goods)
        {
            m_ListCurGoods.Remove(goods);
            ResetPrice();
            ResetCellPanel(false);
        }
        #endregion
    
    
        #region scroll view

        private void ResetCellPanel(bool isResetPanel)
        {
            // m_buyCount is updated before the range change because OnInitializeItem compares each
            // data index against it.
            m_buyCount = m_ListCurGoods.Count;
            m_WrapContentHelp.SetItemRange(m_buyCount);

            if (isResetPanel)
            {
                m_WrapContentHelp.ResetPanelAndClildPos();
            }
            else
            {
                m_WrapContentHelp.ResetChildPositions();
            }
        }

        /// <summary>
        /// minIndex is the data index and wrapIndex picks the row. With one goods, the cell given
        /// minIndex 0 shows it and any cell with minIndex 1 or more is hidden.
        /// </summary>
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (minIndex >= m_buyCount)
            {
                m_ListGoodsRow[wrapIndex].HideUI();
                return;
            }
            m_ListGoodsRow[wrapIndex].ShowUI(m_ListCurGoods[minIndex], wrapIndex, this);
        }
        #endregion
    
        void OnCheckAllChange(UICheckBox checkBox)
        {
            // Applies the check-all state to every goods; the refresh then writes each visible
            // row's checkbox through ShowLabelPrice.
            for (int i = 0; i < m_ListCurGoods.Count; i++)
            {
                m_ListCurGoods[i].m_IsSelected = m_CheckBoxCheckAll.value;
            }
            RefreshCartGoodsPrice();
        }

        bool HaveSelect()
        {
            for (int i = 0; i < m_ListCurGoods.Count; i++)
            {
                if (m_ListCurGoods[i].m_IsSelected)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
