/*
 * Wraps client requests and server-message subscriptions for the dance group, dance party, item
 * dye, dream island, room, bite-chain and link features around the CGameClient singleton. Most
 * Send methods store a reply callback in one field on a feature processor and then hand the
 * message to net.SendMessage. The methods that take no callback only send. Each Reg method only
 * stores a callback for messages the server pushes. Every slot is assigned with =, so it holds one
 * callback at a time: the latest call for a slot replaces the earlier one, and this includes Send
 * and Reg methods that write the same field. The RemoveAll methods reset slots, either field by
 * field or through the processor's RemoveAllHandle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public partial class CClientCore : CSingletonBase<CClientCore>
    {
        #region 团队相关
        /// <summary>
        /// 移除团队所有的监听
        /// </summary>
        public void RemoveAllDanceGroupRegisterMsg()
        {
            // Assigning null empties each listed slot on danceGroupMsgProcesser, so the singleton
            // stops holding the callbacks that a closed screen stored there. A slot that exists on
            // the processor but is not listed here keeps its callback after this call.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushDanceGroup_SyncInfo = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroup_SyncFacility = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupRename = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupUpdateAnnouncement = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupUpdateTitle = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupRemoveTitle = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupChangeLeader = null;
            // dismissRes sits among the push slots and is cleared with them, so a callback waiting
            // for a dismiss reply is dropped as well.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.dismissRes = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupDismiss = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupAssignTitle = null;
            // These field names are spelled exactly as the processor declares them. Any edit here
            // must match those declarations character for character, or the code stops compiling.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupemberOut = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupResetContribute = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupeApplyApplyInvalid = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupeUpdateMemberInfo = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupeMemberIn = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupUpdateFacility = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.notifyApply = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.notifyCancelApply = null;

            // The second group of slots is cleared in the same pass as the group slots above, so
            // none of these callbacks outlives the others.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.syncGodExpAndLevel = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.syncNewGodId = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.syncSacrificeInfoRes = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.sendStageRewardRes = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.godSyncBlessReward = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.godSyncBlessPoint = null;

            // Each line is an independent field write, so the order of these last four clears has
            // no effect on the result.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.throwSoapRes = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pickUpSoapRes = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.danceGroupGetVoteRes = null;
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.danceGroupRequestVotesRes = null;
        }
        #endregion

        #region 舞会
        /// <summary>
        /// 发送消息：状态
        /// </summary>
        public void SendMsgDancePartyStatus(GameMsg_C2S_DanceParty_Status msg)
        {
            // Sends with no callback. The status reply goes to whatever RegDancePartyStatus stored
            // last, so a caller that needs the reply must register before sending.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 注册返回：状态
        /// </summary>
        public void RegDancePartyStatus(Action<GameMsg_S2C_DanceParty_StatusRes> onReturn)
        {
            // This is a single slot: a second call replaces the first callback, and passing null
            // clears it.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnStatusResHandle = onReturn;
        }

        /// <summary>
        /// 发送消息：信息
        /// </summary>
        public void SendMsgDancePartyInfo(GameMsg_C2S_DanceParty_Info msg, Action<GameMsg_S2C_DanceParty_InfoRes> onReturn)
        {
            // The handler is stored before the send, so the slot is already set when the request
            // leaves. The other request wrappers in the dance party and dream island regions
            // follow the same store-then-send order.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnInfoResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：进入寻找舞伴
        /// </summary>
        public void SendMsgDancePartyEnterWait(GameMsg_C2S_DanceParty_EnterWait msg, Action<GameMsg_S2C_DanceParty_EnterWaitRes> onReturn)
        {
            // If two enter-wait requests overlap, both replies go to the callback from the later
            // call, because the slot keeps only the last assignment.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnEnterWaitResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：离开寻找舞伴
        /// </summary>
        public void SendMsgDancePartyQuitWait(GameMsg_C2S_DanceParty_QuitWait msg, Action<GameMsg_S2C_DanceParty_QuitWaitRes> onReturn)
        {
            // Quit has its own slot, OnQuitWaitResHandle, so it leaves any enter-wait callback
            // still held in OnEnterWaitResHandle untouched.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnQuitWaitResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：舞队可邀请列表
        /// </summary>
        public void SendMsgDancePartyTeamInviteList(GameMsg_C2S_DanceParty_TeamInviteList msg, Action<GameMsg_S2C_DanceParty_TeamInviteListRes> onReturn)
        {
            // The invitable-list reply is routed through OnTeamInviteListResHandle, a slot
            // separate from the invite reply slot. Fetching the list therefore does not replace a
            // pending invite callback.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnTeamInviteListResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：舞队邀请
        /// </summary>
        public void SendMsgDancePartyTeamInvite(GameMsg_C2S_DanceParty_TeamInvite msg, Action<GameMsg_S2C_DanceParty_TeamInviteRes> onReturn)
        {
            // This slot is for the reply to an invite this client sends. Invites arriving from
            // other players go to OnNotifyTeamInviteHandle, which RegDancePartyNotifyTeamInvite
            // sets.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnTeamInviteResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 注册消息：舞队邀请
        /// </summary>
        public void RegDancePartyNotifyTeamInvite(Action<GameMsg_S2C_DanceParty_NotifyTeamInvite> onReturn)
        {
            // Subscription only: nothing is sent, and the callback stays until another call here
            // replaces it or RemoveAllDancePartyMsg runs.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnNotifyTeamInviteHandle = onReturn;
        }
        /// <summary>
        /// 发送消息：接受舞队邀请
        /// </summary>
        public void SendMsgDancePartyAcceptTeamInvite(GameMsg_C2S_DanceParty_AcceptTeamInvite msg, Action<GameMsg_S2C_DanceParty_AcceptTeamInviteRes> onReturn)
        {
            // The accept reply uses its own slot, so it is independent of the notify callback that
            // delivered the invite.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnAcceptTeamInviteResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 注册消息：舞队信息
        /// </summary>
        public void RegDancePartyNotifyTeamInfo(Action<GameMsg_S2C_DanceParty_NotifyTeamInfo> onReturn)
        {
            // Team info pushes have no request counterpart here; this method is the only place
            // that sets OnNotifyTeamInfoHandle.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnNotifyTeamInfoHandle = onReturn;
        }
        /// <summary>
        /// 发送消息：舞队准备状态
        /// </summary>
        public void SendMsgDancePartyTeamReady(GameMsg_C2S_DanceParty_TeamReady msg, Action<GameMsg_S2C_DanceParty_TeamReadyRes> onReturn)
        {
            // Each ready toggle overwrites OnTeamReadyResHandle, so only the most recent caller's
            // callback sees the reply.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnTeamReadyResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：舞队离开
        /// </summary>
        public void SendMsgDancePartyTeamLobby(GameMsg_C2S_DanceParty_TeamLobby msg, Action<GameMsg_S2C_DanceParty_TeamLobbyRes> onReturn)
        {
            // The team-leave reply is stored in OnTeamLobbyResHandle, separate from the ready and
            // invite slots.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnTeamLobbyResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：发送单人邀请
        /// </summary>
        public void SendMsgDancePartyLobbyInvite(GameMsg_C2S_DanceParty_LobbyInvite msg, Action<GameMsg_S2C_DanceParty_LobbyInviteRes> onReturn)
        {
            // The single-player invite reply uses OnLobbyInviteResHandle. Incoming single-player
            // invites use OnNotifyLobbyInviteHandle, which is set below.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnLobbyInviteResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 注册消息：单人组队邀请
        /// </summary>
        public void RegDancePartyNotifyLobbyInvite(Action<GameMsg_S2C_DanceParty_NotifyLobbyInvite> onReturn)
        {
            // Subscription only; the callback replaces any earlier one in
            // OnNotifyLobbyInviteHandle.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnNotifyLobbyInviteHandle = onReturn;
        }
        /// <summary>
        /// 发送消息：发出舞邀请
        /// </summary>
        public void SendMsgDancePartyDanceInvite(GameMsg_C2S_DanceParty_DanceInvite msg, Action<GameMsg_S2C_DanceParty_DanceInviteRes> onReturn)
        {
            // The dance-invite request reply and the incoming dance-invite push use different
            // slots, so sending an invite does not disturb the notify callback.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnDanceInviteResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 注册消息：通知舞邀请
        /// </summary>
        public void RegDancePartyNotifyDanceInvite(Action<GameMsg_S2C_DanceParty_NotifyDanceInvite> onReturn)
        {
            // Subscription only. Pass null to stop this callback from being held in
            // OnNotifyDanceInviteHandle.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnNotifyDanceInviteHandle = onReturn;
        }
        /// <summary>
        /// 发送消息：应答舞邀请
        /// </summary>
        public void SendMsgDancePartyReplyDanceInvite(GameMsg_C2S_DanceParty_ReplyDanceInvite msg, Action<GameMsg_S2C_DanceParty_ReplyDanceInviteRes> onReturn)
        {
            // The answer to an invite gets its reply in OnReplyDanceInviteResHandle, while the
            // inviter learns of the answer through OnNotifyReplyDanceInviteHandle.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnReplyDanceInviteResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 注册消息：通知舞应答
        /// </summary>
        public void RegDancePartyNotifyReplyDanceInvite(Action<GameMsg_S2C_DanceParty_NotifyReplyDanceInvite> onReturn)
        {
            // Subscription only; it fills OnNotifyReplyDanceInviteHandle.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnNotifyReplyDanceInviteHandle = onReturn;
        }
        /// <summary>
        /// 发送消息：切换区域
        /// </summary>
        public void SendMsgDancePartyChangeArea(GameMsg_C2S_DanceParty_ChangeArea msg, Action<GameMsg_S2C_DanceParty_ChangeAreaRes> onReturn)
        {
            // The area-change reply and the area-change push (RegDancePartyNotifyChangeArea) are
            // kept in two separate slots.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnChangeAreaResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 注册消息：通知切换
        /// </summary>
        public void RegDancePartyNotifyChangeArea(Action<GameMsg_S2C_DanceParty_NotifyChangeArea> onReturn)
        {
            // Subscription only; a later call replaces this callback.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnNotifyChangeAreaHandle = onReturn;
        }
        /// <summary>
        /// 发送消息：选择音乐
        /// </summary>
        public void SendMsgDancePartySelectMusic(GameMsg_C2S_DanceParty_SelectMusic msg, Action<GameMsg_S2C_DanceParty_SelectMusicRes> onReturn)
        {
            // Only this method sets OnSelectMusicResHandle, so the callback passed here is the
            // only way to receive the select-music reply.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnSelectMusicResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 注册消息：通知舞队信息
        /// </summary>
        public void RegDancePartyNotifyDanceTeam(Action<GameMsg_S2C_DanceParty_NotifyDanceTeam> onReturn)
        {
            // Subscription only; it fills OnNotifyDanceTeamHandle.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnNotifyDanceTeamHandle = onReturn;
        }
        /// <summary>
        /// 发送消息：获取礼品
        /// </summary>
        public void SendMsgDancePartyGiftReward(GameMsg_C2S_DanceParty_GiftReward msg, Action<GameMsg_S2C_DanceParty_GiftRewardRes> onReturn)
        {
            // Each gift request overwrites OnGiftRewardResHandle. If requests overlap, the earlier
            // caller loses its callback.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnGiftRewardResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：查看排行
        /// </summary>
        public void SendMsgDancePartyRank(GameMsg_C2S_DanceParty_Rank msg, Action<GameMsg_S2C_DanceParty_RankRes> onReturn)
        {
            // The rank reply lands in OnRankResHandle and replaces any earlier rank callback.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnRankResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：发送Npc跳舞得分
        /// </summary>
        public void SendMsgDancePartyNpcScore(GameMsg_C2S_DanceParty_NpcScore msg, Action<GameMsg_S2C_DanceParty_NpcScoreRes> onReturn)
        {
            // The reply lands in OnSendNpcScoreResHandle, a slot separate from
            // OnSendRecordResHandle. An NPC score request and an own-record request can therefore
            // wait at the same time without overwriting each other's callback.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnSendNpcScoreResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：发送自己跳舞得分
        /// </summary>
        public void SendMsgDancePartyRecord(GameMsg_C2S_DanceParty_Record msg, Action<GameMsg_S2C_DanceParty_RecordRes> onReturn)
        {
            // This uses OnSendRecordResHandle, independent of the NPC score slot above.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnSendRecordResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：发送舞力变化
        /// </summary>
        public void SendMsgDancePartyDancePowerChange(GameMsg_C2S_DanceParty_DancePowerChange msg)
        {
            // Fire-and-forget: this method sets no reply slot for dance power changes.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 注册消息：邀请状态变更
        /// </summary>
        public void RegDancePartyInviteStateNotify(Action<GameMsg_S2C_DanceParty_DancePowerState> onReturn)
        {
            // Despite the method name, this fills OnDancePowerStateHandle and takes
            // GameMsg_S2C_DanceParty_DancePowerState messages.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.OnDancePowerStateHandle = onReturn;
        }
        /// <summary>
        /// 移除舞会所有的监听
        /// </summary>
        public void RemoveAllDancePartyMsg()
        {
            // Clearing is delegated to the processor's RemoveAllHandle, which decides which slots
            // are reset; this method clears nothing by itself.
            CSingleton<CGameClient>.Singleton.dancePartyMsgProcesser.RemoveAllHandle();
        }
        #endregion

        #region 染色
        /// <summary>
        /// 发送染色消息
        /// </summary>
        /// <param name="dic">想要染色的所有服装列表</param>
        /// <param name="onReturn">返回时做的操作</param>
        public void SendUpdateDiscolor(Dictionary<long, ItemDiscolor> dic, Action<GameMsg_S2C_Item_UpdateDiscolorRes> onReturn)
        {
            GameMsg_C2S_Item_UpdateDiscolor _msgSendUpdateDiscolor;
            // Builds the request from dic, a map keyed by long with ItemDiscolor values.
            _msgSendUpdateDiscolor = new GameMsg_C2S_Item_UpdateDiscolor(dic);

            // Here the message is sent before the reply callback is stored, the reverse of the
            // other wrappers. SyncDiscolorListHandler is therefore assigned only after SendMessage
            // returns.
            CSingleton<CGameClient>.Singleton.net.SendMessage(_msgSendUpdateDiscolor);

            // This is a single slot on discolorProgresser, so a second dye request replaces the
            // callback of the first.
            CSingleton<CGameClient>.Singleton.discolorProgresser.SyncDiscolorListHandler = onReturn;
        }

        /// <summary>
        /// 获取染色
        /// </summary>
        /// <param name="onReturn">返回时做的操作</param>
        public void GetDiscolor(Action<GameMsg_S2C_Item_GetDiscolorInfoRes> onReturn)
        {
            GameMsg_C2S_Item_GetDiscolorInfo _msgGetDiscolorInfo;
            // The info request is built with no arguments, so it carries no caller data.
            _msgGetDiscolorInfo = new GameMsg_C2S_Item_GetDiscolorInfo();

            CSingleton<CGameClient>.Singleton.net.SendMessage(_msgGetDiscolorInfo);

            // Uses SynchDiscolorInfoHandler, which is distinct from the update slot, so a fetch
            // and an update each keep their own callback.
            CSingleton<CGameClient>.Singleton.discolorProgresser.SynchDiscolorInfoHandler = onReturn;
        }
        #endregion

        #region 梦幻岛

        /// <summary>
        /// 发送消息：获取空闲邀请
        /// </summary>
        public void SendMsgDreamIslandGetIdleInviteList( GameMsg_C2S_DreamIsland_GetIdleInviteList msg, Action<GameMsg_S2C_DreamIsland_GetIdleInviteListRes> onReturn)
        {
            // The idle-invite-list reply is routed to dreamIsLandProgresser, not to the dance
            // party processor.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandGetIdleInviteListRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：邀请玩家
        /// </summary>
        public void SendMsgDreamIslandInvitePlayer(GameMsg_C2S_DreamIsland_InvitePlayer msg, Action<GameMsg_S2C_DreamIsland_InvitePlayerRes> onReturn)
        {
            // Each invite request replaces the callback in OnDreamIslandInvitePlayerRes.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandInvitePlayerRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：变更状态
        /// </summary>
        public void SendMsgDreamIslandChangeState(GameMsg_C2S_DreamIsland_ChangeState msg, Action<GameMsg_S2C_DreamIsland_ChangeStateRes> onReturn)
        {
            // The state-change reply uses OnDreamIslandChangeStateRes. State-change pushes from
            // others go to OnDreamIslandNotifyStateChange instead.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandChangeStateRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：演奏音乐
        /// </summary>
        public void SendMsgDreamIslandPerformMusic(GameMsg_C2S_DreamIsland_PerformMusic msg, Action<GameMsg_S2C_DreamIsland_PerformMusicRes> onReturn)
        {
            // The perform-music reply replaces any earlier callback in
            // OnDreamIslandPerformMusicRes.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandPerformMusicRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 移除梦幻岛所有的监听
        /// </summary>
        public void RemoveAllDreamIslandMsg()
        {
            // Only dreamIsLandProgresser is reset by this call. This method does not touch the
            // callbacks that the enter, quick-enter and quit room methods write to roomProcesser.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.RemoveAllHandle();
        }
        /// <summary>
        /// 发送消息：发出舞邀请
        /// </summary>
        public void SendMsgDreamIslandRoomInvite(GameMsg_C2S_DreamIsland_RoomInvite msg, Action<GameMsg_S2C_DreamIsland_RoomInviteRes> onReturn)
        {
            // The room invite reply lives on dreamIsLandProgresser, separate from the dance party
            // invite slots.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandRoomInviteRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：应答舞邀请
        /// </summary>
        public void SendMsgDreamIslandRespondInvite(GameMsg_C2S_DreamIsland_RespondInvite msg, Action<GameMsg_S2C_DreamIsland_RespondInviteRes> onReturn)
        {
            // The response to a room invite uses its own reply slot. The inviter sees the outcome
            // through OnDreamIslandNotifyRespondInvited.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandRespondInviteRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 注册消息：通知舞邀请
        /// </summary>
        public void RegMsgDreamIslandNotifyRoomInvite(Action<GameMsg_S2C_DreamIsland_NotifyRoomInvite> onReturn)
        {
            // Subscription only; it fills OnDreamIslandNotifyRoomInvite.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandNotifyRoomInvite = onReturn;
        }
        /// <summary>
        /// 注册消息：邀请舞会
        /// </summary>
        public void RegMsgDreamIslandNotifyInvited(Action<GameMsg_S2C_DreamIsland_NotifyInvited> onReturn)
        {
            // Subscription only; it is a separate slot from the room invite notify above.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandNotifyInvited = onReturn;
        }
        /// <summary>
        /// 注册消息：选择响应
        /// </summary>
        public void RegMsgDreamIslandNotifyRespondInvited(Action<GameMsg_S2C_DreamIsland_NotifyRespondInvited> onReturn)
        {
            // Subscription only; a later call replaces this callback.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandNotifyRespondInvited = onReturn;
        }

        #region 5人舞会

        /// <summary>
        /// 发送消息：打招呼
        /// </summary>
        public void SendMsgDreamIslandSayHello(GameMsg_C2S_DreamIsland_SayHello msg, Action<GameMsg_S2C_DreamIsland_SayHelloRes> onReturn)
        {
            // The say-hello reply goes to OnDreamIslandSayHelloRes. Hellos from others arrive
            // through OnDreamIslandNotifySayHello.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandSayHelloRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：进入舞会
        /// </summary>
        public void SendMsgDreamIslandEnterRoom(GameMsg_C2S_DreamIsland_EnterRoom msg, MsgCallbackCreateRoomSuc suc, MsgCallbackEnterRoomFailed failed)
        {
            // createRoomSucCallback is shared with SendMsgDreamIslandQuickEnterRoom, so whichever
            // room method ran last decides who receives the success callback.
            CSingleton<CGameClient>.Singleton.roomProcesser.createRoomSucCallback = suc;
            // Failure goes to enterRoomFailedCallback. Any quickEnterRoomFailCallback left by an
            // earlier quick enter is not cleared here.
            CSingleton<CGameClient>.Singleton.roomProcesser.enterRoomFailedCallback = failed;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：快速进入房间
        /// </summary>
        public void SendMsgDreamIslandQuickEnterRoom(GameMsg_C2S_DreamIsland_QuickEnterRoom msg, MsgCallbackCreateRoomSuc suc, MsgCallbackQuickEnterRoomFail failed)
        {
            // Reuses the same success slot as SendMsgDreamIslandEnterRoom. For example, after
            // EnterRoom(msg, A, f) and then QuickEnterRoom(msg, B, g), the success slot holds B.
            CSingleton<CGameClient>.Singleton.roomProcesser.createRoomSucCallback = suc;
            // Quick-enter failures have their own slot, quickEnterRoomFailCallback, so the normal
            // enter failure callback stays as it was.
            CSingleton<CGameClient>.Singleton.roomProcesser.quickEnterRoomFailCallback = failed;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：退出房间
        /// </summary>
        public void SendMsgDreamIslandQuitRoom(GameMsg_C2S_DreamIsland_QuitRoom msg, MsgCallbackQuitRoomFailed failed)
        {
            // Only a failure callback is stored. This method sets no success slot for quitting.
            CSingleton<CGameClient>.Singleton.roomProcesser.quitRoomFailedCallback = failed;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 注册消息：更新舞会信息
        /// </summary>
        public void RegMsgDreamIslandNotifyRoomPlayerInfo(Action<GameMsg_S2C_DreamIsland_NotifyRoomPlayerInfo> onReturn)
        {
            // Subscription only; it fills OnDreamIslandNotifyRoomPlayerInfo.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandNotifyRoomPlayerInfo = onReturn;
        }
        /// <summary>
        /// 注册消息：广播打招呼
        /// </summary>
        public void RegMsgDreamIslandNotifySayHello(Action<GameMsg_S2C_DreamIsland_NotifySayHello> onReturn)
        {
            // Subscription only; it is kept apart from the say-hello reply slot.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandNotifySayHello = onReturn;
        }
        /// <summary>
        /// 注册消息：进入舞会
        /// </summary>
        public void RegMsgDreamIslandNotifyPullHands(Action<GameMsg_S2C_DreamIsland_NotifyPullHands> onReturn)
        {
            // Subscription only; it fills OnDreamIslandNotifyPullHands.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandNotifyPullHands = onReturn;
        }
        /// <summary>
        /// 注册消息：玩家状态变更
        /// </summary>
        public void RegMsgDreamIslandNotifyStateChange(Action<GameMsg_S2C_DreamIsland_NotifyStateChange> onReturn)
        {
            // Subscription only; it replaces any earlier state-change callback.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandNotifyStateChange = onReturn;
        }
        /// <summary>
        /// 发送消息：拉手取消
        /// </summary>
        public void SendMsgDreamIslandCancelPullHands(GameMsg_C2S_DreamIsland_CancelPullHands msg, Action<GameMsg_S2C_DreamIsland_CancelPullHandsRes> onReturn)
        {
            // The cancel reply has its own slot, so the pull-hands notify callback stays
            // registered.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandCancelPullHandsRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        #endregion

        #region 咬一口接龙
        /// <summary>
        /// 发送消息：开始咬一口接龙
        /// </summary>
        public void SendMsgDreamIsLandBiteStart(GameMsg_C2S_DreamIsland_BiteStart msg, Action<GameMsg_S2C_DreamIsland_BiteStartRes> onReturn)
        {
            // Each start request replaces the callback in OnDreamIslandBiteStartRes.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandBiteStartRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：旋转转盘
        /// </summary>
        public void SendMsgDreamIsLandBiteRotate(GameMsg_C2S_DreamIsland_BiteRotate msg, Action<GameMsg_S2C_DreamIsland_BiteRotateRes> onReturn)
        {
            // Shares OnDreamIslandBiteRotateRes with RegMsgDreamIslandBiteRotateRes. For example,
            // RegMsgDreamIslandBiteRotateRes(A) followed by SendMsgDreamIsLandBiteRotate(msg, B)
            // leaves only B in the slot, so A stops receiving rotate results.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandBiteRotateRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：选择玩家
        /// </summary>
        public void SendMsgDreamIsLandBiteSelect(GameMsg_C2S_DreamIsland_BiteSelect msg, Action<GameMsg_S2C_DreamIsland_BiteSelectRes> onReturn)
        {
            // The select reply uses OnDreamIslandBiteSelectRes, separate from
            // OnDreamIslandBiteInfo, which RegMsgDreamIslandBiteInfo sets.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandBiteSelectRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：确认选择
        /// </summary>
        public void SendMsgDreamIsLandBiteEnsure(GameMsg_C2S_DreamIsland_BiteEnsure msg, Action<GameMsg_S2C_DreamIsland_BiteEnsureRes> onReturn)
        {
            // Each ensure request replaces the callback in OnDreamIslandBiteEnsureRes.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandBiteEnsureRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：继续下一局
        /// </summary>
        public void SendMsgDreamIsLandBiteNext(GameMsg_C2S_DreamIsland_BiteNext msg)
        {
            // Fire-and-forget: this sets no reply slot for continuing to the next round.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 注册消息：广播旋转
        /// </summary>
        public void RegMsgDreamIslandBiteRotateRes(Action<GameMsg_S2C_DreamIsland_BiteRotateRes> onReturn)
        {
            // Writes the same field as SendMsgDreamIsLandBiteRotate, so calling it after a rotate
            // request replaces that request's callback.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandBiteRotateRes = onReturn;
        }
        /// <summary>
        /// 注册消息：广播选择玩家
        /// </summary>
        public void RegMsgDreamIslandBiteInfo(Action<GameMsg_S2C_DreamIsland_BiteInfo> onReturn)
        {
            // Subscription only; it fills OnDreamIslandBiteInfo.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandBiteInfo = onReturn;
        }
        /// <summary>
        /// 注册消息：玩法结束
        /// </summary>
        public void RegMsgDreamIslandBiteFinish(Action<GameMsg_S2C_DreamIsland_BiteFinish> onReturn)
        {
            // Subscription only; a later call replaces this callback.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandBiteFinish = onReturn;
        }
        /// <summary>
        /// 发送消息：退出玩法
        /// </summary>
        public void SendMsgDreamIsLandBiteExit(GameMsg_C2S_DreamIsland_BiteExit msg)
        {
            // Fire-and-forget: exiting sets no reply slot and does not clear the bite slots.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        #endregion

        #region 连击玩法
        /// <summary>
        /// 注册消息：邀请连击玩法
        /// </summary>
        public void RegMsgDreamIslandLinkInviteRes(Action<GameMsg_S2C_DreamIsland_LinkInviteRes> onReturn)
        {
            // No Send method here sets OnDreamIslandLinkInviteRes, so this subscription is the
            // only way that slot gets a callback.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandLinkInviteRes = onReturn;
        }
        /// <summary>
        /// 注册消息：开始连击玩法
        /// </summary>
        public void RegMsgDreamIslandLinkStartRes(Action<GameMsg_S2C_DreamIsland_LinkStartRes> onReturn)
        {
            // Shares OnDreamIslandLinkStartRes with SendMsgDreamIsLandLinkStart, so whichever of
            // the two runs last owns the slot.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandLinkStartRes = onReturn;
        }
        /// <summary>
        /// 发送消息：开始连击玩法
        /// </summary>
        public void SendMsgDreamIsLandLinkStart(GameMsg_C2S_DreamIsland_LinkStart msg, Action<GameMsg_S2C_DreamIsland_LinkStartRes> onReturn)
        {
            // Overwrites any callback that RegMsgDreamIslandLinkStartRes stored before the request
            // is sent.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandLinkStartRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 发送消息：触发连击动作
        /// </summary>
        public void SendMsgDreamIsLinkOpen(GameMsg_C2S_DreamIsland_LinkOpen msg)
        {
            // Fire-and-forget: triggering a link action sets no reply slot.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        #endregion

        #endregion
    }
}
