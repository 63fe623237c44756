/*
 * Shows subscription details over the VIP window. On show it sets the common panel background and
 * writes fixed texts into the renewal amount and maturity labels; the close button hides the
 * window by its UIID.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_SubscribeDetailsWnd : UI_AutoSortDepthWnd
    {
        [SerializeField]
        private UITextureEx texBg;

        [SerializeField]
        private UILabel m_RenewalAmount;
        [SerializeField]
        private UILabel m_MaturityTime;
        [SerializeField]
        private GameObject m_BtnClose;

        public static void Create()
        {
            // Opens the details window with ui_vip passed as the first flag.
            UIManager.ShowUISync(UIFlag.ui_vip, UIFlag.ui_subscribe_details);
        }

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_subscribe_details; }
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            texBg.SetMainTexture("CommonTex/", "panel_bg_new");
            RefreshWndInfo();
        }

        private void RefreshWndInfo()
        {
            // Both labels get fixed text rather than player data.
            m_RenewalAmount.text = "18元";
            m_MaturityTime.text = "2020-10-10";
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        private void OnClickBtnClose(GameObject go)
        {
            // Hides only this window and leaves the window beneath it as it is.
            UIManager.HideUIWnd(UIID);
        }
    }
}
