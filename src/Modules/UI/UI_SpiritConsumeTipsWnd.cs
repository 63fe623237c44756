/*
 * Shows a confirm popup that offers to cover a point-ticket shortfall with gems, but only while
 * the client setting for this tip is on. CreateWnd packs the two callbacks and the needed amount
 * into a TipsParam and passes it as the window's extra data. OnShowWnd reads that data back to
 * fill in the label, and the OK, cancel and top-close handlers run the stored callbacks. Hiding
 * the window writes the checkbox back into the setting, so a ticked box stops later CreateWnd
 * calls from showing it.
 */
using System;
using UIAnimation;
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_SpiritConsumeTipsWnd : UI_PopupWnd
    {
        /// <summary>
        /// Carries the caller's callbacks and the total price from CreateWnd to OnShowWnd through
        /// the window data's ExData.
        /// </summary>
        private class TipsParam
        {
            public Action okReturn;
            public Action cancelReturn;

            public uint needPrice;
        }

        [SerializeField]
        private UITextureEx m_Tex_Bg;
        [SerializeField]
        private UICheckBox checkBoxTips;
        [SerializeField]
        private UILabel lblContent;

        private TipsParam returnParam;

        /// <summary>
        /// Returns true only when the window was requested. When the tip setting is off, it shows
        /// nothing, runs neither callback and returns false.
        /// </summary>
        public static bool CreateWnd(Action okReturn,Action cancelReturn,uint needCount)
        {
            if(CSingleton<ClientSetting>.Singleton.IsOpenSpiritPtToGemTips())
            {
                TipsParam param = new TipsParam();
                param.okReturn = okReturn;
                param.cancelReturn = cancelReturn;
                param.needPrice = needCount;
                UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_consume_tips, UIFlag.none, false, param);
                return true;
            }
            return false;
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_consume_tips;
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData.ExData != null)
            {
                returnParam = (TipsParam)wndData.ExData;

                uint pointTicketPrice = CSingleton<ClientPlayer>.Singleton.GetCurrencyCount(MallCurrencyType.MallCurrencyType_Pt);
                // The gem count is the shortfall divided by ten and rounded down. For example, a
                // need of 250 with 100 tickets owned gives 150 / 10 = 15 gems.
                int gemPrice = Mathf.FloorToInt((float)(returnParam.needPrice - pointTicketPrice) / 10f);
                lblContent.text = string.Format(Localization.Get("　　当前点券余额不足，是否使用{0}钻石补足？"), gemPrice.ToString());
                m_Tex_Bg.SetMainTexture("CommonTex/", "panel_bg_new",true);
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // The checkbox value is stored inverted, so a ticked box turns the tip off.
            CSingleton<ClientSetting>.Singleton.SetOpenSpiritPtToGemTipsState(!checkBoxTips.value);
        }

        protected override void OnClickBtnOk(GameObject go)
        {
            base.OnClickBtnOk(go);
            if(returnParam !=null && returnParam.okReturn !=null)
            {
                returnParam.okReturn();
            }
        }

        protected override void OnClickCannel(GameObject go)
        {
            base.OnClickCannel(go);
            if (returnParam != null && returnParam.cancelReturn != null)
            {
                returnParam.cancelReturn();
            }
        }

        /// <summary>
        /// Closing through the top button counts as a cancel and runs the same cancel callback.
        /// </summary>
        protected override void OnClickBtnTopClose(GameObject go)
        {
            base.OnClickBtnTopClose(go);
            if (returnParam != null && returnParam.cancelReturn != null)
            {
                returnParam.cancelReturn();
            }
        }
    }
}
