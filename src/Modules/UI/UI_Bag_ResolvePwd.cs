/*
 * A password dialog for item decomposition that runs in one of five modes: set, change, remove,
 * resolve or quick resolve. The mode comes in as the window's extra data, or from the
 * change/remove toggle buttons, and is kept in the static ShowType. ChangeWndState reads that mode
 * to choose the input panel, texts and button sizes, and OnOKClick reads it again to decide what
 * to do. Set, change and remove go through ClientItem.DecomposeCode and update the cached password
 * in its callback. Resolve modes only compare the input with the cached password and then
 * broadcast a message.
 */
using ClientData;
using Common;
using System;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Bag_ResolvePwd : UI_AutoSortDepthWnd
    {
        [SerializeField]
        private UITexture m_TxBg;
        [SerializeField]
        private UILabel Title;
        [SerializeField]
        private UIInput Input;
        [SerializeField]
        private GameObject BtnClose;
        [SerializeField]
        private GameObject BtnOK;
        [SerializeField]
        private GameObject BtnCancel;
        [SerializeField]
        private GameObject m_ForgetPwd;
        [SerializeField]
        private GameObject m_BtnForgetPwd;
        [SerializeField]
        private GameObject m_ChangePwd;
        [SerializeField]
        private UISprite m_BtnChangePwd;
        [SerializeField]
        private UISprite m_BtnRemovePwd;
        [SerializeField]
        private Transform SetWnd;
        [SerializeField]
        private UILabel Tip;
        [SerializeField]
        private UILabel Hint;
        [SerializeField]
        private UIInput Pwd;
        [SerializeField]
        private Transform ChangeWnd;
        [SerializeField]
        private UILabel Tip1;
        [SerializeField]
        private UIInput Pwd1;
        [SerializeField]
        private UILabel Tip2;
        [SerializeField]
        private UIInput Pwd2;
        private MainImageAssetItem m_AssetBg;

        /// <summary>
        /// Message names broadcast by OnOKClick once the typed password matches the cached one in
        /// Resolve or QuickResolve mode; listeners are registered elsewhere under the same strings.
        /// </summary>
        public const string Str_OnResolveItemByPwd = "Str_OnResolveItemByPwd";
        public const string Str_OnQuickResolve = "Str_OnQuickResolve";

        public const string Str_BagDiscolorChange = "Str_BagDiscolorChange";

        /// <summary>
        /// Static, so one mode value is shared by every instance and keeps its value after the
        /// window closes until the next OnShowWnd or toggle click overwrites it.
        /// </summary>
        [HideInInspector]
        public static ShowResolvePwdType ShowType;

        protected override UIFlag UIFlag => UIFlag.ui_bag_resolve;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake(); 
            UIEventListener.Get(this.BtnOK).onClick = OnOKClick;
            UIEventListener.Get(this.BtnClose).onClick = OnCloseClick;
            UIEventListener.Get(this.BtnCancel).onClick = OnCloseClick;
            UIEventListener.Get(this.m_BtnForgetPwd).onClick = OnForgetPwdClick;
            UIEventListener.Get(m_BtnChangePwd.gameObject).onClick = OnChangePwdClick;
            UIEventListener.Get(m_BtnRemovePwd.gameObject).onClick = OnRemovePwdClick;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The caller must pass a ShowResolvePwdType as ExData; the cast throws if ExData holds
            // anything else or is null.
            ShowType = (ShowResolvePwdType)wndData.ExData;

            // The background texture loads only once per showing; OnHideWnd destroys it and clears
            // the field so the next show loads it again.
            if (m_AssetBg == null)
            {
                m_AssetBg = new MainImageAssetItem("CommonTex/", "panel_bg_new", true, false);
                m_AssetBg.Load(delegate ()
                {
                    m_TxBg.mainTexture = m_AssetBg.TexObject;
                });
            }

            // Called only after ShowType is set, because every panel and label choice below
            // depends on it.
            ChangeWndState();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            if (m_AssetBg != null)
            {
                m_AssetBg.Destroy();
                m_AssetBg = null;
            }
        }

        /// <summary>
        /// Each mode first checks the input locally against the cached ClientItem.ResolvePwd; the
        /// server is contacted only for set, change and remove, and the window closes only on
        /// success.
        /// </summary>
        public void OnOKClick(GameObject go)
        {
            switch (ShowType)
            {
                case ShowResolvePwdType.Set:
                    {
                        string pwd = Pwd.value;
                        if (string.IsNullOrEmpty(pwd))
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("请输入分解密码")); return;
                        }
                        // DecomposeCode takes the old password first and the new one second; here
                        // there is no old one. The cache is updated and the window closed only
                        // inside the callback, so a request that never calls back leaves both
                        // untouched.
                        CSingleton<ClientItem>.Singleton.DecomposeCode("", pwd, () =>
                        {
                            CSingleton<ClientItem>.Singleton.ResolvePwd = pwd; OnCloseClick(go);
                            UIMessageMgr.ShowMessageTips(Localization.Get("分解密码设置成功"));
                        });
                        break;
                    }
                case ShowResolvePwdType.Change:
                    {
                        if (string.IsNullOrEmpty(Pwd1.value) || string.IsNullOrEmpty(Pwd2.value))
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("请输入原密码和新密码!")); return; 
                        }
                        // The old password is checked against the cached value before any request
                        // is sent; a mismatch shows an error and keeps the window open.
                        if (CSingleton<ClientItem>.Singleton.ResolvePwd.Equals(Pwd1.value))
                        {
                            // The cache takes Pwd2.value as it stands when the callback runs, not
                            // when the button was pressed.
                            CSingleton<ClientItem>.Singleton.DecomposeCode(Pwd1.value, Pwd2.value, () => { CSingleton<ClientItem>.Singleton.ResolvePwd = Pwd2.value; UIMessageMgr.ShowMessageTips(Localization.Get("修改分解密码成功")); OnCloseClick(go); });
                        }
                        else
                        { 
                            UIMessageMgr.ShowMessageTips(Localization.Get("原密码输入错误!"));
                        }
                        break;
                    }
                case ShowResolvePwdType.Remove:
                    {
                        if (string.IsNullOrEmpty(Pwd.value))
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("请输入分解密码")); return;
                        }
                        if (CSingleton<ClientItem>.Singleton.ResolvePwd.Equals(Pwd.value))
                        {
                            // On success this deletes the "ResolvePwd" PlayerPrefs key rather than
                            // assigning the cached field.
                            CSingleton<ClientItem>.Singleton.DecomposeCode(Pwd.value, "", () => { PlayerPrefs.DeleteKey("ResolvePwd"); OnCloseClick(go); UIMessageMgr.ShowMessageTips(Localization.Get("已取消分解密码")); });
                        }
                        else
                        { 
                            UIMessageMgr.ShowMessageTips(Localization.Get("密码输入错误!"));
                        }
                        break;
                    }
                case ShowResolvePwdType.Resolve:
                    {
                        if (string.IsNullOrEmpty(Pwd.value))
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("请输入分解密码")); return;
                        }
                        if (CSingleton<ClientItem>.Singleton.ResolvePwd.Equals(Pwd.value))
                        {
                            // The window is closed and the previous UI is requested before the
                            // broadcast, so listeners run with this dialog already gone.
                            OnCloseClick(go);
                            Common.Messenger.Messenger.Broadcast(Str_OnResolveItemByPwd); 
                        }
                        else
                        { 
                            UIMessageMgr.ShowMessageTips(Localization.Get("密码输入错误!"));
                        }
                        break;
                    }
                case ShowResolvePwdType.QuickResolve:
                    {
                        if (string.IsNullOrEmpty(Pwd.value))
                        { 
                            UIMessageMgr.ShowMessageTips(Localization.Get("请输入分解密码")); return;
                        }

                        if (CSingleton<ClientItem>.Singleton.ResolvePwd.Equals(Pwd.value))
                        {
                            OnCloseClick(go);
                            Common.Messenger.Messenger.Broadcast(Str_OnQuickResolve);
                        }
                        else
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("密码输入错误!"));
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Shared by the close and cancel buttons and by every success path: it closes this window
        /// and then synchronously shows the window recorded in PreUIID.
        /// </summary>
        public void OnCloseClick(GameObject go)
        {
            Close();
            UIManager.ShowUISync(PreUIID, null);
        }

        /// <summary>
        /// Sets every visible element from ShowType alone, so it can be called again whenever the
        /// mode changes without reopening the window.
        /// </summary>
        public void ChangeWndState()
        {
            // The forgot-password link and the change/remove toggles appear only in Change and
            // Remove modes; Set and the resolve modes hide them.
            m_ForgetPwd.SetActive(ShowType == ShowResolvePwdType.Change || ShowType == ShowResolvePwdType.Remove);
            m_ChangePwd.SetActive(ShowType == ShowResolvePwdType.Change || ShowType == ShowResolvePwdType.Remove);

            // The toggle for the active mode is drawn at 105×105 and the other at 70×70. For
            // example, in Remove mode the change button is 70 and the remove button 105.
            m_BtnChangePwd.width = ShowType == ShowResolvePwdType.Change ? 105 : 70;
            m_BtnChangePwd.height = ShowType == ShowResolvePwdType.Change ? 105 : 70;

            m_BtnRemovePwd.width = ShowType == ShowResolvePwdType.Remove ? 105 : 70;
            m_BtnRemovePwd.height = ShowType == ShowResolvePwdType.Remove ? 105 : 70;

            switch (ShowType)
            {
                case ShowResolvePwdType.Set:
                    {
                        SetWnd.gameObject.SetActive(true);
                        ChangeWnd.gameObject.SetActive(false);
                        Title.text = Localization.Get("设置密码");
                        Tip.text = Localization.Get("请设置分解密码:");
                        // Only Set mode writes Hint; the other modes leave whatever text it held
                        // before.
                        Hint.text = Localization.Get("最多六个数字");
                        break;
                    }
                case ShowResolvePwdType.Change:
                    {
                        SetWnd.gameObject.SetActive(false);
                        ChangeWnd.gameObject.SetActive(true);
                        Title.text = Localization.Get("修改密码");
                        Tip1.text = Localization.Get("请输入旧的分解密码:");
                        Tip2.text = Localization.Get("请输入新的分解密码:");
                        break;
                    }
                case ShowResolvePwdType.Remove:
                    {
                        SetWnd.gameObject.SetActive(true);
                        ChangeWnd.gameObject.SetActive(false);
                        Title.text = Localization.Get("取消密码");
                        Tip.text = Localization.Get("请输入分解密码:");
                        break;
                    }
                case ShowResolvePwdType.Resolve:
                    {
                        SetWnd.gameObject.SetActive(true);
                        ChangeWnd.gameObject.SetActive(false);
                        Title.text = Localization.Get("提示");
                        Tip.text = Localization.Get("请输入分解密码:");
                        break;
                    }
                case ShowResolvePwdType.QuickResolve:
                    {
                        SetWnd.gameObject.SetActive(true);
                        ChangeWnd.gameObject.SetActive(false);
                        Title.text = Localization.Get("提示");
                        Tip.text = Localization.Get("请输入分解密码:");
                        break;
                    }
            }
        }

        /// <summary>
        /// Shows an OK-only message box with a localized notice and no callback; no password state
        /// changes.
        /// </summary>
        private void OnForgetPwdClick(GameObject go)
        {
            string forgetPwdTips = Localization.Get("忘记密码请前往官方论坛联系客服人员找回");
            UIMessageMgr.ShowMessageBoxNew(MsgBoxType.OK, "", forgetPwdTips, null, null, null);
        }

        /// <summary>
        /// The toggles switch the mode in place; any text already typed into the inputs stays as it
        /// is.
        /// </summary>
        private void OnChangePwdClick(GameObject go)
        {
            ShowType = ShowResolvePwdType.Change;
            ChangeWndState();
        }

        private void OnRemovePwdClick(GameObject go)
        {
            ShowType = ShowResolvePwdType.Remove;
            ChangeWndState();
        }
    }
}
