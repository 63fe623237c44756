/*
 * Runs the no-account panel: its buttons switch the login window to the register or main state
 * through "OnLoginStateChange", or connect to the selected server and log in. The connect result
 * arrives through a one-shot "OnConnectRes" listener that removes itself first. On success it
 * validates the typed account and password with UI_LoginWnd's checks before calling DraritoLogin.
 */
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_NoCountCtrl : UnityEngine.MonoBehaviour
    {
        #region 属性
        [SerializeField]private GameObject m_ButtonRegist;
        [SerializeField]private GameObject m_ButtonLogin;
        [SerializeField]private GameObject m_ButtonBack;
        [SerializeField]private UIInput m_InputCount;
        [SerializeField]private UIInput m_InputPassword;
        #endregion

        #region 方法
        private void Start()
        {
            UIEventListener.Get(m_ButtonRegist).onClick = ClickBtnRegist;
            UIEventListener.Get(m_ButtonLogin).onClick = ClickBtnLogin;
            UIEventListener.Get(m_ButtonBack).onClick = ClickBtnBack;
        }

        private void ClickBtnRegist(UnityEngine.GameObject _go)
        {
            Messenger<LoginWndState>.Broadcast("OnLoginStateChange", LoginWndState.Regist);
        }

        private void ClickBtnBack(GameObject _go)
        {
            Messenger<LoginWndState>.Broadcast("OnLoginStateChange", LoginWndState.Main);
        }

        private void ClickBtnLogin(GameObject _go)
        {
            ServerData sd = CSingleton<ClientServer>.Singleton.GetSelectServer();
            BeginLogin(sd);
        }

        private void BeginLogin(ServerData _sd)
        {
            // Added before Connect so the result is caught; the callback removes it.
            Messenger<GameMsg_Connect>.AddListener("OnConnectRes", OnConnentCallBack);
            CSingleton<ClientConnent>.Singleton.Connect(_sd.ip, _sd.port);
            DraritoSDKManager.Singleton.SetBillServer(_sd.bserver);
        }

        private void OnConnentCallBack(GameMsg_Connect msg)
        {
            Messenger<GameMsg_Connect>.RemoveListener("OnConnectRes", OnConnentCallBack);

            // A failed connect is only logged.
            UnityEngine.Debug.LogWarning("Server Connent Succeed: " + msg.m_bSucceed.ToString());
            if(msg.m_bSucceed)
            {
                string loginAccount = m_InputCount.value;
                string loginPassword = m_InputPassword.value;
                if(UI_LoginWnd.CheckAccount(loginAccount))
                {
                    if(UI_LoginWnd.CheckPassword(loginPassword))
                    {
                        CSingleton<ClientLogin>.Singleton.DraritoLogin(loginAccount, loginPassword);
                    }
                    // The wait indicator is dismissed once the account passes, whether or not the
                    // password passes; a failed account check leaves it unchanged.
                    UIMessageMgr.ShowMsgWait(false);
                }
            }
        }
        #endregion
    }
}
