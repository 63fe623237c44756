/*
 * Lets the player pick a normal or special love letter to send to the role whose uint ID arrives
 * as ExData. Prices and currency icons for the two styles come from sundry config entries 21 and
 * 22. Either choice opens the letter-writing window with a Content holding the target and the
 * chosen style.
 */
using UnityEngine;
using Common;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI {
    public class UI_ExpressLoveWnd : UI_VagueBackgroundWnd {
        [SerializeField]
        GameObject m_normalExpress;
        [SerializeField]
        GameObject m_specialExpress;
        [SerializeField]
        UILabel m_labelPriceNormal;
        [SerializeField]
        UILabel m_labelPriceSpecial;
        [SerializeField]
        UISprite m_spritePriceNormal;
        [SerializeField]
        UISprite m_spritePriceSpecial;

        uint m_targetId;

        /// <summary>
        /// Looks the role up in the friend list and returns its online flag; a role not found there
        /// is reported as online.
        /// </summary>
        public static bool IsOnline (uint roleid) {
            var list = CSingleton<ClientFriend>.Singleton.ListFriend;
            for (int i = 0; i < list.Count; i++) {
                var item = list[i];
                if (item.RoleID == roleid) {
                    return item.IsOnline;
                }
            }
            return true;
        }

        static string GetPriceIcon (Item_t_sundry config) {
            // Currency types 1, 2 and 3 map to the gem, pt and gold sprites; any other value also
            // falls back to the gold sprite.
            switch (config.f_CurrencyType) {
                case 1:
                    return "new/gem";
                case 2:
                    return "new/pt";
                case 3:
                    return "new/gold";
                default:
                    return "new/gold";
            }
        }

        protected override UIFlag UIFlag {
            get {
                return UIFlag.ui_express_love;
            }
        }

        public override void InitWndOnStart () {
            base.InitWndOnStart();
            UIEventListener.Get(m_normalExpress).onClick = ClickNormalExpress;
            UIEventListener.Get(m_specialExpress).onClick = ClickSpecialExpress;
        }

        public override void OnShowWnd (UIWndData wndData) {
            base.OnShowWnd(wndData);

            // Unboxing requires ExData to be a boxed uint; a different numeric type throws
            // InvalidCastException.
            m_targetId = (uint)wndData.ExData;

            // Indexing configDic throws KeyNotFoundException if entry 21 or 22 is absent; the
            // price labels show f_Value exactly as stored.
            var normalConfig = Config_t_sundry.Singleton.configDic[21u];
            var specialConfig = Config_t_sundry.Singleton.configDic[22u];
            m_labelPriceNormal.text = normalConfig.f_Value;
            m_labelPriceSpecial.text = specialConfig.f_Value;
            m_spritePriceNormal.spriteName = GetPriceIcon(normalConfig);
            m_spritePriceSpecial.spriteName = GetPriceIcon(specialConfig);
        }

        void ClickNormalExpress (GameObject go) {
            var content = new UI_WriteLoveLetterWnd.Content(m_targetId, ClientCouple.LoveLetterStyle.Normal);
            // The two click handlers differ only in the LoveLetterStyle placed in Content.
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_write_love_letter, UIFlag.ui_express_love, false, content, UIFlag.ui_express_love);
        }

        void ClickSpecialExpress (GameObject go) {
            var content = new UI_WriteLoveLetterWnd.Content(m_targetId, ClientCouple.LoveLetterStyle.Special);
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_write_love_letter, UIFlag.ui_express_love, false, content, UIFlag.ui_express_love);
        }
    }
}
