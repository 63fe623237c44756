/*
 * Logout confirmation window over the personal-info window. Awake sets the confirm toggle to start
 * unchecked. The logout button does nothing unless toggleO1 is checked. When it is checked, the
 * button either asks the SDK manager to delete the account when GameDefine.ISOpenDelAccount is
 * set, or shows an OK-only message. Cancel and close both just close the window; the logout path
 * leaves it open.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI
{
    public class UI_LogoutWnd : UIWndBase
    {
        [SerializeField] private GameObject m_cancel;
        [SerializeField] private GameObject m_logout;
        [SerializeField] private UITextureEx m_bg;
        [SerializeField] private GameObject BtnClose;
        [SerializeField] private UIToggle toggleO1;

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_acount_logout, UIFlag.none);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_acount_logout;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_bg.SetMainTexture("CommonTex/", "panel_bg_new");
            UIEventListener.Get(BtnClose).onClick = OnCloseClick;
            UIEventListener.Get(m_logout).onClick = OnCloseLogout;
            UIEventListener.Get(m_cancel).onClick = OnCloseCancel;
        }
        protected override void Awake()
        {
            base.Awake();
            // Clearing startsActive makes every new instance start with the confirm box unchecked,
            // so logout needs an explicit tick.
            toggleO1.startsActive = false;
        }

        void OnCloseCancel(GameObject go)
        {
            Close();
        }

        void OnCloseLogout(GameObject go)
        {
            if (toggleO1.value)
            {
                if (GameDefine.ISOpenDelAccount)
                {                
                    DraritoSDKManager.Singleton.DeleteSDKAccount();
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("账号注销异常，请联系管理员"));
                }
            }

        }
        void OnCloseClick(GameObject go)
        {
            Close();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData!=null)
            {
                object exdata = wndData.ExData;
            }
        }
    }
}
