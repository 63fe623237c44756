/*
 * One row of the dream island invite list. InitData binds the player through the base class and
 * stores the window's invite mode. OnClickInvite checks hand-holding, a pending invite and
 * mode-specific team rules, then tells the window and sends the request. RefreshState is called by
 * the window on each countdown tick. It recomputes isHand and sets the state label, the invite
 * button and the invite-state label from it.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_DreamIsLand_InviteItem : UI_Cell_InviteItemBase
    {
        /// <summary>
        /// Cached by RefreshState; OnClickInvite ignores clicks while it is true, so it is only as
        /// current as the last refresh.
        /// </summary>
        private bool isHand = false;
        private EDreamIslandInviteType dlInviteType = EDreamIslandInviteType.EDreamIslandInviteType_None;
        public void InitData(FriendInfo friendInfo, UI_Invite_Base wnd, EDancePartyType dancePartyType, EDreamIslandInviteType inviteType)
        {
            // The base overload sets the player and the window before the mode is stored.
            InitData(friendInfo, wnd, dancePartyType);
            dlInviteType = inviteType;
        }

        protected override void OnClickInvite(GameObject go)
        {
            if (isHand)
            {
                return;
            }

            // Checked before any mode-specific rule, so a pending invite stops the click in every
            // mode.
            if (CSingleton<ClientDreamIsLand>.Singleton.IsInviting(dlInviteType, playerInfo.RoleID))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("已邀请过，请稍后再试"));
                return;
            }

            switch (dlInviteType)
            {
                // None is the island room invite: it is refused when the player is already in the
                // current room's player list, and otherwise sends a one-element role list.
                case EDreamIslandInviteType.EDreamIslandInviteType_None:
                    if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer.Find(x => x.roleId == playerInfo.RoleID) != null)
                    {
                        UIMessageMgr.ShowMessageTips("此玩家已在派对岛中");
                        return;
                    }
                    List<uint> lAll = new List<uint>() { playerInfo.RoleID };
                    // In every mode that sends, the window records the invite before the request
                    // goes out.
                    wnd.OnInviteSend(playerInfo.RoleID);
                    CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandRoomInvite(lAll);
                    break;

                // These two modes send nothing from this list.
                case EDreamIslandInviteType.EDreamIslandInviteType_PullHands:
                case EDreamIslandInviteType.EDreamIslandInviteType_TeasePlayer:
                    break;

                case EDreamIslandInviteType.EDreamIslandInviteType_GameBite:
                    // Full means exactly 6 members, because this is an equality check and any
                    // other count passes.
                    if (CSingleton<ClientDreamIsLand>.Singleton.GetInviteTeamNum() == 6)
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("当前队伍已满员"));
                        return;
                    }
                    if (CSingleton<ClientDreamIsLand>.Singleton.isTeammate(playerInfo.RoleID))
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("此玩家已在当前队伍中"));
                        return;
                    }
                    wnd.OnInviteSend(playerInfo.RoleID);
                    CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIslandInvitePlayer(EDreamIslandInviteType.EDreamIslandInviteType_GameBite, playerInfo.RoleID);
                    break;

                // Link mode has no size check here, only the membership check.
                case EDreamIslandInviteType.EDreamIslandInviteType_GameLink:
                    if (CSingleton<ClientDreamIsLand>.Singleton.IsInLinkTeam(playerInfo.RoleID))
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("此玩家已在当前队伍中"));
                        return;
                    }
                    wnd.OnInviteSend(playerInfo.RoleID);
                    CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIslandInvitePlayer(EDreamIslandInviteType.EDreamIslandInviteType_GameLink, playerInfo.RoleID);
                    break;
            }
        }

        public override void RefreshState()
        {
            if (playerInfo == null)
            {
                return;
            }
            isHand = CSingleton<ClientDreamIsLand>.Singleton.RoleHand(playerInfo.RoleID);
            // Hand-holding takes priority over the idle or in-game state, and hand-holding and
            // in-game share the same pink.
            if (lblGameState != null)
            {
                if (isHand)
                {
                    lblGameState.text = Localization.Get("牵手中");
                    lblGameState.color = new Color32(250, 69, 158, 255);
                }
                else if (playerInfo.State == FriendState.Idle)
                {
                    lblGameState.text = Localization.Get("空闲中");
                    lblGameState.color = new Color32(114, 134, 215, 255);
                }
                else
                {
                    lblGameState.text = Localization.Get("游戏中");
                    lblGameState.color = new Color32(250, 69, 158, 255);
                }
            }

            // While the countdown shows, the player is taken out of the window's chosen IDs, so a
            // player in cooldown stays unselected.
            if (isShowTimeCountDown)
            {
                if (wnd.m_ListChooseRoleIDs.Contains(playerInfo.RoleID))
                {
                    wnd.m_ListChooseRoleIDs.Remove(playerInfo.RoleID);
                }
            }
            // Example: an idle player who is not holding hands but has a countdown running gives
            // false. The button hides and the label shows the already-invited text in blue.
            // Holding hands or not being idle gives the not-invitable text in pink instead.
            bool isCanInvite = !isShowTimeCountDown && !isHand && playerInfo.State == FriendState.Idle;
            if (btnInvite != null)
            {
                btnInvite.SetActive(isCanInvite);
            }
            if (lblInviteState != null)
            {
                lblInviteState.gameObject.SetActive(!isCanInvite);
                if (isHand || playerInfo.State != FriendState.Idle)
                {
                    lblInviteState.text = Localization.Get("不可邀请");
                    lblInviteState.color = new Color32(250, 69, 158, 255);
                }
                else
                {
                    lblInviteState.text = Localization.Get("已邀请");
                    lblInviteState.color = new Color32(114, 134, 215, 255);
                }
            }
        }
    }
}
