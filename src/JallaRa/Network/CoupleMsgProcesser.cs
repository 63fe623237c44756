/*
 * Connects incoming server-to-client messages about couples, matchmaking ("Meet"), couple diaries
 * and rings to whatever client code has subscribed to them. RegMsgConstruct pairs each message
 * type with its class's static CreateMsg factory in the shared CGameClient message map.
 * ContainsMsgProcesser claims a whole block of message ids by their high byte. DispatchMsg takes a
 * built GameMsgBase, finds the branch whose GameMsgType matches, casts the message to that class
 * and invokes the public Action field for it if one is set. Callers subscribe by assigning to
 * those fields, and ClearAllRegMsg sets every one of them back to null.
 */
using System;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    /// <summary>
    /// Implements IMsgProcesser, so the client reaches it through the four members below. The
    /// processor holds no state apart from the handler fields.
    /// </summary>
    public class CoupleMsgProcesser : IMsgProcesser
    {
        /// <summary>
        /// Each public Action field holds the handlers for exactly one message type and stays null
        /// until a caller assigns one. Because these are plain delegate fields and not events, "="
        /// replaces every earlier subscriber while "+=" adds another to the multicast list. Any
        /// code holding the processor can also invoke or clear them directly.
        /// </summary>
        public Action<GameMSG_S2C_RequestSingleListResult> OnRequestSingleListReturn;
        public Action<GameMSG_S2C_SendCoupleRequestSuc> OnSendCoupleRequestSuccess;
        public Action<GameMsg_S2C_SendCoupleRequestFail> OnSendCoupleRequestFail;
        public Action<GameMsg_S2C_ReceiveCoupleRequest> OnReceiveCoupleRequest;
        public Action<GameMSG_S2C_LoveLetterReply> OnLoveLetterReply;
        /// <summary>
        /// Takes the same message class as OnLoveLetterReply. DispatchMsg calls both for a single
        /// MSG_S2C_LoveLetterReply message: OnLoveLetterReply runs first, then this one.
        /// </summary>
        public Action<GameMSG_S2C_LoveLetterReply> OnProcessLoveLetterResult;
        public Action<GameMsg_S2C_CoupleSeparateRequestSuc> OnCoupleSeparateRequestSuccess;
        public Action<GameMsg_S2C_CoupleSeparateRequestFail> OnCoupleSeparateRequestFail;
        /// <summary>
        /// Receives messages of type MSG_S2C_NotifyHasBeenSeparated. The class name
        /// GameMsg_S2C_NotifydHasBeenSeparated is spelled as it stands and must match exactly.
        /// </summary>
        public Action<GameMsg_S2C_NotifydHasBeenSeparated> OnNotifySeparated;
        public Action<GameMSG_S2C_GetCoupleInfoResult> OnCoupleInfoReturn;
        public Action<GameMSG_S2C_UpdateCoupleIntimacy> OnUpdateIntimacy;
        public Action<GameMSG_S2C_UpdateCoupleName> OnUpdateCoupleName;
        public Action<GameMSG_S2C_NotifyChangeLoveDeclaration> OnNotifyChangeLoveDeclaration;
        public Action<GameMSG_S2C_PushCoupleInfo> OnPushCoupleInfo;
        /// <summary>
        /// Despite the "Push" name, this field is bound to the MSG_S2C_SyncUsedRing message in
        /// DispatchMsg.
        /// </summary>
        public Action<GameMsg_S2C_SyncUsedRing> OnPushUsedRing;

        /// <summary>
        /// Wedding-room, divorce and couple-action handlers. The three couple-action types use
        /// GameMsgType members with a GameMsg_ prefix, and the dispatch branches compare against
        /// those exact names.
        /// </summary>
        public Action<GameMsg_S2C_NotifyCreateWeddingRoom> OnNotifyCreateWeddingRoom;
        public Action<GameMsg_S2C_ApplyForDivorceRes> OnApplyForDivorcesRes;
        public Action<GameMsg_S2C_NotifyDivorced> OnNotifyDivorced;
        public Action<GameMsg_S2C_CoupleAction_Sync> OnSyncCoupleAction;
        public Action<GameMsg_S2C_CoupleAction_Remove> OnRemoveCoupleAction;
        public Action<GameMsg_S2C_CoupleAction_ChangeStateRes> OnChangeCoupleActionState;

        /// <summary>
        /// Couple diary handlers. OnCoupleDiarySynInfo is invoked from a branch placed after the
        /// ring branches in DispatchMsg and not next to the other diary results.
        /// </summary>
        public Action<GameMsg_S2C_CoupleDiary_CheckInRes> OnCoupleDiaryCheckInRes;
        public Action<GameMsg_S2C_CoupleDiary_MakeUpCheckInRes> OnCoupleDiaryMakeUpCheckInRes;
        public Action<GameMsg_S2C_CoupleDiary_PublishRes> OnCoupleDiaryPublishRes;
        public Action<GameMsg_S2C_CoupleDiary_SynInfo> OnCoupleDiarySynInfo;

        /// <summary>
        /// Matchmaking state handlers. OnMeetChangeStateRes is fed by MSG_S2C_Meet_ChangeAutoRes,
        /// so its field name and its message name differ.
        /// </summary>
        public Action<GameMsg_S2C_Meet_Sync> OnMeetInfoSync;
        public Action<GameMsg_S2C_Meet_ChangeSexRes> OnMeetChangeSexRes;
         public Action<GameMsg_S2C_Meet_ChangeAutoRes> OnMeetChangeStateRes;

        /// <summary>
        /// Match lifecycle: match, cancel, give up, end notification, and quest finished or new
        /// quest notifications. Each field gets its own branch in DispatchMsg.
        /// </summary>
        public Action<GameMsg_S2C_Meet_MatchRes> OnMeetMatchRes;
        public Action<GameMsg_S2C_Meet_CancelRes> OnCancelMatchRes;
        public Action<GameMsg_S2C_Meet_GiveUpRes> OnMeetGiveUpRes;
        public Action<GameMsg_S2C_Meet_NotifyEndMatch> OnMeetNotifyEndMatch;
        public Action<GameMsg_S2C_Meet_NotifyQuestFinished> OnMeetNotifyQuestFinished;
        public Action<GameMsg_S2C_Meet_NotifyNewQuest> OnMeetNotifyNewQuest;
		
        /// <summary>
        /// Like and meet-result notifications. OnMeetMotifyMeetRes is the handler for
        /// Msg_S2C_Meet_NotifyMeetRes.
        /// </summary>
        public Action<GameMsg_S2C_Meet_LikeRes> OnMeetLikeRes;
        public Action<GameMsg_S2C_Meet_NotifyBeLiked> OnMeetNotifyBeLiked;
        public Action<GameMsg_S2C_Meet_NotifyMeetRes> OnMeetMotifyMeetRes;
        
        /// <summary>
        /// Marriage-tree and ring handlers. OnRegistRingSyncInfo receives MSG_S2C_Ring_SyncInfo
        /// messages.
        /// </summary>
        public Action<GameMsg_S2C_WaterMarryTreeRes> OnWaterMarryTreeRes;
        public Action<GameMsg_S2C_Ring_EquipRes> OnRingEquipRes;
        public Action<GameMsg_S2C_Ring_SyncInfo> OnRegistRingSyncInfo;
        public Action<GameMsg_S2C_Ring_LevelUpRes> OnRingLevelUpRes;
        public Action<GameMsg_S2C_Ring_NotifyStarChange> OnRingNotifyStarChange;

        /// <summary>
        /// Ring effect handlers: one for the result of equipping an effect, one for the
        /// notification about an equipped effect.
        /// </summary>
        public Action<GameMsg_S2C_Ring_EquipEffectRes> OnRingEquipEffectRes;
        public Action<GameMsg_S2C_Ring_NotifyEquipEffect> OnRingNotifyEquipEffect;

        public Action<GameMsg_S2C_Ring_KeepLevelRes> OnRingKeepLevelRes;

        /// <summary>
        /// Invoked for Msg_S2C_CoupleHideRes. That branch is the last typed one in DispatchMsg
        /// before the warning fallback.
        /// </summary>
        public Action<GameMsg_S2C_CoupleHideRes> OnCoupleHideRes;

        /// <summary>
        /// Drops every subscriber by setting each handler field declared in this class to null.
        /// Messages that arrive afterwards still match their branch in DispatchMsg, but the null
        /// checks there skip them silently, with no warning. Subscribers must assign their handlers
        /// again after this call to get messages.
        /// </summary>
        public void ClearAllRegMsg()
        {
            // The order of these assignments does not match the declaration order. A field added
            // to the class also has to be added here, or it keeps its handlers through a clear.
            OnRequestSingleListReturn = null;
            OnSendCoupleRequestSuccess = null;
            OnSendCoupleRequestFail = null;
            OnReceiveCoupleRequest = null;
            OnLoveLetterReply = null;
            OnProcessLoveLetterResult = null;
            OnCoupleSeparateRequestSuccess = null;
            OnCoupleSeparateRequestFail = null;
            OnNotifySeparated = null;
            OnCoupleInfoReturn = null;
            OnUpdateIntimacy = null;
            OnUpdateCoupleName = null;
            OnPushUsedRing = null;
            OnCoupleDiarySynInfo = null;
            OnCoupleHideRes = null;
            OnNotifyChangeLoveDeclaration = null;
            OnPushCoupleInfo = null;
            OnNotifyCreateWeddingRoom = null;
            OnApplyForDivorcesRes = null;
            OnNotifyDivorced = null;
            OnSyncCoupleAction = null;
            OnRemoveCoupleAction = null;
            OnChangeCoupleActionState = null;
            OnCoupleDiaryCheckInRes = null;
            OnCoupleDiaryMakeUpCheckInRes = null;
            OnCoupleDiaryPublishRes = null;
            OnMeetInfoSync = null;
            OnMeetChangeSexRes = null;
            OnMeetChangeStateRes= null;
            OnMeetMatchRes=null;
            OnCancelMatchRes=null;
            OnMeetGiveUpRes=null;
            OnMeetNotifyEndMatch=null;
            OnMeetNotifyQuestFinished = null;
            OnMeetNotifyNewQuest = null;
            OnMeetLikeRes = null;
            OnMeetNotifyBeLiked = null;
            OnMeetMotifyMeetRes = null;
            OnWaterMarryTreeRes = null;
            OnRingEquipRes = null;
            OnRegistRingSyncInfo = null;
            OnRingLevelUpRes = null;
            OnRingNotifyStarChange = null;
            OnRingEquipEffectRes = null;
            OnRingNotifyEquipEffect = null;
            OnRingKeepLevelRes = null;
        }

        /// <summary>
        /// Registers a constructor for each message type this processor deals with in the
        /// CGameClient singleton's msgMap. The message map can then build the typed message object
        /// for an incoming type before DispatchMsg sees it.
        /// </summary>
        public void RegMsgConstruct()
        {
            // Each call pairs a GameMsgType value with the static CreateMsg of the class that
            // DispatchMsg later casts to with "as". If a type is paired with a different class
            // here, the cast there yields null and the handler receives null.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RequestSingleListResult, GameMSG_S2C_RequestSingleListResult.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SendCoupleRequestSuc, GameMSG_S2C_SendCoupleRequestSuc.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SendCoupleRequestFail, GameMsg_S2C_SendCoupleRequestFail.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ReceiveCoupleRequest, GameMsg_S2C_ReceiveCoupleRequest.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_LoveLetterReply, GameMSG_S2C_LoveLetterReply.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CoupleSeparateRequestSuc, GameMsg_S2C_CoupleSeparateRequestSuc.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CoupleSeparateRequestFail, GameMsg_S2C_CoupleSeparateRequestFail.CreateMsg);
            // Registers under the type MSG_S2C_NotifyHasBeenSeparated, using the class spelled
            // GameMsg_S2C_NotifydHasBeenSeparated.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyHasBeenSeparated, GameMsg_S2C_NotifydHasBeenSeparated.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetCoupleInfoResult, GameMSG_S2C_GetCoupleInfoResult.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateCoupleIntimacy, GameMSG_S2C_UpdateCoupleIntimacy.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateCoupleName, GameMSG_S2C_UpdateCoupleName.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyChangeLoveDeclaration, GameMSG_S2C_NotifyChangeLoveDeclaration.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PushCoupleInfo, GameMSG_S2C_PushCoupleInfo.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncUsedRing, GameMsg_S2C_SyncUsedRing.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyCreateWeddingRoom, GameMsg_S2C_NotifyCreateWeddingRoom.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ApplyForDivorceRes,GameMsg_S2C_ApplyForDivorceRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyDivorced, GameMsg_S2C_NotifyDivorced.CreateMsg);
            // These three GameMsgType members carry the GameMsg_ prefix in place of MSG_. The
            // names must match exactly, both here and in the dispatch branches.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.GameMsg_S2C_CoupleAction_Sync, GameMsg_S2C_CoupleAction_Sync.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.GameMsg_S2C_CoupleAction_Remove, GameMsg_S2C_CoupleAction_Remove.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.GameMsg_S2C_CoupleAction_ChangeStateRes, GameMsg_S2C_CoupleAction_ChangeStateRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CoupleDiary_CheckInRes, GameMsg_S2C_CoupleDiary_CheckInRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.Msg_S2C_CoupleDiary_MakeUpCheckInRes, GameMsg_S2C_CoupleDiary_MakeUpCheckInRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CoupleDiary_PublishRes, GameMsg_S2C_CoupleDiary_PublishRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CoupleDiary_SynInfo, GameMsg_S2C_CoupleDiary_SynInfo.CreateMsg);

            // Matchmaking message constructors, registered in the same order as the handler fields
            // are declared.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Meet_Sync, GameMsg_S2C_Meet_Sync.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Meet_ChangeSexRes, GameMsg_S2C_Meet_ChangeSexRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Meet_ChangeAutoRes, GameMsg_S2C_Meet_ChangeAutoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Meet_MatchRes, GameMsg_S2C_Meet_MatchRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Meet_CancelRes, GameMsg_S2C_Meet_CancelRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Meet_GiveUpRes, GameMsg_S2C_Meet_GiveUpRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Meet_NotifyEndMatch, GameMsg_S2C_Meet_NotifyEndMatch.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.Msg_S2C_Meet_NotifyQuestFinished, GameMsg_S2C_Meet_NotifyQuestFinished.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.Msg_S2C_Meet_NotifyNewQuest, GameMsg_S2C_Meet_NotifyNewQuest.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Meet_LikeRes, GameMsg_S2C_Meet_LikeRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.Msg_S2C_Meet_NotifyBeLiked, GameMsg_S2C_Meet_NotifyBeLiked.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.Msg_S2C_Meet_NotifyMeetRes, GameMsg_S2C_Meet_NotifyMeetRes.CreateMsg);

            // Ring registrations come in a different order from the dispatch branches. Order does
            // not matter here because each call is keyed by its own type.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WaterMarryTreeRes, GameMsg_S2C_WaterMarryTreeRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Ring_EquipRes, GameMsg_S2C_Ring_EquipRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Ring_EquipEffectRes, GameMsg_S2C_Ring_EquipEffectRes.CreateMsg);
            
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Ring_KeepLevelRes, GameMsg_S2C_Ring_KeepLevelRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Ring_LevelUpRes, GameMsg_S2C_Ring_LevelUpRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Ring_NotifyStarChange, GameMsg_S2C_Ring_NotifyStarChange.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Ring_SyncInfo, GameMsg_S2C_Ring_SyncInfo.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Ring_NotifyEquipEffect, GameMsg_S2C_Ring_NotifyEquipEffect.CreateMsg);

            // Two equipped-ring update types are registered for construction. DispatchMsg has no
            // branch for either one and no handler field for them.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateEquipedRing, GameMsg_S2C_UpdateEquipedRing.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateEquipedRingEffect, GameMsg_S2C_UpdateEquipedRingEffect.CreateMsg);
        }

        /// <summary>
        /// Claims a message id when its high byte is 0x15, whatever the low byte is. For example,
        /// 0x1523 &amp; 0xFF00 gives 0x1500, so the result is true, while 0x1623 gives 0x1600, so
        /// the result is false. The test does not check whether DispatchMsg has a branch for the
        /// id. A claimed id with no branch ends in the warning at the bottom of DispatchMsg.
        /// </summary>
        public bool ContainsMsgProcesser(ushort msgId)
        {
            return ((msgId & 0xFF00) == 0x1500);
        }

        /// <summary>
        /// Routes one built message to its handler through a chain of equality tests on msg.Type;
        /// the first match wins and the rest are skipped. When msg is null, reading msg.Type throws
        /// before any branch runs. A matched type with no subscriber is dropped silently. Only a
        /// type with no branch at all reaches the warning in the final else.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg)
        {
            // Each branch checks its handler for null before invoking it, because calling a null
            // delegate throws a NullReferenceException.
            if (msg.Type == GameMsgType.MSG_S2C_RequestSingleListResult)
            {
                if (OnRequestSingleListReturn != null)
                {
                    // The "as" cast returns null, rather than throwing, when msg is not of the
                    // expected class. In that case the handler is called with a null argument.
                    OnRequestSingleListReturn(msg as GameMSG_S2C_RequestSingleListResult);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SendCoupleRequestSuc)
            {
                if (OnSendCoupleRequestSuccess != null)
                {
                    OnSendCoupleRequestSuccess(msg as GameMSG_S2C_SendCoupleRequestSuc);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SendCoupleRequestFail)
            {
                if (OnSendCoupleRequestFail != null)
                {
                    OnSendCoupleRequestFail(msg as GameMsg_S2C_SendCoupleRequestFail);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ReceiveCoupleRequest)
            {
                if (OnReceiveCoupleRequest != null)
                {
                    OnReceiveCoupleRequest(msg as GameMsg_S2C_ReceiveCoupleRequest);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_LoveLetterReply)
            {
                // This branch has two independent null checks. One of the two love-letter handlers
                // can be set without the other, and each runs only if it is set.
                if (OnLoveLetterReply != null)
                {
                    OnLoveLetterReply(msg as GameMSG_S2C_LoveLetterReply);
                }
                if (OnProcessLoveLetterResult != null)
                {
                    // Casts msg a second time for the second handler, giving the same object or
                    // null as the first cast.
                    OnProcessLoveLetterResult(msg as GameMSG_S2C_LoveLetterReply);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_CoupleSeparateRequestSuc)
            {
                if (OnCoupleSeparateRequestSuccess != null)
                {
                    OnCoupleSeparateRequestSuccess(msg as GameMsg_S2C_CoupleSeparateRequestSuc);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_CoupleSeparateRequestFail)
            {
                if (OnCoupleSeparateRequestFail != null)
                {
                    OnCoupleSeparateRequestFail(msg as GameMsg_S2C_CoupleSeparateRequestFail);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_NotifyHasBeenSeparated)
            {
                if (OnNotifySeparated != null)
                {
                    OnNotifySeparated(msg as GameMsg_S2C_NotifydHasBeenSeparated);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetCoupleInfoResult)
            {
                if (OnCoupleInfoReturn != null)
                {
                    OnCoupleInfoReturn(msg as GameMSG_S2C_GetCoupleInfoResult);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateCoupleIntimacy)
            {
                if (OnUpdateIntimacy != null)
                {
                    OnUpdateIntimacy(msg as GameMSG_S2C_UpdateCoupleIntimacy);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateCoupleName)
            {
                // Same pattern as the branches above: with no subscriber, the message is consumed
                // without any effect.
                if (OnUpdateCoupleName!= null)
                {
                    OnUpdateCoupleName(msg as GameMSG_S2C_UpdateCoupleName);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_NotifyChangeLoveDeclaration)
            {
                if (OnNotifyChangeLoveDeclaration!= null)
                {
                    OnNotifyChangeLoveDeclaration(msg as GameMSG_S2C_NotifyChangeLoveDeclaration);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_PushCoupleInfo)
            {
                if (OnPushCoupleInfo != null)
                {
                    OnPushCoupleInfo(msg as GameMSG_S2C_PushCoupleInfo);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SyncUsedRing)
            {
                if (OnPushUsedRing != null)
                {
                    OnPushUsedRing(msg as GameMsg_S2C_SyncUsedRing);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_NotifyCreateWeddingRoom)
            {
                if (OnNotifyCreateWeddingRoom != null)
                {
                    OnNotifyCreateWeddingRoom(msg as GameMsg_S2C_NotifyCreateWeddingRoom);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ApplyForDivorceRes)
            {
                if (OnApplyForDivorcesRes != null)
                {
                    OnApplyForDivorcesRes(msg as GameMsg_S2C_ApplyForDivorceRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_NotifyDivorced)
            {
                if (OnNotifyDivorced != null)
                {
                    OnNotifyDivorced(msg as GameMsg_S2C_NotifyDivorced);
                }
            }
            else if (msg.Type == GameMsgType.GameMsg_S2C_CoupleAction_Sync)
            {
                // The three couple-action branches compare against GameMsgType members with the
                // GameMsg_ prefix, the same ones registered in RegMsgConstruct.
                if (OnSyncCoupleAction != null)
                {
                    OnSyncCoupleAction(msg as GameMsg_S2C_CoupleAction_Sync);
                }
            }
            else if(msg.Type == GameMsgType.GameMsg_S2C_CoupleAction_Remove)
            {
                if(OnRemoveCoupleAction != null)
                {
                    OnRemoveCoupleAction(msg as GameMsg_S2C_CoupleAction_Remove);
                }
            }
            else if(msg.Type == GameMsgType.GameMsg_S2C_CoupleAction_ChangeStateRes)
            {
                if(OnChangeCoupleActionState != null)
                {
                    OnChangeCoupleActionState(msg as GameMsg_S2C_CoupleAction_ChangeStateRes);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_CoupleDiary_CheckInRes)
            {
                if(OnCoupleDiaryCheckInRes != null)
                {
                    OnCoupleDiaryCheckInRes(msg as GameMsg_S2C_CoupleDiary_CheckInRes);
                }
            }
            else if(msg.Type == GameMsgType.Msg_S2C_CoupleDiary_MakeUpCheckInRes)
            {
                if (OnCoupleDiaryMakeUpCheckInRes != null)
                {
                    OnCoupleDiaryMakeUpCheckInRes(msg as GameMsg_S2C_CoupleDiary_MakeUpCheckInRes);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_CoupleDiary_PublishRes)
            { 
                // Diary publish result. The diary sync info branch comes later in the chain, after
                // the ring branches.
                if (OnCoupleDiaryPublishRes != null)
                {
                    OnCoupleDiaryPublishRes(msg as GameMsg_S2C_CoupleDiary_PublishRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WaterMarryTreeRes)
            {
                // Marriage-tree watering result. It shares the chain with the ring branches that
                // follow.
                if (OnWaterMarryTreeRes != null)
                {
                    OnWaterMarryTreeRes(msg as GameMsg_S2C_WaterMarryTreeRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Ring_EquipRes)
            {
                // Ring branches begin here. The order among them only affects how many comparisons
                // a message goes through, since each type is tested once.
                if (OnRingEquipRes != null)
                { 
                    OnRingEquipRes(msg as GameMsg_S2C_Ring_EquipRes);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_Ring_SyncInfo)
            {
                // A ring sync message goes to OnRegistRingSyncInfo, the field whose name differs
                // from its message type.
                if (OnRegistRingSyncInfo != null)
                {
                    OnRegistRingSyncInfo(msg as GameMsg_S2C_Ring_SyncInfo);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Ring_LevelUpRes)
            {
                // Result of a ring level-up request. The star-change notification is handled in
                // its own branch further down.
                if (OnRingLevelUpRes != null)
                {
                    OnRingLevelUpRes(msg as GameMsg_S2C_Ring_LevelUpRes);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_Ring_EquipEffectRes)
            {
                // Result of equipping a ring effect. It is separate from the effect notification
                // handled three branches later.
                if(OnRingEquipEffectRes != null)
                {
                    OnRingEquipEffectRes(msg as GameMsg_S2C_Ring_EquipEffectRes);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_Ring_KeepLevelRes)
            {
                // Result of a keep-level request for a ring, passed through unchanged to
                // OnRingKeepLevelRes.
                if(OnRingKeepLevelRes != null)
                {
                    OnRingKeepLevelRes(msg as GameMsg_S2C_Ring_KeepLevelRes);
                }
            }
            else if(msg.Type == GameMsgType.MSG_S2C_Ring_NotifyEquipEffect)
            {
                // Notification about an equipped ring effect. It uses a different message class
                // from the equip-effect result above.
                if(OnRingNotifyEquipEffect != null)
                {
                    OnRingNotifyEquipEffect(msg as GameMsg_S2C_Ring_NotifyEquipEffect);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Ring_NotifyStarChange)
            {
                // Star-change notification for a ring. It goes only to OnRingNotifyStarChange.
                if (OnRingNotifyStarChange != null)
                {
                    OnRingNotifyStarChange(msg as GameMsg_S2C_Ring_NotifyStarChange);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_CoupleDiary_SynInfo)
            {
                // From here on the branches leave out braces. The if governs only the single
                // invocation line under it, so a second statement added there would run even with
                // no handler.
                if (OnCoupleDiarySynInfo != null)
                    OnCoupleDiarySynInfo(msg as GameMsg_S2C_CoupleDiary_SynInfo);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Meet_Sync)
            {
                // Matchmaking sync message, handed to OnMeetInfoSync when one is assigned.
                if (OnMeetInfoSync != null)
                    OnMeetInfoSync(msg as GameMsg_S2C_Meet_Sync);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Meet_ChangeSexRes)
            {
                // Result of a matchmaking sex change, passed to OnMeetChangeSexRes.
                if (OnMeetChangeSexRes != null)
                    OnMeetChangeSexRes(msg as GameMsg_S2C_Meet_ChangeSexRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Meet_ChangeAutoRes)
            {
                // The ChangeAutoRes message is passed to the field named OnMeetChangeStateRes.
                if (OnMeetChangeStateRes != null)
                    OnMeetChangeStateRes(msg as GameMsg_S2C_Meet_ChangeAutoRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Meet_MatchRes)
            {
                // Result of a match request.
                if (OnMeetMatchRes != null)
                    OnMeetMatchRes(msg as GameMsg_S2C_Meet_MatchRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Meet_CancelRes)
            {
                // Result of cancelling a match. Its field, OnCancelMatchRes, has no Meet prefix.
                if (OnCancelMatchRes != null)
                    OnCancelMatchRes(msg as GameMsg_S2C_Meet_CancelRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Meet_GiveUpRes)
            {
                // Result of giving up a match.
                if (OnMeetGiveUpRes != null)
                    OnMeetGiveUpRes(msg as GameMsg_S2C_Meet_GiveUpRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Meet_NotifyEndMatch)
            {
                // Server notice that a match has ended.
                if (OnMeetNotifyEndMatch!= null)
                    OnMeetNotifyEndMatch(msg as GameMsg_S2C_Meet_NotifyEndMatch);
            }
            else if (msg.Type == GameMsgType.Msg_S2C_Meet_NotifyQuestFinished)
            {
                // Quest-finished notice. The enum member uses the Msg_ prefix, and the comparison
                // needs that exact spelling.
                if (OnMeetNotifyQuestFinished != null)
                    OnMeetNotifyQuestFinished(msg as GameMsg_S2C_Meet_NotifyQuestFinished);
            }
            else if (msg.Type == GameMsgType.Msg_S2C_Meet_NotifyNewQuest)
            {
                // New-quest notice, also an enum member with the Msg_ prefix.
                if (OnMeetNotifyNewQuest != null)
                    OnMeetNotifyNewQuest(msg as GameMsg_S2C_Meet_NotifyNewQuest);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Meet_LikeRes)
            {
                // Result of sending a like.
                if (OnMeetLikeRes != null)
                    OnMeetLikeRes(msg as GameMsg_S2C_Meet_LikeRes);
            }
            else if (msg.Type == GameMsgType.Msg_S2C_Meet_NotifyBeLiked)
            {
                // Notice that this player has been liked by someone.
                if (OnMeetNotifyBeLiked != null)
                    OnMeetNotifyBeLiked(msg as GameMsg_S2C_Meet_NotifyBeLiked);
            }
            else if (msg.Type == GameMsgType.Msg_S2C_Meet_NotifyMeetRes)
            {
                // Meet-result notice, passed to the field spelled OnMeetMotifyMeetRes.
                if (OnMeetMotifyMeetRes != null)
                    OnMeetMotifyMeetRes(msg as GameMsg_S2C_Meet_NotifyMeetRes);
            }
            else if (msg.Type == GameMsgType.Msg_S2C_CoupleHideRes)
            {
                // Couple-hide result, the last typed branch before the fallback.
                if (OnCoupleHideRes != null)
                    OnCoupleHideRes(msg as GameMsg_S2C_CoupleHideRes);
            }
            else
            {
				// Reached only when msg.Type matches none of the branches above. The message is
				// logged with its type and id through the CTrace singleton's warn and is not
				// otherwise handled.
				CSingleton<CTrace>.Singleton.warn("CoupleMsgProcesser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
    }
}
