/*
 * Runs a window for buying several starlight levels at once. The player picks a count with a
 * slider or plus/minus buttons, and each change rebuilds the merged reward list, a five-per-row
 * wrap list of award rows and the labels. OnShowWnd loads the first buy-level config row and calls
 * InitSliderValue to set the range; after that, OnSliderChange runs GetCurrentShowAward,
 * RefreshAward and RefreshTextShow in that order. The buy button checks the limits and the
 * currency, stores the count on ClientActivity and sends the request. BuyLevelRes, registered as a
 * message listener, shows the gained levels and closes the window.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using System.Linq;
using ClientData;
using Common.Messenger;
using System;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    internal class UI_BuyLevelWnd : UIWndBase
    {
        [SerializeField]
        private GameObject m_BtnClose;
        [SerializeField]
        private BackAndForthWindow m_anim;
        [SerializeField]
        private UISprite m_SpriteMask;
        [SerializeField]
        private Transform m_transWndBg;
        [SerializeField]
        private UILabel m_LabelBuyLimit;
        [SerializeField]
        private UITextureEx panelBG;
		[SerializeField]
		private UILabel m_buyLevel;
		[SerializeField]
		private UILabel m_buyCostNumLabel;
		[SerializeField]
		private GameObject m_btnAdd;
		[SerializeField]
		private GameObject m_btnDel;
		[SerializeField]
		private UISlider m_sliderValue;
		[SerializeField]
		private GameObject m_btnBuy;
        [SerializeField]
        private GameObject m_sliderTopObj;
        [SerializeField]
        private UIWrapContentHelper contentHelper;
        [SerializeField]
        private GameObject itemPrefab;
        [SerializeField]
        private UISprite m_SpriteCurrencyType;

        /// <summary>
        /// Rewards for the chosen count, with one entry per item ID and counts summed;
        /// GetCurrentShowAward rebuilds it and the award rows read it.
        /// </summary>
        private List<GameHelper.RewardItem> normalAwardItemList = new List<GameHelper.RewardItem>();
        /// <summary>
        /// Row components taken from the wrap helper's cells in the same order, so the wrap index
        /// passed to OnInitializeItem selects the matching row.
        /// </summary>
        private List<UI_BuyLevelAwardItem> normalItemList = new List<UI_BuyLevelAwardItem>();
        /// <summary>
        /// Number of five-item rows needed for normalAwardItemList, set in RefreshAward and checked
        /// when a row is filled.
        /// </summary>
        private int AwardTotalLine = 0;
        private Item_t_system_config m_SystemConfig;
        private Item_t_activity_starlight_buylevel m_buyCost;
        private MallCurrencyType m_CurrencyType;
        /// <summary>
        /// True when the current level is at or past the level table's row count; it switches the
        /// max count, the award collection and the label text to the buy-config rules.
        /// </summary>
        private bool isMaxLevel = false;

        /// <summary>
        /// Chosen number of levels, kept between 1 and m_maxBuyLevel by the slider and button
        /// handlers.
        /// </summary>
        private int m_currentBuyLevel;
        private int m_maxBuyLevel;
		/// <summary>
		/// Set by the plus/minus handlers so that the slider change they trigger keeps their exact
		/// count instead of recomputing it from the slider's float value.
		/// </summary>
		private bool m_btnChange;
        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_star_light, UIFlag.ui_level_buy);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_level_buy;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener(ClientActivity.Activity_StarAvenueBuyLevelRes, BuyLevelRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener(ClientActivity.Activity_StarAvenueBuyLevelRes, BuyLevelRes);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Plays the hide animation and makes Close its OnHide callback.
            UIEventListener.Get(m_BtnClose).onClick = delegate (GameObject go)
            {
                m_anim.Hide();
                m_anim.OnHide = Close;
            };
            contentHelper.onInitItem = OnInitializeItem;
            //等级滑动变化处理
            EventDelegate.Set(m_sliderValue.onChange, OnSliderChange);
            //点击增加移动事件
            UIEventListener.Get(m_btnAdd).onClick = OnClickAdd;
            //点击减少移动事件
            UIEventListener.Get(m_btnDel).onClick = OnClickDel;
            //点击购买事件
            UIEventListener.Get(m_btnBuy).onClick = OnClickBuyLevel;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Only the first buy-level config row is used; it supplies the currency, unit price,
            // level limit, per-level experience and max-level rewards.
            m_buyCost = Config_t_activity_starlight_buylevel.Singleton.Array[0];
            this.SetCurrencyType(m_buyCost.f_CurrencyType);
            panelBG.SetMainTexture("CommonTex/", "panel_bg_new");
            m_transWndBg.localScale = new Vector3(0.1f, 0.1f, 1f);
            m_SpriteMask.color = new Color(1, 1, 1, 0);
            // Awards and labels are refreshed from OnSliderChange, which the slider's onChange
            // event calls.
            InitSliderValue();
        }

        public void BuyLevelRes()
        {
            // OnClickBuyLevel sets CurrLevelUpCount just before it sends the request, so the tip
            // shows the count that was bought.
            UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("星光等级+{0}"), CSingleton<ClientActivity>.Singleton.CurrLevelUpCount));
            m_anim.Hide();
            m_anim.OnHide = Close;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            foreach (var item in normalItemList)
            {
                item.HideUI();
            }
        }

        /// <summary>
        /// Computes the largest count the player may buy and sets the slider to a count of 1. Below
        /// the top level, the limit is the number of levels left in the table; at the top, it is
        /// the config level limit minus the current level, capped at 99. In both cases it is then
        /// cut to the purchases left. Example: 50 table rows, level 30, a purchase limit of 30 with
        /// 25 already used gives min(20, 5) = 5, so the slider starts at 1/5 = 0.2.
        /// </summary>
        private void InitSliderValue()
        {
            int curLevel = (int)CSingleton<ClientActivity>.Singleton.Level;
            //游戏里可提现等级数
            int maxLevelNumber = Config_t_activity_starlight_level.Singleton.Array.Count();
			isMaxLevel = CSingleton<ClientActivity>.Singleton.Level >= maxLevelNumber;

			m_currentBuyLevel = 1;
			if (isMaxLevel)
			{
	            m_maxBuyLevel = m_buyCost.f_LevelLimit - curLevel;
				m_maxBuyLevel = m_maxBuyLevel > 99 ? 99 : m_maxBuyLevel;
			}
			else
			{
				m_maxBuyLevel = maxLevelNumber - curLevel;
			}

            uint currLeftBuyLevel = Config_t_common.Singleton.Array[0].f_StarlightLevelPurchaseLimit - CSingleton<ClientActivity>.Singleton.CurrBuyLevel;
            m_maxBuyLevel = Math.Min(m_maxBuyLevel, (int)currLeftBuyLevel);

            m_sliderTopObj.transform.localPosition = new Vector3(-173,0,0);
			m_sliderValue.value = (float) m_currentBuyLevel / (float)m_maxBuyLevel;
            // Unity's Invoke finds the method by name, so renaming RectifySliderShow silently
            // breaks this delayed check.
            Invoke("RectifySliderShow", 0.1f);
		}

		/// <summary>
		/// Converts the slider value to a count by flooring value × max and clamping it to 1..max,
		/// unless a button has just set the count. Example: with a max of 5, a value of 0.5 gives 2
		/// and a value of 0.1 gives 0, which is raised to 1.
		/// </summary>
		private void OnSliderChange()
		{
            if (!m_btnChange)
            {
                m_currentBuyLevel = (int)Math.Floor(m_sliderValue.value * m_maxBuyLevel);
                m_currentBuyLevel = m_currentBuyLevel > m_maxBuyLevel ? m_maxBuyLevel : m_currentBuyLevel;
                m_currentBuyLevel = m_currentBuyLevel < 1 ? 1 : m_currentBuyLevel;
            }
            m_btnChange = false;
            // Rewards must be gathered before RefreshAward, because it sizes the rows from the new
            // list.
            GetCurrentShowAward();
			RefreshAward(true);
			RefreshTextShow();
            RectifySliderShow();
        }

        /// <summary>
        /// Snaps the marker to the left end below 0.06 or to the right end above 0.93; between
        /// those values it stays where it is.
        /// </summary>
        private void RectifySliderShow()
        {
            if (m_sliderValue.value < 0.06f)
            {
                m_sliderTopObj.transform.localPosition = new Vector3(-173, 0, 0);
            }
            if (m_sliderValue.value > 0.93f)
            {
                m_sliderTopObj.transform.localPosition = new Vector3(171, 0, 0);
            }
        }

        /// <summary>
        /// Adds one level, capped at the max, and moves the slider; the resulting onChange
        /// refreshes the display with this exact count.
        /// </summary>
        private void OnClickAdd(GameObject go)
        {
            m_currentBuyLevel += 1;
            if (m_currentBuyLevel > m_maxBuyLevel)
            {
                m_currentBuyLevel = m_maxBuyLevel;
            }
            m_btnChange = true;
            m_sliderValue.value = (float)m_currentBuyLevel / (float)m_maxBuyLevel;
		}

		/// <summary>
		/// Removes one level, never going below 1, and moves the slider in the same way.
		/// </summary>
		private void OnClickDel(GameObject go)
		{
            m_currentBuyLevel -= 1;
            if (m_currentBuyLevel < 1)
            {
                m_currentBuyLevel = 1;
            }
            m_btnChange = true;
            m_sliderValue.value = (float)m_currentBuyLevel / (float)m_maxBuyLevel;
        }

        /// <summary>
        /// Maps the config currency code to the mall currency used for the payment check, and sets
        /// its icon: 1 is gem, 2 is pt, 3 is gold. Any other code leaves both unchanged.
        /// </summary>
        public void SetCurrencyType(uint type)
        {
            if (type == 1)
            {
                m_CurrencyType = MallCurrencyType.MallCurrencyType_Gem;
                m_SpriteCurrencyType.spriteName = "new/gem";

            }
            else if (type == 2)
            {
                m_CurrencyType = MallCurrencyType.MallCurrencyType_Pt;
                m_SpriteCurrencyType.spriteName = "new/pt";
            }
            else if (type == 3)
            {
                m_CurrencyType = MallCurrencyType.MallCurrencyType_Gold;
                m_SpriteCurrencyType.spriteName = "new/gold";
            }
        }

        /// <summary>
        /// Shows a tip and stops when no purchases remain, then asks ClientPlayer whether unit
        /// price × count can be paid (for example 100 × 3 = 300). If it can, it records the count
        /// for BuyLevelRes and sends the count as a byte.
        /// </summary>
        private void OnClickBuyLevel(GameObject go)
        {
            if (Config_t_common.Singleton.Array[0].f_StarlightLevelPurchaseLimit - CSingleton<ClientActivity>.Singleton.CurrBuyLevel <= 0)
                {
				UIMessageMgr.ShowMessageTips(Localization.Get("您的星光等级购买已达上限！"));
				return;
			}
			if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(m_CurrencyType, m_buyCost.f_CurrencyValue * (uint)m_currentBuyLevel))
			{
				return;
			}
            CSingleton<ClientActivity>.Singleton.CurrLevelUpCount = (uint)m_currentBuyLevel;
            CSingleton<ClientActivity>.Singleton.SendMsg_ActivityStarAvenueBuyLevel((byte)m_currentBuyLevel);
        }

		/// <summary>
		/// Below the top level, the label shows the target level, which is the current level plus
		/// the count. At the top, it shows count × f_OneLevelExp (for example 3 × 500 = 1500). The
		/// cost label shows count × unit price.
		/// </summary>
		private void RefreshTextShow()
		{
            uint CurrencyValue = m_buyCost.f_CurrencyValue;
			if (isMaxLevel)
			{
                int levelProsperityValue = m_currentBuyLevel * m_buyCost.f_OneLevelExp;
                m_LabelBuyLimit.text = string.Format(Localization.Get("[596B86]星光经验增加至[-][ff7b06]{0}[-][596B86]，可获得以下奖励[-]"), levelProsperityValue);
			}
			else
			{
                m_LabelBuyLimit.text = string.Format(Localization.Get("[596B86]等级升至[-][ff7b06]{0}[-][596B86],可领取以下奖励[-]"), CSingleton<ClientActivity>.Singleton.Level + m_currentBuyLevel);
			}
			m_buyLevel.text = string.Format(Localization.Get("[596B86]购买等级[-][ff7b06]{0}[-]"), m_currentBuyLevel);
            m_buyCostNumLabel.text = string.Format(Localization.Get("[ff7b06]{0}[-][596B86]钻石[-]"), m_currentBuyLevel * CurrencyValue);
		}

        /// <summary>
        /// Gathers ordinary rewards, plus starlight rewards when Light is non-zero, for each table
        /// level above the current level up to the target. It picks the male or female column by
        /// the player's sex and sums equal item IDs. Example: level 10 with a count of 3 takes
        /// levels 11 to 13.
        /// </summary>
        private void GetCurrentShowAward()
        {
            normalAwardItemList = new List<GameHelper.RewardItem>();
            Dictionary<uint, GameHelper.RewardItem> awardDic = new Dictionary<uint, GameHelper.RewardItem>();
            Sex_Type playerSex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
            //是否已经是星光成员
            bool isStarLightBuy = CSingleton<ClientActivity>.Singleton.Light != 0;
            Item_t_activity_starlight_level[] arryActivityAvenueLevel = Config_t_activity_starlight_level.Singleton.Array;
            string strAwards = "";
            // At the top level the bound is the table length. Because the current level is then at
            // least that length, no row passes the range check, and only the buy-config rewards
            // appear.
            int levelIndex = isMaxLevel ? arryActivityAvenueLevel.Length: (int)CSingleton<ClientActivity>.Singleton.Level + m_currentBuyLevel;
            for (int index = 0, count = arryActivityAvenueLevel.Length; index < count; index++)
            {
                if (arryActivityAvenueLevel[index].f_Level > CSingleton<ClientActivity>.Singleton.Level && arryActivityAvenueLevel[index].f_Level <= levelIndex)
                {
                    //判断是否购买星光
                    if (isStarLightBuy)
                    {
                        strAwards = playerSex == Sex_Type.Boy ? arryActivityAvenueLevel[index].f_StarlightRewardM : arryActivityAvenueLevel[index].f_StarlightRewardF;
                        ParseRewards(strAwards, awardDic);
                    }
                    strAwards = playerSex == Sex_Type.Boy ? arryActivityAvenueLevel[index].f_OrdinaryRewardM : arryActivityAvenueLevel[index].f_OrdinaryRewardF;
                    ParseRewards(strAwards, awardDic);
                }
            }
            if (isMaxLevel)
            {
                // A separate dictionary makes sure only these rewards are multiplied by the count;
                // for example, 2 of an item bought 4 times gives 8 before merging.
                Dictionary<uint, GameHelper.RewardItem> awardDic1 = new Dictionary<uint, GameHelper.RewardItem>();
                ParseRewards(m_buyCost.f_Reward, awardDic1);
                if (CSingleton<ClientActivity>.Singleton.Light > 0)
                    ParseRewards(m_buyCost.f_StarReward, awardDic1);

                foreach (var kv in awardDic1)
                {
                    GameHelper.RewardItem rewardData = kv.Value;
                    rewardData.ItemCount *= m_currentBuyLevel;
                    if (awardDic.ContainsKey(kv.Key))
                    {
                        GameHelper.RewardItem currRewardData = awardDic[kv.Key];
                        currRewardData.ItemCount += rewardData.ItemCount;
                        awardDic[kv.Key] = currRewardData;
                    }
                    else
                    {
                        awardDic.Add(kv.Key, rewardData);
                    }
                }
            }
            foreach (var kv in awardDic)
            {
                normalAwardItemList.Add(kv.Value);
            }
        }

        /// <summary>
        /// Parses a reward string with GameHelper.ParseRewards and merges each item into awardDic,
        /// adding counts when the item ID is already present and storing the summed copy back.
        /// </summary>
        private void ParseRewards(string awardStr, Dictionary<uint, GameHelper.RewardItem> awardDic)
        {
            List<GameHelper.RewardItem> awards = GameHelper.ParseRewards(awardStr);
            for (int index = 0; index < awards.Count; index++)
            {
                uint awardID = awards[index].ItemID;
                if (awardDic.ContainsKey(awardID))
                {
                    GameHelper.RewardItem currRewardData = awardDic[awardID];
                    currRewardData.ItemCount += awards[index].ItemCount;
                    awardDic[awardID] = currRewardData;
                }
                else
                {
                    awardDic.Add(awardID, awards[index]);
                }
            }
        }


        /// <summary>
        /// Shows a row and passes it the whole list with minIndex while minIndex is below
        /// AwardTotalLine; otherwise it hides the row.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (AwardTotalLine > minIndex)
            {
                normalItemList[wrapIndex].gameObject.SetActive(true);
                normalItemList[wrapIndex].InitAward(normalAwardItemList, minIndex);
            }
            else
            {
                normalItemList[wrapIndex].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Each row holds five awards, so 12 awards give ceil(2.4) = 3 rows. Cells are created from
        /// itemPrefab only once, and their components are kept in normalItemList. The scroll then
        /// returns to the start and the helper gets the new row count; isResetPanel chooses between
        /// a full panel reset and only repositioning the children.
        /// </summary>
        private void RefreshAward(bool isResetPanel)
        {
            //每行5个
            AwardTotalLine = (int)Math.Ceiling(normalAwardItemList.Count / 5f);
            if (!contentHelper.WasInitPrefab)
            {
                List<GameObject> prefabList = contentHelper.PrepareCell(itemPrefab);
                for (int i = 0, length = prefabList.Count; i < length; i++)
                {
                    UI_BuyLevelAwardItem item = prefabList[i].GetComponent<UI_BuyLevelAwardItem>();
                    normalItemList.Add(item);
                }
            }
            contentHelper.SetScrollBarValue(0f);
            contentHelper.SetItemRange(AwardTotalLine);
            if (isResetPanel)
            {
                contentHelper.ResetPanelAndClildPos();
            }
            else
            {
                contentHelper.ResetChildPositions();
            }
        }
    }
}
