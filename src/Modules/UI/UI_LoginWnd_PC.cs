/*
 * Drives the PC login window through the UIWndBase lifecycle: SetWndFlag gives its id,
 * InitWndOnAwake wires the buttons, and OnShowWnd fills in the last saved account. On show it logs
 * in automatically with that account, unless an account switch is flagged; then it only prefills
 * the inputs and clears the flag. Every successful login, manual or automatic, lands in
 * PcLoginBack, which stores the result, saves the credentials and hands a JSON login result to the
 * SDK. Register, forgot-password and guest-bind swap the login panel for sibling panels. The
 * static CheckAccount and CheckPassword are also used by the bind form.
 */
using ClientData;

namespace Modules.UI
{
    using Common;
    using Localization = global::Localization;
    using static Drarito.Sdk;
    using UnityEngine;
    using JallaRa.Network.Utility;

    public sealed class UI_LoginWnd_PC : UIWndBase
    {
        public GameObject m_CountList;//账户列表节点

        [SerializeField]
        public UIInput account = null;
        [SerializeField]
        public UIInput password = null;
        [SerializeField]
        private GameObject m_MissPassWord = null;//忘记密码按钮
        [SerializeField]
        private GameObject m_GuestLogin = null;//游客登录按钮
        [SerializeField]
        private GameObject m_Btn_GoBack = null;//返回按钮
 
        [SerializeField]
        private GameObject m_CheckLoginTypeWnd = null;
        [SerializeField]
        public GameObject m_BtnRegister = null;
        [SerializeField]
        public GameObject m_BtnLogin = null;

        [SerializeField]
        private GameObject m_LoginWnd = null;
        [SerializeField]
        private GameObject m_RegisterWnd = null;
        [SerializeField]
        private static GameObject m_SetTokenWnd = null;
        [SerializeField]
        private GameObject m_BindAccount = null;

        [SerializeField]
        private GameObject m_MissPasswordWnd = null;

        private Language _language = Language.CHT;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_pc_login_wnd;
            
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_LoginWnd.SetActive(true);
            UIEventListener.Get(m_BtnRegister).onClick = ClickBtnRegister;
            UIEventListener.Get(m_BtnLogin).onClick = ClickBtnLogin;
            UIEventListener.Get(m_MissPassWord).onClick = OnClickButtonMissPassWord;
            UIEventListener.Get(m_GuestLogin).onClick = OnClickButtonGuestLogin;
            UIEventListener.Get(m_Btn_GoBack).onClick = OnclickButtonGoBack;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_LoginWnd.SetActive(true);
            Account tempAccount = ClientLogin.Singleton.GetPcSavedAccount();

            // The switch flag is consumed once. A show after an account change prefills but skips
            // auto-login, and clearing the flag makes the next show log in automatically again.
            if (DraritoSDKManager.Singleton.isChangeAccount)
            {
                if (tempAccount != null)
                { 
                    account.value = tempAccount.name;
                    password.value = tempAccount.password;
                }
                DraritoSDKManager.Singleton.isChangeAccount = false;
            }
            else
            {
                if (tempAccount != null)
                {
                    account.value = tempAccount.name;
                    password.value = tempAccount.password;

                    // The auto-login result goes to PcLoginBack. Because the inputs were just
                    // filled, the save there stores the same account again.
                    Drarito.DraritoSdkMsg.CreateInstance().Login(tempAccount.name, tempAccount.password, PcLoginBack, GenericReturnBack);
                }

            }
        }
        void ClickBtnRegister(GameObject go)
        {
            // Records on the shared manager that the register panel is the active PC UI, then
            // swaps the panels.
            DraritoSDKManager.Singleton._pcUesUIType = DraritoSDKManager.UIType.Register;
            m_RegisterWnd.SetActive(true);
            m_LoginWnd.SetActive(false);
            Debug.Log("PcGenericReturn--Register=" + DraritoSDKManager.Singleton._pcUesUIType);

        }

        void ClickBtnLogin(GameObject go)
        {
            // Success goes to PcLoginBack. Failure goes to GenericReturnBack, which shows the
            // message and shows the login panel again.
            Drarito.DraritoSdkMsg.CreateInstance().Login(account.value, password.value, PcLoginBack, GenericReturnBack);
        }

        /// <summary>
        /// The saved credentials are read from the inputs when the callback runs, not from the
        /// request, so they reflect whatever the inputs hold at that moment.
        /// </summary>
        public void PcLoginBack(LoginBack loginBack)
        {
            DraritoSDKLoginRes tempDraritoLoginRes = new DraritoSDKLoginRes
            {
                cuid = loginBack.UId,
                cuname = loginBack.UserName,
                channelid = "20",
                token = loginBack.Token
            };
            m_LoginWnd.SetActive(false);
            DraritoSDKManager.setLoginBack(loginBack);
            ClientLogin.Singleton.SavePcAccount(account.value, password.value);
            UIMessageMgr.ShowMessageTips(Localization.Get("登录成功"));

            tempDraritoLoginRes.idfa = "";

            string loginInfo = JsonUtility.ToJson(tempDraritoLoginRes);
            DraritoSDKManager.Singleton.DraritoSDK.LoginCallback(loginInfo);
        }

        void CheckLoginType(LoginBack loginBack)
        {
            m_CheckLoginTypeWnd.SetActive(true);
        }

 
        //抓账号，忘记密码
        void OnClickButtonMissPassWord(GameObject go)
        {
            m_LoginWnd.SetActive(false);
            m_MissPasswordWnd.SetActive(true);
        }

        void OnClickButtonGuestLogin(GameObject go) {
            // Errors here go to the manager's shared PcGenericReturn rather than to this window's
            // handlers.
            Drarito.DraritoSdkMsg.CreateInstance().GuestLogin(PcGuestBind, DraritoSDKManager.Singleton.PcGenericReturn);
        }
        /// <summary>
        /// Stores the guest result so the bind window's back and close can replay it. Only bind
        /// type 0 opens the bind window; otherwise the login panel stays as it is.
        /// </summary>
        public void PcGuestBind(GuestLoginBack guestLoginBack)
        {
            if (guestLoginBack == null)
            {
                return;
            }
            DraritoSDKManager.setGuestLoginBackInfo(guestLoginBack);
            if (guestLoginBack.BindType == 0)
            {
                m_LoginWnd.SetActive(false);
                m_BindAccount.SetActive(true);
            }
        }

        void OnclickButtonGoBack(GameObject go) {
            // Close comes from UIWndBase.
            Close();
        }
        void ThirdLoginBack(LoginBack loginBack)
        {
        }
        public void GenericReturn(GenericReturn genericReturn)
        {
            UIMessageMgr.ShowMessageTips(genericReturn.Message);
            m_LoginWnd.SetActive(true);
        }

        /// <summary>
        /// Checks in order: empty, shorter than 6 characters, then any Chinese character per
        /// CommonFunc.HasChinese. The first failure picks the tip, which is shown before returning
        /// false. For "abc", Length 3 passes the empty check but fails the length check, so the
        /// too-short tip appears and the result is false. A null string throws on Length.
        /// </summary>
        public static bool CheckAccount(string str)
        {
            string errstr = "";
            if (str.Length > 0)
            {
                if (str.Length >= 6)
                {
                    if(!CommonFunc.HasChinese(str))
                        return true;
                    else
                        errstr = Localization.Get("帐号含有中文字符");
                }
                else
                {
                    errstr = Localization.Get("帐号不能少于6位");
                }
            }
            else
            {
                errstr = Localization.Get("账号不能为空");
            }

            UIMessageMgr.ShowMessageTipsById(errstr);
            return false;
        }

        /// <summary>
        /// Same order and 6-character minimum as CheckAccount, with password-specific tips.
        /// </summary>
        public static bool CheckPassword(string str)
        {
            string errstr = "";
            if (str.Length > 0)
            {
                if (str.Length >= 6)
                {
                    if(!CommonFunc.HasChinese(str))
                        return true;
                    else
                        errstr = Localization.Get("密码只能包含字母和数字");
                }
                else
                {
                    errstr = Localization.Get("密码不能少于6位");
                }
            }
            else
            {
                errstr = Localization.Get("密码不能为空");
            }

            UIMessageMgr.ShowMessageTipsById(errstr);
            return false;
        }
 

        /// <summary>
        /// Handles failed login requests. It shows the login panel again, because PcLoginBack hides
        /// it only on success.
        /// </summary>
        public void GenericReturnBack(GenericReturn genericReturn)
        {
            UIMessageMgr.ShowMessageTips(genericReturn.Message);
            m_LoginWnd.SetActive(true);
        }
        static void ExceptionCatch(string log)
        {
            Debug.LogError(string.Format("ExceptionCatch :{0}", log));
        }

    }

}
