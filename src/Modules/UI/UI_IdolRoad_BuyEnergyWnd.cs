/*
 * A popup that buys idol energy. Awake reads the config for the current idol level once. Each show
 * resets the amount to 1 and displays the idol level, today's remaining purchases, the price item
 * and the energy item. The plus and minus buttons change the amount, which is kept as text in
 * InputCount, through the clamping BuyCount setter. Confirming checks the amount against today's
 * remaining purchases and against the player's balance of the price item before the buy request is
 * sent. The energy refresh message re-runs RefreshUI.
 */
using Common; using GameHelper = JallaRa.GameHelper;
using UnityEngine;

namespace Modules.UI
{
    public class UI_IdolRoad_BuyEnergyWnd : UI_PopupWnd
    {
        [SerializeField]
        private UITexture BgTexture;

        [SerializeField]
        private UILabel TopTipLabel;

        [SerializeField]
        private UI_Idol_GoodItemBase From;

        [SerializeField]
        private UI_Idol_GoodItemBase To;

        [SerializeField]
        private UILabel BuyCountLabel;

        [SerializeField]
        private GameObject BtnAdd;

        [SerializeField]
        private GameObject BtnLess;

        [SerializeField]
        private UIInput InputCount;

        /// <summary>
        /// The amount lives only in the input's text. The getter parses it, so the text must hold
        /// an integer from 0 to 255. The setter raises anything below 1 to 1.
        /// </summary>
        public byte BuyCount
        {
            get
            {
                return byte.Parse(InputCount.value);
            }
            set
            {
                if(value > 255)
                {
                    value = 255;
                }
                if(value < 1)
                {
                    value = 1;
                }
                InputCount.value = value.ToString();
            }
        }

        MainImageAssetItem BgAsset;

        Item_t_idollevel mIdolLevelConfig;
        /// <summary>
        /// Daily purchase limit at the player's idol level.
        /// </summary>
        uint BuyMaxCount;
        /// <summary>
        /// Price of one purchase, parsed from the level config: the item paid with and how many of
        /// it one purchase costs.
        /// </summary>
        GameHelper.RewardItem reward;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_idol_buyenergy;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(BtnLess).onClick = OnLessClick;
            UIEventListener.Get(BtnAdd).onClick = OnAddClick;

            if (BgAsset == null)
            {
                BgAsset = new MainImageAssetItem("UI_BG/", "idol_road_popwnd");
                BgAsset.Load(() => 
                { 
                    BgTexture.mainTexture = BgAsset.TexObject; 
                });
            }
            // The level config is read once per window instance here, so it reflects the idol
            // level at awake time, not at each show.
            ushort idolLevel = JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.roleInfo.idolLevel;
            mIdolLevelConfig = Config_t_idollevel.Singleton.GetConfig(idolLevel);           
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            this.BuyCount = 1;
            RefreshUI();
        }

        public void RefreshUI()
        {
            if (mIdolLevelConfig != null)
            {
                this.BuyMaxCount = mIdolLevelConfig.f_IdolEnergy_BuyCount;
                reward = GameHelper.ParseReward(mIdolLevelConfig.f_IdolEnergy_BuyPrice);
                uint itemID =  Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.IdolEnergy);
                uint buyNum = JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.IdolRoadInfo.m_daily.m_nBuyNum;
                // Remaining purchases are the daily limit minus today's purchases; for example, a
                // limit of 5 with 2 already bought shows 3.
                TopTipLabel.text = string.Format(Localization.Get("[000000]我的偶像等级：[ff0000]{0}级[-]\n\n今日还可购买：[ff0000]{1}次[-][-]"),
                    JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.roleInfo.idolLevel, this.BuyMaxCount - buyNum);
                this.From.ShowItem(reward);
                this.To.ShowItem(itemID);
            }
        }

        void OnDestroy()
        {
            if (BgAsset != null)
            {
                BgAsset.Destroy();
                BgTexture.mainTexture = null;
            }
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Common.Messenger.Messenger.AddListener("Str_OnRefreshIdolEnergyHandle", RefreshUI);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger.RemoveListener("Str_OnRefreshIdolEnergyHandle", RefreshUI);
        }

        /// <summary>
        /// Steps through the setter, so 1 minus 1 gives 0, which the setter lifts back to 1.
        /// </summary>
        void OnLessClick(GameObject go)
        {
            int curCount = int.Parse(InputCount.value);
            this.BuyCount = (byte)(curCount - 1);
        }

        void OnAddClick(GameObject go)
        {
            int curCount = int.Parse(InputCount.value);
            this.BuyCount = (byte)(curCount + 1);
        }

        protected override void OnClickBtnOk(GameObject go)
        {
            // A 0 can still reach this point when it is typed directly into the input, because
            // only the setter clamps the value.
            if(this.BuyCount == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("购买数量不能小于1"));
                return;
            }
            uint buyCount = JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.IdolRoadInfo.m_daily.m_nBuyNum;
            // For example, a limit of 5 with 3 already bought leaves 2, so an amount of 3 is
            // refused.
            if (this.BuyCount > this.BuyMaxCount - buyCount)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("超出可购买数量"));
                return;
            }

            // The balance comes from the player's gold, Pt or gem count when the price item is one
            // of those consume items; otherwise it comes from the item inventory count.
            uint currentHaveCount = 0;
            if (reward.ItemID == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Gold))
            {
                currentHaveCount = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.GoldCount;
            }
            else if (reward.ItemID == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Pt))
            {
                currentHaveCount = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.PtCount;
            }
            else if (reward.ItemID == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Gem))
            {
                currentHaveCount = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.GemCount;
            }
            else
            {
                currentHaveCount = JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(reward.ItemID);
            }
            // Total cost is the amount times the price per purchase; for example, 3 purchases at
            // 50 each need 150.
            if (currentHaveCount < (this.BuyCount*reward.ItemCount))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("货币不足"));
                return;
            }

            // Only the amount is sent; this method does not close the window or update it itself.
            JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.SendMsgBuyIdolEnergy(this.BuyCount);
        }
    }
}
