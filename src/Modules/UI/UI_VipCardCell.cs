/*
 * Fills one VIP card cell from a card row: its name, background color set, activation state and
 * remaining days, total duration, tips, daily reward items, and the buy, renew or subscribe
 * button. InitData resolves the card and recharge rows, then ShowCardRewards rebuilds the reward
 * cells and Reset sets the button state and marks rewards as received. That order matters, because
 * Reset only marks cells that already exist. A click on the button either opens a subscription
 * window or charges through ClientVIP, using the rebuy recharge when the card is active and a
 * rebuy row exists.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using System.Linq;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_VipCardCell : UI_BaseWidget
    {
        [SerializeField] 
        private UITextureEx m_Bg;
        [SerializeField] 
        private UILabel m_LabelCardName;
        [SerializeField] 
        private UILabel m_LabelAllTime;
        [SerializeField] 
        private UILabel m_LabelSurplusTime;
        [SerializeField] 
        private UILabel m_LabelAllCanGet;
        [SerializeField] 
        private UILabel m_LabelBuyCanGet;

        [SerializeField] 
        private UIGrid m_CellGrid;
        [SerializeField] 
        private UI_VipCardRewardItem m_CellRewards;
        [SerializeField] 
        private UIScrollView m_CellScrollView;
        
        [SerializeField] 
        private GameObject m_BtnRoot;
        [SerializeField] 
        private GameObject m_ObjReBuy;
        [SerializeField] 
        private UILabel m_LabelOriginalPrice;
        [SerializeField] 
        private UILabel m_LabelDiscountPrice;
        [SerializeField] 
        private UILabel m_LabelBuy;

        /// <summary>
        /// Holds the reward cells built by ShowCardRewards; they are destroyed and rebuilt on each
        /// InitData.
        /// </summary>
        private List<UI_VipCardRewardItem> m_ListRewardItemCell = new List<UI_VipCardRewardItem>();

        /// <summary>
        /// The three arrays are indexed together by m_BgIndex, with one entry per background name
        /// in m_CardBgName: outline color, tip color and picture name.
        /// </summary>
        private Color[] m_CardNameOutlineRGB = {
            new Color(0.4392157f, 0.49019608f, 0.6039216f),
            new Color(0.2509804f, 0.45490196f, 0.88235295f),
            new Color(0.5647059f, 0.2509804f, 0.88235295f),
            new Color(0.88235295f, 0.5803922f, 0.2509804f) };
        private string[] m_CardTipRGB = { "737070", "4382ED", "C142F0", "F2781C" };
        private string[] m_CardBgName = { "white", "blue", "purple", "yellow" };

        private bool m_IsBoy;
        private Item_t_activity_card_reward m_CardConfig;
        private Item_t_activity_card_reward m_ReBuyCardConfig;
        private Item_t_Recharge m_RechargeConfig;
        private Item_t_Recharge m_ReBuyRechargeConfig;
        /// <summary>
        /// Index into the three arrays, set by RefreshBgInfoIndex from f_Pic. It stays -1 until a
        /// name matches.
        /// </summary>
        private int m_BgIndex = -1;

        private bool isCardActived = false;
        private bool isSubscribeType;
        private bool isCardReceived;
        /// <summary>
        /// Days left on the card, filled by GetMonthCardInfo and shown rounded up.
        /// </summary>
        private float cardLeftDays = 0;

        private void Awake()
        {
            UIEventListener.Get(m_BtnRoot).onClick = OnClickBtnRoot;
        }

        public void InitData(Item_t_activity_card_reward cardCellInfo)
        {
            m_IsBoy = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy;
            var cardID = cardCellInfo.f_CardID;
            var cardTypeID = cardCellInfo.f_TypeID;
            isSubscribeType = cardTypeID == (int) ECardType.Subscribe;
            // Month-and-year and year cells show the month-and-year row for this card ID as the
            // main offer. Their rebuy offer, when one exists, is the year row whose f_GoToID
            // points at this card.
            if (cardTypeID == (int) ECardType.MonthAndYear || cardTypeID == (int) ECardType.Year)
            {
                m_CardConfig = Config_t_activity_card_reward.Singleton.Array.FirstOrDefault(c => c.f_CardID == cardID && c.f_TypeID == (int) ECardType.MonthAndYear);
                m_ReBuyCardConfig = Config_t_activity_card_reward.Singleton.Array.FirstOrDefault(c => c.f_GoToID == cardID && c.f_TypeID == (int) ECardType.Year);
                m_RechargeConfig = Config_t_Recharge.Singleton.GetConfig(m_CardConfig.f_RechargeID);
                if (m_ReBuyCardConfig != null)
                {
                    m_ReBuyRechargeConfig = Config_t_Recharge.Singleton.GetConfig(m_ReBuyCardConfig.f_RechargeID);
                }
            }
            else
            {
                // Other types use the row that matches both the card ID and the type.
                m_CardConfig = Config_t_activity_card_reward.Singleton.Array.FirstOrDefault(c => c.f_CardID == cardID && c.f_TypeID == cardTypeID);
                m_RechargeConfig = Config_t_Recharge.Singleton.GetConfig(m_CardConfig.f_RechargeID);
            }

            // Also fills cardLeftDays, which is shown rounded up, so 2.3 days reads as 3.
            isCardActived = CSingleton<ClientVIP>.Singleton.GetMonthCardInfo(m_CardConfig.f_CardID, out cardLeftDays);
            if (!isCardActived)
            {
                m_LabelSurplusTime.text = Localization.Get("未激活");
            }
            else
            {
                if (m_CardConfig.f_CardID == (int)ECardID.Permanent)
                {
                    m_LabelSurplusTime.text = Localization.Get("时效：永久");
                }
                else
                {
                    m_LabelSurplusTime.text = string.Format(Localization.Get("剩余{0}日"), Math.Ceiling(cardLeftDays));
                }
            }

            // 设置背景图
            RefreshBgInfoIndex();
            m_Bg.SetMainTexture("VIPIcon/MonthCard/", m_CardConfig.f_Pic);

            // 设置标题字体外框
            m_LabelCardName.text = Localization.Get(m_CardConfig.f_CardName);
            // m_BgIndex must be valid here, which is why RefreshBgInfoIndex runs first.
            m_LabelCardName.effectColor = m_CardNameOutlineRGB[m_BgIndex];

            // 设置总时效
            var allTime = Mathf.CeilToInt(m_CardConfig.f_Time / 86400u);
            if (m_CardConfig.f_CardID == (uint)ECardID.Permanent)
            {
                m_LabelAllTime.text = string.Format(Localization.Get("永久"));
            }
            else
            {
                m_LabelAllTime.text = string.Format(Localization.Get("{0}天"), allTime);
            }

            // 获取实物奖励
            List<GameHelper.RewardItem> rewardItems = GameHelper.ParseRewards(m_IsBoy ? m_CardConfig.f_DailyRewardM : m_CardConfig.f_DailyRewardF);

            // 设置可领取奖励信息
            string[] listTips = m_CardConfig.f_UiTips.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (listTips.Length >= 2)
            {
                Item_t_item rewardItem = Config_t_item.Singleton.GetConfig(rewardItems[0].ItemID);
                // The first tip shows the total items over the whole duration plus the first
                // reward's item name; for example, 30 days times 100 per day gives 3000.
                var tip = string.Format(Localization.Get(listTips[0]), allTime * rewardItems[0].ItemCount, rewardItem.f_Name);
                m_LabelAllCanGet.text = "[" + m_CardTipRGB[m_BgIndex] + "]" + tip + "[-]";

                // The second tip shows the diamonds the purchase grants. Both tips are wrapped in
                // NGUI color tags using this card's tip color.
                tip = string.Format(Localization.Get(listTips[1]), m_RechargeConfig.f_RechargeDiamonds);
                m_LabelBuyCanGet.text = "[" + m_CardTipRGB[m_BgIndex] + "]" + tip + "[-]";
            }

            // 设置奖励信息
            ShowCardRewards();

            // Runs after ShowCardRewards so the received state reaches the new reward cells.
            Reset();
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Sets the button area for the card's state. Subscriptions show the price plus the
        /// subscribe text, and a permanent card hides the button once active. Other cards show the
        /// price when inactive, and a renew or discounted rebuy offer when active.
        /// </summary>
        private void Reset()
        {
            m_ObjReBuy.SetActive(false);

            isCardReceived = CSingleton<ClientVIP>.Singleton.MonthCardRewardReceived(m_CardConfig.f_CardID);
            ReceiveReward(isCardReceived);
            if (!isSubscribeType)
            {
                if (m_CardConfig.f_CardID != (int) ECardID.Permanent)
                {
                    m_ObjReBuy.SetActive(isCardActived);
                    m_LabelBuy.gameObject.SetActive(!isCardActived);

                    if (isCardActived)
                    {
                        // With no rebuy row, or when the rebuy costs the same money, the cell
                        // shows the plain price with the renew text instead of a rebuy offer.
                        if (m_ReBuyCardConfig == null || m_RechargeConfig.f_RechargeMoney == m_ReBuyRechargeConfig.f_RechargeMoney)
                        {
                            m_ObjReBuy.SetActive(false);
                            m_LabelBuy.gameObject.SetActive(true);
                            string tips = Localization.Get("续费");
                            m_LabelBuy.text = (m_RechargeConfig.f_ShowPrice + " " + tips);
                        }
                        else
                        {
                            // Otherwise the main price is struck through with NGUI's [s] tag, and
                            // the rebuy price is shown next to it.
                            m_LabelOriginalPrice.text = "[s]" + m_RechargeConfig.f_ShowPrice + "[s]";
                            m_LabelDiscountPrice.text = m_ReBuyRechargeConfig.f_ShowPrice;
                        }
                    }
                    else
                    {
                        m_LabelBuy.text = m_RechargeConfig.f_ShowPrice;
                    }
                }
                else
                {
                    m_BtnRoot.SetActive(!isCardActived);
                    m_LabelBuy.gameObject.SetActive(true);
                    m_LabelBuy.text = m_RechargeConfig.f_ShowPrice;
                }
            }
            else
            {
                m_LabelBuy.gameObject.SetActive(true);
                string tips = Localization.Get("订阅");
                m_LabelBuy.text = m_RechargeConfig.f_ShowPrice + " " + tips;
            }
        }
        
        private void ReceiveReward(bool show)
        {
            foreach (UI_VipCardRewardItem item in m_ListRewardItemCell)
            {
                item.ReceiveReward(show);
            }
        }

        /// <summary>
        /// Destroys the previous reward cells and hides every grid child. Then creates one cell
        /// from m_CellRewards for each daily reward of the player's gender.
        /// </summary>
        private void ShowCardRewards()
        {
            // Destroy Rewards
            if (m_ListRewardItemCell.Count > 0)
            {
                for (int i = 0; i < m_ListRewardItemCell.Count; i++)
                    m_ListRewardItemCell[i].Destroy();
                m_ListRewardItemCell.Clear();
            }

            // Clear Rewards
            {
                var items = m_CellGrid.transform.childCount;
                for (int i = 0; i < items; i++)
                    m_CellGrid.transform.GetChild(i).gameObject.SetActive(false);
            }

            // 获取实物奖励
            List<GameHelper.RewardItem> rewardItems = GameHelper.ParseRewards(m_IsBoy ? m_CardConfig.f_DailyRewardM : m_CardConfig.f_DailyRewardF);
            // Set 实物奖励
            for (int i = 0; i < rewardItems.Count; ++i)
            {
                var item = m_CellRewards.Instantiate(m_CellGrid.transform);
                item.InitData(rewardItems[i]);
                m_ListRewardItemCell.Add(item);
            }

            // Asks the grid to reposition and resets the scroll view so the new cells start in
            // view.
            m_CellGrid.repositionNow = true;
            m_CellScrollView.ResetPosition();
        }

        /// <summary>
        /// For subscription cards, opens the tips window when inactive and the details window when
        /// active and received; active but not yet received does nothing. Other cards charge the
        /// rebuy recharge ID when active with a rebuy row, and the main one otherwise.
        /// </summary>
        private void OnClickBtnRoot(GameObject go)
        {
            if (isSubscribeType)
            {
                if (isCardActived)
                {
                    if (isCardReceived)
                    {
                        UI_SubscribeDetailsWnd.Create();
                    }
                }
                else
                {
                    UI_SubscribeTipsWnd.Create(m_CardConfig);
                }
            }
            else
            {
                CSingleton<ClientVIP>.Singleton.Charge(isCardActived && m_ReBuyCardConfig != null ? m_ReBuyCardConfig.f_RechargeID : m_CardConfig.f_RechargeID);
            }
        }
        
        /// <summary>
        /// Finds the position of f_Pic in m_CardBgName. A name not in the list logs an error and
        /// leaves m_BgIndex unchanged.
        /// </summary>
        private void RefreshBgInfoIndex()
        {
            bool isHas = false;
            for (int i = 0; i < m_CardBgName.Length; ++i)
            {
                if (m_CardBgName[i] == m_CardConfig.f_Pic)
                {
                    m_BgIndex = i;
                    isHas = true;
                    break;
                }
            }

            if (!isHas)
            {
                Debug.LogError("t_activity_card_reward中f_Pic字段所配置的颜色：" + m_CardConfig.f_Pic + " 不存在");
            }
        }

    }
}
