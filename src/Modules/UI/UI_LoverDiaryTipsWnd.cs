/*
 * Popup shown over the lover diary window that reports its outcome when it hides. The
 * OnCoupleDiaryTipsRes message carries whether OK was clicked, and ticking the checkbox before OK
 * records a client setting through SetOpenLoverDiaryTipsState.
 */
using UnityEngine;
using Common.Messenger;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_LoverDiaryTipsWnd : UI_PopupWnd
    {
        [SerializeField] private UICheckBox checkBox;

        private bool isClickOk = false;
        public static void CreateWnd()
        {
            UIManager.ShowUISync(UIFlag.ui_lover_diary, UIFlag.ui_lover_diary_tips, UIFlag.none, false, null, UIFlag.none);
        }
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_lover_diary_tips;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Reset so that each showing starts unticked.
            checkBox.value = false;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Listeners get the current isClickOk on any hide, not only after OK.
            Messenger<bool>.Broadcast("OnCoupleDiaryTipsRes", isClickOk);
        }

        protected override void OnClickBtnOk(GameObject go)
        {
            if (checkBox.value)
            {
                CSingleton<ClientSetting>.Singleton.SetOpenLoverDiaryTipsState();
            }
            // Set before the base OK handling, which may hide the window and so trigger the
            // broadcast.
            isClickOk = true;
            base.OnClickBtnOk(go);
        }
    }
}
