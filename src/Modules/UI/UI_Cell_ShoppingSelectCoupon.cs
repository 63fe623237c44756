/*
 * One coupon entry in the coupon selection window. ShowUI looks up the coupon config by item ID
 * and builds the name from the threshold and deduction. It shows the count and any expiry, then
 * decides whether the coupon is usable by comparing the window's needed cost in the coupon's
 * currency with the threshold. Icon and quality background load after that, and the coupon is
 * selected automatically when it matches the mall's stored coupon ID. A click asks the window to
 * select this entry, and the window toggles the checkbox through SelectCoupon and UnSelectCoupon.
 */
using Common;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_ShoppingSelectCoupon : MonoBehaviour
    {
        [SerializeField]
        private UITexture m_TxIcon;
        [SerializeField]
        private UITextureEx TxIconBg;
        [SerializeField]
        private UICheckBox m_CheckBoxSelected;          
        [SerializeField]
        private UISprite m_SelectBtn;
        [SerializeField]
        private UILabel m_LabelName;
        [SerializeField]
        private UILabel m_LabelDesc;
        [SerializeField]
        private UILabel m_LabelNum;

        private GameObject m_Obj;

        public GameObject cachedGameObject { get { if (m_Obj == null) { m_Obj = gameObject; } return m_Obj; } }

        private MainImageAssetItem m_IconElem;
        
        private UI_ShoppingSelectCoupon m_CartWnd;
        private ClientItemData m_CartData;
        private Item_t_activity_coupon m_currentCoupon;

        /// <summary>
        /// Set in ShowUI; OnClickSelect ignores clicks while it is false, and the button sprite
        /// follows it.
        /// </summary>
        private bool m_canUse;
        #region 注册事件
        private void Awake()
        {
            UIEventListener.Get(m_SelectBtn.gameObject).onClick = OnClickSelect;
        }
        #endregion

        /// <summary>
        /// 显示UI
        /// </summary>
        public void ShowUI(ClientItemData itemData, int index, UI_ShoppingSelectCoupon window)
        {
            m_CartWnd = window;
            m_CartData = itemData;

            // Config is keyed by the coupon item's ID.
            m_currentCoupon = Config_t_activity_coupon.Singleton.GetConfig(m_CartData.ItemID);

            // A threshold of 0 or less uses the no-threshold text, which takes only the deduction
            // amount.
            if (m_currentCoupon.f_ThresholdNum <= 0)
            {
                m_LabelName.text = string.Format(Localization.Get("无门槛减{0}红包"), m_currentCoupon.f_DeductionNum);
            }
            else
            {
                m_LabelName.text = string.Format(Localization.Get("满{0}减{1}红包"), m_currentCoupon.f_ThresholdNum, m_currentCoupon.f_DeductionNum);
            }
            m_LabelNum.text = m_CartData.Count.ToString();

            // Coupons without a time limit show no expiry text.
            if (m_currentCoupon.f_IsLimitTime == 0)
            {
                m_LabelDesc.text = "";
            }
            else
            {
                bool isNull = false;
                string leftTime = BagWndData_Def.GetStringOfLeftTime(itemData.MatureTimestamp, ref isNull);
                m_LabelDesc.text = string.Format(Localization.Get("有限期至:{0}"), leftTime);
            }
            // The coupon's deduction ID is used as the currency key into the window's needed-cost
            // table.
            MallCurrencyType dType = (MallCurrencyType)(byte)m_currentCoupon.f_DeductionID;
            uint itemCost = 0;
            // A currency missing from the table leaves itemCost at 0, so the coupon is unusable.
            m_CartWnd.m_needCost.TryGetValue(dType, out itemCost);
            if (itemCost > 0)
            {
                if (m_currentCoupon.f_ThresholdNum == 0)
                {
                    m_canUse = true;
                }
                else
                {
                    // Example: threshold 100 with a needed cost of 120 is usable, while a needed
                    // cost of 80 is not.
                    m_canUse = itemCost >= m_currentCoupon.f_ThresholdNum ? true : false;
                }
            }
            else
            {
                m_canUse = false;
            }
            // The button sprite marks usable and unusable coupons differently.
            m_SelectBtn.spriteName = m_canUse ? "coupon_line" : "coupon_unusebg";

            m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.
                Singleton.GetItemIconName(itemData.ConfigData));
            m_IconElem.Load(() => {
                m_TxIcon.mainTexture = m_IconElem.TexObject;
            });

            string spriteStr = "item_bg_new_0";
            if (itemData.ConfigData.f_LabelType > 1)
            {
                spriteStr = string.Format("item_bg_new_{0}", itemData.ConfigData.f_LabelType);
            }
            TxIconBg.SetMainTexture("CommonTex/", spriteStr, true, false, false);

            //自动选中
            uint useCouponId = CSingleton<ClientMall>.Singleton.SelectCouponId;
            // Auto-selection goes through OnClickSelect, so a matching coupon is still not
            // selected when it is unusable.
            if (useCouponId == m_currentCoupon.f_ItemID)
            {
                OnClickSelect(null);
            }
        }

        #region 界面按钮事件
        /// <summary>
        /// 选中可使用的优惠卷
        /// </summary>
        /// <param name="go"></param>
        private void OnClickSelect(GameObject go)
        {
            if (m_canUse)
            {
                m_CartWnd.SelectCoupon(this);
            }
        }

        public void SelectCoupon()
        {
            m_CheckBoxSelected.value = true;
        }

        public void UnSelectCoupon()
        {
            m_CheckBoxSelected.value = false;
        }
        #endregion

        /// <summary>
        /// Returns the item data bound by the last ShowUI, or null after OnDestroy.
        /// </summary>
        public ClientItemData GetDiscountData()
        {
            return m_CartData;
        }

        public Item_t_activity_coupon GetDiscountCouponConfig()
        {
            return m_currentCoupon;
        }
        /// <summary>
        /// 用来关闭UI
        /// </summary>
        public void HideUI()
        {
            // Only deactivates; the bound item, config and icon are kept.
            cachedGameObject.SetActive(false);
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
            // Releases the icon asset only if one was loaded, and clears the texture with it.
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }

            m_CartData = null;
            m_CartWnd = null;
        }
    }
}
