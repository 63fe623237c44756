/*
 * PC registration panel. The register button checks the account and password with UI_LoginWnd_PC's
 * rules, checks that both password fields match, and then asks the SDK to register. A successful
 * registration at once starts an SDK login with the same credentials. On login success the
 * credentials are saved and both panels are hidden; then either the check-login-type window opens
 * (BindType 0) or the login result is serialised to JSON and passed to the SDK's LoginCallback.
 * Failures show the SDK message and reopen the register or login panel.
 */
#region 系统命名空间

using Drarito;
using UnityEngine;

#endregion

namespace Modules.UI
{
    public class UI_RegisterCtrl_PC : MonoBehaviour
    {
        #region Unity回调

        private void Awake()
        {
            // Handlers are wired in Awake, so the button objects must be assigned in the inspector
            // before the component wakes.
            UIEventListener.Get(m_Back).onClick = ClickBtnBack;
            UIEventListener.Get(m_Close).onClick = ClickBtnClose;
            UIEventListener.Get(m_BtnRegister).onClick = ClickBtnBtnRegister;
        }

        #endregion

        #region 事件

        [SerializeField] public GameObject m_Back;

        [SerializeField] public GameObject m_Close;

        /// <summary>
        /// 登录账号
        /// </summary>
        [SerializeField] public UIInput m_Account;

        /// <summary>
        /// 账号密码
        /// </summary>
        [SerializeField] public UIInput m_Password;

        /// <summary>
        /// 账号密码再次输入
        /// </summary>
        [SerializeField] public UIInput m_PasswordAgain;

        /// <summary>
        /// 注册Btn
        /// </summary>
        [SerializeField] public GameObject m_BtnRegister;

        /// <summary>
        /// 登录窗口
        /// </summary>
        [SerializeField] public GameObject m_LoginWnd;

        [SerializeField] public GameObject m_RegisterWnd;

        [SerializeField] public GameObject m_SetTokenWnd;

        [SerializeField] private GameObject m_CheckLoginTypeWnd;

        /// <summary>
        /// Back and Close do the same thing: return to the login panel.
        /// </summary>
        private void ClickBtnBack(GameObject go)
        {
            m_LoginWnd.SetActive(true);
            m_RegisterWnd.SetActive(false);
        }

        private void ClickBtnClose(GameObject go)
        {
            m_LoginWnd.SetActive(true);
            m_RegisterWnd.SetActive(false);
        }

        private void ClickBtnBtnRegister(GameObject go)
        {
            // If either check fails, the method ends and no request is sent.
            if (UI_LoginWnd_PC.CheckAccount(m_Account.value) && UI_LoginWnd_PC.CheckPassword(m_Password.value))
            {
                string password = m_Password.value;
                string passwordAgain = m_PasswordAgain.value;
                // Case-sensitive comparison; any difference stops the flow before the SDK is
                // contacted.
                if (string.Compare(password, passwordAgain, false) != 0)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("两次密码输入不一致"));
                    return;
                }

                // Success goes on to an automatic login, and failure goes to RegistGenericReturn.
                DraritoSdkMsg.CreateInstance().Registration(m_Account.value, m_Password.value,
                    Regist_LoginCallback, RegistGenericReturn);

                return;
            }
        }

        private void Regist_LoginCallback(Drarito.Sdk.LoginBack loginBack)
        {
            // The login reads the input fields again, so they must still hold the registered
            // values when this callback runs.
            DraritoSdkMsg.CreateInstance().Login(m_Account.value, m_Password.value, RegistCallBack, loginGenericReturn);
        }

        public void loginGenericReturn(Drarito.Sdk.GenericReturn genericReturn)
        {
            // The SDK message is shown and the login panel is reopened; the register panel is left
            // as it was.
            UIMessageMgr.ShowMessageTips(genericReturn.Message);
            m_LoginWnd.SetActive(true);
        }

        private void RegistCallBack(Drarito.Sdk.LoginBack loginBack)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("注册成功"));

            // Built before the panels close, but only the BindType branch other than 0 below uses
            // it.
            ClientData.DraritoSDKLoginRes draritoSDKLoginRes = new ClientData.DraritoSDKLoginRes()
            {
                cuid = loginBack.UId,
                cuname = loginBack.UserName,
                channelid = "20", //"20受保护"
                token = loginBack.Token,
                idfa = "" //"用户邮箱"
            };
            m_RegisterWnd.SetActive(false);
            m_LoginWnd.SetActive(false);
            // Account and password are stored only after the follow-up login succeeds.
            JallaRa.Network.Utility.CSingleton<ClientData.ClientLogin>.Singleton.SavePcAccount(m_Account.value,
                m_Password.value);

            DraritoSDKManager.setLoginBack(loginBack);
            // For BindType 0 the login callback is not sent here; the check-login-type window
            // opens instead.
            if (loginBack.BindType == 0)
            {
                //打开开启双servertoken窗口
                m_CheckLoginTypeWnd.SetActive(true);
            }
            else
            {
                string jsonMessage = JsonUtility.ToJson(draritoSDKLoginRes);
                DraritoSDKManager.Singleton.DraritoSDK.LoginCallback(jsonMessage);
            }
        }

        public void RegistGenericReturn(Drarito.Sdk.GenericReturn genericReturn)
        {
            UIMessageMgr.ShowMessageTips(genericReturn.Message);
            // Reopens the register panel so the user can try again.
            m_RegisterWnd.SetActive(true);
        }

        #endregion
    }
}
