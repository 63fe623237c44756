/*
 * Asks for a room password before a locked room is entered. CreateUI stores the caller's callback
 * in a static field and opens the window. On OK, the typed value is checked and either rejected
 * with a tip or handed to that callback, after which the window closes.
 */
using System;
using UnityEngine;

namespace Modules.UI
{
    public sealed class UI_Trace_RoomPwd : UI_PopupWnd
    {
        [SerializeField]
        UIInput m_InputPwd;

        /// <summary>
        /// Static, so the latest CreateUI call wins and the callback stays set after the window
        /// closes.
        /// </summary>
        public static Action<string> CallbackEnterPwd;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_trace_roompwd;
        }

        public static void CreateUI(Action<string> enterPwd)
        {
            CallbackEnterPwd = enterPwd;
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_trace_roompwd);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        protected override void OnClickBtnOk(GameObject go)
        {
            //进入房间
            //密码验证 限制输入
            if (!Common.CommonFunc.HasChinese(m_InputPwd.value))
            {
                if (string.IsNullOrEmpty(m_InputPwd.value))
                {
                    UIMessageMgr.ShowMessageTips(JallaRa.EEnterRoomRes.EEnterRoomRes_IncorrectPassword.ToString());
                    return;
                }
                //房间锁
                var pwd = m_InputPwd.value;
                // The field is cleared before the callback runs, so the next prompt opens empty;
                // pwd keeps the typed value.
                m_InputPwd.value = "";
                if (CallbackEnterPwd != null)
                {
                    CallbackEnterPwd(pwd);
                }
                CloseWnd();
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("Login_ChinesePwd"));
            }
        }
    }
}
