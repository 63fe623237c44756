/*
 * Wraps the client's messaging for several game features as thin methods on the CClientCore
 * singleton, one method per message type. A Send method first stores the caller's callback in a
 * named field on a per-feature processor held by the CGameClient singleton. It then hands the
 * outgoing message to CGameClient's net object. A Reg method only stores a callback, for messages
 * the server pushes without a request from this file. The processor fields are the only shared
 * state, and each holds one handler, so the latest call that assigns a field decides which
 * callback it keeps. In the dream island, aquarium and one friend section, callers pass a
 * ready-built message; in the family and piano sections they pass plain values the method builds
 * the message from.
 */
using System;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public partial class CClientCore : CSingletonBase<CClientCore>
    {
        #region 梦之岛
        /// <summary>
        /// 连线开始
        /// </summary>
        public void RegMsgDreamIslandLandLinkOpen(Action<GameMsg_S2C_DreamIsland_LinkOpenRes> onReturn)
        {
            // Registration only: the callback goes into the progresser field and no message is
            // sent. The field is assigned with =, not +=, so a later registration replaces this
            // one instead of being added beside it.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandLinkOpenRes = onReturn;
        }

        /// <summary>
        /// 发送跳过提示点击
        /// </summary>
        public void SendMsgDreamIsLandLinkTip(GameMsg_C2S_DreamIsland_LinkTip msg, Action<GameMsg_S2C_DreamIsland_LinkTipRes> onReturn)
        {
            // The callback is stored before the message goes out, so it is in place however soon
            // the reply is processed. With the two lines swapped, a reply handled during or right
            // after SendMessage could meet the previously stored handler.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandLinkTipRes = onReturn;
            // msg is passed on as the caller built it; this wrapper neither fills in nor checks
            // any of its fields.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 连线完成
        /// </summary>
        public void SendMsgDreamIsLandLinkFinish(GameMsg_C2S_DreamIsland_LinkFinish msg, Action<GameMsg_S2C_DreamIsland_LinkFinishRes> onReturn)
        {
            // OnDreamIslandLinkFinishRes is also assigned by OnDreamIslandLandLinkFinsh, so
            // whichever of the two methods ran last owns the LinkFinishRes callback. Calling this
            // one after registering the firework-switch handler replaces that handler.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandLinkFinishRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 断开
        /// </summary>
        public void SendMsgDreamIsLandLinkExit(GameMsg_C2S_DreamIsland_LinkExit msg)
        {
            // Sends the exit request without storing any callback. In this file the LinkExitRes
            // handler is set only by RegMsgDreamIslandLinkExitRes, which must be called on its own
            // for a caller to receive that reply type.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 断开回包
        /// </summary>
        public void RegMsgDreamIslandLinkExitRes(Action<GameMsg_S2C_DreamIsland_LinkExitRes> onReturn)
        {
            // Pairs with SendMsgDreamIsLandLinkExit, which stores nothing; this is the only place
            // here that sets OnDreamIslandLinkExitRes.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandLinkExitRes = onReturn;
        }
        

        /// <summary>
        /// 切换至庆典结束，放烟花
        /// </summary>
        public void OnDreamIslandLandLinkFinsh(Action<GameMsg_S2C_DreamIsland_LinkFinishRes> onReturn)
        {
            // Writes the same OnDreamIslandLinkFinishRes field as SendMsgDreamIsLandLinkFinish but
            // sends nothing. The two callbacks cannot be held together; the field keeps the one
            // from the later call.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandLinkFinishRes = onReturn;
        }

        /// <summary>
        /// 发送切换磕头状态请求,只传1代表跪下，和0代表起来
        /// </summary>
        public void SendMsgDreamIslandSwitchKowtowState(GameMsg_C2S_DreamIsland_SwitchKowtowState msg, Action<GameMsg_S2C_DreamIsland_SwitchKowtowStateRes> onReturn)
        {
            // The state value inside msg is sent as the caller set it; this method does not
            // restrict it to the two values named above.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandSwitchKowtowStateRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 收到切换磕头状态通知
        /// </summary>
        public void RegMsgDreamIslandNotifySwitchKowtowState(Action<GameMsg_S2C_DreamIsland_NotifySwitchKowtowState> onReturn)
        {
            // Kept in a field separate from OnDreamIslandSwitchKowtowStateRes, so the notify about
            // a state change and the reply to one's own switch request reach different callbacks.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandNotifySwitchKowtowState = onReturn;
        }

        /// <summary>
        /// 收到有人跪拜你了通知
        /// </summary>
        public void RegMsgDreamIslandNotifyNotifyBegReward(Action<GameMsg_S2C_DreamIsland_NotifyBegReward> onReturn)
        {
            // Holds the NotifyBegReward push handler; the reply to one's own BegReward request is
            // stored elsewhere, in OnDreamIslandBegRewardRes by SendMsgDreamIslandBegReward.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandNotifyBegRewardRes = onReturn;
        }
        
        /// <summary>
        /// 跪拜全体玩家通知
        /// </summary>
        public void RegMsgDreamIslandNotifyNotifyBegToAll(Action<GameMsg_S2C_DreamIsland_NotifyBegToAll> onReturn)
        {
            // Registration only; like the other Reg methods, a second call replaces the stored
            // handler.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandNotifyBegToAllRes = onReturn;
        }
        
        /// <summary>
        ///  请求跪拜朋友了
        /// </summary>
        public void SendMsgDreamIslandBegReward(GameMSG_C2S_DreamIsland_BegReward msg,Action<GameMsg_S2C_DreamIsland_BegRewardRes> onReturn)
        {
            // The request type is spelled GameMSG_C2S_DreamIsland_BegReward and is passed on as
            // given; its reply callback is set before the send, as elsewhere.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandBegRewardRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);

        }

        /// <summary>
        /// 收到播放音乐通知
        /// </summary>
        public void RegMsgDreamIslandNotifyPerformMusic(Action<GameMsg_S2C_DreamIsland_NotifyPerformMusic> onReturn)
        {
            // Stores the perform-music notify handler; no request for it is sent from this file.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandNotifyPerformMusic = onReturn;
        }

        
        /// <summary>
        /// 请求切换互动角度
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="onReturn"></param>
        public void SendMsgDreamIslandChangeInteractionAngle(GameMsg_C2S_DreamIsland_ChangeInteractionAngle msg, Action<GameMsg_S2C_DreamIsland_ChangeInteractionAngleRes> onReturn)
        {
            // The reply to this angle change is held apart from
            // OnDreamIslandNotifyInteractionAngleChange, which
            // RegMsgDreamIslandNotifyInteractionAngleChange sets for the notify form of the same
            // event.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandChangeInteractionAngleRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        
        /// <summary>
        /// 通知已经更换了角度
        /// </summary>
        /// <param name="onReturn"></param>
        public void RegMsgDreamIslandNotifyInteractionAngleChange(Action<GameMsg_S2C_DreamIsland_NotifyInteractionAngleChange> onReturn)
        {
            // Registration only for the angle-change notify; nothing is sent.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandNotifyInteractionAngleChange = onReturn;
        }


        /// <summary>
        /// 收到有人放烟花带动通知
        /// </summary>
        public void RegMsgDreamIslandNotifyFireWorkTeam(Action<GameMsg_S2C_DreamIsland_NotifyFireWorkTeam> onReturn)
        {
            // Stores the team-firework notify handler without sending anything.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandNotifyFireWorkTeam = onReturn;
        }

        /// <summary>
        /// 放烟花退出
        /// </summary>
        public void SendMsgDreamIslandFireWorkExit(GameMsg_C2S_DreamIsland_FireWorkExit msg)
        {
            // Sends the firework exit message with no callback stored, so no reply handler is tied
            // to this call in this file.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 放烟花开始
        /// </summary>
        public void SendMsgDreamIslandFireWorkStart(GameMsg_C2S_DreamIsland_FireWorkStart msg)
        {
            // Sends the start request without a callback. The handler for FireWorkStartRes is the
            // one stored by RegMsgDreamIslandFireWorkStart, so that has to be registered for a
            // caller to see the result.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 收到烟火开始广播
        /// </summary>
        public void RegMsgDreamIslandFireWorkStart(Action<GameMSG_S2C_DreamIsland_FireWorkStartRes> onReturn)
        {
            // The field is named OnDreamIslandStartRes, and it is the one holding the
            // GameMSG_S2C_DreamIsland_FireWorkStartRes callback.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandStartRes = onReturn;
        }
        
        /// <summary>
        /// 梦之岛-请求排位点赞排行
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="onReturn"></param>
        public void SendMsgDreamIslandRank(GameMsg_C2S_DreamIsland_Rank msg,Action<GameMsg_S2C_DreamIsland_RankRes> onReturn)
        {
            // The rank request carries whatever query values the caller put in msg; the RankRes
            // callback is set first, then the message is sent.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandRankRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 请求放烟花预匹配
        /// </summary>
        public void SendMsgDreamIsLandPreRank(GameMsg_C2S_DreamIsland_PreRank msg, Action<GameMsg_S2C_DreamIsland_PreRankRes> onReturn)
        {
            // PreRank, UnlockChat and FireWork_Match each have their own field, so registering a
            // match callback leaves a pending pre-rank or unlock-chat callback in place.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandPreRankRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 请求解锁预匹配聊天
        /// </summary>
        public void SendMsgDreamIslandUnlockChat(GameMsg_C2S_DreamIsland_UnlockChat msg,
            Action<GameMsg_S2C_DreamIsland_UnlockChatRes> onReturn)
        {
            // Same order as the other requests: callback stored, then the unlock-chat message
            // sent.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandUnlockChatRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 放烟花开始点击匹配
        /// </summary>
        public void SendMsgDreamIsLandFireworkMatch(GameMsg_C2S_DreamIsland_FireWork_Match msg,Action<GameMsg_S2C_DreamIsland_FireWork_MatchRes> onReturn)
        {
            // The match reply goes to OnDreamIslandFireworkMatchRes, a field no other method in
            // this file writes.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandFireworkMatchRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        
        /// <summary>
        /// 喝酒请求
        /// </summary>
        public void SendMsgDreamIslandDrink(GameMsg_C2S_DreamIsland_Drink msg, Action<GameMsg_S2C_DreamIsland_DrinkRes> onReturn)
        {
            // The drink reply and the drink notify (RegMsgDreamIslandNotifyDrink) use separate
            // fields, so the sender's own result and the notify can go to different callbacks.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandDrinkRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 喝酒广播
        /// </summary>
        public void RegMsgDreamIslandNotifyDrink(Action<GameMsg_S2C_DreamIsland_NotifyDrink> onReturn)
        {
            // Registration only for the drink notify.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandNotifyDrink = onReturn;
        }

        /// <summary>
        /// 请求竞猜下注信息
        /// </summary>
        public void SendMsgDreamIslandGetGuessBetInfo(GameMsg_C2S_DreamIsland_GetGuessBetInfo msg,
            Action<GameMsg_S2C_DreamIsland_GetGuessBetInfoRes> onReturn)
        {
            // The three guessing requests store into OnDreamIsLandGetGuessBetInfoRes,
            // OnDreamIsLandGetGuessGambleRes and OnDreamIsLandGetGuessGambleRecordRes. Each
            // request type has its own field, so a callback for one of them is not replaced by
            // sending another.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIsLandGetGuessBetInfoRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 玩家点击下注
        /// </summary>
        public void SendMsgDreamIslandGuessGamble(GameMsg_C2S_DreamIsland_GuessGamble msg,
            Action<GameMsg_S2C_DreamIsland_GuessGambleRes> onReturn)
        {
            // The bet sent here is whatever msg holds; this method does no check of amount or
            // choice before sending.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIsLandGetGuessGambleRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 请求下注记录
        /// </summary>
        public void SendMsgDreamIslandGetGuessRecord(GameMsg_C2S_DreamIsland_GetGuessRecord msg,
            Action<GameMsg_S2C_DreamIsland_GetGuessRecordRes> onReturn)
        {
            // The record reply is stored in OnDreamIsLandGetGuessGambleRecordRes, separate from
            // the gamble reply field above.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIsLandGetGuessGambleRecordRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 竞猜下注结果
        /// </summary>
        /// <param name="onReturn"></param>
        public void RegMsgDreamIslandSyncGuessResults(Action<GameMsg_S2C_DreamIsland_SyncGuessResult> onReturn)
        {
            // Push registration: SyncGuessResult has no matching request method in this file.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIsLandSyncGuessResults = onReturn;
        }


        /// <summary>
        /// 请求竞猜下注排行
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="onReturn"></param>
        public void SendMsgDreamIslandGetGuessBetRank(GameMsg_C2S_DreamIsland_GuessBetRank msg,Action<GameMsg_S2C_DreamIsland_GuessBetRankRes> onReturn)
        {
            // Stores the GuessBetRankRes callback in OnDreamIsLandSyncGuessBetRankRes, then sends
            // the rank request.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIsLandSyncGuessBetRankRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        
        /// <summary>
        /// 请求给对方点赞的广播返回
        /// </summary>
        public void SendMsgDreamIslandClapToFriend(GameMsg_C2S_DreamIsland_ClapToFriend msg,Action<GameMsg_S2C_DreamIsland_ClapToFriendRes> onReturn)
        {
            // ClapToFriendRes, ChangeClapChoiceRes and the NotifyClap push go to three separate
            // fields: OnDreamIsLandClapToFriendRes, OnDreamIsLandClapChoiceRes and
            // OnDreamIsLandNotifyClap.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIsLandClapToFriendRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 请求选择点赞更换匹配对象
        /// </summary>
        public void SendMsgDreamIslandChangeClapChoice(GameMsg_C2S_DreamIsland_ChangeClapChoice msg,Action<GameMsg_S2C_DreamIsland_ChangeClapChoiceRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIsLandClapChoiceRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 选择点赞更换匹配对象广播
        /// </summary>
        public void RegMsgDreamIslandNotifyClap(Action<GameMsg_S2C_DreamIsland_NotifyClap> onReturn)
        {
            // Registration only; nothing is sent for the clap notify.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIsLandNotifyClap = onReturn;

        }

        /// <summary>
        /// 请求获取可领取的砸蛋信息
        /// </summary>
        public void SendMsgDreamIslandGetGiftInfo(GameMsg_C2S_DreamIsland_GetGiftInfo msg,Action<GameMsg_S2C_DreamIsland_GetGiftInfoRes> onReturn) 
        {
            // GetGiftInfoRes, PickGiftRes and the NotifyGiftInfo push each land in their own
            // field, so the three callbacks can be set independently.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandGetGiftInfoRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 请求砸蛋
        /// </summary>
        public void SendMsgDreamIslandPickGift(GameMsg_C2S_DreamIsland_PickGift msg,Action<GameMsg_S2C_DreamIsland_PickGiftRes> onReturn) 
        {
            // The callback for the pick result is stored before the request is sent.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandPickGiftRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);

        }

        /// <summary>
        /// 收到砸蛋信息通知
        /// </summary>
        public void RegMsgDreamIslandNotifyGiftInfo(Action<GameMsg_S2C_DreamIsland_NotifyGiftInfo> onReturn)
        { 
            // Registration only for gift-info pushes.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandNotifyGiftInfo = onReturn;

        }
        
        /// <summary>
        /// 收到修改庆典进度消息
        /// </summary>
        public void RegMsgDreamIslandNotifyAddExp(Action<GameMsg_S2C_DreamIsland_NotifyAddExp> onReturn)
        { 
            // Stores the exp-added push handler; like every Reg method here, it sends nothing.
            CSingleton<CGameClient>.Singleton.dreamIsLandProgresser.OnDreamIslandNotifyAddExp = onReturn;
        }
        #endregion



        #region 家族系统
        /// <summary>
        /// 请求家族信息
        /// </summary>
        /// <param name="roleID"></param>
        /// <param name="handle"></param>
        public void SendMsgGetFamilyInfo(uint roleID, Action<GameMsg_S2C_GetFamilyInfoRes> handle)
        {
            // Unlike the dream island methods, the family methods build the request themselves
            // from plain arguments, so callers do not construct the C2S message types. The handler
            // is stored on familyProcesser before the message is created and sent.
            CSingleton<CGameClient>.Singleton.familyProcesser.onGetFamilyInfoRes = handle;
            // roleID is the only payload and goes to the constructor as given.
            var msg = new GameMsg_C2S_GetFamilyInfo(roleID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 修改家族成员备注
        /// </summary>
        /// <param name="roleID"></param>
        /// <param name="strRemark"></param>
        /// <param name="handle"></param>
        public void SendMsgUpdateFamilyMemberRemark(uint roleID, string strRemark, Action<GameMsg_S2C_UpdateFamilyMemberRemarkRes> handle)
        {
            // roleID and strRemark are handed to the message constructor unchanged; any limit on
            // the remark is not checked in this method.
            CSingleton<CGameClient>.Singleton.familyProcesser.onUpdateFamilyMemberRemarkRes = handle;
            var msg = new GameMsg_C2S_UpdateFamilyMemberRemark(roleID, strRemark);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 修改家族成员职位
        /// </summary>
        /// <param name="roleID"></param>
        /// <param name="pos"></param>
        /// <param name="handle"></param>
        public void SendMsgUpdateFamilyMemberPosition(uint roleID, byte pos, Action<GameMsg_S2C_UpdateFamilyMemberPositionRes> handle)
        {
            // pos is a byte, so only values 0 to 255 can be requested; which of them are valid
            // positions is not checked here.
            CSingleton<CGameClient>.Singleton.familyProcesser.onUpdateFamilyMemberPositionRes = handle;
            var msg = new GameMsg_C2S_UpdateFamilyMemberPosition(roleID, pos);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 发送家族成员亲密赠礼
        /// </summary>
        /// <param name="roleID"></param>
        /// <param name="itemID"></param>
        /// <param name="itemCount"></param>
        /// <param name="handle"></param>
        public void SendMsgSendFamilyMemberKinshipGift(uint roleID, uint itemID, byte itemCount, Action<GameMsg_S2C_SendFamilyMemberKinshipGiftRes> handle)
        {
            // itemCount is a byte, so one gift request can carry at most 255; roleID and itemID
            // are uint and passed on unchanged.
            CSingleton<CGameClient>.Singleton.familyProcesser.onSendFamilyMemberrKinshipGiftRes = handle;
            var msg = new GameMsg_C2S_SendFamilyMemberKinshipGift(roleID, itemID, itemCount);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 发送家族成员兑换礼包
        /// </summary>
        /// <param name="roleID"></param>
        /// <param name="exchangeID"></param>
        /// <param name="buyType"></param>
        /// <param name="handle"></param>
        public void SendMsgSendFamilyMemberExchangeGift(uint roleID, uint exchangeID, bool buyType, Action<GameMsg_S2C_SendFamilyMemberExchangeGiftRes> handle)
        {
            // exchangeID and buyType go into the request exactly as received; the callback field
            // name is spelled onSendFamilyMemberrExchangeGiftRes.
            CSingleton<CGameClient>.Singleton.familyProcesser.onSendFamilyMemberrExchangeGiftRes = handle;
            var msg = new GameMsg_C2S_SendFamilyMemberExchangeGift(roleID, exchangeID, buyType);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 发送家族申请请求
        /// </summary>
        /// <param name="roleID"></param>
        /// <param name="handle"></param>
        public void SendMsgFamilyApplication(uint roleID, Action<GameMsg_S2C_FamilyApplicationRes> handle)
        {
            // The application request is built from roleID alone.
            CSingleton<CGameClient>.Singleton.familyProcesser.onFamilyApplicationRes = handle;
            var msg = new GameMsg_C2S_FamilyApplication(roleID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 收到有申请通知
        /// </summary>
        /// <param name="handle"></param>
        public void RegNotifyRecvFamilyApplication(Action<GameMsg_S2C_RecvFamilyApplication> handle)
        {
            // Push registration for incoming applications; the reply to handling one goes to
            // onProcessFamilyApplicationRes instead.
            CSingleton<CGameClient>.Singleton.familyProcesser.notifyRecvFamilyApplication = handle;
        }

        /// <summary>
        /// 处理家族申请
        /// </summary>
        /// <param name="roleID"></param>
        /// <param name="handle"></param>
        public void SendMsgProcessFamilyApplication(uint roleID, Action<GameMsg_S2C_ProcessFamilyApplicationRes> handle)
        {
            // The request is built from roleID alone; this method takes no other choice from the
            // caller.
            CSingleton<CGameClient>.Singleton.familyProcesser.onProcessFamilyApplicationRes = handle;
            var msg = new GameMsg_C2S_ProcessFamilyApplication(roleID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 删除家族成员
        /// </summary>
        /// <param name="roleID"></param>
        /// <param name="handle"></param>
        public void SendMsgDeleteFamilyMember(uint roleID, Action<GameMsg_S2C_DeleteFamilyMemberRes> handle)
        {
            // Same order as the other family requests: handler stored, message built from roleID,
            // then sent.
            CSingleton<CGameClient>.Singleton.familyProcesser.onDeleteFamilyMemberRes = handle;
            GameMsg_C2S_DeleteFamilyMember msg = new GameMsg_C2S_DeleteFamilyMember(roleID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 获取家族推荐列表
        /// </summary>
        /// <param name="handle"></param>
        public void SendMsgGetFamilyMemberSuggestionList(Action<GameMsg_S2C_GetFamilyMemberSuggestionListRes> handle)
        {
            // The suggestion-list request takes no arguments, so a fresh message with no fields
            // set by this method is sent on each call.
            CSingleton<CGameClient>.Singleton.familyProcesser.onGetFamilyMemberSuggestionListRes = handle;
            GameMsg_C2S_GetFamilyMemberSuggestionList msg = new GameMsg_C2S_GetFamilyMemberSuggestionList();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 获取家族头像框
        /// </summary>
        /// <param name="itemID"></param>
        /// <param name="handle"></param>
        public void SendMsgGetFamilyHeadFrame(uint itemID, Action<GameMsg_S2C_GetFamilyHeadFrameRes> handle)
        {
            // itemID is the only value sent with the head-frame request.
            CSingleton<CGameClient>.Singleton.familyProcesser.onGetFamilyHeadFrameRes = handle;
            GameMsg_C2S_GetFamilyHeadFrame msg = new GameMsg_C2S_GetFamilyHeadFrame(itemID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        #endregion


        #region 钢琴王者
        /// <summary>
        /// 获取钢琴王者奖励
        /// </summary>
        /// <param name="onReturn"></param>
        public void SendMsgSummitDuel_Info(Action<GameMsg_S2C_SummitDuel_InfoRes> onReturn)
        {
            // Builds a request with no arguments and sends it, then stores the callback on
            // fbNewFuncProgresser, not on a processor named for this feature.
            GameMsg_C2S_SummitDuel_Info msg = new GameMsg_C2S_SummitDuel_Info();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.fbNewFuncProgresser.OnModifySummitDuelInfoRes = onReturn;
        }

        /// <summary>
        /// Builds a start-music request from musicId and sends it; the callback is stored in
        /// OnModifySummitStartMusicRes.
        /// </summary>
        public void SendMsgSummitDuel_StartMusic(uint musicId, Action<GameMsg_S2C_SummitDuel_StartMusicRes> onReturn)
        {
            GameMsg_C2S_SummitDuel_StartMusic msg = new GameMsg_C2S_SummitDuel_StartMusic(musicId);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            // In this section the callback is assigned after SendMessage, the reverse of the order
            // used by the other sections.
            CSingleton<CGameClient>.Singleton.fbNewFuncProgresser.OnModifySummitStartMusicRes = onReturn;
        }
       
        /// <summary>
        /// musicId, count and page go to the message constructor in that order with no range
        /// checks; the callback is kept in OnModifyMusicRankDataRes.
        /// </summary>
        public void SendMsgGetMusicRankData(uint musicId, uint count, uint page, Action<GameMsg_S2C_SummitDuel_GetMusicRankDataRes> onReturn)
        {
            GameMsg_C2S_SummitDuel_GetMusicRankData msg = new GameMsg_C2S_SummitDuel_GetMusicRankData(musicId, count, page);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.fbNewFuncProgresser.OnModifyMusicRankDataRes = onReturn;
        }
        #endregion

        #region 水族馆

        /// <summary>
        /// 请求自身的水族馆信息
        /// </summary>
        public void SendGetSelfAquariumInfo()
        {
            // Sends GameMsg_C2S_GetFish without storing any handler, unlike the other aquarium
            // requests; the aquarium callbacks stored by this file are the ones set through the
            // Reg methods in this section.
            var reqMsg = new GameMsg_C2S_GetFish();
            CSingleton<CGameClient>.Singleton.net.SendMessage(reqMsg);
        }
        /// <summary>
        /// 主动接收返回自身鱼缸信息
        /// </summary>
        /// <param name="handle"></param>
        public void RegNotifyUpdateMyAquariumInfo(MsgCallBackGetMyAquariumInfoRes handle)
        {
            // Takes the named delegate MsgCallBackGetMyAquariumInfoRes instead of Action<T>; the
            // callback's parameters are fixed by that delegate.
            CSingleton<CGameClient>.Singleton.fishProcesser.getMyAquariumInfoRes = handle;
        }
        /// <summary>
        /// 请求鱼缸数据
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="handle"></param>
        public void SendGetFishHandBook(GameMsg_C2S_FishHandbook msg, MsgCallBackFishHandBookRes handle)
        {
            // Each aquarium request below follows the same order: its own fishProcesser field
            // first, then SendMessage with the caller's message.
            CSingleton<CGameClient>.Singleton.fishProcesser.getHandBookRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 请求开始钓鱼
        /// </summary>
        public void SendStartFish(GameMsg_C2S_StartFishing msg, MsgCallBackStartFishRes handle)
        {
            // Start and end of fishing use separate fields, getStartFishRes and getEndFishRes.
            CSingleton<CGameClient>.Singleton.fishProcesser.getStartFishRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 结束钓鱼
        /// </summary>
        public void SendEndFish(GameMsg_C2S_EndFishing msg, MsgCallBackEndFishRes handle)
        {
            CSingleton<CGameClient>.Singleton.fishProcesser.getEndFishRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 扩展水族杯子
        /// </summary>
        public void SendExtendAquariumCup(GameMsg_C2S_ExtendAquarium msg, MsgCallBackExtendAquariumCupRes handle)
        {
            // The extend request is sent as built by the caller; the reply goes to
            // getExtendAquariumRes.
            CSingleton<CGameClient>.Singleton.fishProcesser.getExtendAquariumRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 放鱼入水族馆
        /// </summary>
        public void SendEnWaterFish(GameMsg_C2S_IntoAquarium msg, MsgCallBackEnWaterRes handle)
        {
            // Putting a fish in and releasing one (SendDelFish) store their callbacks in different
            // fields, getEnWaterRes and getDelFishRes.
            CSingleton<CGameClient>.Singleton.fishProcesser.getEnWaterRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 放生
        /// </summary>
        public void SendDelFish(GameMsg_C2S_DeleteAquarium msg, MsgCallBackDelFishRes handle)
        {
            CSingleton<CGameClient>.Singleton.fishProcesser.getDelFishRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 赠送鱼
        /// </summary>
        public void SendSendFish(GameMsg_C2S_SendFamily msg, MsgCallBackSendFishRes handle)
        {
            // The request type here is GameMsg_C2S_SendFamily; its reply callback is held in
            // getSendFishRes.
            CSingleton<CGameClient>.Singleton.fishProcesser.getSendFishRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 回收鱼
        /// </summary>
        public void SendRecycleFish(GameMsg_C2S_Recycle msg,MsgCallBackRecycleFishRes handle)
        {
            // Recycle and exchange replies use separate fields, getRecycleRes and
            // getExchangeFishRes.
            CSingleton<CGameClient>.Singleton.fishProcesser.getRecycleRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 兑换鱼
        /// </summary>
        public void SendExchangeFish(GameMsg_C2S_Exchange msg, MsgCallBackExchangeFishRes handle)
        {
            CSingleton<CGameClient>.Singleton.fishProcesser.getExchangeFishRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 喂食鱼
        /// </summary>
        public void SendFeedFish(GameMsg_C2S_Feed msg, MsgCallBackFeedFishRes handle)
        {
            // SendFeedFish and SendFishEat send different request types, Feed and Eat, and keep
            // separate fields, getFeedFishRes and getFishEatRes, so their replies do not share a
            // callback.
            CSingleton<CGameClient>.Singleton.fishProcesser.getFeedFishRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 喂鱼
        /// </summary>
        public void SendFishEat(GameMsg_C2S_Eat msg, MsgCallBackFishEatRes handle)
        {
            CSingleton<CGameClient>.Singleton.fishProcesser.getFishEatRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 奖励领取
        /// </summary>
        public void SendGetFishReward(GameMsg_C2S_Reward msg, MsgCallBackGetFishRewardRes handle)
        {
            // Single reward and collect-all (SendRewardAll) store into different fields,
            // getRewardRes and getRewardAllRes.
            CSingleton<CGameClient>.Singleton.fishProcesser.getRewardRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 访问朋友的水族馆
        /// </summary>
        public void SendVisit(GameMsg_C2S_Visit msg, MsgCallBackVisitRes handle)
        {
            // The visit target is whatever msg carries; the reply callback is held in getVisitRes.
            CSingleton<CGameClient>.Singleton.fishProcesser.getVisitRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 合成鱼
        /// </summary>
        public void SendFishCollect(GameMsg_C2S_Collect msg, MsgCallBackFishCollectRes handle)
        {
            // The collect reply goes to getFishCollectRes, a field no other method here writes.
            CSingleton<CGameClient>.Singleton.fishProcesser.getFishCollectRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 获取服务器返回的水族馆数据
        /// </summary>
        /// <param name="handle"></param>
        public void RegNotifyGetAquariumData(MsgCallBackGetMyAquariumDataRes handle)
        {
            // Registration only: stores the aquarium-data handler and sends nothing.
            CSingleton<CGameClient>.Singleton.fishProcesser.getAquariumData = handle;
        }

        /// <summary>
        /// 一键收取
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="handle"></param>
        public void SendRewardAll(GameMsg_C2S_RewardAll msg, MsgCallBackRewardAllRes handle)
        {
            // Collect-all follows the same order as the other aquarium requests: callback stored,
            // then msg sent.
            CSingleton<CGameClient>.Singleton.fishProcesser.getRewardAllRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        #endregion

        #region 好友系统
        /// <summary>
        /// 好友列表
        /// </summary>
        /// <param name="handle"></param>
        public void RegPushMsgFriendList(PushMsgFriendListHandle handle)
        {
            // The friend section only registers push handlers on friendProgresser; it sends no
            // requests.
            CSingleton<CGameClient>.Singleton.friendProgresser.onPushMsgFriendList = handle;
        }

        /// <summary>
        /// 申请列表
        /// </summary>
        public void RegPushMsgFriendApplyList(PushMsgFriendApplyListHandle handle)
        {
            // Stores the apply-list push handler, replacing any earlier one.
            CSingleton<CGameClient>.Singleton.friendProgresser.onPushMsgFriendApplyList = handle;
        }

        /// <summary>
        /// 有人申请
        /// </summary>
        public void RegPushMsgFriendApply(PushMsgFriendApplyHandle handle)
        {
            // The single-application push is held apart from the apply-list push above.
            CSingleton<CGameClient>.Singleton.friendProgresser.onPushMsgFriendApply = handle;
        }

        /// <summary>
        /// 添加好友通知
        /// </summary>
        public void RegPushMsgFriendHasBeenAccepted(PushMsgFriendHasBeenAcceptedHandle handle)
        {
            // Stores the handler for the has-been-accepted push.
            CSingleton<CGameClient>.Singleton.friendProgresser.onPushMsgFriendHasBeenAccepted = handle;
        }
        #endregion

    }
}
