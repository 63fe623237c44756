using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// Popup window with an OK button, a cancel button and a top close button; each is optional.
    /// OK, cancel and top close all close the popup unless a subclass overrides them.
    /// </summary>
    public class UI_PopupWnd : UIWndBase
    {
        [SerializeField]
        protected GameObject btnOk;
        [SerializeField]
        protected GameObject btnCancel;
        [SerializeField]
        protected GameObject btnTopClose;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            if (btnOk != null)
                UIEventListener.Get(btnOk).onClick = OnClickBtnOk;
            if (btnCancel != null)
                UIEventListener.Get(btnCancel).onClick = OnClickCannel;
            if (btnTopClose != null)
                UIEventListener.Get(btnTopClose).onClick = OnClickBtnTopClose;
        }

        protected virtual void OnClickBtnOk(GameObject go)
        {
            CloseWnd();
        }

        protected virtual void OnClickCannel(GameObject go)
        {
            CloseWnd();
        }

        protected virtual void OnClickBtnTopClose(GameObject go)
        {
            CloseWnd();
        }

        protected virtual void CloseWnd()
        {
            Close();
        }
    }
}
