/*
 * Confirmation dialog for ending a marriage: the player must type a random four-character code,
 * and the cost read from system config entry 100 is shown with its currency icon. When the code
 * matches, the dialog closes, and the divorce request is sent only if ClientPlayer's currency
 * check returns true.
 */
using UnityEngine;
using System;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI {
    public class UI_ConfirmBreakMarriage : UI_VagueBackgroundWnd {
        [SerializeField]
        UILabel m_labelCode;
        [SerializeField]
        UIInput m_input;
        [SerializeField]
        UILabel m_identifyCode;
        [SerializeField]
        GameObject m_button;
        [SerializeField]
        UILabel lblPrices;
        [SerializeField]
        UISprite spCurrency;

        string m_code;
        private uint breakPrices;
        MallCurrencyType breakType = MallCurrencyType.MallCurrencyType_Gem;
        UI_ConfirmBreakUpWnd.IHandler m_handler;

        protected override UIFlag UIFlag {
            get { return UIFlag.ui_confirm_break_marriage; }
        }

        public override void InitWndOnStart () {
            base.InitWndOnStart();
            UIEventListener.Get(m_button).onClick = ClickConfirm;
        }

        public override void OnShowWnd (UIWndData wndData) {
            m_handler = wndData.ExData as UI_ConfirmBreakUpWnd.IHandler;
            base.OnShowWnd(wndData);
            ResetValidateCode();
            m_input.value = "";
            //icon
            string[] abstring = Config_t_system_config.Singleton.GetConfig(100u).f_value.Split('|');
            breakPrices = uint.Parse(abstring[1]);
            breakType = (MallCurrencyType)((byte)int.Parse(abstring[0]));
            spCurrency.spriteName = CommonClass.GetCurrencySpriteName(breakType);
            spCurrency.MakePixelPerfect();
            lblPrices.text = abstring[1];
        }

        void ResetValidateCode () {
            m_code = UI_ConfirmBreakUpWnd.GenerateValidateCode(4);
            m_labelCode.text = m_code;
        }

        void ClickConfirm (GameObject go) {
            // The comparison ignores case, so a typed lowercase code matches the uppercase letters
            // shown; a mismatch draws a fresh code.
            if (m_input.value.ToLowerInvariant() != m_code.ToLowerInvariant()) {
                UIMessageMgr.ShowMessageTips(Localization.Get("验证码不正确"));
                ResetValidateCode();
            } else {
                // The dialog closes before the currency check, so it is gone whichever way that
                // check goes.
                OnClickClose(null);
                if (CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(breakType, breakPrices, false)) {
                    CSingleton<ClientCouple>.Singleton.SendMsgApplyForDivorce();
                }
            }
        }
    }
}
