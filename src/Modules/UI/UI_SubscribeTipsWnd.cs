/*
 * Asks for confirmation before a subscription is paid. Create passes a card row as window data,
 * which OnShowWnd keeps, then sets the background, shows the price from the matching recharge row
 * and writes the localized tip text from the row. The subscribe button charges that row's recharge
 * ID through ClientVIP, and the close button closes the window.
 */
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_SubscribeTipsWnd : UI_AutoSortDepthWnd
    {
        [SerializeField]
        private UITextureEx texBg;

        [SerializeField]
        private UILabel m_TipsContent;

        [SerializeField]
        private GameObject m_BtnSubscribe;
        [SerializeField]
        private GameObject m_BtnClose;
        [SerializeField] private UILabel lblCost;
        private Item_t_activity_card_reward m_CardConfig;

        public static void Create(Item_t_activity_card_reward cardConfig)
        {
            // The card row travels as ExData, and OnShowWnd casts it back.
            UIManager.ShowUISync(UIFlag.ui_vip, UIFlag.ui_subscribe_tips, UIFlag.none, false, cardConfig);
        }

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_subscribe_tips; }
        }
        

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnSubscribe).onClick = OnClickSubscribe;
            UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Must run before the price and tip lines, since both read m_CardConfig.
            m_CardConfig = wndData.ExData as Item_t_activity_card_reward;
            texBg.SetMainTexture("CommonTex/", "panel_bg_new");
            lblCost.text = Config_t_Recharge.Singleton.GetConfig(m_CardConfig.f_RechargeID).f_ShowPrice;
            RefreshWndInfo();
        }

        private void RefreshWndInfo()
        {
            string tipContent = m_CardConfig.f_ToAndroidSubscribers;
            // f_ToAndroidSubscribers holds a localization key, not display text.
            m_TipsContent.text = Localization.Get(tipContent);
            
            
        }


        private void OnClickSubscribe(GameObject go)
        {
            // Charges the same recharge ID whose price is shown in lblCost.
            CSingleton<ClientVIP>.Singleton.Charge(m_CardConfig.f_RechargeID);
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }
        private void OnClickBtnClose(GameObject go)
        {
            Close();
        }
    }
}
