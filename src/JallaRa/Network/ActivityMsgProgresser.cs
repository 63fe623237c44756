/*
 * Routes the server's activity messages to whatever code has subscribed to them. RegMsgConstruct
 * pairs each GameMsgType with the static factory of its message class in the shared CGameClient
 * message map. ContainsMsgProcesser claims message ids by their high byte. DispatchMsg matches
 * msg.Type against a long if/else chain and invokes the public delegate field for that type. Those
 * delegates are the only state: outside code assigns them, and every dispatch reads them, so a
 * subscriber sees only the messages dispatched while it is attached. Action<object> handlers get
 * the base message unchanged, most typed handlers get it converted with as, one branch uses a
 * direct cast, and a type that matches no branch is only logged as a warning.
 */
using System;
using JallaRa;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    /// <summary>
    /// Holds no state besides the public handler delegates. Nothing in this class sets them, so
    /// each stays null until outside code assigns one or adds to it, and every dispatch branch
    /// tests its field for null before invoking it.
    /// </summary>
    public class ActivityMsgProgresser : IMsgProcesser
    {
        /// <summary>
        /// Invoked for MSG_S2C_Activity_GetOpenInfo. Like every Action&lt;object&gt; field here, it
        /// receives the GameMsgBase exactly as passed to DispatchMsg, so the subscriber has to cast
        /// it to the concrete class itself. A wrong cast then fails inside the subscriber, not in
        /// the dispatch code.
        /// </summary>
        public Action<object> GetOpeningIdsHandler;
        /// <summary>
        /// Fires for MSG_S2C_Activity_GetAcumLoginInfo, and the next field fires for
        /// MSG_S2C_Activity_GetAcumLoginReward. These are public fields, not events: assigning with
        /// = replaces every earlier subscriber, while += appends one to the multicast list.
        /// </summary>
        public Action<object> GetAcumLoginInfoHandler;
        public Action<object> GetAcumLoginRewardHandler;
        /// <summary>
        /// The seven-day pair fires for MSG_S2C_Activity_GetSevenDayInfoRes and
        /// MSG_S2C_Activity_GetSevenDayRewardRes. Both are untyped, so subscribers cast the base
        /// message themselves.
        /// </summary>
        public Action<object> GetSevenDayInfoHandler;
        public Action<object> GetSevenDayRewardHandler;

        /// <summary>
        /// Fires for MSG_S2C_Activity_GetActivityLevelInfoRes. The next field fires for the member
        /// MSG_C2S_Activity_GetActivityLevelRewardRes, because DispatchMsg and RegMsgConstruct both
        /// use that exact enum member for the level reward reply.
        /// </summary>
        public Action<object> GetActivityLevelInfoHandler;
        public Action<object> GetActivityLevelRewardHandler;

        /// <summary>
        /// Fire for MSG_S2C_Activity_GetActivityPowerInfoRes and
        /// MSG_S2C_Activity_GetActivityPowerRewardRes, each with the untyped base message.
        /// </summary>
        public Action<object> GetActivityPowerInfoHandler;
        public Action<object> GetActivityPowerRewardHandler;

        /// <summary>
        /// Typed handlers: DispatchMsg converts the message with as. If the object is not of the
        /// declared class, the handler is still invoked, with null, so subscribers must not assume
        /// a non-null argument.
        /// </summary>
        public Action<GameMsg_S2C_Activity_GetActivityExchangeInfoRes> GetActivityExchangeInfoHandler;
        public Action<GameMsg_S2C_Activity_GetActivityExchangeRewardRes> GetActivityExchangeRewardHandler;

        /// <summary>
        /// The consume info and consume reward handlers, matched by
        /// MSG_S2C_Activity_GetActivityConsumeInfoRes and
        /// MSG_S2C_Activity_GetActivityConsumeRewardRes and passed the untyped message.
        /// </summary>
        public Action<object> GetActivityConsumeInfoHandler;
        public Action<object> GetActivityConsumeRewardHandler;

        /// <summary>
        /// Receives MSG_S2C_Facebook_SyncInfo as GameMsg_S2C_Facebook_SynInfo. The conversion runs
        /// only after this field is found non-null, so it is skipped when nobody listens.
        /// </summary>
        public Action<GameMsg_S2C_Facebook_SynInfo> FacebookSyncInfoHandler;
        /// <summary>
        /// A handler invoked by DispatchMsg, not a way to send anything. It fires when a message of
        /// type MSG_C2S_GetFacebookShareReward is dispatched, with that message converted to
        /// GameMsg_C2S_GetFacebookShareReward.
        /// </summary>
        public Action<GameMsg_C2S_GetFacebookShareReward> GetFacebookShareReward;
        /// <summary>
        /// Receives MSG_S2C_GetFacebookShareRewardRes converted with as, which yields null if the
        /// object is of a different class.
        /// </summary>
        public Action<GameMsg_S2C_GetFacebookShareRewardRes> GetFacebookShareRewardRes;

        /// <summary>
        /// Fires for MSG_S2C_GetGiftCodeRewardRes with the untyped message.
        /// </summary>
        public Action<object> GetGiftCodeRewardRes;

        /// <summary>
        /// Fire for MSG_S2C_GetActivityChargeInfoRes and MSG_S2C_GetActivityChargeRewardRes. The
        /// field names end in Res like the message types, but they are still subscriber callbacks.
        /// </summary>
        public Action<object> GetActivityChargeInfoRes;
        public Action<object> GetActivityChargeRewardRes;

        /// <summary>
        /// Fires for MSG_S2C_GetActivityTextInfoRes with the untyped message.
        /// </summary>
        public Action<object> GetActivityTextInfoRes;

        /// <summary>
        /// Several names here differ from their message types. GetActivityDailyChargeInfoRes fires
        /// for MSG_S2C_GetDailyChargeInfoRes, the daily reward field for
        /// MSG_S2C_GetDailyChargeRewardRes, and the cumulative field for
        /// MSG_S2C_GetCumulativDailyChargeRewardRes. The two online fields match their types
        /// directly.
        /// </summary>
        public Action<object> GetActivityOnlineInfoRes;
        public Action<object> GetActivityOnlineRewardRes;
        public Action<object> GetActivityDailyChargeInfoRes;
        public Action<object> GetActivityDailyChargeRewardRes;
        public Action<object> GetActivityCumulativeDailyChargeRewardRes;
        /// <summary>
        /// The compensation info field fires for MSG_S2C_GetActivityCompensationInfoRes, and the
        /// reward field for MSG_S2C_GetActivityCompensationRes, a type name without Reward in it.
        /// </summary>
        public Action<object> GetActivityCompensationInfoRes;
        public Action<object> GetActivityCompensationRewardRes;
        /// <summary>
        /// Matched against GameMsgType members that carry a GameMsg_ prefix. The info field fires
        /// for GameMsg_S2C_GetActivityTimeLimitBuyRes and the reward field for
        /// GameMsg_S2C_DoActivityTimeLimitBuyRes.
        /// </summary>
        public Action<object> GetActTimeLimitBuyInfoRes;
        public Action<object> GetActTimeLimitBuyRewardRes;
        /// <summary>
        /// Fires for MSG_S2C_GetActivityLuckyInfoRes. The two horn fields that follow fire for
        /// MSG_S2C_GetActivityHornRes and MSG_S2C_GetActivityHornRewardRes.
        /// </summary>
        public Action<object> GetActLuckInfoRes;
        public Action<object> GetActHornInfoRes;
		public Action<object> GetActHornRewardRes;
        /// <summary>
        /// The day-login triple fires for MSG_S2C_GetDayLoginInfoRes, MSG_S2C_GetDayLoginRewardRes
        /// and MSG_S2C_GetDayLoginSelectRes, each with the untyped message.
        /// </summary>
        public Action<object> GetDayLoginInfoRes;
        public Action<object> GetDayLoginRewardRes;
        public Action<object> GetDayLoginSelectRes;
        /// <summary>
        /// The puzzle triple fires for MSG_S2C_GetActivityPuzzleRes,
        /// MSG_S2C_GetActivityPuzzleOpenRes and MSG_S2C_GetActivityPuzzleRewardRes.
        /// </summary>
        public Action<object> GetActPuzzleRes;
        public Action<object> GetActPuzzleOpenRes;
        public Action<object> GetActPuzzleRewardRes;

        /// <summary>
        /// Typed card handlers. Both receive the message converted with as, so a message object of
        /// another class arrives as null.
        /// </summary>
        public Action<GameMsg_S2C_UpdateActivityCardInfo> UpdateActivityCardInfo;
        public Action<GameMsg_S2C_GetActivityCardRewardRes> GetActivityCardRewardRes;

        /// <summary>
        /// SyncRechargeBuyInfo fires for MSG_S2C_RechargeBuy_SyncInfo and GetActRechargeBuyRes for
        /// MSG_S2C_GetActivityRechargeBuyRes, both with the untyped message.
        /// </summary>
        public Action<object> SyncRechargeBuyInfo;
        public Action<object> GetActRechargeBuyRes;

        /// <summary>
        /// Five untyped treasure handlers. The reward field is matched by the member
        /// MSG_C2S_GetActivityTreasureRewardRes; the other four are matched by S2C members of the
        /// same names.
        /// </summary>
        public Action<object> GetActivityTreasureRes;
        public Action<object> GetActivityTreasureCallRes;
        public Action<object> GetActivityTreasureRewardRes;
        public Action<object> GetActivityTreasureExchangeRes;
        public Action<object> GetActivityTreasureRankRes;

        /// <summary>
        /// Four untyped divine handlers. The field GetActivityDivineCalleRes is fired by
        /// MSG_S2C_GetActivityDivineCallRes, so the two spellings are tied together only by the
        /// dispatch branch.
        /// </summary>
        public Action<object> GetActivityDivineRes;
        public Action<object> GetActivityDivineCalleRes;
        public Action<object> GetActivityDivineRewardRes;
        public Action<object> ActivityDivineSendRes;

        /// <summary>
        /// The seal handlers fire for MSG_S2C_GetActivitySealInfoRes, MSG_S2C_GetActivitySealRes
        /// and MSG_S2C_GetActivitySealRewardRes.
        /// </summary>
        public Action<object> GetActivitySealInfoRes;
        public Action<object> GetActivitySealRes;
        public Action<object> GetActivitySealRewardRes;

        /// <summary>
        /// The four wish handlers fire for the wish info, call, day reward and bottle reward
        /// replies, each with the untyped base message.
        /// </summary>
        public Action<object> GetActivityWishInfoRes;
        public Action<object> GetActivityWishCallRes;
        public Action<object> GetActivityWishDayRewardRes;
        public Action<object> GetActivityWishBottleRewardRes;
        /// <summary>
        /// The four music handlers fire for the music info, finish, buy and exchange replies, each
        /// untyped.
        /// </summary>
        public Action<object> GetActivityMusicInfoRes;
        public Action<object> GetActivityMusicFinishRes;
        public Action<object> GetActivityMusicBuyRes;
        public Action<object> GetActivityMusicExchangeRes;

        /// <summary>
        /// Fire for MSG_S2C_GetActivityOldPlayerRes and MSG_S2C_GetActivityOldPlayerRewardRes.
        /// </summary>
        public Action<object> GetActivityOldPlayerRes;
        public Action<object> GetActivityOldPlayerRewardRes;

        /// <summary>
        /// Fires for MSG_S2C_GetActivityWishPoolRes with the untyped message.
        /// </summary>
        public Action<object> GetActivityWishPoolRes;

        /// <summary>
        /// Fires for MSG_S2C_GetActivityWishPoolRewardRes with the untyped message.
        /// </summary>
        public Action<object> GetActivityWishPoolRewardRes;
        /// <summary>
        /// The egg reply is typed. DispatchMsg converts it with as before invoking this field.
        /// </summary>
        public Action<GameMsg_S2C_GetActivityEggRes> GetActivityEggRes;

        /// <summary>
        /// The egg reward reply is typed and also converted with as, so subscribers can get null.
        /// </summary>
        public Action<GameMsg_S2C_GetActivityEggRewardRes> GetActivityEggRewardRes;

        /// <summary>
        /// Item welfare handlers. Both are typed and are dispatched from branches near the end of
        /// the chain.
        /// </summary>
        public Action<GameMsg_S2C_ItemWelfareInfoRes> ItemWelfareInfoRes;
        public Action<GameMsg_S2C_GetItemWelfareRewardRes> GetItemWelfareRewardRes;

        /// <summary>
        /// The ambassador trio fires for the ambassador info, invite and reward replies, untyped.
        /// </summary>
        public Action<object> GetActivityAmbassadorRes;
        public Action<object> GetActivityAmbassadorInviteRes;
        public Action<object> GetActivityAmbassadorRewardRes;
        /// <summary>
        /// The medal trio fires for MSG_S2C_GetActivityMedalRes,
        /// MSG_S2C_GetActivityMedalExchangeRes and MSG_S2C_GetActivityMedalRewardRes.
        /// </summary>
        public Action<object> GetActivityMedalRes;
        public Action<object> GetActivityMedalExchangeRes;
        public Action<object> GetActivityMedalRewardRes;

        /// <summary>
        /// The mystic handlers fire for the info reply, MSG_S2C_ActivityMysticBuyRes and
        /// MSG_S2C_SynActivityMystic, all untyped.
        /// </summary>
        public Action<object> GetActivityMysticRes;
        public Action<object> ActivityMysticBuyRes;
        public Action<object> SynActivityMystic;

        /// <summary>
        /// Unlike every other typed handler, this one is fed through a direct cast. A message
        /// object of another class throws InvalidCastException out of DispatchMsg instead of
        /// arriving as null.
        /// </summary>
        public Action<GameMsg_S2C_GetActivitySevenFightRes> GetActivitySevenFightRes;
        /// <summary>
        /// The light and reward replies of the same feature are untyped, so only the info reply
        /// above is converted for the subscriber.
        /// </summary>
        public Action<object> ActivitySevenFightLightRes;

        public Action<object> ActivitySevenFightRewardRes;
        /// <summary>
        /// Discount gift notify and reply handlers, both typed and converted with as.
        /// </summary>
        public Action<GameMsg_S2C_DiscountGift_NotifyInfo> DiscountGift_NotifyInfo;
        public Action<GameMsg_S2C_GetActivityDiscountGiftRes> GetActivityDiscountGiftRes;

        /// <summary>
        /// Five typed star avenue handlers: get, sync, reward, rank and buy-level replies. Each
        /// branch converts with as to the class in its field type.
        /// </summary>
        public Action<GameMsg_S2C_ActivityGetStarAvenueRes> GetActivityStarAvenueRes;
        public Action<GameMsg_S2C_ActivitySynStarAvenue> OnActivitySynStarAvenue;
        public Action<GameMsg_S2C_ActivityStarAvenueRewardRes> GetActivityStarAvenueRewardRes;
        public Action<GameMsg_S2C_ActivityStarAvenueRankRes> GetActivityStarAvenueRankRes;
        public Action<GameMsg_S2C_ActivityStarAvenueBuyLevelRes> ActivityStarAvenueBuyLevelRes;

        /// <summary>
        /// The batch reward handler of the star avenue group. Its branch sits near the end of the
        /// chain, apart from the other five.
        /// </summary>
        public Action<GameMsg_S2C_Activity_StarAvenueBatchRewardRes> ActivityStarAvenueBatchRewardRes;

        /// <summary>
        /// GetBusinessExchangeRes fires for MSG_S2C_Item_WitchshopExchangeRes, and
        /// GetBusinessExchangeAllInfoRes for MSG_S2C_Item_GetWitchshopExchangeRes. To trace them,
        /// search by message type; the field names do not share its wording.
        /// </summary>
        public Action<GameMsg_S2C_WitchshopExchangeRes> GetBusinessExchangeRes;
        public Action<GameMsg_S2C_GetWitchshopExchangeRes> GetBusinessExchangeAllInfoRes;

        /// <summary>
        /// The first fires for MSG_S2C_Activity_GetItemRecyleRes and the second for
        /// MSG_S2C_Activity_ItemRecyleRes. Both are typed through as.
        /// </summary>
        public Action<GameMsg_S2C_GetItemRecyleRes> onIdolRoadActivityGetItemRecyleHandle;
        public Action<GameMsg_S2C_ItemRecyleRes> onIdolRoadActivityItemRecycleHandle;

        /// <summary>
        /// isOpenCarnivalActivity is a handler, not a flag. It fires for
        /// MSG_S2C_Activity_CarnivalInfoRes with the message as
        /// GameMsg_S2C_ActivityCarnivalInfoRes. The next field fires for
        /// MSG_S2C_Activity_OpenCarnivalRes.
        /// </summary>
        public Action<GameMsg_S2C_ActivityCarnivalInfoRes> isOpenCarnivalActivity;
        public Action<GameMsg_S2C_OpenCarnivalRes> openCarnivalActivityHandle;
        /// <summary>
        /// Sprite hatch pool info and reward handlers, typed through as.
        /// </summary>
        public Action<GameMsg_S2C_GetActivitySpriteHatchPoolRes> OnGetActivitySpriteHatchPoolRes;
        public Action<GameMsg_S2C_GetActivitySpriteHatchPoolRewardRes> OnGetActivitySpriteHatchPoolRewardRes;
        /// <summary>
        /// Despite the OnSendMsg_ prefix, these are inbound handlers called by DispatchMsg. They
        /// fire for the purchase-shop info reply, MSG_S2C_RefreshExchangeRes and
        /// MSG_S2C_ActivityPurchaseShopExchangeRes.
        /// </summary>
        public Action<GameMsg_S2C_GetActivityPurchaseShopInfoRes> OnSendMsg_GetActivityPurchaseShopInfoRes;
        public Action<GameMsg_S2C_RefreshExchangeRes> OnSendMsg_RefreshActivityPurchaseShopInfoRes;
        public Action<GameMsg_S2C_ActivityPurchaseShopExchangeRes> OnSendMsg_ExchangeActivityPurchaseShopInfoRes;
        /// <summary>
        /// Fires for MSG_S2C_NationRebateChargeRes with the message converted to
        /// GameMsg_S2C_NationRebateChargeRes.
        /// </summary>
        public Action<GameMsg_S2C_NationRebateChargeRes> OnSendMsg_GetNationRebateChargeRes;
        /// <summary>
        /// The three AD handlers fire for the AD type, reward and extra replies, each typed.
        /// </summary>
        public Action<GameMsg_S2C_GetActivityADTypeRes> OnGetActivityADTypeRes;
        public Action<GameMsg_S2C_GetActivityADRewardRes> OnGetActivityADRewardRes;
        public Action<GameMsg_S2C_GetActivityADExtraRes> OnGetActivityADExtraRes;
        /// <summary>
        /// Fires for MSG_S2C_PushDancerGiftOpenInfo; the next field fires for
        /// MSG_S2C_GetDancerGiftRewardRes.
        /// </summary>
        public Action<GameMsg_S2C_PushDancerGiftOpenInfo> OnSendMsg_GetActivityDancerGiftInfoRes;
        public Action<GameMsg_S2C_GetDancerGiftRewardRes> OnSendMsg_GetDancerGiftRewardRes;
        /// <summary>
        /// Pinenuts collection handlers. The rebate field is matched by MSG_S2C_RebateMagChargeRes
        /// while its class is spelled RebateMagChangeRes, and SendPinenutsCollectRewardHandle fires
        /// for MSG_S2C_SendPinenutsCollectReward.
        /// </summary>
        public Action<GameMsg_S2C_GetPinenutsCollectionInfoRes> OnSendMsg_GetPinenutsCollectionInfoRes;
        public Action<GameMsg_S2C_ExtractMagnificationRes> OnSendMsg_ExtractMagnificationRes;
        public Action<GameMsg_S2C_RebateMagChangeRes> OnSendMsg_GetRebateMagChangeRes;
        public Action<GameMsg_S2C_SendPinenutsCollectionReward> SendPinenutsCollectRewardHandle;
        /// <summary>
        /// Lucky roulette handlers for the info reply, the count reward reply and
        /// MSG_S2C_GetRouletteResultReward, each typed.
        /// </summary>
        public Action<GameMsg_S2C_GetLuckyRouletteInfoRes> OnSendMsg_GetLuckyRouletteInfoRes;
        public Action<GameMsg_S2C_GetRouletteCountRewardRes> OnSendMsg_GetRouletteCountRewardRes;
        public Action<GameMsg_S2C_GetRouletteResultReward> OnSendMsg_GetRouletteResultReward;
        /// <summary>
        /// Fires for MSG_S2C_SyncADGiftInfo; the next field fires for MSG_S2C_GetADGiftRewardRes.
        /// </summary>
        public Action<GameMsg_S2C_SyncADGiftInfo> OnSendMsg_GetADGiftInfo;
        public Action<GameMsg_S2C_GetADGiftRewardRes> OnSendMsg_GetADGiftReward;

        /// <summary>
        /// In the rank and result branches the message is converted before the null check, unlike
        /// other typed branches. Because as never throws, that order has no effect when no handler
        /// is set.
        /// </summary>
        public Action<GameMsg_S2C_CatWalk_RankRes> OnCatWalkRankRes; // 猫走排行榜返回
        public Action<GameMsg_S2C_CatWalk_ResultRes> OnCatWalkResultRes; // 猫走结算返回
        public Action<GameMsg_S2C_CatWalk_InfoRes> OnSendMsg_CatWalk_InfoRes; // 猫走主界面返回
        public Action<GameMsg_S2C_CatWalk_ActionRes> OnSendMsg_CatWalk_ActionRes; // 猫走掷色子结果返回

        /// <summary>
        /// Both esteem-guide branches come after the star avenue batch reward branch at the end of
        /// the chain, and both convert with as.
        /// </summary>
        public Action<GameMsg_S2C_EsteemGuideRes> OnSendMsg_EsteemGuideRes; // 领取欢呼值返回
        public Action<GameMsg_S2C_SyncEsteemGuide> OnSyncEsteemGuide; // 主界面请求推广欢呼值返回

        /// <summary>
        /// Fills the shared message map of the CGameClient singleton with one factory per message
        /// type. Each factory is passed as a method group, so it is stored for later use, not
        /// called here. The as conversions in DispatchMsg succeed only for instances of the class
        /// named in each branch, so a class paired with a type here has to match the class its
        /// dispatch branch converts to.
        /// </summary>
        public void RegMsgConstruct()
        {
            // Registrations for the open info, accumulated login and seven-day replies, in the
            // same order as the first dispatch branches.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_GetOpenInfo, GameMsg_S2C_Activity_GetOpenInfo.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_GetAcumLoginInfo, GameMsg_S2C_Activity_GetAcumLoginInfo.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_GetAcumLoginReward, GameMsg_S2C_Activity_GetAcumLoginReward.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_GetSevenDayInfoRes, GameMsg_S2C_Activity_GetSevenDayInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_GetSevenDayRewardRes, GameMsg_S2C_Activity_GetSevenDayRewardRes.CreateMsg);

            // The level info type is paired with the factory of
            // GameMsg_C2S_Activity_GetActivityLevelInfoRes. That C2S-named class is what the map
            // holds for this type.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_GetActivityLevelInfoRes, GameMsg_C2S_Activity_GetActivityLevelInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_C2S_Activity_GetActivityLevelRewardRes, GameMsg_C2S_Activity_GetActivityLevelRewardRes.CreateMsg);

            // Power info and reward replies, each paired with the S2C class of the same name.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_GetActivityPowerInfoRes, GameMsg_S2C_Activity_GetActivityPowerInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_GetActivityPowerRewardRes, GameMsg_S2C_Activity_GetActivityPowerRewardRes.CreateMsg);


            // Exchange replies. Their classes match the typed handler fields
            // GetActivityExchangeInfoHandler and GetActivityExchangeRewardHandler.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_GetActivityExchangeInfoRes, GameMsg_S2C_Activity_GetActivityExchangeInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_GetActivityExchangeRewardRes, GameMsg_S2C_Activity_GetActivityExchangeRewardRes.CreateMsg);

            // Consume replies, paired with classes of the same names.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_GetActivityConsumeInfoRes, GameMsg_S2C_Activity_GetActivityConsumeInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_GetActivityConsumeRewardRes, GameMsg_S2C_Activity_GetActivityConsumeRewardRes.CreateMsg);
            // The three Facebook registrations pass CreatMsg rather than CreateMsg; the name
            // follows each class's own factory method.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Facebook_SyncInfo, GameMsg_S2C_Facebook_SynInfo.CreatMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_C2S_GetFacebookShareReward, GameMsg_C2S_GetFacebookShareReward.CreatMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetFacebookShareRewardRes, GameMsg_S2C_GetFacebookShareRewardRes.CreatMsg);

            // Gift code, charge, text, online, daily charge and compensation replies. The daily
            // reward type is paired with GameMsg_S2C_DailyChargeRewardRes, and the cumulative type
            // with GameMsg_S2C_CumulativeDailyChargeRewardRes.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetGiftCodeRewardRes, GameMsg_S2C_GetGiftCodeRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityChargeInfoRes, GameMsg_S2C_GetActivityChargeInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityChargeRewardRes, GameMsg_S2C_GetActivityChargeRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityTextInfoRes, GameMsg_S2C_GetActivityTextInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityOnlineInfoRes, GameMsg_S2C_GetActivityOnlineInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityOnlineRewardRes, GameMsg_S2C_GetActivityOnlineRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetDailyChargeInfoRes, GameMsg_S2C_GetDailyChargeInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetDailyChargeRewardRes, GameMsg_S2C_DailyChargeRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetCumulativDailyChargeRewardRes, GameMsg_S2C_CumulativeDailyChargeRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityCompensationInfoRes, GameMsg_S2C_GetActivityCompensationInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityCompensationRes, GameMsg_S2C_GetActivityCompensationRes.CreateMsg);
            // Time-limit-buy types are the GameMsg_-prefixed members, the same ones DispatchMsg
            // compares against.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.GameMsg_S2C_GetActivityTimeLimitBuyRes, GameMsg_S2C_GetActivityTimeLimitBuyRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.GameMsg_S2C_DoActivityTimeLimitBuyRes, GameMsg_S2C_DoActivityTimeLimitBuyRes.CreateMsg);
            // Lucky info and horn info are paired with GameMsg_S2C_GetActivityLuckyInfoRes and
            // GameMsg_S2C_GetActivityHornInfoRes. Their type names carry no Info in the horn case.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityLuckyInfoRes, GameMsg_S2C_GetActivityLuckyInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityHornRes, GameMsg_S2C_GetActivityHornInfoRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityHornRewardRes, GameMsg_S2C_GetActivityHornRewardRes.CreateMsg);
            // Day login replies, followed by the three puzzle replies.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetDayLoginInfoRes, GameMsg_S2C_GetDayLoginInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetDayLoginRewardRes, GameMsg_S2C_GetDayLoginRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetDayLoginSelectRes, GameMsg_S2C_GetDayLoginSelectRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityPuzzleRes, GameMsg_S2C_GetActivityPuzzleRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityPuzzleOpenRes, GameMsg_S2C_GetActivityPuzzleOpenRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityPuzzleRewardRes, GameMsg_S2C_GetActivityPuzzleRewardRes.CreateMsg);

            // Card replies, whose classes match the typed card handler fields.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateActivityCardInfo, GameMsg_S2C_UpdateActivityCardInfo.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityCardRewardRes, GameMsg_S2C_GetActivityCardRewardRes.CreateMsg);

            // Recharge-buy sync and reply.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RechargeBuy_SyncInfo, GameMsg_S2C_RechargeBuy_SyncInfo.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityRechargeBuyRes, GameMsg_S2C_GetActivityRechargeBuyRes.CreateMsg);

            // Treasure replies. The reward type is the C2S-named member, with the S2C class
            // GameMsg_S2C_GetActivityTreasureRewardRes.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityTreasureRes, GameMsg_S2C_GetActivityTreasureRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityTreasureCallRes, GameMsg_S2C_GetActivityTreasureCallRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_C2S_GetActivityTreasureRewardRes, GameMsg_S2C_GetActivityTreasureRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityTreasureExchangeRes, GameMsg_S2C_GetActivityTreasureExchangeRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityTreasureRankRes, GameMsg_S2C_GetActivityTreasureRankRes.CreateMsg);

            // Divine replies. The call type is paired with the class spelled
            // GameMsg_S2C_GetActivityDivineCalleRes.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityDivineRes, GameMsg_S2C_GetActivityDivineRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityDivineCallRes, GameMsg_S2C_GetActivityDivineCalleRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityDivineRewardRes, GameMsg_S2C_GetActivityDivineRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ActivityDivineSendRes, GameMsg_S2C_ActivityDivineSendRes.CreateMsg);

            // Seal replies, each paired with a class of the same name.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivitySealInfoRes, GameMsg_S2C_GetActivitySealInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivitySealRes, GameMsg_S2C_GetActivitySealRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivitySealRewardRes, GameMsg_S2C_GetActivitySealRewardRes.CreateMsg);

            // Wish and music replies, eight in all, in the same order as their dispatch branches.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityWishInfoRes, GameMsg_S2C_GetActivityWishInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityWishCallRes, GameMsg_S2C_GetActivityWishCallRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityWishDayRewardRes, GameMsg_S2C_GetActivityWishDayRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityWishBottleRewardRes, GameMsg_S2C_GetActivityWishBottleRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityMusicInfoRes, GameMsg_S2C_GetActivityMusicInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityMusicFinishRes, GameMsg_S2C_GetActivityMusicFinishRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityMusicBuyRes, GameMsg_S2C_GetActivityMusicBuyRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityMusicExchangeRes, GameMsg_S2C_GetActivityMusicExchangeRes.CreateMsg);

            // Old player replies.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityOldPlayerRes, GameMsg_S2C_GetActivityOldPlayerRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityOldPlayerRewardRes, GameMsg_S2C_GetActivityOldPlayerRewardRes.CreateMsg);

            // Wish pool replies.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityWishPoolRes, GameMsg_S2C_GetActivityWishPoolRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityWishPoolRewardRes, GameMsg_S2C_GetActivityWishPoolRewardRes.CreateMsg);

            // Egg replies, whose classes match the typed egg handler fields.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityEggRes, GameMsg_S2C_GetActivityEggRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityEggRewardRes, GameMsg_S2C_GetActivityEggRewardRes.CreateMsg);

            // Item welfare replies, whose classes match ItemWelfareInfoRes and
            // GetItemWelfareRewardRes.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ItemWelfareInfoRes, GameMsg_S2C_ItemWelfareInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetItemWelfareRewardRes, GameMsg_S2C_GetItemWelfareRewardRes.CreateMsg);

            // Ambassador and medal replies, three each.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityAmbassadorRes, GameMsg_S2C_GetActivityAmbassadorRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityAmbassadorInviteRes, GameMsg_S2C_GetActivityAmbassadorInviteRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityAmbassadorRewardRes, GameMsg_S2C_GetActivityAmbassadorRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityMedalRes, GameMsg_S2C_GetActivityMedalRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityMedalExchangeRes, GameMsg_S2C_GetActivityMedalExchangeRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityMedalRewardRes, GameMsg_S2C_GetActivityMedalRewardRes.CreateMsg);
        
            // Mystic info, buy reply and sync message.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityMysticRes, GameMsg_S2C_GetActivityMysticRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ActivityMysticBuyRes, GameMsg_S2C_ActivityMysticBuyRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SynActivityMystic, GameMsg_S2C_SynActivityMystic.CreateMsg);

            // Seven fight replies and the discount gift pair. GameMsg_S2C_GetActivitySevenFightRes
            // here must be the class DispatchMsg casts to directly, or that cast throws.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivitySevenFightRes, GameMsg_S2C_GetActivitySevenFightRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ActivitySevenFightLightRes, GameMsg_S2C_ActivitySevenFightLightRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ActivitySevenFightRewardRes, GameMsg_S2C_ActivitySevenFightRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DiscountGift_NotifyInfo, GameMsg_S2C_DiscountGift_NotifyInfo.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityDiscountGiftRes, GameMsg_S2C_GetActivityDiscountGiftRes.CreateMsg);

            // Star avenue replies with the ActivityGetStarAvenueRes-style class names. Their enum
            // members use the Activity_ prefix instead.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_GetStarAvenueRes, GameMsg_S2C_ActivityGetStarAvenueRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_SynStarAvenue, GameMsg_S2C_ActivitySynStarAvenue.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_StarAvenueRewardRes, GameMsg_S2C_ActivityStarAvenueRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_StarAvenueRankRes, GameMsg_S2C_ActivityStarAvenueRankRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_StarAvenueBuyLevelRes, GameMsg_S2C_ActivityStarAvenueBuyLevelRes.CreateMsg);

            // Item recycle replies, the typed classes of the two recycle handler fields.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_GetItemRecyleRes, GameMsg_S2C_GetItemRecyleRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_ItemRecyleRes, GameMsg_S2C_ItemRecyleRes.CreateMsg);

            // Exchange replies for the Item_ Witchshop types, followed by the sprite hatch pool
            // pair.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_WitchshopExchangeRes, GameMsg_S2C_WitchshopExchangeRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_GetWitchshopExchangeRes, GameMsg_S2C_GetWitchshopExchangeRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivitySpriteHatchPoolRes, GameMsg_S2C_GetActivitySpriteHatchPoolRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivitySpriteHatchPoolRewardRes, GameMsg_S2C_GetActivitySpriteHatchPoolRewardRes.CreateMsg);

            // Carnival info and open replies.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_CarnivalInfoRes, GameMsg_S2C_ActivityCarnivalInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_OpenCarnivalRes, GameMsg_S2C_OpenCarnivalRes.CreateMsg);

            // Purchase-shop info, refresh and exchange replies.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityPurchaseShopInfoRes, GameMsg_S2C_GetActivityPurchaseShopInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RefreshExchangeRes, GameMsg_S2C_RefreshExchangeRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ActivityPurchaseShopExchangeRes, GameMsg_S2C_ActivityPurchaseShopExchangeRes.CreateMsg);

            // AD type, reward and extra replies.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityADTypeRes, GameMsg_S2C_GetActivityADTypeRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityADRewardRes, GameMsg_S2C_GetActivityADRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetActivityADExtraRes, GameMsg_S2C_GetActivityADExtraRes.CreateMsg);

            // Dancer gift push and reward reply.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PushDancerGiftOpenInfo, GameMsg_S2C_PushDancerGiftOpenInfo.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetDancerGiftRewardRes, GameMsg_S2C_GetDancerGiftRewardRes.CreateMsg);

            // Pinenuts info, magnification, rebate and reward messages.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetPinenutsCollectionInfoRes, GameMsg_S2C_GetPinenutsCollectionInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ExtractMagnificationRes, GameMsg_S2C_ExtractMagnificationRes.CreateMsg);
            // The type member is spelled RebateMagChargeRes and the class RebateMagChangeRes; the
            // dispatch branch uses the same pairing.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RebateMagChargeRes, GameMsg_S2C_RebateMagChangeRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SendPinenutsCollectReward, GameMsg_S2C_SendPinenutsCollectionReward.CreateMsg);

            // Lucky roulette info, count reward and result reward.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetLuckyRouletteInfoRes, GameMsg_S2C_GetLuckyRouletteInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetRouletteCountRewardRes, GameMsg_S2C_GetRouletteCountRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetRouletteResultReward, GameMsg_S2C_GetRouletteResultReward.CreateMsg);

            // AD gift sync and reward reply.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncADGiftInfo, GameMsg_S2C_SyncADGiftInfo.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetADGiftRewardRes, GameMsg_S2C_GetADGiftRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.Msg_S2C_CoupleHideRes, GameMsg_S2C_CoupleHideRes.CreateMsg);

            // CatWalk info, action, rank and result replies. Each class matches the type its
            // dispatch branch converts to.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CatWalk_InfoRes, GameMsg_S2C_CatWalk_InfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CatWalk_ActionRes, GameMsg_S2C_CatWalk_ActionRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CatWalk_RankRes, GameMsg_S2C_CatWalk_RankRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CatWalk_ResultRes, GameMsg_S2C_CatWalk_ResultRes.CreateMsg);

            // Esteem guide reply and sync, then the star avenue batch reward reply, the last
            // registration.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_EsteemGuideRes, GameMsg_S2C_EsteemGuideRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncEsteemGuide, GameMsg_S2C_SyncEsteemGuide.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Activity_StarAvenueBatchRewardRes, GameMsg_S2C_Activity_StarAvenueBatchRewardRes.CreateMsg);
        }

        /// <summary>
        /// Claims a message id by its high byte alone and ignores the low byte. The answer depends
        /// only on the number, not on whether DispatchMsg has a branch for it.
        /// </summary>
        public bool ContainsMsgProcesser(UInt16 msgId)
        {
            // The mask 0xFF00 clears the low byte before the comparison. For example, 0x1A2B &
            // 0xFF00 = 0x1A00 gives true, 0x1B2B gives 0x1B00 and false, and 0x001A gives 0 and
            // false, so exactly the 256 ids from 0x1A00 to 0x1AFF match.
            return (msgId & 0xFF00) == 0x1A00;
        }

        /// <summary>
        /// Walks one if/else-if chain on msg.Type, so at most one handler field runs per call. If
        /// two enum members ever shared a value, only the earlier branch would be reached. A
        /// matched type with a null handler is dropped with no log, and handler exceptions are not
        /// caught, so they propagate to the caller. msg is dereferenced at once, so a null msg
        /// throws NullReferenceException.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg)
        {
            // Each branch compares msg.Type again from the top, so branch order changes only how
            // many comparisons a late type costs, not which handler runs.
            if (msg.Type == GameMsgType.MSG_S2C_Activity_GetOpenInfo)
            {
                // The null test is required because invoking a null delegate throws
                // NullReferenceException. With no subscriber the message is silently discarded.
                if (GetOpeningIdsHandler != null)
                {
                    // Untyped call: the handler receives the GameMsgBase reference unchanged, as
                    // object.
                    GetOpeningIdsHandler(msg);
                }
            }

            else if (msg.Type == GameMsgType.MSG_S2C_Activity_GetAcumLoginInfo) {
                // Same untyped pattern. Only the accumulated login info subscriber runs for this
                // type.
                if (GetAcumLoginInfoHandler != null)
                {
                    GetAcumLoginInfoHandler(msg);
                }
            }

            else if (msg.Type == GameMsgType.MSG_S2C_Activity_GetAcumLoginReward) {
                // The reward reply of accumulated login goes to its own field, separate from the
                // info handler above.
                if (GetAcumLoginRewardHandler != null)
                {
                    GetAcumLoginRewardHandler(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Activity_GetSevenDayInfoRes) {
                // Seven-day info goes to GetSevenDayInfoHandler unconverted.
                if (GetSevenDayInfoHandler != null)
                {
                    GetSevenDayInfoHandler(msg);
                }
            }

            else if (msg.Type == GameMsgType.MSG_S2C_Activity_GetSevenDayRewardRes) {
                // Seven-day reward goes to GetSevenDayRewardHandler unconverted.
                if (GetSevenDayRewardHandler != null)
                {
                    GetSevenDayRewardHandler(msg);
                }
            }


            else if (msg.Type == GameMsgType.MSG_S2C_Activity_GetActivityLevelInfoRes) {
                // Level info and level reward are handled by separate fields, both untyped.
                if (GetActivityLevelInfoHandler != null) {
                    GetActivityLevelInfoHandler(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_C2S_Activity_GetActivityLevelRewardRes) {
                // Matched by the C2S-named member, the one RegMsgConstruct pairs with this reward
                // class.
                if (GetActivityLevelRewardHandler != null) {
                    GetActivityLevelRewardHandler(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Activity_GetActivityPowerInfoRes) {
                // Power info and reward follow the same untyped pattern.
                if (GetActivityPowerInfoHandler != null) {
                    GetActivityPowerInfoHandler(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Activity_GetActivityPowerRewardRes) {
                if (GetActivityPowerRewardHandler != null) {
                    GetActivityPowerRewardHandler(msg);
                }
            }

            else if (msg.Type == GameMsgType.MSG_S2C_Activity_GetActivityExchangeInfoRes) {
                // First typed branch. as yields null instead of throwing when msg is another
                // class, and the handler is still invoked with that null.
                if (GetActivityExchangeInfoHandler != null) {
                    GetActivityExchangeInfoHandler(msg as GameMsg_S2C_Activity_GetActivityExchangeInfoRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Activity_GetActivityExchangeRewardRes) {
                if (GetActivityExchangeRewardHandler != null) {
                    // The exchange reward reply is converted the same way before the call.
                    GetActivityExchangeRewardHandler(msg as GameMsg_S2C_Activity_GetActivityExchangeRewardRes);
                }
            }

            else if (msg.Type == GameMsgType.MSG_S2C_Activity_GetActivityConsumeInfoRes)
            {
                // Consume replies are passed without conversion.
                if (GetActivityConsumeInfoHandler != null) {
                    GetActivityConsumeInfoHandler(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Activity_GetActivityConsumeRewardRes)
            {
                if (GetActivityConsumeRewardHandler != null) {
                    GetActivityConsumeRewardHandler(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Facebook_SyncInfo)
            {
                // null != FacebookSyncInfoHandler is the same test as the others. The typed
                // conversion sits inside the check, so it costs nothing without a subscriber.
                if (null != FacebookSyncInfoHandler)
                {
                    var syncMsg = msg as GameMsg_S2C_Facebook_SynInfo;
                    FacebookSyncInfoHandler(syncMsg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_C2S_GetFacebookShareReward)
            {
                // Any message dispatched with the C2S share-reward type is routed here, converted
                // to the C2S class.
                if (null != GetFacebookShareReward)
                {
                    var getMsg = msg as GameMsg_C2S_GetFacebookShareReward;
                    GetFacebookShareReward(getMsg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetFacebookShareRewardRes)
            {
                // The share reward reply is converted to GameMsg_S2C_GetFacebookShareRewardRes; a
                // mismatch gives null.
                if (null != GetFacebookShareRewardRes)
                {
                    var recMsg = msg as GameMsg_S2C_GetFacebookShareRewardRes;
                    GetFacebookShareRewardRes(recMsg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetGiftCodeRewardRes)
            {
                // Gift code reward reply, untyped.
                if(GetGiftCodeRewardRes != null) {
                    GetGiftCodeRewardRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityChargeInfoRes)
            {
                // Charge info and reward replies, both untyped.
                if(GetActivityChargeInfoRes != null) {
                    GetActivityChargeInfoRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityChargeRewardRes)
            {
                if(GetActivityChargeRewardRes != null) {
                    GetActivityChargeRewardRes(msg);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_GetActivityTextInfoRes)
            {
                // Text info reply, untyped.
                if(GetActivityTextInfoRes != null)
                {
                    GetActivityTextInfoRes(msg);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_GetActivityOnlineInfoRes)
            {
                // Online info and online reward replies, handled by separate fields.
                if(GetActivityOnlineInfoRes != null)
                {
                    GetActivityOnlineInfoRes(msg);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_GetActivityOnlineRewardRes)
            {
                if(GetActivityOnlineRewardRes != null)
                {
                    GetActivityOnlineRewardRes(msg);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_GetDailyChargeInfoRes)
            {
                // The DailyChargeInfo message type goes to the field named
                // GetActivityDailyChargeInfoRes.
                if(GetActivityDailyChargeInfoRes != null)
                {
                    GetActivityDailyChargeInfoRes(msg);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_GetDailyChargeRewardRes)
            {
                if(GetActivityDailyChargeRewardRes != null)
                {
                    GetActivityDailyChargeRewardRes(msg);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_GetCumulativDailyChargeRewardRes)
            {
                // The cumulative type name lacks an e (Cumulativ) while the field is spelled
                // Cumulative. The branch connects them.
                if(GetActivityCumulativeDailyChargeRewardRes != null)
                {
                    GetActivityCumulativeDailyChargeRewardRes(msg);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_GetActivityCompensationInfoRes)
            {
                // Compensation info reply, untyped.
                if(GetActivityCompensationInfoRes != null)
                {
                    GetActivityCompensationInfoRes(msg);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_GetActivityCompensationRes)
            {
                // The reward handler is matched by MSG_S2C_GetActivityCompensationRes, the type
                // without Reward in its name.
                if(GetActivityCompensationRewardRes != null)
                {
                    GetActivityCompensationRewardRes(msg);
                }
            }
            else if(msg.Type == GameMsgType.GameMsg_S2C_GetActivityTimeLimitBuyRes)
            {
                // The time-limit-buy branches compare against the GameMsg_-prefixed enum members.
                if(GetActTimeLimitBuyInfoRes != null)
                {
                    GetActTimeLimitBuyInfoRes(msg);
                }
            }
            else if(msg.Type == GameMsgType.GameMsg_S2C_DoActivityTimeLimitBuyRes)
            {
                // The DoActivityTimeLimitBuyRes type goes to the field named
                // GetActTimeLimitBuyRewardRes.
                if(GetActTimeLimitBuyRewardRes != null)
                {
                    GetActTimeLimitBuyRewardRes(msg);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_GetActivityLuckyInfoRes)
            {
                // The lucky info type goes to GetActLuckInfoRes.
                if(GetActLuckInfoRes != null) {
                    GetActLuckInfoRes(msg);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_GetActivityHornRes)
            {
				// The horn info type, MSG_S2C_GetActivityHornRes, goes to GetActHornInfoRes.
				if(GetActHornInfoRes != null) {
					GetActHornInfoRes(msg);
				}
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityHornRewardRes)
			{
				// The horn reward reply goes to GetActHornRewardRes.
				if(GetActHornRewardRes != null) {
					GetActHornRewardRes(msg);
				}
			}
            else if (msg.Type == GameMsgType.MSG_S2C_GetDayLoginInfoRes)
            {
                // Day login info, reward and select replies each have their own field.
                if(GetDayLoginInfoRes != null) {
                    GetDayLoginInfoRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetDayLoginRewardRes)
            {
                if(GetDayLoginRewardRes != null) {
                    GetDayLoginRewardRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetDayLoginSelectRes)
            {
                if (GetDayLoginSelectRes != null) {
                    GetDayLoginSelectRes(msg);
                }
            }

            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityPuzzleRes) {
                // Puzzle info, open and reward replies, untyped.
                if (GetActPuzzleRes != null) { 
                    GetActPuzzleRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityPuzzleOpenRes) { 
                if (GetActPuzzleOpenRes != null) { 
                    GetActPuzzleOpenRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityPuzzleRewardRes) {
                if (GetActPuzzleRewardRes != null) { 
                    GetActPuzzleRewardRes(msg);
                }
            }

            else if (msg.Type == GameMsgType.MSG_S2C_UpdateActivityCardInfo) { 
                // The card info update is converted to GameMsg_S2C_UpdateActivityCardInfo with as.
                if (UpdateActivityCardInfo != null) {
                    UpdateActivityCardInfo(msg as GameMsg_S2C_UpdateActivityCardInfo);
                }
            }

            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityCardRewardRes) { 
                // The card reward reply is converted with as to its class.
                if (GetActivityCardRewardRes != null) {
                    GetActivityCardRewardRes(msg as GameMsg_S2C_GetActivityCardRewardRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_RechargeBuy_SyncInfo) { 
                // Recharge-buy sync is passed untyped to SyncRechargeBuyInfo.
                if (SyncRechargeBuyInfo != null) {
                    SyncRechargeBuyInfo(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityRechargeBuyRes) { 
                // The recharge-buy reply goes to GetActRechargeBuyRes.
                if (GetActRechargeBuyRes != null) { 
                    GetActRechargeBuyRes(msg);
                }
            }
            // 藏宝图-------------------------------
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityTreasureRes)
            {
                // Treasure info and call replies, untyped.
                if(GetActivityTreasureRes != null)
                {
                    GetActivityTreasureRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityTreasureCallRes)
            {
                if(GetActivityTreasureCallRes != null)
                {
                    GetActivityTreasureCallRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_C2S_GetActivityTreasureRewardRes) { 
                if (GetActivityTreasureRewardRes != null) { 
                    GetActivityTreasureRewardRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityTreasureExchangeRes) { 
                // Treasure exchange and rank replies, untyped.
                if (GetActivityTreasureExchangeRes != null) { 
                    GetActivityTreasureExchangeRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityTreasureRankRes) { 
                if (GetActivityTreasureRankRes != null) { 
                    GetActivityTreasureRankRes(msg);
                }
            }
            // 阴阳卦-------------------------------
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityDivineRes) { 
                // Divine info reply, untyped.
                if (GetActivityDivineRes != null) { 
                    GetActivityDivineRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityDivineCallRes) { 
                // The Call type feeds the field spelled Calle. Renaming one side needs this branch
                // updated too.
                if (GetActivityDivineCalleRes != null) { 
                    GetActivityDivineCalleRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityDivineRewardRes) { 
                // Divine reward and send replies, untyped.
                if (GetActivityDivineRewardRes != null) { 
                    GetActivityDivineRewardRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ActivityDivineSendRes) { 
                if (ActivityDivineSendRes != null) { 
                    ActivityDivineSendRes(msg);
                }
            }
            // 印章-------------------------------
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivitySealInfoRes) { 
                // Seal info, seal and seal reward replies, untyped.
                if (GetActivitySealInfoRes != null) { 
                    GetActivitySealInfoRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivitySealRes) { 
                if (GetActivitySealRes != null) { 
                    GetActivitySealRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivitySealRewardRes) { 
                if (GetActivitySealRewardRes != null) { 
                    GetActivitySealRewardRes(msg);
                }
            }
            // 许愿瓶-------------------------------
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityWishInfoRes) { 
                // Wish info and call replies.
                if (GetActivityWishInfoRes != null) { 
                    GetActivityWishInfoRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityWishCallRes) { 
                if (GetActivityWishCallRes != null) { 
                    GetActivityWishCallRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityWishDayRewardRes) { 
                // Wish day reward and bottle reward replies.
                if (GetActivityWishDayRewardRes != null) { 
                    GetActivityWishDayRewardRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityWishBottleRewardRes) { 
                if (GetActivityWishBottleRewardRes != null) { 
                    GetActivityWishBottleRewardRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityMusicInfoRes) { 
                // Music info and finish replies.
                if (GetActivityMusicInfoRes != null) { 
                    GetActivityMusicInfoRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityMusicFinishRes) { 
                if (GetActivityMusicFinishRes != null) { 
                    GetActivityMusicFinishRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityMusicBuyRes) { 
                // Music buy and exchange replies.
                if (GetActivityMusicBuyRes != null) { 
                    GetActivityMusicBuyRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityMusicExchangeRes) { 
                if (GetActivityMusicExchangeRes != null) { 
                    GetActivityMusicExchangeRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityOldPlayerRes)
            {
                // Old player replies, untyped.
                if(GetActivityOldPlayerRes != null)
                {
                    GetActivityOldPlayerRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityOldPlayerRewardRes)
            {
                if(GetActivityOldPlayerRewardRes != null)
                {
                    GetActivityOldPlayerRewardRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityWishPoolRes)
            {
                // Wish pool replies, untyped.
                if(GetActivityWishPoolRes != null)
                {
                    GetActivityWishPoolRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityWishPoolRewardRes)
            {
                if(GetActivityWishPoolRewardRes != null)
                {
                    GetActivityWishPoolRewardRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityEggRes)
            {
                // Egg info is converted with as to the class of the typed field.
                if(GetActivityEggRes != null)
                {
                    GetActivityEggRes(msg as GameMsg_S2C_GetActivityEggRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityEggRewardRes)
            {
                // The egg reward is converted with as; a mismatch gives the handler null.
                if(GetActivityEggRewardRes != null)
                {
                    GetActivityEggRewardRes(msg as GameMsg_S2C_GetActivityEggRewardRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityAmbassadorRes)
            {
                // Ambassador info, invite and reward replies, untyped.
                if(GetActivityAmbassadorRes != null)
                {
                    GetActivityAmbassadorRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityAmbassadorInviteRes)
            {
                if(GetActivityAmbassadorInviteRes != null)
                {
                    GetActivityAmbassadorInviteRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityAmbassadorRewardRes)
            {
                if(GetActivityAmbassadorRewardRes != null)
                {
                    GetActivityAmbassadorRewardRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityMedalRes)
            {
                // Medal info, exchange and reward replies, untyped.
                if (GetActivityMedalRes != null)
                {
                    GetActivityMedalRes(msg);
                }            
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityMedalExchangeRes)
            {
                if (GetActivityMedalExchangeRes != null)
                {
                    GetActivityMedalExchangeRes(msg);
                }            
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityMedalRewardRes)
            {
                if (GetActivityMedalRewardRes != null)
                {
                    GetActivityMedalRewardRes(msg);
                }            
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityMysticRes)
            {
                // Mystic info reply, untyped.
                if (GetActivityMysticRes != null)
                {
                    GetActivityMysticRes(msg);
                }            
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ActivityMysticBuyRes)
            {
                // Mystic buy reply, untyped.
                if (ActivityMysticBuyRes != null)
                {
                    ActivityMysticBuyRes(msg);
                }            
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SynActivityMystic)
            {
                // The mystic sync message goes to SynActivityMystic unconverted.
                if (SynActivityMystic != null)
                {
                    SynActivityMystic(msg);
                }            
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivitySevenFightRes) { 
                // The only direct cast in the chain. A message object of another class throws
                // InvalidCastException here, before the handler runs.
                if (GetActivitySevenFightRes != null) {
                    GetActivitySevenFightRes((GameMsg_S2C_GetActivitySevenFightRes)msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ActivitySevenFightLightRes)
            {
                // The light and reward replies of seven fight are passed untyped, unlike the info
                // reply above.
                if (ActivitySevenFightLightRes != null) {
                    ActivitySevenFightLightRes(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ActivitySevenFightRewardRes)
            {
                if (ActivitySevenFightRewardRes != null) {
                    ActivitySevenFightRewardRes(msg);
                }
            }

            else if (msg.Type == GameMsgType.MSG_S2C_DiscountGift_NotifyInfo) {
                // The discount gift notify and reply are converted with as.
                if (DiscountGift_NotifyInfo != null) {
                    DiscountGift_NotifyInfo(msg as GameMsg_S2C_DiscountGift_NotifyInfo);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityDiscountGiftRes) {
                if (GetActivityDiscountGiftRes != null) {
                    GetActivityDiscountGiftRes(msg as GameMsg_S2C_GetActivityDiscountGiftRes);
                }
            }

            //===================== 星途
            else if (msg.Type == GameMsgType.MSG_S2C_Activity_GetStarAvenueRes) {
                // The star avenue get reply is converted to GameMsg_S2C_ActivityGetStarAvenueRes.
                if (GetActivityStarAvenueRes != null) {
                    GetActivityStarAvenueRes(msg as GameMsg_S2C_ActivityGetStarAvenueRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Activity_SynStarAvenue) { 
                // The star avenue sync goes to the handler named OnActivitySynStarAvenue.
                if (OnActivitySynStarAvenue != null) {
                    OnActivitySynStarAvenue(msg as GameMsg_S2C_ActivitySynStarAvenue);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Activity_StarAvenueRewardRes) {
                // Star avenue reward, rank and buy-level replies, each converted with as.
                if (GetActivityStarAvenueRewardRes != null) {
                    GetActivityStarAvenueRewardRes(msg as GameMsg_S2C_ActivityStarAvenueRewardRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Activity_StarAvenueRankRes) {
                if (GetActivityStarAvenueRankRes != null) {
                    GetActivityStarAvenueRankRes(msg as GameMsg_S2C_ActivityStarAvenueRankRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Activity_StarAvenueBuyLevelRes) {
                if (ActivityStarAvenueBuyLevelRes != null) {
                    ActivityStarAvenueBuyLevelRes(msg as GameMsg_S2C_ActivityStarAvenueBuyLevelRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Activity_GetItemRecyleRes) {
                // The GetItemRecyle type goes to onIdolRoadActivityGetItemRecyleHandle.
                if (onIdolRoadActivityGetItemRecyleHandle != null) {
                    onIdolRoadActivityGetItemRecyleHandle(msg as GameMsg_S2C_GetItemRecyleRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Activity_ItemRecyleRes) {
                // The ItemRecyle type goes to the field spelled
                // onIdolRoadActivityItemRecycleHandle.
                if (onIdolRoadActivityItemRecycleHandle != null) {
                    onIdolRoadActivityItemRecycleHandle(msg as GameMsg_S2C_ItemRecyleRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_WitchshopExchangeRes) {
                // The WitchshopExchange reply goes to GetBusinessExchangeRes.
                if (GetBusinessExchangeRes != null){
                    GetBusinessExchangeRes(msg as GameMsg_S2C_WitchshopExchangeRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_GetWitchshopExchangeRes) {
                // The GetWitchshopExchange reply goes to GetBusinessExchangeAllInfoRes.
                if (GetBusinessExchangeAllInfoRes != null)
                {
                    GetBusinessExchangeAllInfoRes(msg as GameMsg_S2C_GetWitchshopExchangeRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivitySpriteHatchPoolRes) {
                // Sprite hatch pool info and reward replies, typed.
                if (OnGetActivitySpriteHatchPoolRes != null) {
                    OnGetActivitySpriteHatchPoolRes(msg as GameMsg_S2C_GetActivitySpriteHatchPoolRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivitySpriteHatchPoolRewardRes) {
                if (OnGetActivitySpriteHatchPoolRewardRes != null) {
                    OnGetActivitySpriteHatchPoolRewardRes(msg as GameMsg_S2C_GetActivitySpriteHatchPoolRewardRes);
                }
            }
            //===================== 狂欢活动
            else if (msg.Type == GameMsgType.MSG_S2C_Activity_CarnivalInfoRes)
            {
                // The carnival info reply goes to isOpenCarnivalActivity as
                // GameMsg_S2C_ActivityCarnivalInfoRes.
                if (isOpenCarnivalActivity != null)
                {
                    isOpenCarnivalActivity(msg as GameMsg_S2C_ActivityCarnivalInfoRes);
                }
            }

            else if (msg.Type == GameMsgType.MSG_S2C_Activity_OpenCarnivalRes)
            {
                // The open carnival reply goes to openCarnivalActivityHandle.
                if (openCarnivalActivityHandle != null)
                {
                    openCarnivalActivityHandle(msg as GameMsg_S2C_OpenCarnivalRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityPurchaseShopInfoRes)
            {
                // The purchase-shop info reply goes to its OnSendMsg_ field.
                if (OnSendMsg_GetActivityPurchaseShopInfoRes != null)
                {
                    OnSendMsg_GetActivityPurchaseShopInfoRes(msg as GameMsg_S2C_GetActivityPurchaseShopInfoRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_RefreshExchangeRes)
            {
                // The refresh exchange reply goes to OnSendMsg_RefreshActivityPurchaseShopInfoRes.
                if (OnSendMsg_RefreshActivityPurchaseShopInfoRes != null)
                {
                    OnSendMsg_RefreshActivityPurchaseShopInfoRes(msg as GameMsg_S2C_RefreshExchangeRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ActivityPurchaseShopExchangeRes)
            {
                // The purchase-shop exchange reply goes to
                // OnSendMsg_ExchangeActivityPurchaseShopInfoRes.
                if (OnSendMsg_ExchangeActivityPurchaseShopInfoRes != null)
                {
                    OnSendMsg_ExchangeActivityPurchaseShopInfoRes(msg as GameMsg_S2C_ActivityPurchaseShopExchangeRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_NationRebateChargeRes)
            {
                // The nation rebate charge reply is converted with as to
                // GameMsg_S2C_NationRebateChargeRes.
                if (OnSendMsg_GetNationRebateChargeRes != null)
                {
                    OnSendMsg_GetNationRebateChargeRes(msg as GameMsg_S2C_NationRebateChargeRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityADTypeRes)
            {
                // AD type, reward and extra replies, each typed.
                if (OnGetActivityADTypeRes != null)
                {
                    OnGetActivityADTypeRes(msg as GameMsg_S2C_GetActivityADTypeRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityADRewardRes)
            {
                if (OnGetActivityADRewardRes != null)
                {
                    OnGetActivityADRewardRes(msg as GameMsg_S2C_GetActivityADRewardRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetActivityADExtraRes)
            {
                if (OnGetActivityADExtraRes != null)
                {
                    OnGetActivityADExtraRes(msg as GameMsg_S2C_GetActivityADExtraRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_PushDancerGiftOpenInfo)
            {
                // The dancer gift push goes to the field named
                // OnSendMsg_GetActivityDancerGiftInfoRes.
                if (OnSendMsg_GetActivityDancerGiftInfoRes != null) {
                    OnSendMsg_GetActivityDancerGiftInfoRes(msg as GameMsg_S2C_PushDancerGiftOpenInfo);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetDancerGiftRewardRes)
            {
                // The dancer gift reward reply, typed.
                if (OnSendMsg_GetDancerGiftRewardRes != null) {
                    OnSendMsg_GetDancerGiftRewardRes(msg as GameMsg_S2C_GetDancerGiftRewardRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetPinenutsCollectionInfoRes)
            {
                // Pinenuts info and magnification replies, typed.
                if (OnSendMsg_GetPinenutsCollectionInfoRes != null) {
                    OnSendMsg_GetPinenutsCollectionInfoRes(msg as GameMsg_S2C_GetPinenutsCollectionInfoRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ExtractMagnificationRes)
            {
                if (OnSendMsg_ExtractMagnificationRes != null) {
                    OnSendMsg_ExtractMagnificationRes(msg as GameMsg_S2C_ExtractMagnificationRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_RebateMagChargeRes)
            {
                // The enum member says Charge and the class says Change; this branch pairs
                // MSG_S2C_RebateMagChargeRes with GameMsg_S2C_RebateMagChangeRes.
                if (OnSendMsg_GetRebateMagChangeRes != null)
                {
                    OnSendMsg_GetRebateMagChangeRes(msg as GameMsg_S2C_RebateMagChangeRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SendPinenutsCollectReward)
            {
                // The pinenuts reward message goes to SendPinenutsCollectRewardHandle.
                if (SendPinenutsCollectRewardHandle != null) {
                    SendPinenutsCollectRewardHandle(msg as GameMsg_S2C_SendPinenutsCollectionReward);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetLuckyRouletteInfoRes)
            {
                // Roulette info, count reward and result reward, each typed.
                if (OnSendMsg_GetLuckyRouletteInfoRes != null) {
                    OnSendMsg_GetLuckyRouletteInfoRes(msg as GameMsg_S2C_GetLuckyRouletteInfoRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetRouletteCountRewardRes)
            {
                if (OnSendMsg_GetRouletteCountRewardRes != null) {
                    OnSendMsg_GetRouletteCountRewardRes(msg as GameMsg_S2C_GetRouletteCountRewardRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetRouletteResultReward)
            {
                if (OnSendMsg_GetRouletteResultReward != null) {
                    OnSendMsg_GetRouletteResultReward(msg as GameMsg_S2C_GetRouletteResultReward);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SyncADGiftInfo)
            {
                // The AD gift sync goes to OnSendMsg_GetADGiftInfo.
                if (OnSendMsg_GetADGiftInfo != null) {
                    OnSendMsg_GetADGiftInfo(msg as GameMsg_S2C_SyncADGiftInfo);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetADGiftRewardRes)
            {
                // The AD gift reward reply goes to OnSendMsg_GetADGiftReward.
                if (OnSendMsg_GetADGiftReward != null) {
                    OnSendMsg_GetADGiftReward(msg as GameMsg_S2C_GetADGiftRewardRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ItemWelfareInfoRes)
            {
                // The item welfare info reply is converted with as, even though its field is
                // declared far above.
                if (ItemWelfareInfoRes != null) {
                    ItemWelfareInfoRes(msg as GameMsg_S2C_ItemWelfareInfoRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetItemWelfareRewardRes)
            {
                // The item welfare reward reply, typed.
                if (GetItemWelfareRewardRes != null) {
                    GetItemWelfareRewardRes(msg as GameMsg_S2C_GetItemWelfareRewardRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_CatWalk_RankRes)
            {
                // info is computed before the null check. as never throws, so with no handler the
                // conversion result is simply dropped.
                GameMsg_S2C_CatWalk_RankRes info = msg as GameMsg_S2C_CatWalk_RankRes;
                if(OnCatWalkRankRes != null)
                {
                    OnCatWalkRankRes(info);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_CatWalk_ResultRes)
            {
                // The same early conversion happens for the result reply.
                GameMsg_S2C_CatWalk_ResultRes info = msg as GameMsg_S2C_CatWalk_ResultRes;
                if(OnCatWalkResultRes != null)
                {
                    OnCatWalkResultRes(info);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_CatWalk_InfoRes)
            {
                // CatWalk info reply, converted inside the null check.
                if(OnSendMsg_CatWalk_InfoRes != null)
                {
                    OnSendMsg_CatWalk_InfoRes(msg as GameMsg_S2C_CatWalk_InfoRes);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_CatWalk_ActionRes)
            {
                // CatWalk action reply, converted inside the null check.
                if(OnSendMsg_CatWalk_ActionRes != null)
                {
                    OnSendMsg_CatWalk_ActionRes(msg as GameMsg_S2C_CatWalk_ActionRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Activity_StarAvenueBatchRewardRes)
            {
                // This branch sits apart from the other star avenue branches. Its position in the
                // chain does not change which handler runs.
                if(ActivityStarAvenueBatchRewardRes != null)
                {
                    ActivityStarAvenueBatchRewardRes(msg as GameMsg_S2C_Activity_StarAvenueBatchRewardRes);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_SyncEsteemGuide)
            {
                // The esteem guide sync message goes to OnSyncEsteemGuide.
                if (OnSyncEsteemGuide != null)
                {
                    OnSyncEsteemGuide(msg as GameMsg_S2C_SyncEsteemGuide);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_EsteemGuideRes)
            {
                // The esteem guide reply goes to OnSendMsg_EsteemGuideRes.
                if(OnSendMsg_EsteemGuideRes != null)
                {
                    OnSendMsg_EsteemGuideRes(msg as GameMsg_S2C_EsteemGuideRes);
                }
            }
            else {
                // Reached only when msg.Type equals none of the types above, whatever
                // ContainsMsgProcesser said about the message id. No handler runs; the CTrace
                // singleton's warn fills {0} with msg.Type and {1} with msg.MsgId.
                CSingleton<Network.Utility.CTrace>.Singleton.warn("ActivityMsgProgresser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
    }
}
