/*
 * A popup for buying one extra order slot for the week with gems. On start it reads how many times
 * the player has bought this week from the courtyard's current home info. It shows the remaining
 * count against the configured total and the gem cost for the next purchase, taken by indexing the
 * cost array with that count.
 */
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;


namespace Modules.UI
{
    public class UI_Courtyard_Order_BuyAvaliableTimes : UI_PopupWnd
    {

        [SerializeField]
        private UITextureEx bg;
        [SerializeField]
        private UILabel times;
        [SerializeField]
        private UILabel price;

        CurrencyItem currency;
        int m_nWeekBuyOrders;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_courtyard_order_buyAvaliableTimes;
        }

        void OnDestroy()
        {
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            bg.SetMainTexture("CommonTex", "panel_bg_new");
            // The weekly purchase count is read once at start; the index into the cost array and
            // the limit check both use this value.
            m_nWeekBuyOrders = (int)CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nWeekBuyOrders;
            uint currentTimes = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nWeekBuyOrders;
            RefreshTimes(currentTimes);
            // The cost of the next purchase depends on how many were already bought. For example,
            // a count of 1 shows BuyOrderAvaliableTimesCost[1].
            price.text = Config_t_home_constant.Singleton.Array[0].BuyOrderAvaliableTimesCost[m_nWeekBuyOrders].ToString();
        }

        protected override void OnClickBtnOk(GameObject go)
        {
            // Purchases are accepted only while the weekly count is 2 or less; otherwise a message
            // says the weekly purchases are used up.
            if (m_nWeekBuyOrders <= 2)
            {
                currency = new CurrencyItem();
                currency.currencyType = MallCurrencyType.MallCurrencyType_Gem;
                currency.count = Config_t_home_constant.Singleton.Array[0].BuyOrderAvaliableTimesCost[m_nWeekBuyOrders];

                // The gem check is passed true, and the method returns early when it reports a
                // shortage.
                if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gem,
                        currency.count, true))
                {
                    return;
                }
                // Requests exactly one slot and closes without waiting for the reply.
                CSingleton<ClientCourtyard>.Singleton.SendBuyOrderTimes(1);
                CloseWnd();
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您本周的购买次数已用尽"));
            }
        }

        private void RefreshTimes(uint currentTimes)
        {
            string originTimes = Config_t_home_constant.Singleton.Array[0].f_OrderNumEx.ToString();
            // Remaining equals the configured total minus the count bought. For example, a total
            // of 3 with 1 bought shows "2/3".
            uint leftTimes = uint.Parse(originTimes) - currentTimes;
            times.text = string.Format("{0}/{1}", leftTimes.ToString(), originTimes);
        }

    }
}
