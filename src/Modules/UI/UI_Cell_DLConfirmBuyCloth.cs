/*
 * Shows one clothing entry of the confirm cart and edits that entry in place. ShowUI binds a
 * ShoppingCart_Goods and the owning window, loads the icon, and shows only the time-limit boxes
 * and currency rows that the goods support. Every button, input submit or box change writes to the
 * shared ShoppingCart_Goods and then calls back into the window, whose RefreshCartGoodsPrice
 * recomputes totals and calls ShowLabelPrice on each row. HideUI and OnDestroy both go through
 * CleanData, which releases the icon and drops both references, so a hidden cell holds no cart
 * data.
 */
using System;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_DLConfirmBuyCloth : MonoBehaviour
    {
        /// <summary>
        /// Upper bound on the buy count, used by the add button and by typed input; 9999 fits
        /// easily in a ushort.
        /// </summary>
        private ushort m_MaxBuyCount = 9999;

        [SerializeField]
        private UITexture m_TxIcon;
        [SerializeField]
        private UITextureEx TxIconBg;
        [SerializeField]
        private UICheckBox m_CheckBoxSelected;
        [SerializeField]
        private UICheckBox[] m_CheckBoxTimeliness;
        [SerializeField]
        private GameObject m_BtnAdd;
        [SerializeField]
        private GameObject m_BtnSub;
        [SerializeField]
        private GameObject m_BtnDel;
        [SerializeField]
        private GameObject m_NotSend;
        [SerializeField]
        private UILabel m_LabelName;
        [SerializeField]
        private UIInput m_InputBuyCount;
        [SerializeField]
        private UILabel m_LabelStylish;
        [SerializeField]
        private GameObject m_StylishRoot;
        [SerializeField]
        private UILabel[] m_LabelPrice;
        [SerializeField]
        private GameObject[] m_PriceRoot;
        [SerializeField]
        private UIGrid currencyGrid;

        /// <summary>
        /// Cache filled on first access of cachedGameObject.
        /// </summary>
        private GameObject m_Obj;

        private MainImageAssetItem m_IconElem;

        private ShoppingCart_Goods m_CartData;
        private UI_DreamIsLandConfirmBuyClothWnd m_CartWnd;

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
        /// Read by the window's SetCheckAllBox to decide whether every visible row is selected.
        /// </summary>
        public bool IsCheck
        {
            get { return m_CheckBoxSelected.value; }
        }

        /// <summary>
        /// Handlers are wired here, not in ShowUI, so rebinding a recycled cell does not add them
        /// again; the input uses EventDelegate.Add, which appends to the onSubmit list.
        /// </summary>
        void Start()
        {
            UIEventListener.Get(m_BtnAdd).onClick = OnClickBtnAdd;
            UIEventListener.Get(m_BtnSub).onClick = OnClickBtnSub;
            UIEventListener.Get(m_BtnDel).onClick = OnClickBtnDel;
            
            EventDelegate.Add(m_InputBuyCount.onSubmit, OnInputSubmit);

            for (int i = 0, max = m_CheckBoxTimeliness.Length; i < max; i++)
            {
                m_CheckBoxTimeliness[i].onChange = OnCheckBoxTimelinessChange;
            }

            m_CheckBoxSelected.onChange = OnCheckBoxSelectedChange;
        }

        public void ShowUI(ShoppingCart_Goods goods, int index, UI_DreamIsLandConfirmBuyClothWnd cartWnd)
        {
            cachedGameObject.SetActive(true);

            // The cell is reused by the wrap content, so the previous icon asset and references
            // are released before the new goods are bound.
            CleanData();
            m_CartWnd = cartWnd;
            m_CartData = goods;

            m_LabelName.text = m_CartData.m_Goods.ItemData.ConfigData.f_Name;
            // The icon asset is kept in m_IconElem so CleanData can destroy it when the cell is
            // rebound or hidden.
            m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(m_CartData.m_Goods.ItemData.ConfigData), true);

            m_IconElem.Load(() =>
            {
                m_TxIcon.mainTexture = m_IconElem.TexObject as Texture;
            });

            string iconBg = "item_bg_new_0";
            // LabelType 0 or 1 keeps item_bg_new_0; LabelType 3, for example, gives item_bg_new_3.
            if (m_CartData.m_Goods.ItemData.ConfigData.f_LabelType > 1) // 普通物品不需要加边框
            {
                iconBg = string.Format("item_bg_new_{0}", m_CartData.m_Goods.ItemData.ConfigData.f_LabelType);
            }

            TxIconBg.SetMainTexture("CommonTex/", iconBg);

            m_StylishRoot.SetActive(false);

            m_CheckBoxSelected.Set(m_CartData.m_IsSelected, false);
            
            m_NotSend.SetActive(!goods.m_Goods.CanGiveaway);

            ClientGoodsData data = m_CartData.m_Goods;
            // Box index i is cast straight to ePriceType, so the order of m_CheckBoxTimeliness
            // must follow the enum. A box is shown only when the goods have a price for that type,
            // and only the box matching goods.m_PriceType is checked.
            for (int i = 0, max = m_CheckBoxTimeliness.Length; i < max; i++)
            {
                // Uses index + 1 as the group number, so each row's time-limit boxes share a group
                // number different from every other row's.
                m_CheckBoxTimeliness[i].group = index + 1;
                ePriceType priceType = (ePriceType) i;

                if (data.GetGoodsPrices(priceType) != null)
                {
                    if (!m_CheckBoxTimeliness[i].gameObject.activeSelf)
                    {
                        m_CheckBoxTimeliness[i].gameObject.SetActive(true);
                    }

                    if (priceType == ePriceType.ePriceType_SevenDay)
                    {
                        m_CheckBoxTimeliness[i].labelChild.text = Localization.Get("Goods_7Day");
                    }
                    else if (priceType == ePriceType.ePriceType_ThirtyDay)
                    {
                        m_CheckBoxTimeliness[i].labelChild.text = Localization.Get("Goods_30Day");
                    }
                    else if (priceType == ePriceType.ePriceType_Permanent)
                    {
                        m_CheckBoxTimeliness[i].labelChild.text = Localization.Get("ItemBag_Forever");
                    }
                }
                else
                {
                    m_CheckBoxTimeliness[i].gameObject.SetActive(false);
                }

                if (priceType == goods.m_PriceType)
                {
                    m_CheckBoxTimeliness[i].Set(true, false);
                }
                else
                {
                    m_CheckBoxTimeliness[i].Set(false, false);
                }
            }

            // Root i shows currency (i + 1), and root 0 is turned on in all three branches. Pt
            // goods also show root 1, gold goods root 2, and gem goods only root 0.
            if (data.CurrencyType == MallCurrencyType.MallCurrencyType_Pt)
            {
                m_PriceRoot[0].SetActive(true);
                m_PriceRoot[1].SetActive(true);
                m_PriceRoot[2].SetActive(false);
            }
            else if (data.CurrencyType == MallCurrencyType.MallCurrencyType_Gem)
            {
                m_PriceRoot[0].SetActive(true);
                m_PriceRoot[1].SetActive(false);
                m_PriceRoot[2].SetActive(false);
            }
            else if (data.CurrencyType == MallCurrencyType.MallCurrencyType_Gold)
            {
                m_PriceRoot[0].SetActive(true);
                m_PriceRoot[1].SetActive(false);
                m_PriceRoot[2].SetActive(true);
            }
            
            // Re-lays out the currency grid after the roots above were switched on or off.
            currencyGrid.Reposition();
            
            ShowLabelPrice();
            m_InputBuyCount.value = m_CartData.m_BuyCount.ToString();
        }

        public void HideUI()
        {
            cachedGameObject.SetActive(false);
            CleanData();
        }

        void OnDestroy()
        {
            CleanData();
        }

        void CleanData()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }

            m_CartData = null;
            m_CartWnd = null;
        }

        /// <summary>
        /// Called by the window after every price recompute. The activeSelf guard matters because a
        /// hidden cell has had its m_CartData cleared by CleanData.
        /// </summary>
        public void ShowLabelPrice()
        {
            if (cachedGameObject.activeSelf)
            {
                for (int i = 0, max = m_PriceRoot.Length; i < max; i++)
                {
                    // Index i reads currency key i + 1 (0 → 1, 1 → 2, 2 → 3), so m_LabelPrice
                    // needs at least as many entries as m_PriceRoot and m_DicPrice needs all those
                    // keys.
                    m_LabelPrice[i].text = m_CartData.m_DicPrice[(MallCurrencyType) (byte) (i + 1)].ToString();
                }
                m_InputBuyCount.value = m_CartData.m_BuyCount.ToString();
                m_CheckBoxSelected.Set(m_CartData.m_IsSelected, false);
            }
        }

        /// <summary>
        /// Counts at or above the cap are pinned to the cap instead of growing; the window refresh
        /// then rewrites this row's input text through ShowLabelPrice.
        /// </summary>
        void OnClickBtnAdd(GameObject go)
        {
            if (m_CartData.m_BuyCount >= m_MaxBuyCount)
            {
                m_CartData.m_BuyCount = m_MaxBuyCount;
            }else
            {
                m_CartData.m_BuyCount++;
            }
            m_CartWnd.RefreshCartGoodsPrice();
        }

        void OnInputSubmit()
        {
            // A parse failure, an empty entry or zero resets the count to 1; a value above the limit
            // is clamped but the input text is not rewritten.
            ushort bCount = 1;
            // "0" parses but fails the > 0 test, and "abc", "-3" or "" fail the parse; all three
            // land in the else branch. "12000" parses and is lowered to 9999.
            if (ushort.TryParse(m_InputBuyCount.value, out bCount) && bCount > 0)
            {
                if (bCount > m_MaxBuyCount)
                {
                    bCount = m_MaxBuyCount;
                }
            }
            else
            {
                bCount = 1;
                m_InputBuyCount.value = "1";
            }
            m_CartData.m_BuyCount = bCount;
            // The refresh calls ShowLabelPrice on each active row, which writes m_BuyCount back
            // into the input.
            m_CartWnd.RefreshCartGoodsPrice();
        }

        void OnClickBtnSub(GameObject go)
        {
            // The count never drops below 1 here, and no refresh is done when nothing changed.
            if (m_CartData.m_BuyCount == 1)
            {
                return;
            }
            m_CartData.m_BuyCount--;
            m_CartWnd.RefreshCartGoodsPrice();
        }

        void OnClickBtnDel(GameObject go)
        {
            // The window removes this goods from its list, recomputes totals and repositions the
            // cells, which rebinds or hides this row.
            m_CartWnd.RemoveOneGoodsInCart(m_CartData);
        }

        /// <summary>
        /// Only the box that became checked matters; its position in the array gives the new price
        /// type, and the loop stops at the first match.
        /// </summary>
        void OnCheckBoxTimelinessChange(UICheckBox checkBox)
        {
            if (checkBox.value)
            {
                for (int i = 0, max = m_CheckBoxTimeliness.Length; i < max; i++)
                {
                    if (checkBox.Equals (m_CheckBoxTimeliness[i]))
                    {
                        m_CartData.m_PriceType = (ePriceType) i;
                        m_CartWnd.RefreshCartGoodsPrice();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// After storing the selection, a deselect clears the window's check-all box, and a select
        /// sets it only when every visible row is checked.
        /// </summary>
        void OnCheckBoxSelectedChange(UICheckBox checkBox)
        {
            m_CartData.m_IsSelected = m_CheckBoxSelected.value;
            m_CartWnd.RefreshCartGoodsPrice();
            m_CartWnd.SetCheckAllBox(m_CartData.m_IsSelected);
        }
    }
}
