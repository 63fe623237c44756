/*
 * Gives the chat side of the client core one-line entry points. Request methods pass a message to
 * CGameClient.Singleton.net.SendMessage, and registration methods store a delegate in a field of
 * CGameClient.Singleton.chatProcesser. Each field holds one handler, so registering again replaces
 * the previous handler rather than adding to it. Request methods that take a handler both send and
 * store it. SendReportInfo only sends, and its reply slot is filled separately by
 * RegReportInfoRes. RemoveAllChatRegisterMsg sets a subset of those fields back to null.
 */
using System;
using System.Collections.Generic;

namespace JallaRa
{
    public partial class CClientCore
    {

        /// <summary>
        /// Sends the caller-built chat message as is and stores no handler; the chat slot is filled
        /// only by RegPushMsgChatInfo.
        /// </summary>
        public void SendMsgChat(GameMsg_C2S_Chat msg)
        {
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void RegPushMsgChatInfo(MsgCallbackChatHandle handle)
        {
            // Assignment overwrites the processor's single chat slot, and passing null empties it.
            CGameClient.Singleton.chatProcesser.onChatCallBack = handle;
        }

        public void RegPushMsgChatPrivToSelf(PushMsgChatPrivToSelfHandle handle)
        {
            CGameClient.Singleton.chatProcesser.onChatPrivToSelfCallback = handle;
        }
        
        public void RegPushMsgSyncAutoChatInfo(PushMsgSyncAutoChatInfo handle)
        {
            CGameClient.Singleton.chatProcesser.onSyncAutoChatInfoCallback = handle;
        }

        /// <summary>
        /// 请求说话
        /// </summary>
        public void RegPushMsgChatAutoSpeech(PushMsgChatAutoSpeechRes handle)
        {
            CGameClient.Singleton.chatProcesser.onChatAutoSpeechResCallback = handle;
        }

        /// <summary>
        /// Nulls eight processor slots. The fast-info, fast-info update, emote get and emote buy
        /// slots set further down are not touched, so they keep their last handlers.
        /// </summary>
        public void RemoveAllChatRegisterMsg()
        {
            CGameClient.Singleton.chatProcesser.onChatCallBack = null;
            CGameClient.Singleton.chatProcesser.onChatPrivToSelfCallback = null;
            CGameClient.Singleton.chatProcesser.onSyncAutoChatInfoCallback = null;
            CGameClient.Singleton.chatProcesser.onChatAutoSpeechResCallback = null;
            CGameClient.Singleton.chatProcesser.onSyncSyncOfflineMsgCallback = null;
            CGameClient.Singleton.chatProcesser.onSyncChatOfflineMsgCallback = null;
            CGameClient.Singleton.chatProcesser.onSyncUpdateReportResMsgCallback = null;
            CGameClient.Singleton.chatProcesser.onSyncReportInfoResMsgCallback = null;
        }

        public void RegPushChatOfflineMsg(PushMsgChatOfflineMsgRes handle)
        {
            CGameClient.Singleton.chatProcesser.onSyncChatOfflineMsgCallback = handle;
        }

        public void RegPushSyncOfflineMsg(PushMsgSyncOfflineMsg handle)
        {
            CGameClient.Singleton.chatProcesser.onSyncSyncOfflineMsgCallback = handle;
        }
        /// <summary>
        /// Builds an empty fast-info request itself. The handler is stored only after SendMessage
        /// returns, and it replaces any earlier fast-info handler.
        /// </summary>
        public void SendFastInfo(MsgCallBackChatFastInfoMsgRes handle)
        {
            GameMsg_C2S_Chat_FastInfo sendMsg = new GameMsg_C2S_Chat_FastInfo();
            CGameClient.Singleton.net.SendMessage(sendMsg);
            CGameClient.Singleton.chatProcesser.onSyncChatFastInfoMsgCallback = handle;
        }

        /// <summary>
        /// The caller supplies the update message; as with SendFastInfo, the handler slot is
        /// assigned after the send.
        /// </summary>
        public void UpdateFastInfo(GameMsg_C2S_Chat_UpdateFast msg,MsgCallBackUpdateChatFastInfo handle)
        {
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.chatProcesser.onSyncUpdateChatFastInfoMsgCallback = handle;
        }
        /// <summary>
        /// Passes the four arguments to the report message constructor in the order sendID, tagID,
        /// types, content; the types list is handed over directly.
        /// </summary>
        public void UpdateReport(uint sendID,uint tagID,List<byte> types,string content,Action<GameMsg_S2C_Chat_UpdateReportRes> handle)
        {
            GameMsg_C2S_Chat_UpdateReport sendMsg = new GameMsg_C2S_Chat_UpdateReport(sendID,tagID,types, content);
            CGameClient.Singleton.net.SendMessage(sendMsg);
            CGameClient.Singleton.chatProcesser.onSyncUpdateReportResMsgCallback = handle;
        }
        /// <summary>
        /// Takes no handler. The result slot it pairs with is set separately by RegReportInfoRes.
        /// </summary>
        public void SendReportInfo()
        {
            GameMsg_C2S_Chat_ReportInfo sendMsg = new GameMsg_C2S_Chat_ReportInfo();
            CGameClient.Singleton.net.SendMessage(sendMsg);
        }
        public void RegReportInfoRes(Action<GameMsg_S2C_Chat_ReportInfoRes> handle)
        {
            CGameClient.Singleton.chatProcesser.onSyncReportInfoResMsgCallback = handle;
        }

        /// <summary>
        /// Unlike the fast-info methods, this stores the handler before sending, so the slot is
        /// already filled when the request leaves; BuyChatEmote follows the same order.
        /// </summary>
        public void GetChatEmote(GameMsg_C2S_Chat_GetChatEmote sendMsg, Action<GameMsg_S2C_Chat_GetChatEmoteRes> onReturn)
        {
            CGameClient.Singleton.chatProcesser.onSyncGetChatEmoteMsgCallback = onReturn;
            CGameClient.Singleton.net.SendMessage(sendMsg);
        }

        public void BuyChatEmote(GameMsg_C2S_Chat_BuyChatEmote sendMsg, Action<GameMsg_S2C_Chat_BuyChatEmoteRes> onReturn)
        {
            CGameClient.Singleton.chatProcesser.onSyncBuyChatEmoteMsgCallback = onReturn;
            CGameClient.Singleton.net.SendMessage(sendMsg);
        }
    }
}
