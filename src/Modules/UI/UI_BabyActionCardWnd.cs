/*
 * A popup that lists the action cards a given baby can use. Cards are filtered by the baby's stage
 * and by whether the baby house is open. They are sorted with unlocked cards before locked ones,
 * then owned cards before unowned ones. Card widgets are kept in m_cards and reused across
 * refreshes. As each card's handler, the window checks the local player's room state before
 * running an action, and it opens quick buy for purchases, with the card's Reset as the refresh
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;

using ClientData;
using Modules.UI;
using System;
using Common;
using Common.Messenger;
using Room;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_BabyActionCardWnd : UI_AutoSortDepthWnd, UI_BabyActionCardItem.IHandler
    {
        [SerializeField]
        GameObject m_btnModel;
        [SerializeField]
        BackAndForthWindow m_anim;
        [SerializeField]
        UI_BabyActionCardItem m_objCard;
        [SerializeField]
        UIGrid m_grid;

        uint m_babyID;

        List<UI_BabyActionCardItem> m_cards = new List<UI_BabyActionCardItem>();

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_baby_action_card; }
        }
        /// <summary>
        /// The baby ID travels as the window's extra data. OnShowWnd unboxes it as uint, so the
        /// argument has to stay a uint.
        /// </summary>
        public static void Create(uint babyID)
        {
            UIManager.ShowUISync(UIFlag.ui_room_common,
                UIFlag.ui_baby_action_card,
                UIFlag.none,
                false, 
                babyID,
                UIFlag.none);
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            // The background button closes through the animated Hide rather than closing at once.
            UIEventListener.Get(m_btnModel).onClick = go =>
            {
                Hide();
            };
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            m_babyID = (uint)wndData.ExData;

            m_anim.Show();

            ResetWnd();
        }
        /// <summary>
        /// Keeps single-player cards (f_player_count of 1 or less) inside the baby house and
        /// multi-player cards (2 or more) outside it. For example, a two-player card in the baby
        /// house is rejected. A Baby-stage baby further requires ACT_BABY_ONLY and a Child-stage
        /// baby requires ACT_CHILD_ONLY. Other stages get no type check.
        /// </summary>
        private bool Filter(Item_t_animation_card config, BabyInfo babyInfo,bool inBabyHouse)
        {
            if (config == null || babyInfo == null)
                return false;

            if (inBabyHouse && config.f_player_count > 1)
                return false;

            if (!inBabyHouse && config.f_player_count < 2)
                return false;

            if (babyInfo.EnumStage == BabyInfo.Stage.Baby &&
                config.f_type != (int)EAnimCardType.ACT_BABY_ONLY)
                return false;

            if (babyInfo.EnumStage == BabyInfo.Stage.Child &&
                config.f_type != (int)EAnimCardType.ACT_CHILD_ONLY)
                return false;
            return true;
        }
        private void ResetWnd()
        {
            BabyInfo babyInfo = CSingleton<ClientBaby>.Singleton.GetBabyByID(m_babyID);
            bool bInBabyHouse = CSingleton<ClientBaby>.Singleton.BabyHouseOpened;
            //排序项目
            List<Item_t_animation_card> configList = new List<Item_t_animation_card>();
            configList.AddRange(Config_t_animation_card.Singleton.Array);
            // Comparator: a locked card sorts after an unlocked one. Within the same lock state, a
            // card with count > 0 goes before one with count 0, and anything else ties at 0.
            // List.Sort is not stable, so tied cards may change order.
            configList.Sort((a, b) =>
            {
                if (Config_t_animation_card.IsLockedBabyAction(a) && !Config_t_animation_card.IsLockedBabyAction(b))
                    return 1;
                if (Config_t_animation_card.IsLockedBabyAction(b) && !Config_t_animation_card.IsLockedBabyAction(a))
                    return -1;

                if (Config_t_animation_card.IsLockedBabyAction(a) == Config_t_animation_card.IsLockedBabyAction(b))
                {
                    if (CSingleton<ClientItem>.Singleton.GetItemAllCount(a.f_item) > 0 && CSingleton<ClientItem>.Singleton.GetItemAllCount(b.f_item) == 0)
                        return -1;
                    if (CSingleton<ClientItem>.Singleton.GetItemAllCount(b.f_item) > 0 && CSingleton<ClientItem>.Singleton.GetItemAllCount(a.f_item) == 0)
                        return 1;
                }

                return 0;
            });


            // Counts the cards shown so far. Existing widgets are reused by index, new ones are
            // cloned from m_objCard only when more are needed, and leftover widgets are hidden
            // below.
            int count = 0;
            for (int i = 0; i != configList.Count; ++i)
            {
                var config = configList[i];
                if (Filter(config, babyInfo, bInBabyHouse))
                {
                    UI_BabyActionCardItem card;
                    if (count < m_cards.Count)
                    {
                        card = m_cards[count];
                    }
                    else
                    {
                        card = m_objCard.Instantiate<UI_BabyActionCardItem>(m_grid.transform);
                        m_cards.Add(card);
                    }
                    card.Reset(config, this);
                    card.Show = true;
                    ++count;
                }
            }
            for (int i = count; i != m_cards.Count; ++i)
            {
                m_cards[i].Show = false;
            }

            // Lays the grid out again after widgets were shown or hidden.
            m_grid.Reposition();
        }

        public void Hide()
        {
            m_anim.Hide();
            // Close is run by the hide animation's OnHide callback, so the window stays up while
            // the animation plays.
            m_anim.OnHide = Close;
        }

        void UI_BabyActionCardItem.IHandler.OnClickUse(UI_BabyActionCardItem self)
        {
            // The checks run in order (sitting, playing an action card, riding or carrying a
            // passenger, avatar skill active), and the first that fails shows its message and
            // stops the action.
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isSitDown)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您当前的状态无法执行此操作，请先切换至站立状态再试。"));
                return;
            }

            var roomPlayer = AppInterface.RoomModule.RoomPlayer;
            if (roomPlayer.player.IsPlayingAnimCard)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnAction"), null, null);
                return;
            }

            if (roomPlayer.player.HasPassenger || roomPlayer.player.IsPassenger)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnVehicle"), null, null);
                return;
            }

            if (CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(ClientData.eSpiritSkillType.Avatar) == true)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("您现在处于化身状态，请先解除化身状态！"), null, null);
                return;
            }

            CSingleton<ClientBaby>.Singleton.ExecuteBabyAction(m_babyID, self.Config.f_id,
                msgcode =>
                {
                    // A success result closes the window. Any other result shows a message
                    // localized from the result code's enum name.
                    if (msgcode == EExecuteActionRes.EExecuteActionRes_Success)
                    {
                        Close();
                        return;
                    }
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msgcode.ToString()), null, null);
                });
        }

        void UI_BabyActionCardItem.IHandler.OnClickBuy(UI_BabyActionCardItem self)
        {
            // Opens quick buy for one unit of the card's item. The card's Reset is passed as the
            // callback so its count, buttons and background can refresh.
            UI_QuickBuyWnd.CreateWnd(self.Config.f_item, 1, self.Reset, true);
        }
    }
}
