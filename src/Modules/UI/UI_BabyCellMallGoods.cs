/*
 * Draws one mall goods cell and a row that fills its cells from a slice of a goods list. ShowUI
 * clears the previous goods, loads the icon and light effects asynchronously, chooses a corner
 * mark, and fills in the price for the selected duration. It then applies the selected style and
 * try-on marks, based on the mall window. Tapping the duration button cycles through the goods'
 * price types and redraws the prices, while other buttons and taps on the cell go to the IHandler.
 * CleanData releases the icon and drops references when the cell is reused, hidden or destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using Common;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_BabyCellMallGoods : UI_BaseWidget
    {
        public UITexture m_TxIcon;


        [SerializeField]
        UILabel m_LabelName;                    // 标题

        [SerializeField]
        UILabel m_LabelTimeliness;              // 时效的显示

        [SerializeField]
        UILabel m_LabelPrice;                   // 当前价格

        [SerializeField]
        UILabel m_LabelDiscountLine;            // 打折线

        [SerializeField]
        UILabel m_LabelDisPrice;                // 折后价格

        [SerializeField]
        UILabel m_LabelFrontDisPrice;           // 折前价格

        [SerializeField]
        UILabel m_LabelMarkCommon;              // 角落标记

        [SerializeField]
        UISprite m_SpriteBG;                    // 选中标记

        [SerializeField]
        UISprite m_SpriteCurrency;              // 货币

        [SerializeField]
        UISprite m_SpriteMarkCommon;            // 角落标记

        [SerializeField]
        UISprite m_SpriteItemLabel;             // 物品类型标记

        [SerializeField]
        UISprite m_BtnTip;                      // 透视/查看详情

        [SerializeField]
        GameObject m_BtnTimeliness;             // 切换时效

        [SerializeField]
        GameObject m_BtnAddShoppingCar;         // 加入购物车按钮

        [SerializeField]
        GameObject m_BtnBuyGoods;               // 购买按钮

        [SerializeField]
        GameObject m_BtnSendGoods;

        [SerializeField]
        GameObject m_IsTryOn1;                  // 是否穿上物体

        [SerializeField]
        GameObject m_IsTryOn;                  // 是否穿上物体

        [SerializeField]
        UISprite spriteDiscoutCurrency;         // 折后货币




        #region 回调
        /// <summary>
        /// Implemented by the window that owns the cells. Every button on the cell reports to it
        /// with the cell itself, and the window can read GoodsData and PriceType from that cell.
        /// </summary>
        public interface IHandler
        {
            /// <summary>
            /// 购买
            /// </summary>
            /// <param name="self"></param>
            void OnClickBtnBuy(UI_BabyCellMallGoods self);

            void OnClickBtnShoppingCar(UI_BabyCellMallGoods self);

            /// <summary>
            /// 查看Tip按钮
            /// </summary>
            /// <param name="self"></param>
            void OnClickBtnTip(UI_BabyCellMallGoods self);

            void OnClickGoods(UI_BabyCellMallGoods self);

            void OnClickBtnSend(UI_BabyCellMallGoods self);
        }

        IHandler m_handler;

        void Awake()
        {
            // Listeners are registered once for the lifetime of the cell. The handler they call is
            // replaced on each ShowUI.
            UIEventListener.Get(m_BtnTimeliness).onClick = OnClickBtnTimeliness;
            UIEventListener.Get(m_BtnBuyGoods).onClick = OnClickBtnBuy;
            UIEventListener.Get(m_BtnAddShoppingCar).onClick = OnClickBtnShoppingCar;
            UIEventListener.Get(m_BtnTip.gameObject).onClick = OnClickBtnTip;
            UIEventListener.Get(gameObject).onClick = OnClcikGoods;
            UIEventListener.Get(m_BtnSendGoods).onClick = OnClickBtnSend;
        }

        void OnClickBtnTimeliness(GameObject go)
        {
            // Goods with a single price ignore the tap. Otherwise GetNextPriceType picks the next
            // type, and InitUI redraws the labels for it.
            if (m_GoodsData.ListPrices.Count > 1)
            {
                m_CurrChoosePrice = m_GoodsData.GetNextPriceType(m_CurrChoosePrice);
                InitUI();
            }
        }

        void OnClickBtnShoppingCar(GameObject go)
        {
            m_handler.OnClickBtnShoppingCar(this);
        }

        void OnClickBtnBuy(GameObject go)
        {
            m_handler.OnClickBtnBuy(this);
        }

        void OnClickBtnSend(GameObject go)
        {
            m_handler.OnClickBtnSend(this);
        }

        void OnClickBtnTip(GameObject go)
        {
            m_handler.OnClickBtnTip(this);
        }

        void OnClcikGoods(GameObject go)
        {
            m_handler.OnClickGoods(this);
        }
        #endregion

        ePriceType m_CurrChoosePrice;         // 当前选中的价格类型

        public ePriceType PriceType { get { return m_CurrChoosePrice; } }

        ClientGoodsData m_GoodsData = null;

        public ClientGoodsData GoodsData { get { return m_GoodsData; } }


        MainImageAssetItem m_IconElem = null;
        UI_BabyMallWnd m_MallWnd;

        EffectAssetItem effectItem;
        GameObject effectObj;
        EffectAssetItem rateEffectItem;
        GameObject rateEffectObj;


        public void ShowUI(IHandler handler, ClientGoodsData goods, UI_BabyMallWnd mallWnd)
        {
            // Equipment shows the eye sprite and any other item shows the detail sprite.
            if (goods.ItemData.IsEquip())
            {
                m_BtnTip.spriteName = "btn_eye";
            }
            else
            {
                m_BtnTip.spriteName = "btn_detail";
            }

            m_handler = handler;
            // This must run before the new goods are assigned, because it nulls m_GoodsData and
            // m_MallWnd and destroys the previous icon.
            CleanData();

            m_GoodsData = goods;
            m_MallWnd = mallWnd;
            // Each ShowUI resets the chosen duration to the goods' first price, discarding any
            // earlier cycling.
            m_CurrChoosePrice = goods.FirstPrice.PriceType;

            // 创建ICON
            // 物品ICON 
            m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(goods.ItemData.ConfigData), true, false);
            // The texture is assigned only when loading completes. If CleanData runs first, it
            // destroys the loader and clears the texture.
            m_IconElem.Load(() =>
            {
                m_TxIcon.mainTexture = m_IconElem.TexObject;
            });


            m_LabelName.text = goods.ItemData.ConfigData.f_Name;
            m_LabelName.effectColor = UI_Cell_BagBase.ColorEffect(goods.ItemData.ConfigData.f_LabelType);

            // 加载光效
            UI_Cell_BagBase.LoadEffect(goods.ItemData.ConfigData.f_LightEffect, m_TxIcon, effectItem, effectObj, (assetItem, loadObj) =>
            {
                effectItem = assetItem;
                effectObj = loadObj;
            }
            );

            UI_Cell_BagBase.LoadRateEffect(goods.ItemData.ConfigData.f_LightEffect, m_SpriteBG, rateEffectItem, rateEffectObj, (assetItem, loadObj) =>
            {
                rateEffectItem = assetItem;
                rateEffectObj = loadObj;
            });

            // 角落标记
            if (m_GoodsData.IsNotForSale)
            {
                m_SpriteMarkCommon.cachedGameObject.SetActive(false);
            }
            else if (m_GoodsData.IsNew)
            {
                m_LabelMarkCommon.text = Localization.Get("Goods_New");
                m_SpriteMarkCommon.spriteName = BagWndData_Def.SpriteName_ModifyBG[0];
                m_SpriteMarkCommon.cachedGameObject.SetActive(true);
            }
            else if (m_GoodsData.IsHot)
            {
                m_LabelMarkCommon.text = Localization.Get("Goods_Hot");
                m_SpriteMarkCommon.spriteName = BagWndData_Def.SpriteName_ModifyBG[1];
                m_SpriteMarkCommon.cachedGameObject.SetActive(true);
            }
            else if (m_GoodsData.IsDiscount)
            {
                // The discount text comes from the localized format with StrDiscount put into it.
                m_LabelMarkCommon.text = string.Format(Localization.Get("Goods_Discount"), m_GoodsData.StrDiscount);
                m_SpriteMarkCommon.spriteName = BagWndData_Def.SpriteName_ModifyBG[2];
                m_SpriteMarkCommon.cachedGameObject.SetActive(true);
            }
            else
            {
                m_SpriteMarkCommon.cachedGameObject.SetActive(false);
            }

            // This must be set before CheckIsEquipped, which returns early while Show is false.
            Show = true;

            InitUI();

            // 选中
            SetSelectedStyle(m_MallWnd.SelectedMallID.Equals(m_GoodsData.ItemID));

            //时装穿戴
            CheckIsEquipped(m_MallWnd);
        }

        // 初始化UI
        void InitUI()
        {
            // Goods that are not for sale hide every currency, duration and price element, but
            // still get their type label below.
            if (m_GoodsData.IsNotForSale)
            {
                // 不显示
                m_SpriteCurrency.cachedGameObject.SetActive(false);
                m_LabelTimeliness.cachedTransform.parent.gameObject.SetActive(false);
                m_LabelPrice.cachedGameObject.SetActive(false);

                m_LabelFrontDisPrice.cachedGameObject.SetActive(false);
                m_LabelDisPrice.cachedGameObject.SetActive(false);
                spriteDiscoutCurrency.cachedGameObject.SetActive(false);
            }
            else
            {
                // 货币ICON
                m_SpriteCurrency.cachedGameObject.SetActive(true);

                // 时效显示
                m_LabelTimeliness.cachedTransform.parent.gameObject.SetActive(true);
                // Only 7-day, 30-day and permanent set the duration text. Any other price type
                // leaves the previous text in place.
                if (m_CurrChoosePrice == ePriceType.ePriceType_SevenDay)
                {
                    m_LabelTimeliness.text = Localization.Get("Goods_7Day");
                }
                else if (m_CurrChoosePrice == ePriceType.ePriceType_ThirtyDay)
                {
                    m_LabelTimeliness.text = Localization.Get("Goods_30Day");
                }
                else if (m_CurrChoosePrice == ePriceType.ePriceType_Permanent)
                {
                    m_LabelTimeliness.text = Localization.Get("ItemBag_Forever");
                }

                // ICON
                m_SpriteCurrency.spriteName = BagWndData_Def.GetUICurrencySpriteName(m_GoodsData.CurrencyType);

                // 原价
                m_LabelPrice.text = m_GoodsData.GetGoodsPrices(m_CurrChoosePrice).OriginalPrice.ToString();
                m_LabelFrontDisPrice.text = m_LabelPrice.text;
                // Without a discount only m_LabelPrice shows the original price. With a discount
                // the same text moves to m_LabelFrontDisPrice, and the current price and its
                // currency icon are shown beside it.
                m_LabelPrice.cachedGameObject.SetActive(!m_GoodsData.IsDiscount);
                m_LabelFrontDisPrice.cachedGameObject.SetActive(m_GoodsData.IsDiscount);

                // 当前价格
                m_LabelDisPrice.cachedGameObject.SetActive(m_GoodsData.IsDiscount);
                m_LabelDisPrice.text = m_GoodsData.GetGoodsPrices(m_CurrChoosePrice).CurrentPrice.ToString();

                // 当前ICON
                spriteDiscoutCurrency.cachedGameObject.SetActive(m_GoodsData.IsDiscount);
                spriteDiscoutCurrency.spriteName = BagWndData_Def.GetUICurrencySpriteName(m_GoodsData.CurrencyType);
            }

            // 物品类型标签
            if (m_GoodsData.ItemData.ConfigData.f_LabelType > 1)
            {
                m_SpriteItemLabel.spriteName = string.Format("s_rate_{0}", m_GoodsData.ItemData.ConfigData.f_LabelType);
            }
            else
            {
                m_SpriteItemLabel.spriteName = "s_rate_0";
            }
        }

        /// <summary>
        /// The GameObject is deactivated and the data cleared. The inherited Show flag is not
        /// changed here.
        /// </summary>
        public void HideUI()
        {
            gameObject.SetActive(false);
            CleanData();
        }

        void OnDestroy()
        {
            CleanData();
        }

        /// <summary>
        /// Clearing the texture only when an icon exists keeps cells that never loaded one
        /// untouched.
        /// </summary>
        private void CleanData()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }

            m_MallWnd = null;
            m_GoodsData = null;
        }

        /// <summary>
        /// 选中
        /// </summary>
        /// <param name="isSelected"></param>
        void SetSelectedStyle(bool isSelected)
        {
            // A selected cell that is not for sale shows its name and no buttons. A selected cell
            // that is for sale hides its name and shows the cart button, plus Buy if the player
            // has a baby of the item's required sex, or Send if not. An unselected cell shows only
            // its name and background state.
            if (isSelected)
            {
                m_SpriteBG.gameObject.SetActive(true);
                if (m_GoodsData.IsNotForSale)
                {
                    m_LabelName.gameObject.SetActive(true);
                    m_BtnAddShoppingCar.SetActive(false);
                    m_BtnBuyGoods.SetActive(false);
                    m_BtnSendGoods.SetActive(false);
                }
                else
                {
                    m_LabelName.gameObject.SetActive(false);
                    m_BtnAddShoppingCar.SetActive(true);
                    if (CSingleton<ClientBaby>.Singleton.isHaveThisSexBaby((Sex_Type)m_GoodsData.ItemData.ConfigData.f_SexNeed))
                    {
                        m_BtnBuyGoods.SetActive(true);
                        m_BtnSendGoods.SetActive(false);
                    }
                    else
                    {
                        m_BtnBuyGoods.SetActive(false);
                        m_BtnSendGoods.SetActive(true);
                    }
                }
            }
            else
            {
                m_LabelName.gameObject.SetActive(true);
                m_SpriteBG.gameObject.SetActive(false);
                m_BtnAddShoppingCar.SetActive(false);
                m_BtnBuyGoods.SetActive(false);
                m_BtnSendGoods.SetActive(false);
            }
        }

        /// <summary>
        /// Lets the window send a selection change to every cell. Only the cell whose goods item ID
        /// matches reacts, and cells not shown ignore it.
        /// </summary>
        public void SetStyle(bool isSelected, uint itemID)
        {
            if (!Show) return;


            if (m_GoodsData.ItemID.Equals(itemID))
            {
                SetSelectedStyle(isSelected);
            }
        }

        public void CheckIsEquipped(UI_BabyMallWnd mallWnd)
        {
            if (!Show) return;

            // The mall window decides whether these goods are tried on, and both try-on marks
            // follow its answer.
            if (mallWnd.CheckItemIsTryOn(m_GoodsData))
            {
                m_IsTryOn1.SetActive(true);
                m_IsTryOn.SetActive(true);
            }
            else
            {
                m_IsTryOn1.SetActive(false);
                m_IsTryOn.SetActive(false);
            }
        }
    }

    public class UI_BabyCellMallRow : UI_BaseWidget
    {
        [SerializeField]
        UI_BabyCellMallGoods[] m_ArryGoods;

        public void InitData(UI_BabyCellMallGoods.IHandler handler, int min, int max, List<ClientGoodsData> list, UI_BabyMallWnd bagWnd)
        {
            int listCount = list.Count;
            for (int i = 0, length = m_ArryGoods.Length; i < length; ++i)
            {
                // Cell i shows list[min + i], and cells past the end of the list are hidden with
                // their data cleared. With 3 cells, min 6 and 7 goods, only cell 0 shows goods.
                if (min + i >= listCount)
                {
                    m_ArryGoods[i].HideUI();
                    continue;
                }

                m_ArryGoods[i].ShowUI(handler, list[min + i], bagWnd);
            }
        }

        public void HideAllItem()
        {
            for(int i = 0, length = m_ArryGoods.Length; i < length; ++i)
            {
                m_ArryGoods[i].HideUI();
            }
        }

        public void UpdateIsTryOn(UI_BabyMallWnd bagWnd)
        {
            // Each cell checks its own Show flag and the window's try-on state.
            for (int i = 0, length = m_ArryGoods.Length; i < length; ++i)
            {
                m_ArryGoods[i].CheckIsEquipped(bagWnd);
            }
        }
    }
}
