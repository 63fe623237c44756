/*
 * Runs the PC guest-to-account bind form: it validates the account and the matching passwords,
 * binds them, then logs in with the same credentials. The bind and login requests are chained
 * through SDK callbacks, ending in BindCallback. BindCallback stores the login result and saves
 * the credentials. It then either opens the login-type window when BindType is 0, or hides this
 * window and hands a JSON login result to the SDK. Back and close both abandon binding and replay
 * the stored guest login result through PcGuestLoginBack. Any SDK error only shows its message.
 */
using Common;
using ClientData;

namespace Modules.UI
{
    using Localization = global::Localization;
    using static Drarito.Sdk;
    using UnityEngine;
    using JallaRa.Network.Utility;

    public class UI_BindAccount_PC : MonoBehaviour
    {

        [SerializeField]
        public GameObject m_Back = null;
        [SerializeField]
        public GameObject m_Close = null;

        [SerializeField]
        public UIInput m_Account = null;
        [SerializeField]
        public UIInput m_Password = null;
        [SerializeField]
        public UIInput m_PasswordAgain = null;

        [SerializeField]
        public GameObject m_BtnBind = null;

        [SerializeField]
        public GameObject m_GuestLoginWnd = null;
        [SerializeField]
        public GameObject m_BindWnd = null;


        [SerializeField]
        public GameObject m_LoginWnd = null;

        [SerializeField]
        private GameObject m_CheckLoginTypeWnd = null;

        private void Awake()
        {
            UIEventListener.Get(m_Back).onClick = ClickBtnBack;
            UIEventListener.Get(m_Close).onClick = ClickBtnClose;
            UIEventListener.Get(m_BtnBind).onClick = ClickBtnBtnBind;

        }

        /// <summary>
        /// Relies on a guest login result stored earlier through setGuestLoginBackInfo, as the
        /// login window does before opening this form.
        /// </summary>
        void ClickBtnBack(GameObject go)
        {
            m_GuestLoginWnd.SetActive(false);
            m_BindWnd.SetActive(false);
            GuestLoginBack tempGuestLoginBack = DraritoSDKManager.getGuestLoginBackInfo();
            DraritoSDKManager.Singleton.PcGuestLoginBack(tempGuestLoginBack);
        }
        void ClickBtnClose(GameObject go)
        {
            m_GuestLoginWnd.SetActive(false);
            m_BindWnd.SetActive(false);
            GuestLoginBack tempGuestLoginBack = DraritoSDKManager.getGuestLoginBackInfo();
            DraritoSDKManager.Singleton.PcGuestLoginBack(tempGuestLoginBack);

        }

        /// <summary>
        /// The bind request is sent only when the account check, the password check and the
        /// confirmation all pass. string.Compare returning 0 requires the two entries to match
        /// including case, and each check shows its own tip when it fails.
        /// </summary>
        void ClickBtnBtnBind(GameObject go)
        {
            if (UI_LoginWnd_PC.CheckAccount(m_Account.value))
            {
                if (UI_LoginWnd_PC.CheckPassword(m_Password.value))
                {
                    string passwordAgain = m_PasswordAgain.value;
                    string password = m_Password.value;
                    if (string.Compare(password, passwordAgain) == 0)
                    {
                        Drarito.DraritoSdkMsg.CreateInstance().BindAccount(m_Account.value, m_Password.value, GuestBindAccountCallback, GenericReturn);
                    }
                }
            }
        }

        /// <summary>
        /// The bind result itself is not read. Its arrival just triggers a login with the same
        /// credentials from the inputs, and the login result goes to BindCallback.
        /// </summary>
        void GuestBindAccountCallback(GuestBindAccountBack callback)
        {
            Drarito.DraritoSdkMsg.CreateInstance().Login(m_Account.value, m_Password.value, BindCallback, GenericReturn);
        }

        void BindCallback(LoginBack callback)
        {
            if (callback == null)
            {
                return;
            }
            m_GuestLoginWnd.SetActive(false);
            m_BindWnd.SetActive(false);
            // GetComponentInParent checks this object first, so go is this window's own
            // GameObject. It is hidden below only when BindType is not 0.
            GameObject go = GetComponentInParent<Component>().gameObject;

            UIMessageMgr.ShowMessageTips(Localization.Get("绑定账号成功"));
            DraritoSDKLoginRes tempDraritoLoginRes = new DraritoSDKLoginRes
            {
                cuid = callback.UId,
                cuname = callback.UserName,
                channelid = "20",
                token = callback.Token
            };
            DraritoSDKManager.setLoginBack(callback);
            // Credentials are saved only after the chained login returned a result, so the saved
            // list holds the pair that just logged in.
            ClientLogin.Singleton.SavePcAccount(m_Account.value, m_Password.value);

            tempDraritoLoginRes.idfa = "";
            tempDraritoLoginRes.email = "";
            if (callback.BindType == 0)
            {
                Debug.Log("callback.BindType:" + callback.BindType);
                //未绑定角色
                m_CheckLoginTypeWnd.SetActive(true);

            }
            else
            {
                go.SetActive(false);
                string loginInfo = JsonUtility.ToJson(tempDraritoLoginRes);
                // The JSON of the result object is the handoff to the SDK login callback that
                // completes login.
                DraritoSDKManager.Singleton.DraritoSDK.LoginCallback(loginInfo);
            }
        }


        void CheckLoginType(LoginBack loginBack)
        {
            m_CheckLoginTypeWnd.SetActive(true);
        }

        /// <summary>
        /// Shared error handler for both the bind and the login request.
        /// </summary>
        void GenericReturn(GenericReturn genericReturn)
        {
            UIMessageMgr.ShowMessageTips(genericReturn.Message);
        }
    }

}
