using UnityEngine;
using JallaRa.Network.Utility;
using JallaRa.Network;
namespace JallaRa
{
    public partial class CClientCore : CSingletonBase<CClientCore>
    {
        /// <summary>
        /// 舞团战申请
        /// </summary>
        public void SendMsgDanceGroupFightApply(GameMsg_C2S_DanceGroupFight_Apply msg, System.Action<GameMsg_S2C_DanceGroupFight_ApplyRes> onReturn)
        {
            // The callback is stored before the request goes out, so a reply that arrives straight
            // after sending still finds it. It lives on danceCompanyProgresser, not
            // danceGroupMsgProcesser like most of this file, so the four guild-battle requests
            // register with a different object from the other guild requests.
            CSingleton<CGameClient>.Singleton.danceCompanyProgresser.OnDanceGroupFightApplyRes = onReturn;
            // Only one callback is held per reply type. A second apply request sent before the
            // first reply replaces the first callback, so both replies reach the newer one.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 舞团战个人积分领取
        /// </summary>
        public void SendMsgDanceGroupFightPersonalScoreReward(GameMsg_C2S_DanceGroupFight_PersonalScoreReward msg, System.Action<GameMsg_S2C_DanceGroupFight_PersonalScoreRewardRes> onReturn)
        {
            // Same ordering rule: register first, then send. A later reward request overwrites
            // this callback.
            CSingleton<CGameClient>.Singleton.danceCompanyProgresser.OnDanceGroupFightPersonalScoreRewardRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 舞团积分排行榜
        /// </summary>
        public void SendMsgDanceGroupFightGroupRankList(GameMsg_C2S_DanceGroupFight_GroupRankList msg, System.Action<GameMsg_S2C_DanceGroupFight_GroupRankListRes> onReturn)
        {
            // Guild ranking and personal ranking use separate callback slots, so both can be
            // pending at once without one replacing the other.
            CSingleton<CGameClient>.Singleton.danceCompanyProgresser.OnDanceGroupFightGroupRankListRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 个人积分排行榜
        /// </summary>
        public void SendMsgDanceGroupFightRoleRankList(GameMsg_C2S_DanceGroupFight_RoleRankList msg, System.Action<GameMsg_S2C_DanceGroupFight_RoleRankListRes> onReturn)
        {
            // Register before sending so an early reply is not missed. Repeating this request
            // replaces the earlier callback.
            CSingleton<CGameClient>.Singleton.danceCompanyProgresser.OnDanceGroupFightRoleRankListRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 同步舞团信息
        /// </summary>
        /// <summary>
        /// Push handlers are not tied to a request. The server can trigger them at any time, and
        /// each call replaces the previously registered handler.
        /// </summary>
        public void PushDanceGroup_SyncInfoHandle(PushDanceGroup_SyncInfo handle)
        {
            // Plain assignment, so only the latest handler registered for guild sync receives the
            // message. Listeners are not chained.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushDanceGroup_SyncInfo = handle;
        }


        /// <summary>
        /// 同步舞团类设施给客户端
        /// </summary>
        /// <summary>
        /// Facility sync has a single handler slot. A second registration drops the first one.
        /// </summary>
        public void PushMsgDanceGroup_SyncFacilityHandle(PushMsgDanceGroup_SyncFacility handle)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroup_SyncFacility = handle;
        }

        /// <summary>
        /// 获取舞团列表
        /// </summary>
        /// <summary>
        /// Storing the callback before SendMessage matters because the reply may be dispatched
        /// before this method returns. Calling again while a list request is pending redirects that
        /// reply to the newer callback.
        /// </summary>
        public void SendMsgGetDanceGroupList(GameMsg_C2S_DanceGroup_GetList msg, DanceGroup_GetListRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.danceGroup_GetListRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 获取自己申请的舞团列表
        /// </summary>
        /// <summary>
        /// The self-apply list callback is separate from the general list callback, so both queries
        /// can be outstanding together.
        /// </summary>
        public void SendMsgGetSelfApplyList(GameMsg_C2S_DanceGroup_GetSelfApplyList msg, DanceGroup_GetSelfApplyListRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.getSelfApplyListRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 搜索舞团
        /// </summary>
        /// <summary>
        /// Each new search replaces the pending callback. If searches overlap, every result reaches
        /// the latest callback.
        /// </summary>
        public void SendMsgSearchGroup(GameMsg_C2S_DanceGroup_SearchGroup msg, DanceGroup_SearchGroupRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.searchGroupRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 申请加入舞团
        /// </summary>
        /// <summary>
        /// Register first, then send. Applying to several groups in quick succession leaves only
        /// the last callback set.
        /// </summary>
        public void SendMsgDanceGroupApply(GameMsg_C2S_DanceGroup_Apply msg, DanceGroup_ApplyRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.applyRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 取消加入舞团申请
        /// </summary>
        /// <summary>
        /// The cancel reply has its own slot, separate from the apply reply.
        /// </summary>
        public void SendMsgDanceGroup_CancelApply(GameMsg_C2S_DanceGroup_CancelApply msg, DanceGroup_CancelApplyRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.cancelApplyRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }		

        /// <summary>
        /// 快速申请加入舞团
        /// </summary>
        /// <summary>
        /// Quick apply uses its own reply slot, independent of the normal apply request.
        /// </summary>
        public void SendMsgDanceGroupAutoApply(GameMsg_C2S_DanceGroup_AutoApply msg, DanceGroup_AutoApplyRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.autoApplyRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 创建舞团
        /// </summary>
        /// <summary>
        /// The creation reply callback is set before the request is sent.
        /// </summary>
        public void SendMsgDanceGroupCreate(GameMsg_C2S_DanceGroup_Create msg, DanceGroup_CreateResRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.createResRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 修改舞团名称
        /// </summary>
        /// <summary>
        /// Sends with no callback. Any confirmation must come through the handler registered with
        /// PushNotifyChangedPhoto.
        /// </summary>
        public void SendMsgDanceGroupChangedPhoto(GameMsg_C2S_DanceGroup_ChangedPhoto msg)
        {
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// The rename reply goes to the requester. Other members are told through the push handler
        /// registered below.
        /// </summary>
        public void SendMsgDanceGroupRename(GameMsg_C2S_DanceGroup_Rename msg, DanceGroup_RenameRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.renameRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Registers the broadcast rename handler. It replaces any earlier one and is independent
        /// of the reply callback set by SendMsgDanceGroupRename.
        /// </summary>
        public void PushMsgDanceGroupRenameHandle(PushMsgDanceGroupRename handle)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupRename = handle;
        }

        /// <summary>
        /// 修改舞团公告
        /// </summary>
        /// <summary>
        /// The requester's reply and the broadcast to members use separate slots, so the same
        /// client may receive both.
        /// </summary>
        public void SendMsgUpdateAnnouncement(GameMsg_C2S_DanceGroup_UpdateAnnouncement msg, DanceGroup_UpdateAnnouncementRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.updateAnnouncementRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// The announcement broadcast handler is replaced on each call.
        /// </summary>
        public void PushMsgDanceGroupUpdateAnnouncementHandle(PushMsgDanceGroupUpdateAnnouncement handle)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupUpdateAnnouncement = handle;
        }

        /// <summary>
        /// 创建职位
        /// </summary>
        /// <summary>
        /// Adding a title has only a reply callback. No push handler is registered for it here.
        /// </summary>
        public void SendMsgDanceGroupAddTitle(GameMsg_C2S_DanceGroup_AddTitle msg, DanceGroup_AddTitleRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.addTitleRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 修改职位
        /// </summary>
        /// <summary>
        /// The direct reply arrives through this callback, and the broadcast arrives through the
        /// handler set below.
        /// </summary>
        public void SendMsgDanceGroupUpdateTitle(GameMsg_C2S_DanceGroup_UpdateTitle msg, DanceGroup_UpdateTitleRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.updateTitleRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Only the most recently registered title-update push handler is kept.
        /// </summary>
        public void PushMsgDanceGroupUpdateTitleHandle(PushMsgDanceGroupUpdateTitle handle)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupUpdateTitle = handle;
        }

        /// <summary>
        /// 删除职位
        /// </summary>
        /// <summary>
        /// Stored in the processor field named removeTitle, not a ...Res field like the others, so
        /// keep this name when touching the processor.
        /// </summary>
        public void SendMsgDanceGroupRemoveTitle(GameMsg_C2S_DanceGroup_RemoveTitle msg, DanceGroup_RemoveTitleRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.removeTitle = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Replaces any earlier remove-title push handler.
        /// </summary>
        public void PushMsgDanceGroupRemoveTitleHandle(PushMsgDanceGroupRemoveTitle handle)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupRemoveTitle = handle;
        }

        /// <summary>
        /// 舞团的领队改变
        /// </summary>

        /// <summary>
        /// The leader-change reply is delivered to this callback. Other members are notified
        /// through the push handler below.
        /// </summary>
        public void SendMsgDanceGroupChangeLeader(GameMsg_C2S_DanceGroup_ChangeLeader msg, DanceGroup_ChangeLeaderRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.changeLeaderRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// The single push slot for leader changes. A new registration overwrites the old one.
        /// </summary>
        public void PushMsgDanceGroupChangeLeaderHandle(PushMsgDanceGroupChangeLeader handle)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupChangeLeader = handle;
        }

        /// <summary>
        /// 舞团解散
        /// </summary>

        /// <summary>
        /// Register before sending so the dismiss reply is caught.
        /// </summary>
        public void SendMsgDanceGroupDismiss(GameMsg_C2S_DanceGroup_Dismiss msg, DanceGroup_DismissRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.dismissRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// The dismiss broadcast handler is kept apart from the requester's reply callback.
        /// </summary>
        public void PushMsgDanceGroupDismissHandle(PushMsgDanceGroupDismiss handle)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupDismiss = handle;
        }

        /// <summary>
        /// 发送舞团邮件
        /// </summary>
        /// <summary>
        /// Overlapping mail sends share one callback slot. The last one registered gets every
        /// reply.
        /// </summary>
        public void SendMsgDanceGroupSendMail(GameMsg_C2S_DanceGroup_SendMail msg,DanceGroup_SendMailRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.sendMailRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 指派职位
        /// </summary>
        /// <summary>
        /// The assign reply goes to this callback, and the broadcast to other members goes to the
        /// push handler below.
        /// </summary>
        public void SendMsgDanceGroupAssignTitle(GameMsg_C2S_DanceGroup_AssignTitle msg ,DanceGroup_AssignTitleRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.assignTitleRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Replaces the previously registered assign-title push handler.
        /// </summary>
        public void PushMsgDanceGroupAssignTitleHandle(PushMsgDanceGroupAssignTitle handle)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupAssignTitle = handle;
        }

        /// <summary>
        /// 把成员踢出舞团
        /// </summary>
        /// <summary>
        /// Kick has only a reply callback. Any change in membership reaches others through the
        /// member-out push.
        /// </summary>
        public void SendMsgDanceGroupKickMember(GameMsg_C2S_DanceGroup_KickMember msg , DanceGroup_KickMemberRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.kickMemberRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 获取舞团申请玩家列表
        /// </summary>
        /// <summary>
        /// Stored in the processor field getApplyList. Repeating the request replaces the pending
        /// callback.
        /// </summary>
        public void SendMsgDanceGroupGetApplyList(GameMsg_C2S_DanceGroup_GetApplyList msg , DanceGroup_GetApplyListRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.getApplyList = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 审批舞团申请
        /// </summary>
        /// <summary>
        /// The single-reply and batch-reply requests use different callback slots.
        /// </summary>
        public void SendMsgDanceGroupReplyApply(GameMsg_C2S_DanceGroup_ReplyApply msg , DanceGroup_ReplyApplyRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.replyApplyRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 批量回复申请
        /// </summary>
        /// <summary>
        /// Batch replies keep their own slot, so they do not override a pending single reply.
        /// </summary>
        public void SendMsgDanceGroupBatchReplyApply(GameMsg_C2S_DanceGroup_BatchReplyApply msg , DanceGroup_BatchReplyApplyRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.batchReplyApplyRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 推送舞团申请无效
        /// </summary>
        /// <summary>
        /// Despite the method name, this registers the handler for
        /// GameMsg_S2C_DanceGroup_PushApplyInvalid.
        /// </summary>
        public void PushMsgDanceGroupeApplyNotAllowHandle(PushMsgDanceGroupeApplyApplyInvalid handle)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupeApplyApplyInvalid = handle;
        }

        /// <summary>
        /// 推送舞团成员信息变化
        /// </summary>
        /// <summary>
        /// Member info changes have one handler slot, replaced on each registration.
        /// </summary>
        public void PushMsgDanceGroupeUpdateMemberInfoHandle(PushMsgDanceGroupeUpdateMemberInfo handle)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupeUpdateMemberInfo = handle;
        }

        /// <summary>
        /// 推送成员进入舞团
        /// </summary>
        /// <summary>
        /// Member-in and member-out are separate slots, so each must be registered on its own.
        /// </summary>
        public void PushMsgDanceGroupeMemberInHandle(PushMsgDanceGroupeMemberIn handle)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupeMemberIn = handle;
        }

        /// <summary>
        /// 推送成员离开舞团
        /// </summary>
        /// <summary>
        /// Replaces the previous member-out handler.
        /// </summary>
        public void PushMsgDanceGroupemberOutHandle(PushMsgDanceGroupemberOut handle)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupemberOut = handle;
        }

        /// <summary>
        /// 推送成员分数重置
        /// </summary>
        /// <summary>
        /// Despite the method name, this registers the handler for
        /// GameMsg_S2C_DanceGroup_PushResetContribute.
        /// </summary>
        public void PushMsgDanceGroupMemberBuildHandle(PushMsgDanceGroupResetContribute handle)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupResetContribute = handle;
        }


        /// <summary>
        /// 获取舞团加入设置
        /// </summary>
        /// <summary>
        /// Reading the join settings and updating them use separate callback slots.
        /// </summary>
        public void SendMsgGetApplySetting(GameMsg_C2S_DanceGroup_GetApplySetting msg , DanceGroup_GetApplySettingRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.getApplySettingRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 修改舞团加入设置
        /// </summary>
        /// <summary>
        /// Register before sending. A second update before the reply redirects that reply to the
        /// newer callback.
        /// </summary>
        public void SendMsgDanceGroupUpdateApplySetting(GameMsg_C2S_DanceGroup_UpdateApplySetting msg ,DanceGroup_UpdateApplySettingRes res )
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.updateApplySettingRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 获取舞团事件
        /// </summary>
        /// <summary>
        /// Record list requests share one slot, so the latest callback receives every reply.
        /// </summary>
        public void SendMsgDanceGroupGetRecordList(GameMsg_C2S_DanceGroup_GetRecordList msg ,DanceGroup_GetRecordListRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.getRecordListRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 舞团签到
        /// </summary>
        /// <summary>
        /// The sign-in reply callback is set before the request is sent.
        /// </summary>
        public void SengMsgDanceGroupSign(GameMsg_C2S_DanceGroup_Sign msg ,DanceGroupSignRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.signRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 舞团抽签
        /// </summary>
        /// <summary>
        /// The draw-lots reply has a single pending callback.
        /// </summary>
        public void SendMsgDanceGroupDrawLots(GameMsg_C2S_DanceGroup_DrawLots msg , DanceGroupDrawLotsRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.drawLotsRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 修改设施
        /// </summary>
        /// <summary>
        /// This reply goes to the requester. Level changes seen by every member come through
        /// PushMsgDanceGroupUpdateFacilityHandle.
        /// </summary>
        public void SendMsgUpdateFacility(GameMsg_C2S_DanceGroup_UpdateFacility msg , DanceGroupUpdateFacilityRes res)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.updateFacilityRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 推送设施等级发生变化
        /// </summary>
        /// <summary>
        /// The facility level push handler is replaced on each call.
        /// </summary>
        public void PushMsgDanceGroupUpdateFacilityHandle(PushMsgDanceGroupUpdateFacility handle)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pushMsgDanceGroupUpdateFacility = handle;
        }

        /// <summary>
        /// 退出舞团
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="handle"></param>
        public void SendMsgQuitDanceGroup(GameMsg_C2S_DanceGroup_Quit msg, DanceGroupQuitHandle handle)
        {
            // The callback is assigned before sending so that the quit reply cannot arrive first.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.danceGroupQuitHandle = handle;   
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 舞团申请提醒
        /// </summary>
        /// <param name="handle"></param>
        public void PushNotifyApply(System.Action<GameMsg_S2C_DanceGroup_NotifyApply> handle)
        {
            // Only the last registered apply-notice handler is kept.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.notifyApply = handle;
        }

        public void PushNotifyCancelApply(System.Action<GameMsg_S2C_DanceGroup_NotifyCancelApply> handle)
        {
            // The cancel notice has its own slot, separate from the apply notice.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.notifyCancelApply = handle;
        }

		public void PushNotifyChangedPhoto(System.Action<GameMsg_S2C_DanceGroup_NotifyChangedPhoto> handle)
        {
            // Receives the photo change that SendMsgDanceGroupChangedPhoto sends without a
            // callback.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.NotifyChangedPhoto = handle;
        }
        /// <summary>
        /// 扔皂
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="res"></param>
        public void SendMsgDanceGroup_ThrowSoap(GameMsg_C2S_DanceGroup_ThrowSoap msg,System.Action<GameMsg_S2C_DanceGroup_ThrowSoapRes> res)
        {
            // Register first, then send. Overlapping throws share one callback.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.throwSoapRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 捡皂
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="res"></param>
        public void SendMsgDanceGroup_PickUpSoap(GameMsg_C2S_DanceGroup_PickUpSoap msg,System.Action<GameMsg_S2C_DanceGroup_PickUpSoapRes> res)
        {
            // Overlapping pick-up requests share one callback slot.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.pickUpSoapRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 投票
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="res"></param>
        public void DanceGroupVote(GameMsg_C2S_DanceGroup_Vote msg,System.Action<GameMsg_S2C_DanceGroup_VoteRes> res)
        {
            // Stored in the processor field danceGroupGetVoteRes.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.danceGroupGetVoteRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void DanceGroupRequestVote(GameMsg_C2S_DanceGroup_RequestVotes msg , System.Action<GameMsg_S2C_DanceGroup_RequestVotesRes> action)
        {
            // Requesting votes and casting a vote use separate slots, so both can be pending at
            // once.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.danceGroupRequestVotesRes = action;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
    }
}
