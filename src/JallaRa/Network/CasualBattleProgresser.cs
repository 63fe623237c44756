/*
 * Routes server-to-client PVP messages to callbacks that other code assigns. RegMsgConstruct pairs
 * each handled message type with its CreateMsg factory in the message map of the CGameClient
 * singleton. ContainsMsgProcesser claims message ids by their high byte. DispatchMsg switches on
 * the message type, downcasts the message, and invokes the matching public Action field. The
 * callbacks fall into two groups, team/match/room and Sprite, and each group has its own method
 * that clears it. The Action fields are the only state, and they are shared between subscribers
 * and DispatchMsg.
 */
using System;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    /// <summary>
    /// Fills the IMsgProcesser role for one message range. It keeps no queue or session state:
    /// whatever a handler needs must come from the message object it is passed.
    /// </summary>
    public class CasualBattleProgresser : IMsgProcesser
    {
        /// <summary>
        /// Public delegate fields rather than events. Assigning with = drops every earlier
        /// subscriber, while += adds one. A null field means nobody listens, and DispatchMsg then
        /// drops the message silently.
        /// </summary>
        public Action<GameMsg_S2C_PVP_CreateTeamRes> OnCreateTeamRes;
        public Action<GameMsg_S2C_PVP_EnterTeamRes> OnEnterTeamRes;
        public Action<GameMsg_S2C_PVP_LeaveTeamRes> OnLeaveTeamRes;
        public Action<GameMsg_S2C_PVP_GetInviteeListRes> OnGetInviteeListRes;
        public Action<GameMsg_S2C_PVP_InvitePlayerRes> OnInvitePlayerRes;
        public Action<GameMsg_S2C_PVP_NotifyInvited> OnNotifyInvited;
        public Action<GameMsg_S2C_PVP_StartMatchRes> OnStartMatchRes;
        public Action<GameMsg_S2C_PVP_CancelMatchRes> OnCancelMatchRes;
        public Action<GameMsg_S2C_PVP_NotifyTeam> OnNotifyTeam;
        public Action<GameMsg_S2C_PVP_SelectMusicRes> OnSelectMusicRes;
        public Action<GameMsg_S2C_PVP_EnterRoomRes> OnEnterRoomRes;
        public Action<GameMsg_S2C_PVP_Reward> OnReward;
        public Action<GameMsg_S2C_PVP_DissRoomRes> OnDissRoomRes;
        public Action<GameMsg_S2C_PVP_SyncRobotScoreRes> OnSyncRobotScoreRes;

        /// <summary>
        /// Second callback group, cleared only by RemoveAllPVPSpriteRegisterMsg. OnSpritReward and
        /// OnSpritGetRoleSpriteRes belong to this group even though their names differ in spelling
        /// from the rest.
        /// </summary>
        public Action<GameMsg_S2C_PVP_Sprite_TeamListRes> OnSpriteTeamListRes;
        public Action<GameMsg_S2C_PVP_Sprite_CreateTeamRes> OnSpriteCreateTeamRes;
        public Action<GameMsg_S2C_PVP_Sprite_EnterTeamRes> OnSpriteEnterTeamRes;
        public Action<GameMsg_S2C_PVP_Sprite_QuickTeamRes> OnSpriteQuickTeamRes;
        public Action<GameMsg_S2C_PVP_Sprite_QuitTeamRes> OnSpriteQuitTeamRes;
        public Action<GameMsg_S2C_PVP_Sprite_ChangeStateRes> OnSpriteChangeStateRes;
        public Action<GameMsg_S2C_PVP_Sprite_ChangePresetRes> OnSpriteChangePresetRes;
        public Action<GameMsg_S2C_PVP_Sprite_ChangeTeamRes> OnSpriteChangeTeamRes;
        public Action<GameMsg_S2C_PVP_Sprite_GetInviteeListRes> OnSpriteGetInviteeListRes;
        public Action<GameMsg_S2C_PVP_Sprite_InvitePlayerRes> OnSpriteInvitePlayerRes;
        public Action<GameMsg_S2C_PVP_Sprite_NotifyInvited> OnSpriteNotifyInvited;
        public Action<GameMsg_S2C_PVP_Sprite_StartRes> OnSpriteStartRes;
        public Action<GameMsg_S2C_PVP_Sprite_NotifyTeam> OnSpriteNotifyTeam;
        public Action<GameMsg_S2C_PVP_Sprite_DissRoomRes> OnSpriteDissRoomRes;
        public Action<GameMsg_S2C_PVP_Sprite_Reward> OnSpritReward;
        public Action<GameMsg_S2C_PVP_Sprite_GetRoleSpriteRes> OnSpritGetRoleSpriteRes;

        /// <summary>
        /// Sets the fourteen non-Sprite callbacks to null, which unsubscribes every listener at
        /// once. The sixteen Sprite callbacks are left untouched. Code that subscribed to both
        /// groups must also call RemoveAllPVPSpriteRegisterMsg, or its Sprite handlers stay
        /// referenced and keep firing.
        /// </summary>
        public void RemoveAllRegisterMsg()
        {
            OnCreateTeamRes = null;
            OnEnterTeamRes = null;
            OnLeaveTeamRes = null;
            OnGetInviteeListRes = null;
            OnInvitePlayerRes = null;
            OnNotifyInvited = null;
            OnStartMatchRes = null;
            OnCancelMatchRes = null;
            OnNotifyTeam = null;
            OnSelectMusicRes = null;
            OnEnterRoomRes = null;
            OnReward = null;
            OnDissRoomRes = null;
            OnSyncRobotScoreRes = null;
        }

        /// <summary>
        /// Sets the sixteen Sprite callbacks to null, including OnSpritReward and
        /// OnSpritGetRoleSpriteRes. The non-Sprite callbacks keep their subscribers, so one group
        /// can be reset without disturbing the other.
        /// </summary>
        public void RemoveAllPVPSpriteRegisterMsg()
        {
            OnSpriteTeamListRes = null;
            OnSpriteCreateTeamRes = null;
            OnSpriteEnterTeamRes = null;
            OnSpriteQuickTeamRes = null;
            OnSpriteQuitTeamRes = null;
            OnSpriteChangeStateRes = null;
            OnSpriteChangePresetRes = null;
            OnSpriteChangeTeamRes = null;
            OnSpriteGetInviteeListRes = null;
            OnSpriteInvitePlayerRes = null;
            OnSpriteNotifyInvited = null;
            OnSpriteStartRes = null;
            OnSpriteNotifyTeam = null;
            OnSpriteDissRoomRes = null;
            OnSpritReward = null;
            OnSpritGetRoleSpriteRes = null;
        }

        /// <summary>
        /// Registers factories for both groups in one call, unlike the split reset methods. There
        /// are thirty pairs, one for each non-default case in DispatchMsg. Adding a new message
        /// means adding a line here, a field, a case below, and a line in the matching reset
        /// method.
        /// </summary>
        public void RegMsgConstruct()
        {
            // Each pair ties a GameMsgType value to the static CreateMsg of the class that
            // DispatchMsg later casts to. If a pair pointed at the wrong class, the `as` cast in
            // the matching case would yield null.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_CreateTeamRes, GameMsg_S2C_PVP_CreateTeamRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_EnterTeamRes, GameMsg_S2C_PVP_EnterTeamRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_LeaveTeamRes, GameMsg_S2C_PVP_LeaveTeamRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_GetInviteeListRes, GameMsg_S2C_PVP_GetInviteeListRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_InvitePlayerRes, GameMsg_S2C_PVP_InvitePlayerRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_NotifyInvited, GameMsg_S2C_PVP_NotifyInvited.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_StartMatchRes, GameMsg_S2C_PVP_StartMatchRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_CancelMatchRes, GameMsg_S2C_PVP_CancelMatchRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_NotifyTeam, GameMsg_S2C_PVP_NotifyTeam.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_SelectMusicRes, GameMsg_S2C_PVP_SelectMusicRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_EnterRoomRes, GameMsg_S2C_PVP_EnterRoomRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_Reward, GameMsg_S2C_PVP_Reward.CreateMsg);
            // This enum member is spelled with a Msg_ prefix, unlike its neighbours. The same
            // spelling is used for its case in DispatchMsg, so both places must change together if
            // the enum is renamed.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.Msg_S2C_PVP_DissRoomRes, GameMsg_S2C_PVP_DissRoomRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_SyncRobotScoreRes, GameMsg_S2C_PVP_SyncRobotScoreRes.CreateMsg);

            // The Sprite registrations run in the same order as the Sprite fields and cases. The
            // order itself has no effect on behaviour; keeping it makes a missing entry easy to
            // spot.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_Sprite_TeamListRes, GameMsg_S2C_PVP_Sprite_TeamListRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_Sprite_CreateTeamRes, GameMsg_S2C_PVP_Sprite_CreateTeamRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_Sprite_EnterTeamRes, GameMsg_S2C_PVP_Sprite_EnterTeamRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_Sprite_QuickTeamRes, GameMsg_S2C_PVP_Sprite_QuickTeamRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_Sprite_QuitTeamRes, GameMsg_S2C_PVP_Sprite_QuitTeamRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_Sprite_ChangeStateRes, GameMsg_S2C_PVP_Sprite_ChangeStateRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_Sprite_ChangePresetRes, GameMsg_S2C_PVP_Sprite_ChangePresetRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_Sprite_ChangeTeamRes, GameMsg_S2C_PVP_Sprite_ChangeTeamRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_Sprite_GetInviteeListRes, GameMsg_S2C_PVP_Sprite_GetInviteeListRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_Sprite_InvitePlayerRes, GameMsg_S2C_PVP_Sprite_InvitePlayerRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_Sprite_NotifyInvited, GameMsg_S2C_PVP_Sprite_NotifyInvited.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_Sprite_StartRes, GameMsg_S2C_PVP_Sprite_StartRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_Sprite_NotifyTeam, GameMsg_S2C_PVP_Sprite_NotifyTeam.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_Sprite_DissRoomRes, GameMsg_S2C_PVP_Sprite_DissRoomRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_Sprite_Reward, GameMsg_S2C_PVP_Sprite_Reward.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PVP_Sprite_GetRoleSpriteRes, GameMsg_S2C_PVP_Sprite_GetRoleSpriteRes.CreateMsg);
        }

        /// <summary>
        /// Masks off the low byte and compares the high byte with 0x38. For example, 0x3805 &amp;
        /// 0xFF00 = 0x3800 returns true, and 0x3905 &amp; 0xFF00 = 0x3900 returns false. All 256
        /// ids from 0x3800 to 0x38FF are claimed, including ids with no case in DispatchMsg; those
        /// reach the default branch.
        /// </summary>
        public bool ContainsMsgProcesser(ushort msgId)
        {
            if ((msgId & 0xFF00) == 0x3800)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Runs one callback per message. If a handler throws, the exception propagates out of this
        /// method to the caller. A multicast delegate calls its subscribers in the order they were
        /// added.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg)
        {
            // Switches on msg.Type, not msg.MsgId. The id is used only in the warning text of the
            // default branch.
            switch (msg.Type)
            {
                case GameMsgType.MSG_S2C_PVP_CreateTeamRes:
                    {
                        // `as` yields null instead of throwing when the runtime type differs. A
                        // handler can therefore receive null if the factory for this type builds a
                        // different class, so handlers that use the message should check it. The
                        // braces scope realMsg so every case can reuse the name.
                        GameMsg_S2C_PVP_CreateTeamRes realMsg = msg as GameMsg_S2C_PVP_CreateTeamRes;
                        // The null test skips the call when nothing is subscribed, which avoids a
                        // NullReferenceException on an unassigned field.
                        if (OnCreateTeamRes != null) OnCreateTeamRes(realMsg);
                    }
                    break;

                case GameMsgType.MSG_S2C_PVP_EnterTeamRes:
                    {
                        GameMsg_S2C_PVP_EnterTeamRes realMsg = msg as GameMsg_S2C_PVP_EnterTeamRes;
                        if (OnEnterTeamRes != null) OnEnterTeamRes(realMsg);
                    }
                    break;

                case GameMsgType.MSG_S2C_PVP_LeaveTeamRes:
                    {
                        GameMsg_S2C_PVP_LeaveTeamRes realMsg = msg as GameMsg_S2C_PVP_LeaveTeamRes;
                        if (OnLeaveTeamRes != null) OnLeaveTeamRes(realMsg);
                    }
                    break;

                case GameMsgType.MSG_S2C_PVP_GetInviteeListRes:
                    {
                        GameMsg_S2C_PVP_GetInviteeListRes realMsg = msg as GameMsg_S2C_PVP_GetInviteeListRes;
                        if (OnGetInviteeListRes != null) OnGetInviteeListRes(realMsg);
                    }
                    break;

                case GameMsgType.MSG_S2C_PVP_InvitePlayerRes:
                    {
                        GameMsg_S2C_PVP_InvitePlayerRes realMsg = msg as GameMsg_S2C_PVP_InvitePlayerRes;
                        if (OnInvitePlayerRes != null) OnInvitePlayerRes(realMsg);
                    }
                    break;

                case GameMsgType.MSG_S2C_PVP_NotifyInvited:
                    {
                        GameMsg_S2C_PVP_NotifyInvited realMsg = msg as GameMsg_S2C_PVP_NotifyInvited;
                        if (OnNotifyInvited != null) OnNotifyInvited(realMsg);
                    }
                    break;

                // Start and cancel responses for matching arrive through separate callbacks. A
                // listener that tracks matching state needs both OnStartMatchRes and
                // OnCancelMatchRes assigned to see both transitions.
                case GameMsgType.MSG_S2C_PVP_StartMatchRes:
                    {
                        GameMsg_S2C_PVP_StartMatchRes realMsg = msg as GameMsg_S2C_PVP_StartMatchRes;
                        if (OnStartMatchRes != null) OnStartMatchRes(realMsg);
                    }
                    break;

                case GameMsgType.MSG_S2C_PVP_CancelMatchRes:
                    {
                        GameMsg_S2C_PVP_CancelMatchRes realMsg = msg as GameMsg_S2C_PVP_CancelMatchRes;
                        if (OnCancelMatchRes != null) OnCancelMatchRes(realMsg);
                    }
                    break;

                case GameMsgType.MSG_S2C_PVP_NotifyTeam:
                    {
                        GameMsg_S2C_PVP_NotifyTeam realMsg = msg as GameMsg_S2C_PVP_NotifyTeam;
                        if (OnNotifyTeam != null) OnNotifyTeam(realMsg);
                    }
                    break;

                case GameMsgType.MSG_S2C_PVP_SelectMusicRes:
                    {
                        GameMsg_S2C_PVP_SelectMusicRes realMsg = msg as GameMsg_S2C_PVP_SelectMusicRes;
                        if (OnSelectMusicRes != null) OnSelectMusicRes(realMsg);
                    }
                    break;

                case GameMsgType.MSG_S2C_PVP_EnterRoomRes:
                    {
                        GameMsg_S2C_PVP_EnterRoomRes realMsg = msg as GameMsg_S2C_PVP_EnterRoomRes;
                        if (OnEnterRoomRes != null) OnEnterRoomRes(realMsg);
                    }
                    break;

                case GameMsgType.MSG_S2C_PVP_Reward:
                    {
                        GameMsg_S2C_PVP_Reward realMsg = msg as GameMsg_S2C_PVP_Reward;
                        if (OnReward != null) OnReward(realMsg);
                    }
                    break;

                // Uses the Msg_-prefixed enum member, matching the registration in
                // RegMsgConstruct.
                case GameMsgType.Msg_S2C_PVP_DissRoomRes:
                    {
                        GameMsg_S2C_PVP_DissRoomRes realMsg = msg as GameMsg_S2C_PVP_DissRoomRes;
                        if (OnDissRoomRes != null) OnDissRoomRes(realMsg);
                    }
                    break;

                // Last case of the first group; every case above it follows the same cast, check
                // and invoke pattern.
                case GameMsgType.MSG_S2C_PVP_SyncRobotScoreRes:
                    {
                        GameMsg_S2C_PVP_SyncRobotScoreRes realMsg = msg as GameMsg_S2C_PVP_SyncRobotScoreRes;
                        if (OnSyncRobotScoreRes != null) OnSyncRobotScoreRes(realMsg);
                    }
                    break;

                // The Sprite cases use var, so the local takes its type from the `as` target. They
                // behave exactly like the explicitly typed cases above.
                case GameMsgType.MSG_S2C_PVP_Sprite_TeamListRes:
                    {
                        // Downcasts to the class whose CreateMsg was registered for this id in
                        // RegMsgConstruct.
                        var realMsg = msg as GameMsg_S2C_PVP_Sprite_TeamListRes;
                        if (OnSpriteTeamListRes != null) OnSpriteTeamListRes(realMsg);
                    }
                    break;
                case GameMsgType.MSG_S2C_PVP_Sprite_CreateTeamRes:
                    {
                        var realMsg = msg as GameMsg_S2C_PVP_Sprite_CreateTeamRes;
                        if (OnSpriteCreateTeamRes != null) OnSpriteCreateTeamRes(realMsg);
                    }
                    break;
                case GameMsgType.MSG_S2C_PVP_Sprite_EnterTeamRes:
                    {
                        var realMsg = msg as GameMsg_S2C_PVP_Sprite_EnterTeamRes;
                        if (OnSpriteEnterTeamRes != null) OnSpriteEnterTeamRes(realMsg);
                    }
                    break;
                case GameMsgType.MSG_S2C_PVP_Sprite_QuickTeamRes:
                    {
                        var realMsg = msg as GameMsg_S2C_PVP_Sprite_QuickTeamRes;
                        if (OnSpriteQuickTeamRes != null) OnSpriteQuickTeamRes(realMsg);
                    }
                    break;
                case GameMsgType.MSG_S2C_PVP_Sprite_QuitTeamRes:
                    {
                        var realMsg = msg as GameMsg_S2C_PVP_Sprite_QuitTeamRes;
                        if (OnSpriteQuitTeamRes != null) OnSpriteQuitTeamRes(realMsg);
                    }
                    break;
                case GameMsgType.MSG_S2C_PVP_Sprite_ChangeStateRes:
                    {
                        var realMsg = msg as GameMsg_S2C_PVP_Sprite_ChangeStateRes;
                        if (OnSpriteChangeStateRes != null) OnSpriteChangeStateRes(realMsg);
                    }
                    break;
                case GameMsgType.MSG_S2C_PVP_Sprite_ChangePresetRes:
                    {
                        var realMsg = msg as GameMsg_S2C_PVP_Sprite_ChangePresetRes;
                        if (OnSpriteChangePresetRes != null) OnSpriteChangePresetRes(realMsg);
                    }
                    break;
                case GameMsgType.MSG_S2C_PVP_Sprite_ChangeTeamRes:
                    {
                        var realMsg = msg as GameMsg_S2C_PVP_Sprite_ChangeTeamRes;
                        if (OnSpriteChangeTeamRes != null) OnSpriteChangeTeamRes(realMsg);
                    }
                    break;
                case GameMsgType.MSG_S2C_PVP_Sprite_GetInviteeListRes:
                    {
                        var realMsg = msg as GameMsg_S2C_PVP_Sprite_GetInviteeListRes;
                        if (OnSpriteGetInviteeListRes != null) OnSpriteGetInviteeListRes(realMsg);
                    }
                    break;
                case GameMsgType.MSG_S2C_PVP_Sprite_InvitePlayerRes:
                    {
                        var realMsg = msg as GameMsg_S2C_PVP_Sprite_InvitePlayerRes;
                        if (OnSpriteInvitePlayerRes != null) OnSpriteInvitePlayerRes(realMsg);
                    }
                    break;
                case GameMsgType.MSG_S2C_PVP_Sprite_NotifyInvited:
                    {
                        var realMsg = msg as GameMsg_S2C_PVP_Sprite_NotifyInvited;
                        if (OnSpriteNotifyInvited != null) OnSpriteNotifyInvited(realMsg);
                    }
                    break;
                // Sprite start has one response callback; unlike the first group, no cancel
                // response is dispatched for this group.
                case GameMsgType.MSG_S2C_PVP_Sprite_StartRes:
                    {
                        var realMsg = msg as GameMsg_S2C_PVP_Sprite_StartRes;
                        if (OnSpriteStartRes != null) OnSpriteStartRes(realMsg);
                    }
                    break;
                case GameMsgType.MSG_S2C_PVP_Sprite_NotifyTeam:
                    {
                        var realMsg = msg as GameMsg_S2C_PVP_Sprite_NotifyTeam;
                        if (OnSpriteNotifyTeam != null) OnSpriteNotifyTeam(realMsg);
                    }
                    break;
                case GameMsgType.MSG_S2C_PVP_Sprite_DissRoomRes:
                    {
                        var realMsg = msg as GameMsg_S2C_PVP_Sprite_DissRoomRes;
                        if (OnSpriteDissRoomRes != null) OnSpriteDissRoomRes(realMsg);
                    }
                    break;
                case GameMsgType.MSG_S2C_PVP_Sprite_Reward:
                    {
                        var realMsg = msg as GameMsg_S2C_PVP_Sprite_Reward;
                        // Delivered through OnSpritReward, the field with the shortened prefix. A
                        // subscriber assigning OnSpriteReward would not compile, because no such
                        // field exists.
                        if (OnSpritReward != null) OnSpritReward(realMsg);
                    }
                    break;
                case GameMsgType.MSG_S2C_PVP_Sprite_GetRoleSpriteRes:
                    {
                        var realMsg = msg as GameMsg_S2C_PVP_Sprite_GetRoleSpriteRes;
                        // Last Sprite case. It also uses a field with the shortened prefix, and
                        // RemoveAllPVPSpriteRegisterMsg clears it along with the rest.
                        if (OnSpritGetRoleSpriteRes != null) OnSpritGetRoleSpriteRes(realMsg);
                    }
                    break;

                // Reached by any type with no case above. That includes ids claimed by
                // ContainsMsgProcesser that have no registered handler here, and any other message
                // passed in directly.
                default:
                    // Logs a warning with the type and the raw id. No callback runs, and the
                    // message is otherwise dropped.
                    CSingleton<CTrace>.Singleton.warn("CasualBattleProgresser.cs PVPMsgProgresser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
                    break;
            }
        }
    }
}
