/*
 * Lets the player buy extra sacrifice attempts with gems. On click, remaining purchases are the
 * VIP level's allowance minus those already bought. With none left, the player is offered the VIP
 * window. Otherwise the price from god constant entry 1 is checked against the gem balance. Only
 * after a confirmation box is the buy request sent, with a wait indicator. On success, the
 * server's bought and left counts are stored, the label is refreshed, the dance group event fires
 * with false and "BuyFetaTimesRes" is broadcast.
 */
using UnityEngine;
using JallaRa;
using ClientData;
using JallaRa.Network.Utility;
using Common.Messenger;

namespace Modules.UI
{
    public class BuyFetaTimesCtrl : MonoBehaviour
    {
        [SerializeField]
        private GameObject addBtn;
        [SerializeField]
        private UILabel timesLbl;

        void Start()
        {
            UIEventListener.Get(addBtn).onClick = OnClickAddBtn;
        }

        private void OnClickAddBtn(GameObject go)
        {
            var playerInfo = Config_t_vip.Singleton.GetConfig(CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel);
            if (playerInfo != null)
            {
                // For example, an allowance of 5 with 2 already bought gives 3. That value is
                // shown in the confirmation text.
                byte leftTimes = (byte)(playerInfo.f_SacrificeBuyNum - CSingleton<ClientDanceRegiment>.Singleton.GodSacrificeBuyCount);
                // 提示前往提升VIP
                if (leftTimes <= 0)
                {
                    Callback confirmCB = () =>
                    {
                        UIManager.ShowUISync(UIFlag.ui_vip);
                    };
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("次数不足,提升VIP等级可增加次数。是否前去提升VIP等级？"), confirmCB, null);
                    return;
                }

                uint price = Config_t_god_constant.Singleton.GetConfig(1).f_SacrificeExtraNumPrice;
                // When the helper reports too little currency, the click ends here without a
                // request.
                if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gem, price))
                {
                    return;
                }

                GameHelper.ShowMsgBoxWithCurrency(string.Format(Localization.Get("BuyFetaTimes"), price, leftTimes), 1, delegate
                {
                    UIMessageMgr.ShowMsgWait(true, "");
                    Common.AppInterface.ClientHandle.SendMsgGod_BuySacrificeCount(new GameMsg_C2S_God_BuySacrificeCount(), delegate(GameMsg_S2C_God_BuySacrificeCountRes res)
                    {
                        // The wait indicator closes on every reply. A non-zero message code leaves
                        // the cached counts and label unchanged.
                        UIMessageMgr.ShowMsgWait(false, "");
                        if (res.m_nMsgCode == 0)
                        {
                            CSingleton<ClientDanceRegiment>.Singleton.GodSacrificeBuyCount = (byte)res.m_nBuyCount;
                            CSingleton<ClientDanceRegiment>.Singleton.GodSacrificeLeftCount = (byte)res.m_nCount;
                            RefreshLeftTimes();
                            CSingleton<ClientDanceRegiment>.Singleton.DanceRegimentEvent?.Invoke(false);
                            Messenger.Broadcast("BuyFetaTimesRes");
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Shows the cached left count, so it reflects only what the last successful purchase or
        /// other writer stored.
        /// </summary>
        public void RefreshLeftTimes()
        {
            timesLbl.text = string.Format(Localization.Get("TodayLeftTimes"), CSingleton<ClientDanceRegiment>.Singleton.GodSacrificeLeftCount);
        }
    }
}
