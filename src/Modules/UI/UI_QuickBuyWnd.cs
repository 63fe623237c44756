/*
 * Shows a quick-buy window for one mall item. The caller passes a QuickBuyExData through
 * CreateWnd, and OnShowWnd loads the goods, resets the QuickBuy shopping cart to that single entry
 * and fills the labels. The count buttons, the typed count and the duration check boxes all write
 * into the shared cart entry m_Goods, recalculate the cart totals, and then redraw prices through
 * ShowLabelPrice. The chosen coupon is held on the ClientMall singleton: RefreshCartGoodsPrice
 * keeps or clears it against the current price, and OnHideWnd resets it to 0. OK checks the
 * coupon, the sale time and the currencies before buying, and the result arrives as a message.
 */
using Common;
using Common.Messenger;
using ClientData;
using JallaRa.Network.Utility;
using Modules.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// The window is registered under UIFlag.ui_quick_buy, so it is opened through UIManager with a
    /// QuickBuyExData as its extra data.
    /// </summary>
    public class UI_QuickBuyWnd : UI_AutoSortDepthWnd
    {
        [SerializeField]
        private UITextureEx m_TexBg;
        [SerializeField]
        private UITextureEx m_TexIconBg;
        [SerializeField]
        private GameObject m_BtnClose;
        [SerializeField]
        protected UILabel m_LabelName;
        [SerializeField]
        protected UILabel[] m_LabePrice;
        [SerializeField]
        protected UILabel m_LabelOwnCount;
        [SerializeField]
        protected UITexture m_TxIcon;
        [SerializeField]
        protected UILabel m_LabelDescription;
        [SerializeField]
        protected UILabel m_LabelBuyCount;
        [SerializeField]
        protected UIInput m_InputCount;
        [SerializeField]
        private GameObject m_BtnOK;
        [SerializeField]
        private GameObject m_BtnCancel;
        [SerializeField]
        private GameObject m_BtnAdd;
        [SerializeField]
        private GameObject m_BtnSub;
        [SerializeField]
        private GameObject m_BtnMin;
        [SerializeField]
        private GameObject m_BtnMax;
        [SerializeField]
        private GameObject timeLinessRoot;
        [SerializeField]
        private GameObject countRoot;
        /// <summary>
        /// Check box i stands for the price type (ePriceType)i, so the order of boxes must follow
        /// the enum order.
        /// </summary>
        [SerializeField]
        private UICheckBox[] m_CheckBoxTimeliness;
        [SerializeField]
        protected UILabel[] m_LabelPrice;
        /// <summary>
        /// Entry i stands for currency (MallCurrencyType)(i + 1), and m_LabelPrice is indexed the
        /// same way; the coupon and price loops use this array's length as the number of
        /// currencies.
        /// </summary>
        [SerializeField]
        protected GameObject[] m_PriceRoot;
        [SerializeField]
        protected UIGrid m_PriceGrid;
        [SerializeField]
        private GameObject m_couponRoot;
        [SerializeField]
        private GameObject m_couponSelectBtn;
        [SerializeField]
        private UILabel m_noSelectCouponLabel;
        [SerializeField]
        private UILabel m_couponNumLabel;
        [SerializeField]
        private UISprite m_couponSprite;

        /// <summary>
        /// Set from the mall by buy ID on each show and cleared on hide; the buy-result handler
        /// checks it for null.
        /// </summary>
        protected ClientGoodsData m_GoodsData;
        private int m_GoodsIndex;
        protected Common.MainImageAssetItem m_IconElem;
        /// <summary>
        /// The working count that the buttons and the input edit; it is copied into
        /// m_Goods.m_BuyCount before prices are recalculated.
        /// </summary>
        protected ushort m_CurBuyCount;
        /// <summary>
        /// The single entry of the QuickBuy cart, shared with ShoppingCartData, so changing its
        /// count or price type changes the cart totals.
        /// </summary>
        protected ShoppingCart_Goods m_Goods;
        protected QuickBuyExData exdata;

        protected override UIFlag UIFlag { get { return UIFlag.ui_quick_buy; } }
        /// <summary>
        /// Extra data passed when the window is shown; fromType decides what the buy-result handler
        /// does after a successful purchase.
        /// </summary>
        public class QuickBuyExData
        {
            public enum eFromType
            {
                None,
                ActionCard,
                EggWelfare,
                Track
            }

            public uint buyID;
            public uint buyCount;
            public eFromType fromType;
            public object extendData;
            public Action OnBuyFinished;
            public Action<int> OnBuyCountFinished;
            public byte disCount;
            /// <summary>
            /// When false, the count controls are hidden after the window is filled, even for goods
            /// that are not equipment.
            /// </summary>
            public bool isOpenSelectCount = true;
        }

        /// <summary>
        /// Uses fromType None, so a successful purchase goes through the gift-opening branch of
        /// OnMallBuyResCallback before onBuyFinished is called.
        /// </summary>
        public static void CreateWnd(uint buyID, uint buyCount, Action onBuyFinished = null, bool m_isOpenSelectCount = true)
        {
            var exdata = new QuickBuyExData();
            exdata.buyID = buyID;
            exdata.buyCount = buyCount;
            exdata.fromType = QuickBuyExData.eFromType.None;
            exdata.OnBuyFinished = onBuyFinished;
            exdata.isOpenSelectCount = m_isOpenSelectCount;
            UIManager.ShowUISync(UIFlag.ui_quick_buy, exdata);
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
            // Add and Sub use UIContinuousClick and take no GameObject argument, unlike the other
            // buttons.
            UIContinuousClick.Get(m_BtnAdd).onClick = OnClickAddOne;
            UIContinuousClick.Get(m_BtnSub).onClick = OnClickSubOne;
            // Min, Max and the coupon button are optional in the prefab and are wired only when
            // assigned.
            if (m_BtnMin != null)
            {
                UIEventListener.Get(m_BtnMin).onClick = OnClickMin;
            }
            if (m_BtnMax != null)
            {
                UIEventListener.Get(m_BtnMax).onClick = OnClickMax;
            }
            UIEventListener.Get(m_BtnOK).onClick = OnClickOK;
            UIEventListener.Get(m_BtnCancel).onClick = OnClickCancel;
            EventDelegate.Add(m_InputCount.onSubmit, OnSubmitInputCount);

            for (int i = 0, length = m_CheckBoxTimeliness.Length; i < length; i++)
            {
                m_CheckBoxTimeliness[i].onChange = OnCheckBoxTimelinessChange;
            }

            if (m_couponSelectBtn != null)
            {
                UIEventListener.Get(m_couponSelectBtn).onClick = this.OnClickSelectCouponBox;
            }
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            // Paired with RemoveMessage; the byte is the purchase source that OnMallBuyResCallback
            // filters on.
            Messenger<byte>.AddListener("MallBuyResHandle", OnMallBuyResCallback);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<byte>.RemoveListener("MallBuyResHandle", OnMallBuyResCallback);
        } 

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_TexBg.SetMainTexture("CommonTex/", "panel_bg_new_big");
            m_TexIconBg.SetMainTexture("CommonTex/", "bg_icon_pink");
            // OnShowWndEx must run first, because RefreshCartGoodsPrice reads m_Goods and its
            // per-currency prices.
            OnShowWndEx(wndData);
            RefreshCartGoodsPrice();
        }

        protected virtual void OnShowWndEx(UIWndData wndData)
        {
            exdata = (QuickBuyExData)wndData.ExData;
            uint buyID = exdata.buyID;
            // Casting to ushort keeps only the low 16 bits of the requested count.
            m_CurBuyCount = (ushort)exdata.buyCount;
            m_GoodsIndex = 0;
            m_GoodsData = CSingleton<ClientMall>.Singleton.GetGoodsByID(buyID);

            // Clearing the QuickBuy cart first leaves exactly the one entry that SetQuickBuyData
            // adds, starting at the seven-day price type; the [0] index below needs that entry to
            // exist.
            ShoppingCartData.Singleton.CleanData(OpenShoppingCartType.QuickBuy);
            ShoppingCartData.Singleton.SetQuickBuyData(m_GoodsData, ePriceType.ePriceType_SevenDay);
            List<ShoppingCart_Goods> cartQuickBuyList = ShoppingCartData.Singleton.GetGoodsByType(OpenShoppingCartType.QuickBuy);
            m_Goods = cartQuickBuyList[0];
            m_Goods.m_BuyCount = m_CurBuyCount;
            //重新计算价格
            ShoppingCartData.Singleton.CalculateAllPrice(OpenShoppingCartType.QuickBuy, false);


            // Equipment is bought by duration, not by count, so the duration boxes replace the
            // count controls. A box is hidden when the goods have no price for its type, and only
            // the box that matches m_Goods.m_PriceType is checked.
            if (m_GoodsData.ItemData.IsEquip())
            {
                timeLinessRoot.SetActive(true);
                countRoot.SetActive(false);
                for (int i = 0, length = m_CheckBoxTimeliness.Length; i < length; i++)
                {
                    ePriceType type = (ePriceType)i;
                    if (m_GoodsData.GetGoodsPrices(type) != null)
                    {
                        if (!m_CheckBoxTimeliness[i].gameObject.activeSelf)
                        {
                            m_CheckBoxTimeliness[i].gameObject.SetActive(true);
                        }
                        if (type == ePriceType.ePriceType_SevenDay)
                        {
                            m_CheckBoxTimeliness[i].labelChild.text = Localization.Get("Goods_7Day");
                        }
                        else if (type == ePriceType.ePriceType_ThirtyDay)
                        {
                            m_CheckBoxTimeliness[i].labelChild.text = Localization.Get("Goods_30Day");
                        }
                        else if (type == ePriceType.ePriceType_Permanent)
                        {
                            m_CheckBoxTimeliness[i].labelChild.text = Localization.Get("ItemBag_Forever");
                        }
                    }
                    else
                    {
                        m_CheckBoxTimeliness[i].gameObject.SetActive(false);
                    }
                    if (type == m_Goods.m_PriceType)
                    {
                        m_CheckBoxTimeliness[i].Set(true);
                    }
                    else
                    {
                        m_CheckBoxTimeliness[i].Set(false);
                    }
                }
            }
            else
            {
                timeLinessRoot.SetActive(false);
                countRoot.SetActive(true);
                m_LabelBuyCount.text = m_Goods.m_BuyCount.ToString();
            }

            RefreshPriceRoot(m_GoodsData.CurrencyType);
            ShowLabelPrice();
            RefreshBaseInfo(buyID);

            if (!exdata.isOpenSelectCount) {
                countRoot.SetActive(false);
            }
        }

        public override void OnReadShow()
        {
            // Called after the price roots are toggled on show, so the grid packs only the visible
            // currency entries.
            m_PriceGrid.Reposition();
        }

        protected virtual void RefreshBaseInfo(uint itemID)
        {
            // The owned count is the total across all copies of the item ID, shown next to the
            // name and description.
            uint itemAllCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(itemID);
            m_LabelName.text = m_GoodsData.ItemData.ConfigData.f_Name;
            m_LabelDescription.text = m_GoodsData.ItemData.ConfigData.f_Description;
            m_LabelOwnCount.text = itemAllCount.ToString();
            // Frees the previous icon asset before loading a new one; the texture is assigned only
            // when the asynchronous load calls back.
            ClearTxIcon();
            m_IconElem = new Common.MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(m_GoodsData.ItemData.ConfigData));
            m_IconElem.Load(() =>
            {
                m_TxIcon.mainTexture = m_IconElem.TexObject;
            });
        }

        private void RefreshPriceRoot(MallCurrencyType type)
        {
            // Gem shows root 0, Pt shows roots 0 and 1, and Gold shows root 2 only; any other
            // currency type leaves the roots as they were.
            switch (type)
            {
                case MallCurrencyType.MallCurrencyType_Gem:
                    {
                        m_PriceRoot[0].SetActive(true);
                        m_PriceRoot[1].SetActive(false);
                        m_PriceRoot[2].SetActive(false);
                        break;
                    }
                case MallCurrencyType.MallCurrencyType_Pt:
                    {
                        m_PriceRoot[0].SetActive(true);
                        m_PriceRoot[1].SetActive(true);
                        m_PriceRoot[2].SetActive(false);
                        break;
                    }
                case MallCurrencyType.MallCurrencyType_Gold:
                    {
                        m_PriceRoot[0].SetActive(false);
                        m_PriceRoot[1].SetActive(false);
                        m_PriceRoot[2].SetActive(true);
                        break;
                    }
            }
        }

        public void RefreshCartGoodsPrice()
        {
            // Re-checks the coupon already selected on the mall against the current cart prices.
            // For example, a coupon with deduction ID 2 and threshold 500 is kept while the Pt
            // price is 600, and is cleared when it drops to 400. A price of 0 in the coupon's
            // currency always clears it.
            Item_t_activity_coupon couponInfo = Config_t_activity_coupon.Singleton.GetConfig(CSingleton<ClientMall>.Singleton.SelectCouponId);
            //有选择优惠券
            Dictionary<MallCurrencyType, uint> currencyPriceDict = new Dictionary<MallCurrencyType, uint>();
            if (couponInfo != null)
            {
                bool showCouponlabel = false;
                for (int i = 0, length = m_PriceRoot.Length; i < length; i++)
                {
                    MallCurrencyType type = (MallCurrencyType)(byte)(i + 1);
                    // m_DicPrice must hold a key for every currency from 1 up to the number of
                    // price roots, or this lookup throws.
                    currencyPriceDict.Add(type, m_Goods.m_DicPrice[type]);
                }
                MallCurrencyType useCurrencyType = (MallCurrencyType)(byte)couponInfo.f_DeductionID;
                uint curTypePrice = 0;
                // When the coupon's currency is not among these keys, TryGetValue leaves the price
                // at 0, which clears the coupon below.
                currencyPriceDict.TryGetValue(useCurrencyType, out curTypePrice);
                //货币的个数大于0个
                if (curTypePrice > 0)
                {
                    //是否有金额门槛
                    if (couponInfo.f_ThresholdNum == 0)
                    {
                        showCouponlabel = true;
                    }
                    else
                    {
                        showCouponlabel = curTypePrice >= couponInfo.f_ThresholdNum;
                    }
                }
                else
                {
                    showCouponlabel = false;
                }
                if (showCouponlabel)
                {
                    OnSelectCouponBack(couponInfo);
                }
                else
                {
                    OnSelectCouponBack(null);
                }
            }
            else
            {
                OnSelectCouponBack(null);
            }
        }

        public virtual void ShowLabelPrice()
        {
            // Recalculates first so that the totals read below reflect the latest count, price
            // type and coupon.
            ShoppingCartData.Singleton.CalculateAllPrice(OpenShoppingCartType.QuickBuy, false);
            for (int i = 0, length = m_PriceRoot.Length; i < length; i++)
            {
                m_LabelPrice[i].text = ShoppingCartData.Singleton.GetTotalPriceByType((MallCurrencyType)(byte)(i + 1)).ToString();
            }

            m_LabelBuyCount.text = m_Goods.m_BuyCount.ToString();
        }

        /// <summary>
        /// Resets the mall's selected coupon to 0, so the next opening starts with no coupon.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            ClearTxIcon();
            m_GoodsData = null;
            CSingleton<ClientMall>.Singleton.SetSelectCoupon(0);
            Messenger.Broadcast("RefreshShowTime");
        }

        void OnDestroy()
        {
            ClearTxIcon();
        }

        protected void ClearTxIcon()
        {
            // The texture is cleared only when an icon asset is held, so calling this twice is
            // harmless.
            if (this.m_IconElem != null)
            {
                this.m_IconElem.Destroy();
                this.m_IconElem = null;
                this.m_TxIcon.mainTexture = null;
            }
        }

        protected void OnClickClose(GameObject go)
        {
            // Where the window goes on close depends on which window opened it: from the auto-horn
            // chat it refreshes the horn count and returns to the world view, from tasks it
            // reshows the task window, and otherwise it just hides itself.
            if (m_PreUIID == UIFlag.ui_chat_auto_horn)
            {
                Messenger.Broadcast("Str_RefreshAutoHornCount");
                UIManager.ShowUISync(UIFlag.ui_world, UIFlag.none, this.UIID, true, null, this.UIID);
            }
            else if (m_PreUIID == UIFlag.ui_task)
            {
                UIManager.ShowUISync(UIFlag.ui_task, null);
            }
            else
            {
                UIManager.HideUIWnd(this.UIID);
            }
        }

        /// <summary>
        /// Upper limit used by Add, Max and the typed input.
        /// </summary>
        protected ushort m_MaxBuyCount = 9999;

        private void OnClickSubOne()
        {
            // From 1 the count drops to 0, is reset to 1, and the method returns without
            // redrawing.
            this.m_CurBuyCount--;
            if (this.m_CurBuyCount < 1)
            {
                this.m_CurBuyCount = 1;
                return;
            }
            RefreshBuyCount();
            ShowLabelPrice();
        }

        private void OnClickAddOne()
        {
            this.m_CurBuyCount += 1;
            // At 9999 the count would become 10000, so it is set back to the limit and the method
            // returns without redrawing.
            if (this.m_CurBuyCount > this.m_MaxBuyCount)
            {
                this.m_CurBuyCount = this.m_MaxBuyCount;
                return;
            }
            RefreshBuyCount();
            ShowLabelPrice();
        }

        private void OnClickMin(GameObject go)
        {
            this.m_CurBuyCount = 1;
            RefreshBuyCount();
            ShowLabelPrice();
        }

        private void OnClickMax(GameObject go)
        {
            this.m_CurBuyCount = this.m_MaxBuyCount;
            RefreshBuyCount();
            ShowLabelPrice();
        }

        protected virtual void RefreshBuyCount()
        {
            //修改购物车的
            m_Goods.m_BuyCount = m_CurBuyCount;
            ShoppingCartData.Singleton.CalculateAllPrice(OpenShoppingCartType.QuickBuy, false);
            m_LabelBuyCount.text = m_Goods.m_BuyCount.ToString();
            RefreshCartGoodsPrice();
        }

        private void OnSubmitInputCount()
        {
            ushort count = 1;
            // Text that fails to parse, "0", or a value over 65535 falls back to 1. "12000" parses
            // but is clamped to 9999, and the input field is rewritten to match.
            if (ushort.TryParse(m_InputCount.value, out count) && count > 0)
            {
                m_CurBuyCount = count;
                if (m_CurBuyCount > m_MaxBuyCount)
                {
                    m_CurBuyCount = m_MaxBuyCount;
                    m_InputCount.value = m_MaxBuyCount.ToString();
                }
            }
            else
            {
                m_CurBuyCount = 1;
                m_InputCount.value = "1";
            }
            //修改购物车的
            if (m_Goods != null)
            {
                m_Goods.m_BuyCount = m_CurBuyCount;
                ShoppingCartData.Singleton.CalculateAllPrice(OpenShoppingCartType.QuickBuy, false);
            }
            ShowLabelPrice();
        }

        private void OnCheckBoxTimelinessChange(UICheckBox checkBox)
        {
            // Only the box being checked is handled; unchecking fires too but is ignored. The
            // box's index in the array becomes the cart entry's price type.
            if (checkBox.value)
            {
                for (int i = 0, length = m_CheckBoxTimeliness.Length; i < length; i++)
                {
                    if (checkBox.Equals(m_CheckBoxTimeliness[i]))
                    {
                        m_Goods.m_PriceType = (ePriceType)i;
                        break;
                    }
                }
                ShoppingCartData.Singleton.CalculateAllPrice(OpenShoppingCartType.QuickBuy, false);
                ShowLabelPrice();
            }
        }

        protected virtual void OnClickOK(GameObject go)
        {
            // With a coupon that has no threshold, the purchase is refused when the deduction is
            // larger than the price in its currency; for example, a deduction of 100 on a price of
            // 80 shows the message and stops.
            Item_t_activity_coupon couponInfo = Config_t_activity_coupon.Singleton.GetConfig(CSingleton<ClientMall>.Singleton.SelectCouponId);
            if (couponInfo != null)
            {
                Dictionary<MallCurrencyType, uint> currencyPriceDict = new Dictionary<MallCurrencyType, uint>();
                for (int i = 0, length = m_PriceRoot.Length; i < length; i++)
                {
                    MallCurrencyType type = (MallCurrencyType)(byte)(i + 1);
                    currencyPriceDict.Add(type, m_Goods.m_DicPrice[type]);
                }
                MallCurrencyType useCurrencyType = (MallCurrencyType)(byte)couponInfo.f_DeductionID;
                uint curTypePrice = 0;
                currencyPriceDict.TryGetValue(useCurrencyType, out curTypePrice);
                //是否大于抵扣
                if (curTypePrice > 0 && couponInfo.f_ThresholdNum == 0 && couponInfo.f_DeductionNum > curTypePrice)
                {
                    //不满足条件
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("支付货币小于最低抵扣金额"));
                    return;
                }
            }
            //检测礼包是否过期
            if (m_GoodsData.IsShowGift && !m_GoodsData.IsInSellTime((uint)CSingleton<ClientPlayer>.Singleton.SavedServerTime))
            {
                //显示下架提示
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("您所选择购买的物品已经下架，购买失败。"));
                //隐藏界面
                OnClickClose(null);
            }
            else
            {
                // The three currency checks run in the order gem, gold, Pt; && stops at the first
                // one that fails, so later currencies are not checked.
                if (CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gem, ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Gem)) &&
                    CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gold, ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Gold)) &&
                    CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Pt, ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Pt)))
                {
                    CSingleton<ClientMall>.Singleton.MallBuyGoods(OpenShoppingCartType.QuickBuy);
                }
            }
        }

        private void OnClickCancel(GameObject go)
        {
            OnClickClose(null);
        }

        /// <summary>
        /// Only source 2 is treated as this window's purchase. Action cards forward their extra
        /// data and egg welfare asks for a refresh. Every other source, including Track, opens the
        /// matching gift-use window for packet or baby-gift items by the gift config type: 0
        /// common, 1 random, 2 optional. After that the window broadcasts, closes itself, and runs
        /// OnBuyFinished.
        /// </summary>
        private void OnMallBuyResCallback(byte fromType)
        {
            //判断是不是快速购买购买成功的
            if (fromType != 2) { return; }
            if (exdata.fromType == QuickBuyExData.eFromType.ActionCard && exdata.extendData != null)
            {
                Messenger<object>.Broadcast("RoomQuickBuyAndUseActionCard", exdata.extendData);
            }
            else if (exdata.fromType == QuickBuyExData.eFromType.EggWelfare)
            {
                Messenger.Broadcast("Str_OnRefreshEggWelfareInfo");
            }
            else
            {
                //添加购买之后使用的功能
                if (m_GoodsData != null && m_GoodsData.ItemData.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Packet))
                {
                    Item_t_gift configData = Config_t_gift.Singleton.GetConfig(m_GoodsData.ItemData.ItemID);
                    ClientItemData itemData = CSingleton<ClientItem>.Singleton.GetItemByItemID(m_GoodsData.ItemData.ItemID);
                    if (itemData != null)
                    {
                        if (0 == configData.f_Type)
                        {
                            UI_Bag_UseCommonGift.CreateWnd(itemData);
                        }
                        else if (1 == configData.f_Type)
                        {
                            UI_Bag_UseRandomGift.CreateWnd(itemData);
                        }
                        else if (2 == configData.f_Type)
                        {
                            UI_Bag_UseOptionalGift.CreateWnd(itemData);
                        }
                    }

                }
                //宝宝礼包
                if (m_GoodsData != null && m_GoodsData.ItemData.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyGift))
                {
                    Item_t_gift configData = Config_t_gift.Singleton.GetConfig(m_GoodsData.ItemData.ItemID);
                    ClientItemData itemData = CSingleton<ClientItem>.Singleton.GetItemByItemID(m_GoodsData.ItemData.ItemID);
                    if (itemData != null)
                    {
                        if (0 == configData.f_Type)
                        {
                            UI_Bag_UseCommonGift.CreateWnd(itemData);
                        }
                        else if (1 == configData.f_Type)
                        {
                            UI_Bag_UseRandomGift.CreateWnd(itemData);
                        }
                        else if (2 == configData.f_Type)
                        {
                            UI_Bag_UseOptionalGift.CreateWnd(itemData);
                        }
                    }

                }
            }

            Messenger.Broadcast("ShowMsgBuyComplete");
            OnClickClose(null);
            if (exdata != null && exdata.OnBuyFinished != null)
            {
                exdata.OnBuyFinished();
            }
        }

        /// <summary>
        /// Passes the per-currency prices so the coupon list can judge which coupons apply; the
        /// choice returns through OnSelectCouponBack.
        /// </summary>
        protected virtual void OnClickSelectCouponBox(GameObject go)
        {
            SelectCouponBackParam backParam = new SelectCouponBackParam();
            backParam.m_selectBack = OnSelectCouponBack;
            backParam.m_needCost = new Dictionary<MallCurrencyType, uint>();
            for (int i = 0, length = m_PriceRoot.Length; i < length; i++)
            {
                MallCurrencyType type = (MallCurrencyType)(byte)(i + 1);
                backParam.m_needCost.Add(type, m_Goods.m_DicPrice[type]);
            }
            ShowLabelPrice();
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_shopping_selectcoupon, UIFlag.none, false, backParam, UIFlag.none);
        }

        /// <summary>
        /// A non-null coupon is stored on the mall and shown as "-N" with a currency sprite chosen
        /// by deduction ID: 1 gem, 2 Pt, 3 gold. Null clears the selection. Without a coupon root
        /// nothing is stored, but prices are redrawn in every case.
        /// </summary>
        protected void OnSelectCouponBack(Item_t_activity_coupon coupon)
        {
            if (coupon != null && m_couponRoot != null)
            {
                CSingleton<ClientMall>.Singleton.SetSelectCoupon((uint)coupon.f_ItemID);
                SetCouponInfoShow(true);
                m_couponNumLabel.text = string.Format("-{0}", coupon.f_DeductionNum.ToString());
                if ((byte)coupon.f_DeductionID == 1)
                {
                    m_couponSprite.spriteName = "new/gem";
                }
                if ((byte)coupon.f_DeductionID == 2)
                {
                    m_couponSprite.spriteName = "new/pt";
                }
                if ((byte)coupon.f_DeductionID == 3)
                {
                    m_couponSprite.spriteName = "new/gold";
                }
            }
            else if (m_couponRoot != null)
            {
                SetCouponInfoShow(false);
                CSingleton<ClientMall>.Singleton.SetSelectCoupon(0);
            }
            ShowLabelPrice();
        }

        /// <summary>
        /// Guarded only on the no-coupon label, so the number label and sprite must be assigned
        /// whenever that label is.
        /// </summary>
        protected void SetCouponInfoShow(bool showCoupon)
        {
            if (m_noSelectCouponLabel == null)
            {
                return;
            }
            m_noSelectCouponLabel.gameObject.SetActive(!showCoupon);
            m_couponNumLabel.gameObject.SetActive(showCoupon);
            m_couponSprite.gameObject.SetActive(showCoupon);
        }
    }
}
