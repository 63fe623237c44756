/*
 * Links client game features to server messages. Each Send method stores the caller's reply
 * callback in a single-slot field on one of CGameClient.Singleton's message processors, then sends
 * the request. Each Reg/Register method only stores a handler for messages the server pushes
 * without a request. The processors hold all of this state, not this class, so a later call for
 * the same message type replaces the earlier callback instead of queueing it. The Remove methods
 * undo registrations by setting groups of those fields to null.
 */
using JallaRa.Network.Utility;

namespace JallaRa
{
    // CClientCore 客户端核心
    public partial class CClientCore : CSingletonBase<CClientCore>
    {

        /// <summary>
        /// 师傅请求拉取徒弟信息
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="onReturn"></param>
        public void SendMsgMasterGetPromotePlayerInfo(GameMsg_C2S_Master_GetPromotePlayerInfo msg, System.Action<GameMsg_S2C_Master_GetPromotePlayerInfoRes> onReturn)
        {
            // The callback is stored before the request goes out, so a reply that arrives at once
            // already finds its handler. The slot holds one delegate, so if this method is called
            // again before the first reply, any reply arriving after that second call goes to the
            // second onReturn.
            CGameClient.Singleton.masterProgresser.OnMasterGetPromotePlayerInfoRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 增加徒弟上限
        /// </summary>
        public void SendMsgMasterAddMemeberLimit(GameMsg_C2S_Master_AddMemeberLimit msg, System.Action<GameMsg_S2C_Master_AddMemeberLimitRes> onReturn)
        {
            // This uses the same store-then-send order as above. If onReturn is null, the request
            // is still sent, but nothing is stored to receive its reply.
            CGameClient.Singleton.masterProgresser.OnMasterAddMemeberLimitRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 邀请列表
        /// </summary>
        public void SendMsgMasterInviteList(GameMsg_C2S_Master_InviteList msg, System.Action<GameMsg_S2C_Master_InviteListRes> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterInviteListRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 改名异步推送
        /// </summary>
        public void RegMsgMasterNotifyChangeName(System.Action<GameMsg_S2C_Master_NotifyChangeName> onReturn)
        {
            // This only registers a handler; nothing is sent. The handler stays until another call
            // here replaces it, and passing null empties the slot.
            CGameClient.Singleton.masterProgresser.OnMasterNotifyChangeName = onReturn;
        }

        /// <summary>
        /// 徒弟失效异步推送
        /// </summary>
        /// <param name="onReturn"></param>
        public void RegMsgMasterNotifyApprentInvalid(System.Action<GameMsg_S2C_Master_NotifyApprentInvalid> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterNotifyApprentInvalid = onReturn;
        }

        /// <summary>
        /// 赠送徒弟经验
        /// </summary>
        public void SendMsgMasterSendMemberExp(GameMsg_C2S_Master_SendMemberExp msg, System.Action<GameMsg_S2C_Master_SendMemberExpRes> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterSendMemberExpRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 师门改名 / 师门认证添加
        /// </summary>
        public void SendMsgMasterChangeInfo(GameMsg_C2S_Master_ChangeInfo msg, System.Action<GameMsg_S2C_Master_ChangeInfoRes> onReturn)
        {
            // Renaming and certification share one request type. The reply callback goes to
            // OnMasterChangeNameRes whichever change was asked for, so a pending rename and a
            // pending certification share one slot.
            CGameClient.Singleton.masterProgresser.OnMasterChangeNameRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 师傅被邀请
        /// </summary>
        public void RegMsgMasterNotifyBeInvited(System.Action<GameMsg_S2C_Master_NotifyBeInvited> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterNotifyBeInvited = onReturn;
        }

        /// <summary>
        /// 赠送礼物
        /// </summary>
        public void SendMsgMasterSendGift(GameMsg_C2S_Master_SendGift msg, System.Action<GameMsg_S2C_Master_SendGiftRes> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterSendGiftRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);

        }

        /// <summary>
        /// 通知师门消费经验
        /// </summary>
        public void RegMsgMasterNotifyMasterConsume(System.Action<GameMsg_S2C_Master_NotifyMasterConsume> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterNotifyMasterConsume = onReturn;
        }

        /// <summary>
        /// 更新师门消费经验
        /// </summary>
        public void RegMsgMasterUpdateMasterConsume(System.Action<GameMsg_S2C_Master_UpdateMasterConsume> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterUpdateMasterConsume = onReturn;
        }

        /// <summary>
        /// This stores the promote-result callback, then sends the request. The same single-slot
        /// overwrite rule applies as for the other master requests.
        /// </summary>
        public void SendMsgMasterPromote(GameMsg_C2S_Master_Promote msg, System.Action<GameMsg_S2C_Master_PromoteRes> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterPromoteRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 获取师门晋升奖励
        /// </summary>
        public void SendMsgMasterGetMasterPromoteReward(GameMsg_C2S_Master_GetMasterPromoteReward msg, System.Action<GameMsg_S2C_Master_GetMasterPromoteRewardRes> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterGetMasterPromoteRewardRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 师门知识商城刷新
        /// </summary>
        public void SendMsgMasterGetMasterMailInfo(GameMsg_C2S_Master_GetMasterMailInfo msg, System.Action<GameMsg_S2C_Master_GetMasterMailInfoRes> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterGetMasterMailInfoRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 师门知识商城购买
        /// </summary>
        public void SendMsgMasterGetMasterMailReward(GameMsg_C2S_Master_GetMasterMailReward msg, System.Action<GameMsg_S2C_Master_GetMasterMailRewardRes> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterGetMasterMailRewardRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 同步徒弟信息
        /// </summary>
        public void RegMsgMasterSyncMemberInfo(System.Action<GameMsg_S2C_Master_SyncMemberInfo> onReturn)
        {
            // Apprentice data pushes go to whichever delegate was set here last. There is no list
            // of subscribers, so if two screens register in turn, only the later one receives
            // updates.
            CGameClient.Singleton.masterProgresser.OnMasterSyncMemberInfo = onReturn;
        }

        /// <summary>
        /// 解散师门
        /// </summary>
        public void SendMsgMasterDismiss(GameMsg_C2S_Master_Dismiss msg, System.Action<GameMsg_S2C_Master_DismissRes> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterDismissRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 设置城市
        /// </summary>
        public void SendMsgMasterSetCityInfo(GameMsg_C2S_Master_SetCityInfo msg, System.Action<GameMsg_S2C_Master_SetCityInfoRes> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterSetCityInfoRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 推送礼物失效通知
        /// </summary>
        public void RegMsgMasterNotifyGiftInvalid(System.Action<GameMsg_S2C_Master_NotifyGiftInvalid> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterNotifyGiftInvalid = onReturn;
        }

        /// <summary>
        /// 推送徒弟晋升
        /// </summary>
        public void RegMsgMasterNotifyMemberPromote(System.Action<GameMsg_S2C_Master_NotifyMemberPromote> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterNotifyMemberPromote = onReturn;
        }

        /// <summary>
        /// 师门成员退出推送
        /// </summary>
        public void RegMsgMasterNotifyMemberOut(System.Action<GameMsg_S2C_Master_NotifyMemberOut> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterNotifyMemberOut = onReturn;
        }

        /// <summary>
        /// 收到礼物通知
        /// </summary>
        public void RegMsgMasterNotifyReceiveGift(System.Action<GameMsg_S2C_Master_NotifyReceiveGift> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterNotifyReceiveGift = onReturn;
        }

        /// <summary>
        /// 师门申请被撤销推送
        /// </summary>
        public void RegMsgMasterNotifyCancelApply(System.Action<GameMsg_S2C_Master_NotifyCancelApply> onReturn)
        {
            CGameClient.Singleton.masterProgresser.OnMasterNotifyCancelApply = onReturn;
        }

        /// <summary>
        /// 退出界面移除所有师门的回调
        /// </summary>
        public void RemoveAllMaterMsg()
        {
            // Clearing is left entirely to masterProgresser.RemoveAllHandle, so that method, not
            // this class, decides which master slots are reset.
            CGameClient.Singleton.masterProgresser.RemoveAllHandle();
        }

        #region 猫步本活动协议（序列化防串包）

        /// <summary>
        /// 某天四个种族的排行榜消息
        /// </summary>
        /// <param name="onReturn"></param>
        public void SendMsgCatWalkRank(GameMsg_C2S_CatWalk_Rank msg, System.Action<GameMsg_S2C_CatWalk_RankRes> onReturn)
        {
            // Unlike the master calls, cat-walk callbacks live on activityMsgProcesser. None of
            // the Remove methods in this class reset them, so they persist until the next call
            // replaces them.
            CGameClient.Singleton.activityMsgProcesser.OnCatWalkRankRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 猫步本战斗结算完成
        /// </summary>
        /// <param name="onReturn"></param>
        public void SendMsgCatWalkResult(GameMsg_C2S_CatWalk_Result msg, System.Action<GameMsg_S2C_CatWalk_ResultRes> onReturn)
        {
            // The result callback is set before the request is sent, in the same order as the rank
            // request, and each call replaces it.
            CGameClient.Singleton.activityMsgProcesser.OnCatWalkResultRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        #endregion
        #region 房间的异步推送
        /// <summary>
        /// Room sync handlers use named delegate types instead of System.Action, but they are
        /// stored the same way: one field per push on syncMsgProgresser, overwritten on each call.
        /// </summary>
        public void RegisterUpdateRoomRoleName(NotifyUpdateRoomRoleName handle)
        {
            CGameClient.Singleton.syncMsgProgresser.updateRoomRoleName = handle;
        }

        public void RegisterUpdateRoomRoleLevel(NotifyUpdateRoomRoleLevel handle)
        {
            CGameClient.Singleton.syncMsgProgresser.updateRoomRoleLevel = handle;
        }

        /// <summary>
        /// Despite the name, this only registers a handler for item refresh pushes about other
        /// players; no request is sent. RemoveAllRoomSyncPushRegisterMsg clears it again.
        /// </summary>
        public void RefreshItemForOtherPlayer(PushMsgRefreshItemForOther handle)
        {
            CGameClient.Singleton.syncMsgProgresser.refreshItemForOther = handle;
        }

        /// <summary>
        /// RemoveAllRoomSyncPushRegisterMsg does not set roleVIPInfoChangedNew to null. This
        /// handler survives that reset and is only replaced by another call here.
        /// </summary>
        public void RegisterRoleVipInfoChangedNewHandle(PushMsgRoleVIPInfoChangedNew handle)
        {
            CGameClient.Singleton.syncMsgProgresser.roleVIPInfoChangedNew = handle;
        }

        /// <summary>
        /// 同步精灵信息
        /// </summary>
        public void RegisterNotifySpriteInfo(NotifySpriteInfo handle)
        {
            // spriteInfo is cleared by the room reset below, not by
            // RemoveAllSpriteSyncRegisterMsg.
            CGameClient.Singleton.syncMsgProgresser.spriteInfo = handle;
        }

        public void RegisterUpdateDanceGroupName(UpdateDanceGroupName handle)
        {
            // UpdateDanceGroupName is not among the fields RemoveAllRoomSyncPushRegisterMsg
            // clears, so this handler outlives that reset.
            CGameClient.Singleton.syncMsgProgresser.UpdateDanceGroupName = handle;
        }

        public void RegisterNotifySpriteUsingStarSkill(NotifySpriteUsingStarSkill handle)
        {
            CGameClient.Singleton.syncMsgProgresser.spriteUsingStarSkill = handle;
        }

        /// <summary>
        /// This resets ten syncMsgProgresser fields at once: item refresh, star skill, sprite info,
        /// equipped title, room role name and level, and the four god-bless slots. It leaves the
        /// other handlers in this region as they are, including VIP, dance group, ring, baby, soap,
        /// firework, taiko, name effect, sprite destroy, gather and cloth magnificence.
        /// </summary>
        public void RemoveAllRoomSyncPushRegisterMsg()
        {
            CGameClient.Singleton.syncMsgProgresser.refreshItemForOther = null;
            CGameClient.Singleton.syncMsgProgresser.spriteUsingStarSkill = null;
            CGameClient.Singleton.syncMsgProgresser.spriteInfo = null;
            // equipedTitle is registered by SyncEquipedTitle further down, but it is cleared
            // together with the room handlers.
            CGameClient.Singleton.syncMsgProgresser.equipedTitle = null;
            CGameClient.Singleton.syncMsgProgresser.updateRoomRoleName = null;
            CGameClient.Singleton.syncMsgProgresser.updateRoomRoleLevel = null;

            // This empties all four god-bless slots, which are set by GodBlessSyncInfo,
            // GodBlessSyncState, GodBlessSyncJoin and GodBlessSyncCancel.
            CGameClient.Singleton.syncMsgProgresser.godBlessSyncInfo = null;
            CGameClient.Singleton.syncMsgProgresser.godBlessSyncClose = null;
            CGameClient.Singleton.syncMsgProgresser.godBlessSyncJoin = null;
            CGameClient.Singleton.syncMsgProgresser.godBlessSyncCancel = null;
        }
        // 精灵同步推送
        public void RegisterNotifySpriteRefreshPoint(NotifySpriteRefreshPoint handle)
        {
            // The sprite refresh-point handlers have their own reset,
            // RemoveAllSpriteSyncRegisterMsg, separate from the room reset.
            CGameClient.Singleton.syncMsgProgresser.spriteRefreshPoint = handle;
        }

        public void RegisterNotifySpriteRefreshPointState(NotifySpriteRefreshPointState handle)
        {
            CGameClient.Singleton.syncMsgProgresser.spriteRefreshPointState = handle;
        }

        /// <summary>
        /// This clears only the two refresh-point slots. Clearing spriteInfo and
        /// spriteUsingStarSkill needs RemoveAllRoomSyncPushRegisterMsg instead.
        /// </summary>
        public void RemoveAllSpriteSyncRegisterMsg()
        {
            CGameClient.Singleton.syncMsgProgresser.spriteRefreshPoint = null;
            CGameClient.Singleton.syncMsgProgresser.spriteRefreshPointState = null;
        }

        // 玩家同步推送
        public void SyncEquipedTitle(System.Action<GameMsg_S2C_NotifyEquipedTitle> onReturn)
        {
            // Despite its name, this sends nothing. It only stores the handler for equipped-title
            // pushes in equipedTitle.
            CGameClient.Singleton.syncMsgProgresser.equipedTitle = onReturn;
        }

        // 庇佑
        public void GodBlessSyncInfo(System.Action<GameMsg_S2C_GodBless_SyncInfo> action)
        {
            CGameClient.Singleton.syncMsgProgresser.godBlessSyncInfo = action;
        }

        /// <summary>
        /// 状态异步
        /// </summary>
        public void GodBlessSyncState(System.Action<GameMsg_S2C_GodBless_SyncClosed> action)
        {
            // The state-sync handler is stored in the godBlessSyncClose slot, typed to the
            // closed-sync message.
            CGameClient.Singleton.syncMsgProgresser.godBlessSyncClose = action;
        }

        /// <summary>
        /// 队友加入
        /// </summary>
        public void GodBlessSyncJoin(System.Action<GameMsg_S2C_GodBless_SyncJoin> action)
        {
            CGameClient.Singleton.syncMsgProgresser.godBlessSyncJoin = action;
        }

        /// <summary>
        /// 队友取消
        /// </summary>
        /// <param name="action"></param>
        public void GodBlessSyncCancel(System.Action<GameMsg_S2C_GodBless_SyncCancel> action)
        {
            CGameClient.Singleton.syncMsgProgresser.godBlessSyncCancel = action;
        }


	/// <summary>
        /// 装备戒指异步
        /// </summary>
        public void RegistUpdateEquipedRing(System.Action<GameMsg_S2C_UpdateEquipedRing> onReturn)
        {
            // The ring handlers live on the same syncMsgProgresser, but no Remove method in this
            // class clears them; only another registration replaces them.
            CGameClient.Singleton.syncMsgProgresser.OnUpdateEquipedRing = onReturn;
        }

        /// <summary>
        /// 装备戒指特效异步
        /// </summary>
        public void RegistUpdateEquipedRingEffect(System.Action<GameMsg_S2C_UpdateEquipedRingEffect> onReturn)
        {
            CGameClient.Singleton.syncMsgProgresser.OnUpdateEquipedRingEffect = onReturn;
        }

        //携带萌宝异步
        public void RegNotifyUpdateCarriedBaby(System.Action<GameMsg_S2C_UpdateCarriedBaby> res)
        {
            // Like the ring handlers, the carried-baby slot is only ever replaced by code in this
            // class, never set to null.
            CGameClient.Singleton.syncMsgProgresser.updateCarriedBaby = res;

        }

        //通知吹泡泡结果
        public void RegNotifyThrowSoap(System.Action<GameMsg_S2C_NotifyThrowSoap> res)
        {
            CGameClient.Singleton.syncMsgProgresser.notifyThrowSoap = res;

        }
        /// <summary>
        /// 同步烟花信息
        /// </summary>
        /// <param name="res"></param>
        public void RegSyncFireworkRefreshPoint(System.Action<GameMsg_S2C_SyncFireworkRefreshPoint> res)
        {
            // Firework refresh and firework lighting use separate slots, so registering one does
            // not affect the other.
            CGameClient.Singleton.syncMsgProgresser.syncFireworkRefreshPoint = res;

        }
        /// <summary>
        /// 同步点燃烟花
        /// </summary>
        /// <param name="res"></param>
        public void RegNotifyLightFirework(System.Action<GameMsg_S2C_NotifyLightFirework> res)
        {
            CGameClient.Singleton.syncMsgProgresser.notifyLightFirework = res;


        }

        //注册觉醒通知
        public void RegNotifyAwaken(System.Action<GameMsg_S2C_NotifyAwakenStart> res)
        {
            // The awaken handler goes to roomProcesser instead of syncMsgProgresser, so the room
            // sync reset leaves it in place.
            CGameClient.Singleton.roomProcesser.awakenNotify = res;
        }

        //注册太鼓活动

        public void RegNotifyTaikoInfo(System.Action<GameMsg_S2C_SyncTaikoInfo> res)
        {
            // Taiko info pushes go to the single syncTaikoInfo slot, and a second registration
            // replaces the first.
            CGameClient.Singleton.syncMsgProgresser.syncTaikoInfo = res;
        }
		        //注册名字变化
        public void RegNotifyNameEffectChange(System.Action<GameMsg_S2C_UpdateNameColor> res) 
        {
            CGameClient.Singleton.syncMsgProgresser.notifyNameEffectChange = res;
        }

        //注册精灵销毁通知
        public void RegNotifySpriteDestroy(System.Action<GameMsg_S2C_SyncSpriteDestroy> res)
        {
            // The sprite destroy handler is stored in notifyDestroySpirit, and neither sprite
            // reset method touches it.
            CGameClient.Singleton.syncMsgProgresser.notifyDestroySpirit = res;
        }

        //精灵活动-采集异步弹窗
        public void RegNotifySpiritCityRefreshGather(System.Action<GameMsg_S2C_SyncRefreshGather> res)
        {
            // Gather refresh and gather point state are two separate pushes with separate slots,
            // even though their comments read the same.
            CGameClient.Singleton.syncMsgProgresser.notifySpiritCityRefreshGather = res;
        }

        //精灵活动-采集异步弹窗
        public void RegNotifySpiritCityRefreshGatherPointState(System.Action<GameMsg_S2C_SyncRefreshGatherPointState> res)
        {
            CGameClient.Singleton.syncMsgProgresser.notifySpiritCityRefreshGatherPointState = res;
        }

        /// <summary>
        /// 同步装扮历史最佳
        /// </summary>
        /// <param name="res"></param>
        public void RegUpdateMaxClothMagnificence(System.Action<GameMsg_S2C_UpdateMaxClothMagnificence> res)
        {
            // Max, current and total cloth magnificence each get their own slot. All three must be
            // registered to follow every kind of update.
            CGameClient.Singleton.syncMsgProgresser.updateMaxClothMagnificence = res;
        }

        /// <summary>
        /// 同步装扮当前最佳
        /// </summary>
        /// <param name="res"></param>
        public void RegUpdateCurClothMagnificence(System.Action<GameMsg_S2C_UpdateCurClothMagnificence> res)
        {
            CGameClient.Singleton.syncMsgProgresser.updateCurClothMagnificence = res;
        }

        /// <summary>
        /// 同步装扮总天使
        /// </summary>
        /// <param name="res"></param>
        public void RegUpdateTotalClothMagnificence(System.Action<GameMsg_S2C_UpdateTotalClothMagnificence> res)
        {
            CGameClient.Singleton.syncMsgProgresser.updateTotalClothMagnificence = res;
        }
        #endregion

        #region 游艇派对
        // 游艇派对异步推送
        /// <summary>
        /// 进行我的派对信息
        /// </summary>
        public void SendGetPartyInfo()
        {
            // This sends a newly built request with no fields set and stores no callback. Any
            // answer reaches only handlers already held by the processors.
            CGameClient.Singleton.net.SendMessage(new GameMsg_C2S_Party_Info());
        }

        /// <summary>
        /// 异步推送我的派对信息
        /// </summary>
        public void RegNotifyUpdateMyParty(MsgCallBackGetMyPartyInfoRes handler)
        {
            // This only registers the handler, which goes into getMyPartyInfoCallBack. None of the
            // Remove methods in this class reset partyProcesser fields.
            CGameClient.Singleton.partyProcesser.getMyPartyInfoCallBack = handler;
        }

        /// <summary>
        /// 获取游艇派对列表
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="handler"></param>
        public void SendGetPartyRoomList(GameMsg_C2S_Party_List msg, MsgCallBackGetPartyRoomListRes handler)
        {
            // Party requests use the same store-then-send order on partyProcesser, and each
            // handler type has its own slot.
            CGameClient.Singleton.partyProcesser.getPartyRoomListResCallback = handler;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 创建游艇
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="handler"></param>
        public void SendCreateParty(GameMsg_C2S_Party_Create msg, MsgCallBackCeratePartyRes handler)
        {
            CGameClient.Singleton.partyProcesser.getCreatePartyResCallBack = handler;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 加入游艇派对
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="handler"></param>
        public void SendJoinParty(GameMsg_C2S_Party_Join msg, MsgCallBackJoinPartyRes handler, MsgCallbackCreateRoomSuc suchandle)
        {
            // Joining touches two processors. The join-result handler goes to partyProcesser, and
            // suchandle goes to roomProcesser.createRoomSucCallback, replacing any room-creation
            // callback set earlier elsewhere. Both are set before the send, so either reply can be
            // handled.
            CGameClient.Singleton.partyProcesser.getJoinPartyResCallBack = handler;
            CGameClient.Singleton.roomProcesser.createRoomSucCallback = suchandle;
            CGameClient.Singleton.net.SendMessage(msg);

        }

        /// <summary>
        /// 搜索派对信息
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="handler"></param>
        public void SendSearchParty(GameMsg_C2S_Party_Search msg, MsgCallBackSearchPartyRes handler)
        {
            CGameClient.Singleton.partyProcesser.getSearchPartyResCallBack = handler;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 快速进入游艇
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="handler"></param>
        public void SendQuickEnterParty(GameMsg_C2S_Party_QuickEnter msg, MsgCallBackPartyQuickEnterRes handler)
        {
            CGameClient.Singleton.partyProcesser.getQuickEnterPartyResCallBack = handler;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 推送邀请信息（有人邀请我）
        /// </summary>
        public void RegNotifyInviteRole(MsgCallBackNotifyInviteRole handler)
        {
            // This stores the handler for invitations from other players; no request is made.
            CGameClient.Singleton.partyProcesser.regNotifyInviteRole = handler;
        }

        /// <summary>
        /// 派对重新配置
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="handler"></param>
        public void SendReSetParty(GameMsg_C2S_Party_Set msg, MsgCallBackReSetPartyRes handler)
        {
            CGameClient.Singleton.partyProcesser.getReSetPartyCallBack = handler;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 购买派对
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="handler"></param>
        public void SendBuyYacht(GameMsg_C2S_Party_Buy msg, MsgCallBackBuyYachtRes handler)
        {
            CGameClient.Singleton.partyProcesser.getBuyYachtCallBack = handler;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 搜索好友派对邀请信息
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="handler"></param>
        public void SendSearchMyInvite(GameMsg_C2S_Party_InviteList msg, MsgCallBackSearchMyInviteRes handler)
        {
            CGameClient.Singleton.partyProcesser.getSearchMyInviteCallBack = handler;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 邀请好友
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="handler"></param>
        public void SendPartyInviteRole(GameMsg_C2S_Party_InviteRole msg, System.Action<GameMsg_S2C_Party_InviteRoleRes> handler)
        {
            // The last two party requests take System.Action instead of named callback types,
            // stored in partyInviteRoleRes and partyAddRewardRes respectively.
            CGameClient.Singleton.partyProcesser.partyInviteRoleRes = handler;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 派对歌曲赏金累加
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="handler"></param>
        public void SendPartyAddReward(GameMsg_C2S_Party_Storage msg, System.Action<GameMsg_S2C_Party_StorageRes> handler)
        {
            CGameClient.Singleton.partyProcesser.partyAddRewardRes = handler;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        #endregion

        #region 角色部分
        //角色协议
        //角色创建
        /// <summary>
        /// 发起角色创建请求
        /// </summary>
        public void SendMsgPlayerReqCreateRole(GameMsg_C2S_CreateRole msg, MsgCallbackPlayerCreateRoleFail fail)
        {
            // This request stores only a failure callback. createRoleSucceedCallback is a separate
            // slot, filled through RegPushMsgPlayerCreateRoleSucceed.
            CGameClient.Singleton.playerProcesser.createRoleFailCallback = fail;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 请求角色创建
        /// </summary>
        public void RegPushMsgPlayerCreateRoleRequest(PushMsgPlayerCreateRoleRequest handle)
        {
            // This is registered separately from the create request, and
            // RemoveAllPlayerRegisterMsg sets it to null.
            CGameClient.Singleton.playerProcesser.pushCreateRoleRequest = handle;
        }

        public void RegPushMsgPlayerCreateRoleSucceed(MsgCallbackPlayerCreateRoleSucceed handle)
        {
            CGameClient.Singleton.playerProcesser.createRoleSucceedCallback = handle;
        }


        //角色改名
        public void SendMsgChangeRoleName(GameMsg_C2S_ChangeRoleName msg, MsgCallbackChangeRoleNameRes res)
        {
            // The rename reply callback is stored in onPushMsgRefreshNickNameHandle, which
            // RemoveAllPlayerRegisterMsg clears. Calling that reset while a rename is pending
            // drops the rename's callback.
            CGameClient.Singleton.playerProcesser.onPushMsgRefreshNickNameHandle = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 角色的详细信息 派对用
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="handle"></param>
        public void GetOtherRoleInfo(GameMsg_C2S_GetPlayerInfo msg, MsgCallbackGetRoleInfo handle)
        {
            // The lookup callback is stored in onGetRoleInfoCallback, so a second lookup before
            // the first reply replaces it.
            CGameClient.Singleton.playerProcesser.onGetRoleInfoCallback = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        //商品系统-仪表盘
        public void RegPushMsgPurchaseShopInfo(PushMsgPurchaseShopInfo handle)
        {
            CGameClient.Singleton.playerProcesser.onPushMsgPurchaseShopInfo = handle;
        }

        //商品系统-购买
        public void SendMsgPurchaseShopItem(GameMsg_C2S_PurchaseShopItem msg, MsgCallbackPurchaseShopItem handle)
        {
            // Purchase replies go to onPurchaseShopItem. The player reset leaves this slot
            // untouched, unlike the shop-info push slot onPushMsgPurchaseShopInfo.
            CGameClient.Singleton.playerProcesser.onPurchaseShopItem = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        //角色基础业务-属性变更推送
        public void RegPushMsgRefreshAttrChange(PushMsgRefreshAttrChange handle)
        {
            CGameClient.Singleton.playerProcesser.onPushMsgRefreshAttrChange = handle;
        }

        //角色基础业务-更新角色权限
        public void RegPushMsgUpdatePermission(PushMsgUpdatePermission handle)
        {
            CGameClient.Singleton.playerProcesser.onPushMsgUpdatePermission = handle;
        }

        //角色基础业务-返回角色美导相关信息;
        public void RegPushMsgSyncBeautifyInfo(PushMsgSyncBeautifyInfoHandle handle)
        {
            // The beautify sync handler and the unlock handler below are not among the fields
            // RemoveAllPlayerRegisterMsg clears.
            CGameClient.Singleton.playerProcesser.onSyncBeautifyInfoHandle = handle;
        }

        public void RegPushMsgUnlockBeautify(PushMsgUnlockBeautifyHandle handle)
        {
            CGameClient.Singleton.playerProcesser.onUnlockBeautifyHandle = handle;
        }
        #endregion

        #region 角色局部修改
        /// <summary>
        /// This sets six playerProcesser slots to null: create-role request push, create success,
        /// nickname refresh, shop info push, attribute change and permission update. It leaves the
        /// failure, role info, purchase, beautify, signature, city, birthday and beautify-buy
        /// callbacks in place.
        /// </summary>
        public void RemoveAllPlayerRegisterMsg()
        {
            //清除角色部分异步请求;
            CGameClient.Singleton.playerProcesser.pushCreateRoleRequest = null;
            CGameClient.Singleton.playerProcesser.createRoleSucceedCallback = null;
            CGameClient.Singleton.playerProcesser.onPushMsgRefreshNickNameHandle = null;
            CGameClient.Singleton.playerProcesser.onPushMsgPurchaseShopInfo = null;
            CGameClient.Singleton.playerProcesser.onPushMsgRefreshAttrChange = null;
            CGameClient.Singleton.playerProcesser.onPushMsgUpdatePermission = null;
        }
        #endregion

        /// <summary>
        /// 角色改签
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="res"></param>
        public void SendMsgChangeSignature(GameMsg_C2S_ChangeSignature msg, MsgCallbackChangeSignatureRes res)
        {
            // The signature, city, birthday and beautify-buy requests each store their reply
            // callback in its own playerProcesser slot before sending. RemoveAllPlayerRegisterMsg
            // clears none of them.
            CGameClient.Singleton.playerProcesser.changeSignatureResCallback = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 角色改城市
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="res"></param>
        public void SendMsgChangeCity(GameMsg_C2S_ChangeRoleCity msg, MsgCallbackChangeCityRes res)
        {
            CGameClient.Singleton.playerProcesser.changeCityCallback = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 角色改生日
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="res"></param>
        public void SendMsgChangeBirthday(GameMsg_C2S_ChangeBirthday msg, MsgCallbackChangBirthdayRes res)
        {
            CGameClient.Singleton.playerProcesser.changeBirthdayCallback = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 角色美导技能解锁
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="res"></param>
        public void SendMsgBeautifyBuy(GameMsg_C2S_BeautifyBuy msg, MsgCallbackBeautifyBuyRes res)
        {
            // Unlocking a beautify skill by purchase uses beautifyBuyCallback, which is a
            // different slot from the onUnlockBeautifyHandle push slot registered above.
            CGameClient.Singleton.playerProcesser.beautifyBuyCallback = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
    }
}
