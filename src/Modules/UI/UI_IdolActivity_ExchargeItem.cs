/*
 * Shows one exchange entry of an activity: the required material with held and needed counts, the
 * reward list for the player's sex, an exchange-limit label and an exchange button. ShowItem must
 * run first, because it stores the config, the exchange record data and the parsed material that
 * both RefreshUI overloads read. RefreshUI rebuilds the button sprite, the count label and the
 * limit state from the player's current item count and the record map. While the component is
 * enabled, an exchange-success message reaches the three-argument overload, which refreshes
 * entries of the matching activity and opens the reward window for the entry that was exchanged.
 * The tip toggle's state is stored per config in PlayerPrefs.
 */
using ClientData;
using Common.Messenger;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IdolActivity_ExchargeItem : MonoBehaviour
    {
        [SerializeField] UI_Idol_GoodItemBase FromItem;
        [SerializeField] UIGrid Grid;
        [SerializeField] UI_Idol_GoodItemBase ToPrefab;
        [SerializeField] UILabel TipLabel;
        [SerializeField] UIToggle TipToggle;
        [SerializeField] UILabel ExchargeLabel;
        [SerializeField] UISprite BtnExcharge;
        [SerializeField] UILabel HasItemCount;

        Item_t_activity_exchange Config;
        ActivityExchange Data;

        List<UI_Idol_GoodItemBase> itemList = new List<UI_Idol_GoodItemBase>();
        /// <summary>
        /// Times this entry has been exchanged, taken from the record map; it keeps its previous
        /// value (zero at first) when the map has no key for the entry.
        /// </summary>
        ushort hasExchangeCount;
        string activityStartTime = "";
        /// <summary>
        /// Parsed from f_MaterialNeed; its ItemID and ItemCount drive the count label, the button
        /// sprite and the click check.
        /// </summary>
        GameHelper.RewardItem material;

        void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable means only enabled entries react to
            // exchange-success messages.
            EventDelegate.Add(TipToggle.onChange, ToggleValueChanged);
            Messenger<int,int,int>.AddListener("Str_GetActivityExchangeRewardSuccess", RefreshUI);
        }

        void OnDisable()
        {
            EventDelegate.Remove(TipToggle.onChange, ToggleValueChanged);
            Messenger<int, int, int>.RemoveListener("Str_GetActivityExchangeRewardSuccess", RefreshUI);
        }

        public void ShowItem(Item_t_activity_exchange config, ActivityExchange data, string activityStartTime)
        {
            this.activityStartTime = activityStartTime;
            Config = config;
            Data = data;
            // The getter reads PlayerPrefs under Config.PlayerPrefsKey, so Config has to be
            // assigned before this line.
            TipToggle.value = ToggleIsChecked;

            material = GameHelper.ParseReward(config.f_MaterialNeed);
            FromItem.ShowItem(material.ItemID, (int)material.ItemCount, material.HoldTime, true);
            // FromItem goes into itemList so that HideItem cleans it up together with the reward
            // children.
            itemList.Add(FromItem);

            // Runs before the rewards are built and depends on material and Data, which are set
            // above.
            RefreshUI();

            List<GameHelper.RewardItem> rewards;
            // A Boy role gets the male reward list; any other sex value gets the female list.
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == (byte)ClientData.Sex_Type.Boy)
            {
                rewards = GameHelper.ParseRewards(config.f_RewardMale);
            }
            else
            {
                rewards = GameHelper.ParseRewards(config.f_RewardFemale);
            }

            if (rewards != null && rewards.Count > 0)
            {
                for (int i = 0, imax = rewards.Count; i < imax; i++)
                {
                    var curTo = NGUITools.AddChild(Grid.gameObject, ToPrefab.gameObject).GetComponent<UI_Idol_GoodItemBase>();
                    curTo.ShowItem(rewards[i], true);
                    curTo.gameObject.SetActive(true);
                    itemList.Add(curTo);
                }
                Grid.Reposition();
            }
        }

        public void RefreshUI(int activityID, int exchangeID, int exchargeCount)
        {
            // Messages for other activity types are ignored. Every entry of the matching activity
            // refreshes, because held material counts may have changed, but only the exchanged
            // entry opens the reward window.
            if (Config.f_Type == activityID)
            {
                RefreshUI();

                if (Config.f_ID == exchangeID)
                {
                    var rewards = GameHelper.ParseRewardItems(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == (byte)ClientData.Sex_Type.Boy?Config.f_RewardMale:Config.f_RewardFemale);
                    foreach (var item in rewards)
                    {
                        // Per-unit reward counts are scaled by the number of exchanges (cast to
                        // byte); for example, 2 per exchange with 3 exchanges gives 6.
                        item.m_nCount *= (byte)exchargeCount;
                    }
                    UI_ItemRewardWnd.Create(rewards);
                }
            }
        }

        public void RefreshUI()
        {
            if (Data.m_mapRecord.ContainsKey((ushort)Config.f_ID))
            {
                hasExchangeCount = Data.m_mapRecord[(ushort)Config.f_ID];
            }

            var count = CSingleton<ClientItem>.Singleton.GetItemAllCount(material.ItemID);
            // The sprite is yellow when the held count covers the need; with 3 needed, 5 held
            // gives yellow and 2 held gives grey.
            BtnExcharge.spriteName = count >= material.ItemCount ? "btn_yellow" : "btn_grey";
            HasItemCount.text = string.Format("{0}/{1}",count, material.ItemCount);
            //兑换限制
            if (Config.f_LimitNum == 0)
            {
                // A limit of zero means unlimited: the label shows the no-limit text and the
                // button always stays visible.
                TipLabel.text = Localization.Get("无兑换限制");
                ExchargeLabel.text = Localization.Get("兑换");
                BtnExcharge.gameObject.SetActive(true);
            }
            else
            {
                TipLabel.text = string.Format("{0}/{1}", hasExchangeCount, Config.f_LimitNum);
                // Once the count reaches the limit the button is hidden; for example, a limit of 3
                // with 3 exchanges already done shows "3/3" and the exchanged text.
                if (hasExchangeCount >= Config.f_LimitNum)
                {
                    BtnExcharge.gameObject.SetActive(false);
                    ExchargeLabel.text = Localization.Get("已兑换");
                }
                else
                {
                    BtnExcharge.gameObject.SetActive(true);
                    ExchargeLabel.text = Localization.Get("兑换");
                }
            }

            // The handler is replaced on every refresh and captures the count read during that
            // refresh, so a click judges material against the last refresh rather than live
            // holdings.
            UIEventListener.Get(BtnExcharge.gameObject).onClick = (GameObject go) => {
                if (count >= material.ItemCount)
                {
                    UI_CommonExchargeWnd.Create(Config, (uint)hasExchangeCount, null);
                }
            };
        }

        /// <summary>
        /// Calls OnDestroy on every entry, FromItem included; the list is not cleared and no
        /// GameObject is destroyed here.
        /// </summary>
        public void HideItem()
        {
            if (itemList.Count > 0)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    itemList[i].OnDestroy();
                }
            }
        }

        void ToggleValueChanged()
        {
            ToggleIsChecked = TipToggle.value;
        }

        public bool ToggleIsChecked
        {
            // Checked only when the key exists and holds 1; a missing key reads as unchecked.
            get { return PlayerPrefs.HasKey(Config.PlayerPrefsKey) && PlayerPrefs.GetInt(Config.PlayerPrefsKey) == 1; }
            set { PlayerPrefs.SetInt(Config.PlayerPrefsKey, value ? 1 : 0); }
        }
    }
}
