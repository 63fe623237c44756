/*
 * Lets the user either go to the bind window or skip binding after login. Skipping rebuilds the
 * SDK login result from the stored LoginBack, serializes it to JSON and passes it to LoginCallback
 * to complete login. Buttons are wired in Start, not Awake.
 */
using Common;
using ClientData;

namespace Modules.UI
{
    using Localization = global::Localization;
    using static Drarito.Sdk;
    using UnityEngine;
    using JallaRa.Network.Utility;

    public class UI_CheckLoginType_PC : MonoBehaviour
    {
        [SerializeField]
        public GameObject m_GotoBind = null;
        [SerializeField]
        public GameObject m_NotBind = null;

        [SerializeField]
        public GameObject ThisWnd = null;
        [SerializeField]
        public GameObject BindSecretWnd = null;

        private void Awake()
        {

        }

        private void Start()
        {
            UIEventListener.Get(m_GotoBind).onClick = ClickBtnGotoBind;
            UIEventListener.Get(m_NotBind).onClick = ClickBtnNotBind;
        }
        void OnEnable()
        {
        }

        void ClickBtnGotoBind(GameObject go)
        {
            BindSecretWnd.SetActive(true);
            ThisWnd.SetActive(false);
        }

        /// <summary>
        /// Precondition: a login result must already be stored through setLoginBack, as the bind
        /// flow does before opening this window. The store is rewritten below with the same value.
        /// </summary>
        void ClickBtnNotBind(GameObject go)
        {
            ThisWnd.SetActive(false);
            LoginBack loginBack = DraritoSDKManager.getLoginBack();
            DraritoSDKLoginRes tempDraritoLoginRes = new DraritoSDKLoginRes
            {
                cuid = loginBack.UId,
                cuname = loginBack.UserName,
                channelid = "20",
                token = loginBack.Token
            };
            DraritoSDKManager.setLoginBack(loginBack);
            tempDraritoLoginRes.idfa = "";
            string loginInfo = JsonUtility.ToJson(tempDraritoLoginRes);
            DraritoSDKManager.Singleton.DraritoSDK.LoginCallback(loginInfo);
        }
    }
}
