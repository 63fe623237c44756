/*
 * One shopping-cart line bound to a ShoppingCart_Goods entry and the cart window. ShowUI loads the
 * icon and quality background, sets up one timeliness checkbox per price type the goods offer,
 * shows the price roots that fit the currency, and fills the labels through ShowLabelPrice. The
 * buttons, input field and checkboxes write buy count, price type or the selected flag straight
 * into the bound entry, then ask the window to RefreshCartGoodsPrice. The handlers are attached in
 * Start.
 */
using Common;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_ShoppingCartGoods : MonoBehaviour
    {
        [SerializeField]
        private UITexture m_TxIcon;
        [SerializeField]
        private UITextureEx TxIconBg;
        [SerializeField]
        private UICheckBox m_CheckBoxSelected;          
        /// <summary>
        /// Indexed by price type: checkbox i stands for (ePriceType)i, both when set up and when a
        /// change is read back.
        /// </summary>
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
        /// <summary>
        /// Entry i holds the price in currency (MallCurrencyType)(i + 1). ShowLabelPrice loops over
        /// m_PriceRoot's length, so the two arrays must be the same length.
        /// </summary>
        [SerializeField]
        private UILabel[] m_LabelPrice;
        [SerializeField]
        private GameObject[] m_PriceRoot;

        [SerializeField]
        private UIGrid currencyGrid;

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
        /// Reads the checkbox directly, not the bound entry's m_IsSelected.
        /// </summary>
        public bool IsCheck
        {
            get { return m_CheckBoxSelected.value; }
        }

        private MainImageAssetItem m_IconElem;
        
        /// <summary>
        /// 单个购物车物品数据
        /// </summary>
        private ShoppingCart_Goods m_CartData;
        /// <summary>
        /// 购物车界面
        /// </summary>
        private UI_ShoppingCartWnd m_CartWnd;

        /// <summary>
        /// Upper limit for the buy count, used by the add button and the input field.
        /// </summary>
        private ushort m_MaxBuyCount = 9999;

        #region 注册事件

        /// <summary>
        /// Attached in Start, so a checkbox can fire before ShowUI has bound data;
        /// OnCheckBoxSelectedChange guards against that.
        /// </summary>
        private void Start()
        {
            UIEventListener.Get(m_BtnAdd).onClick = OnClickBtnAdd;
            UIEventListener.Get(m_BtnSub).onClick = OnClickBtnSub;
            UIEventListener.Get(m_BtnDel).onClick = OnClickBtnDel;

            EventDelegate.Add(m_InputBuyCount.onSubmit, OnInputSubmit);

            for (int i = 0, count = m_CheckBoxTimeliness.Length; i < count; i++)
            {
                m_CheckBoxTimeliness[i].onChange = OnCheckBoxTimelinessChange;
            }

            m_CheckBoxSelected.onChange = OnCheckBoxSelectedChange;
        }

        #endregion

        /// <summary>
        /// 显示UI
        /// </summary>
        public void ShowUI(ShoppingCart_Goods goods, int index, UI_ShoppingCartWnd cartWnd)
        {
            // Activation comes first so that ShowLabelPrice, called at the end, does not return
            // early.
            cachedGameObject.SetActive(true);
            // Destroys the previous icon asset and unbinds before the new entry is stored.
            CleanData();
            
            m_CartWnd = cartWnd;
            m_CartData = goods;

            m_LabelName.text = m_CartData.m_Goods.ItemData.ConfigData.f_Name;

            m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.
                Singleton.GetItemIconName(m_CartData.m_Goods.ItemData.ConfigData));
            m_IconElem.Load(() => {
                m_TxIcon.mainTexture = m_IconElem.TexObject;
            });

            string spriteStr = "item_bg_new_0";
            if (m_CartData.m_Goods.ItemData.ConfigData.f_LabelType > 1)
            {
                spriteStr = string.Format("item_bg_new_{0}", m_CartData.m_Goods.ItemData.ConfigData.f_LabelType);
            }
            TxIconBg.SetMainTexture("CommonTex/", spriteStr, true, false, false);

            m_StylishRoot.SetActive(false);

            m_CheckBoxSelected.Set(m_CartData.m_IsSelected, false);
            m_NotSend.SetActive(!goods.m_Goods.CanGiveaway);

            ClientGoodsData currGoods = m_CartData.m_Goods;
            
            // checkbox 是否开放， 按钮设置文字
            for (int i = 0, count = m_CheckBoxTimeliness.Length; i < count; i++)
            {
                // index + 1 gives each row its own nonzero radio group; for example, row 0 uses
                // group 1 and row 1 uses group 2.
                m_CheckBoxTimeliness[i].group = index + 1;

                ePriceType type = (ePriceType)i;
                // Price types the goods do not offer hide their checkbox.
                if (currGoods.GetGoodsPrices(type) != null)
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

                // Checks only the box that matches the entry's stored price type; all others are
                // unchecked.
                if (type == goods.m_PriceType)
                {
                    m_CheckBoxTimeliness[i].Set(true, false);
                }
                else
                {
                    m_CheckBoxTimeliness[i].Set(false, false);
                }
            }

            // 各价格设置相关显示
            if (currGoods.CurrencyType == MallCurrencyType.MallCurrencyType_Pt)
            {
                m_PriceRoot[0].SetActive(true);
                m_PriceRoot[1].SetActive(true);
                m_PriceRoot[2].SetActive(false);
            }
            else if (currGoods.CurrencyType == MallCurrencyType.MallCurrencyType_Gem)
            {
                m_PriceRoot[0].SetActive(true);
                m_PriceRoot[1].SetActive(false);
                m_PriceRoot[2].SetActive(false);
            }
            else if (currGoods.CurrencyType == MallCurrencyType.MallCurrencyType_Gold)
            {
                m_PriceRoot[0].SetActive(false);
                m_PriceRoot[1].SetActive(false);
                m_PriceRoot[2].SetActive(true);
            }

            //重新布局
            currencyGrid.Reposition();

            ShowLabelPrice();
            m_InputBuyCount.value = m_CartData.m_BuyCount.ToString();
        }
        
        /// <summary>
        /// 用来关闭UI
        /// </summary>
        public void HideUI()
        {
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
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }

            m_CartData = null;
            m_CartWnd = null;
        }

        #region 里面按钮事件

        public void ShowLabelPrice()
        {
            // Returns for hidden or unbound rows. Otherwise label i gets the entry's price in
            // currency i + 1; for example, label 0 reads m_DicPrice[(MallCurrencyType)1].
            if (!cachedGameObject.activeSelf || m_CartData == null)
            {
                return;
            }

            for (int i = 0, count = m_PriceRoot.Length; i < count; i++)
            {
                MallCurrencyType type = (MallCurrencyType)(byte)(i + 1);
                m_LabelPrice[i].text = m_CartData.m_DicPrice[type].ToString();
            }

            // Buy count and selection are re-synced from the entry too, so the row reflects
            // changes the window made.
            m_InputBuyCount.value = m_CartData.m_BuyCount.ToString();

            m_CheckBoxSelected.Set(m_CartData.m_IsSelected, false);
        }

        /// <summary>
        /// 增加购买数量  
        /// </summary>
        private void OnClickBtnAdd(GameObject go)
        {
            // At or above 9999 the count is held at 9999; below that it grows by one.
            if (m_CartData.m_BuyCount >= m_MaxBuyCount)
            {
                m_CartData.m_BuyCount = m_MaxBuyCount;
            }
            else
            {
                m_CartData.m_BuyCount++;
            }

            m_CartWnd.RefreshCartGoodsPrice();
        }

        /// <summary>
        /// 输入框输入回调
        /// </summary>
        private void OnInputSubmit()
        {
            ushort temp = 1;
            bool result = false;
            // Non-numeric, negative, or out-of-ushort-range input makes TryParse fail, which
            // resets the count to 1. Values above 9999 are clamped to 9999, and 0 is raised to 1.
            result = ushort.TryParse(m_InputBuyCount.value, out temp);
            if (result)
            {
                if (temp > m_MaxBuyCount)
                {
                    temp = m_MaxBuyCount;
                }
                else if (temp < 1)
                {
                    temp = 1;
                }
            }
            else
            {
                temp = 1;
                // Only a failed parse rewrites the input text; clamped values are stored in the
                // entry but not written back here.
                m_InputBuyCount.value = "1";  
            }

            m_CartData.m_BuyCount = temp;
            m_CartWnd.RefreshCartGoodsPrice();
        }

        /// <summary>
        /// 减少购买数量
        /// </summary>
        private void OnClickBtnSub(GameObject go)
        {
            // The count never drops below 1 by this button.
            if (m_CartData.m_BuyCount == 1)
            {
                return;
            }
            m_CartData.m_BuyCount--;

            m_CartWnd.RefreshCartGoodsPrice();
        }

        /// <summary>
        /// 删除
        /// </summary>
        private void OnClickBtnDel(GameObject go)
        {
            // The window removes the entry; this row does not hide itself here.
            m_CartWnd.RemoveOneGoodsInCart(m_CartData);
        }

        private void OnCheckBoxTimelinessChange(UICheckBox checkBox)
        {
            // Only a box becoming checked counts; the matching uncheck of the previous box in the
            // group is ignored.
            if (checkBox.value)
            {
                for (int i = 0, count = m_CheckBoxTimeliness.Length; i < count; i++)
                {
                    if (checkBox.Equals(m_CheckBoxTimeliness[i]))
                    {
                        // The checkbox's position in the array gives the new price type.
                        m_CartData.m_PriceType = (ePriceType)i;

                        m_CartWnd.RefreshCartGoodsPrice();
                        return;
                    }
                }
            }
        }

        private void OnCheckBoxSelectedChange(UICheckBox checkBox)
        {
            if (m_CartData == null) return; // a pooled row's box at its Start, before ShowUI
            //可能会设置数据，导致走回调出问题，所以进行一下赋值
            m_CartData.m_IsSelected = m_CheckBoxSelected.value;

            // Totals are refreshed before the check-all box is updated from this row's new state.
            m_CartWnd.RefreshCartGoodsPrice();
            m_CartWnd.SetCheckAllBox(m_CartData.m_IsSelected);
        }

        #endregion

    }
}
