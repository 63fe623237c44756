/*
 * Routes aquarium and fishing server messages, with ids in one high-byte range, to seventeen
 * callback fields typed by delegates declared in CClientCore. ContainsMsgProcesser tests an id
 * against the range, RegMsgConstruct adds a constructor for each of the seventeen message types to
 * the shared CGameClient message map, and DispatchMsg finds the type in an if-else chain, converts
 * the message with as and invokes the paired field. Field names often differ from the message type
 * they receive, so the pairing in DispatchMsg, not the name, decides which callback sees which
 * message.
 */
using System;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    public class FishProcesser : IMsgProcesser
    {
        /// <summary>
        /// Receives MSG_S2C_GetFishRes messages, not a type named after aquarium info.
        /// </summary>
        public CClientCore.MsgCallBackGetMyAquariumInfoRes getMyAquariumInfoRes;

        /// <summary>
        /// Receives MSG_S2C_ExtendAquariumRes; the fields are declared in a different order from
        /// the registrations and dispatch branches below.
        /// </summary>
        public CClientCore.MsgCallBackExtendAquariumCupRes getExtendAquariumRes;

        public CClientCore.MsgCallBackFishHandBookRes getHandBookRes;

        public CClientCore.MsgCallBackStartFishRes getStartFishRes;

        public CClientCore.MsgCallBackEndFishRes getEndFishRes;

        /// <summary>
        /// Receives MSG_S2C_IntoAquariumRes.
        /// </summary>
        public CClientCore.MsgCallBackEnWaterRes getEnWaterRes;

        /// <summary>
        /// Receives MSG_S2C_DeleteAquariumRes.
        /// </summary>
        public CClientCore.MsgCallBackDelFishRes getDelFishRes;

        /// <summary>
        /// Receives MSG_S2C_SendFamilyRes, not a fish-named type.
        /// </summary>
        public CClientCore.MsgCallBackSendFishRes getSendFishRes;

        public CClientCore.MsgCallBackRecycleFishRes getRecycleRes;

        public CClientCore.MsgCallBackExchangeFishRes getExchangeFishRes;

        /// <summary>
        /// Receives MSG_S2C_FeedRes.
        /// </summary>
        public CClientCore.MsgCallBackFeedFishRes getFeedFishRes;

        /// <summary>
        /// Receives MSG_S2C_EatRes.
        /// </summary>
        public CClientCore.MsgCallBackFishEatRes getFishEatRes;

        /// <summary>
        /// Receives MSG_S2C_RewardRes, while getRewardAllRes takes the separate RewardAllRes type.
        /// </summary>
        public CClientCore.MsgCallBackGetFishRewardRes getRewardRes;

        public CClientCore.MsgCallBackVisitRes getVisitRes;

        /// <summary>
        /// Receives MSG_S2C_CollectRes.
        /// </summary>
        public CClientCore.MsgCallBackFishCollectRes getFishCollectRes;

        /// <summary>
        /// Receives MSG_S2C_Daily, the only handled type here without a Res suffix.
        /// </summary>
        public CClientCore.MsgCallBackGetMyAquariumDataRes getAquariumData;

        /// <summary>
        /// Receives MSG_S2C_RewardAllRes, the last branch checked before the warning fallback.
        /// </summary>
        public CClientCore.MsgCallBackRewardAllRes getRewardAllRes;

        #region 我的水族馆
        /// <summary>
        /// Adds seventeen type-to-constructor pairs to the map held by the CGameClient singleton,
        /// one for each branch in DispatchMsg; a type added here but not handled there would reach
        /// the warning branch, and a type handled there but not added here would have no
        /// constructor in this map.
        /// </summary>
        public void RegMsgConstruct()
        {
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetFishRes, GameMsg_S2C_GetFishRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_FishHandbookRes, GameMsg_S2C_FishHandbookRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_StartFishingRes, GameMsg_S2C_StartFishingRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_EndFishingRes, GameMsg_S2C_EndFishingRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ExtendAquariumRes, GameMsg_S2C_ExtendAquariumRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_IntoAquariumRes, GameMsg_S2C_IntoAquariumRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SendFamilyRes, GameMsg_S2C_SendFamilyRes.CreateMsg);
            
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RecycleRes, GameMsg_S2C_RecycleRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ExchangeRes, GameMsg_S2C_ExchangeRes.CreateMsg);
            
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DeleteAquariumRes, GameMsg_S2C_DeleteAquariumRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_FeedRes, GameMsg_S2C_FeedRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_EatRes, GameMsg_S2C_EatRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RewardRes, GameMsg_S2C_RewardRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_VisitRes, GameMsg_S2C_VisitRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CollectRes, GameMsg_S2C_CollectRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Daily, GameMsg_S2C_Daily.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RewardAllRes, GameMsg_S2C_RewardAllRes.CreateMsg);
        }

        /// <summary>
        /// 65280 is 0xFF00 and 13568 is 0x3500, so ids 13568 through 13823 match; for example 13570
        /// &amp; 65280 gives 13568 and matches, while 13312, in FamilyMsgProcesser's range, does
        /// not.
        /// </summary>
        public bool ContainsMsgProcesser(ushort msgId)
        {
            return (msgId & 65280) == 13568;
        }

        /// <summary>
        /// Unlike the family and summit-duel processers, each branch converts with as instead of a
        /// cast, so a message whose class disagrees with its Type reaches the callback as null
        /// rather than throwing. A recognised type whose field is null falls out of the chain and
        /// returns without a warning.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg)
        {
            if (msg.Type == GameMsgType.MSG_S2C_GetFishRes)
            {
                if (this.getMyAquariumInfoRes != null)
                {
                    // The local is null if msg is not a GameMsg_S2C_GetFishRes, and the callback
                    // then receives that null.
                    GameMsg_S2C_GetFishRes gameMsg_S2C_GetFishRes = msg as GameMsg_S2C_GetFishRes;
                    this.getMyAquariumInfoRes(gameMsg_S2C_GetFishRes);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_FishHandbookRes)
            {
                if (this.getHandBookRes != null)
                {
                    GameMsg_S2C_FishHandbookRes gameMsg_S2C_FishHandbookRes = msg as GameMsg_S2C_FishHandbookRes;
                    this.getHandBookRes(gameMsg_S2C_FishHandbookRes);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_StartFishingRes)
            {
                if (this.getStartFishRes != null)
                {
                    GameMsg_S2C_StartFishingRes gameMsg_S2C_StartFishingRes = msg as GameMsg_S2C_StartFishingRes;
                    this.getStartFishRes(gameMsg_S2C_StartFishingRes);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_EndFishingRes)
            {
                if (this.getEndFishRes != null)
                {
                    GameMsg_S2C_EndFishingRes gameMsg_S2C_EndFishingRes = msg as GameMsg_S2C_EndFishingRes;
                    this.getEndFishRes(gameMsg_S2C_EndFishingRes);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ExtendAquariumRes)
            {
                if (this.getExtendAquariumRes != null)
                {
                    GameMsg_S2C_ExtendAquariumRes gameMsg_S2C_ExtendAquariumRes = msg as GameMsg_S2C_ExtendAquariumRes;
                    this.getExtendAquariumRes(gameMsg_S2C_ExtendAquariumRes);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_IntoAquariumRes)
            {
                if (this.getEnWaterRes != null)
                {
                    GameMsg_S2C_IntoAquariumRes gameMsg_S2C_IntoAquariumRes = msg as GameMsg_S2C_IntoAquariumRes;
                    this.getEnWaterRes(gameMsg_S2C_IntoAquariumRes);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SendFamilyRes)
            {
                if (this.getSendFishRes != null)
                {
                    // The SendFamilyRes class feeds getSendFishRes; the local is named after the
                    // field rather than the class.
                    GameMsg_S2C_SendFamilyRes gameMsg_S2C_SendFishRes = msg as GameMsg_S2C_SendFamilyRes;
                    this.getSendFishRes(gameMsg_S2C_SendFishRes);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_RecycleRes)
            {
                if (this.getRecycleRes != null)
                {
                    GameMsg_S2C_RecycleRes gameMsg_S2C_RecycleRes = msg as GameMsg_S2C_RecycleRes;
                    this.getRecycleRes(gameMsg_S2C_RecycleRes);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ExchangeRes)
            {
                if (this.getExchangeFishRes != null)
                {
                    GameMsg_S2C_ExchangeRes gameMsg_S2C_ExchangeRes = msg as GameMsg_S2C_ExchangeRes;
                    this.getExchangeFishRes(gameMsg_S2C_ExchangeRes);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_DeleteAquariumRes)
            {
                if (this.getDelFishRes != null)
                {
                    // DeleteAquariumRes is the type getDelFishRes receives, with the local again
                    // named after the field.
                    GameMsg_S2C_DeleteAquariumRes gameMsg_S2C_DeleteFishRes = msg as GameMsg_S2C_DeleteAquariumRes;
                    this.getDelFishRes(gameMsg_S2C_DeleteFishRes);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_FeedRes)
            {
                if (this.getFeedFishRes != null)
                {
                    GameMsg_S2C_FeedRes gameMsg_S2C_FeedFishRes = msg as GameMsg_S2C_FeedRes;
                    this.getFeedFishRes(gameMsg_S2C_FeedFishRes);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_EatRes)
            {
                if (this.getFishEatRes != null)
                {
                    GameMsg_S2C_EatRes gameMsg_S2C_FishEatRes = msg as GameMsg_S2C_EatRes;
                    this.getFishEatRes(gameMsg_S2C_FishEatRes);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_RewardRes)
            {
                if (this.getRewardRes != null)
                {
                    GameMsg_S2C_RewardRes gameMsg_S2C_RewardRes = msg as GameMsg_S2C_RewardRes;
                    this.getRewardRes(gameMsg_S2C_RewardRes);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_VisitRes)
            {
                if (this.getVisitRes != null)
                {
                    GameMsg_S2C_VisitRes gameMsg_S2C_VisitRes = msg as GameMsg_S2C_VisitRes;
                    this.getVisitRes(gameMsg_S2C_VisitRes);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_CollectRes)
            {
                if (this.getFishCollectRes != null)
                {
                    GameMsg_S2C_CollectRes gameMsg_S2C_CollectRes = msg as GameMsg_S2C_CollectRes;
                    this.getFishCollectRes(gameMsg_S2C_CollectRes);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Daily)
            {
                // The Daily message is delivered to getAquariumData rather than to a field named
                // after it.
                if (this.getAquariumData != null)
                {
                    GameMsg_S2C_Daily gameMsg_S2C_Daily = msg as GameMsg_S2C_Daily;
                    this.getAquariumData(gameMsg_S2C_Daily);
                    return;
                }
            } 
            else if (msg.Type == GameMsgType.MSG_S2C_RewardAllRes)
            {
                if (this.getRewardAllRes != null)
                {
                    GameMsg_S2C_RewardAllRes gameMsg_S2C_RewardAllRes = msg as GameMsg_S2C_RewardAllRes;
                    this.getRewardAllRes(gameMsg_S2C_RewardAllRes);
                    return;
                }
            }
            else
            {
                // Reached only when msg.Type is none of the seventeen handled types; the log text
                // names FishMsgProcesser, so a log search for the class name FishProcesser will
                // not find these lines.
                CSingleton<CTrace>.Singleton.warn("FishMsgProcesser ingore msg, msg type = {0}, msg id = {1}", new object[]
                {
                    msg.Type,
                    msg.MsgId
                });
            }
        }
        #endregion 
    }
}
