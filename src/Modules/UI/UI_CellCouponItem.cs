/*
 * Shows one coupon entry in the blind-box purchase window's coupon list and lets the player pick
 * it. Show binds the cell to the owning UI_BlindBoxBuyWnd and a coupon config. With a config, it
 * fills the currency icon, amount, threshold and validity dates through SetCurrencyType and
 * SetLabel. With null, it hides those widgets and shows the empty-state root. A click writes the
 * chosen coupon ID, or 0 for the empty entry, back to the window, refreshes it and closes the
 * coupon panel. Hide clears both references, so a hidden cell does nothing on click until Show
 * binds it again.
 */
#region

using System;
using ClientData;
using UnityEngine;

#endregion

namespace Modules.UI
{
    /// <summary>
    /// 优惠券
    /// </summary>
    public class UI_CellCouponItem : MonoBehaviour
    {
        #region 字段

        private MallCurrencyType m_CurrencyType = MallCurrencyType.MallCurrencyType_Gem;

        /// <summary>
        /// Backing field for cachedGameObject, filled on first access.
        /// </summary>
        private GameObject m_Obj;

        /// <summary>
        /// 当前优惠券配置
        /// </summary>
        private Item_t_blindbox_coupon m_CouponConfig;

        /// <summary>
        /// 绑定的购买窗口
        /// </summary>
        private UI_BlindBoxBuyWnd m_BuyWnd;

        #endregion

        #region SerializeField

        [SerializeField]
        private UISprite m_SpriteCurrencyType;

        /// <summary>
        /// 优惠券的数量 满100减5前面的5
        /// </summary>
        [SerializeField]
        private UILabel m_LabelCouponCount;

        /// <summary>
        /// 优惠券的描述 满100减5后面的满100减5
        /// </summary>
        [SerializeField]
        private UILabel m_LabelContent;

        /// <summary>
        /// 优惠券的时间 类型-时间
        /// </summary>
        [SerializeField]
        private UILabel m_LabelTime;

        /// <summary>
        /// 未选中优惠券的时候的提示文本
        /// </summary>
        [SerializeField]
        private GameObject m_NoneRoot;

        #endregion

        #region 接口

        /// <summary>
        /// Returns the component's GameObject and caches it after the first call, so later calls
        /// skip the gameObject property.
        /// </summary>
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
        /// 必须的
        /// </summary>
        public void Start()
        {
            // Assigning onClick replaces any handler already set on this object's listener, so
            // ClickSelf becomes the only click handler here.
            UIEventListener.Get(cachedGameObject).onClick = ClickSelf;
        }

        /// <summary>
        /// 点选择后 选中当前优惠券 关闭UI 刷新CurrSelsetCouponID
        /// </summary>
        /// <param name="go"></param>
        public void ClickSelf(GameObject go)
        {
            // Both branches need a bound window; after Hide clears m_BuyWnd, clicks on this cell
            // change nothing.
            if (m_BuyWnd != null && m_CouponConfig != null)
            {
                m_BuyWnd.CurrSelectCouponID = m_CouponConfig.f_CouponID;
                m_BuyWnd.RefreshUI();
                m_BuyWnd.GetPanelCoupon.cachedGameObject.SetActive(false);
            }
            else if (m_BuyWnd != null && m_CouponConfig == null)
            {
                // The empty entry clears the window's coupon choice by writing 0 instead of a
                // coupon ID.
                m_BuyWnd.CurrSelectCouponID = 0;
                m_BuyWnd.RefreshUI();
                m_BuyWnd.GetPanelCoupon.cachedGameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            // With both references null, ClickSelf has no target until the next Show.
            m_CouponConfig = null;
            m_BuyWnd = null;

            gameObject.SetActive(false);
        }

        /// <summary>
        /// 必须要货柜的耳机界面才能使用和调用
        /// </summary>
        /// <param name="m_Config"></param>
        /// <param name="m_wnd"></param>
        public void Show(Item_t_blindbox_coupon m_Config, UI_BlindBoxBuyWnd m_wnd)
        {
            // The window is bound before the null checks, so both the coupon entry and the empty
            // entry have a target for ClickSelf.
            m_BuyWnd = m_wnd;

            //1. 有可以用的优惠券
            if (m_Config != null)
            {
                m_CouponConfig = m_Config;
                SetCurrencyType(m_Config);
                SetLabel(m_Config);
                m_NoneRoot.SetActive(false);
            }

            //2. 没有可以用的优惠券
            if (m_Config == null)
            {
                // Hides every coupon widget that an earlier Show with a config may have left
                // active, because the same cell can be reused.
                m_SpriteCurrencyType.cachedGameObject.SetActive(false);
                m_LabelCouponCount.cachedGameObject.SetActive(false);
                m_LabelContent.cachedGameObject.SetActive(false);
                m_LabelTime.cachedGameObject.SetActive(false);
                m_NoneRoot.SetActive(true);
            }

            cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// 设置货币类型
        /// </summary>
        /// <param name="config">优惠券配置表</param>
        public void SetCurrencyType(Item_t_blindbox_coupon config)
        {
            // f_Currency is compared with the MallCurrencyType values cast to int. A value that
            // matches none of them keeps the sprite name from the previous use, yet the icon is
            // still switched on below.
            if (config.f_Currency == (int)MallCurrencyType.MallCurrencyType_Gem)
            {
                m_SpriteCurrencyType.spriteName = "new/gem";
            }
            else if (config.f_Currency == (int)MallCurrencyType.MallCurrencyType_Pt)
            {
                m_SpriteCurrencyType.spriteName = "new/pt";
            }
            else if (config.f_Currency == (int)MallCurrencyType.MallCurrencyType_Gold)
            {
                m_SpriteCurrencyType.spriteName = "new/gold";
            }

            m_SpriteCurrencyType.cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// 设置优惠券减少额度 满100减5
        /// </summary>
        public void SetLabel(Item_t_blindbox_coupon config)
        {
            m_LabelCouponCount.text = config.f_ReductionAmount.ToString();
            // The amount taken off goes to the count label and the spending threshold fills {0}
            // here. For a coupon that takes 5 off at 100, the count label shows 5 and this label
            // receives 100.
            m_LabelContent.text = string.Format(Localization.Get("满{0}可用"), config.f_SatisfyAmount);
            // The TryParse result is ignored. If a date string does not parse, the out value is
            // DateTime.MinValue, so that side of the range prints as 0001-01-01.
            DateTime.TryParse(config.f_BeginDate, out var beginTime);
            var beginTimeToStr = beginTime.ToString("yyyy-MM-dd");
            DateTime.TryParse(config.f_EndDate, out var endTime);
            var endTimeToStr = endTime.ToString("yyyy-MM-dd");
            // Both ends use the yyyy-MM-dd format and are joined by a double dash.
            m_LabelTime.text = string.Format("{0}--{1}", beginTimeToStr, endTimeToStr);

            m_LabelCouponCount.cachedGameObject.SetActive(true);
            m_LabelContent.cachedGameObject.SetActive(true);
            m_LabelTime.cachedGameObject.SetActive(true);
        }

        #endregion
    }
}
