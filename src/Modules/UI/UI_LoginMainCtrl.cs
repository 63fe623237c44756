/*
 * Controls the login screen: the start button, privacy agreement, notice buttons, account button
 * and server list. A start click first requires the privacy toggle. It then either broadcasts
 * OnLoginStateChange to show the login entry, or goes through CheckCanLogin, which may refresh
 * server data from the package's text server before broadcasting OnLoginClick with the selected
 * server. Awake wires the buttons and restores the toggle, and Start builds the server cells. With
 * a single server and GameDefine.IsOpenEnterGame set, Start also dismisses the notice and starts
 * automatically. The toggle state persists through PlayerPrefs under privacyTogValue.
 */
using ClientData;
using Common;
using Common.Messenger;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_LoginMainCtrl : MonoBehaviour
    {
        public GameObject button_Begin;
        public GameObject button_SDKCount;
        public GameObject button_RepairClient;
        public GameObject button_Notice;
        public GameObject button_Notice_txt;
        public UISprite button_Area;
        public UILabel label_ServerName;
        public UISprite sprite_ServerStatus;
        public GameObject node_AnchorLeftTop;
        public GameObject node_AnchorBottom;
        public UIToggle privacyToggle;
        public GameObject privacyText;
        public GameObject privacyText2;
        public GameObject privacyAgree;
        public GameObject privacyAnd;
        public GameObject privacyNotice;
        public GameObject privacyBg;

        /// <summary>
        /// PlayerPrefs key that stores the privacy toggle as 1 or 0. It is written on every start
        /// click and read in Awake only when GameDefine.IsAuditToggleChoose is set.
        /// </summary>
        const string privacyTogValue = "privacyTogValue";
        [SerializeField]
        private UIGrid m_ServerGrid;
        [SerializeField]
        private UI_Cell_Server_New m_ServerCell;
        [SerializeField]
        private GameObject m_AgreePrivacyTips;
        [SerializeField]
        private GameObject m_BtnPrivacyTipsClose;
        [SerializeField]
        private GameObject m_BtnPrivacyTipsAgree;

        [SerializeField]
        private UILabel lb_SeverName;
        [SerializeField]
        private GameObject m_btnOpenSeverBox;
        [SerializeField]
        private GameObject m_SeverBoxRoot;
        [SerializeField]
        private GameObject m_spr_feedbg;
        [SerializeField]
        private TweenPosition[] tweens;

        [SerializeField]
        private GameObject[] CnEffects;
        [SerializeField]
        private GameObject[] Effects;
        private bool isOpenChooseBox = false;
        void Awake()
        {
            RegistMessage();
            // The toggle, its link labels and the agree label are hidden from the start, yet the
            // toggle value is still restored here and checked by BeginClick.
            SetPrivacyActive(false);
            if (GameDefine.IsAuditToggleChoose)
            {
                // With the audit option set, the saved choice is restored, defaulting to 0
                // (unchecked) on a first run. Otherwise the toggle starts checked, so BeginClick
                // skips the agreement tips unless the toggle is later cleared.
                privacyToggle.value = PlayerPrefs.GetInt(privacyTogValue, 0) != 0 ? true : false;
            }
            else
            {
                privacyToggle.value = true;
            }
            UIEventListener.Get(privacyAgree).onClick = OnClickPrivacyAgree;
            UIEventListener.Get(privacyText).onClick = OnClickService;
            UIEventListener.Get(privacyText2).onClick = OnClickPrivacy;
            UIEventListener.Get(m_BtnPrivacyTipsClose).onClick = OnClickPrivacyTipsClose;
            UIEventListener.Get(m_BtnPrivacyTipsAgree).onClick = OnClickPrivacyTipsAgree;
            // The anchor nodes are shown only when the Drarito SDK is off.
            var showBtn = !GameConfig.OpenDraritoSDK;
            SetButtonState(showBtn);
        }

        /// <summary>
        /// Sizes each link label's BoxCollider to its label and shifts the center by half a width:
        /// left for privacyText and privacyAgree, right for privacyText2. Each collider therefore
        /// starts at the object's origin and extends one way; for example, a 120-wide label gets
        /// center x -60.
        /// </summary>
        void InitPrivacyBoxColl()
        {
            BoxCollider collider1 = privacyText.GetComponent<BoxCollider>();
            BoxCollider collider2 = privacyText2.GetComponent<BoxCollider>();
            BoxCollider collider3 = privacyAgree.GetComponent<BoxCollider>();
            UILabel label1 = privacyText.GetComponent<UILabel>();
            UILabel label2 = privacyText2.GetComponent<UILabel>();
            UILabel label3 = privacyAgree.GetComponent<UILabel>();
            collider1.size = new Vector3(label1.width, label1.height);
            collider1.center = new Vector3(-label1.width / 2, 0);
            collider2.size = new Vector3(label2.width, label2.height);
            collider2.center = new Vector3(label2.width / 2, 0);
            collider3.size = new Vector3(label3.width, label3.height);
            collider3.center = new Vector3(-label3.width / 2, 0);
        }

        public void SetButtonState(bool state)
        {
            NGUITools.SetActive(node_AnchorLeftTop, state);
            NGUITools.SetActive(node_AnchorBottom, state);
        }

        void OnEnable()
        {
            // Runs each time the object is enabled, so the label picks up the currently selected
            // server. With no selection the label keeps its previous text.
            var serverdata = CSingleton<ClientServer>.Singleton.GetSelectServer();
            if (serverdata != null)
            {
                label_ServerName.text = serverdata.name;
            }
        }
        // Use this for initialization
        void Start()
        {
            LoadServersCell();
            // Auto-start requires exactly one server, and BeginClick still enforces the privacy
            // toggle.
            if (GameDefine.IsOpenEnterGame && CSingleton<ClientServer>.Singleton.GetServerData().Count == 1)
            {
                UIMessageMgr.HideMessageBoxImmediate();
                StartCoroutine(WaitHideWnd());
            }
            // Invoke finds the method by name, so renaming InitPrivacyBoxColl breaks this delayed
            // call without any compile error.
            Invoke("InitPrivacyBoxColl", 0.1f);
            m_spr_feedbg.SetActive(true);
        }

        /// <summary>
        /// 隐藏公告exe
        /// </summary>
        /// <returns></returns>
        IEnumerator WaitHideWnd()
        {
            UIWndBase uiWnd = UIManager.GetUIWnd(UIFlag.ui_notice_new);

            // Polls once per frame until the new notice window exists, then until it reports
            // IsShow. Only then does it close the notice and start the login as if the start
            // button were pressed.
            while (uiWnd == null)
            {
                uiWnd = UIManager.GetUIWnd(UIFlag.ui_notice_new);
                yield return null;
            }
            UI_NoticeWnd_New noticeWnd = uiWnd as UI_NoticeWnd_New;
            while (!noticeWnd.IsShow)
            {
                yield return null;
            }
            noticeWnd.CloseClick();
            BeginClick(null);
        }

        void RegistMessage()
        {
            //开始游戏
            UIEventListener.Get(button_Begin).onClick = BeginClick;
            //侧边菜单
            UIEventListener.Get(button_SDKCount).onClick = ShowSDKCountPanel;
            //公告
            UIEventListener.Get(button_Notice).onClick = ShowNotice;

            UIEventListener.Get(button_Notice_txt).onClick = ShowNoticeTxt;
            //按钮状态
            if (button_Area != null)
                button_Area.gameObject.SetActive(false);
            //按钮偏移
            if (button_Notice_txt != null)
                button_Notice_txt.transform.localPosition = new Vector3(90, -403, 0);
        }

        /// <summary>
        /// 侧边菜单
        /// </summary>
        /// <param name="go"></param>
        void ShowSDKCountPanel(GameObject go)
        {
            // With the SDK on, isChangeAccount is set before Logout so it is already true when the
            // logout runs. Without the SDK, the login window switches to the SDKSet state instead.
            if (GameConfig.OpenDraritoSDK)
            {
                DraritoSDKManager.Singleton.isChangeAccount = true;
                DraritoSDKManager.Singleton.Logout();
            }
            else
            {
                Messenger<LoginWndState>.Broadcast("OnLoginStateChange", LoginWndState.SDKSet);
            }
        }

        /// <summary>
        /// 公告按钮
        /// </summary>
        /// <param name="go"></param>
        private void ShowNotice(GameObject go)
        {
            UI_NoticeWnd_New.Create();
        }

        /// <summary>
        /// TXT公告按钮
        /// </summary>
        /// <param name="go"></param>
        private void ShowNoticeTxt(GameObject go)
        {
            UI_NoticeWnd_Text.Create();
        }

        public void BeginClick(GameObject go)
        {
            // The toggle is saved before it is checked, so a refused click also records the
            // unchecked state.
            PlayerPrefs.SetInt(privacyTogValue, privacyToggle.value ? 1 : 0);
            if (!privacyToggle.value)
            {
                // When unchecked, the agreement tips dialog opens; its agree button checks the
                // toggle and calls this method again.
                m_AgreePrivacyTips.SetActive(true);
                return;
            }

            // With the SDK on, the saved account is not consulted. Otherwise, a missing saved
            // account routes to the login entry instead of the server check.
            if (GameConfig.OpenDraritoSDK)
            {
                CheckCanLogin();
            }
            else
            {
                if (CSingleton<ClientLogin>.Singleton.GetSavedAccount() == null)
                {
                    //没有标记过，显示登录入口
                    Messenger<LoginWndState>.Broadcast("OnLoginStateChange", LoginWndState.Login);
                }
                else
                {
                    CheckCanLogin();
                }
            }
        }

        public void SetPrivacyActive(bool active)
        {
            privacyToggle.gameObject.SetActive(active);
            privacyText.SetActive(active);
            privacyText2.SetActive(active);
            privacyAgree.SetActive(active);
            privacyAnd.SetActive(active);
        }

        void OnClickPrivacyAgree(GameObject go)
        {
            // The agree label flips the toggle rather than setting it, so a second click unchecks
            // it again.
            privacyToggle.value = !privacyToggle.value;
        }

        void OnClickPrivacy(GameObject go)
        {
            //外跳链接
            privacyJumpWeb();
        }

        void OnClickService(GameObject go)
        {
            DraritoSDKManager.Singleton.OpenURL("http://policy.example/en/policy.html");
        }

        void privacyJumpWeb()
        {
            DraritoSDKManager.Singleton.OpenURL("http://cdn.example/asset/sdkapi/Instructions.html");
        }

        IEnumerator NotifyPrivacyAni()
        {
            // Keeps privacyNotice visible while the toggle scales to 2 and back four times, 0.2 s
            // each way, about 1.6 s in all, then hides it.
            privacyNotice.SetActive(true);
            for (int i = 0; i < 4; i++)
            {
                TweenScale.Begin(privacyToggle.gameObject, 0.2f, new Vector3(2, 2, 2));
                yield return new WaitForSeconds(0.2f);
                TweenScale.Begin(privacyToggle.gameObject, 0.2f, new Vector3(1, 1, 1));
                yield return new WaitForSeconds(0.2f);
            }
            privacyNotice.SetActive(false);
        }

        private static void CheckCanLogin()
        {
            // Reads the selected server from ClientServer. Only when CanLogin refuses it does the
            // method fetch fresh server data before deciding.
            var _sd = CSingleton<ClientServer>.Singleton.GetSelectServer();

            if (!CSingleton<ClientServer>.Singleton.CanLogin(_sd))
            {
                UIMessageMgr.ShowMsgWait(true);

                PackageInfo package = PackageConfig.Singleton.GetPackageInfo();

                // The request URL is TxtFtpServer followed by assetPath from the package info. The
                // wait indicator shown above is hidden only inside this callback.
                WebServer.instance.GetDataByUrl(package.TxtFtpServer + package.assetPath, (data) =>
                {
                    string content = data.downloadHandler.text;
                    // The reply's "server" field is passed to ClientServer.UpdateData as a string.
                    // The selected server is then read again so the second CanLogin check uses the
                    // updated data.
                    var serverUrl = (SimpleJSON.JSON.Parse(content)["server"]).ToString();

                    UIMessageMgr.ShowMsgWait(false);

                    CSingleton<ClientServer>.Singleton.UpdateData(serverUrl);
                    _sd = CSingleton<ClientServer>.Singleton.GetSelectServer();

                    if (!CSingleton<ClientServer>.Singleton.CanLogin(_sd))
                    {
                        // If the server is still refused after the refresh, a maintenance message
                        // is shown and no login broadcast is sent.
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("服务器维护中,请稍后再试!"));  //Server Maintenance,please come back again!
                    }
                    else
                    {
                        Messenger<ServerData>.Broadcast("OnLoginClick", _sd);
                    }
                });
            }
            else
            {
                Messenger<ServerData>.Broadcast("OnLoginClick", _sd);
            }
        }

        private void LoadServersCell()
        {
            List<ServerData> servers = CSingleton<ClientServer>.Singleton.GetServerData();
            // The server name label shows the first entry of the list.
            lb_SeverName.text = servers[0].name;
            for (int i = 0; i < servers.Count; i++)
            {
                // One cell is instantiated under the grid for each server, and repositionNow has
                // the grid lay them out.
                UI_Cell_Server_New cell = m_ServerCell.Instantiate(m_ServerGrid.transform);
                cell.InitServerData(servers[i]);
                cell.Show = true;
            }
            m_ServerGrid.repositionNow = true;
            if (servers.Count == 1)
            {
                var pos = m_ServerGrid.transform.localPosition;
                // With a single server the grid is lowered by half a cell; for example, a
                // cellHeight of 80 moves it down 40 units.
                m_ServerGrid.transform.localPosition = new Vector3(pos.x, pos.y - m_ServerGrid.cellHeight * 0.5f, pos.z);
            }
            isOpenChooseBox = false;
        }

        #region Privacy Notice
        void OnClickPrivacyTipsClose(GameObject go)
        {
            m_AgreePrivacyTips.SetActive(false);
        }

        void OnClickPrivacyTipsAgree(GameObject go)
        {
            m_AgreePrivacyTips.SetActive(false);
            // Agreeing in the tips checks the toggle and retries the start click, which now passes
            // the privacy check and saves 1.
            privacyToggle.value = true;
            BeginClick(null);
        }
        #endregion
    }
}
