/*
 * Gives the client request helpers for achievements, titles and many timed activities, as methods
 * of the shared CClientCore singleton. Most helpers build a client-to-server message from their
 * arguments and pass it to the CGameClient singleton's net.SendMessage. They also store the
 * caller's callback in one named field of either achievementProgresser or activityMsgProcesser.
 * Some helpers send nothing and only fill a callback field, for messages the server sends without
 * a matching request here. Every field is set with plain assignment, so a later call replaces
 * whatever callback an earlier call left in the same field.
 */
namespace JallaRa
{
    using System;
    using System.Collections.Generic;
    using JallaRa.Network.Utility;

    public partial class CClientCore : CSingletonBase<CClientCore>
    {
        /// <summary>
        /// Sends nothing and only stores onReturn as the achievement-list callback, so a list that
        /// arrives later reaches the callback registered most recently.
        /// RemoveAllAchievementRegisterMsg sets this field back to null.
        /// </summary>
        public void SyncAchievementList(Action<GameMsg_S2C_GetAchievementListRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.achievementProgresser.SyncAchievementListHandler = onReturn;
        }

        /// <summary>
        /// Stores the reward callback first and then builds and sends the request, the order every
        /// achievement and title request in this file uses. The score list is handed to the message
        /// constructor as given.
        /// </summary>
        public void SendMsgGetAchievementReward(List<uint> score, Action<GameMsg_S2C_GetAchievementRewardRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.achievementProgresser.GetAchievementRewardReHandler = onReturn;
            GameMsg_C2S_GetAchievementReward msg = new GameMsg_C2S_GetAchievementReward(score);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Register-only: fills the statistics callback without sending a request. It is one of the
        /// three fields RemoveAllAchievementRegisterMsg clears.
        /// </summary>
        public void UpdateAchieveStatistics(Action<GameMsg_S2C_UpdateAchieveStatisticsRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.achievementProgresser.UpdateAchieveStatisticsHandler = onReturn;
        }

        /// <summary>
        /// Clears exactly three fields: the ones filled by SyncAchievementList,
        /// UpdateAchieveStatistics and UpdateTitle. The callbacks left by
        /// SendMsgGetAchievementReward, SendMsgEquipTitle,
        /// SubmitAchievementIDandEventGetSingleReward and UpdateAchieveState stay assigned after
        /// this call.
        /// </summary>
        public void RemoveAllAchievementRegisterMsg()
        {
            CSingleton<CGameClient>.Singleton.achievementProgresser.SyncAchievementListHandler = null;
            CSingleton<CGameClient>.Singleton.achievementProgresser.UpdateAchieveStatisticsHandler = null;
            CSingleton<CGameClient>.Singleton.achievementProgresser.OnUpdateTitleRes = null;
        }

        /// <summary>
        /// Fills the equip-title callback and then sends the title id unchanged as a ushort, so any
        /// id from 0 to 65535 goes out without conversion.
        /// </summary>
        public void SendMsgEquipTitle(ushort m_nTitleID, Action<GameMsg_S2C_EquipTitleRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.achievementProgresser.OnEquipTitleRes = onReturn;
            GameMsg_C2S_EquipTitle msg = new GameMsg_C2S_EquipTitle(m_nTitleID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Fills OnUpdateTitleRes, the same field RemoveAllAchievementRegisterMsg clears, and sends
        /// nothing.
        /// </summary>
        public void UpdateTitle(Action<GameMsg_S2C_UpdateTitleRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.achievementProgresser.OnUpdateTitleRes = onReturn;
        }

        /// <summary>
        /// Sends an achievement id together with an event byte in one request. The callback field
        /// is filled first, so it is already set when SendMessage is called.
        /// </summary>
        public void SubmitAchievementIDandEventGetSingleReward(uint m_nAchieveID, byte m_nAchieveEvent, Action<GameMsg_S2C_GetFinishAchievementRewardRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.achievementProgresser.OnGetFinishAchievementRewardRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(new GameMsg_C2S_GetFinishAchievementReward(m_nAchieveID, m_nAchieveEvent));
        }

        /// <summary>
        /// Register-only, like UpdateAchieveStatistics. Unlike that field,
        /// RemoveAllAchievementRegisterMsg does not clear this one.
        /// </summary>
        public void UpdateAchieveState(Action<GameMsg_S2C_UpdateAchieveState> onReturn)
        {
            CSingleton<CGameClient>.Singleton.achievementProgresser.UpdateAchievementStateHandler = onReturn;
        }

        /// <summary>
        /// From here on, the activity helpers call SendMessage first and assign the callback
        /// second, the reverse of the achievement helpers above. Most of their callbacks take
        /// Object, so the receiver gets the reply untyped and must cast it to read its fields.
        /// </summary>
        public void SendMsg_Activity_GetOpeningIds(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_Activity_GetOpenInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            // Writes the same GetOpeningIdsHandler field as RegMsg_Activity_GetOpenInfoRes, so
            // whichever of the two ran last owns that field.
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetOpeningIdsHandler = onReturn;
        }

        /// <summary>
        /// Fills GetOpeningIdsHandler without sending, for open-info replies that come without this
        /// client asking through SendMsg_Activity_GetOpeningIds.
        /// </summary>
        public void RegMsg_Activity_GetOpenInfoRes(Action<Object> onReturn)
        {
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetOpeningIdsHandler = onReturn;
        }

        /// <summary>
        /// Asks for accumulated-login state. The reward request below fills a separate field, so
        /// the info and reward callbacks do not replace each other.
        /// </summary>
        public void SendMsg_Activity_GetAcumLoginInfo(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_Activity_GetAcumLoginInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetAcumLoginInfoHandler = onReturn;
        }

        /// <summary>
        /// acumNum is already a byte and is passed to the message as given.
        /// </summary>
        public void SendMsg_Activity_GetAcumLoginReward(byte acumNum, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_Activity_GetAcumLoginReward(acumNum);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetAcumLoginRewardHandler = onReturn;
        }

        /// <summary>
        /// Requests seven-day state into GetSevenDayInfoHandler. Reward replies go to
        /// GetSevenDayRewardHandler instead.
        /// </summary>
        public void SendMsg_Activity_GetSevenDayInfo(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_Activity_GetSevenDayInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetSevenDayInfoHandler = onReturn;
        }

        /// <summary>
        /// The int day index is narrowed to a byte. In an unchecked context, values outside 0 to
        /// 255 wrap: 300 is sent as 44 and -1 as 255.
        /// </summary>
        public void SendMsg_Activity_GetSevenDayReward(int dayIndex, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_Activity_GetSevenDayReward((byte)dayIndex);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetSevenDayRewardHandler = onReturn;
        }

        public void SendMsg_Activity_GetActivityLevelInfo(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_Activity_GetActivityLevelInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityLevelInfoHandler = onReturn;
        }

        /// <summary>
        /// level is sent as a ushort without conversion.
        /// </summary>
        public void SendMsg_Activity_GetActivityLevelReward(ushort level, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_Activity_GetActivityLevelReward(level);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityLevelRewardHandler = onReturn;
        }

        public void SendMsg_Activity_GetActivityPowerInfo(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_Activity_GetActivityPowerInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityPowerInfoHandler = onReturn;
        }

        /// <summary>
        /// id is a byte passed through as given.
        /// </summary>
        public void SendMsg_Activity_GetActivityPowerReward(byte id, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_Activity_GetActivityPowerReward(id);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityPowerRewardHandler = onReturn;
        }

        /// <summary>
        /// Unlike most activity helpers, this callback is typed with its reply message, so no cast
        /// is needed. The activity id goes out as a uint here, while
        /// SendMsg_Activity_GetActivityExchangeReward takes it as a ushort.
        /// </summary>
        public void SendMsg_Activity_GetActivityExchangeInfo(uint activityID, Action<GameMsg_S2C_Activity_GetActivityExchangeInfoRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.net.SendMessage(new GameMsg_C2S_Activity_GetActivityExchangeInfo(activityID));
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityExchangeInfoHandler = onReturn;
        }

        /// <summary>
        /// Passes activity id, exchange id and count to the constructor in that order. The count is
        /// a single byte, so one request can ask for at most 255.
        /// </summary>
        public void SendMsg_Activity_GetActivityExchangeReward(ushort activityID, ushort exchangeID, byte exchargeCount, Action<GameMsg_S2C_Activity_GetActivityExchangeRewardRes> onReturn)
        {
            GameMsg_MSG_C2S_Activity_GetActivityExchangeReward msg = new GameMsg_MSG_C2S_Activity_GetActivityExchangeReward(activityID, exchangeID, exchargeCount);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityExchangeRewardHandler = onReturn;
        }

        /// <summary>
        /// Takes Action&lt;object&gt;, which is the same delegate type as Action&lt;Object&gt; in
        /// the other helpers.
        /// </summary>
        public void SendMsg_Activity_GetActivityConsumeInfo(Action<object> onReturn)
        {
            var msg = new GameMsg_C2S_Activity_GetActivityConsumeInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityConsumeInfoHandler = onReturn;
        }

        /// <summary>
        /// id is a uint and goes into the message unchanged.
        /// </summary>
        public void SendMsg_Activity_GetActivityConsumeReward(uint id, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_Activity_GetActivityConsumeReward(id);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityConsumeRewardHandler = onReturn;
        }

        /// <summary>
        /// Register-only: stores the handler for Facebook sync messages and sends no request.
        /// </summary>
        public void FacebookSyncInfoHandler(Action<GameMsg_S2C_Facebook_SynInfo> onReturn)
        {
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.FacebookSyncInfoHandler = onReturn;
        }

        /// <summary>
        /// The stored callback is typed with the client-to-server message type
        /// GameMsg_C2S_GetFacebookShareReward and goes into GetFacebookShareReward. A callback
        /// typed with the reply is registered separately through GetFacebookShareRewardRes.
        /// </summary>
        public void SendMsg_Activity_GetFacebookShareReward(Action<GameMsg_C2S_GetFacebookShareReward> onReturn)
        {
            GameMsg_C2S_GetFacebookShareReward msg = new GameMsg_C2S_GetFacebookShareReward();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetFacebookShareReward = onReturn;
        }

        /// <summary>
        /// Register-only: fills the reply field for the Facebook share reward, separate from the
        /// field the send helper above fills.
        /// </summary>
        public void GetFacebookShareRewardRes(Action<GameMsg_S2C_GetFacebookShareRewardRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetFacebookShareRewardRes = onReturn;
        }

        /// <summary>
        /// The code string is passed to the message constructor as given, with no trimming or
        /// checks here.
        /// </summary>
        public void SendMsg_GetGiftCodeReward(string code, Action<Object> onReturn)
        {
            GameMsg_C2S_GetGiftCodeReward msg = new GameMsg_C2S_GetGiftCodeReward(code);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetGiftCodeRewardRes = onReturn;
        }

        public void SendMsg_GetActivityChargeInfo(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityChargeInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityChargeInfoRes = onReturn;
        }

        /// <summary>
        /// chargeNum is passed as a uint without conversion. The reply goes to
        /// GetActivityChargeRewardRes, separate from the charge-info field.
        /// </summary>
        public void SendMsg_GetActivityChargeReward(uint chargeNum, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityChargeReward(chargeNum);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityChargeRewardRes = onReturn;
        }

        public void SendMsg_GetActivityTextInfo(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityTextInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityTextInfoRes = onReturn;
        }

        /// <summary>
        /// Online-activity info and online-activity rewards use two separate callback fields.
        /// </summary>
        public void SendMsg_GetActOnlineInfo(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityOnlineInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityOnlineInfoRes = onReturn;
        }

        public void SendMsg_GetActOnlineReward(uint id, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityOnlineReward(id);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityOnlineRewardRes = onReturn;
        }

        /// <summary>
        /// Daily-charge info, daily-charge reward and cumulative daily-charge reward each have
        /// their own callback field.
        /// </summary>
        public void SendMsg_GetActDailyChargeInfo(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetDailyChargeInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityDailyChargeInfoRes = onReturn;
        }

        /// <summary>
        /// The method shares its name with the message class it builds. The new expression still
        /// resolves to the class, because C# looks up only types and namespaces for the name after
        /// new.
        /// </summary>
        public void GameMsg_C2S_DailyChargeReward(uint chargeNum, Action<object> onReturn)
        {
            var msg = new GameMsg_C2S_DailyChargeReward(chargeNum);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityDailyChargeRewardRes = onReturn;
        }

        /// <summary>
        /// chargeId is a byte. The reply goes to the cumulative field, not to the daily-charge
        /// reward field set by the method above.
        /// </summary>
        public void GameMsg_C2S_CumulativeDailyChargeReward(byte chargeId, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_CumulativeDailyChargeReward(chargeId);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityCumulativeDailyChargeRewardRes = onReturn;
        }

        public void SendMsg_GetActCompensationInfo(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityCompensationInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityCompensationInfoRes = onReturn;
        }

        /// <summary>
        /// compensationID is sent as the single byte given.
        /// </summary>
        public void SendMsg_GetActCompensationReward(byte compensationID, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityCompensation(compensationID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityCompensationRewardRes = onReturn;
        }

        public void SendMsg_GetActTimeLimitBuyInfo(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityTimeLimitBuy();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActTimeLimitBuyInfoRes = onReturn;
        }

        /// <summary>
        /// Sends the offer id and the amount to buy, each one byte, in that order.
        /// </summary>
        public void SendMsg_GetActTimeLimitBuyReward(byte id, byte count, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_DoActivityTimeLimitBuy(id, count);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActTimeLimitBuyRewardRes = onReturn;
        }

        public void SendMsg_GetActLuckInfo(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityLuckyInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActLuckInfoRes = onReturn;
        }

        /// <summary>
        /// Horn info and horn reward use separate callback fields.
        /// </summary>
        public void SendMsg_GetActHornInfo(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityHornInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActHornInfoRes = onReturn;
        }

        public void SendMsg_GetActHornReward(byte id, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityHornReward(id);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActHornRewardRes = onReturn;
        }

        public void SendMsg_GetDayLoginInfo(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetDayLoginInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetDayLoginInfoRes = onReturn;
        }

        /// <summary>
        /// Sends an empty reward request. Which reward is chosen depends on server state and on any
        /// prior SendMsg_GetDayLoginSelect.
        /// </summary>
        public void SendMsg_GetDayLoginReward(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetDayLoginReward();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetDayLoginRewardRes = onReturn;
        }

        /// <summary>
        /// selectIndex is narrowed to a byte the same way as dayIndex above, so 256 is sent as 0.
        /// </summary>
        public void SendMsg_GetDayLoginSelect(int selectIndex, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetDayLoginSelect((byte)selectIndex);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetDayLoginSelectRes = onReturn;
        }

        public void SendMsg_GetActPuzzleInfo(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityPuzzle();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActPuzzleRes = onReturn;
        }

        /// <summary>
        /// pos is narrowed to a byte, so only 0 to 255 reach the server unchanged.
        /// </summary>
        public void SendMsg_OpenActPuzzle(int pos, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityPuzzleOpen((byte)pos);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActPuzzleOpenRes = onReturn;
        }

        /// <summary>
        /// rewardID is narrowed to a byte like pos.
        /// </summary>
        public void SendMsg_GetActPuzzleReward(int rewardID, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityPuzzleReward((byte)rewardID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActPuzzleRewardRes = onReturn;
        }

        /// <summary>
        /// Register-only, with a callback typed by the update message, for card info the server
        /// sends.
        /// </summary>
        public void RegisterMsg_UpdateActivityCardInfo(Action<GameMsg_S2C_UpdateActivityCardInfo> onReturn)
        {
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.UpdateActivityCardInfo = onReturn;
        }

        /// <summary>
        /// Passes the whole ushort array to a single message constructor, so all listed reward ids
        /// go out in one request.
        /// </summary>
        public void SendMsg_GetActCardReward(ushort[] rewardsID, Action<GameMsg_S2C_GetActivityCardRewardRes> onReturn)
        {
            GameMSG_C2S_GetActivityCardReward msg = new GameMSG_C2S_GetActivityCardReward(rewardsID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityCardRewardRes = onReturn;
        }

        /// <summary>
        /// Register-only. SyncRechargeBuyInfo is a different field from GetActRechargeBuyRes, which
        /// SendMsg_GetActRechargeBuyInfo fills, so sent-by-server updates and the direct reply can
        /// go to different callbacks.
        /// </summary>
        public void RegisterMsg_UpdateActRechargeBuyInfo(Action<Object> onReturn)
        {
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.SyncRechargeBuyInfo = onReturn;
        }

        public void SendMsg_GetActRechargeBuyInfo(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityRechargeBuy();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActRechargeBuyRes = onReturn;
        }

        public void SendMsg_GetActivityTreasure(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityTreasure();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityTreasureRes = onReturn;
        }
        
        /// <summary>
        /// type is one byte and is passed through unchanged.
        /// </summary>
        public void SendMsg_GetActivityTreasureCall(byte type, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityTreasureCall(type);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityTreasureCallRes = onReturn;
        }
        
        /// <summary>
        /// score is a uint here, unlike the List&lt;uint&gt; that SendMsgGetAchievementReward
        /// sends.
        /// </summary>
        public void SendMsg_GetActivityTreasureReward(uint score, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityTreasureReward(score);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityTreasureRewardRes = onReturn;
        }

        /// <summary>
        /// exchangeID is one byte. The reply field differs from the treasure reward field.
        /// </summary>
        public void SendMsg_GetActivityTreasureExchange(byte exchangeID, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityTreasureExchange(exchangeID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityTreasureExchangeRes = onReturn;
        }

        /// <summary>
        /// count comes before page in both this signature and the message constructor. count is a
        /// byte, so one request can ask for at most 255 entries.
        /// </summary>
        public void SendMsg_GetActivityTreasureRank(byte count, ushort page, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityTreasureRank(count, page);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityTreasureRankRes = onReturn;
        }

        public void SendMsg_GetActivityDivine(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityDivine();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityDivineRes = onReturn;
        }

        /// <summary>
        /// Fills GetActivityDivineCalleRes, a field separate from GetActivityDivineRes and
        /// GetActivityDivineRewardRes.
        /// </summary>
        public void SendMsg_GetActivityDivineCall(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityDivineCall();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityDivineCalleRes = onReturn;
        }
        
        public void SendMsg_GetActivityDivineReward(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivityDivineReward();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivityDivineRewardRes = onReturn;
        }

        /// <summary>
        /// Forwards friendId, itemId, count and matune to the constructor in that order. matune is
        /// the only signed value among them.
        /// </summary>
        public void SendMsg_ActivityDivineSend(uint friendId, uint itemId, uint count, int matune, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_ActivityDivineSend(friendId, itemId, count, matune);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.ActivityDivineSendRes = onReturn;
        }

        public void SendMsg_GetActivitySealInfo(Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivitySealInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivitySealInfoRes = onReturn;
        }

        /// <summary>
        /// type is narrowed from int to byte, with the same wrapping as the other narrowed indexes.
        /// </summary>
        public void SendMsg_GetActivitySeal(int type, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivitySeal((byte)type);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivitySealRes = onReturn;
        }

        /// <summary>
        /// sealCount is a uint passed through unchanged. The reply goes to its own field, separate
        /// from the seal-info and seal-action fields.
        /// </summary>
        public void SendMsg_GetActivitySealReward(uint sealCount, Action<Object> onReturn)
        {
            var msg = new GameMsg_C2S_GetActivitySealReward(sealCount);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.GetActivitySealRewardRes = onReturn;
        }
    }
}
