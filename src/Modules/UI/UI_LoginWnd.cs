/*
 * Drives the login screen: it swaps between the main, no-account, login, register and loading
 * panels on "OnLoginStateChange" broadcasts, and turns button clicks into a server connect
 * followed by a login or an account creation. Connect results arrive through a one-shot
 * "OnConnectRes" listener that each callback removes before acting. After "OnCreateRoleSuc", the
 * Loading coroutine unloads the login assets, builds the world map and world windows hidden, and
 * steps the progress bar. The bar's onFinish hook then reveals those windows and destroys this
 * window. Listeners added in RegisterMessage are removed in RemoveMessage with the same delegates.
 */
using System;
using System.Collections;
using Analysis;
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using UYooAsset;
using AppInterface = Common.AppInterface;

/// <summary>
/// UI登录窗口的控制逻辑。
/// </summary>
namespace Modules.UI
{
    /// <summary>
    /// 登录窗口
    /// </summary>
    public sealed class UI_LoginWnd : UIWndBase
    {
        #region 属性

        /// <summary>
        /// OnLoginStateChange shows each of these four panels only for its matching state (Main,
        /// NoCount, Regist, ChangeCount); the Loading state hides all four.
        /// </summary>
        [SerializeField] private GameObject m_NoCountWnd;
        [SerializeField] private GameObject m_LoginWnd;
        [SerializeField] private GameObject m_RegisterWnd;
        [SerializeField] private GameObject m_LoginMain;
        [SerializeField] private GameObject m_ChangServerWnd;
        [SerializeField] private GameObject m_BtnPlay;

        [SerializeField] private GameObject m_BtnDraritoLogin;
        [SerializeField] private GameObject m_BtnLogin;
        [SerializeField] private GameObject m_BtnRegister;
        [SerializeField] private GameObject m_BtnGoBackMain;
        /// <summary>
        /// Prefilled from the saved account in ShowUIAsync and from the register inputs after a
        /// register connect; Login reads it only while it is active in the hierarchy.
        /// </summary>
        [SerializeField] private UIInput m_InputLoginAccount;
        [SerializeField] private UIInput m_InputLoginPassword;
        // QQ专项登录
        [SerializeField] private UIInput m_InputSpecialLogin;
        /// <summary>
        /// When on and the special-login input is non-empty, Login skips account and password
        /// validation; its onChange also shows or hides that input.
        /// </summary>
        [SerializeField] private UIToggle m_checkSpecialLogin;

        [SerializeField] private GameObject m_BtnRegConfirm;
        [SerializeField] private GameObject m_BtnGoBackLogin;
        [SerializeField] private UIInput m_InputRegAccount;
        [SerializeField] private UIInput m_InputRegPassword;
        [SerializeField] private UIToggle m_CheckBoxReg;
        [SerializeField] private UILabel m_LabelVersion;
        [SerializeField] private UILabel m_LabelAssetVersion;
        [SerializeField] private GameObject m_btnRepairClient;
        [SerializeField] private GameObject bottomLeftCN;

        /// <summary>
        /// Unlike the other fields this is public and not serialized; every use only hides it, and
        /// each use first checks that it is assigned.
        /// </summary>
        public UISprite button_Area;
        [SerializeField] private GameObject m_ageWaringObj;
        [SerializeField] private UILabel labelBei;
        [SerializeField] private UILabel labelBei1;
        [SerializeField] private UILabel labelBei2;
        [SerializeField] private UILabel labelBei3;
        // 没有资源需要更新下载则进度条相关信息
        [SerializeField] private UI_ProgressBar m_ProgressBar;

        /// <summary>
        /// Update rewrites this every frame while m_BeginLoading is set, from the bar's slider;
        /// e.g. a slider value of 0.734 gives (int)73.4 and shows 73%.
        /// </summary>
        [SerializeField] private UILabel m_LblLoad;
        [SerializeField] private GameObject m_Anniu;
        /// <summary>
        /// InitLogo hides all ten logos, and ShowLogo then turns LogoEA back on.
        /// </summary>
        [SerializeField] private GameObject LogoGF;
        [SerializeField] private GameObject LogoVN;
        [SerializeField] private GameObject LogoTG;
        [SerializeField] private GameObject LogoYN;
        [SerializeField] private GameObject LogoXM2;
        [SerializeField] private GameObject LogoHM;
        [SerializeField] private GameObject LogoCB;
        [SerializeField] private GameObject LogoSK;
        [SerializeField] private GameObject LogoEA;
        [SerializeField] private GameObject LogoJP;

        #region  读取主城的显现
        private const string utilShaderName = "_MainTex";
        /// <summary>
        /// Destroyed and cleared in OnHideWnd when set.
        /// </summary>
        private MainImageAssetItem m_BGElem = null;
        /// <summary>
        /// True from the start of Loading until OnEndLoading; it gates the label refresh in Update.
        /// </summary>
        private bool m_BeginLoading = false;
        /// <summary>
        /// Set by OnLoadWorldFinishLoading when "FinishLoading" is broadcast; Loading waits on it
        /// before broadcasting "LoadWorldUIComplete".
        /// </summary>
        private bool m_WasLoadingFinish = false;
        /// <summary>
        /// Set by OnLoadWorldMapFinish; Loading polls it after the world map window appears.
        /// </summary>
        private bool m_WasLoadWorldMapFinish = false;
        /// <summary>
        /// Loading creates these three windows and hides them, and OnEndLoading shows them again,
        /// so all three must be assigned before the bar finishes.
        /// </summary>
        private UIWndBase m_WorldMapWnd = null;
        private UIWndBase m_WorldWnd = null;
        private UIWndBase m_WorldSimpTask = null;
        #endregion

        private bool isLoadFinish;

        /// <summary>
        /// Resolved from m_LoginMain in InitWndOnAwake; RefreshLoginBtnState and OnLoginStateChange
        /// call into it.
        /// </summary>
        private UI_LoginMainCtrl loginMainCtrl;

        #endregion

        #region 方法

        /// <summary>
        /// OnEndLoading uses this id to destroy the window.
        /// </summary>
        protected override void SetWndFlag() => m_UIID = UIFlag.ui_login;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            transform.Find("UIFX_Denglu/GameObject").gameObject.SetActive(true);
            // The bar's completion hook leads to OnEndLoading and its "FinishLoading" broadcast,
            // which the final wait in Loading depends on.
            m_ProgressBar.onFinish = OnEndLoading;

            UIEventListener.Get(m_BtnDraritoLogin).onClick = ClickBtnDraritoLogin;
            UIEventListener.Get(m_BtnRegister).onClick = ClickBtnRegister;
            UIEventListener.Get(m_BtnLogin).onClick = ClickBtnLogin;
            UIEventListener.Get(m_BtnGoBackMain).onClick = ClickBtnGoBackMain;
            UIEventListener.Get(m_BtnGoBackLogin).onClick = ClickBtnGoBackLogin;
            UIEventListener.Get(m_BtnRegConfirm).onClick = ClickBtnRegConfirm;

            UIEventListener.Get(m_btnRepairClient).onClick = OnClickRepairClient;

            // Keeps the special-login input visible only while the toggle is on.
            EventDelegate.Add(m_checkSpecialLogin.onChange, () =>
            {
                m_InputSpecialLogin?.gameObject.SetActive(m_checkSpecialLogin.value);
            });
            // Starts unchecked so Login takes the account/password path by default.
            m_checkSpecialLogin.value = false;

            // The controller is fetched only once; with SDK login enabled the state passed is
            // false, so the select-server buttons start hidden.
            if (null == loginMainCtrl && null != m_LoginMain)
            {
                loginMainCtrl = m_LoginMain.GetComponent<UI_LoginMainCtrl>();
                RefreshLoginBtnState(!GameConfig.OpenDraritoSDK);
            }
            
            // Keeps the top-left anchor, the bottom-right anchor and the bottom-left label inside
            // the device safe area on their own sides.
            SafeArea.AddComponent(transform.Find("Panel_2/UI_LoginMainCtrl/Anchor_TopLeft"), ESafeArea.Left, null, false, ESafeAreaOffset.All);
            SafeArea.AddComponent(transform.Find("AnchorButtomRight"), ESafeArea.Right, null, false, ESafeAreaOffset.All);
            // “中国”固定在左下角
            SafeArea.AddComponent(transform.Find("Panel_2/BottomLeftCN"), ESafeArea.Left, null, false, ESafeAreaOffset.All);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Each listener has a matching RemoveListener in RemoveMessage; names and delegate
            // types must match exactly, or removal misses the handler.
            Common.Messenger.Messenger<LoginWndState>.AddListener("OnLoginStateChange", OnLoginStateChange);
            Common.Messenger.Messenger<uint>.AddListener("OnLoginRes", LoginResultHandle);
            Common.Messenger.Messenger<bool, string>.AddListener("OnCreateAccountRes", CreateAccountResultHandle);
            Common.Messenger.Messenger.AddListener("OnCreateRoleSuc", CanEnterHandle);
            Common.Messenger.Messenger.AddListener("OnRequireCreateRole", RequireCreateRole);
            // Lets another component start a login with its own server, taking the same path as
            // the local login button.
            Common.Messenger.Messenger<ServerData>.AddListener("OnLoginClick", BeginLogin);
            Common.Messenger.Messenger<bool>.AddListener("RefreshLoginButtonState", RefreshLoginBtnState);
        }
        
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger<LoginWndState>.RemoveListener("OnLoginStateChange", OnLoginStateChange);
            Common.Messenger.Messenger<uint>.RemoveListener("OnLoginRes", LoginResultHandle);
            Common.Messenger.Messenger<bool, string>.RemoveListener("OnCreateAccountRes", CreateAccountResultHandle);
            Common.Messenger.Messenger.RemoveListener("OnCreateRoleSuc", CanEnterHandle);
            Common.Messenger.Messenger.RemoveListener("OnRequireCreateRole", RequireCreateRole);
            Common.Messenger.Messenger<ServerData>.RemoveListener("OnLoginClick", BeginLogin);
            Common.Messenger.Messenger<bool>.RemoveListener("RefreshLoginButtonState", RefreshLoginBtnState);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Stays false until ShowUIAsync has filled the panels and waited one frame.
            ReadyShow = false;
            // The BGM name is kept in bgmName so that OnHideWnd stops and deletes the same clip.
            bgmName = Config_t_system_config.Singleton.GetConfig(216).f_value;
            UICoroutine.uiCoroutine.StartCoroutine(ShowUIAsync());
            Common.AudioManager.PlayAudio(bgmName, eAudioChannel.BGM);
            Common.AudioManager.GetAudioSource(eAudioChannel.BGM).loop = true;
            // Only the property read is kept; the value is discarded.
            _ = Common.AppInterface.GUIModule.BillboardUI;
            // InitLogo must run before ShowLogo, which turns one logo back on.
            InitLogo();
            ShowLogo();
            ShowArea();
        }

        private void ShowArea()
        {
            if (button_Area != null)
            {
                button_Area.gameObject.SetActive(false);
            }
        }

        private IEnumerator ShowUIAsync()
        {
            m_LoginWnd.SetActive(false);
            m_RegisterWnd.SetActive(false);
            m_LoginMain.SetActive(true);
            if (button_Area != null)
            {
                button_Area.gameObject.SetActive(false);
            }
            // A saved account prefills both login inputs; with none, the inputs keep their current
            // values.
            Account account = CSingleton<ClientLogin>.Singleton.GetSavedAccount();
            if (account != null)
            {
                m_InputLoginAccount.value = account.name;
                m_InputLoginPassword.value = account.password;
            }
            // Waits one frame before filling the version labels and marking the window ready.
            yield return null;
            if (m_LabelVersion != null)
            {
                m_LabelVersion.text = Localization.Get("版本:") + Application.version;
            }
            if (m_LabelAssetVersion != null)
            {
                m_LabelAssetVersion.text = string.Format(Localization.Get("资源版本:{0}"), Main.commonVersion);
            }
            ReadyShow = true;
        }

        public override void OnReadShow()
        {
            base.OnReadShow();
            // With the SDK enabled, login starts by itself once the Android phone-state permission
            // check calls back.
            if (GameConfig.OpenDraritoSDK)
            {
                DraritoSDKManager.Singleton.CheckPermissionToAndroid(GameConfig.Permissions.PHONE_STATE, () => { DraritoSDKManager.Singleton.Login(); });
            }
            LoadDllUI.Hide();
        }

        /// <summary>
        /// 更新登录按钮显示状态
        /// </summary>
        /// <param name="state">true-展示选服操作界面，数据为 false-展示跳转UniuSDK登录界面</param>
        void RefreshLoginBtnState(bool state)
        {
            if (null != m_LoginMain)
            {
                // True shows the select-server buttons, the m_Anniu object and the privacy widget;
                // false hides all three.
                loginMainCtrl.SetButtonState(state);
                m_Anniu.SetActive(state);
                loginMainCtrl.SetPrivacyActive(state);
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (m_BGElem != null)
            {
                m_BGElem.Destroy();
                m_BGElem = null;
            }
            // Undoes what OnShowWnd set up for the BGM channel: it stops the clip, deletes it by
            // the stored name and clears looping.
            Common.AudioManager.Stop(eAudioChannel.BGM);
            Common.AudioManager.DeleteAudio(bgmName);
            Common.AudioManager.GetAudioSource(eAudioChannel.BGM).loop = false;
        }

        private void ClickBtnDraritoLogin(GameObject go)
        {
            m_LoginWnd.SetActive(true);
        }

        private void ClickBtnRegister(GameObject go)
        {
            m_LoginWnd.SetActive(false);
            m_RegisterWnd.SetActive(true);
            // Pre-ticks the agreement box, which ClickBtnRegConfirm requires before it connects.
            m_CheckBoxReg.value = true;
        }

        private void ClickBtnGoBackMain(GameObject go)
        {
            // Restarts the SDK login and returns the panels to the Main state.
            DraritoSDKManager.Singleton.Login();
            Common.Messenger.Messenger<LoginWndState>.Broadcast("OnLoginStateChange", LoginWndState.Main);
        }

        private void ClickBtnLogin(GameObject go)
        {
            // Logs into whichever server is currently selected.
            ServerData sd = CSingleton<ClientServer>.Singleton.GetSelectServer();
            BeginLogin(sd);
        }

        private void BeginLogin(ServerData _sd)
        {
            // Added before Connect so the result is caught; OnConnentCallBack removes it on the
            // first result.
            Common.Messenger.Messenger<GameMsg_Connect>.AddListener("OnConnectRes", OnConnentCallBack);
            CSingleton<ClientConnent>.Singleton.Connect(_sd.ip, _sd.port);
            DraritoSDKManager.Singleton.SetBillServer(_sd.bserver);
            AnalysisManager.TrackCommonEvent(AnalysisEventType.CLICK_LOGIN_BUTTON);
        }

        private void OnConnentCallBack(GameMsg_Connect msg)
        {
            // Clears the disconnection flag on any connect result, before success is checked.
            CSingleton<ReStartGame>.Singleton.IsDisconnection = false;
            Common.Messenger.Messenger<GameMsg_Connect>.RemoveListener("OnConnectRes", OnConnentCallBack);
            // A failed connect does nothing more here; on success the login route depends on
            // whether the SDK is enabled.
            if (msg.m_bSucceed)
            {
                if (!GameConfig.OpenDraritoSDK)
                {
                    Login();
                }
                else
                {
                    CSingleton<ClientLogin>.Singleton.DraritoSDKLogin();
                }
            }
        }

        private void Login()
        {
            // QQ专项登录逻辑
            if (m_checkSpecialLogin.value && m_InputSpecialLogin.value.Length > 0)
            {
                // Special login passes the typed value with an empty second argument and skips
                // CheckAccount and CheckPassword.
                CSingleton<ClientLogin>.Singleton.PuidLogin(m_InputSpecialLogin.value, "");
            }
            else
            {
                Account acc = CSingleton<ClientLogin>.Singleton.GetSavedAccount();
                // When the account input is not active in the hierarchy, the saved account is used
                // instead. With no saved account, empty values are checked and rejected.
                string loginAccount = m_InputLoginAccount.gameObject.activeInHierarchy ? m_InputLoginAccount.value : (acc?.name ?? string.Empty);
                string loginPassword = m_InputLoginPassword.gameObject.activeInHierarchy ? m_InputLoginPassword.value : (acc?.password ?? string.Empty);
                // Each check shows its own tip on failure; because of &&, the password is checked
                // only when the account passes, so at most one tip appears.
                if (CheckAccount(loginAccount) && CheckPassword(loginPassword))
                {
                    CSingleton<ClientLogin>.Singleton.DraritoLogin(loginAccount, loginPassword);
                }
            }
        }

        private void OnDisconnectCallBack(GameMsg_Disconnect msg)
        {
        }

        private void ClickBtnRegConfirm(GameObject go)
        {
            if (!m_CheckBoxReg.value)
            {
                UIMessageMgr.ShowMessageTipsById(Localization.Get("需要同意用户协议"));
                return;
            }

            // Registration uses the selected server but its own connect callback, which validates
            // the input and creates the account once the connect result arrives.
            ServerData server = CSingleton<ClientServer>.Singleton.GetSelectServer();
            Common.Messenger.Messenger<GameMsg_Connect>.AddListener("OnConnectRes", OnRegistConnentCallBack);
            CSingleton<ClientConnent>.Singleton.Connect(server.ip, server.port);
            DraritoSDKManager.Singleton.SetBillServer(server.bserver);
        }

        private void OnClickRepairClient(GameObject go)
        {
            // OK clears the asset bundle cache and quits the application; Cancel restarts the SDK
            // login.
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确定要修复客户端吗？"), () =>
            {
                BundleDownloader.ClearAssetBundleCache();
                UnityEngine.Application.Quit();
            }, () =>
            {
                DraritoSDKManager.Singleton.Login();
            });
        }

        private void OnRegistConnentCallBack(GameMsg_Connect msg)
        {
            Common.Messenger.Messenger<GameMsg_Connect>.RemoveListener("OnConnectRes", OnRegistConnentCallBack);
            // The account is created only when both inputs pass; the register values are copied
            // into the login inputs either way.
            if (CheckAccount(m_InputRegAccount.value) && CheckPassword(m_InputRegPassword.value))
            {
                CSingleton<ClientLogin>.Singleton.DraritoCreateAccount(m_InputRegAccount.value, m_InputRegPassword.value);
            }
            m_InputLoginAccount.value = m_InputRegAccount.value;
            m_InputLoginPassword.value = m_InputRegPassword.value;
        }

        private void ClickBtnGoBackLogin(GameObject go)
        {
            // ChangeCount is the state that shows m_LoginWnd.
            Common.Messenger.Messenger<LoginWndState>.Broadcast("OnLoginStateChange", LoginWndState.ChangeCount);
        }

        /// <summary>
        /// Rules are tested in order: non-empty, at least 6 characters, no Chinese characters; the
        /// first rule that fails picks the localized tip shown before returning false. E.g. ""
        /// reports empty, "abc" fails length, "abcdef" passes.
        /// </summary>
        public static bool CheckAccount(string str)
        {
            string errorTips = "";
            if (str.Length > 0)
            {
                if (str.Length >= 6)
                {
                    if (!CommonFunc.HasChinese(str))
                    {
                        return true;
                    }
                    errorTips = Localization.Get("帐号含有中文字符");
                }
                else
                {
                    errorTips = Localization.Get("帐号不能少于6位");
                }
            }
            else
            {
                errorTips = Localization.Get("账号不能为空");
            }
            UIMessageMgr.ShowMessageTipsById(errorTips);
            return false;
        }

        /// <summary>
        /// Same three rules in the same order as CheckAccount, with password tips.
        /// </summary>
        public static bool CheckPassword(string str)
        {
            string errorTips = "";
            if (str.Length > 0)
            {
                if (str.Length >= 6)
                {
                    if (!CommonFunc.HasChinese(str))
                    {
                        return true;
                    }
                    errorTips = Localization.Get("密码只能包含字母和数字");
                }
                else
                {
                    errorTips = Localization.Get("密码不能少于6位");
                }
            }
            else
            {
                errorTips = Localization.Get("密码不能为空");
            }
            UIMessageMgr.ShowMessageTipsById(errorTips);
            return false;
        }
        
        private void LoginResultHandle(uint result)
        {
            // Zero shows nothing; any other code goes to ShowMessageTipsById as its decimal
            // string, e.g. 12 becomes "12".
            if (result != 0)
            {
                UIMessageMgr.ShowMessageTipsById(result.ToString());
            }
        }

        /// <summary>
        /// 注册账号回调
        /// </summary>
        /// <param name="isSucceed">true-成功 false-失败</param>
        /// <param name="strError">错误号</param>
        private void CreateAccountResultHandle(bool isSucceed, string strError)
        {
            Debug.Log("账号注册： " + (isSucceed ? "成功" : "失败") + " " + strError);
            if (isSucceed)
            {
                // On success it switches to the loading panel, logs into the selected server with
                // a new connect and dismisses the wait indicator.
                Common.Messenger.Messenger<LoginWndState>.Broadcast("OnLoginStateChange", LoginWndState.Loading);
                ServerData sd = CSingleton<ClientServer>.Singleton.GetSelectServer();
                BeginLogin(sd);
                UIMessageMgr.ShowMsgWait(false);
            }
            else
            {
                // On failure strError itself is shown as a tip id.
                UIMessageMgr.ShowMessageTipsById(strError);
            }
        }

        private void CanEnterHandle()
        {
            // Shows the loading state, then runs Loading on the shared UI coroutine runner.
            OnLoginStateChange(LoginWndState.Loading);
            UICoroutine.uiCoroutine.StartCoroutine(Loading());
        }

        private IEnumerator Loading()
        {
            // 执行读取资源的相关操作
            m_BeginLoading = true;
            m_WasLoadingFinish = false;
            // After this reset the bar is stepped through 60, 70, 80, 90 and 100 as each stage
            // completes.
            m_ProgressBar.SetPercent(50f);
            m_ProgressBar.ResetPercent();
            Common.AudioManager.Stop(eAudioChannel.Dub);

            // Registered before any yield so the "FinishLoading" broadcast from OnEndLoading is
            // caught; the handler removes itself.
            Common.Messenger.Messenger.AddListener("FinishLoading", OnLoadWorldFinishLoading);
            // Unloads the login package's assets and then unused resources, and yields a frame
            // before the world is built.
            YooAssetLoadAot.Single.UnloadAllAssets(PackageType.LOGIN);
            //释放多余的资源释放
            Resources.UnloadUnusedAssets();
            yield return null;

            {//准备世界地图
                m_WasLoadWorldMapFinish = false;
                UIManager.SingleUIMgr.CleanLuaWnd();
                m_ProgressBar.SetPercent(60f);
                AppInterface.GUIModule.WorldMapCtrl.LoadModel();
                // Waits until the world map window exists; OnLoadWorldMapFinish then hides it and
                // sets the flag the next loop polls.
                while (UIManager.GetUIWnd(UIFlag.ui_world_map) == null)
                {
                    yield return null;
                }
                OnLoadWorldMapFinish();
                while (!m_WasLoadWorldMapFinish)
                {
                    yield return null;
                }
            }
            m_ProgressBar.SetPercent(70f);
            // Both waits have no timeout: the world UI is built only after login is confirmed and
            // role info has arrived.
            while (!GameDefineAot.IsLogined)
            {
                yield return null;
            }
            while (CSingleton<ClientPlayer>.Singleton.RoleInfo == null)
            {
                yield return null;
            }
            m_ProgressBar.SetPercent(80f);
            // The ShowUIAsync enumerator is stepped by hand, one MoveNext per frame, instead of
            // being yielded as a nested coroutine.
            IEnumerator itor = UIManager.ShowUIAsync(UIFlag.ui_world);
            while (itor.MoveNext())
            {
                yield return null;
            }
            m_WorldWnd = UIManager.GetUIWnd(UIFlag.ui_world);
            // Each world window is hidden right after creation and shown again in OnEndLoading.
            m_WorldWnd.SetActiveByRoot(false);
            m_ProgressBar.SetPercent(90f);
            itor = UIManager.ShowUIAsync(UIFlag.ui_world, UIFlag.ui_world_simp_task);
            while (itor.MoveNext())
            {
                yield return null;
            }
            m_WorldSimpTask = UIManager.GetUIWnd(UIFlag.ui_world_simp_task);
            m_WorldSimpTask.SetActiveByRoot(false);
            m_ProgressBar.SetPercent(100f);
            // After 100, this waits for the chain of the bar's onFinish, OnEndLoading and the
            // "FinishLoading" broadcast to set m_WasLoadingFinish.
            while (!m_WasLoadingFinish)
            {
                yield return null;
            }
            Common.Messenger.Messenger.Broadcast("LoadWorldUIComplete");
            // These first-time flags are cleared here; InitClothFile runs only on a pass that
            // finds IsFirstReadEnterAnimFile set.
            if (CSingleton<ClientPlayer>.Singleton.IsFirstEnterWorldMap)
            {
                CSingleton<ClientPlayer>.Singleton.IsFirstEnterWorldMap = false;
            }
            if (CSingleton<ClientPlayer>.Singleton.IsFirstReadEnterAnimFile)
            {
                CSingleton<ClientPlayer>.Singleton.IsFirstReadEnterAnimFile = false;
                CSingleton<ClientPlayer>.Singleton.InitClothFile();
            }
        }

        private void Update()
        {
            if (m_BeginLoading)
            {
                m_LblLoad.text = string.Format("Loading...      {0}%", ((int)(m_ProgressBar.m_Slider.value * 100f)));
            }
        }

        private void OnEndLoading()
        {
            m_BeginLoading = false;
            // Reveals the three world windows before this login window is destroyed.
            m_WorldMapWnd.SetActiveByRoot(true);
            m_WorldWnd.SetActiveByRoot(true);
            m_WorldSimpTask.SetActiveByRoot(true);
            UIManager.DestroyWnd(m_UIID);//login界面销毁
            CSingleton<GameLogic>.Singleton.ShowFirstDialog();
            // Loading runs on UICoroutine.uiCoroutine and not on this component, so it can resume
            // after DestroyWnd once this broadcast sets m_WasLoadingFinish.
            Common.Messenger.Messenger.Broadcast("FinishLoading");
        }

        public void OnLoadWorldMapFinish()
        {
            // Hides the world map window, marks the map as ready for Loading and sets the BGM data
            // state.
            m_WorldMapWnd = UIManager.GetUIWnd(UIFlag.ui_world_map);
            m_WorldMapWnd.SetActiveByRoot(false);
            m_WasLoadWorldMapFinish = true;
            AppInterface.BGMModule.GetBGM().SetDataState(true);
        }

        private void OnLoadWorldFinishLoading()
        {
            m_WasLoadingFinish = true;
            // Unsubscribes itself so it runs once per loading pass, then opens the marquee UI.
            Common.Messenger.Messenger.RemoveListener("FinishLoading", OnLoadWorldFinishLoading);
            Common.Messenger.Messenger<bool>.Broadcast("IsOpenMarqueeUI", true);
        }

        /// <summary>
        /// 请求创建角色
        /// </summary>
        private void RequireCreateRole()
        {
            AppInterface.SelectRoleModule.StartSelectRole();
        }

        private void OnLoginStateChange(LoginWndState _data)
        {
            // Each panel shows only for its own state; Loading shows just the progress bar and
            // hides the play button and the privacy widget.
            m_LoginMain.SetActive(_data == LoginWndState.Main);
            if (button_Area != null)
            {
                button_Area.gameObject.SetActive(false);
            }
            m_NoCountWnd.SetActive(_data == LoginWndState.NoCount);
            m_RegisterWnd.SetActive(_data == LoginWndState.Regist);
            m_LoginWnd.SetActive(_data == LoginWndState.ChangeCount);
            m_ProgressBar.gameObject.SetActive(_data == LoginWndState.Loading);
            m_BtnPlay.SetActive(!(_data == LoginWndState.Loading));
            loginMainCtrl.SetPrivacyActive(!(_data == LoginWndState.Loading));
            // The register box is ticked only when entering Regist; every other state unticks it.
            m_CheckBoxReg.value = (_data == LoginWndState.Regist);
        }
        #endregion
        #region  读取主城信息
        /// <summary>
        /// Filled in OnShowWnd and read in OnHideWnd.
        /// </summary>
        string bgmName = "";
        #endregion

        //globallogo
        private void InitLogo()
        {
            LogoGF.SetActive(false);
            LogoVN.SetActive(false);
            LogoTG.SetActive(false);
            LogoYN.SetActive(false);
            LogoXM2.SetActive(false);
            LogoHM.SetActive(false);
            LogoCB.SetActive(false);
            LogoSK.SetActive(false);
            LogoEA.SetActive(false);
            LogoJP.SetActive(false);
        }
        private void ShowLogo()
        {
            LogoEA.SetActive(true);
        }
    }
}
