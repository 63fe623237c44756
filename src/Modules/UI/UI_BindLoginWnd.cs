/*
 * Drives a window where the player enters an account and a password twice and binds them through
 * ClientLogin.BindFacebookToDrarito. The input must pass the static checks CheckAccount and
 * CheckPassword before any request is sent. The JSON reply either shows a tip or sends a reward
 * claim to the server. ClaimBindAccountRewardRes handles that claim's reply by updating player and
 * login state and closing the window. The background texture is loaded on show and released on
 * hide, so it is held only while the window is visible.
 */
using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_BindLoginWnd : UIWndBase
    {
        [SerializeField] private UITexture m_TxBg;
        [SerializeField] private GameObject m_BtnClose;
        [SerializeField] private UIInput m_InputLoginAccount;
        [SerializeField] private UIInput m_InputLoginPassword;
        [SerializeField] private UIInput m_InputLoginPasswordAgain;
        [SerializeField] private GameObject m_BtnBind;

        /// <summary>
        /// Background image handle. It is non-null from the first show until hide, and that null
        /// check is what keeps OnShowWnd from loading it twice.
        /// </summary>
        ImageAssetItem m_AssetBg;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_bindlogin;
        }
        public override void InitWndOnAwake()
        {
            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
            UIEventListener.Get(m_BtnBind).onClick = OnClickBtnBind;
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The close button is hidden while ClientLogin reports IsFaceBookLogin, so in that
            // state the window offers no close button of its own.
            m_BtnClose.SetActive(!CSingleton<ClientLogin>.Singleton.IsFaceBookLogin);

            if (m_AssetBg == null)
            {
                m_AssetBg = new ImageAssetItem("CommonTex/", "panel_bg_new", true, false);
                // The texture is assigned in the load callback, so the background stays empty
                // until loading finishes.
                m_AssetBg.Load(() =>
                {
                    m_TxBg.mainTexture = m_AssetBg.TexObject;
                });
            }
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();

            if (m_AssetBg != null)
            {
                m_AssetBg.Destroy();
                m_AssetBg = null;
            }
            // Cleared after the asset is destroyed so the widget keeps no texture from the
            // released asset; the next show loads it again.
            m_TxBg.mainTexture = null;
        }

        private void OnClickClose(GameObject go)
        {
            Close();
        }
        private void OnClickBtnBind(GameObject go)
        {
            string _account = m_InputLoginAccount.value;
            string _password = m_InputLoginPassword.value;
            string _passwordAgain = m_InputLoginPasswordAgain.value;
            // Checks run in this order: account, then that both password entries match, then
            // password rules. Each failing check shows its own tip and stops, so a click produces
            // at most one validation tip.
            if (CheckAccount(_account))
            {
                if (!_password.Equals(_passwordAgain))
                {
                    UIMessageMgr.ShowMessageTipsById(Localization.Get("两次输入的密码不一致")); //"Two passwords are not same.");
                    return;
                }
                if (CheckPassword(_password) && CheckPassword(_passwordAgain))
                {
                    CSingleton<ClientLogin>.Singleton.BindFacebookToDrarito(_account, _password, (result) => {
                        // A null result counts as a failed request and gets the generic failure
                        // tip.
                        if (result == null)
                        {
                            // 绑定失败
                            UIMessageMgr.ShowMessageTipsById(Localization.Get("绑定失败"));
                            return;
                        }

                        SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse(result);
                        SimpleJSON.JSONNode code = data["Code"];
                        int codeNum = 0;
                        // Success needs a non-empty Code that parses to 0. For example, Code 0
                        // sends the reward claim, while Code 3 falls through to the Message
                        // handling below.
                        int.TryParse(code, out codeNum);
                        if (!string.IsNullOrEmpty(code) && codeNum == 0)
                        {
                            // 绑定成功
                            UIMessageMgr.ShowMessageTipsById(Localization.Get("绑定成功"));

                            GameMsg_C2S_ClaimBindAccountReward msg = new GameMsg_C2S_ClaimBindAccountReward();
                            // The reward is claimed only after a successful bind; its reply
                            // arrives in ClaimBindAccountRewardRes.
                            Common.AppInterface.ClientHandle.SendMsgClaimBindAccountReward(msg, ClaimBindAccountRewardRes);

                            return;
                        }

                        // A server-supplied Message is shown as it is, without localization, and
                        // takes precedence over the generic failure tip.
                        string message = data["Message"];
                        if (!string.IsNullOrEmpty(message))
                        {
                            UIMessageMgr.ShowMessageTips(message);
                            return;
                        }

                        // 绑定失败
                        UIMessageMgr.ShowMessageTipsById(Localization.Get("绑定失败"));
                    });
                }
            }
        }

        void ClaimBindAccountRewardRes(GameMsg_S2C_ClaimBindAccountRewardRes res)
        {
            if (res == null)
                return;

            // Code 0 marks the reward claimed on the local role info, hides the bind button,
            // notifies BindAccountBack listeners and shows the rewarded items, and only then
            // closes this window.
            if (res.m_nMsgCode == 0)
            {
                CSingleton<ClientPlayer>.Singleton.RoleInfo.BindAccountReward = true;

                CSingleton<ClientLogin>.Singleton.SetShowBindAccountBtn(false);
                Common.Messenger.Messenger.Broadcast(Common.Messenger.MessengerEventDef.BindAccountBack);
                UIManager.ShowUISync(UIFlag.ui_item_reward, res.m_listReward);
                Close();
                return;
            }

            // Any other code is turned into a string and used as a localization key; for example,
            // code 12 looks up the text keyed "12".
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }

        //BingLogin
        public static bool CheckAccount(string str)
        {
            // Rules, in order: not empty, at least 6 characters, no Chinese characters as judged
            // by CommonFunc.HasChinese. For example, "abc" fails on length. Each failure shows its
            // tip here, so callers only need the returned bool.
            string _message = "";
            if (str.Length > 0)
            {
                if (str.Length >= 6)
                {
                    if (CommonFunc.HasChinese(str))
                        _message = Localization.Get("帐号含有中文字符");
                    else
                        return true;
                }
                else
                    _message = Localization.Get("帐号不能少于6位");
            }
            else
                _message = Localization.Get("账号不能为空");

            UIMessageMgr.ShowMessageTipsById(_message);
            return false;
        }
        public static bool CheckPassword(string str)
        {
            // Mirrors CheckAccount with password-specific tips. For example, an empty string gets
            // the empty-password tip and a 5-character string gets the too-short tip.
            string _message = "";
            if (str.Length > 0)
            {
                if (str.Length >= 6)
                {
                    if (CommonFunc.HasChinese(str))
                        _message = Localization.Get("密码只能包含字母和数字");
                    else
                        return true;
                }
                else
                    _message = Localization.Get("密码不能少于6位");
            }
            else
                _message = Localization.Get("密码不能为空");

            UIMessageMgr.ShowMessageTipsById(_message);
            return false;
        }
    }
}
