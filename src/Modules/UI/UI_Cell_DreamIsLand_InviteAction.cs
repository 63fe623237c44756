/*
 * Shows one incoming island invite (hand holding, tease message, bite or link game, or a normal or
 * luxury firework) and handles the player's answer. It builds on the inherited invite cell, which
 * supplies roleID, strNick, lblNick and the countdown. InitInfo must run first, because it stores
 * the owning window and the invite type that the click handlers and Hide depend on. Confirm and
 * cancel branch on the invite type: most types report to the window through AcceptInvite or
 * ReduceInvite, while firework invites answer the server directly and check currency before the
 * fireworks window is opened or told of the choice.
 */
using System;
using ClientData;
using Common;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Cell_DreamIsLand_InviteAction : UI_Cell_DanceBall_InviteDance
    {
        [SerializeField] private UILabel labelName;
        [SerializeField] private UISprite spriteSex;
        [SerializeField] private UILabel lableGem;
        [SerializeField] private GameObject fireworkCosume;

        private UI_DreamIsLandWnd uiWnd;

        /// <summary>
        /// Set by InitInfo and read by both click handlers and by Hide to pick their branch.
        /// </summary>
        public EDreamIslandInviteType inviteType;
        /// <summary>
        /// The raw invite parameter, kept so that AgreedFirework can pass it on to the fireworks
        /// window.
        /// </summary>
        private byte m_param;

        protected override void OnClickConfirm(GameObject go)
        {
            // Listeners are told which invite type closed before any branch runs, whatever the
            // type.
            CSingleton<ClientDreamIsLand>.Singleton.OnInviteClose?.Invoke(inviteType);
            if (inviteType == EDreamIslandInviteType.EDreamIslandInviteType_TeasePlayer)
            {
                uiWnd.AcceptInvite(inviteType, roleID);
                this.Hide();
                return;
            }
            if (inviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkLuxury || inviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal)
            {
                // Firework confirm calls base.Hide rather than the override, so ReduceInvite is
                // not called on this path, unlike on cancel.
                AgreedFirework();
                fireworkCosume.SetActive(false);
                base.Hide();
                return;
            }

            // This runs only when the local player's own invite state is GetGift. A titled player
            // sends false with index 0; an untitled one sends true with a random row id from the
            // beg config.
            if (CSingleton<ClientDreamIsLand>.Singleton.SelfInviteState == EDreamIslandInviteType.EDreamIslandInviteType_GetGift)
            {
                var isSelfTitle = CSingleton<ClientDreamIsLand>.Singleton.SelfIsTitle();
                byte index = 0;
                if (!isSelfTitle)
                {
                    index = Config_t_partyisland_state_beg.Singleton.RandomId(PartyislandStateBeg.BGift);
                }

                CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandSwitchKowtowState(!isSelfTitle, index);
            }
            // Every invite type other than tease and firework reaches AcceptInvite here, after the
            // optional state switch.
            uiWnd.AcceptInvite(inviteType, roleID);
        }
        
        public override void OnClickCancel(GameObject go)
        {
            // A tease cancel sends nothing; Hide's override only reduces firework invites, so this
            // branch just hides the cell.
            if (inviteType == EDreamIslandInviteType.EDreamIslandInviteType_TeasePlayer)
            {
                Hide();
                return;
            }
            else if (inviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal || inviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkLuxury)
            {
                // A firework refusal goes straight to the server as a false response; the Hide
                // that follows also removes the invite from the window.
                CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandRespondInvite(inviteType,roleID,false);
                fireworkCosume.SetActive(false);
                Hide();
                return;
            }
            
            // All other types are only removed from the window's list; no response is sent from
            // here.
            uiWnd.ReduceInvite(inviteType, roleID);
            Hide();
        }

        public void InitInfo(uint roleID, string strNick, Sex_Type sex, uint headFrame, UI_DreamIsLandWnd wnd, bool isInvite, EDreamIslandInviteType type, byte param)
        {
            uiWnd = wnd;
            inviteType = type;
            // The sprite name is "Sex_" plus the numeric sex value, e.g. "Sex_1" for a value of 1.
            spriteSex.spriteName = string.Format("Sex_{0}", (byte)sex);
            labelName.text = strNick;
            // The switch below assigns lblNick and cutDownTime after this inherited call, so its
            // values are the ones that remain.
            InitInfo(roleID, strNick, sex, headFrame, isInvite);

            // Only the first row of the firework table and of the constant table is used.
            Item_t_partyisland_firework fireworkConfig = Config_t_partyisland_firework.Singleton.Array[0];
            Item_t_partyisland_constant constantConfig = Config_t_partyisland_constant.Singleton.Array[0];
            m_param = param;

            switch (type)
            {
                case EDreamIslandInviteType.EDreamIslandInviteType_PullHands:
                    lblNick.text = Localization.Get("向你发起了牵手邀请");
                    cutDownTime = constantConfig.f_InviteOverTime;
                    break;

                case EDreamIslandInviteType.EDreamIslandInviteType_TeasePlayer:
                    // Picks the tease message whose f_OrderId equals param; that row's text
                    // becomes the invite line.
                    var teaseData = Array.Find(Config_t_partyisland_message.Singleton.Array, s => s.f_OrderId == param);
                    lblNick.text = teaseData.f_MsgText;
                    cutDownTime = constantConfig.f_InviteOverTime;
                    break;

                case EDreamIslandInviteType.EDreamIslandInviteType_GameBite:
                    lblNick.text = string.Format(Localization.Get("[{0}]邀请你参加【咬人鳄鱼】游戏"), strNick);
                    cutDownTime = constantConfig.f_InviteOverTime;
                    break;

                case EDreamIslandInviteType.EDreamIslandInviteType_GameLink:
                    lblNick.text = string.Format(Localization.Get("[{0}]邀请你参加【心有灵犀】游戏"), strNick);
                    cutDownTime = constantConfig.f_InviteOverTime;
                    break;

                case EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkLuxury:
                    lblNick.text = string.Format(Localization.Get("[{0}]邀请你参加【幸运烟花】豪华燃放"), strNick);
                    // The price shown is the item count parsed from the luxury price string.
                    lableGem.text = GameHelper.ParseReward(fireworkConfig.f_LuxuryPrice).ItemCount.ToString();
                    cutDownTime = fireworkConfig.f_MatchTime;
                    // Firework invites use the firework match time instead of the generic invite
                    // timeout; evertValue is its reciprocal, e.g. a match time of 20 gives 0.05.
                    evertValue = 1.0f / cutDownTime;
                    fireworkCosume.SetActive(true);
                    break;

                case EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal:
                    lblNick.text = string.Format(Localization.Get("[{0}]邀请你参加【幸运烟花】普通燃放"), strNick);
                    lableGem.text = GameHelper.ParseReward(fireworkConfig.f_NormalPrice).ItemCount.ToString();
                    cutDownTime = fireworkConfig.f_MatchTime;
                    evertValue = 1.0f / cutDownTime;
                    fireworkCosume.SetActive(true);
                    break;

                default:
                    lblNick.text = string.Format(Localization.Get("来自[{0}]的邀请"), strNick);
                    cutDownTime = constantConfig.f_InviteOverTime;
                    break;
            }
        }

        private void AgreedFirework()
        {
            // Any type other than the normal firework is priced as luxury.
            bool isNormalFirework = inviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal;
            Item_t_partyisland_firework fireworkConfig = Config_t_partyisland_firework.Singleton.Array[0];

            var normalReward = GameHelper.ParseReward(fireworkConfig.f_NormalPrice);
            var luxuryReward = GameHelper.ParseReward(fireworkConfig.f_LuxuryPrice);
            uint targetItemID = isNormalFirework ? normalReward.ItemID : luxuryReward.ItemID;
            int targetItemCount = isNormalFirework ? normalReward.ItemCount : luxuryReward.ItemCount;
            
            lableGem.text = targetItemCount.ToString();

            // Item IDs 1, 2 and 3 select gold, Pt and gem; any other ID leaves
            // MallCurrencyType.Min.
            MallCurrencyType mallCurrencyType = MallCurrencyType.Min;
            if (targetItemID == 1)
            {
                mallCurrencyType = MallCurrencyType.MallCurrencyType_Gold;
            }
            else if (targetItemID == 2)
            {
                mallCurrencyType = MallCurrencyType.MallCurrencyType_Pt;
            }
            else if (targetItemID == 3)
            {
                mallCurrencyType = MallCurrencyType.MallCurrencyType_Gem;
            }
            
            // When the currency check fails, the method returns before any response is sent or any
            // window is opened, and OpenGameBtn is not invoked.
            if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(mallCurrencyType, (uint)targetItemCount))
            {
                return;
            }

            var hasFireworkUI= UIManager.GetUIWnd(UIFlag.ui_dreamisland_fireworks) as UI_DreamIsLandFireworks;
            // If the fireworks window is already open, it is told the chosen type and the
            // acceptance is sent now. Otherwise the window is opened with the invite's role, nick,
            // type and param, and no response is sent from here.
            if (hasFireworkUI != null)
            {
                hasFireworkUI.m_selectInviteType = inviteType;
                CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandRespondInvite(inviteType, roleID, true);
            }
            else
            {
                DreamIslandFireworksInviteData data = new DreamIslandFireworksInviteData();
                data.roleId = roleID;
                data.strNickName = strNick;
                data.type = inviteType;
                data.param = m_param;
                UIManager.ShowUISync(UIFlag.ui_dream_is_land, UIFlag.ui_dreamisland_fireworks,
                    UIFlag.none, false, data);
            }
            CSingleton<ClientDreamIsLand>.Singleton.OpenGameBtn?.Invoke();
        }

        public override void Hide()
        {
            // Firework invites are removed from the window's list whenever this override runs;
            // other types are only hidden.
            if (inviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkLuxury ||
                inviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal)
            {
                uiWnd.ReduceInvite(inviteType, roleID);
            }
            base.Hide();
        }
    }
}
