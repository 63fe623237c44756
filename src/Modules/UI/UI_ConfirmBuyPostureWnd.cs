/*
 * Purchase confirmation for an animation card passed in as ExData. It shows the card item's icon,
 * name, description, mall price and duration in days, and buys one permanent copy on confirm. The
 * icon asset returned by LoadItemIcon is kept so that OnDisable can release it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI {
    public class UI_ConfirmBuyPostureWnd : UI_VagueBackgroundWnd {
        [SerializeField]
        UITexture m_textureIcon;
        [SerializeField]
        UILabel m_labelName;
        [SerializeField]
        UILabel m_labelDescription;
        [SerializeField]
        UIToggle[] m_toggleType;
        [SerializeField]
        UISprite m_spritePrice;
        [SerializeField]
        UILabel m_labelPrice;
        [SerializeField]
        GameObject m_btnConfirm;
        [SerializeField]
        GameObject m_btnCancel;
        [SerializeField]
        UILabel m_labelTime;

        private Common.MainImageAssetItem m_iconAsset;

        protected override UIFlag UIFlag {
            get {
                return UIFlag.ui_confirm_buy_posture;
            }
        }

        private Item_t_animation_card m_cardConfig;

        public override void InitWndOnAwake () {
            base.InitWndOnAwake();

            UIEventListener.Get(m_btnConfirm).onClick = OnClickConfirm;
            UIEventListener.Get(m_btnCancel).onClick = OnClickCancel;

            for (int i = 0; i < m_toggleType.Length; i++) {
                var toggle = m_toggleType[i];
                // A copy of i is captured because every lambda would otherwise share the loop
                // variable and see its final value.
                var index = i;
                toggle.onChange.Add(new EventDelegate(() => {
                    // onChange also fires when a toggle turns off; only the toggle being switched
                    // on updates the price.
                    if (toggle.value) {
                        SelectPrice(index);
                    }
                }));
            }
        }

        void OnClickConfirm (GameObject go) {
            // After the purchase callback, the window closes and the "ShowMsgBuyComplete" message
            // is broadcast for other listeners.
            GameHelper.QuickBuyItem(m_cardConfig.f_item, 1, ePriceType.ePriceType_Permanent, true, (byte r, List<JallaRa.RewardItemElem> list) => {
                CloseWindow();
                Messenger.Broadcast("ShowMsgBuyComplete");
            });
        }

        void OnClickCancel (GameObject go) {
            CloseWindow();
        }

        void SelectPrice (int index) {
            var goods = CSingleton<ClientMall>.Singleton.GetGoodsByID(m_cardConfig.f_item);
            // When the mall has no goods for the item, the label shows 0 instead of failing.
            var price = goods == null ? 0 : goods.HighestPrices.OriginalPrice;
            m_labelPrice.text = price.ToString();
        }

        public override void OnShowWnd (UIWndData wndData) {
            // This is a direct cast, so ExData must be an Item_t_animation_card; anything else
            // throws before the window shows.
            m_cardConfig = (Item_t_animation_card)wndData.ExData;
            base.OnShowWnd(wndData);
            Reset();
        }

        void Reset () {
            var item = Config_t_item.Singleton.GetConfig(m_cardConfig.f_item);
            GameHelper.LoadItemIcon(item, (Texture2D tex, MainImageAssetItem asset) => {
                m_textureIcon.mainTexture = tex;
                m_iconAsset = asset;
            });
            m_labelName.text = item.f_Name;
            m_labelDescription.text = item.f_Description;

            SelectPrice(0);

            // f_Gene is a comma list whose third field is a duration in seconds; with fewer than
            // three fields or an unparsable value, seconds stays 0 and the label shows 0 days.
            var sges = item.f_Gene.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            int seconds = 0;
            if (sges.Length > 2) {
                int.TryParse(sges[2], out seconds);
            }
            // TotalDays is truncated: 259200 seconds gives 3 days, and 90000 seconds gives 1.
            var days = (int)TimeSpan.FromSeconds(seconds).TotalDays;
            m_labelTime.text = string.Format(Localization.Get("时间：{0}天"), days);
        }

        void OnDisable () {
            if (m_iconAsset != null) {
                m_iconAsset.Destroy();
                m_iconAsset = null;
            }
        }
    }
}
