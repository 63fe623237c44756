/*
 * Routes chat messages from the server to whichever handlers the game has attached.
 * RegMsgConstruct gives the client's shared msgMap one CreateMsg factory per chat message type.
 * ContainsMsgProcesser claims every id in the 0x0300 block by its high byte. DispatchMsg matches a
 * received message's Type against the same twelve types, casts it to the class whose factory was
 * registered for that type, and invokes the matching public delegate field. A field left null
 * turns its message into a silent no-op.
 */
using System;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
namespace JallaRa.Network
{
    public class ChatMsgProcesser : IMsgProcesser
    {
        /// <summary>
        /// Invoked for MSG_S2C_CHAT messages. Because this is a public field, assigning with =
        /// replaces any handler set earlier, while += adds another one.
        /// </summary>
        public CClientCore.MsgCallbackChatHandle onChatCallBack;
        public CClientCore.PushMsgChatPrivToSelfHandle onChatPrivToSelfCallback;
        /// <summary>
        /// Receives MSG_S2C_AutoChatResponse messages, cast to GameMsg_S2C_AutoSpeechResponse.
        /// </summary>
        public CClientCore.PushMsgChatAutoSpeechRes onChatAutoSpeechResCallback;
        public CClientCore.PushMsgSyncAutoChatInfo onSyncAutoChatInfoCallback;
        /// <summary>
        /// Handles MSG_S2C_Chat_SyncOfflineMsg, while the next field handles
        /// MSG_S2C_Chat_OfflineMsg. The field names do not line up with the type names, so check
        /// the pairing in DispatchMsg before changing either one.
        /// </summary>
        public CClientCore.PushMsgSyncOfflineMsg onSyncSyncOfflineMsgCallback;
        public CClientCore.PushMsgChatOfflineMsgRes onSyncChatOfflineMsgCallback;
        public CClientCore.MsgCallBackChatFastInfoMsgRes onSyncChatFastInfoMsgCallback;
        public CClientCore.MsgCallBackUpdateChatFastInfo onSyncUpdateChatFastInfoMsgCallback;
        /// <summary>
        /// Plain Action fields like this one and the two emote fields below need no delegate type
        /// declared on CClientCore, and DispatchMsg invokes them the same way as the others.
        /// </summary>
        public Action<GameMsg_S2C_Chat_UpdateReportRes> onSyncUpdateReportResMsgCallback; 
        public Action<GameMsg_S2C_Chat_ReportInfoRes> onSyncReportInfoResMsgCallback; 
        
        public Action<GameMsg_S2C_Chat_GetChatEmoteRes> onSyncGetChatEmoteMsgCallback;
        public Action<GameMsg_S2C_Chat_BuyChatEmoteRes> onSyncBuyChatEmoteMsgCallback;
        /// <summary>
        /// Each registration keys a factory by message type. A type added here also needs a branch
        /// in DispatchMsg, and an id whose high byte is 0x03 so that ContainsMsgProcesser claims
        /// it.
        /// </summary>
        public void RegMsgConstruct()
        {
            // 注册广播消息构造器
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(
               GameMsgType.MSG_S2C_CHAT,
               new MsgMap.MsgConstruct(GameMsg_S2C_Chat.CreateMsg));

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(
            GameMsgType.MSG_S2C_CHAT_PRIVTOSELF,
            new MsgMap.MsgConstruct(GameMsg_S2C_Chat_PrivateSelf.CreateMsg));

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(
            GameMsgType.MSG_S2C_SyncAutoChatInfo,
            new MsgMap.MsgConstruct(GameMsg_S2C_SyncAutoChatInfo.CreateMsg));

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(
            GameMsgType.MSG_S2C_AutoChatResponse,
            new MsgMap.MsgConstruct(GameMsg_S2C_AutoSpeechResponse.CreateMsg));

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(
            GameMsgType.MSG_S2C_Chat_SyncOfflineMsg,
            new MsgMap.MsgConstruct(GameMsg_S2C_Chat_SyncOfflineMsg.CreateMsg));

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(
            GameMsgType.MSG_S2C_Chat_OfflineMsg,
            new MsgMap.MsgConstruct(GameMsg_S2C_Chat_OfflineMsg.CreateMsg));

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(
            GameMsgType.MSG_S2C_Chat_FastInfoRes,
            new MsgMap.MsgConstruct(GameMsg_S2C_Chat_FastInfoRes.CreateMsg));

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(
            GameMsgType.MSG_S2C_Chat_UpdateFastRes,
            new MsgMap.MsgConstruct(GameMsg_S2C_Chat_UpdateFastRes.CreateMsg));

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(
            GameMsgType.MSG_S2C_Chat_UpdateReportRes,
            new MsgMap.MsgConstruct(GameMsg_S2C_Chat_UpdateReportRes.CreateMsg));

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(
            GameMsgType.MSG_S2C_Chat_ReportInfoRes,
            new MsgMap.MsgConstruct(GameMsg_S2C_Chat_ReportInfoRes.CreateMsg));

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(
            GameMsgType.MSG_S2C_GetChatEmoteRes,
            new MsgMap.MsgConstruct(GameMsg_S2C_Chat_GetChatEmoteRes.CreateMsg));

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(
            GameMsgType.MSG_S2C_BuyChatEmoteRes,
            new MsgMap.MsgConstruct(GameMsg_S2C_Chat_BuyChatEmoteRes.CreateMsg));
                
        }

        /// <summary>
        /// Tests only the high byte of the id. For 0x0312, 0x0312 &amp; 0xFF00 is 0x0300, so it is
        /// claimed; for 0x0412 the result is 0x0400, so it is not. Every id from 0x0300 to 0x03FF
        /// returns true, including ids with no branch in DispatchMsg.
        /// </summary>
        public bool ContainsMsgProcesser(ushort msgId)
        {
            if ((msgId & 0xFF00) == 0x300)
                return true;

            return false;
        }

        /// <summary>
        /// Compares msg.Type branch by branch. If the object is not the expected class, the as cast
        /// yields null instead of throwing, and that null is then passed to the handler.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg)
        {
            if (msg.Type == GameMsgType.MSG_S2C_CHAT)
            {
                GameMsg_S2C_Chat msg_S2C_Chat = msg as GameMsg_S2C_Chat;
                // When no handler is attached, the null check skips the call, so the message is
                // dropped without any warning. The same pattern repeats in every branch below.
                if (onChatCallBack != null)
                    onChatCallBack(msg_S2C_Chat);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_CHAT_PRIVTOSELF)
            {
                GameMsg_S2C_Chat_PrivateSelf msg_S2C_Chat_PrivToself = msg as GameMsg_S2C_Chat_PrivateSelf;
                if (onChatPrivToSelfCallback != null)
                    onChatPrivToSelfCallback(msg_S2C_Chat_PrivToself);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SyncAutoChatInfo)
            {
                GameMsg_S2C_SyncAutoChatInfo msg_S2C_Chat_AutoChatInfo = msg as GameMsg_S2C_SyncAutoChatInfo;
                if (onSyncAutoChatInfoCallback != null)
                    onSyncAutoChatInfoCallback(msg_S2C_Chat_AutoChatInfo);
            }

            else if (msg.Type == GameMsgType.MSG_S2C_AutoChatResponse)
            {
                GameMsg_S2C_AutoSpeechResponse msg_S2C_Chat_AutoChatRes = msg as GameMsg_S2C_AutoSpeechResponse;
                if (onChatAutoSpeechResCallback != null)
                    onChatAutoSpeechResCallback(msg_S2C_Chat_AutoChatRes);
            }

            else if (msg.Type == GameMsgType.MSG_S2C_Chat_OfflineMsg)
            {
                GameMsg_S2C_Chat_OfflineMsg msg_S2C_Chat_OfflineMsg = msg as GameMsg_S2C_Chat_OfflineMsg;
                if (onSyncChatOfflineMsgCallback != null)
                    onSyncChatOfflineMsgCallback(msg_S2C_Chat_OfflineMsg);
            }

            else if (msg.Type == GameMsgType.MSG_S2C_Chat_SyncOfflineMsg)
            {
                GameMsg_S2C_Chat_SyncOfflineMsg msg_S2C_Chat_SyncOfflineMsg = msg as GameMsg_S2C_Chat_SyncOfflineMsg;
                if (onSyncSyncOfflineMsgCallback != null)
                    onSyncSyncOfflineMsgCallback(msg_S2C_Chat_SyncOfflineMsg);
            }

            else if (msg.Type == GameMsgType.MSG_S2C_Chat_FastInfoRes)
            {
                GameMsg_S2C_Chat_FastInfoRes msg_S2C_Chat_FastToSelf = msg as GameMsg_S2C_Chat_FastInfoRes;
                if (onSyncChatFastInfoMsgCallback != null)
                    onSyncChatFastInfoMsgCallback(msg_S2C_Chat_FastToSelf);
            }

            else if (msg.Type == GameMsgType.MSG_S2C_Chat_UpdateFastRes)
            {
                GameMsg_S2C_Chat_UpdateFastRes msg_S2C_Chat_UpdateFastToSelf = msg as GameMsg_S2C_Chat_UpdateFastRes;
                if (onSyncUpdateChatFastInfoMsgCallback != null)
                    onSyncUpdateChatFastInfoMsgCallback(msg_S2C_Chat_UpdateFastToSelf);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Chat_UpdateReportRes)
            {
                GameMsg_S2C_Chat_UpdateReportRes msg_S2C_Chat_UpdateReportRes = msg as GameMsg_S2C_Chat_UpdateReportRes;
                if (onSyncUpdateReportResMsgCallback != null)
                    onSyncUpdateReportResMsgCallback(msg_S2C_Chat_UpdateReportRes);
            } 
            else if (msg.Type == GameMsgType.MSG_S2C_Chat_ReportInfoRes)
            {
                GameMsg_S2C_Chat_ReportInfoRes msg_S2C_Chat_ReportInfoRes = msg as GameMsg_S2C_Chat_ReportInfoRes;
                if (onSyncReportInfoResMsgCallback != null)
                    onSyncReportInfoResMsgCallback(msg_S2C_Chat_ReportInfoRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetChatEmoteRes)
            {
                // The emote branches use Action fields but follow the same cast-then-null-check
                // steps as the branches above.
                GameMsg_S2C_Chat_GetChatEmoteRes msg_S2C_Chat_GetChatEmoteRes = msg as GameMsg_S2C_Chat_GetChatEmoteRes;
                if (onSyncGetChatEmoteMsgCallback != null)
                    onSyncGetChatEmoteMsgCallback(msg_S2C_Chat_GetChatEmoteRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BuyChatEmoteRes)
            {
                GameMsg_S2C_Chat_BuyChatEmoteRes msg_S2C_Chat_BuyChatEmoteRes = msg as GameMsg_S2C_Chat_BuyChatEmoteRes;
                if (onSyncBuyChatEmoteMsgCallback != null)
                    onSyncBuyChatEmoteMsgCallback(msg_S2C_Chat_BuyChatEmoteRes);
            }


            else
            {
                // Reached for any type without a branch, such as an id in the 0x03 block that
                // RegMsgConstruct never registered. Both Type and MsgId are logged so the
                // unmatched message can be identified.
                CSingleton<CTrace>.Singleton.warn("ChatMsgProcesser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
    }
}
