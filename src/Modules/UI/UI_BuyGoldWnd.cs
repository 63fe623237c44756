using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// The "not enough currency" purchase window (ui_buy_gold, inside ui_world). It is opened with
    /// the currency the player ran short of (ExData); the close button shuts it, the buy button
    /// leads to the recharge (VIP) window.
    /// </summary>
    public class UI_BuyGoldWnd : UIWndBase
    {
        public enum CurrencyType
        {
            Gold = 0,
            Apt = 1,
            BattleApt = 2,
            Courtyard = 3,
        }

        [SerializeField]
        private GameObject m_BtnClose;
        [SerializeField]
        private GameObject m_BtnBuy;

        private CurrencyType m_CurrencyType = CurrencyType.Gold;

        public CurrencyType Currency
        {
            get { return m_CurrencyType; }
        }

        public static void Create(CurrencyType type)
        {
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_buy_gold, UIFlag.none, false, type);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_buy_gold;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData != null && wndData.ExData is CurrencyType)
            {
                m_CurrencyType = (CurrencyType)wndData.ExData;
            }
            if (m_BtnClose != null)
            {
                UIEventListener.Get(m_BtnClose).onClick = go => UIManager.HideUIWnd(m_UIID);
            }
            if (m_BtnBuy != null)
            {
                UIEventListener.Get(m_BtnBuy).onClick = go =>
                {
                    UIManager.HideUIWnd(m_UIID);
                    UIManager.ShowUISync(UIFlag.ui_vip, m_UIID, null);
                };
            }
        }
    }
}
