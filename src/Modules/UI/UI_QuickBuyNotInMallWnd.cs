/*
 * Quick-buy window for an item priced by the caller rather than by the mall. Extend supplies the
 * item id, starting count, unit price, currency and an OK callback. RefreshMoney computes the
 * total, checks the balance and shows the price rows that fit the currency (row 0 gem, row 1 Pt,
 * row 2 gold). OK sends a short player into the currency check flow. Otherwise it passes the count
 * to okCallback and closes, so the window spends nothing itself.
 */
using System;
using ClientData;
using Common;
using Common.Messenger;
using JallaRa.Network.Utility;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{

    public class UI_QuickBuyNotInMallWnd : UI_QuickBuyWnd
    {
        [SerializeField]
        private UISprite currency;

        ClientItemData m_ItemData;
        Extend m_Exdata;
        System.Action<int> okCallback;

        bool isEnoughCurrency;
        uint totalPrice;

        protected override UIFlag UIFlag { get { return UIFlag.ui_quick_buy_not_in_mall; } }

        protected override void OnShowWndEx(UIWndData wndData)
        {
            // The count is zeroed and then overwritten from Extend. The cap is fixed at 99.
            this.m_CurBuyCount = 0;
            this.m_MaxBuyCount = 99;
            this.m_Exdata = (Extend)wndData.ExData;
            var itemID = m_Exdata.buyID;
            this.m_CurBuyCount = (ushort)m_Exdata.buyCount;
            this.m_ItemData = ClientItemData.CreateItem(itemID);
            this.okCallback = m_Exdata.okCallback;

            // Only the first entry of m_LabePrice, if any, gets the unit price.
            if (this.m_LabePrice.Length > 0)
                this.m_LabePrice[0].text = m_Exdata.price.ToString();
            this.currency.spriteName = CommonClass.GetCurrencySpriteName(m_Exdata.currencyType);
            this.RefreshMoney();
            m_LabelName.text = this.m_ItemData.ConfigData.f_Name;
            m_LabelDescription.text = this.m_ItemData.ConfigData.f_Description;

            this.ClearTxIcon();
            string iconName = CSingleton<ClientItem>.Singleton.GetItemIconName(m_ItemData.ConfigData);
            this.m_IconElem = new Common.MainImageAssetItem("ItemIcon/", iconName);
            this.m_IconElem.Load(delegate ()
            {
                this.m_TxIcon.mainTexture = m_IconElem.TexObject;
            });
        }

        /// <summary>
        /// Recomputes totalPrice and isEnoughCurrency, which OnClickOK relies on. It does nothing
        /// after OnHideWnd has cleared m_Exdata.
        /// </summary>
        void RefreshMoney()
        {
            if (m_Exdata != null)
            {
                this.isEnoughCurrency = true;

                // All three rows are hidden first so that only the rows for the chosen currency
                // remain visible.
                m_PriceRoot[0].SetActive(false);
                m_PriceRoot[1].SetActive(false);
                m_PriceRoot[2].SetActive(false);

                MallCurrencyType currencyType = m_Exdata.currencyType;
                // The total is the count times the unit price. Count 3 at price 20 gives 60.
                totalPrice = m_CurBuyCount * m_Exdata.price;
                if (currencyType == MallCurrencyType.MallCurrencyType_Pt)
                {
                    uint needPtCount;
                    uint needGemCount;
                    // For Pt, the check also reports how much Pt and how many gems would cover the
                    // total.
                    isEnoughCurrency = CSingleton<ClientPlayer>.Singleton.CheckPtAndGemIsEnough(totalPrice, out needPtCount, out needGemCount);


                    if (isEnoughCurrency)
                    {
                        //礼券和钻石
                        if (needGemCount > 0)
                        {
                            m_PriceRoot[0].SetActive(true);
                            m_PriceRoot[1].SetActive(true);
                            m_LabelPrice[0].text = needGemCount.ToString();
                            m_LabelPrice[1].text = needPtCount.ToString();
                        }
                        else//只有礼券
                        {
                            m_PriceRoot[1].SetActive(true);
                            m_LabelPrice[1].text = needPtCount.ToString();
                        }
                    }
                    else//礼券不足都走这里
                    {
                        // When Pt and gems together fall short, only the Pt row shows, with the
                        // full total.
                        m_PriceRoot[1].SetActive(true);
                        m_LabelPrice[1].text = totalPrice.ToString();
                    }
                }
                else if (currencyType == MallCurrencyType.MallCurrencyType_Gem)
                {
                    // Gem prices use a single row holding the full total.
                    isEnoughCurrency = CSingleton<ClientPlayer>.Singleton.CheckIsEnoughCurrency(currencyType, totalPrice);

                    m_PriceRoot[0].SetActive(true);
                    m_LabelPrice[0].text = totalPrice.ToString();
                }
                else if (currencyType == MallCurrencyType.MallCurrencyType_Gold)
                {
                    uint needGoldCount;
                    uint needGemCount;
                    // Gold follows the Pt pattern, with gems able to cover part of the total.
                    isEnoughCurrency = CSingleton<ClientPlayer>.Singleton.CheckGoldAndGemIsEnough(totalPrice, out needGoldCount, out needGemCount);

                    if (isEnoughCurrency)
                    {
                        //金币和钻石
                        if (needGemCount > 0)
                        {
                            m_PriceRoot[0].SetActive(true);
                            m_PriceRoot[2].SetActive(true);
                            m_LabelPrice[0].text = needGemCount.ToString();
                            m_LabelPrice[2].text = needGoldCount.ToString();
                        }
                        else//只有金币
                        {
                            // The gold-only case shows the full total, not needGoldCount.
                            m_PriceRoot[2].SetActive(true);
                            m_LabelPrice[2].text = totalPrice.ToString();
                        }
                    }
                    else
                    {
                        m_PriceRoot[2].SetActive(true);
                        m_LabelPrice[2].text = totalPrice.ToString();
                    }

                }

                // The grid is repositioned so the visible rows close up after the others were
                // hidden.
                m_PriceGrid.Reposition();
                m_LabelBuyCount.text = m_CurBuyCount.ToString();
            }
        }

        /// <summary>
        /// Writes the same total into every price label, iterating by the length of m_PriceRoot.
        /// </summary>
        public override void ShowLabelPrice()
        {
            for (int i = 0, imax = m_PriceRoot.Length; i < imax; i++)
            {
                m_LabelPrice[i].text = (this.m_CurBuyCount * this.m_Exdata.price).ToString();
            }
            m_LabelBuyCount.text = this.m_CurBuyCount.ToString();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Clearing the data makes any later RefreshMoney call a no-op until the window is
            // shown again.
            m_Exdata = null;
        }

        protected override void RefreshBuyCount()
        {
            // Any change to the count goes through RefreshMoney, so the rows, total and enough
            // flag stay in step.
            RefreshMoney();
        }

        protected override void OnClickOK(GameObject go)
        {
            // Uses the enough flag and total from the last RefreshMoney. A short balance calls
            // CheckCurrencyEnoughAndTurnBuy with false and keeps the window open.
            if (!isEnoughCurrency)
            {
                CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(m_Exdata.currencyType, totalPrice,false);
                return;
            }
            if (okCallback != null)
            {
                okCallback((int)this.m_CurBuyCount);
            }
            this.OnClickClose(null);
        }

        public class Extend
        {
            public uint buyID;
            public uint buyCount;
            public uint price;
            public MallCurrencyType currencyType;
            public object extendData;
            public Action<int> okCallback;
        }

    }
}
