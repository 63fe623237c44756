/*
 * Lets the player write a love letter to a target player in a chosen style. The caller passes a
 * Content object as the window's extra data. OnShowWnd stores it, and Reset shows a placeholder
 * along with the player's own name and sex in that style. On confirm, the message is checked, the
 * style's cost is read from sundry config and checked against the player's currency, and only then
 * is the request sent. A wait indicator shows until the server answers.
 */
using System;
using ClientData;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_WriteLoveLetterWnd : UI_LoveLetterWnd
    {
        /// <summary>
        /// Carries the target role id and the letter style, handed over as window extra data.
        /// </summary>
        public class Content
        {
            public UInt32 TargetId;
            public ClientCouple.LoveLetterStyle Style;

            public Content(UInt32 targetId, ClientCouple.LoveLetterStyle style)
            {
                this.TargetId = targetId;
                this.Style = style;
            }
        }

        [SerializeField]
        private UIInput m_input;

        private Content m_content;

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_write_love_letter; }
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            // Any edit restores full opacity, undoing the dimmed placeholder colour that Reset
            // sets.
            this.m_input.onChange.Add(new EventDelegate(delegate()
            {
                m_input.label.color = Color.white;
            }));
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // ExData must be a Content; any other type makes this cast throw.
            this.m_content = (Content)wndData.ExData;
            this.Reset();
        }

        private void Reset()
        {
            // Half alpha marks the localized placeholder text until the player types.
            this.m_input.label.color = new Color(1, 1, 1, 0.5f);
            this.m_input.label.text = Localization.Get("Custom.38");
            this.m_input.value = "";
            var role = CSingleton<ClientPlayer>.Singleton.RoleInfo;
            this.Reset(m_content.Style, role.RoleName, role.RoleSex);
        }

        protected override void OnClickConfirm(GameObject go)
        {
            var message = m_input.value;
            if (string.IsNullOrEmpty(message))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("Custom.39"));
                return;
            }
            UInt32 cost;
            ClientData.MallCurrencyType costCurrency;
            // 检查自己的货币是否足够
            switch (this.m_content.Style)
            {
                // Each style reads its own sundry entry for price and currency. If f_Value does
                // not parse, TryParse leaves cost at 0. If the currency check fails, the window
                // closes without sending anything.
                case ClientCouple.LoveLetterStyle.Normal:
                    {
                        Item_t_sundry sundryCfg = Config_t_sundry.Singleton.configDic[21u];
                        UInt32.TryParse(sundryCfg.f_Value, out cost);
                        costCurrency = (ClientData.MallCurrencyType)sundryCfg.f_CurrencyType;
                        if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(costCurrency, cost, false))
                        {
                            this.CloseWindow();
                            return;
                        }
                        break;
                    }
                case ClientCouple.LoveLetterStyle.Special:
                    {
                        Item_t_sundry sundryCfg = Config_t_sundry.Singleton.configDic[22u];
                        UInt32.TryParse(sundryCfg.f_Value, out cost);
                        costCurrency = (ClientData.MallCurrencyType)sundryCfg.f_CurrencyType;
                        if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(costCurrency, cost, false))
                        {
                            this.CloseWindow();
                            return;
                        }
                        break;
                    }
                default:
                    // Styles other than Normal and Special are rejected before any request is
                    // sent.
                    throw new System.InvalidOperationException();
            }

            // The wait indicator stays up until one of the two callbacks hides it, and both
            // callbacks then close the window.
            UIMessageMgr.ShowMsgWait(true, "");
            Common.AppInterface.ClientHandle.SendMsg_Couple_SendCoupleRequest(m_content.TargetId, (byte)m_content.Style, message,
                delegate(JallaRa.GameMSG_S2C_SendCoupleRequestSuc sucMsg)
                {
                    UIMessageMgr.ShowMsgWait(false, "");
                    UIMessageMgr.ShowMessageTips(Localization.Get("已成功向对方表白，耐心等待对方的回复哦"));
                    this.CloseWindow();
                },
                delegate(JallaRa.GameMsg_S2C_SendCoupleRequestFail failMsg)
                {
                    UIMessageMgr.ShowMsgWait(false, "");
                    // The server's error string is used directly as a localization key.
                    UIMessageMgr.ShowMessageTips(Localization.Get(failMsg.m_strError));
                    this.CloseWindow();
                });
        }

        protected override void OnClickCancel(GameObject go)
        {
            this.CloseWindow();
        }
    }
}
