/*
 * Shows the string passed as ExData in a single label, with a close button.
 */
using UnityEngine;
using Common;
using Dance;

namespace Modules.UI
{
    public class UI_ProbabilityTips : UIWndBase
    {

        #region UI Members

        [SerializeField] private GameObject m_btnClose;

        [SerializeField] private UILabel m_label;
        #endregion

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_probability_tips;
        }

        protected override void Awake()
        {
            base.Awake();

            // Wired in Awake instead of InitWndOnAwake.
            UIEventListener.Get(m_btnClose).onClick = this.OnClickClose;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // wndData must be non-null. A non-string ExData gives null through the `as` cast.
            m_label.text = wndData.ExData as string;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        private void OnClickClose(GameObject go)
        {
            Close();
        }
    }
}
