/*
 * Confirm window for buying one unit of a mall good at its permanent price. CreateWnd packs the
 * item id into QuickBuyExData. OnShowWndEx looks up the goods by that id and fills in the name,
 * description, currency, first price and icon. Confirming calls GameHelper.QuickBuyItem for one
 * unit. On its callback the window shows the rewards with the bought item first, broadcasts
 * "ShowMsgBuyComplete" and closes.
 */
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_QuickBuySingleWnd : UI_AutoSortDepthExBase
    {
        [SerializeField]
        private UILabel lblName = null;
        [SerializeField]
        private UILabel lblDes = null;
        [SerializeField]
        private UISprite sprCurrency = null;
        [SerializeField]
        private UILabel lblPrice = null;
        [SerializeField]
        private UITextureEx texIconBg = null;
        [SerializeField]
        private UITextureEx texIcon = null;

        private ClientGoodsData goodsData = null;

        /// <summary>
        /// The count is fixed at 1, and the id is used both as the mall goods id and as the icon
        /// id.
        /// </summary>
        public static void CreateWnd(uint itemID, System.Action onBuyFinished = null)
        {
            UI_QuickBuyWnd.QuickBuyExData exdata = new UI_QuickBuyWnd.QuickBuyExData();
            exdata.buyID = itemID;
            exdata.buyCount = 1;
            exdata.fromType = UI_QuickBuyWnd.QuickBuyExData.eFromType.None;
            exdata.OnBuyFinished = onBuyFinished;
            UIManager.ShowUISync(UIFlag.ui_quick_buy, UIFlag.ui_quick_buy_single, UIFlag.none, false, exdata);
        }

        protected override UIFlag UIFlag { get { return UIFlag.ui_quick_buy_single; } }

        protected override void OnShowWndEx(UIWndData wndData)
        {
            var exdata = wndData.ExData as UI_QuickBuyWnd.QuickBuyExData;
            // The goods are kept for OnClickConfirm, which reads their ItemID.
            goodsData = CSingleton<ClientMall>.Singleton.GetGoodsByID(exdata.buyID);
            lblName.text = goodsData.ItemData.ConfigData.f_Name;
            lblDes.text = goodsData.ItemData.ConfigData.f_Description;
            sprCurrency.spriteName = CommonClass.GetCurrencySpriteName(goodsData.CurrencyType);
            // Only FirstPrice's current price is shown.
            lblPrice.text = goodsData.FirstPrice.CurrentPrice.ToString();
            texIcon.SetIconTexture(exdata.buyID);
            texIconBg.SetMainTexture("CommonTex/", "bg_icon_pink");
        }

        protected override void OnClickConfirm(GameObject go)
        {
            GameHelper.QuickBuyItem(goodsData.ItemID, 1, ePriceType.ePriceType_Permanent, false, delegate (byte r, List<RewardItemElem> list)
            {
                RewardItemElem elem = new RewardItemElem() { m_nItemID = goodsData.ItemID, m_nCount = 1 };
                // Inserted at index 0 so the bought item is listed before whatever the purchase
                // callback returned.
                list.Insert(0, elem);
                Modules.UI.UI_ItemRewardWnd.Create(list);
                Common.Messenger.Messenger.Broadcast("ShowMsgBuyComplete");
                base.OnClickClose(null);
            });
        }
    }
}
