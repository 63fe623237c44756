/*
 * Purchase dialog for one handbook mall exchange. OnShowWnd takes the mall config from ExData and
 * shows the name and icon of the item whose id is the first ItemIdArray entry. The count is held
 * only as InputCount's text: the buttons write new text, and InputValueChanged, hooked to
 * onChange, clamps it to 1 to 999 and shows the count times the unit price from
 * MaterialItemArray[1]. OK sends the exchange request; the reward message then opens the reward
 * window with each reward scaled by the count, and closes this dialog.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;

namespace Modules.UI
{
    public class UI_Ill_Buy : Modules.UI.UI_AutoSortDepthWnd
    {
        [SerializeField]
        private UILabel Name;
        [SerializeField]
        private GameObject BtnMin;
        [SerializeField]
        private GameObject BtnMax;
        [SerializeField]
        private GameObject BtnLess;
        [SerializeField]
        private GameObject BtnAdd;
        [SerializeField]
        private GameObject BtnOK;
        [SerializeField]
        private UIInput InputCount;
        [SerializeField]
        private UILabel TotalPrice;
        [SerializeField]
        private GameObject BtnClose;
        [SerializeField]
        private UITexture Icon;

        private Common.MainImageAssetItem iconAsset;


        private int buyCount = 1;
        private Item_t_Illustratedhandbook_Mall config;

        protected override Modules.UI.UIFlag UIFlag
        {
            get
            {
                return Modules.UI.UIFlag.ui_illbuy;
            }
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(BtnClose).onClick = OnCloseClick;
            UIEventListener.Get(BtnMin).onClick = OnMinClick;
            UIEventListener.Get(BtnMax).onClick = OnMaxClick;
            UIEventListener.Get(BtnLess).onClick = OnLessClick;
            UIEventListener.Get(BtnAdd).onClick = OnAddClick;
            UIEventListener.Get(BtnOK).onClick = OnOKClick;
            // Every change to the input text, including the writes from the buttons, runs through
            // InputValueChanged.
            EventDelegate.Add(InputCount.onChange, InputValueChanged);

         
        }

        public override void OnShowWnd(Modules.UI.UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            if (wndData != null)
            {

                if (wndData.ExData != null)
                {
                    config = (Item_t_Illustratedhandbook_Mall)wndData.ExData;
                }
            }

           // The item id comes from the first ItemIdArray entry, and the name label is set only
           // when configDic holds that id.
           uint id = uint.Parse(config.ItemIdArray[0]);
           Item_t_item item = null;
           if(Config_t_item.Singleton.configDic.ContainsKey(id))
            {
                 item =Config_t_item.Singleton.configDic[id];
                Name.text = item.f_Name;
            }

            // The icon is loaded once per show; OnHideWnd releases it and sets it back to null.
            if (iconAsset == null)
            {
                iconAsset = new Common.MainImageAssetItem("ItemIcon/", item.f_IconName, true, false);

                iconAsset.Load(() =>
                {
                    Icon.mainTexture = iconAsset.TexObject;
                });
            }

            // Each opening starts with a count of 1.
            InputCount.value = "1";

          
        }

        private void InputValueChanged()
        {
            int ID = int.Parse(config.ItemIdArray[1]);

            int price = int.Parse(config.MaterialItemArray[1]);
            int m_Count = 0;

            // Example: with a price of 20, "4" shows 80, "0" becomes 1 and shows 20, and "1500"
            // becomes 999 and shows 19980. Text that is not a number is reset to "1" without
            // updating the price here.
            if (int.TryParse(InputCount.value, out m_Count))
            {
                //判断购买个数的边界
                if (m_Count < 1)
                {
                    m_Count = 1;
                    InputCount.value = "1";
                }
                else if (m_Count > 999)
                {
                    m_Count = 999;
                    InputCount.value = "999";
                }
                TotalPrice.text = (m_Count * price).ToString();

            }
            else
            {
                m_Count = 1;
                InputCount.value = "1";
            }
         
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            if (iconAsset != null)
            {
                iconAsset.Destroy();
                iconAsset = null;
                Icon.mainTexture = null;
            }
        
        }

        void OnCloseClick(GameObject go)
        {
            Close();
        }

        void OnMinClick(GameObject go)
        {
            InputCount.value = "1";
        }

        void OnMaxClick(GameObject go)
        {
          uint num = JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCountByType(Config_t_consume.eConsumeItemType.IllustrationCion);
          uint price = uint.Parse(config.MaterialItemArray[1]);

          // Integer division of the player's illustration coins by the unit price, so 250 coins at
          // price 20 gives 12. The change handler then clamps the result to the 1 to 999 range.
          uint max = num / price;

          InputCount.value = max.ToString();
        }

        void OnLessClick(GameObject go)
        {
          // Steps by one from the current text; stepping below 1 or above 999 is pulled back by
          // the clamp in the change handler.
          int m_Count = int.Parse(InputCount.value);
            InputCount.value = (m_Count - 1).ToString();
        }

        void OnAddClick(GameObject go)
        {
            int m_Count = int.Parse(InputCount.value);
            InputCount.value = (m_Count + 1).ToString();
        }

        void OnOKClick(GameObject go)
        {
            // The count is parsed as ushort; the 999 cap keeps it well within that range.
            JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.HandBookMallExchange(config.f_ExchangeID, ushort.Parse(InputCount.value));
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
           
            // Added here and removed in RemoveMessage, so only a registered window reacts to
            // exchange results.
            Common.Messenger.Messenger<uint, ushort>.AddListener("Str_HandBookMallExchangeReward", MallExchangeRewardHandle);
        }


        public override void RemoveMessage()
        {
            base.RemoveMessage();
          
            Common.Messenger.Messenger<uint, ushort>.RemoveListener("Str_HandBookMallExchangeReward", MallExchangeRewardHandle);
        }

        /// <summary>
        /// Each reward count is the configured per-exchange count times the exchanged count; for
        /// example, 2 per exchange with a count of 5 gives 10. The reward window opens before this
        /// dialog closes.
        /// </summary>
        void MallExchangeRewardHandle(uint exchangeID, ushort count)
        {
            List<JallaRa.RewardItemElem> m_RewardItemList = new List<JallaRa.RewardItemElem>();
            List<GameHelper.RewardItem> itemarray = GameHelper.ParseRewards(
              Config_t_Illustratedhandbook_Mall.Singleton.IllMallDict[exchangeID].f_ItemID);
            for (int i = 0; i < itemarray.Count; ++i)
            {
                JallaRa.RewardItemElem rewardItemElem = new JallaRa.RewardItemElem();
                rewardItemElem.m_nItemID = itemarray[i].ItemID;
                rewardItemElem.m_nCount = System.Convert.ToUInt32(itemarray[i].ItemCount * count);
                rewardItemElem.m_nMatune = -1;
                m_RewardItemList.Add(rewardItemElem);
            }
            Modules.UI.UIManager.ShowUISync(Modules.UI.UIFlag.ui_item_reward, UIID, m_RewardItemList, Modules.UI.UIFlag.none);
            Close();
        }
    }
}
