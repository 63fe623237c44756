/*
 * Forwards player-feature requests (beautify, wishing well, presents, novice guide, charge,
 * appearance, gifts, pray pool, rankings) and lobby and room operations to the server through the
 * net object of the CGameClient singleton. Most senders store the caller's delegate in a field on
 * one of that singleton's processors (playerProcesser, rankMsgProgresser, roomProcesser,
 * homeProgresser) and call net.SendMessage, with no delegate ever invoked in this class. Reg and
 * Register methods only fill such fields without sending anything, and Remove methods set them to
 * null. Each field holds one delegate, so a newer call replaces the delegate left by an earlier
 * one. Room requests take failure delegates, while most room successes have separate
 * RegisterNotify methods.
 */
using System;
using UnityEngine;

using JallaRa.Network;

using JallaRa.Network.Utility;

namespace JallaRa
{
    public partial class CClientCore : CSingletonBase<CClientCore>
    {
        /// <summary>
        /// 选角美化设置
        /// </summary>
        public void SendMsgBeautifySetting(GameMsg_C2S_BeautifySetting msg, MsgCallbackBeautifySettingRes res)
        {
            // The reply delegate is stored before the send, so it is already in place when the
            // message leaves. A second beautify request replaces the first request's delegate.
            CSingleton<CGameClient>.Singleton.playerProcesser.beautifySettingCallback = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        #region Zone
        /// <summary>
        /// 进入/切换分区
        /// </summary>
        public void SendMsgEnterZone(GameMsg_C2S_EnterZone msg)
        {
            // No reply delegate is stored for a zone change, so the caller gets nothing back
            // through this method.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        #endregion

        #region WishingWell
        /// <summary>
        /// 推送心愿单信息
        /// </summary>
        public void RegPushMsgWishingWellInfo(PushMsgWishingWellInfoHandel handle)
        {
            // SendMsgWishingWellGetInfo takes no callback parameter, so this is the only
            // wishing-well info delegate set anywhere in this class.
            CSingleton<CGameClient>.Singleton.playerProcesser.onPushMsgWishingWellInfo = handle;
        }
        /// <summary>
        /// 请求心愿单信息
        /// </summary>
        public void SendMsgWishingWellGetInfo(GameMsg_C2S_WishingWellInfo msg)
        {
            // Sends only; nothing here stores a delegate, so a caller that needs the info
            // registers through RegPushMsgWishingWellInfo first.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 请求刷新可兑换材料列表
        /// </summary>
        public void SendMsgWishingWellRefreshExchangeItem(GameMsg_C2S_WishingWellRefreshExchangeItem msg, MsgCallbackWishingWellRefreshExchangeResHandel handel)
        {
            // Refresh, exchange and call each have their own slot, so one of each can be
            // outstanding without replacing the others' callbacks. A second refresh before the
            // first reply replaces the first refresh handler.
            CSingleton<CGameClient>.Singleton.playerProcesser.onWishingWellRefreshExchangeResCallback = handel;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 兑换材料
        /// </summary>
        public void SendMsgWishingWellExchangeItem(GameMsg_C2S_WishingWellExchangeItem msg, MsgCallbackWishingWellExchangeItemResHandel handel)
        {
            CSingleton<CGameClient>.Singleton.playerProcesser.onWishingWellExchangeItemResCallback = handel;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 点击进入心愿单界面时调用这个接口并发消息
        /// </summary>
        public void SendMsgWishingWellCall(GameMsg_C2S_WishingWellCall msg, MsgCallbackWishingWellCallResHandel handel)
        {
            CSingleton<CGameClient>.Singleton.playerProcesser.onWishingWellCallResCallback = handel;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 在退出界面时删除心愿单相关的消息
        /// </summary>
        public void RemoveAllWishingWellRegisterMsg()
        {
            // Only the push slot is cleared. The refresh, exchange and call response callbacks
            // keep whatever was last assigned to them.
            CSingleton<CGameClient>.Singleton.playerProcesser.onPushMsgWishingWellInfo = null;
        }
        #endregion

        #region Present
        /// <summary>
        /// 请求赞赏列表
        /// </summary>
        public void SendMsgRequirePresentInfo(PushMsgPresentInfoHandle onReturn)
        {
            // The request carries no caller data, so it is built here rather than passed in.
            GameMSG_C2S_RequirePresentInfo msg = new GameMSG_C2S_RequirePresentInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            // This is the same slot that RegPushMsgPresentInfo fills, so the call replaces a
            // registered push handler, and RemoveMsgPushPresentInfo clears it as well. The send
            // happens before the assignment.
            CSingleton<CGameClient>.Singleton.playerProcesser.onPushPresentInfoCallback = onReturn;
        }
        /// <summary>
        /// 注册赞赏信息推送回调
        /// </summary>
        public void RegPushMsgPresentInfo(PushMsgPresentInfoHandle handle)
        {
            CSingleton<CGameClient>.Singleton.playerProcesser.onPushPresentInfoCallback = handle;
        }
        /// <summary>
        /// 移除赞赏的推送回调
        /// </summary>
        public void RemoveMsgPushPresentInfo()
        {
            // Setting the slot to null removes the delegate given by either RegPushMsgPresentInfo
            // or SendMsgRequirePresentInfo.
            CSingleton<CGameClient>.Singleton.playerProcesser.onPushPresentInfoCallback = null;
        }
        /// <summary>
        /// 发送赞赏请求
        /// </summary>
        public void SendMsgSendPresent(GameMSG_C2S_SendPresent msg, MsgSendPresentResultHandle onReturn)
        {
            // The send-present reply has its own slot, separate from the present-info slot, so
            // sending a present leaves the registered info handler in place.
            CSingleton<CGameClient>.Singleton.playerProcesser.onSendPresentMsgRet = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 注册播放赞赏表情的推送回调
        /// </summary>
        public void RegPushMsgPlayPresentShow(Action<GameMSG_S2C_MSG_S2C_PlayPresentShow> handle)
        {
            // There is no separate remove method for this slot; passing null clears it.
            CSingleton<CGameClient>.Singleton.playerProcesser.OnPlayPresentShow = handle;
        }
        #endregion

        #region 新手引导

        /// <summary>
        /// Reports guide progress as three byte ids and stores no reply delegate. Each id must fit
        /// 0 to 255 because the parameters are bytes.
        /// </summary>
        public void SendMsg_SaveNoviceGuideProgress(byte systemId, byte moduleId, byte stepId)
        {
            GameMsg_C2S_NewPlayerGuide msg = new GameMsg_C2S_NewPlayerGuide(systemId, moduleId, stepId);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void SendMsg_SkipGuide(byte systemId, byte moduleId, byte stepId, Action<GameMsg_S2C_Item_SkipGuideRes> res)
        {
            GameMsg_C2S_SkipGuide msg = new GameMsg_C2S_SkipGuide(systemId, moduleId, stepId);
            // The step-skip reply slot is separate from GetSkipSystemGuideResHandler, so skipping
            // one step and skipping the whole system can be pending together.
            CSingleton<CGameClient>.Singleton.playerProcesser.GetSkipGuideResHandler = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            // Logs the ids after sending, each preceded by a tab. For example, systemId 1,
            // moduleId 2 and stepId 3 log Send: followed by tab 1, tab 2, tab 3.
            UnityEngine.Debug.Log("Send:\t" + systemId + "\t" + moduleId + "\t" + stepId);
        }

        /// <summary>
        /// Unlike SendMsg_SkipGuide, this sends a request with no ids; its reply slot is stored
        /// before the message is built.
        /// </summary>
        public void SendMsg_SkipSystemGuide(Action<GameMsg_S2C_SkipSystemGuideRes> res)
        {
            CSingleton<CGameClient>.Singleton.playerProcesser.GetSkipSystemGuideResHandler = res;
            GameMsg_C2S_SkipSystemGuide msg = new GameMsg_C2S_SkipSystemGuide();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        #endregion

        #region 切换分线

        /// <summary>
        /// 发送切换分线请求
        /// </summary>
        public void SendMsgSwitchLine(int line, Action<GameMsg_S2C_SwitchLineRes> onRet)
        {
            // The target line number goes into the request through its constructor.
            // OnSwitchLineRet is assigned only after the send.
            GameMsg_C2S_SwitchLine msg = new GameMsg_C2S_SwitchLine(line);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.playerProcesser.OnSwitchLineRet = onRet;
        }

        #endregion

        #region 充值

        /// <summary>
        /// OnGetChargeInfoRes is a different slot from OnUpdateChargeRes, so this call leaves a
        /// handler set by RegUpdateChargeRes in place.
        /// </summary>
        public void SendMsgGetChargeInfo(Action<GameMsg_S2C_GetChargeInfoRes> onRet)
        {
            GameMsg_C2S_GetChargeInfo msg = new GameMsg_C2S_GetChargeInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.playerProcesser.OnGetChargeInfoRes = onRet;
        }
        /// <summary>
        /// Registers only and sends nothing; passing null clears the handler.
        /// </summary>
        public void RegUpdateChargeRes(Action<GameMsg_S2C_UpdateCharge> onRet)
        {
            CSingleton<CGameClient>.Singleton.playerProcesser.OnUpdateChargeRes = onRet;
        }
        /// <summary>
        /// rewardType is a byte passed straight into the request, and the reply slot is
        /// GetFirstChargeRewardRes.
        /// </summary>
        public void SendMsgGetFirstChargeReward(byte rewardType, Action<GameMsg_S2C_GetFirstChargeRewardRes> onRet)
        {
            GameMsg_C2S_GetFirstChargeReward msg = new GameMsg_C2S_GetFirstChargeReward(rewardType);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.playerProcesser.GetFirstChargeRewardRes = onRet;
        }
        #endregion
        #region 商城

        /// <summary>
        /// 激活场景悠游体验卡
        /// </summary>
        public void SendMsgActivateFly(GameMsg_C2S_ActivateSceneFly msg, Action<GameMsg_S2C_ActivateSceneFlyRes> res)
        {
            // The callback is stored first and then the caller-built message is sent, the order
            // most requests in this class follow.
            CSingleton<CGameClient>.Singleton.playerProcesser.OnActivateSceneFlyRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        #endregion

        #region 背包
        /// <summary>
        /// 激活MV皮肤
        /// </summary>
        public void SendMsfActivateNote(GameMsg_C2S_ActivateNote msg, MsgCallBackActiveNoteSkinRes res)
        {
            // Stores the note-skin reply delegate, then sends the caller-built activation message.
            CSingleton<CGameClient>.Singleton.playerProcesser.onActiveNoteResCallBack = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 更换头像框
        /// </summary>
        public void SendMsgChangeHeadFrame(uint itemId, Action<GameMsg_S2C_ChangeHeadFrameRes> res)
        {
            // Head frame, mood, theme, background, horse card and name colour each use their own
            // reply slot, so changing several in a row keeps every callback. Repeating the same
            // change before its reply replaces the earlier delegate.
            CSingleton<CGameClient>.Singleton.playerProcesser.OnChangeHeadFrameRes = res;
            GameMsg_C2S_ChangeHeadFrame _msg = new GameMsg_C2S_ChangeHeadFrame(itemId);
            CSingleton<CGameClient>.Singleton.net.SendMessage(_msg);
        }

        /// <summary>
        /// 更换心情
        /// </summary>
        public void SendMsgChangeMood(byte moodID, Action<GameMsg_S2C_ChangeMoodRes> res)
        {
            CSingleton<CGameClient>.Singleton.playerProcesser.OnChangeMoodRes = res;
            // moodID is a byte, so only ids 0 to 255 can be requested.
            GameMsg_C2S_ChangeMood _msg = new GameMsg_C2S_ChangeMood(moodID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(_msg);
        }

        /// <summary>
        /// 更换主题
        /// </summary>
        public void SendMsgChangeTheme(uint themeID, Action<GameMsg_S2C_ChangeThemeRes> res)
        {
            CSingleton<CGameClient>.Singleton.playerProcesser.OnChangeThemeRes = res;
            GameMsg_C2S_ChangeTheme _msg = new GameMsg_C2S_ChangeTheme(themeID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(_msg);
        }

        /// <summary>
        /// 更换背景图
        /// </summary>
        public void SendMsgChangeBackground(byte type, uint backgroundID, Action<GameMsg_S2C_ChangeBackgroundRes> res)
        {
            CSingleton<CGameClient>.Singleton.playerProcesser.OnChangeBackgroundRes = res;
            // type and backgroundID travel together in one request; type is a byte, so only 0 to
            // 255 fit.
            GameMsg_C2S_ChangeBackground _msg = new GameMsg_C2S_ChangeBackground(type, backgroundID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(_msg);
        }

        /// <summary>
        /// 获取人气排名
        /// </summary>
        public void SendMsgGetPopularityRank(Action<GameMSG_S2C_GetPopularityRankRes> res)
        {
            CSingleton<CGameClient>.Singleton.playerProcesser.GetPopularityRankRes = res;
            // The popularity rank request carries no data, so it is built here.
            GameMSG_C2S_GetPopularityRank msg = new GameMSG_C2S_GetPopularityRank();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 美化兑换
        /// </summary>
        public void SendMsgBeautifyExchange(ushort exchangeID, Action<GameMSG_S2C_BeautifyExchangeRes> res)
        {
            CSingleton<CGameClient>.Singleton.playerProcesser.OnBeautifyExchangeRes = res;
            // exchangeID is a ushort, so ids above 65535 cannot be requested.
            GameMSG_C2S_BeautifyExchange msg = new GameMSG_C2S_BeautifyExchange(exchangeID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 更换赛马卡
        /// </summary>
        public void SendMsgSetHorseCardID(uint horseCardID, Action<GameMsg_S2C_SetHorseCardIDRes> res)
        {
            CSingleton<CGameClient>.Singleton.playerProcesser.OnSetHorseCardIDRes = res;
            GameMsg_C2S_SetHorseCardID msg = new GameMsg_C2S_SetHorseCardID(horseCardID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 改变昵称颜色
        /// </summary>
        public void ChangeNameColorChangeState(uint nickNameColorID, Action<GameMsg_S2C_UpdateNameColorRes> res)
        {
            // This method lacks the SendMsg prefix of its neighbours, yet it also stores a
            // callback and sends an UpdateNameColor request built from nickNameColorID.
            CSingleton<CGameClient>.Singleton.playerProcesser.OnChangeNameColorChangeState = res;
            GameMsg_C2S_UpdateNameColor msg = new GameMsg_C2S_UpdateNameColor(nickNameColorID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        #endregion

        #region 礼包系统

        /// <summary>
        /// Registers the countdown-gift sync handler without sending anything.
        /// </summary>
        public void RegPushMsgSyncCountDownGiftInfo(Action<GameMsg_S2C_SyncCountDownGiftInfo> onReturn)
        {
            CSingleton<CGameClient>.Singleton.playerProcesser.OnSendMsg_SyncCountDownGiftInfo = onReturn;
        }

        public void SendMsgGetCountDownGiftInfo(GameMsg_C2S_GetCountDownGiftInfo msg, Action<GameMsg_S2C_GetCountDownGiftInfoRes> onReturn)
        {
            // The info reply slot and the reward reply slot are separate from each other and from
            // the sync slot above.
            CSingleton<CGameClient>.Singleton.playerProcesser.OnSendMsg_GetCountDownGiftInfoRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void SendMsgGetCountDownGiftReward(GameMsg_C2S_GetCountDownGiftReward msg, Action<GameMsg_S2C_GetCountDownGiftRewardRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.playerProcesser.OnSendMsg_GetCountDownGiftRewardRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        #endregion
        #region 首页

        public void SendMsgClaimBindAccountReward(GameMsg_C2S_ClaimBindAccountReward msg, Action<GameMsg_S2C_ClaimBindAccountRewardRes> onReturn)
        {
            // Stores the bind-account reward reply, then sends the caller-built claim.
            CSingleton<CGameClient>.Singleton.playerProcesser.OnSendMsg_ClaimBindAccountRewardRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void SendMsgReportPackType()
        {

        }

        public void SendMsgReportPackType(GameMSG_C2S_ReportPackType msg)
        {
            // Reports the pack type with no reply delegate.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        #endregion

        #region 周年庆每日奖励

        /// <summary>
        /// The daily reward sync uses OnSyncDailyRewardInfo, separate from the claim reply slot set
        /// by SendMsgGetDailyReward.
        /// </summary>
        public void RegSyncDailyRewardInfo(Action<GameMsg_S2C_SyncDailyRewardInfo> onReturn)
        {
            CSingleton<CGameClient>.Singleton.playerProcesser.OnSyncDailyRewardInfo = onReturn;
        }
        public void SendMsgGetDailyReward(GameMsg_C2S_GetDailyReward msg, Action<GameMsg_S2C_GetDailyRewardRes> onReturn)
        {
            // The request goes out before OnGetDailyRewardRes is assigned.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.playerProcesser.OnGetDailyRewardRes = onReturn;
        }
        #endregion

        #region CD冲刺

        public void SendMsgDanceGroupFightUpgradeSkill(GameMsg_C2S_DanceGroupFight_UpgradeSkill msg, Action<GameMsg_S2C_DanceGroupFight_UpgradeSkillRes> onReturn)
        {
            // The dance group fight skill upgrade stores its reply in playerProcesser, like the
            // other player requests in this class.
            CSingleton<CGameClient>.Singleton.playerProcesser.OnDanceGroupFightUpgradeSkillRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        #endregion
        #region 兑换蓝钻
        public void SendMsg_SaphireExchangeGift(GameMsg_C2S_SaphireExchangeGift msg, Action<GameMsg_S2C_SaphireExchangeGiftRes> onReturn)
        {
            // Stores the exchange reply delegate, then sends the caller-built gift exchange
            // message.
            CSingleton<CGameClient>.Singleton.playerProcesser.OnSendMsg_SaphireExchangeGiftRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        #endregion

        #region 池塘许愿
        public void RegPushMsgPrayInfo(Action<GameMsg_S2C_Pray_PrayPoolInfoRes> handle)
        {
            // The info and free-draw slots are filled only by these two registration methods.
            CSingleton<CGameClient>.Singleton.playerProcesser.OnPrayInfoRes = handle;
        }
        public void RegPushMsgPrayFree(Action<GameMsg_S2C_Pray_SyncFreeDraw> handle)
        {
            CSingleton<CGameClient>.Singleton.playerProcesser.OnPrayFree = handle;
        }
        public void SendMsgPrayPoolGetInfo(GameMsg_C2S_Pray_PrayPoolInfo msg)
        {
            // SendMsgPrayPoolGetInfo stores no callback, so the only pray-pool info delegate in
            // this class is the one given to RegPushMsgPrayInfo.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendMsgPrayDraw(GameMsg_C2S_Pray_Draw msg, Action<GameMsg_S2C_Pray_DrawRes> onReturn)
        {
            // Draw, point reward and flower reset each keep their own slot, so issuing one does
            // not replace another's callback.
            CSingleton<CGameClient>.Singleton.playerProcesser.OnPrayDrawRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendMsgPrayGetPointReward(GameMsg_C2S_Pray_GetPointReward msg, Action<GameMsg_S2C_Pray_GetPointRewardRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.playerProcesser.OnPrayPointRewardRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendMsgPrayResetFlower(GameMsg_C2S_Pray_ResetFlowerReward msg, Action<GameMsg_S2C_Pray_ResetFlowerRewardRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.playerProcesser.OnPrayResetFlowerRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void RemoveAllPrayMsg()
        {
            // The clearing is delegated to playerProcesser.RemoveAllHandle; which slots it resets
            // is decided there, not here.
            CSingleton<CGameClient>.Singleton.playerProcesser.RemoveAllHandle();
        }
        #endregion

        #region 排行榜
        public void SendMsgGetRankHallData(GameMsg_C2S_GetRankHall msg, MsgCallbackGetRankHallHandle handle)
        {
            // Ranking requests store their delegates on rankMsgProgresser rather than
            // playerProcesser.
            CSingleton<CGameClient>.Singleton.rankMsgProgresser.getRankHallHandle = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void SendMsgGetRankDatas(GameMsg_C2S_GetRankDatas msg, MsgCallbackGetRankDatasHandle handle)
        {
            CSingleton<CGameClient>.Singleton.rankMsgProgresser.getRankDatasHandle = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        #endregion

        #region 大厅房间
        /// <summary>
        /// 请求进入大厅
        /// </summary>
        public void SendMsgEnterLobby(GameMsg_C2S_EnterLobby msg)
        {
            // Entering and leaving the lobby send caller-built messages with no delegate.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 请求退出大厅
        /// </summary>
        public void SendMsgExitLobby(GameMsg_C2S_ExitLobby msg)
        {
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 获取房间列表
        /// </summary>
        public void SendMsgGetRoomList(GameMsg_C2S_GetRoomList msg, MsgCallbackGetRoomListRes handle)
        {
            // The room list reply slot lives on roomProcesser, which holds every room slot used
            // below except the quick-enter home slot.
            CSingleton<CGameClient>.Singleton.roomProcesser.getRoomListResCallback = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        #region 房间操作
        /// <summary>
        /// 请求创建房间
        /// </summary>
        public void SendMsgCreateRoom(GameMsg_C2S_CreateRoom msg, MsgCallbackCreateRoomSuc suc, MsgCallbackCreateRoomFailed failed)
        {
            // Success and failure have separate slots. createRoomSucCallback is shared with enter,
            // quick enter, switch and RegisterCreateRoomSuc, so the last of these calls decides
            // which success delegate is held.
            CSingleton<CGameClient>.Singleton.roomProcesser.createRoomSucCallback = suc;
            CSingleton<CGameClient>.Singleton.roomProcesser.createRoomFailedCallback = failed;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
       
        /// <summary>
        /// 请求进入房间
        /// </summary>
        public void SendMsgEnterRoom(GameMsg_C2S_EnterRoom msg, MsgCallbackCreateRoomSuc suc, MsgCallbackEnterRoomFailed failed)
        {
            CSingleton<CGameClient>.Singleton.roomProcesser.createRoomSucCallback = suc;
            // Failure uses enterRoomFailedCallback, distinct from the create failure slot, even
            // though success reuses the create success slot.
            CSingleton<CGameClient>.Singleton.roomProcesser.enterRoomFailedCallback = failed;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void RegisterCreateRoomSuc(MsgCallbackCreateRoomSuc handle)
        {
            // Sets the shared success slot without sending, which also replaces a delegate left by
            // an earlier create, enter, quick enter or switch call.
            CSingleton<CGameClient>.Singleton.roomProcesser.createRoomSucCallback = handle;
        }

        /// <summary>
        /// 注册玩家进入通知
        /// </summary>
        public void RegisterNotifyEnterPlayerHandle(NotifyEnterPlayer handle)
        {
            // Registers the handler for players entering the room; nothing is sent.
            CSingleton<CGameClient>.Singleton.roomProcesser.enterPlayerHandle = handle;
        }

        /// <summary>
        /// 请求快速进入房间
        /// </summary>
        public void SendMsgQuickEnterRoom(GameMsg_C2S_QuickEnterRoom msg, MsgCallbackCreateRoomSuc suc, MsgCallbackQuickEnterRoomFail fail, Action<GameMsg_S2C_QuickEnterHomeDanceRoomRes> handle)
        {
            CSingleton<CGameClient>.Singleton.roomProcesser.createRoomSucCallback = suc;
            CSingleton<CGameClient>.Singleton.roomProcesser.quickEnterRoomFailCallback = fail;
            // Besides the two room slots, quick enter stores a delegate on homeProgresser for the
            // home dance room result, so one request fills three slots across two processors.
            CSingleton<CGameClient>.Singleton.homeProgresser.quickEnhterHomeDanceRoom = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 请求切换房间
        /// </summary>
        public void SendMsgSwitchRoom(GameMsg_C2S_SwitchRoom msg, MsgCallbackCreateRoomSuc suc, MsgCallbackSwitchRoomFail fail)
        {
            // Switching reuses the shared success slot but keeps its own failure slot,
            // switchRoomFailCallback.
            CSingleton<CGameClient>.Singleton.roomProcesser.createRoomSucCallback = suc;
            CSingleton<CGameClient>.Singleton.roomProcesser.switchRoomFailCallback = fail;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 请求退出房间
        /// </summary>
        public void SendMsgQuitRoom(GameMsg_C2S_QuitRoom msg, MsgCallbackQuitRoomFailed failed)
        {
            // This method takes no success delegate; the quit-success slot is filled only by
            // RegisterNotifyQuitRoomSucHandle.
            CSingleton<CGameClient>.Singleton.roomProcesser.quitRoomFailedCallback = failed;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 请求退出房间成功
        /// </summary>
        public void RegisterNotifyQuitRoomSucHandle(NotifyQuitRoomSuc handle)
        {
            CSingleton<CGameClient>.Singleton.roomProcesser.quitRoomSucHandle = handle;
        }

        /// <summary>
        /// 踢掉玩家
        /// </summary>
        public void SendMsgKickPlayer(GameMsg_C2S_KickPlayer msg, MsgCallbackKickPlayerFail fail)
        {
            // Kicking takes only a failure delegate; the player-quit slot is set only through
            // RegisterNotifyPushQuitPlayer.
            CSingleton<CGameClient>.Singleton.roomProcesser.kickPlayerFail = fail;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 推送玩家退出房间
        /// </summary>
        public void RegisterNotifyPushQuitPlayer(NotifyQuitPlayer handle)
        {
            CSingleton<CGameClient>.Singleton.roomProcesser.quitPlayerHandle = handle;
        }

        /// <summary>
        /// 请求更改房间信息
        /// </summary>
        public void SendMsgChangeRoomInfo(GameMsg_C2S_ChangeRoomInfo msg, MsgCallbackChangeRoomInfoFail fail)
        {
            // The request carries a failure delegate, and the matching success slot is filled
            // separately by RegisterNotifyChangeRoomInfoSuc.
            CSingleton<CGameClient>.Singleton.roomProcesser.changeRoomInfoFail = fail;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void RegisterNotifyChangeRoomInfoSuc(NotifyChangeRoomInfoSuc handle)
        {
            CSingleton<CGameClient>.Singleton.roomProcesser.changeRoomInfoSucHandle = handle;
        }

        /// <summary>
        /// 请求变更房主
        /// </summary>
        public void SendMsgChangeRoomHost(GameMsg_C2S_ChangeRoomHost msg, MsgCallbackChangeRoomHostFail fail)
        {
            // The host-change success slot is filled separately by
            // RegisterNotifyChangeRoomHostSuc.
            CSingleton<CGameClient>.Singleton.roomProcesser.changeRoomHostFail = fail;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void RegisterNotifyChangeRoomHostSuc(NotifyChangeRoomHostSuc handle)
        {
            CSingleton<CGameClient>.Singleton.roomProcesser.changeRoomHostSucHandle = handle;
        }

        /// <summary>
        /// 请求变更房间槽位状态
        /// </summary>
        public void SendMsgChangeRoomPosState(GameMsg_C2S_ChangeRoomPosState msg, MsgCallbackChangeRoomPosStateFail fail)
        {
            // The seat-state success slot is filled separately by RegisterNotifyRoomPosStateSuc.
            CSingleton<CGameClient>.Singleton.roomProcesser.changeRoomPosStateFail = fail;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void RegisterNotifyRoomPosStateSuc(NotifyChangeRoomPosStateSuc handle)
        {
            CSingleton<CGameClient>.Singleton.roomProcesser.changeRoomPosStateSucHandle = handle;
        }

        /// <summary>
        /// 请求变更舞种
        /// </summary>
        public void SendMsgChangeDanceInfo(GameMsg_C2S_ChangeDanceInfo msg, MsgCallbackChangeDanceInfoFail fail)
        {
            // The dance-info success slot is filled separately by RegisterNotifyDanceInfoSuc.
            CSingleton<CGameClient>.Singleton.roomProcesser.changeDanceInfoFail = fail;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void RegisterNotifyDanceInfoSuc(NotifyChangeDanceInfoSuc handle)
        {
            CSingleton<CGameClient>.Singleton.roomProcesser.changeDanceInfoSucHandle = handle;
        }

        public void RegisterNotifyChangeTeamTypeSuc(NotifyChangeTeamTypeSuc handle)
        {
            // Team type has only this success registration; no method in this class sends a team
            // type request or sets a failure slot for it.
            CSingleton<CGameClient>.Singleton.roomProcesser.changeTeamTypeSucHandle = handle;
        }

        /// <summary>
        /// 请求变更玩家角色形式
        /// </summary>
        public void SendMsgChangeRoomRoleType(GameMsg_C2S_ChangeRoomRoleType msg, MsgCallbackChnageRoomRoleTypeFail fail)
        {
            // The role-type success slot is filled separately by
            // RegisterNotifyChangeRoomRoleTypeSuc.
            CSingleton<CGameClient>.Singleton.roomProcesser.changeRoomRoleTypeFail = fail;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void RegisterNotifyChangeRoomRoleTypeSuc(NotifyChangeRoomRoleTypeSuc handle)
        {
            CSingleton<CGameClient>.Singleton.roomProcesser.changeRoomRoleTypeSucHandle = handle;
        }

        /// <summary>
        /// 请求变更玩家队伍颜色
        /// </summary>
        public void SendMsgChangeRoomTeamColor(GameMsg_C2S_ChangeRoomTeamColor msg, MsgCallbackChnageRoomTeamColorFail fail)
        {
            // The team-colour success slot is filled separately by
            // RegisterNotifyChangeRoomTeamColorSuc.
            CSingleton<CGameClient>.Singleton.roomProcesser.changeRoomTeamColorFail = fail;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void RegisterNotifyChangeRoomTeamColorSuc(NotifyChangeRoomTeamColorSuc handle)
        {
            CSingleton<CGameClient>.Singleton.roomProcesser.changeRoomTeamColorSucHandle = handle;
        }

        /// <summary>
        /// 客户端请求变更个人准备状态
        /// </summary>
        public void SendMsgChangeRoomRoleState(GameMsg_C2S_ChangeRoomRoleState msg, MsgCallbackChangeRoomRoleStateFail fail)
        {
            // The request is sent before changeRoomRoleStateFail is assigned, and this class has
            // no success registration for role state.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.roomProcesser.changeRoomRoleStateFail = fail;
        }
        #endregion
        #endregion
    }
}
