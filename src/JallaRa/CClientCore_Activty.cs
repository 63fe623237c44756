/*
 * Client-side request helpers for a set of game activities, each turning a call into an outgoing
 * message and pairing it with a reply handler. Most methods build a C2S message, or take one the
 * caller has built, and pass it to CGameClient.Singleton.net.SendMessage. They store the caller's
 * callback in a named slot on CGameClient.Singleton.activityMsgProcesser, which is the state all
 * these methods share. Each slot holds one delegate, so a later call for the same feature replaces
 * the callback stored by an earlier one. Methods prefixed Reg only fill a slot and send nothing,
 * so for split pairs such as the seven-fight query, registering first fills the slot before the
 * request goes out.
 */
using System;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public partial class CClientCore
    {
        /// <summary>
        /// Sends an empty wish-info request; onReturn is typed as object, so the reply reaches the
        /// handler untyped rather than as a specific S2C message type.
        /// </summary>
        public void SendMsg_GetActivityWishInfo(System.Action<object> onReturn)
        {
            GameMsg_C2S_GetActivityWishInfo msg = new GameMsg_C2S_GetActivityWishInfo();
            CGameClient.Singleton.net.SendMessage(msg);
            // The callback is stored after the send, and plain assignment replaces any handler
            // still held from an earlier call, so two overlapping wish-info requests leave only
            // the second callback in the slot.
            CGameClient.Singleton.activityMsgProcesser.GetActivityWishInfoRes = onReturn;
        }

        /// <summary>
        /// count is passed unchanged as a uint into the message constructor.
        /// </summary>
        public void SendMsg_GetActivityWishCall(uint count, System.Action<object> onReturn)
        {
            GameMsg_C2S_GetActivityWishCall msg = new GameMsg_C2S_GetActivityWishCall(count);
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityWishCallRes = onReturn;
        }

        public void SendMsg_GetActivityWishDayReward(int id, System.Action<object> onReturn)
        {
            // The explicit cast keeps only the low eight bits of id in the default unchecked
            // context: id 5 stays 5, id 300 becomes 44, and -1 becomes 255.
            GameMsg_C2S_GetActivityWishDayReward msg = new GameMsg_C2S_GetActivityWishDayReward((byte)id);
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityWishDayRewardRes = onReturn;
        }

        public void SendMsg_GetActivityWishBottleReward(int id, System.Action<object> onReturn)
        {
            // Same narrowing as the day-reward request: an id outside 0..255 wraps modulo 256
            // before it is sent, so 256 goes out as 0.
            GameMsg_C2S_GetActivityWishBottleReward msg = new GameMsg_C2S_GetActivityWishBottleReward((byte)id);
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityWishBottleRewardRes = onReturn;
        }

        public void SendMsg_GetActivityMusicInfo(System.Action<object> onReturn)
        {
            GameMsg_C2S_GetActivityMusicInfo msg = new GameMsg_C2S_GetActivityMusicInfo();
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityMusicInfoRes = onReturn;
        }

        /// <summary>
        /// Sends the finish message without a callback; its reply handler comes from
        /// RegMsg_GetActivityMusicFinishRes, which runs separately from this send.
        /// </summary>
        public void SendMsg_GetActivityMusicFinish(uint musicID)
        {
            GameMsg_C2S_GetActivityMusicFinish msg = new GameMsg_C2S_GetActivityMusicFinish(musicID);
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Only fills the music-finish reply slot and sends nothing; nothing in this method clears
        /// the slot, so the handler stays until another registration overwrites it.
        /// </summary>
        public void RegMsg_GetActivityMusicFinishRes(System.Action<object> onReturn)
        {
            CGameClient.Singleton.activityMsgProcesser.GetActivityMusicFinishRes = onReturn;
        }

        /// <summary>
        /// musicId and count go into the message as given; count is a byte, so callers can pass at
        /// most 255.
        /// </summary>
        public void SendMsg_GetActivityMusicBuy(uint musicId, byte count, System.Action<object> onReturn)
        {
            GameMsg_C2S_GetActivityMusicBuy msg = new GameMsg_C2S_GetActivityMusicBuy(musicId, count);
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityMusicBuyRes = onReturn;
        }

        /// <summary>
        /// exchangeId is a ushort, which limits the value a caller can pass to 0..65535.
        /// </summary>
        public void SendMsg_GetActivityMusicExchange(ushort exchangeId, System.Action<object> onReturn)
        {
            GameMsg_C2S_GetActivityMusicExchange msg = new GameMsg_C2S_GetActivityMusicExchange(exchangeId);
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityMusicExchangeRes = onReturn;
        }

        public void SendMsg_GetActivityOldPlayer(System.Action<object> onReturn)
        {
            GameMsg_C2S_GetActivityOldPlayer msg = new GameMsg_C2S_GetActivityOldPlayer();
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityOldPlayerRes = onReturn;
        }

        /// <summary>
        /// days travels as a byte in the reward message, with no narrowing here because the
        /// parameter is already a byte.
        /// </summary>
        public void SendMsg_GetActivityOldPlayerReward(byte days, System.Action<object> onReturn)
        {
            GameMsg_C2S_GetActivityOldPlayerReward msg = new GameMsg_C2S_GetActivityOldPlayerReward(days);
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityOldPlayerRewardRes = onReturn;
        }

        /// <summary>
        /// The ActWish method name still builds GetActivityWishPool messages and fills the
        /// GetActivityWishPoolRes slot.
        /// </summary>
        public void SendMsg_GetActWishPool(System.Action<object> onReturn)
        {
            GameMsg_C2S_GetActivityWishPool msg = new GameMsg_C2S_GetActivityWishPool();
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityWishPoolRes = onReturn;
        }

        /// <summary>
        /// Pool reward claim; it uses its own slot, separate from the pool query above, so a
        /// pending pool-info callback is not displaced by this call.
        /// </summary>
        public void SendMsg_GetActWishPoolReward(byte id, System.Action<object> onReturn)
        {
            GameMsg_C2S_GetActivityWishPoolReward msg = new GameMsg_C2S_GetActivityWishPoolReward(id);
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityWishPoolRewardRes = onReturn;
        }

        /// <summary>
        /// Unlike the earlier helpers, the egg requests take typed callbacks, so the reply arrives
        /// as GameMsg_S2C_GetActivityEggRes without going through object.
        /// </summary>
        public void SendMsg_GetActivityEgg(System.Action<GameMsg_S2C_GetActivityEggRes> onReturn)
        {
            GameMsg_C2S_GetActivityEgg msg = new GameMsg_C2S_GetActivityEgg();
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityEggRes = onReturn;
        }

        public void SendMsg_GetActivityEggReward(byte id, System.Action<GameMsg_S2C_GetActivityEggRewardRes> onReturn)
        {
            GameMsg_C2S_GetActivityEggReward msg = new GameMsg_C2S_GetActivityEggReward(id);
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityEggRewardRes = onReturn;
        }

        #region ActivityAmbassador
        /// <summary>
        /// Ambassador info request: an empty message and an untyped callback, stored after the send
        /// like the wish helpers.
        /// </summary>
        public void SendMsg_GetActivityAmbassador(System.Action<object> onReturn)
        {
            GameMsg_C2S_GetActivityAmbassador msg = new GameMsg_C2S_GetActivityAmbassador();
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityAmbassadorRes = onReturn;
        }

        /// <summary>
        /// inviterKey is forwarded as the message's only constructor argument.
        /// </summary>
        public void SendMsg_GetActivityAmbassadorInvite(uint inviterKey, System.Action<object> onReturn)
        {
            GameMsg_C2S_GetActivityAmbassadorInvite msg = new GameMsg_C2S_GetActivityAmbassadorInvite(inviterKey);
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityAmbassadorInviteRes = onReturn;
        }

        /// <summary>
        /// The reward id is already a byte, so it is sent unchanged.
        /// </summary>
        public void SendMsg_GetActivityAmbassadorReward(byte id, System.Action<object> onReturn)
        {
            GameMsg_C2S_GetActivityAmbassadorReward msg = new GameMsg_C2S_GetActivityAmbassadorReward(id);
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityAmbassadorRewardRes = onReturn;
        }
        #endregion

        #region ActivityMedal
        public void SendMsg_GetActivityMedal(System.Action<object> onReturn)
        {
            GameMsg_C2S_GetActivityMedal msg = new GameMsg_C2S_GetActivityMedal();
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityMedalRes = onReturn;
        }

        /// <summary>
        /// The exchange id byte is forwarded as given, and the callback fills a slot distinct from
        /// the medal info query.
        /// </summary>
        public void SendMsg_GetActivityMedalExchange(byte id, System.Action<object> onReturn)
        {
            GameMsg_C2S_GetActivityMedalExchange msg = new GameMsg_C2S_GetActivityMedalExchange(id);
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityMedalExchangeRes = onReturn;
        }

        /// <summary>
        /// Registers the medal-reward handler without sending any request, so this slot is filled
        /// independently of the info and exchange calls.
        /// </summary>
        public void RegMsg_GetActivityMedalRewardRes(System.Action<object> onReturn)
        {
            CGameClient.Singleton.activityMsgProcesser.GetActivityMedalRewardRes = onReturn;
        }
        #endregion


        #region ActivityMystic


        /// <summary>
        /// Mystic info request; the untyped callback is stored after the send.
        /// </summary>
        public void SendMsg_GetActivityMystic(System.Action<object> onReturn)
        {
            GameMsg_C2S_GetActivityMystic msg = new GameMsg_C2S_GetActivityMystic();
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityMysticRes = onReturn;
        }

        /// <summary>
        /// The purchase id byte goes into the buy message, and the callback replaces whatever
        /// ActivityMysticBuyRes held before.
        /// </summary>
        public void SendMsg_ActivityMysticBuy(byte id, System.Action<object> onReturn)
        {
            GameMsg_C2S_ActivityMysticBuy msg = new GameMsg_C2S_ActivityMysticBuy(id);
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.ActivityMysticBuyRes = onReturn;
        }

        /// <summary>
        /// Fills the mystic sync slot without a request; RemoveMysticRegisterMsg is its counterpart
        /// and clears the same slot.
        /// </summary>
        public void RegMsg_SynActivityMystic(System.Action<object> onReturn)
        {
            CGameClient.Singleton.activityMsgProcesser.SynActivityMystic = onReturn;
        }

        public void RemoveMysticRegisterMsg()
        {
            // Setting the slot to null drops the reference to the registered callback, so a caller
            // that registered through RegMsg_SynActivityMystic can detach by calling this.
            CGameClient.Singleton.activityMsgProcesser.SynActivityMystic = null;
        }
        #endregion
		
		/// <summary>
		/// Registration half of the seven-fight query: the typed reply handler goes into its slot
		/// here, while SendMsg_GetActivitySevenFight sends the request with no callback.
		/// </summary>
		public void RegGetActivitySevenFightRes(System.Action<GameMsg_S2C_GetActivitySevenFightRes> onReturn)
        {
            CGameClient.Singleton.activityMsgProcesser.GetActivitySevenFightRes = onReturn;
        }
		
		/// <summary>
		/// Sends the seven-fight query only; calling RegGetActivitySevenFightRes beforehand puts
		/// the handler in place before the request leaves.
		/// </summary>
		public void SendMsg_GetActivitySevenFight()
		{
			GameMsg_C2S_GetActivitySevenFight msg = new GameMsg_C2S_GetActivitySevenFight();
            CGameClient.Singleton.net.SendMessage(msg);
		}
		
		/// <summary>
		/// The light request carries no fields; its reply handler is set after the send.
		/// </summary>
		public void SendMsg_ActivitySevenFightLight(System.Action<object> onReturn)
        {
            GameMsg_C2S_ActivitySevenFightLight msg = new GameMsg_C2S_ActivitySevenFightLight();
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.ActivitySevenFightLightRes = onReturn;
        }

        /// <summary>
        /// day is sent as a byte, already in the message's width, so no cast is needed.
        /// </summary>
        public void SendMsg_ActivitySevenFightReward(byte day, System.Action<object> onReturn)
        {
            GameMsg_C2S_ActivitySevenFightReward msg = new GameMsg_C2S_ActivitySevenFightReward(day);
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.ActivitySevenFightRewardRes = onReturn;

        }
		
		/// <summary>
		/// Registers a typed handler for discount-gift info messages; no request is sent here.
		/// </summary>
		public void RegMsg_DiscountGift_NotifyInfo(System.Action<GameMsg_S2C_DiscountGift_NotifyInfo> onReturn)
        {
            CGameClient.Singleton.activityMsgProcesser.DiscountGift_NotifyInfo = onReturn;
        }
        
        /// <summary>
        /// Discount-gift query sent without a callback; its reply slot is filled by
        /// RegMsg_GetActivityDiscountGiftRes.
        /// </summary>
        public void SendMsg_GetActivityDiscountGift()
        {
            GameMsg_C2S_GetActivityDiscountGift msg = new GameMsg_C2S_GetActivityDiscountGift();
            CGameClient.Singleton.net.SendMessage(msg);

        }

        /// <summary>
        /// Fills only the discount-gift reply slot; pairing it with SendMsg_GetActivityDiscountGift
        /// gives the request a handler.
        /// </summary>
        public void RegMsg_GetActivityDiscountGiftRes(System.Action<GameMsg_S2C_GetActivityDiscountGiftRes> onReturn)
        {
            CGameClient.Singleton.activityMsgProcesser.GetActivityDiscountGiftRes = onReturn;
        }
		
		#region ActivityStarAvenue

        /// <summary>
        /// Star-avenue info request with a handler typed to GameMsg_S2C_ActivityGetStarAvenueRes.
        /// </summary>
        public void SendMsg_GetActivityStarAvenue(System.Action<GameMsg_S2C_ActivityGetStarAvenueRes> onReturn)
        {
            GameMsg_C2S_ActivityGetStarAvenue msg = new GameMsg_C2S_ActivityGetStarAvenue();
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityStarAvenueRes = onReturn;
        }

        /// <summary>
        /// Stores the handler for star-avenue sync messages; this method sends nothing.
        /// </summary>
        public void RegMsg_ActivitySynStarAvenue(System.Action<GameMsg_S2C_ActivitySynStarAvenue> onReturn)
        {
            CGameClient.Singleton.activityMsgProcesser.OnActivitySynStarAvenue = onReturn;
        }

        /// <summary>
        /// The caller builds the reward message; this method only sends it and stores the handler,
        /// so every field must be set before the call.
        /// </summary>
        public void SendMsg_GetActivityStarAvenueRewardRes(GameMsg_C2S_ActivityStarAvenueReward msg, System.Action<GameMsg_S2C_ActivityStarAvenueRewardRes> onReturn)
        {
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityStarAvenueRewardRes = onReturn;
        }

        /// <summary>
        /// Rank request, also caller-built; it uses its own slot, so it does not replace a pending
        /// reward handler.
        /// </summary>
        public void SendMsg_GetActivityStarAvenueRankRes(GameMsg_C2S_ActivityStarAvenueRank msg, System.Action<GameMsg_S2C_ActivityStarAvenueRankRes> onReturn)
        {
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.GetActivityStarAvenueRankRes = onReturn;
        }

        /// <summary>
        /// Builds the buy-level message with its default constructor and then sets m_nBuyLevel from
        /// level, the only field assigned here.
        /// </summary>
        public void SendMsg_ActivityStarAvenueBuyLevel(byte level, System.Action<GameMsg_S2C_ActivityStarAvenueBuyLevelRes> onReturn)
        {
            GameMsg_C2S_ActivityStarAvenueBuyLevel msg = new GameMsg_C2S_ActivityStarAvenueBuyLevel();
            msg.m_nBuyLevel = level;
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.ActivityStarAvenueBuyLevelRes = onReturn;
        }

        /// <summary>
        /// The batch-reward message comes from the caller, as with the reward and rank requests
        /// above.
        /// </summary>
        public void SendMsgActivityStarAvenueBatchReward(GameMsg_C2S_Activity_StarAvenueBatchReward msg, System.Action<GameMsg_S2C_Activity_StarAvenueBatchRewardRes> onReturn)
        {
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.activityMsgProcesser.ActivityStarAvenueBatchRewardRes = onReturn;
        }

        #endregion
		
		#region SevLine

        /// <summary>
        /// 请求回收箱子/绑定子
        /// </summary>
        /// <param name="sendMsg">Send message.</param>
        /// <param name="onReturn">On return.</param>
        public void SendMsg_Idol_Activity_GetItemRecyle(GameMsg_C2S_GetItemRecyle sendMsg, System.Action<GameMsg_S2C_GetItemRecyleRes> onReturn)
        {
            // From here on the handler is stored before SendMessage, the reverse of the earlier
            // helpers, so the slot is already set when the request goes out.
            CGameClient.Singleton.activityMsgProcesser.onIdolRoadActivityGetItemRecyleHandle = onReturn;
            CGameClient.Singleton.net.SendMessage(sendMsg);
        }

        /// <summary>
        /// 回收物品
        /// </summary>
        /// <param name="sendMsg">Send message.</param>
        /// <param name="onReturn">On return.</param>
        public void SendMsg_Idol_Activity_ItemRecyle(GameMsg_C2S_ItemRecyle sendMsg, System.Action<GameMsg_S2C_ItemRecyleRes> onReturn)
        {
            // Item recycling uses a different slot from the recycle-info query above, so both
            // requests can be pending without one replacing the other's callback.
            CGameClient.Singleton.activityMsgProcesser.onIdolRoadActivityItemRecycleHandle = onReturn;
            CGameClient.Singleton.net.SendMessage(sendMsg);
        }

        #endregion
		
		#region WitchShop

        /// <summary>
        /// 巫师商店物品兑换
        /// </summary>
        /// <param name="sendMsg">Send message.</param>
        /// <param name="onReturn">On return.</param>
        public void SendMsgBusinessExchangeItems(GameMsg_C2S_WitchshopExchange sendMsg, System.Action<GameMsg_S2C_WitchshopExchangeRes> onReturn)
        {
            // The shop's exchange and info requests write different slots, GetBusinessExchangeRes
            // and GetBusinessExchangeAllInfoRes, so they do not overwrite each other.
            CGameClient.Singleton.activityMsgProcesser.GetBusinessExchangeRes = onReturn;
            CGameClient.Singleton.net.SendMessage(sendMsg);
        }

        /// <summary>
        /// 获取巫师商店兑换一级数据
        /// </summary>
        /// <param name="sendMsg">Send message.</param>
        /// <param name="onReturn">On return.</param>
        public void SendMsg_Business_GetExchangeInfo(GameMsg_C2S_GetWitchshopExchange sendMsg, System.Action<GameMsg_S2C_GetWitchshopExchangeRes> onReturn)
        {
            // Handler first, then the caller-built info request is sent.
            CGameClient.Singleton.activityMsgProcesser.GetBusinessExchangeAllInfoRes = onReturn;
            CGameClient.Singleton.net.SendMessage(sendMsg);
        }

        #endregion
		
		#region CarnivalContorl

        /// <summary>
        /// 是否开启嘉年华
        /// </summary>
        /// <param name="sendMsg">Send message.</param>
        public void SendMsg_ISOpenCarnivalActivityHandle(GameMsg_C2S_ActivityCarnivalInfo sendMsg)
        {
            // Carnival status is split: this sends the query, and RegOpenCarnivalActivityHandle
            // supplies the handler for the reply.
            CGameClient.Singleton.net.SendMessage(sendMsg);
        }

        /// <summary>
        /// 返回是否开启嘉年华
        /// </summary>
        /// <param name="onReturn">On return.</param>
        public void RegOpenCarnivalActivityHandle(System.Action<GameMsg_S2C_ActivityCarnivalInfoRes> onReturn)
        {
            // Only fills the carnival status slot; no message is sent.
            CGameClient.Singleton.activityMsgProcesser.isOpenCarnivalActivity = onReturn;
        }

        /// <summary>
        /// 点击打开嘉年华界面
        /// </summary>
        /// <param name="sendMsg">Send message.</param>
        /// <param name="onReturn">On return.</param>
        public void SendMsg_OpenCarnivalActivity(GameMsg_C2S_OpenCarnival sendMsg,System.Action<GameMsg_S2C_OpenCarnivalRes> onReturn)
        {
            // The handler is stored before the send, as with the other caller-built requests in
            // this region.
            CGameClient.Singleton.activityMsgProcesser.openCarnivalActivityHandle = onReturn;
            CGameClient.Singleton.net.SendMessage(sendMsg);
        }

        #endregion
		
		#region Houtu
        /// <summary>
        /// Sprite hatch pool query; the message is caller-built and its handler is stored first.
        /// </summary>
        public void SendMsg_GetActivitySpriteHatchPool(GameMsg_C2S_GetActivitySpriteHatchPool sendMsg, System.Action<GameMsg_S2C_GetActivitySpriteHatchPoolRes> onReturn)
        {
            CGameClient.Singleton.activityMsgProcesser.OnGetActivitySpriteHatchPoolRes = onReturn;
            CGameClient.Singleton.net.SendMessage(sendMsg);
        }

         public void SendMsg_GetActivitySpriteHatchPoolReward(GameMsg_C2S_GetActivitySpriteHatchPoolReward sendMsg, System.Action<GameMsg_S2C_GetActivitySpriteHatchPoolRewardRes> onReturn)
        {
            // The reward claim uses its own slot, separate from the pool query's.
            CGameClient.Singleton.activityMsgProcesser.OnGetActivitySpriteHatchPoolRewardRes = onReturn;
            CGameClient.Singleton.net.SendMessage(sendMsg);
        }
        #endregion
		
		#region 新春特惠
        public void SendMsg_GetActivityPurchaseShopInfo(GameMsg_C2S_GetActivityPurchaseShopInfo msg, System.Action<GameMsg_S2C_GetActivityPurchaseShopInfoRes> handle)
        {
            // The purchase-shop info, refresh and exchange requests each write a different slot,
            // so a refresh does not displace a pending info handler.
            CGameClient.Singleton.activityMsgProcesser.OnSendMsg_GetActivityPurchaseShopInfoRes = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void SendMsg_RefreshActivityPurchaseShopInfo(GameMsg_C2S_RefreshExchange msg, System.Action<GameMsg_S2C_RefreshExchangeRes> handle)
        {
            CGameClient.Singleton.activityMsgProcesser.OnSendMsg_RefreshActivityPurchaseShopInfoRes = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void SendMsg_ExchangeActivityPurchaseShopInfo(GameMsg_C2S_ActivityPurchaseShopExchange msg, System.Action<GameMsg_S2C_ActivityPurchaseShopExchangeRes> handle)
        {
            CGameClient.Singleton.activityMsgProcesser.OnSendMsg_ExchangeActivityPurchaseShopInfoRes = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Rebate charge request; the handler is stored before the caller's message is sent.
        /// </summary>
        public void SendMsg_NationRebateCharge(GameMsg_C2S_NationRebateCharge msg, System.Action<GameMsg_S2C_NationRebateChargeRes> handle)
        {
            CGameClient.Singleton.activityMsgProcesser.OnSendMsg_GetNationRebateChargeRes = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// The three AD requests (type, reward, extra) each have their own reply slot and are sent
        /// only after their handler is stored.
        /// </summary>
        public void SendMsg_GetActivityADType(GameMsg_C2S_GetActivityADType msg, System.Action<GameMsg_S2C_GetActivityADTypeRes> handle)
        {
            CGameClient.Singleton.activityMsgProcesser.OnGetActivityADTypeRes = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void SendMsg_GetActivityADReward(GameMsg_C2S_GetActivityADReward msg, System.Action<GameMsg_S2C_GetActivityADRewardRes> handle)
        {
            CGameClient.Singleton.activityMsgProcesser.OnGetActivityADRewardRes = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void SendMsg_GetActivityADExtra(GameMsg_C2S_GetActivityADExtra msg, System.Action<GameMsg_S2C_GetActivityADExtraRes> handle)
        {
            CGameClient.Singleton.activityMsgProcesser.OnGetActivityADExtraRes = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Registers a handler for the pushed dancer-gift open info; nothing is sent.
        /// </summary>
        public void RegMsg_GetActivityDancerGiftInfo(System.Action<GameMsg_S2C_PushDancerGiftOpenInfo> handle)
        {
            CGameClient.Singleton.activityMsgProcesser.OnSendMsg_GetActivityDancerGiftInfoRes = handle;
        }

        /// <summary>
        /// Sends the reward claim only; the reply handler is set through
        /// RegMsg_GetDancerGiftRewardRes.
        /// </summary>
        public void SendMsg_GetDancerGiftReward(GameMsg_C2S_GetDancerGiftReward msg)
        {
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Fills the dancer-gift reward reply slot without sending anything.
        /// </summary>
        public void RegMsg_GetDancerGiftRewardRes(System.Action<GameMsg_S2C_GetDancerGiftRewardRes> handle)
        {
            CGameClient.Singleton.activityMsgProcesser.OnSendMsg_GetDancerGiftRewardRes = handle;
        }
        #endregion

        /// <summary>
        /// Pinenuts collection info, magnification extraction and rebate change each store their
        /// typed handler in a separate slot before sending.
        /// </summary>
        public void SendMsg_GetPinenutsCollectionInfo(GameMsg_C2S_GetPinenutsCollectionInfo msg, System.Action<GameMsg_S2C_GetPinenutsCollectionInfoRes> handle)
        {
            CGameClient.Singleton.activityMsgProcesser.OnSendMsg_GetPinenutsCollectionInfoRes = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void SendMsg_ExtractMagnification(GameMsg_C2S_ExtractMagnification msg, System.Action<GameMsg_S2C_ExtractMagnificationRes> handle)
        {
            CGameClient.Singleton.activityMsgProcesser.OnSendMsg_ExtractMagnificationRes = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void SendMsg_GetRebateMagChange(GameMsg_C2S_RebateMagChange msg, System.Action<GameMsg_S2C_RebateMagChangeRes> handle)
        {
            CGameClient.Singleton.activityMsgProcesser.OnSendMsg_GetRebateMagChangeRes = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Registers a handler for pinenuts collection reward messages; no request is sent.
        /// </summary>
        public void RegMsg_SendPinenutsCollectionReward(System.Action<GameMsg_S2C_SendPinenutsCollectionReward> handle)
        {
            CGameClient.Singleton.activityMsgProcesser.SendPinenutsCollectRewardHandle = handle;
        }
    }
}
