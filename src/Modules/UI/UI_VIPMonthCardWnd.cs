/*
 * Month-card tab: lists the enabled card configs in a wrap-content list, works out which card
 * rewards can still be claimed, and claims them all in one request. Start collects the configs
 * with one cell per config, sorts the configs by f_Order and calls Reset. Reset rebuilds
 * listCanReceive from ClientVIP, tints the receive button and redraws the cells, which
 * OnInitializeItem fills by index. The config with card ID 1010 is handled apart as the double
 * card. Its rewards sit in their own grid, and it becomes claimable once two or more listed cards
 * are owned.
 */
using ClientData;
using Common;
using Modules.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
namespace Modules.UI
{
    public class UI_VIPMonthCardWnd : UI_BaseWidget
    {
        [SerializeField]
        UITextureEx m_TopBg;
        [SerializeField]
        UILabel m_LabelDoubleCardTips;
        [SerializeField]
        UISprite m_BtnReceive;
        [SerializeField]
        UILabel lblReceive;
        [SerializeField]
        UIGrid m_CellGrid;
        [SerializeField]
        UIScrollView m_CellScrollView;
        [SerializeField]
        UI_VipCardRewardItem m_CellRewards;
        [SerializeField]
        UIWrapContent m_WrapContent;
        [SerializeField]
        UI_VipCardCell prefabCell;

        /// <summary>
        /// Holds one cell per entry of m_CardCellInfo, parented to the wrap content. The counts
        /// match, but each cell gets its config by index in OnInitializeItem rather than by its
        /// position in this list.
        /// </summary>
        List<UI_VipCardCell> m_CardCellList = new List<UI_VipCardCell>();
        List<UI_VipCardRewardItem> m_ListRewardItemCell = new List<UI_VipCardRewardItem>();
        List<Item_t_activity_card_reward> m_CardCellInfo = new List<Item_t_activity_card_reward>();

        bool m_IsBoy;
        Item_t_activity_card_reward m_CardConfig;
        /// <summary>
        /// Card IDs to send on the next claim. Each Reset rebuilds this list from scratch.
        /// </summary>
        List<ushort> listCanReceive = new List<ushort>();
        bool isDoubleCard = false;

        void Awake()
        {
            m_TopBg.SetMainTexture("Activity/Bg/", "bg_vipTop", true);
            // Set in Awake so it is in place before Start sets the index range and Reset redraws
            // the items.
            m_WrapContent.onInitializeItem = OnInitializeItem;
            UIEventListener.Get(m_BtnReceive.gameObject).onClick = OnClickReceiveReward;
        }

        void Start()
        {
            m_IsBoy = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy;
            InitDoubleCard();
            for (int i = 0; i < Config_t_activity_card_reward.Singleton.Array.Length; i++)
            {
                var item = Config_t_activity_card_reward.Singleton.Array[i];
                // Only configs of type 2 or 4 whose f_Switch equals 1 are listed.
                if (item.f_TypeID == 2 || item.f_TypeID == 4)
                {
                    if (item.f_Switch == 1)
                    {
                        m_CardCellInfo.Add(Config_t_activity_card_reward.Singleton.Array[i]);
                        m_CardCellList.Add(prefabCell.Instantiate<UI_VipCardCell>(m_WrapContent.transform));
                    }
                }
            }
            // Config 3 is added only while its f_Switch is 0 and the player owns a forever card.
            Item_t_activity_card_reward cardInfo = Config_t_activity_card_reward.Singleton.GetConfig(3);
            if (cardInfo != null && cardInfo.f_Switch == 0 && CSingleton<ClientVIP>.Singleton.HasForeverCard())
            {
                m_CardCellInfo.Add(cardInfo);
                m_CardCellList.Add(prefabCell.Instantiate<UI_VipCardCell>(m_WrapContent.transform));
            }
            // Sorting reorders configs but not cells, which is fine because cells are bound through
            // the object passed to OnInitializeItem.
            m_CardCellInfo = m_CardCellInfo.OrderBy(x => x.f_Order).ToList();
            m_WrapContent.minIndex = 0;
            // realIndex runs from 0 to Count - 1. With no configs, maxIndex becomes -1.
            m_WrapContent.maxIndex = m_CardCellInfo.Count - 1;
            Reset();
        }

        void GetMonthCardReward(ushort[] ids)
        {
            // The callback receives the IDs that were granted. Reset runs first, so the button and
            // cells show the new state whether or not anything was granted.
            CSingleton<ClientVIP>.Singleton.GetMonthCardReward(ids, (receivedRewards) =>
            {
                Reset();
                if (receivedRewards.Count > 0)
                {
                    List<RewardItemElem> rewardItems = new List<RewardItemElem>();
                    for (int i = 0; i < receivedRewards.Count; i++)
                    {
                        ushort receivedReward = receivedRewards[i];
                        // For each granted ID, the config's rewards for the player's sex are
                        // appended to one shared list, so two cards produce one combined reward
                        // window.
                        var mData = Array.Find(Config_t_activity_card_reward.Singleton.Array, c => c.f_CardID == receivedReward);
                        GameHelper.ParseRewardItems(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? mData.f_DailyRewardM : mData.f_DailyRewardF, ref rewardItems);
                    }
                    UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, rewardItems);
                    // The card event fires with false only after a non-empty grant.
                    CSingleton<ClientVIP>.Singleton.VIPCardEvent?.Invoke(false);
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("未知原因，领取失败。"));
                }
            });
        }

        private void OnClickReceiveReward(GameObject go)
        {
            // Nothing is sent while the list is empty. The button is only tinted, not disabled.
            if (listCanReceive.Count > 0)
            {
                GetMonthCardReward(listCanReceive.ToArray());
            }
        }

        public void Reset()
        {
            listCanReceive.Clear();

            float remainingDays;
            int haveCards = 0;
            var enumerator = m_CardCellInfo.GetEnumerator();
            // A card counts as owned when GetMonthCardInfo returns true, and is claimable when it
            // is owned and its reward is not yet received.
            while (enumerator.MoveNext())
            {
                var card = enumerator.Current;
                if (CSingleton<ClientVIP>.Singleton.GetMonthCardInfo(card.f_CardID, out remainingDays))
                {
                    haveCards++;
                    if (!CSingleton<ClientVIP>.Singleton.MonthCardRewardReceived(card.f_CardID))
                    {
                        listCanReceive.Add(card.f_CardID);
                    }
                }
            }

            // Example: the player owns cards A and B, and A is already received. That gives
            // listCanReceive {B} and haveCards 2, so the double card is added too if it is
            // unreceived, making {B, 1010}. Owning only one card never adds it.
            if (haveCards >= 2)
            {
                isDoubleCard = true;
                if (m_CardConfig != null && !CSingleton<ClientVIP>.Singleton.MonthCardRewardReceived(m_CardConfig.f_CardID) && !listCanReceive.Contains(m_CardConfig.f_CardID))
                {
                    listCanReceive.Add(m_CardConfig.f_CardID);
                }
            }
            // White with an outline when something can be claimed, black with no effect otherwise.
            m_BtnReceive.color = listCanReceive.Count > 0 ? Color.white : Color.black;
            lblReceive.effectStyle = listCanReceive.Count > 0 ? UILabel.Effect.Outline : UILabel.Effect.None;
            m_WrapContent.UpdateAllItem(false);

            ShowDoubleCardRewards();
        }

        private void InitDoubleCard()
        {
            m_CardConfig = Array.Find(Config_t_activity_card_reward.Singleton.Array, c => c.f_CardID == 1010);
            // Without a 1010 config, the tips label and reward grid stay empty and every later
            // double-card step is skipped.
            if (m_CardConfig == null)
                return;

            m_LabelDoubleCardTips.text = m_CardConfig.f_UiTips;
            // The reward cells are created once here. After that, only their received state
            // changes, in ShowDoubleCardRewards.
            var rewards = GameHelper.ParseRewards(m_IsBoy ? m_CardConfig.f_DailyRewardM : m_CardConfig.f_DailyRewardF);
            for (int j = 0; j < rewards.Count; j++)
            {
                var cell = m_CellRewards.Instantiate<UI_VipCardRewardItem>(m_CellGrid.transform);
                cell.InitData(rewards[j]);
                m_ListRewardItemCell.Add(cell);
            }
        }

        void ShowDoubleCardRewards()
        {
            if (m_CardConfig != null)
            {
                bool received = CSingleton<ClientVIP>.Singleton.MonthCardRewardReceived(m_CardConfig.f_CardID);
                foreach (var item in m_ListRewardItemCell)
                {
                    item.ReceiveReward(received);
                }
                m_CellGrid.repositionNow = true;
            }
        }

        void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
        {
            // Indices outside the config range hide the cell instead of binding it.
            if (realIndex >= 0 && realIndex < m_CardCellInfo.Count)
            {
                go.GetComponent<UI_VipCardCell>().InitData(m_CardCellInfo[realIndex]);
            }
            else
            {
                go.SetActive(false);
            }
        }
    }
}
