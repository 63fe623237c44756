/*
 * Turns server messages from the 0x31xx id block into typed callbacks for the baby feature.
 * RegMsgConstruct records, in the message map of the client singleton, which factory builds each
 * message type. DispatchMsg later compares msg.Type against the same types in turn, casts the
 * message to the matching class and hands it to the public Action field for that type. Each
 * message type therefore appears three times, as a field, a registration and a branch, and all
 * three must name the same class. Subscribers attach by setting or adding to these fields, and an
 * unset field means that message is dropped without notice.
 */
using System;

namespace JallaRa.Network
{
    public class BabyMsgProgresser : IMsgProcesser
    {
        /// <summary>
        /// Every field here is a public delegate, so assigning with = replaces any earlier
        /// subscriber, while += chains several; DispatchMsg invokes whatever is stored at the
        /// moment a message arrives.
        /// </summary>
        public Action<GameMsg_S2C_GetBabyRes> GetBabyRes;

        public Action<GameMsg_S2C_BabyBreedRes> BabyBreedRes;

        public Action<GameMsg_S2C_BabyBreedSpeedRes> BabyBreedSpeedRes;

        public Action<GameMsg_S2C_BabyBreedSexRes> BabyBreedSexRes;

        public Action<GameMsg_S2C_BabyBornRes> BabyBornRes;

        public Action<GameMsg_S2C_BabyDeleteRes> BabyDeleteRes;

        public Action<GameMsg_S2C_UpdateBabyRes> UpdateBabyRes;

        public Action<GameMsg_S2C_BabyChangeNameRes> BabyChangeNameRes;

        public Action<GameMsg_S2C_BabyForgetRes> BabyForgetRes;

        public Action<GameMsg_S2C_BabyForgetConfirmRes> BabyForgetConfirmRes;

        /// <summary>
        /// Unlike its message class, this field name carries a Res suffix; it is the handler that
        /// DispatchMsg feeds for MSG_S2C_NotifyBabyForget.
        /// </summary>
        public Action<GameMsg_S2C_NotifyBabyForget> NotifyBabyForgetRes;

        public Action<GameMsg_S2C_BabyCarryRes> BabyCarryRes;

        public Action<GameMsg_S2C_BabyIntimacyRes> BabyIntimacyRes;

        public Action<GameMsg_S2C_BabyFeedRes> BabyFeedRes;

        public Action<GameMsg_S2C_BabyGameRes> BabyGameRes;

        public Action<GameMsg_S2C_GetBabyBagRes> GetBabyBagRes;

        public Action<GameMsg_S2C_UpdateBabyBag> UpdateBabyBag;

        public Action<GameMsg_S2C_UpdateBabyClothRes> UpdateBabyClothRes;

        public Action<GameMsg_S2C_BabyStudyRes> BabyStudyRes;

        public Action<GameMsg_S2C_BabyStudySpeedRes> BabyStudySpeedRes;

        public Action<GameMsg_S2C_BabySynthesizeRes> BabySynthesizeRes;

        public Action<GameMsg_S2C_BabyDecomposeRes> BabyDecomposeRes;

        public Action<GameMsg_S2C_GetBabyRankRes> GetBabyRankRes;

        public Action<GameMsg_S2C_BabyTravelRes> BabyTravelRes;

        public Action<GameMsg_S2C_BabyTravelPhotoRes> BabyTravelPhotoRes;

        public Action<GameMsg_S2C_UpdateBabyTravelPhoto> UpdateBabyTravelPhoto;

        public Action<GameMsg_S2C_DeleteBabyTravelPhotoRes> DeleteBabyTravelPhotoRes;

        public Action<GameMsg_S2C_ShareBabyTravelPhotoRes> ShareBabyTravelPhotoRes;

        public Action<GameMsg_S2C_GetBabyHandbookRes> GetBabyHandbookRes;

        public Action<GameMsg_S2C_UpdateBabyHandbook> UpdateBabyHandbook;

        public Action<GameMsg_S2C_BabyHandbookRewardRes> BabyHandbookRewardRes;

        /// <summary>
        /// A new baby message needs a field like these, a registration in RegMsgConstruct and a
        /// branch in DispatchMsg before any handler for it can run.
        /// </summary>
        public Action<GameMsg_S2C_SendBabyTravelItemRes> SendBabyTravelItemRes;

        /// <summary>
        /// Registers one factory per message type with CGameClient.Singleton.msgMap. The class
        /// whose CreateMsg is registered for a type must be the class DispatchMsg casts to for that
        /// type, because the cast uses as and a mismatch hands the subscriber null instead of
        /// raising an exception.
        /// </summary>
        public void RegMsgConstruct()
        {
            // Each line pairs a GameMsgType value with the static CreateMsg of the class of the
            // same name, for example MSG_S2C_BabyFeedRes with GameMsg_S2C_BabyFeedRes, the class
            // the BabyFeedRes field expects.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetBabyRes, GameMsg_S2C_GetBabyRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyBreedRes, GameMsg_S2C_BabyBreedRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyBreedSpeedRes, GameMsg_S2C_BabyBreedSpeedRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyBreedSexRes, GameMsg_S2C_BabyBreedSexRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyBornRes, GameMsg_S2C_BabyBornRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyDeleteRes, GameMsg_S2C_BabyDeleteRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateBabyRes, GameMsg_S2C_UpdateBabyRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyChangeNameRes, GameMsg_S2C_BabyChangeNameRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyForgetRes, GameMsg_S2C_BabyForgetRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyForgetConfirmRes, GameMsg_S2C_BabyForgetConfirmRes.CreateMsg);
            // Type and class share the name NotifyBabyForget here, even though the field receiving
            // the result is NotifyBabyForgetRes.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyBabyForget, GameMsg_S2C_NotifyBabyForget.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyCarryRes, GameMsg_S2C_BabyCarryRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyIntimacyRes, GameMsg_S2C_BabyIntimacyRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyFeedRes, GameMsg_S2C_BabyFeedRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyGameRes, GameMsg_S2C_BabyGameRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetBabyBagRes, GameMsg_S2C_GetBabyBagRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateBabyBag, GameMsg_S2C_UpdateBabyBag.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateBabyClothRes, GameMsg_S2C_UpdateBabyClothRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyStudyRes, GameMsg_S2C_BabyStudyRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyStudySpeedRes, GameMsg_S2C_BabyStudySpeedRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabySynthesizeRes, GameMsg_S2C_BabySynthesizeRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyDecomposeRes, GameMsg_S2C_BabyDecomposeRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetBabyRankRes, GameMsg_S2C_GetBabyRankRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyTravelRes, GameMsg_S2C_BabyTravelRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyTravelPhotoRes, GameMsg_S2C_BabyTravelPhotoRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateBabyTravelPhoto, GameMsg_S2C_UpdateBabyTravelPhoto.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DeleteBabyTravelPhotoRes, GameMsg_S2C_DeleteBabyTravelPhotoRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ShareBabyTravelPhotoRes, GameMsg_S2C_ShareBabyTravelPhotoRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetBabyHandbookRes, GameMsg_S2C_GetBabyHandbookRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateBabyHandbook, GameMsg_S2C_UpdateBabyHandbook.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BabyHandbookRewardRes, GameMsg_S2C_BabyHandbookRewardRes.CreateMsg);
            // This last pairing matches the last branch of DispatchMsg; the registration list and
            // the dispatch chain follow the same order, which makes a missing entry easy to spot
            // when comparing them.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SendBabyTravelItemRes, GameMsg_S2C_SendBabyTravelItemRes.CreateMsg);
        }

        /// <summary>
        /// Walks an if-else chain on msg.Type, so at most one handler runs per message, and a type
        /// near the end is compared against every earlier case first. A matched type whose field is
        /// null falls through silently; only a type that matches no branch reaches the warning at
        /// the end. msg must be non-null, since msg.Type is read before any check.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg)
        {
            if (msg.Type == GameMsgType.MSG_S2C_GetBabyRes)
            {
                // The null test keeps a message with no subscriber from throwing; the message is
                // then discarded.
                if (GetBabyRes != null)
                {
                    // Calling the delegate runs every handler chained with += in the order they
                    // were added.
                    GetBabyRes(msg as GameMsg_S2C_GetBabyRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyBreedRes)
            {
                if (BabyBreedRes != null)
                {
                    // As in each branch, the as cast gives null rather than throwing if the object
                    // built for this type is of another class.
                    BabyBreedRes(msg as GameMsg_S2C_BabyBreedRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyBreedSpeedRes)
            {
                if (BabyBreedSpeedRes != null)
                {
                    BabyBreedSpeedRes(msg as GameMsg_S2C_BabyBreedSpeedRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyBreedSexRes)
            {
                if (BabyBreedSexRes != null)
                {
                    BabyBreedSexRes(msg as GameMsg_S2C_BabyBreedSexRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyBornRes)
            {
                if (BabyBornRes != null)
                {
                    BabyBornRes(msg as GameMsg_S2C_BabyBornRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyDeleteRes)
            {
                if (BabyDeleteRes != null)
                {
                    BabyDeleteRes(msg as GameMsg_S2C_BabyDeleteRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateBabyRes)
            {
                if (UpdateBabyRes != null)
                {
                    UpdateBabyRes(msg as GameMsg_S2C_UpdateBabyRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyChangeNameRes)
            {
                if (BabyChangeNameRes != null)
                {
                    BabyChangeNameRes(msg as GameMsg_S2C_BabyChangeNameRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyForgetRes)
            {
                if (BabyForgetRes != null)
                {
                    BabyForgetRes(msg as GameMsg_S2C_BabyForgetRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyForgetConfirmRes)
            {
                if (BabyForgetConfirmRes != null)
                {
                    BabyForgetConfirmRes(msg as GameMsg_S2C_BabyForgetConfirmRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_NotifyBabyForget)
            {
                if (NotifyBabyForgetRes != null)
                {
                    // The field and its message class differ only by the Res suffix, so search by
                    // message class when tracing this handler.
                    NotifyBabyForgetRes(msg as GameMsg_S2C_NotifyBabyForget);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyCarryRes)
            {
                if (BabyCarryRes != null)
                {
                    BabyCarryRes(msg as GameMsg_S2C_BabyCarryRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyIntimacyRes)
            {
                if (BabyIntimacyRes != null)
                {
                    BabyIntimacyRes(msg as GameMsg_S2C_BabyIntimacyRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyFeedRes)
            {
                if (BabyFeedRes != null)
                {
                    BabyFeedRes(msg as GameMsg_S2C_BabyFeedRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyGameRes)
            {
                if (BabyGameRes != null)
                {
                    BabyGameRes(msg as GameMsg_S2C_BabyGameRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetBabyBagRes)
            {
                if (GetBabyBagRes != null)
                {
                    GetBabyBagRes(msg as GameMsg_S2C_GetBabyBagRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateBabyBag)
            {
                // Pushed update messages such as this one follow the same null check and cast as
                // replies; DispatchMsg draws no distinction between them.
                if (UpdateBabyBag != null)
                {
                    UpdateBabyBag(msg as GameMsg_S2C_UpdateBabyBag);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateBabyClothRes)
            {
                if (UpdateBabyClothRes != null)
                {
                    UpdateBabyClothRes(msg as GameMsg_S2C_UpdateBabyClothRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyStudyRes)
            {
                if (BabyStudyRes != null)
                {
                    BabyStudyRes(msg as GameMsg_S2C_BabyStudyRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyStudySpeedRes)
            {
                if (BabyStudySpeedRes != null)
                {
                    BabyStudySpeedRes(msg as GameMsg_S2C_BabyStudySpeedRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabySynthesizeRes)
            {
                if (BabySynthesizeRes != null)
                {
                    BabySynthesizeRes(msg as GameMsg_S2C_BabySynthesizeRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyDecomposeRes)
            {
                if (BabyDecomposeRes != null)
                {
                    BabyDecomposeRes(msg as GameMsg_S2C_BabyDecomposeRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetBabyRankRes)
            {
                if (GetBabyRankRes != null)
                {
                    GetBabyRankRes(msg as GameMsg_S2C_GetBabyRankRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyTravelRes)
            {
                if (BabyTravelRes != null)
                {
                    BabyTravelRes(msg as GameMsg_S2C_BabyTravelRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyTravelPhotoRes)
            {
                if (BabyTravelPhotoRes != null)
                {
                    BabyTravelPhotoRes(msg as GameMsg_S2C_BabyTravelPhotoRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateBabyTravelPhoto)
            {
                if (UpdateBabyTravelPhoto != null)
                {
                    // Photo updates, deletions and shares each get their own type and field, so a
                    // subscriber to one sees none of the others.
                    UpdateBabyTravelPhoto(msg as GameMsg_S2C_UpdateBabyTravelPhoto);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_DeleteBabyTravelPhotoRes)
            {
                if (DeleteBabyTravelPhotoRes != null)
                {
                    DeleteBabyTravelPhotoRes(msg as GameMsg_S2C_DeleteBabyTravelPhotoRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ShareBabyTravelPhotoRes)
            {
                if (ShareBabyTravelPhotoRes != null)
                {
                    ShareBabyTravelPhotoRes(msg as GameMsg_S2C_ShareBabyTravelPhotoRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetBabyHandbookRes)
            {
                if (GetBabyHandbookRes != null)
                {
                    GetBabyHandbookRes(msg as GameMsg_S2C_GetBabyHandbookRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateBabyHandbook)
            {
                if (UpdateBabyHandbook != null)
                {
                    UpdateBabyHandbook(msg as GameMsg_S2C_UpdateBabyHandbook);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BabyHandbookRewardRes)
            {
                if (BabyHandbookRewardRes != null)
                {
                    BabyHandbookRewardRes(msg as GameMsg_S2C_BabyHandbookRewardRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SendBabyTravelItemRes)
            {
                // New branches belong before the final else, so that the warning keeps catching
                // only types with no branch.
                if (SendBabyTravelItemRes != null)
                {
                    SendBabyTravelItemRes(msg as GameMsg_S2C_SendBabyTravelItemRes);
                }
            }
            else
            {
                // The warning logs both msg.Type and msg.MsgId so that an unhandled message can be
                // identified.
                Network.Utility.CTrace.Singleton.warn("BabyMsgProgresser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }

        /// <summary>
        /// Claims ids by their high byte: msgId &amp; 0xFF00 keeps bits 8 to 15, so 0x3105 gives
        /// 0x3100 and is claimed, while 0x3205 gives 0x3200 and is not. The whole block 0x3100
        /// through 0x31FF is accepted, and ids outside it return false.
        /// </summary>
        public bool ContainsMsgProcesser(ushort msgId)
        {
            // The low byte is masked away entirely, so no single id inside the block is rejected.
            return ((msgId & 0xFF00) == 0x3100);
        }
    }
}
