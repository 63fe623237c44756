/*
 * Routes server-to-client messages for the idol feature to callbacks that other code assigns.
 * RegMsgConstruct pairs each idol message type with a factory in the shared message map on
 * CGameClient.Singleton, so that incoming data is built into the matching typed message object.
 * DispatchMsg takes one such object, finds its type in a long if/else chain, casts it, and calls
 * the matching public delegate field if that field is set. ContainsMsgProcesser decides whether a
 * numeric message id belongs to this class by its high byte. The class keeps no state apart from
 * the delegate fields.
 */
using System;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    /// <summary>
    /// Implements IMsgProcesser through three methods: RegMsgConstruct registers factories,
    /// DispatchMsg delivers built messages, and ContainsMsgProcesser tests ownership of an id. A
    /// new idol message needs three matching edits: a delegate field, a factory registration in
    /// RegMsgConstruct and a branch in DispatchMsg. If the branch is missing, the message reaches
    /// the final else and is only logged. If the field is never assigned, the message is dropped
    /// without any log line.
    /// </summary>
    public class IdolMsgProgresser : IMsgProcesser
    {
        #region 回调函数
        /// <summary>
        /// Every handler field below is public and stays null until outside code assigns it.
        /// Assigning with = replaces any earlier subscriber, and += chains several. DispatchMsg
        /// checks each field for null before it calls it, so an unset field turns its message into
        /// a silent no-op rather than an exception.
        /// </summary>
        public CClientCore.PushMsgIdolUpdateBaseInfo onIdolUpdateBaseInfoHandle;
        public CClientCore.PushMsgIdolSyncGroupInfo onIdolSyncGroupInfoHandle;
        public CClientCore.PushMsgIdolSyncRoleInfo onIdolSyncRoleInfoHandle;

        /// <summary>
        /// These handlers receive the Notify* and UpdateMemberInfo messages. DispatchMsg handles
        /// them exactly like the *Res replies below: a null check followed by a direct call.
        /// </summary>
        public CClientCore.PushMsgIdolNotifyApplyInvalid onIdolNotifyApplyInvalidHandle;
        public CClientCore.PushMsgIdolNotifyChangeLeader onIdolNotifyChangeLeaderHandle;
        public CClientCore.PushMsgIdolNotifyDismiss onIdolNotifyDismissHandle;
        public CClientCore.PushMsgIdolNotifyMemberIn onIdolNotifyMemberInHandle;
        public CClientCore.PushMsgIdolNotifyMemberOut onIdolNotifyMemberOutHandle;
        public CClientCore.PushMsgIdolNotifyApply onIdolNotifyApplyHandle;
        public CClientCore.PushMsgIdolNotifyRename onIdolNotifyRenameHandle;
        public CClientCore.PushMsgIdolUpdateMemberInfo onIdolUpdateMemberInfoHandle;

        /// <summary>
        /// Reply handlers use CClientCore delegate types, while some later fields use
        /// Action&lt;T&gt;. DispatchMsg invokes both kinds the same way, passing the cast message
        /// as the only argument. Changing a field from one kind to the other therefore only affects
        /// the subscribers, not dispatch.
        /// </summary>
        public CClientCore.MsgCallbackIdolApplyRes onIdolApplyResHandle;
        public CClientCore.MsgCallbackIdolAutoApplyRes onIdolAutoApplyResHandle;
        public CClientCore.MsgCallbackIdolCancelApplyRes onIdolCancelApplyResHandle;
        public CClientCore.MsgCallbackIdolChangeLeaderRes onIdolChangeLeaderResHandle;
        public CClientCore.MsgCallbackIdolCreateGroupRes onIdolCreateGroupResHandle;
        public CClientCore.MsgCallbackIdolDismissRes onIdolDismissResHandle;
        public CClientCore.MsgCallbackIdolGetApplyListRes onIdolGetApplyListResHandle;
        public CClientCore.MsgCallbackIdolGetListRes onIdolGetListResHandle;
        public CClientCore.MsgCallbackIdolKickMemberRes onIdolKickMemberResHandle;
        public CClientCore.MsgCallbackIdolRenameRes onIdolRenameResHandle;
        public CClientCore.MsgCallbackIdolReplyApplyRes onIdolReplyApplyResHandle;
        /// <summary>
        /// This field is an Action over the batch reply type and is kept apart from
        /// onIdolReplyApplyResHandle. Each of the two reply kinds reaches only its own handler.
        /// </summary>
        public Action<GameMsg_S2C_Idol_BatchReplyApplyRes> onIdolBatchReplyApplyHandle;
        public CClientCore.MsgCallbackIdolReplyQuitRes onIdolReplyQuitResHandle;
        public CClientCore.MsgCallbackIdolSearchGroupRes onIdolSearchGroupResHandle;
        public CClientCore.MsgCallbackIdolGetNoticeListRes onIdolGetNoticeListResHandle;
        public CClientCore.MsgCallbackIdolGetNoticeRewardRes onIdolGetNoticeRewardResHandle;
        public CClientCore.MsgCallbackIdolBattleInfoRes onIdolBattleInfoResHandle;
        public CClientCore.MsgCallbackIdolBattleJoinRes onIdolBattleJoinResHandle;
        public CClientCore.MsgCallbackIdolBattleWeedOutRes onIdolBattleWeedOutResHandle;
        public CClientCore.MsgCallbackIdolBattleChampionRes onIdolBattleChampionResHandle;
        public CClientCore.MsgCallbackIdolSearchBattleGroupRes onIdolSearchBattleGroupResHandle;
        public Action<GameMsg_S2C_Idol_ReceiveNoticeRes> onIdolReceiveNoticeHandle;
        /// <summary>
        /// This field does not follow the on...Handle naming. The message it receives is registered
        /// under MSG_S2C_NotifyFinishNotice, and the payload class is spelled
        /// GameMsg_S2C_Idol_NotifyFinisNotice. Search for these exact spellings when tracing the
        /// message.
        /// </summary>
        public Action<GameMsg_S2C_Idol_NotifyFinisNotice> notifyFinishNotice;
        public Action<GameMsg_S2C_Idol_GetExchangeInfoRes> onIdolGetExchangeInfoResHandle;
        public Action<GameMsg_S2C_Idol_ExchangeRefreshRes> onIdolRefreshExchangeResHandle;
        public Action<GameMsg_S2C_Idol_ExchangeItemRes> onIdolExchangeItemResHandle;
        public Action<GameMsg_S2C_Idol_ChampionInfoRes> onIdolChampionInfoHandle;
        public Action<GameMsg_S2C_Idol_WorshipRes> onIdolWorshipResHandle;
        /// <summary>
        /// The Road* handlers, together with EventRewardRes, RoadReducePoint and BuyPointRes, each
        /// get their own branch near the end of DispatchMsg. Their field names do not always match
        /// the message name. For example, EventRewardRes goes to onIdolRoadEventRewardHandle and
        /// BuyPointRes goes to onIdolRoadBuyPointHandle.
        /// </summary>
        public Action<GameMsg_S2C_Idol_RoadInfoRes> onIdolRoadInfoHandle;
        public Action<GameMsg_S2C_Idol_RoadEnterRes> onIdolRoadEnterHandle;
        public Action<GameMsg_S2C_Idol_RoadStartRes> onIdolRoadStartHandle;
        public Action<GameMsg_S2C_Idol_RoadSpeedRes> onIdolRoadSpeedHandle;
        public Action<GameMsg_S2C_Idol_RoadRewardRes> onIdolRoadRewardHandle;
        public Action<GameMsg_S2C_Idol_EventRewardRes> onIdolRoadEventRewardHandle;
        public Action<GameMsg_S2C_Idol_RoadReducePoint> onIdolRoadReducePointHandle;
        public Action<GameMsg_S2C_Idol_BuyPointRes> onIdolRoadBuyPointHandle;

        /// <summary>
        /// Adds one factory per idol message type to CGameClient.Singleton.msgMap. The casts in
        /// DispatchMsg only succeed when the object passed in is of the class that the branch
        /// expects. So the factory registered here for a type decides whether that type's handler
        /// receives a real message or null.
        /// </summary>
        public void RegMsgConstruct()
        {
            // Each call pairs a GameMsgType constant with the static CreateMsg of a message class.
            // Keep the pair consistent with the cast used for that type in DispatchMsg.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_CreateRes, GameMsg_S2C_Idol_CreateRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_ApplyRes, GameMsg_S2C_Idol_ApplyRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_AutoApplyRes, GameMsg_S2C_Idol_AutoApplyRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_CancelApplyRes, GameMsg_S2C_Idol_CancelApplyRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_ChangeLeaderRes, GameMsg_S2C_Idol_ChangeLeaderRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_DismissRes, GameMsg_S2C_Idol_DismissRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_GetApplyListRes, GameMsg_S2C_Idol_ApplyRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_GetListRes, GameMsg_S2C_Idol_GetListRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_KickMemberRes, GameMsg_S2C_Idol_KickMemberRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_NotifyApplyInvalid, GameMsg_S2C_Idol_NotifyApplyInvalid.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_NotifyChangeLeader, GameMsg_S2C_Idol_NotifyChangeLeader.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_NotifyDismiss, GameMsg_S2C_Idol_NotifyDismiss.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_NotifyMemberIn, GameMsg_S2C_Idol_NotifyMemberIn.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_NotifyMemberOut, GameMsg_S2C_Idol_NotifyMemberOut.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_NotifyRename, GameMsg_S2C_Idol_NotifyRename.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_QuitRes, GameMsg_S2C_Idol_QuitRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_RenameRes, GameMsg_S2C_Idol_RenameRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_NotifyApply, GameMsg_S2C_Idol_NotifyApply.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_ReplyApplyRes, GameMsg_S2C_Idol_ReplyApplyRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_BatchReplyApplyRes, GameMsg_S2C_Idol_BatchReplyApplyRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_SearchGroupRes, GameMsg_S2C_Idol_SearchGroupRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_SyncGroupInfo, GameMsg_S2C_Idol_SyncGroupInfo.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_SyncRoleInfo, GameMsg_S2C_Idol_SyncRoleInfo.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_UpdateMemberInfo, GameMsg_S2C_Idol_UpdateMemberInfo.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_GetApplyListRes, GameMsg_S2C_Idol_GetApplyListRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_UpdateBaseInfo, GameMsg_S2C_Idol_UpdateBaseInfo.CreateMsg);

            // This second block registers the notice, battle, exchange, champion, worship and road
            // messages. Its dispatch branches come earlier and later in the DispatchMsg chain, not
            // in this order.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_GetNoticeListRes, GameMsg_S2C_Idol_GetNoticeListRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_GetNoticeRewardRes, GameMsg_S2C_Idol_GetNoticeRewardRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_BattleInfoRes, GameMsg_S2C_Idol_BattleInfoRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_BattleJoinRes, GameMsg_S2C_Idol_BattleJoinRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_BattleWeedOutRes, GameMsg_S2C_Idol_BattleWeedOutRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_BattleChampionRes, GameMsg_S2C_Idol_BattleChampionRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_SearchBattleGroupRes, GameMsg_S2C_Idol_SearchBattleGroupRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_ReceiveNoticeRes, GameMsg_S2C_Idol_ReceiveNoticeRes.CreateMsg);
            // The type constant here has no Idol_ segment, unlike its neighbours, while the
            // factory comes from the Idol-prefixed class. DispatchMsg compares against the same
            // constant.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyFinishNotice, GameMsg_S2C_Idol_NotifyFinisNotice.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_GetExchangeInfoRes, GameMsg_S2C_Idol_GetExchangeInfoRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_ExchangeRefreshRes, GameMsg_S2C_Idol_ExchangeRefreshRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_ExchangeItemRes, GameMsg_S2C_Idol_ExchangeItemRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_ChampionInfoRes, GameMsg_S2C_Idol_ChampionInfoRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_WorshipRes, GameMsg_S2C_Idol_WorshipRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_RoadInfoRes, GameMsg_S2C_Idol_RoadInfoRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_RoadEnterRes, GameMsg_S2C_Idol_RoadEnterRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_RoadStartRes, GameMsg_S2C_Idol_RoadStartRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_RoadSpeedRes, GameMsg_S2C_Idol_RoadSpeedRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_RoadRewardRes, GameMsg_S2C_Idol_RoadRewardRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_EventRewardRes, GameMsg_S2C_Idol_EventRewardRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_RoadReducePoint, GameMsg_S2C_Idol_RoadReducePoint.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Idol_BuyPointRes, GameMsg_S2C_Idol_BuyPointRes.CreateMsg);
        }

        /// <summary>
        /// Chooses a branch by comparing msg.Type with one constant after another. At most one
        /// branch runs per call, and the handler runs on the caller's thread before DispatchMsg
        /// returns. Any exception a handler throws therefore propagates to whoever called
        /// DispatchMsg. A null msg would throw on the first msg.Type read, since nothing checks for
        /// it.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg)
        {
            // Every branch follows the same pattern: cast with as, test the delegate for null,
            // then invoke it. Branch order matters only in that the first matching comparison
            // wins.
            if (msg.Type == GameMsgType.MSG_S2C_Idol_ApplyRes)
            {
                // The as cast returns null instead of throwing when msg is not a
                // GameMsg_S2C_Idol_ApplyRes. In that case the handler is still called, with a null
                // argument. The same holds for every branch below.
                var backMsg = msg as GameMsg_S2C_Idol_ApplyRes;
                // When no subscriber is set, the message is consumed here without a warning. Only
                // types that match no branch reach the log call at the end.
                if (onIdolApplyResHandle != null)
                    onIdolApplyResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_AutoApplyRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_AutoApplyRes;
                if (onIdolAutoApplyResHandle != null)
                    onIdolAutoApplyResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_GetNoticeListRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_GetNoticeListRes;
                if (onIdolGetNoticeListResHandle != null)
                    onIdolGetNoticeListResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_GetNoticeRewardRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_GetNoticeRewardRes;
                if (onIdolGetNoticeRewardResHandle != null)
                    onIdolGetNoticeRewardResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_BattleInfoRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_BattleInfoRes;
                if (onIdolBattleInfoResHandle != null)
                    onIdolBattleInfoResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_BattleJoinRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_BattleJoinRes;
                if (onIdolBattleJoinResHandle != null)
                    onIdolBattleJoinResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_BattleWeedOutRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_BattleWeedOutRes;
                if (onIdolBattleWeedOutResHandle != null)
                    onIdolBattleWeedOutResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_BattleChampionRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_BattleChampionRes;
                if (onIdolBattleChampionResHandle != null)
                    onIdolBattleChampionResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_SearchBattleGroupRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_SearchBattleGroupRes;
                if (onIdolSearchBattleGroupResHandle != null)
                    onIdolSearchBattleGroupResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_CancelApplyRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_CancelApplyRes;
                if (onIdolCancelApplyResHandle != null)
                    onIdolCancelApplyResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_ChangeLeaderRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_ChangeLeaderRes;
                if (onIdolChangeLeaderResHandle != null)
                    onIdolChangeLeaderResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_CreateRes)
            {
                // CreateRes goes to onIdolCreateGroupResHandle, whose field name differs from the
                // message name. A subscriber must set that field to receive create replies.
                var backMsg = msg as GameMsg_S2C_Idol_CreateRes;
                if (onIdolCreateGroupResHandle != null)
                    onIdolCreateGroupResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_DismissRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_DismissRes;
                if (onIdolDismissResHandle != null)
                    onIdolDismissResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_GetApplyListRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_GetApplyListRes;
                if (onIdolGetApplyListResHandle != null)
                    onIdolGetApplyListResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_GetListRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_GetListRes;
                if (onIdolGetListResHandle != null)
                    onIdolGetListResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_KickMemberRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_KickMemberRes;
                if (onIdolKickMemberResHandle != null)
                    onIdolKickMemberResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_NotifyApplyInvalid)
            {
                var backMsg = msg as GameMsg_S2C_Idol_NotifyApplyInvalid;
                if (onIdolNotifyApplyInvalidHandle != null)
                    onIdolNotifyApplyInvalidHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_NotifyChangeLeader)
            {
                var backMsg = msg as GameMsg_S2C_Idol_NotifyChangeLeader;
                if (onIdolNotifyChangeLeaderHandle != null)
                    onIdolNotifyChangeLeaderHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_NotifyDismiss)
            {
                var backMsg = msg as GameMsg_S2C_Idol_NotifyDismiss;
                if (onIdolNotifyDismissHandle != null)
                    onIdolNotifyDismissHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_NotifyMemberIn)
            {
                var backMsg = msg as GameMsg_S2C_Idol_NotifyMemberIn;
                if (onIdolNotifyMemberInHandle != null)
                    onIdolNotifyMemberInHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_NotifyMemberOut)
            {
                var backMsg = msg as GameMsg_S2C_Idol_NotifyMemberOut;
                if (onIdolNotifyMemberOutHandle != null)
                    onIdolNotifyMemberOutHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_NotifyApply)
            {
                var backMsg = msg as GameMsg_S2C_Idol_NotifyApply;
                if (onIdolNotifyApplyHandle != null)
                    onIdolNotifyApplyHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_NotifyRename)
            {
                var backMsg = msg as GameMsg_S2C_Idol_NotifyRename;
                if (onIdolNotifyRenameHandle != null)
                    onIdolNotifyRenameHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_QuitRes)
            {
                // QuitRes is delivered to onIdolReplyQuitResHandle.
                var backMsg = msg as GameMsg_S2C_Idol_QuitRes;
                if (onIdolReplyQuitResHandle != null)
                    onIdolReplyQuitResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_RenameRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_RenameRes;
                if (onIdolRenameResHandle != null)
                    onIdolRenameResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_ReplyApplyRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_ReplyApplyRes;
                if (onIdolReplyApplyResHandle != null)
                    onIdolReplyApplyResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_BatchReplyApplyRes)
            {
                // The batch reply uses its own type constant, cast and Action field. Subscribers
                // to the single-reply handler above do not see batch replies.
                var backMsg = msg as GameMsg_S2C_Idol_BatchReplyApplyRes;
                if (onIdolBatchReplyApplyHandle != null)
                    onIdolBatchReplyApplyHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_SearchGroupRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_SearchGroupRes;
                if (onIdolSearchGroupResHandle != null)
                    onIdolSearchGroupResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_SyncGroupInfo)
            {
                var backMsg = msg as GameMsg_S2C_Idol_SyncGroupInfo;
                if (onIdolSyncGroupInfoHandle != null)
                    onIdolSyncGroupInfoHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_UpdateBaseInfo)
            {
                var backMsg = msg as GameMsg_S2C_Idol_UpdateBaseInfo;
                if (onIdolUpdateBaseInfoHandle != null)
                    onIdolUpdateBaseInfoHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_SyncRoleInfo)
            {
                var backMsg = msg as GameMsg_S2C_Idol_SyncRoleInfo;
                if (onIdolSyncRoleInfoHandle != null)
                    onIdolSyncRoleInfoHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_UpdateMemberInfo)
            {
                var backMsg = msg as GameMsg_S2C_Idol_UpdateMemberInfo;
                if (onIdolUpdateMemberInfoHandle != null)
                    onIdolUpdateMemberInfoHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_ReceiveNoticeRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_ReceiveNoticeRes;
                if (onIdolReceiveNoticeHandle != null)
                    onIdolReceiveNoticeHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_NotifyFinishNotice)
            {
                // The comparison uses MSG_S2C_NotifyFinishNotice, and the cast targets
                // GameMsg_S2C_Idol_NotifyFinisNotice, matching the registration in
                // RegMsgConstruct.
                var backMsg = msg as GameMsg_S2C_Idol_NotifyFinisNotice;
                if (notifyFinishNotice != null)
                    notifyFinishNotice(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_GetExchangeInfoRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_GetExchangeInfoRes;
                if (onIdolGetExchangeInfoResHandle != null)
                    onIdolGetExchangeInfoResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_ExchangeRefreshRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_ExchangeRefreshRes;
                if (onIdolRefreshExchangeResHandle != null)
                    onIdolRefreshExchangeResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_ExchangeItemRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_ExchangeItemRes;
                if (onIdolExchangeItemResHandle != null)
                    onIdolExchangeItemResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_ChampionInfoRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_ChampionInfoRes;
                if (onIdolChampionInfoHandle != null)
                    onIdolChampionInfoHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_WorshipRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_WorshipRes;
                if (onIdolWorshipResHandle != null)
                    onIdolWorshipResHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_RoadInfoRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_RoadInfoRes;
                if (onIdolRoadInfoHandle != null)
                    onIdolRoadInfoHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_RoadEnterRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_RoadEnterRes;
                if (onIdolRoadEnterHandle != null)
                    onIdolRoadEnterHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_RoadStartRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_RoadStartRes;
                if (onIdolRoadStartHandle != null)
                    onIdolRoadStartHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_RoadSpeedRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_RoadSpeedRes;
                if (onIdolRoadSpeedHandle != null)
                    onIdolRoadSpeedHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_RoadRewardRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_RoadRewardRes;
                if (onIdolRoadRewardHandle != null)
                    onIdolRoadRewardHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_EventRewardRes)
            {
                // EventRewardRes is routed to the road event handler field, not to a field named
                // after the message.
                var backMsg = msg as GameMsg_S2C_Idol_EventRewardRes;
                if (onIdolRoadEventRewardHandle != null)
                    onIdolRoadEventRewardHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_RoadReducePoint)
            {
                var backMsg = msg as GameMsg_S2C_Idol_RoadReducePoint;
                if (onIdolRoadReducePointHandle != null)
                    onIdolRoadReducePointHandle(backMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Idol_BuyPointRes)
            {
                var backMsg = msg as GameMsg_S2C_Idol_BuyPointRes;
                // BuyPointRes is delivered to onIdolRoadBuyPointHandle, the last branch before the
                // fallback.
                if (onIdolRoadBuyPointHandle != null)
                    onIdolRoadBuyPointHandle(backMsg);
            }
            else
            {
                // Reached for any type with no branch above. No handler is called; the warning
                // records both msg.Type and msg.MsgId so that unrouted messages can be identified.
                CTrace.Singleton.warn("IdolMsgProgresser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }

        /// <summary>
        /// Claims an id when its high byte is 0x25 and ignores the low byte. Any id from 0x2500 to
        /// 0x25FF returns true, and every other id returns false. The check is purely numeric: an
        /// id inside that range with no registration or branch here still counts as claimed.
        /// </summary>
        public bool ContainsMsgProcesser(ushort msgId)
        {
            // Masking keeps only the upper eight bits of the 16-bit id. For example, 0x2513 &
            // 0xff00 gives 0x2500, which returns true, while 0x2613 & 0xff00 gives 0x2600, which
            // returns false.
            var rank = msgId & 0xff00;
            if (rank == 0x2500) return true;
            return false;
        }
        #endregion
    }
}
