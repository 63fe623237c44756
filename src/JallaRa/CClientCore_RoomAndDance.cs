/*
 * Routes room, dance, party and side-system traffic between callers and the game client: sender
 * methods call net.SendMessage, and Register/Reg methods store a caller's handler in a field on
 * roomProcesser, songziProgresser or spriteMsgProcesser. Many senders also store a reply callback
 * in one of those fields. Every field is set with plain assignment, so each call replaces the
 * earlier handler instead of adding another. If a request is sent twice before the first reply
 * comes back, only the newest callback stays in the field. Nothing here enforces call order, so
 * callers must register a handler before the server message it should receive arrives.
 */
using System;
using UnityEngine;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public partial class CClientCore : CSingletonBase<CClientCore>
    {
        #region 房间消息处理
        /// <summary>
        /// Puts the handler straight into changeRoomRoleStateSucHandle and replaces any handler
        /// already there. No sender in this class sets this field, so this method is its only
        /// setter here.
        /// </summary>
        public void RegisterNotifyChangeRoomRoleStateSuc(NotifyChangeRoomRoleStateSuc handle)
        {
            this.GGameClient.roomProcesser.changeRoomRoleStateSucHandle = handle;
        }
      
        /// <summary>
        /// 获取邀请列表
        /// </summary>
        public void SendMsgGetInviteeList(GameMsg_C2S_GetInviteeList msg, MsgCallbackGetInviteeListSuc suc, MsgCallbackGetInviteeListFail fail)
        {
            // Both callbacks are stored before SendMessage, so a reply that arrives right after
            // the send already finds them. A second call before that reply replaces both fields,
            // and the first caller's callbacks are lost.
            GClientCore.GGameClient.roomProcesser.getInviteeListSuc = suc;
            GClientCore.GGameClient.roomProcesser.getInviteeListFail = fail;
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        /// <summary>
        /// 邀请玩家
        /// </summary>
        public void SendMsgInviteePlayer(GameMsg_C2S_InvitePlayer msg, MsgCallbackInviteePlayerRes res)
        {
            // The result callback is stored before the invite goes out. Only one pending invite
            // callback can exist at a time.
            GClientCore.GGameClient.roomProcesser.inviteePlayerRes = res;
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        /// <summary>
        /// This push handler is independent of SendMsgInviteePlayer's result field. Registering one
        /// does not affect the other.
        /// </summary>
        public void RegisterNotifyInviteeHandle(NotifyInvitee hanlde)
        {
            GClientCore.GGameClient.roomProcesser.inviteeHandle = hanlde;
        }

        /// <summary>
        /// No callback is stored. The only movement handler field in this class is
        /// playerMoveToHandle, which RegisterNotifyPlayerMoveTo sets.
        /// </summary>
        public void SendMsgPlayerMoveTo(GameMsg_C2S_PlayerMoveTo msg)
        {
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        public void RegisterNotifyPlayerMoveTo(NotifyPlayerMoveToHandle handle)
        {
            // A new registration overwrites the old one. Storing null leaves the field empty.
            GClientCore.GGameClient.roomProcesser.playerMoveToHandle = handle;
        }

        public void SendMsgChangeRoomMoveType(GameMsg_C2S_ChangeRoomMoveType msg)
        {
            // Sent without a callback. Any handling on the receiving side goes through
            // changeRoomMoveTypeHandle, which RegisterNotifyChangeRoomMoveType fills.
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        public void RegisterNotifyChangeRoomMoveType(NotifyChangeRoomMoveType handle)
        {
            GClientCore.GGameClient.roomProcesser.changeRoomMoveTypeHandle = handle;
        }

        public void SendMsgChangeDropSettings(GameMsg_C2S_ChangeDropSettings msg, MsgCallbackChangeDropSettingsRes handle)
        {
            // The reply handler for the settings change is stored before sending. Dropped-star
            // pushes use a separate field, dropStarsHandle, which RegisterNotifyDropStar sets.
            GClientCore.GGameClient.roomProcesser.changeDropSettingsRes = handle;
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        public void RegisterNotifyDropStar(NotifyDropStarsHandle handle)
        {
            GClientCore.GGameClient.roomProcesser.dropStarsHandle = handle;
        }

        public void SendMsgChangeDCWConsumeAll(GameMsg_C2S_Fight_ChangeConsumeAll msg,Action<GameMsg_S2C_Fight_ChangeConsumeAllRes> handle)
        {
            // The reply handler is a plain Action of the response type, stored in
            // onPushMsgChangeDCWConsumeAllRes before the send. Each call replaces it.
            GClientCore.GGameClient.roomProcesser.onPushMsgChangeDCWConsumeAllRes = handle;
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        /// <summary>
        /// 请求房主开始游戏
        /// </summary>
        public void SendMsgRequestToStart(GameMsg_C2S_RequestToStart msg, MsgCallbackRequestToStartFail fail)
        {
            // Only a failure callback is stored. This method sets nothing for a successful
            // request.
            GClientCore.GGameClient.roomProcesser.requestToStartFail = fail;
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        /// <summary>
        /// 通知进入载入舞房间场景
        /// </summary>
        /// <param name="handle"></param>
        public void RegisterNotifyDancePreparing(NotifyDancePreparing handle)
        {
            // This method and the next four methods cover the loading step their doc comments
            // describe: they only store handlers or send messages. The order of the steps is
            // therefore set by the server and the caller, not checked here.
            GClientCore.GGameClient.roomProcesser.dancePreparingHandle = handle;
        }

        /// <summary>
        /// 同步加载进度
        /// </summary>
        /// <param name="msg"></param>
        public void SendMsgPreparingProgress(GameMsg_C2S_PreparingProgress msg)
        {
            // Progress reports carry no callback. Incoming progress goes to
            // dancePreparingProgressHandle, which RegisterNotifyPreparingProgress sets.
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        public void RegisterNotifyPreparingProgress(NotifyPreparingProgress handle)
        {
            GClientCore.GGameClient.roomProcesser.dancePreparingProgressHandle = handle;
        }

        /// <summary>
        /// 【确认】请求服务器是否全体加载完成
        /// </summary>
        public void SendMsgWaitToStart(GameMsg_C2S_WaitToStart msg)
        {
            // Nothing is stored here, so any handler for what the server sends next must already
            // be registered before this is called.
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        public void RegisterNotifyEnterDancingScene(NotifyEnterDancingScene handle)
        {
            // This field is separate from dancePreparingHandle and startDancingHandle. Each of the
            // three must be registered on its own.
            GClientCore.GGameClient.roomProcesser.enterDancingSceneHandle = handle;
        }

        /// <summary>
        /// 通知开始舞蹈
        /// </summary>
        /// <param name="handle"></param>
        public void RegisterNotifyStartDancing(NotifyStartDancing handle)
        {
            GClientCore.GGameClient.roomProcesser.startDancingHandle = handle;
        }

        #region 投票（单人舞场景）
        public void SendMsgDancingVote(GameMsg_C2S_DancingVote msg)
        {
            // Votes are sent without a callback. Incoming vote messages go to dancingVoteHandle.
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        public void RegisterNotifyDancingVote(NotifyDancingVote handle)
        {
            GClientCore.GGameClient.roomProcesser.dancingVoteHandle = handle;
        }
        #endregion

        #region 节奏点同步（单人舞场景）

        public void SendMsgReportRoundMark(GameMsg_C2S_SyncRoundMark msg)
        {
            // Round marks are sent without a callback. The matching incoming field is
            // syncRoundMarkHandle.
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        public void RegisterNotifySyncRoundMark(NotifySyncRoundMark handle)
        {
            GClientCore.GGameClient.roomProcesser.syncRoundMarkHandle = handle;
        }
        #endregion

        #region 舞台道具（单人舞场景）

        public void SendMsgUpdateEffect(GameMsg_C2S_UpdateEffect msg)
        {
            // Effect updates are fire-and-forget. Incoming effect updates go to
            // updateEffectHandle.
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        public void RegisterNotifyUpdateEffect(NotifyUpdateEffect handle)
        {
            GClientCore.GGameClient.roomProcesser.updateEffectHandle = handle;
        }

        #endregion

        #region 通知舞蹈结束（单人舞场景）

        public void SendMsgWaitToEnd(GameMsg_C2S_WaitToEnd msg)
        {
            // No callback is stored. The result and end handlers are two separate fields set by
            // the next two methods, so register both before sending if both are needed.
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        /// <summary>
        /// 通知本局结果
        /// </summary>
        public void RegisterNotifyDancingReward(NotifyDancingReward handle)
        {
            // Replaces any earlier reward handler. endDancingHandle is a different field and is
            // left as it was.
            GClientCore.GGameClient.roomProcesser.dancingRewardHandle = handle;
        }

        /// <summary>
        /// 通知结束舞蹈
        /// </summary>
        /// <param name="handle"></param>
        public void RegisterNotifyEndDancing(NotifyEndDancing handle)
        {
            GClientCore.GGameClient.roomProcesser.endDancingHandle = handle;
        }

        #endregion

        #region 玩家中途退出（单人舞场景）

        public void SendMsgQuitHalfway(GameMsg_C2S_QuitHalfway msg)
        {
            // Sent without a callback. Incoming quit messages go to quitHalfwayHandle.
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        public void RegisterNotifyQuitHalfway(NotifyQuitHalfway handle)
        {
            GClientCore.GGameClient.roomProcesser.quitHalfwayHandle = handle;
        }

        #endregion

        #region 设置蒙面玩家

        public void RegisterNotifyDancingKick(NotifyDancingKick handle)
        {
            // This is the only method in this region, and it stores only dancingKickHandle.
            GClientCore.GGameClient.roomProcesser.dancingKickHandle = handle;
        }

        #endregion

        #region 服务器邀请好友POS端触发角色动作
        public void SendMsgRoomExecAniCard(GameMsg_C2S_ExecuteAction msg, MsgCallbackRoomExecAniCard handle)
        {
            // The reply callback is stored in execAniCardHandle before sending. Notify pushes and
            // received invites use two other fields, set by the next two methods.
            GClientCore.GGameClient.roomProcesser.execAniCardHandle = handle;
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        public void RegPushMsgRoomNotifyExecAniCard(PushMsgRoomNotifyExecAniCardHandle handle)
        {
            GClientCore.GGameClient.roomProcesser.notifyExecAniCardHandle = handle;
        }

        public void RegPushMsgRecvAniCardInvite(PushMsgRecvAniCardInviteHandle handle)
        {
            // Holds the handler for incoming invites. SendMsgRecvAniCardInviteRes sends the
            // response and stores that response's callback in a separate field.
            GClientCore.GGameClient.roomProcesser.recvAniCardInviteHandle = handle;
        }

       
        #endregion

        #region 被动方行为    

        public void SendMsgRecvAniCardInviteRes(GameMsg_C2S_ActionInviteeResponse msg, MsgCallbackRecvAniCardInviteResHandle handle)
        {
            // The response's callback is stored before the response is sent, replacing any
            // callback still waiting from an earlier response.
            GClientCore.GGameClient.roomProcesser.recvAniCardInviteResHandle = handle;
            GClientCore.GGameClient.net.SendMessage(msg);
        }
      
        public void SendMsgRoomRemoveAniCard(GameMsg_C2S_EndAction msg)
        {
            // Ending the action stores no callback. Incoming removal pushes go to
            // roomRemoveAniCardHandle.
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        public void RegPushMsgRemoveAniCard(PushMsgRemoveAniCardHandle handle)
        {
            GClientCore.GGameClient.roomProcesser.roomRemoveAniCardHandle = handle;
        }
        #endregion

        #region 回合任务判定结果

        public void RegisterNotifyDancingTargetResult(NotifyDancingTargetResultHandle handle)
        {
            // Only stores the handler. No request in this class asks for target results.
            GClientCore.GGameClient.roomProcesser.dancingTargetResultHandle = handle;
        }
        #endregion

        #region 大关卡回合任务更新推送
        public void RegPushMsgRoomBossRoundMarkInfoHandle(PushMsgRoomBossRoundMarkInfoHandle handle)
        {
            // Only stores the handler. This class sends no request for boss round marks.
            GClientCore.GGameClient.roomProcesser.roomBossRoundMarkInfoHandle = handle;
        }
        #endregion
        #region 修改角色坐席
        public void SendMsgChangeRoomRolePosLevel(GameMsg_C2S_ChangeRoomRolePosLevel msg, MsgCallbackChangeRoomRolePosLevelFailHandle fail)
        {
            // Only the failure field is set here. Success goes to changeRoomRolePosLevelSucHandle,
            // which RegNotifyChangeRoomRolePosLevelSuc fills, so a caller that needs both must
            // call both methods.
            GClientCore.GGameClient.roomProcesser.changeRoomRolePosLevelFailHandle = fail;
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        public void RegNotifyChangeRoomRolePosLevelSuc(NotifyChangeRoomRolePosLevelSucHandle suc)
        {
            GClientCore.GGameClient.roomProcesser.changeRoomRolePosLevelSucHandle = suc;
        }
        #endregion

        #region 婚礼
        public void SendMsgStartWedding(GameMsg_C2S_StartWedding msg, MsgCallbackStartWeddingFailHandle fail)
        {
            // Same split as the seat change: the failure callback is stored here, and the success
            // handler comes from RegNotifyStartWeddingSuc.
            GClientCore.GGameClient.roomProcesser.startWeddingFailHandle = fail;
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        public void RegNotifyStartWeddingSuc(NotifyStartWeddingSucHandle suc)
        {
            GClientCore.GGameClient.roomProcesser.startWeddingSucHandle = suc;
        }
        #endregion

        #region 星座系统
        public void SendMsgChangeStarSignBoss(GameMsg_C2S_ChangeStarSignBoss msg, MsgCallbackChangeStarSignBossFail fail)
        {
            // The failure callback is stored before sending. Success goes to
            // changeStarSignBossSucHandle, set by RegNotifyStarSignBossSuc.
            GClientCore.GGameClient.roomProcesser.changeStarSignBossFailHandle = fail;
            GClientCore.GGameClient.net.SendMessage(msg);
        }
        public void RegNotifyStarSignBossSuc(NotifyChangeStarSignBossSuc suc)
        {
            GClientCore.GGameClient.roomProcesser.changeStarSignBossSucHandle = suc;
        }
        #endregion
        /// <summary>
        /// 移除房间推送消息监听
        /// </summary>
        public void RemoveAllRoomPushRegisterMsg()
        {

        }
        #endregion

        #region 舞会派对
        /// <summary>
        /// 请求匹配舞会派对
        /// </summary>
        public void SendMsgMatchDanPartyPlayer()
        {
            // A fresh message with no fields set is built on each call, and no callback is stored.
            // Match success reaches the client only through onPushMsgMatchDanPartyPlayerSuc.
            GameMsg_C2S_DancePartyApplyMatch msg = new GameMsg_C2S_DancePartyApplyMatch();
            CClientCore.Singleton.GGameClient.net.SendMessage(msg);
        }

        /// <summary>
        /// 取消匹配
        /// </summary>
        public void SendMsgCancelMatchDanPartyPlayer()
        {
            GameMsg_C2S_DancePartyCancelMatch msg = new GameMsg_C2S_DancePartyCancelMatch();
            // Cancelling stores no callback and does not clear onPushMsgMatchDanPartyPlayerSuc.
            CClientCore.Singleton.GGameClient.net.SendMessage(msg);
        }

        /// <summary>
        /// 匹配成功的推送
        /// </summary>
        /// <param name="handle"></param>
        public void PushMsgMatchDanPartyPlayerSucHandle(PushMsgMatchDanPartyPlayerSuc handle)
        {
            // Despite the PushMsg prefix, this method only stores the handler and sends nothing.
            CClientCore.Singleton.GGameClient.roomProcesser.onPushMsgMatchDanPartyPlayerSuc = handle;
        }

        /// <summary>
        /// 互动触发推送
        /// </summary>
        /// <param name="handle"></param>
        public void ResMsgObjectInterection(PushMsgObjectInterection handle)
        {
            // Stores the interaction push handler. SendMsgObjectInterection below sends without a
            // callback, so interaction results are seen only through this field.
            CClientCore.Singleton.GGameClient.roomProcesser.onPushMsgObjectInterection = handle;
        }

        /// <summary>
        /// 发送互动请求
        /// </summary>
        /// <param name="msg"></param>
        public void SendMsgObjectInterection(GameMsg_C2S_ObjectInterection msg)
        {
            CClientCore.Singleton.GGameClient.net.SendMessage(msg);
        }
        #endregion

        #region  收藏舞曲
        /// <summary>
        /// 监听舞曲收藏数据，红点推送等信息，
        /// </summary>
        public void OnSyncCollectMusic(System.Action<GameMsg_S2C_CollectMusic_Sync> onReturn)
        {
            // Replaces any earlier sync listener. No method in this class clears this field.
            this.GGameClient.roomProcesser.OnSyncCollectMusic = onReturn;
        }

        /// <summary>
        /// 修改收藏舞曲状态（收藏/取消）
        /// </summary>
        /// <param name="id">舞曲id</param>
        /// <param name="isCollect">true:收藏，false:取消收藏</param>
        public void SendMsgModifyCollectMusic(uint id, bool isCollect, Action<GameMsg_S2C_CollectMusic_ModifyRes> onReturn)
        {
            // The message is built from the two arguments. For example, (5, false) sends a request
            // to uncollect song 5, and (5, true) sends a request to collect it.
            CClientCore.Singleton.GGameClient.net.SendMessage(new GameMsg_C2S_CollectMusic_Modify(id, isCollect));
            // The reply callback is stored after SendMessage, in OnModifyCollectMusicRes.
            this.GGameClient.roomProcesser.OnModifyCollectMusicRes = onReturn;
        }
        #endregion

        #region 祝福女神消息
        public void SendMsgGodBlessJoin(GameMsg_C2S_GodBless_Join msg, Action<GameMsg_S2C_GodBless_JoinSuc> suc, Action<GameMsg_S2C_GodBless_JoinFail> fail)
        {
            // Success and failure callbacks are stored before the send. A repeated join before a
            // reply replaces both.
            GClientCore.GGameClient.roomProcesser.godBlessJoinSuc = suc;
            GClientCore.GGameClient.roomProcesser.godBlessJoinFail = fail;
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        public void SendMsgGodBlessCancle(GameMsg_C2S_GodBless_Cancel msg)
        {
            // Cancelling stores no callback and leaves godBlessJoinSuc and godBlessJoinFail as
            // they are.
            GClientCore.GGameClient.net.SendMessage(msg);
        }
        #endregion

        #region 追踪角色消息

        ///<summary>
        ///追踪角色请求
        ///</summary>
        public void SendMsgTraceRoomRole(GameMsg_C2S_TraceRoomRole msg, System.Action<GameMsg_S2C_TraceRoomRoleRes> res, MsgCallbackCreateRoomSuc suc)
        {
            // Besides the trace result, this also overwrites createRoomSucCallback. Any callback
            // stored earlier under that field name is replaced by suc.
            GClientCore.GGameClient.roomProcesser.createRoomSucCallback = suc;
            GClientCore.GGameClient.roomProcesser.traceRoomRoleRes = res;
            GClientCore.GGameClient.net.SendMessage(msg);
        }
        #endregion

        #region 萌娃动作执行请求
        public void SendMsg_BabyExecuteAction(uint babyID, uint actionID, System.Action<GameMsg_S2C_BabyExecuteActionRes> onReturn)
        {
            // The message is built from the two ids on each call. The reply callback is stored
            // after the send, in BabyExecuteActionRes.
            GameMsg_C2S_BabyExecuteAction msg = new GameMsg_C2S_BabyExecuteAction(babyID, actionID);
            CClientCore.Singleton.GGameClient.net.SendMessage(msg);
            CClientCore.Singleton.GGameClient.roomProcesser.BabyExecuteActionRes = onReturn;
        }
        #endregion

        #region 进入温泉
        public void SendMsg_EnterHotSpring(GameMsg_C2S_EnterHotSpring msg, Action<GameMsg_S2C_EnterHotSpringRes> onReturn)
        {
            // The reply callback is stored before the send. Incoming enter notices use the
            // separate notifyEnterHotSpring field.
            GClientCore.GGameClient.roomProcesser.enterHotSpringRes = onReturn;
            GClientCore.GGameClient.net.SendMessage(msg);
        }
        public void RegNotifyEnterHotSpring(Action<GameMsg_S2C_NotifyEnterHotSpring> onReturn)
        {
            GClientCore.GGameClient.roomProcesser.notifyEnterHotSpring = onReturn;
        }
        #endregion

        #region 改变相机视角
        public void SendMsg_ChangeBabyView(bool bBabyView)
        {
            // The bool is packed into a new message, and no callback is stored.
            GameMsg_C2S_ChangeBabyView msg = new GameMsg_C2S_ChangeBabyView(bBabyView);
            CClientCore.Singleton.GGameClient.net.SendMessage(msg);
        }
        public void RegNotifyChangeBabyView(System.Action<GameMsg_S2C_ChangeBabyViewRes> onReturn)
        {
            // The ChangeBabyViewRes handler field is filled only here. SendMsg_ChangeBabyView does
            // not set it, so register first to see the reply.
            GClientCore.GGameClient.roomProcesser.notifyChangeBabyView = onReturn;
        }
        #endregion
        #region 太鼓大冲关
        /// <summary>
        /// 太鼓大冲关请求
        /// </summary>
        /// <param name="type"></param>
        /// <param name="pos"></param>
        /// <param name="onReturn"></param>
        public void SendMsgEnterTaikoDance(EWorldTourTaikoType type, byte pos, System.Action<GameMsg_S2C_EnterTaikoRes> onReturn)
        {
            // pos is a byte, so only 0 to 255 can be sent. The callback is stored before the
            // message built from type and pos goes out.
            GClientCore.GGameClient.roomProcesser.onEnterTaikoRes = onReturn;
            GClientCore.GGameClient.net.SendMessage(new GameMsg_C2S_EnterTaiko(type, pos));
        }

        /// <summary>
        /// 太鼓大冲关开始
        /// </summary>
        /// <param name="onReturn"></param>
        public void SendMsgPartyStart(System.Action<GameMsg_S2C_PartyStartRes> onReturn)
        {
            // An empty start message is built on each call, with its callback stored first in
            // onPartyStartRes.
            GClientCore.GGameClient.roomProcesser.onPartyStartRes = onReturn;
            GClientCore.GGameClient.net.SendMessage(new GameMsg_C2S_PartyStart());
        }

        /// <summary>
        /// 游戏开始
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="onReturn"></param>
        public void SendMsgPartyGameStart(GameMsg_C2S_PartyGameStart msg, System.Action<GameMsg_S2C_PartyGameStartRes> onReturn)
        {
            // The reply field onPartyGameStartRes is separate from notifyPartyGameStart, which
            // RegNotifyPartyGameStart fills.
            GClientCore.GGameClient.roomProcesser.onPartyGameStartRes = onReturn;
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        /// <summary>
        /// 想去哪里
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="onReturn"></param>
        public void SendMsgPartyGameWish(GameMsg_C2S_PartyGameWish msg, System.Action<GameMsg_S2C_PartyGameWishRes> onReturn)
        {
            // The wish reply goes to onPartyGameWishRes. Wish notices use notifyPartyGameWish, a
            // different field.
            GClientCore.GGameClient.roomProcesser.onPartyGameWishRes = onReturn;
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        /// <summary>
        /// 游戏弹幕
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="onReturn"></param>
        public void SendMsgPartyBulletScreen(GameMsg_C2S_PartyBulletScreen msg, System.Action<GameMsg_S2C_PartyBulletScreenRes> onReturn)
        {
            // Bullet-screen replies and notices use separate fields, onPartyBulletScreenRes and
            // notifyPartyBulletScreen.
            GClientCore.GGameClient.roomProcesser.onPartyBulletScreenRes = onReturn;
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        /// <summary>
        /// 起飞通知
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="onReturn"></param>
        public void SendMsgPartyFly(GameMsg_C2S_PartyFly msg, System.Action<GameMsg_S2C_PartyFlyRes> onReturn)
        {
            // The fly reply is stored before sending. Fly notices go to notifyPartyFly, set by
            // RegNotifyPartyFly.
            GClientCore.GGameClient.roomProcesser.onPartyFlyRes = onReturn;
            GClientCore.GGameClient.net.SendMessage(msg);
        }

        /// <summary>
        /// 太鼓大冲关即将进入
        /// </summary>
        /// <param name="handler"></param>
        public void RegNotifyEnterTaikoDance(System.Action<GameMsg_S2C_NotifyEnterTaiko> handler)
        {
            // Stores the handler in notifyEnterTaiko, replacing any earlier one. This is a
            // separate field from onEnterTaikoRes.
            GClientCore.GGameClient.roomProcesser.notifyEnterTaiko = handler;
        }

        /// <summary>
        /// 太鼓大冲关进入
        /// </summary>
        /// <param name="handler"></param>
        public void RegNotifyPartyStart(System.Action<GameMsg_S2C_NotifyPartyStart> handler)
        {
            GClientCore.GGameClient.roomProcesser.notifyPartyStart = handler;
        }

        /// <summary>
        /// 游戏开始
        /// </summary>
        /// <param name="handler"></param>
        public void RegNotifyPartyGameStart(System.Action<GameMsg_S2C_NotifyPartyGameStart> handler)
        {
            GClientCore.GGameClient.roomProcesser.notifyPartyGameStart = handler;
        }

        /// <summary>
        /// 想去哪里
        /// </summary>
        /// <param name="handler"></param>
        public void RegNotifyPartyGameWish(System.Action<GameMsg_S2C_NotifyPartyGameWish> handler)
        {
            GClientCore.GGameClient.roomProcesser.notifyPartyGameWish = handler;
        }

        /// <summary>
        /// 游戏结束
        /// </summary>
        /// <param name="handler"></param>
        public void RegNotifyPartyGameEnd(System.Action<GameMsg_S2C_NotifyPartyGameEnd> handler)
        {
            // No sender in this class pairs with the game-end notice. This method is its only
            // setter here.
            GClientCore.GGameClient.roomProcesser.notifyPartyGameEnd = handler;
        }

        /// <summary>
        /// 游戏弹幕
        /// </summary>
        /// <param name="handler"></param>
        public void RegNotifyPartyBulletScreen(System.Action<GameMsg_S2C_NotifyPartyBulletScreen> handler)
        {
            GClientCore.GGameClient.roomProcesser.notifyPartyBulletScreen = handler;
        }

        /// <summary>
        /// 太鼓大冲关玩家进入
        /// </summary>
        /// <param name="handler"></param>
        public void RegNotifyPartyPlayer(System.Action<GameMsg_S2C_NotifyPartyPlayer> handler)
        {
            // No sender in this class pairs with the player notice. This method is its only setter
            // here.
            GClientCore.GGameClient.roomProcesser.notifyPartyPlayer = handler;
        }

        /// <summary>
        /// 起飞通知
        /// </summary>
        /// <param name="handler"></param>
        public void RegNotifyPartyFly(System.Action<GameMsg_S2C_NotifyPartyFly> handler)
        {
            GClientCore.GGameClient.roomProcesser.notifyPartyFly = handler;
        }
        #endregion

        #region 觉醒技能
        public void SendAwakeSate(GameMsg_C2S_AwakenStart msg)
        {
            // Sent as given, with no callback stored.
            CClientCore.Singleton.GGameClient.net.SendMessage(msg);
        }
        #endregion
        #region 松子商店
        public void RegMsg_SynActivitySongZiShop(System.Action<GameMsg_S2C_PushPineutsShopInfo> onReturn)
        {
            // GetSongZiShopRes is the only songziProgresser field that RemoveSongZiShopRegisterMsg
            // clears.
            GClientCore.GGameClient.songziProgresser.GetSongZiShopRes = onReturn;
        }

        public void RemoveSongZiShopRegisterMsg()
        {
            // Only this one field is set to null. The refresh, first-open and gift-purchase fields
            // keep their handlers.
            GClientCore.GGameClient.songziProgresser.GetSongZiShopRes = null;
        }

        public void SendMsg_RefreshPineutsShopInfo(System.Action<System.Object> onReturn)
        {
            // The callback takes an untyped object, so the caller must cast whatever the processer
            // passes. It is stored after the send.
            GameMsg_C2S_RefreshPineutsShopInfo msg = new GameMsg_C2S_RefreshPineutsShopInfo();
            CClientCore.Singleton.GGameClient.net.SendMessage(msg);
            CClientCore.Singleton.GGameClient.songziProgresser.OnSendMsg_RefreshPineutsShopInfoRes = onReturn;
        }

        public void SendMsg_FirstOpenPinenutsShop(System.Action<System.Object> onReturn)
        {
            // Same pattern as the refresh request: a new empty message, then the untyped callback
            // in its own field.
            GameMsg_C2S_FirstOpenPinenutsShop msg = new GameMsg_C2S_FirstOpenPinenutsShop();
            CClientCore.Singleton.GGameClient.net.SendMessage(msg);
            CClientCore.Singleton.GGameClient.songziProgresser.OnSendMsg_FirstOpenPinenutsShopRes = onReturn;
        }

        public void RegMsg_BuyPinenutsShopGiftRes(System.Action<GameMsg_S2C_BuyPinenutsShopGiftRes> onReturn)
        {
            // Purchase results for the gift arrive here as BuyPinenutsShopGiftRes pushes, not as
            // the reply to any sender in this class.
            GClientCore.GGameClient.songziProgresser.GetSongZiShopRewardRes = onReturn;
        }
        #endregion
        #region 客户端精灵系统
        /// <summary>
        /// 注册精灵推送监听
        /// </summary>
        /// <param name="handle"></param>
        public void RegPushMsgSpriteSelfSprites(PushMsgSpriteSelfSprites handle)
        {
            // RemoveAllSpriteRegisterMsg clears this field and the next four.
            GClientCore.GGameClient.spriteMsgProcesser.onPushMsgSpriteSelfSprites = handle;
        }
        /// <summary>
        /// 注册精灵兑换处理监听
        /// </summary>
        /// <param name="handle"></param>
        public void RegPushMsgSpriteGetExchangeListRes(MsgCallbackSpriteGetExchangeListRes handle)
        {
            // Despite the RegPushMsg prefix, this fills a result-callback field. No sender in this
            // class sets it.
            GClientCore.GGameClient.spriteMsgProcesser.onSpriteGetExchangeListResCallback = handle;
        }
        public void RegPushMsgSpriteGetMagicArrayListRes(MsgCallbackSpriteGetMagicArrayListRes handle)
        {
            GClientCore.GGameClient.spriteMsgProcesser.onSpriteGetMagicArrayListResCallback = handle;
        }
        public void RegPushMsgSpriteCarrySkillTriggers(PushMsgSpriteCarrySkillTrigger handle)
        {
            GClientCore.GGameClient.spriteMsgProcesser.onPushMsgSpriteCarrySkillTrigger = handle;
        }
        public void RegPushMsgSpriteGetCarrySkillRewardRes(MsgCallbackSpriteGetCarrySkillRewardRes handle)
        {
            GClientCore.GGameClient.spriteMsgProcesser.onSpriteGetCarrySkillRewardResCallback = handle;
        }
        /// <summary>
        /// 清空精灵系统消息监听
        /// </summary>
        public void RemoveAllSpriteRegisterMsg()
        {
            // Nulls exactly the five fields set by the five Reg methods above. The six request
            // callbacks set below by the summon, carry, rename, feed, level-up and evolve senders
            // are left in place.
            this.GGameClient.spriteMsgProcesser.onPushMsgSpriteSelfSprites = null;
            this.GGameClient.spriteMsgProcesser.onSpriteGetExchangeListResCallback = null;
            this.GGameClient.spriteMsgProcesser.onSpriteGetMagicArrayListResCallback = null;
            this.GGameClient.spriteMsgProcesser.onPushMsgSpriteCarrySkillTrigger = null;
            this.GGameClient.spriteMsgProcesser.onSpriteGetCarrySkillRewardResCallback = null;
        }
        /// <summary>
        /// 请求召唤精灵
        /// </summary>
        public void SendMsgSpriteSummon(GameMsg_C2S_Sprite_Summon msg, MsgCallbackSpriteSummonRes handle)
        {
            // The callback is stored before sending, so an immediate reply finds it. A second
            // summon before that reply replaces it.
            this.GGameClient.spriteMsgProcesser.onSpriteSummonResCallback = handle;
            this.GGameClient.net.SendMessage(msg);
        }
        /// <summary>
        /// 请求 携带、取消携带精灵
        /// </summary>
        public void SendMsgSpriteChangeCarried(GameMsg_C2S_Sprite_ChangeCarried msg, MsgCallbackSpriteChangeCarriedRes handle)
        {
            // The callback is stored before sending. A second change before the reply replaces it.
            this.GGameClient.spriteMsgProcesser.onSpriteChangeCarriedResCallback = handle;
            this.GGameClient.net.SendMessage(msg);
        }
        /// <summary>
        /// 请求 修改精灵名字
        /// </summary>
        public void SendMsgSpriteChangeName(GameMsg_C2S_Sprite_ChangeName msg, MsgCallbackSpriteChangeNameRes handle)
        {
            // The callback is stored before sending. A second rename before the reply replaces it.
            this.GGameClient.spriteMsgProcesser.onSpriteChangeNameResCallback = handle;
            this.GGameClient.net.SendMessage(msg);
        }
        /// <summary>
        /// 请求 精灵喂食
        /// </summary>
        public void SendMsgSpriteFeeding(GameMsg_C2S_Sprite_Feeding msg, MsgCallbackSpriteFeedingRes handle)
        {
            // The callback is stored before sending. A second feed before the reply replaces it.
            this.GGameClient.spriteMsgProcesser.onSpriteFeedingResCallback = handle;
            this.GGameClient.net.SendMessage(msg);
        }
        /// <summary>
        /// 请求 精灵升级
        /// </summary>
        public void SendMsgSpriteLevelUp(GameMsg_C2S_Sprite_LevelUp msg, MsgCallbackSpriteLevelUpRes handle)
        {
            // The callback is stored before sending. A second level-up before the reply replaces
            // it.
            this.GGameClient.spriteMsgProcesser.onSpriteLevelUpResCallback = handle;
            this.GGameClient.net.SendMessage(msg);
        }

        /// <summary>
        /// 请求精灵进化
        /// </summary>
        public void SendMsgSpriteEvolve(GameMsg_C2S_Sprite_Evolve msg, MsgCallbackSpriteEvolveRes handle)
        {
            // The callback is stored before sending. A second evolve before the reply replaces it.
            this.GGameClient.spriteMsgProcesser.onSpriteEvolveResCallback = handle;
            this.GGameClient.net.SendMessage(msg);
        }
        #endregion
    }
}
