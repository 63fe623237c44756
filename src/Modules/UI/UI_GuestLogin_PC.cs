/*
 * Handles the PC guest-login prompt. Cancel starts an SDK guest login. On success it shows a tip
 * and, if the shared login state reports bind type 0, shows this prompt again. Bind swaps the
 * prompt for the bind window, and errors are only logged.
 */
using Common;
using ClientData;

namespace Modules.UI
{
    using Localization = global::Localization;
    using static Drarito.Sdk;
    using UnityEngine;
    using JallaRa.Network.Utility;

    public class UI_GuestLogin_PC : MonoBehaviour
    {
        [SerializeField]
        public GameObject guestLoginWnd = null;
        [SerializeField]
        public GameObject bindDraritoIdWnd = null;
        [SerializeField]
        public GameObject bindAccountWnd = null;

        [SerializeField]
        public GameObject m_BtnCancle = null;
        [SerializeField]
        public GameObject m_BtnBind = null;
        private void Awake()
        {
            UIEventListener.Get(m_BtnCancle).onClick = ClickBtnCancle;
            UIEventListener.Get(m_BtnBind).onClick = ClickBtnBind;
        }
        void ClickBtnCancle(GameObject go)
        {
            Drarito.DraritoSdkMsg.CreateInstance().GuestLogin(GuestLoginBack, GenericReturnBack);
        }
        void GuestLoginBack(GuestLoginBack guestLoginBack)
        {
            Debug.LogError(string.Format("GuestLoginBack :{0}", JsonUtility.ToJson(guestLoginBack)));


            // The bind type comes from ClientLogin's shared login state, not from the
            // guestLoginBack argument, so that state must already be updated when this callback
            // runs.
            int bindType = ClientLogin.Singleton.LoginInfo.LoginBack.BindType;
            UIMessageMgr.ShowMessageTips(Localization.Get("登录成功"));
            if (bindType == 0)
            {
                guestLoginWnd.SetActive(true);
            }
        }
        public static void GenericReturnBack(GenericReturn genericReturn)
        {
            // Static. It logs the failure as an error with the payload serialized by JsonUtility
            // and shows nothing to the user.
            Debug.LogError(string.Format("GenericReturnBack :{0}", JsonUtility.ToJson(genericReturn)));
        }


        void ClickBtnBind(GameObject go)
        {
            bindDraritoIdWnd.SetActive(true);
            guestLoginWnd.SetActive(false);
        }

    }
}
