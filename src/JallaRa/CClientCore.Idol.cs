/*
 * Connects the idol group feature to the network layer through the idolMsgProcesser of the shared
 * CGameClient singleton. The RegPushMsg methods store handlers for messages the server sends on
 * its own, such as member, leader, rename or group-info changes. The SendMsg_Idol methods store a
 * callback for each kind of request in its own field and then send the caller's message. Every
 * field holds one delegate, so a later registration or request of the same kind replaces the
 * earlier callback. RemoveAllIdolRegisterMsg clears the push registrations in one call and leaves
 * the request callbacks as they are.
 */
using System;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public partial class CClientCore : CSingletonBase<CClientCore>
    {
        #region 注册推送消息协议
        //基础信息更新
        public void RegPushMsgIdolUpdateBaseInfo(PushMsgIdolUpdateBaseInfo handle)
        {
            // This is plain assignment, not +=, so each push type has at most one listener, and
            // registering again replaces the previous one.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolUpdateBaseInfoHandle = handle;
        }
        //同步用户后天职业类型
        public void RegPushMsgIdolSyncRoleInfo(PushMsgIdolSyncRoleInfo handle)
        {
            // Passing null here clears just this push handler. RemoveAllIdolRegisterMsg clears
            // every push handler at once.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolSyncRoleInfoHandle = handle;
        }
        //同步偶像团信息（有发生变化就推送，例如：资金，积分，活跃度等等）
        public void RegPushMsgIdolSyncGroupInfo(PushMsgIdolSyncGroupInfo handle)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolSyncGroupInfoHandle = handle;
        }
        //重命名
        public void RegPushMsgIdolNotifyRename(PushMsgIdolNotifyRename handle)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolNotifyRenameHandle = handle;
        }
        //转让团长
        public void RegPushMsgIdolNotifyChangeLeader(PushMsgIdolNotifyChangeLeader handle)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolNotifyChangeLeaderHandle = handle;
        }
        //解散（删除）
        public void RegPushMsgIdolNotifyDismiss(PushMsgIdolNotifyDismiss handle)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolNotifyDismissHandle = handle;
        }
        //通知被申请者对应的用户申请已失效（比如自己已经有偶像团了，就要把其他用户的有效记录都失效）
        public void RegPushMsgIdolNotifyApplyInvalid(PushMsgIdolNotifyApplyInvalid handle)
        {
            // Stores the handler for the push telling this user that pending applications no
            // longer count; like the others, it replaces any earlier handler.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolNotifyApplyInvalidHandle = handle;
        }
        //成员信息更新
        public void RegPushMsgIdolUpdateMemberInfo(PushMsgIdolUpdateMemberInfo handle)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolUpdateMemberInfoHandle = handle;
        }
        //成员加入
        public void RegPushMsgIdolNotifyMemberIn(PushMsgIdolNotifyMemberIn handle)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolNotifyMemberInHandle = handle;
        }
        //成员退出（被提出）
        public void RegPushMsgIdolNotifyMemberOut(PushMsgIdolNotifyMemberOut handle)
        {
            // This push handler is separate from onIdolKickMemberResHandle, which only takes the
            // reply to this client's own kick request.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolNotifyMemberOutHandle = handle;
        }
        //通知偶像团成员申请要变化
        public void RegPushMsgIdolNotifyApply(PushMsgIdolNotifyApply handle)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolNotifyApplyHandle = handle;
        }

        /// <summary>
        /// Typed as a plain Action instead of a named delegate, but stored and cleared the same way
        /// as the other push handlers.
        /// </summary>
        public void RegPushMsgIdolRoadReducePoint(Action<GameMsg_S2C_Idol_RoadReducePoint> handle)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolRoadReducePointHandle = handle;
        }

        /// <summary>
        /// The field is named notifyFinishNotice rather than following the on...Handle pattern, but
        /// RemoveAllIdolRegisterMsg still clears it.
        /// </summary>
        public void RegPushMsgFinishNotice(Action<GameMsg_S2C_Idol_NotifyFinisNotice> handle)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.notifyFinishNotice = handle;
        }

        /// <summary>
        /// Sets to null every field written by the RegPushMsg methods above, thirteen in all, so no
        /// push handler stays stored afterwards. Callbacks stored by the SendMsg_Idol methods are
        /// not touched, so a reply to a request that is still pending keeps its stored callback.
        /// </summary>
        public void RemoveAllIdolRegisterMsg()
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolSyncGroupInfoHandle = null;
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolSyncRoleInfoHandle = null;
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolUpdateMemberInfoHandle = null;
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolNotifyApplyInvalidHandle = null;
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolNotifyChangeLeaderHandle = null;
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolNotifyDismissHandle = null;
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolNotifyMemberInHandle = null;
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolNotifyMemberOutHandle = null;
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolNotifyRenameHandle = null;
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolUpdateBaseInfoHandle = null;
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolNotifyApplyHandle = null;
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.notifyFinishNotice = null;
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolRoadReducePointHandle = null;
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolSyncRoleInfoHandle = null;
        }
        #endregion
        #region 发送消息协议
        /// <summary>
        /// As with every request method below, the callback is written before SendMessage so it is
        /// set when the reply is handled. Two list requests with callbacks A then B, sent before
        /// any reply, leave only B stored.
        /// </summary>
        public void SendMsg_Idol_GetGroupList(GameMsg_C2S_Idol_GetList sendMsg, MsgCallbackIdolGetListRes onReturn)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolGetListResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //搜索偶像团
        public void SendMsg_Idol_SearchGroup(GameMsg_C2S_Idol_SearchGroup sendMsg, MsgCallbackIdolSearchGroupRes onReturn)
        {
            // Searching by group has its own slot, so a pending search does not replace the
            // callback of a pending list request.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolSearchGroupResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //选择偶像团申请
        public void SendMsg_Idol_Apply(GameMsg_C2S_Idol_Apply sendMsg, MsgCallbackIdolApplyRes onReturn)
        {
            // A manual apply and an auto apply (below) use separate slots, so both can be pending
            // with different callbacks.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolApplyResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //选择自动加入
        public void SendMsg_Idol_AutoApply(GameMsg_C2S_Idol_AutoApply sendMsg, MsgCallbackIdolAutoApplyRes onReturn)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolAutoApplyResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //取消申请
        public void SendMsg_Idol_CancelApply(GameMsg_C2S_Idol_CancelApply sendMsg, MsgCallbackIdolCancelApplyRes onReturn)
        {
            // The cancel reply has its own slot and does not clear onIdolApplyResHandle.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolCancelApplyResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //创建偶像团
        public void SendMsg_Idol_CreateGroup(GameMsg_C2S_Idol_Create sendMsg, MsgCallbackIdolCreateGroupRes onReturn)
        {
            // Creating a group stores its callback in onIdolCreateGroupResHandle, then sends.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolCreateGroupResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //设置偶像团头像
        public void SendMsg_Idol_ChangeGroupLogo(GameMsg_C2S_Idol_ChangedLogo sendMsg)
        {
            //暂时不处理返回
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //改名
        public void SendMsg_Idol_GroupRename(GameMsg_C2S_Idol_Rename sendMsg, MsgCallbackIdolRenameRes onReturn)
        {
            // This slot only takes the reply to this client's own rename. The server's rename push
            // goes to onIdolNotifyRenameHandle, which is set by RegPushMsgIdolNotifyRename.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolRenameResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //转让团长
        public void SendMsg_Idol_ChangeLeader(GameMsg_C2S_Idol_ChangeLeader sendMsg, MsgCallbackIdolChangeLeaderRes onReturn)
        {
            // The reply to this request is kept apart from the change-leader push field
            // onIdolNotifyChangeLeaderHandle; setting one does not set the other.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolChangeLeaderResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //解散
        public void SendMsg_Idol_DismissGroup(GameMsg_C2S_Idol_Dismiss sendMsg, MsgCallbackIdolDismissRes onReturn)
        {
            // The dismiss reply slot is separate from the dismiss push field
            // onIdolNotifyDismissHandle, so registering the push handler does not give this
            // request a callback.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolDismissResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //踢人
        public void SendMsg_Idol_KickMember(GameMsg_C2S_Idol_KickMember sendMsg, MsgCallbackIdolKickMemberRes onReturn)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolKickMemberResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //获得申请列表
        public void SendMsg_Idol_GetApplyList(GameMsg_C2S_Idol_GetApplyList sendMsg, MsgCallbackIdolGetApplyListRes onReturn)
        {
            // Fetching the apply list and replying to an apply (below) use separate slots.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolGetApplyListResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //对申请进行回复
        public void SendMsg_Idol_ReplyApply(GameMsg_C2S_Idol_ReplyApply sendMsg, MsgCallbackIdolReplyApplyRes onReturn)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolReplyApplyResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        public void SendMsg_Idol_ReplyBatchApply(GameMsg_C2S_Idol_BatchReplyApply sendMsg, System.Action<GameMsg_S2C_Idol_BatchReplyApplyRes> onReturn)
        {
            // The batch reply has its own slot, separate from onIdolReplyApplyResHandle, so a
            // single reply and a batch reply can be pending together.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolBatchReplyApplyHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //退出偶像团
        public void SendMsg_Idol_QuitGroup(GameMsg_C2S_Idol_Quit sendMsg, MsgCallbackIdolReplyQuitRes onReturn)
        {
            // Leaving the group stores its callback in onIdolReplyQuitResHandle, which is
            // unrelated to the apply-reply slots above.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolReplyQuitResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //获得偶像通知
        public void SendMsg_Idol_GetNoticeList(GameMsg_C2S_Idol_GetNoticeList sendMsg, MsgCallbackIdolGetNoticeListRes onReturn)
        {
            // Fetching the notice list and claiming a notice reward use different slots.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolGetNoticeListResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //领取通知奖励
        public void SendMsg_Idol_GetNoticeReward(GameMsg_C2S_Idol_GetNoticeReward sendMsg, MsgCallbackIdolGetNoticeRewardRes onReturn)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolGetNoticeRewardResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //偶像赛事信息
        public void SendMsg_Idol_GetCompeteMessage(GameMsg_C2S_Idol_BattleInfo sendMsg, MsgCallbackIdolBattleInfoRes onReturn)
        {
            // Each battle step (info, join, weed-out, champion) writes a different field, so
            // requests for different steps do not replace each other's callbacks.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolBattleInfoResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //报名参加赛事
        public void SendMsg_Idol_SignUpCompete(GameMsg_C2S_Idol_BattleJoin sendMsg, MsgCallbackIdolBattleJoinRes onReturn)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolBattleJoinResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //开始排位赛
        public void SendMsg_Idol_StartCompete(GameMsg_C2S_Idol_BattleWeedOut sendMsg, MsgCallbackIdolBattleWeedOutRes onReturn)
        {

            // The message type is BattleWeedOut, and its reply callback goes into
            // onIdolBattleWeedOutResHandle.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolBattleWeedOutResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
            
        }
        //开始冠军赛
        public void SendMsg_Idol_StartPlayoff(GameMsg_C2S_Idol_BattleChampion sendMsg, MsgCallbackIdolBattleChampionRes onReturn)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolBattleChampionResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        //偶像搜索和获取赛事的对手信息
        public void SendMsg_Idol_SearchBattleGroupMessage(GameMsg_C2S_Idol_SearchBattleGroup sendMsg, MsgCallbackIdolSearchBattleGroupRes onReturn)
        {
            // Group search and opponent lookup share this one slot, so starting one while the
            // other is pending replaces the pending callback.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolSearchBattleGroupResHandle =onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }

        public void SendMsg_Idol_ReceiveNotice(GameMsg_C2S_Idol_ReceiveNotice sendMsg, Action<GameMsg_S2C_Idol_ReceiveNoticeRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolReceiveNoticeHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }

        public void SendMsg_Idol_GetExchangeInfo(GameMsg_C2S_Idol_GetExchangeInfo sendMsg, Action<GameMsg_S2C_Idol_GetExchangeInfoRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolGetExchangeInfoResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        /// <summary>
        /// The compiler picks this overload when given a GameMsg_C2S_Idol_ExchangeRefresh, and it
        /// writes onIdolRefreshExchangeResHandle.
        /// </summary>
        public void SendMsg_Idol_RefreshExchangeInfo(GameMsg_C2S_Idol_ExchangeRefresh sendMsg, Action<GameMsg_S2C_Idol_ExchangeRefreshRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolRefreshExchangeResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        /// <summary>
        /// The same method name is overloaded. Passing a GameMsg_C2S_Idol_ExchangeItem selects this
        /// body, which stores into onIdolExchangeItemResHandle, so item-exchange and refresh
        /// callbacks stay apart.
        /// </summary>
        public void SendMsg_Idol_RefreshExchangeInfo(GameMsg_C2S_Idol_ExchangeItem sendMsg, Action<GameMsg_S2C_Idol_ExchangeItemRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolExchangeItemResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        public void SendMsg_Idol_ChampionInfo(GameMsg_C2S_Idol_ChampionInfo sendMsg, Action<GameMsg_S2C_Idol_ChampionInfoRes> onReturn)
        {
            // Champion info and worship each have their own slot, so asking for the info does not
            // replace a pending worship callback.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolChampionInfoHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        public void SendMsg_Idol_WorshipChampion(GameMsg_C2S_Idol_Worship sendMsg, Action<GameMsg_S2C_Idol_WorshipRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolWorshipResHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        /// <summary>
        /// Nothing is sent here. The method only stores the callback for
        /// GameMsg_S2C_Idol_RoadInfoRes, so calling it alone makes no request.
        /// </summary>
        public void SendMsg_Idol_RoadInfo(Action<GameMsg_S2C_Idol_RoadInfoRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolRoadInfoHandle = onReturn;
        }
        public void SendMsg_Idol_RoadEnter(GameMsg_C2S_Idol_RoadEnter sendMsg, Action<GameMsg_S2C_Idol_RoadEnterRes> onReturn)
        {
            // Entering the road has its own slot, separate from onIdolRoadInfoHandle, so storing a
            // road-info callback does not replace a pending enter callback.
            CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolRoadEnterHandle = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }
        #endregion
    }
}
