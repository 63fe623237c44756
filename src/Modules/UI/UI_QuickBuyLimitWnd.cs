/*
 * Quick-buy window for one entry of a limited-time purchase activity. buyID selects the activity
 * config, buyCount becomes the purchase cap, and the first reward item for the player's sex is the
 * product shown. Confirming checks currency against the discounted total and sends the purchase.
 * On success it shows one reward entry per unit bought, reports the count to the caller and
 * closes.
 */
using System;
using System.Collections.Generic;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine;

namespace Modules.UI
{
    public class UI_QuickBuyLimitWnd : UI_QuickBuyWnd
    {
        [SerializeField]
        private UISprite m_SpriteCurrency;
        [SerializeField]
        private UILabel m_LblTimes;

        [SerializeField]
        private UISprite m_SpriteOldCurrency;
        [SerializeField]
        private UILabel m_LblOldCurrency;

        Item_t_activity_Limitedtimepurchase m_Config;
        //限时购的Config商品活动被客户端写死为只能一个物品。
        RewardItemElem m_Reward;

        /// <summary>
        /// buyID is an activity config id, not an item id. buyFinished later receives the number of
        /// units bought.
        /// </summary>
        public static void CreateWnd(uint buyID, uint buyCount, Action<int> buyFinished)
        {
            QuickBuyExData exdata = new QuickBuyExData();
            exdata.buyID = buyID;
            exdata.buyCount = buyCount;
            exdata.fromType = QuickBuyExData.eFromType.None;
            exdata.OnBuyCountFinished = buyFinished;
            UIManager.ShowUISync(UIFlag.ui_quick_buy, UIFlag.ui_quick_buy_limit, UIFlag.none, false, exdata);
        }
        protected override UIFlag UIFlag { get { return UIFlag.ui_quick_buy_limit; } }

        protected override void OnShowWndEx(UIWndData wndData)
        {
            exdata = (QuickBuyExData)wndData.ExData;
            // The requested count becomes the maximum the player may buy here, truncated to
            // ushort.
            this.m_MaxBuyCount = (ushort)this.exdata.buyCount;

            m_Config = Config_t_activity_Limitedtimepurchase.Singleton.GetConfig(this.exdata.buyID);

            // The reward string is taken from the male or female field by the player's sex. The
            // parsed list must hold at least one element, because element 0 is read.
            List<RewardItemElem> rewardItems = GameHelper.ParseRewardItems(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? m_Config.f_RewardMale : m_Config.f_RewardFemale);
            this.m_Reward = rewardItems[0];

            Item_t_item itemCfg = Config_t_item.Singleton.GetConfig(this.m_Reward.m_nItemID);
            // The count starts at 1 each time the window is shown, whatever the cap.
            this.m_CurBuyCount = 1;
            RefreshBuyCount();

            //购买次数上限处理
            m_LblTimes.text = this.m_MaxBuyCount.ToString();

            MallCurrencyType currType = (MallCurrencyType)m_Config.f_Moneytype;
            this.m_SpriteCurrency.spriteName = CommonClass.GetCurrencySpriteName(currType);
            // Name, description, owned count and icon come from the reward item, not from the
            // activity config.
            this.RefreshBaseInfo(itemCfg.f_ItemID);

            this.m_SpriteOldCurrency.spriteName = CommonClass.GetCurrencySpriteName(currType);
            this.ShowLabelPrice();
        }

        protected override void RefreshBaseInfo(uint itemID)
        {
            m_LabelOwnCount.text = CSingleton<ClientItem>.Singleton.GetItemAllCount(itemID) + "";
            Item_t_item itemCfg = Config_t_item.Singleton.GetConfig(itemID);
            m_LabelName.text = itemCfg.f_Name;
            m_LabelDescription.text = itemCfg.f_Description;

            this.ClearTxIcon();
            string iconName = CSingleton<ClientItem>.Singleton.GetItemIconName(itemCfg);
            this.m_IconElem = new Common.MainImageAssetItem("ItemIcon/", iconName);
            this.m_IconElem.Load(delegate ()
            {
                this.m_TxIcon.mainTexture = m_IconElem.TexObject;
            });
        }

        protected override void RefreshBuyCount()
        {
            m_LabelBuyCount.text = this.m_CurBuyCount.ToString();
        }

        public override void ShowLabelPrice()
        {
            // Both prices scale with the count. With count 2, discount price 30 and original price
            // 50, the labels read 60 and 100.
            m_LabelPrice[0].text = (this.m_CurBuyCount * this.m_Config.f_discountprice).ToString();
            m_LblOldCurrency.text = (this.m_CurBuyCount * this.m_Config.f_Originalprice).ToString();
        }

        protected override void OnClickOK(GameObject go)
        {
            MallCurrencyType currType = (MallCurrencyType)m_Config.f_Moneytype;

            // Only the discounted total is checked. Passing false as the last argument selects the
            // check's non-default behaviour.
            if (CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(currType, this.m_CurBuyCount * this.m_Config.f_discountprice, false))
            {
                // The activity id and the count are sent as bytes.
                CSingleton<ClientActivity>.Singleton.BuyLimitedTimePurchaseGoods((byte)m_Config.f_Id, (byte)this.m_CurBuyCount, delegate ()
                {
                    List<RewardItemElem> rewardList = new List<RewardItemElem>();

                    // One reward entry is added per unit bought. Count 3 with a reward count of 5
                    // gives three entries of 5 each.
                    for (byte i = 0; i < m_CurBuyCount; i++)
                    {
                        RewardItemElem elem = new RewardItemElem() { m_nItemID = m_Reward.m_nItemID, m_nCount = m_Reward.m_nCount, m_nMatune = m_Reward.m_nMatune };
                        rewardList.Add(elem);
                    }
                    UI_ItemRewardWnd.Create(rewardList);
                    exdata.OnBuyCountFinished((int)this.m_CurBuyCount);
                    OnClickClose(null);
                });
            }
        }
    }
}
