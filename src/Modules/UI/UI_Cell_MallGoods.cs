/*
 * Shows one mall goods cell. ShowUI binds a ClientGoodsData and the owning UI_MallWnd, then fills
 * the icon, name, quality frame, light effect and corner tag, and finally calls InitUI to draw the
 * price area for the currently chosen price type. The click handlers registered in Awake pass the
 * stored goods and chosen price type to the stored window, so they rely on ShowUI having run
 * first. HideUI and OnDestroy drop both references. SetStyle switches between the selected layout,
 * which shows the action buttons, and the unselected layout, which shows the name. The timeliness
 * button steps through the goods' price types and redraws the price area.
 */
using ClientData;
using UnityEngine;
using Common;

namespace Modules.UI
{
    /// <summary>
    /// 商城系统 每个商品的显示
    /// </summary>
    public class UI_Cell_MallGoods : MonoBehaviour
    {
        /// <summary>
        /// Set from the goods item ID in ShowUI, and also passed to the light-effect loader.
        /// </summary>
        public UITextureEx texIcon;

        /// <summary>
        /// 名称
        /// </summary>
        [SerializeField] private UILabel labelName;

        /// <summary>
        /// 物品品质框
        /// </summary>
        [SerializeField] private UISprite spriteRate;

        /// <summary>
        /// Tip btn
        /// </summary>
        [SerializeField] private GameObject btnTip;

        /// <summary>
        /// tip 试穿标签
        /// </summary>
        [SerializeField] private GameObject isTryOn;

        /// <summary>
        /// tip 装备标签
        /// </summary>
        [SerializeField] private GameObject isEquipped;

        /// <summary>
        /// 选择背景框
        /// </summary>
        [SerializeField] private GameObject isSelected;

        /// <summary>
        /// 加入购物车按钮
        /// </summary>
        [SerializeField] private GameObject btnShopCart;

        /// <summary>
        /// 购买按钮
        /// </summary>
        [SerializeField] private GameObject btnBuy;

        /// <summary>
        /// 送朋友按钮
        /// </summary>
        [SerializeField] private GameObject btnSend;

        /// <summary>
        /// 通用标签
        /// </summary>
        [SerializeField] private UISprite spriteMarkCommon;

        /// <summary>
        /// 通用标签文字
        /// </summary>
        [SerializeField] private UILabel labelMarkCommon;

        /// <summary>
        /// 价格类型SpriteName
        /// </summary>
        [SerializeField] private UISprite spriteCurrency;

        /// <summary>
        /// 时效
        /// </summary>
        [SerializeField] private GameObject btnTimeliness;
        /// <summary>
        /// InitUI shows or hides this label's parent GameObject, not the label itself.
        /// </summary>
        [SerializeField] private UILabel labelTimeliness;

        /// <summary>
        /// 价格
        /// </summary>
        [SerializeField] private UILabel labelPrice;

        /// <summary>
        /// 折扣横线
        /// </summary>
        [SerializeField] private UILabel labelDiscountLine;

        /// <summary>
        /// 折扣价格
        /// </summary>
        [SerializeField] private UILabel labelDisPrice;

        /// <summary>
        /// 前面折扣横线价格
        /// </summary>
        [SerializeField] private UILabel labelFrontDisPrice;

        /// <summary>
        /// 前面折扣价格spriteName
        /// </summary>
        [SerializeField] private UISprite spriteDiscoutCurrency;

        /// <summary>
        /// 华丽度黄金装root
        /// </summary>
        [SerializeField] private GameObject magnificence;

        /// <summary>
        /// 华丽度黄金装
        /// </summary>
        [SerializeField] private UILabel labelMagnificence;

        /// <summary>
        /// Lazily cached copy of gameObject; filled on the first cachedGameObject access.
        /// </summary>
        private GameObject m_Obj;

        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }

                return m_Obj;
            }
        }

        /// <summary>
        /// 当前选择显示的价格
        /// </summary>
        private ePriceType m_CurrChoosePrice;

        /// <summary>
        /// 商品数据
        /// </summary>
        private ClientGoodsData m_GoodsData;

        /// <summary>
        /// 是否能切换时效
        /// </summary>
        private bool m_CanChangeTimeliness;

        /// <summary>
        /// Null before the first ShowUI and after HideUI or OnDestroy, because CleanData clears it.
        /// </summary>
        public ClientGoodsData GoodsData
        {
            get { return m_GoodsData; }
        }

        /// <summary>
        /// window 对象
        /// </summary>
        private UI_MallWnd m_MallWnd;

        /// <summary>
        /// 特效
        /// </summary>
        private EffectAssetItem effectItem;
        /// <summary>
        /// Filled by the LoadEffect callback in ShowUI; EffectShow toggles it.
        /// </summary>
        private GameObject effectObj;
        private EffectAssetItem rateEffectItem;
        private GameObject rateEffectObj;

        #region 注册事件

        /// <summary>
        /// The handlers are attached once per component; the cell's own GameObject is clickable too
        /// and reports a selection through OnClickGoods.
        /// </summary>
        private void Awake()
        {
            UIEventListener.Get(btnTip).onClick = OnClickBtnTip;
            UIEventListener.Get(gameObject).onClick = OnClickGoods;
            UIEventListener.Get(btnShopCart).onClick = OnClickShopCart;
            UIEventListener.Get(btnBuy).onClick = OnClickBuy;
            UIEventListener.Get(btnSend).onClick = OnClickSend;
            UIEventListener.Get(btnTimeliness).onClick = OnClickBtnTimeliness;
        }

        #endregion

        /// <summary>
        /// 显示UI
        /// </summary>
        /// <param name="goods"></param>
        /// <param name="mallWnd"></param>
        public void ShowUI(ClientGoodsData goods, UI_MallWnd mallWnd)
        {
            // Clears the previous window and goods first, because rows call ShowUI again on the
            // same cell with different goods.
            CleanData();
            // True for equipment: the tip button then gets the eye sprite instead of the detail
            // sprite, and the golden-equipment block can be shown.
            bool isMall = goods.ItemData.IsEquip();
            if (isMall)
                btnTip.GetComponent<UISprite>().spriteName = "btn_eye";
            else
                btnTip.GetComponent<UISprite>().spriteName = "btn_detail";

            m_GoodsData = goods;
            m_MallWnd = mallWnd;

            // The first price of the goods is the initial choice; the timeliness button advances
            // from it with GetNextPriceType.
            m_CurrChoosePrice = goods.FirstPrice.PriceType;

            //金色装备
            bool isOpen = isMall && goods.ItemData.HasDefaultStarRate;
            // Both magnificence widgets are null-checked, so a prefab without them still works;
            // the value text is only written when the block is shown.
            if(magnificence != null)
                magnificence.SetActive(isOpen);
            if (labelMagnificence != null && isOpen)
                labelMagnificence.text = goods.ItemData.DefaultStarMagnificence.ToString();

            // Exactly one price means there is nothing to cycle, so the timeliness click returns
            // early; any other count enables cycling.
            if (goods.ListPrices.Count == 1)
            {
                m_CanChangeTimeliness = false;
            }
            else
            {
                m_CanChangeTimeliness = true;
            }

            // 各部分数据
            texIcon.SetIconTexture(goods.ItemID);
            labelName.text = goods.ItemData.ConfigData.f_Name;
            labelName.effectColor = UI_Cell_BagBase.ColorEffect(goods.ItemData.ConfigData.f_LabelType);

            // Activation must come before CheckIsTryOn and SetStyle, because both return early
            // while the GameObject is inactive.
            cachedGameObject.SetActive(true);

            CheckIsTryOn(m_MallWnd);

            // Every new binding starts unselected: action buttons hidden, name shown.
            SetStyle(false);

            // Label types above 1 pick a numbered frame (3 gives "s_rate_3"); types 0 and 1 share
            // "s_rate_0".
            if (goods.ItemData.ConfigData.f_LabelType > 1)
            {
                spriteRate.spriteName = string.Format("s_rate_{0}", goods.ItemData.ConfigData.f_LabelType);
            }
            else
            {
                spriteRate.spriteName = "s_rate_0";
            }

            // The current effect pair is passed in and the callback stores the newly loaded pair,
            // so EffectShow can toggle the latest effect later.
            UI_Cell_BagBase.LoadEffect(goods.ItemData.ConfigData.f_LightEffect, texIcon, effectItem, effectObj,
                                       (assetItem,loadObj) =>
                                           {
                                               effectItem = assetItem;
                                               effectObj = loadObj;
                                           });

            // Tag priority: not-for-sale hides the tag, then new, hot and discount are checked in
            // that order, so goods that are both new and discounted show only the new tag.
            if (m_GoodsData.IsNotForSale)
            {
                spriteMarkCommon.cachedGameObject.SetActive(false);
            }
            else if (m_GoodsData.IsNew)
            {
                // 新品
                labelMarkCommon.text = Localization.Get("Goods_New");
                // Color takes channels from 0 to 1, so each 0–255 channel is divided by 255.
                labelMarkCommon.effectColor = new Color(53 / 255.0f, 161 / 255.0f, 16 / 255.0f);
                spriteMarkCommon.spriteName = BagWndData_Def.SpriteName_ModifyBG[0];
                spriteMarkCommon.cachedGameObject.SetActive(true);
            }
            else if (m_GoodsData.IsHot)
            {
                // 热卖
                labelMarkCommon.text = Localization.Get("Goods_Hot");
                labelMarkCommon.effectColor = new Color(188 / 255.0f, 55 / 255.0f, 40 / 255.0f);
                spriteMarkCommon.spriteName = BagWndData_Def.SpriteName_ModifyBG[1];
                spriteMarkCommon.cachedGameObject.SetActive(true);
            }
            else if (m_GoodsData.IsDiscount)
            {
                // 折扣
                labelMarkCommon.text = string.Format(Localization.Get("Goods_Discount"), m_GoodsData.StrDiscount);
                labelMarkCommon.effectColor = new Color(62 / 255.0f, 165 / 255.0f, 248 / 255.0f);
                spriteMarkCommon.spriteName = BagWndData_Def.SpriteName_ModifyBG[2];
                spriteMarkCommon.cachedGameObject.SetActive(true);
            }
            else
            {
                spriteMarkCommon.cachedGameObject.SetActive(false);
            }

            // Draws the price area for the price type chosen above.
            InitUI();
        }

        /// <summary>
        /// 初始化UI，修改当前显示
        /// </summary>
        private void InitUI()
        {
            // Goods that are not for sale show no currency, timeliness or price widgets at all.
            if (m_GoodsData.IsNotForSale)
            {
                spriteCurrency.cachedGameObject.SetActive(false);
                labelTimeliness.cachedTransform.parent.gameObject.SetActive(false);
                labelDiscountLine.cachedGameObject.SetActive(false);
                labelPrice.cachedGameObject.SetActive(false);
                labelFrontDisPrice.cachedGameObject.SetActive(false);
                labelDisPrice.cachedGameObject.SetActive(false);
            }
            else
            {
                spriteCurrency.cachedGameObject.SetActive(true);
                labelTimeliness.cachedTransform.parent.gameObject.SetActive(true);

                // A price type outside these three leaves the timeliness text as it was.
                if (m_CurrChoosePrice == ePriceType.ePriceType_SevenDay)
                {
                    labelTimeliness.text = Localization.Get("Goods_7Day");
                }
                else if (m_CurrChoosePrice == ePriceType.ePriceType_ThirtyDay)
                {
                    labelTimeliness.text = Localization.Get("Goods_30Day");
                }
                else if (m_CurrChoosePrice == ePriceType.ePriceType_Permanent)
                {
                    labelTimeliness.text = Localization.Get("ItemBag_Forever");
                }

                spriteCurrency.spriteName = BagWndData_Def.GetUICurrencySpriteName(m_GoodsData.CurrencyType);

                // The original price goes to both the plain label and the struck-through label;
                // the IsDiscount flag decides which of them is visible.
                labelPrice.text = m_GoodsData.GetGoodsPrices(m_CurrChoosePrice).OriginalPrice.ToString();
                labelFrontDisPrice.text = labelPrice.text;

                // Without a discount only the plain original price shows. With a discount, the
                // struck-through original, the current price and a second currency icon show
                // instead.
                labelPrice.cachedGameObject.SetActive(!m_GoodsData.IsDiscount);
                labelFrontDisPrice.cachedGameObject.SetActive(m_GoodsData.IsDiscount);
                labelDisPrice.cachedGameObject.SetActive(m_GoodsData.IsDiscount);
                labelDisPrice.text = m_GoodsData.GetGoodsPrices(m_CurrChoosePrice).CurrentPrice.ToString();
                spriteDiscoutCurrency.cachedGameObject.SetActive(m_GoodsData.IsDiscount);
                spriteDiscoutCurrency.spriteName = BagWndData_Def.GetUICurrencySpriteName(m_GoodsData.CurrencyType);
            }
        }


        /// <summary>
        /// Toggles only the light effect; nothing happens if no effect has loaded yet.
        /// </summary>
        public void EffectShow(bool value)
        {
            if (effectObj != null)
                effectObj.SetActive(value);
        }

        /// <summary>
        /// 用来关闭UI
        /// </summary>
        public void HideUI()
        {
            // After this, GoodsData returns null until the next ShowUI.
            cachedGameObject.SetActive(false);
            CleanData();
        }

        // 销毁事件
        private void OnDestroy()
        {
            CleanData();
        }

        /// <summary>
        /// 清理缓存数据
        /// </summary>
        private void CleanData()
        {
            m_MallWnd = null;
            m_GoodsData = null;
        }

        /// <summary>
        /// 被选中 外框背景发亮 不选中暗色
        /// </summary>
        /// <param name="isSelected"></param>
        public void SetStyle(bool isSelected)
        {
            // Inactive cells are skipped entirely, so a style set while hidden is not applied.
            if (!cachedGameObject.activeSelf)
            {
                return;
            }

            this.isSelected.SetActive(isSelected);
            // The name is visible only while unselected, except for not-for-sale goods, which show
            // it again below.
            labelName.gameObject.SetActive(!isSelected);

            if (isSelected)
            {
                if (m_GoodsData.IsNotForSale)
                {
                    labelName.gameObject.SetActive(true);
                    btnShopCart.SetActive(false);
                    btnBuy.SetActive(false);
                    btnSend.SetActive(false);
                }
                else
                {
                    btnShopCart.SetActive(true);
                    // If the item does not match the player's sex, Send replaces Buy. The cart
                    // button shows for all goods that are for sale.
                    if (!m_GoodsData.ItemData.ComparedToSex(ClientPlayer.Singleton.RoleInfo.RoleSex))
                    {
                        btnBuy.SetActive(false);
                        btnSend.SetActive(true);
                    }
                    else
                    {
                        btnBuy.SetActive(true);
                        btnSend.SetActive(false);
                    }
                }
            }
            else
            {
                btnShopCart.SetActive(false);
                btnBuy.SetActive(false);
                btnSend.SetActive(false);
            }
        }

        /// <summary>
        /// Skipped while inactive; otherwise it asks the given window whether the bound goods are
        /// being tried on.
        /// </summary>
        public void CheckIsTryOn(UI_MallWnd mallWnd)
        {
            if (!cachedGameObject.activeSelf)
            {
                return;
            }

            bool istry = mallWnd.CheckItemIsTryOn(m_GoodsData);
            isTryOn.SetActive(istry);
            // The try-on and equipped tags both follow the same window result.
            isEquipped.SetActive(istry);
        }

        #region 界面按钮事件

        /// <summary>
        /// 显示Goods Tip
        /// </summary>
        private void OnClickBtnTip(GameObject go)
        {
            // This and the other click handlers use the window and goods stored by ShowUI.
            m_MallWnd.OnClickCellGoodsTip(m_GoodsData.ItemData);
        }

        /// <summary>
        /// 点击 Goods
        /// </summary>
        private void OnClickGoods(GameObject go)
        {
            m_MallWnd.OnClickCellGoods(this);
        }

        /// <summary>
        /// 加入购物车
        /// </summary>
        private void OnClickShopCart(GameObject go)
        {
            // Passes this cell too, along with the chosen price type.
            m_MallWnd.OnClickAddShoppingCar(m_GoodsData, m_CurrChoosePrice, this);
        }

        /// <summary>
        /// 点击购买
        /// </summary>
        private void OnClickBuy(GameObject go)
        {
            m_MallWnd.OnClickBuyGoods(m_GoodsData, m_CurrChoosePrice);
        }

        /// <summary>
        /// 点击赠送
        /// </summary>
        /// <param name="go"></param>
        private void OnClickSend(GameObject go)
        {
            m_MallWnd.OnClickSendGoods(m_GoodsData, m_CurrChoosePrice);
        }

        /// <summary>
        /// 点击时效
        /// </summary>
        private void OnClickBtnTimeliness(GameObject go)
        {
            // Single-price goods ignore the click; otherwise the next price type is taken and only
            // the price area is redrawn.
            if (!m_CanChangeTimeliness)
                return;
            m_CurrChoosePrice = m_GoodsData.GetNextPriceType(m_CurrChoosePrice);
            InitUI();
        }

        #endregion
    }
}
