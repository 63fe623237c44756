/*
 * Shows one buy-level offer: the icon, price, currency and level gain come from a buy-level config
 * row. The buy sprite is active only while purchases remain and the player is below the level
 * table's top. Show sets up the row, and RefreshUI recomputes both conditions. On click, the row
 * checks those conditions and the currency, then opens a confirmation that shows how many levels
 * the purchase can really add; OK sends the offer's index.
 */
using UnityEngine;
using System;
using System.Linq;
using ClientData;
using Common.Messenger;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    internal class UI_CellBuyLevelItem : MonoBehaviour
    {
        [SerializeField]
        private UISprite m_SpriteIcon;
        [SerializeField]
        private UISprite m_SpriteCurrencyType;
        [SerializeField]
        private UILabel m_LabelPrice;
        [SerializeField]
        private UILabel m_LabelBuy;
        [SerializeField]
        private UISprite m_BtnBuy;
        [SerializeField]
        private UILabel m_LabelBuyReward;


        /// <summary>
        /// Awake, Show and RefreshUI recompute this flag and isMaxLevel; ClickBuy relies on
        /// whatever values they last set.
        /// </summary>
        private bool isCanBuy = true;
        private bool isMaxLevel = true;
        private Item_t_activity_starlight_buylevel m_config;
        private MallCurrencyType m_CurrencyType;
        /// <summary>
        /// Total purchases allowed, compared with ClientActivity.CurrBuyLevel.
        /// </summary>
        private uint m_MaxBuyLevel;
        private uint m_LevelUp;

        public void Awake()
        {
            UIEventListener.Get(m_BtnBuy.cachedGameObject).onClick = ClickBuy;
			isMaxLevel = CSingleton<ClientActivity>.Singleton.Level >= Config_t_activity_starlight_level.Singleton.Array.Count();
		}

		public void Show(Item_t_activity_starlight_buylevel config, uint maxBuyLevel)
        {
            m_config = config;
            m_MaxBuyLevel = maxBuyLevel;
            // Purchases remain while the allowed total is greater than the number already made.
            isCanBuy = maxBuyLevel > CSingleton<ClientActivity>.Singleton.CurrBuyLevel;
            SetBuyState(config);
            SetIcon(config.f_Index);
            SetCurrencyType(config.f_CurrencyType);
        }

        /// <summary>
        /// Indexes 1 to 3 pick an icon; any other index leaves the sprite unchanged.
        /// </summary>
        public void SetIcon(uint index)
        {
            if (index == 1)
            {
                m_SpriteIcon.spriteName = "buylevel1";
            }
            else if (index == 2)
            {
                m_SpriteIcon.spriteName = "buylevel2";
            }
            else if (index == 3)
            {
                m_SpriteIcon.spriteName = "buylevel3";
            }
        }

        /// <summary>
        /// Uses the same mapping as the buy window: 1 is gem, 2 is pt, 3 is gold, and other codes
        /// change nothing.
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

        public void SetBuyState(Item_t_activity_starlight_buylevel config)
        {
			// The grey sprite only changes the look; ClickBuy still runs and shows the tip that
			// matches the blocking condition.
			bool flag = isCanBuy && !isMaxLevel;
            m_BtnBuy.spriteName = flag ? "activation_button" : "gray_button";
            m_LabelPrice.text = config.f_CurrencyValue.ToString();
            m_LabelBuyReward.text = string.Format(Localization.Get("星光等级+{0}"), config.f_LevelUp);
        }

        public void RefreshUI()
        {
            isCanBuy = m_MaxBuyLevel > CSingleton<ClientActivity>.Singleton.CurrBuyLevel;
			isMaxLevel = CSingleton<ClientActivity>.Singleton.Level >= Config_t_activity_starlight_level.Singleton.Array.Count();
			SetBuyState(m_config);
        }

        public void ClickBuy(GameObject go)
        {
            if (!isCanBuy)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您的星光等级购买已达上限！"));
                return;
            }
            if (isMaxLevel)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您的星光等级已达上限！"));
                return;
            }
            if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(m_CurrencyType, m_config.f_CurrencyValue))
            {
                return;
            }
            // When the gain would go past the table's last level, the dialog shows only the levels
            // left; for example, level 48 + 5 in a 50-row table shows 2.
            uint currLevel = CSingleton<ClientActivity>.Singleton.Level + m_config.f_LevelUp;
            int maxLevel = Config_t_activity_starlight_level.Singleton.Array.Count();
            if (currLevel > maxLevel)
            {
                m_LevelUp = (uint)maxLevel - CSingleton<ClientActivity>.Singleton.Level;
                UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("购买后，星光等级最多只能增加{0}级，是否继续?"), m_LevelUp),
                    () =>
                {
                    // The request carries the offer's index, not a level count.
                    CSingleton<ClientActivity>.Singleton.SendMsg_ActivityStarAvenueBuyLevel((byte)m_config.f_Index);
                }); 
            }
            else
            {
                // Otherwise the gain is cut to the purchases left; for example, 30 allowed, 27
                // used and a gain of 5 shows 3.
                uint buyLevel = m_config.f_LevelUp + CSingleton<ClientActivity>.Singleton.CurrBuyLevel;
                if (m_MaxBuyLevel < buyLevel)
                {
                    m_LevelUp = m_MaxBuyLevel - CSingleton<ClientActivity>.Singleton.CurrBuyLevel;
                    UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("购买后，星光等级最多只能增加{0}级，是否继续?"), m_LevelUp), 
                    () =>
                    {
                        CSingleton<ClientActivity>.Singleton.SendMsg_ActivityStarAvenueBuyLevel((byte)m_config.f_Index);
                    }); 
                }
                else
                {
                    m_LevelUp = m_config.f_LevelUp;
                    UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("购买后，星光等级增加{0}级，是否继续?"), m_LevelUp),
                        () =>
                        {
                            CSingleton<ClientActivity>.Singleton.SendMsg_ActivityStarAvenueBuyLevel((byte)m_config.f_Index);
                        }); 
                }
            }
            // Set as soon as a dialog is shown; UI_BuyLevelWnd.BuyLevelRes formats this value into
            // its tip.
            CSingleton<ClientActivity>.Singleton.CurrLevelUpCount = m_LevelUp;
          
        }
    }
}
