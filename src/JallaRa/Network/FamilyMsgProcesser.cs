/*
 * Routes family-related server messages, all with ids in one high-byte range, to eleven public
 * Action callbacks. ContainsMsgProcesser tests an id against that range, RegMsgConstruct adds a
 * constructor for each of the eleven message types to the shared CGameClient message map, and
 * DispatchMsg walks an if-else chain over msg.Type, casts the message to the class paired with
 * that type and invokes the matching field. Types outside the chain are reported through the
 * CTrace warning log, while a recognised type with no callback set is dropped without any log.
 */
using System;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{

    public class FamilyMsgProcesser : IMsgProcesser
    {
       
        /// <summary>
        /// Each field holds the subscribers for one message class; outside code assigns or chains
        /// handlers with = or +=, and leaving a field null makes DispatchMsg drop that message
        /// type.
        /// </summary>
        public Action<GameMsg_S2C_GetFamilyInfoRes> onGetFamilyInfoRes;
        public Action<GameMsg_S2C_UpdateFamilyMemberRemarkRes> onUpdateFamilyMemberRemarkRes;
        public Action<GameMsg_S2C_UpdateFamilyMemberPositionRes> onUpdateFamilyMemberPositionRes;
        public Action<GameMsg_S2C_SendFamilyMemberKinshipGiftRes> onSendFamilyMemberrKinshipGiftRes;
        public Action<GameMsg_S2C_SendFamilyMemberExchangeGiftRes> onSendFamilyMemberrExchangeGiftRes;
        public Action<GameMsg_S2C_FamilyApplicationRes> onFamilyApplicationRes;
        public Action<GameMsg_S2C_RecvFamilyApplication> notifyRecvFamilyApplication;
        public Action<GameMsg_S2C_ProcessFamilyApplicationRes> onProcessFamilyApplicationRes;
        public Action<GameMsg_S2C_DeleteFamilyMemberRes> onDeleteFamilyMemberRes;
        public Action<GameMsg_S2C_GetFamilyMemberSuggestionListRes> onGetFamilyMemberSuggestionListRes;
        public Action<GameMsg_S2C_GetFamilyHeadFrameRes> onGetFamilyHeadFrameRes;
        /// <summary>
        /// Public here, unlike the explicit interface members in FBNewFuncProgresser, so it can
        /// also be called directly on the class. Each call adds the same eleven type-to-constructor
        /// pairs to the map shared through the CGameClient singleton, one for every branch in
        /// DispatchMsg.
        /// </summary>
        public void RegMsgConstruct()
        {
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetFamilyInfoRes, GameMsg_S2C_GetFamilyInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateFamilyMemberRemarkRes, GameMsg_S2C_UpdateFamilyMemberRemarkRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateFamilyMemberPositionRes, GameMsg_S2C_UpdateFamilyMemberPositionRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SendFamilyMemberKinshipGiftRes, GameMsg_S2C_SendFamilyMemberKinshipGiftRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SendFamilyMemberExchangeGiftRes, GameMsg_S2C_SendFamilyMemberExchangeGiftRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_FamilyApplicationRes, GameMsg_S2C_FamilyApplicationRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RecvFamilyApplication, GameMsg_S2C_RecvFamilyApplication.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ProcessFamilyApplicationRes, GameMsg_S2C_ProcessFamilyApplicationRes.CreateMsg);
            // The DeleteFamilyRes message type is paired with the DeleteFamilyMemberRes class here
            // and again in DispatchMsg, where the same type is cast to that class; changing either
            // side alone would break the cast.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DeleteFamilyRes, GameMsg_S2C_DeleteFamilyMemberRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetFamilyMemberSuggestionListRes, GameMsg_S2C_GetFamilyMemberSuggestionListRes.CreateMsg);
             CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetFamilyHeadFrameRes, GameMsg_S2C_GetFamilyHeadFrameRes.CreateMsg);


        }

        /// <summary>
        /// 65280 is 0xFF00 and 13312 is 0x3400, so the check keeps the high byte and accepts ids
        /// 13312 through 13567; for example 13320 &amp; 65280 gives 13312 and matches, while 13568
        /// gives 13568, the range FishProcesser claims.
        /// </summary>
        public bool ContainsMsgProcesser(ushort msgId)
        {
            if ((msgId & 65280) == 13312)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares msg.Type against each known type in turn and stops at the first match. Casts
        /// are direct, so a message whose class disagrees with its Type throws InvalidCastException
        /// before the callback runs. When the matching callback is null the branch simply ends and
        /// the method returns with no warning.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg)
        {
            if (msg.Type == GameMsgType.MSG_S2C_GetFamilyInfoRes)
            {
                if (onGetFamilyInfoRes != null)
                {
                    onGetFamilyInfoRes((GameMsg_S2C_GetFamilyInfoRes)msg);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateFamilyMemberRemarkRes)
            {
                if (onUpdateFamilyMemberRemarkRes != null)
                {
                    onUpdateFamilyMemberRemarkRes((GameMsg_S2C_UpdateFamilyMemberRemarkRes)msg);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateFamilyMemberPositionRes)
            {
                if (onUpdateFamilyMemberPositionRes != null)
                {
                    onUpdateFamilyMemberPositionRes((GameMsg_S2C_UpdateFamilyMemberPositionRes)msg);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SendFamilyMemberKinshipGiftRes)
            {
                if (onSendFamilyMemberrKinshipGiftRes != null)
                {
                    onSendFamilyMemberrKinshipGiftRes((GameMsg_S2C_SendFamilyMemberKinshipGiftRes)msg);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SendFamilyMemberExchangeGiftRes)
            {
                if (onSendFamilyMemberrExchangeGiftRes != null)
                {
                    onSendFamilyMemberrExchangeGiftRes((GameMsg_S2C_SendFamilyMemberExchangeGiftRes)msg);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_FamilyApplicationRes)
            {
                if (onFamilyApplicationRes != null)
                {
                    onFamilyApplicationRes((GameMsg_S2C_FamilyApplicationRes)msg);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_RecvFamilyApplication)
            {
                if (notifyRecvFamilyApplication != null)
                {
                    notifyRecvFamilyApplication((GameMsg_S2C_RecvFamilyApplication)msg);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ProcessFamilyApplicationRes)
            {
                if (onProcessFamilyApplicationRes != null)
                {
                    onProcessFamilyApplicationRes((GameMsg_S2C_ProcessFamilyApplicationRes)msg);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_DeleteFamilyRes)
            {
                if (onDeleteFamilyMemberRes != null)
                {
                    onDeleteFamilyMemberRes((GameMsg_S2C_DeleteFamilyMemberRes)msg);
                    return;
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetFamilyMemberSuggestionListRes)
            {
                if (onGetFamilyMemberSuggestionListRes != null)
                {
                    onGetFamilyMemberSuggestionListRes((GameMsg_S2C_GetFamilyMemberSuggestionListRes)msg);
                    return;
                }
            } else if (msg.Type == GameMsgType.MSG_S2C_GetFamilyHeadFrameRes)
            {
                if (onGetFamilyHeadFrameRes != null)
                {
                    onGetFamilyHeadFrameRes((GameMsg_S2C_GetFamilyHeadFrameRes)msg);
                    return;
                }
            }
            else
            {
                // Reached only when msg.Type matches none of the eleven known types; the object
                // array fills the {0} and {1} placeholders with the type and the message id.
                CSingleton<CTrace>.Singleton.warn("FamilyMsgProcesser ingore msg, msg type = {0}, msg id = {1}", new object[]
                {
                    msg.Type,
                    msg.MsgId
                });
            }
        }
    }
}
