/*
 * Defines the wire layouts for chat messages. Client requests serialize their fields into a
 * NetWriteBuffer in doEncode, and server replies fill public fields from a NetReadBuffer in
 * doDecode. Each decoder reads fields strictly in sequence, so the server's layout and the read
 * order must match exactly; one misplaced read shifts every field after it. Inbound types expose a
 * static CreateMsg that returns a fresh, undecoded instance, and several requests write no payload
 * at all. The offline-message sync is the one place with shared state: each decoded packet appends
 * its byte block to a static list that every instance shares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// EVENT_PARAM:服务器向客户端广播玩家发起的聊天内容
    /// </summary>
    public class GameMsg_S2C_Chat_PrivateSelf : GameMsgBase
    {
        /// <summary>
        /// Stays null until a payload is decoded, because doDecode is what assigns a new
        /// BasePlayerInfo here.
        /// </summary>
        public BasePlayerInfo m_playerSender = null;
        public ushort m_nChatBubbleID = 0;
        public string m_strTxt = "";
        public bool m_bIsVoice = false;
        public byte m_nHornType = 0;
        //模型ID
        public byte m_modelID = 0;  
        //装备Id
        public Dictionary<byte, long> m_mapCloth = new Dictionary<byte, long>();

        public ushort m_nCurTitleID;

        public GameMsg_S2C_Chat_PrivateSelf()
            : base(GameMsgType.MSG_S2C_CHAT_PRIVTOSELF)
        {
            m_strTxt = "";
            m_bIsVoice = false;
            m_nHornType = 0;
        }

        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="DataIn"></param>
        /// <returns></returns>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A null buffer leaves every field at its default and still reports success. This
            // differs from the check-in decoders, which return false on null.
            if (DataIn == null)
            {
                return true;
            }

            // The sender block comes first and BasePlayerInfo.doDecode decides how many bytes it
            // takes. Every later read starts wherever that call leaves the buffer.
            m_playerSender = new BasePlayerInfo();
            m_playerSender.doDecode(DataIn);
            // Text is read with GetPerfixString rather than the GetUTF8String used by most other
            // messages here, so the server must write this string in the matching form.
            m_strTxt = DataIn.GetPerfixString();
            m_bIsVoice = DataIn.GetBool();
            m_nHornType = DataIn.GetByte();
            // Cloth entries are a 16-bit count followed by that many (byte slot, 64-bit id) pairs.
            // For example, a count of 2 consumes two byte/long pairs before the model id.
            ushort count = DataIn.GetUShort();
            for (int nIndex = 0; nIndex < count; ++nIndex)
            {
                // Dictionary.Add throws on a repeated key, so one packet must not list the same
                // slot byte twice.
                m_mapCloth.Add(DataIn.GetByte(), DataIn.GetInt64());
            }
            // Model, title and bubble ids come after the cloth list, in an order different from
            // the field declarations. The read order here, not the declaration order, is the wire
            // layout.
            m_modelID = DataIn.GetByte();
            m_nCurTitleID = DataIn.GetUShort();
            m_nChatBubbleID = DataIn.GetUShort();
            return true;
        }

        /// <summary>
        /// Returns an undecoded instance; the payload is read into it by a later doDecode call.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Chat_PrivateSelf();
        }
    }

    /// <summary>
    /// 同步自动喊话动
    /// </summary>
    public class GameMsg_S2C_SyncAutoChatInfo : GameMsgBase
    {
        public float m_nAutoSpeechSendSpace;
        public float m_nAutoSpeechDoneSpace;

        public GameMsg_S2C_SyncAutoChatInfo()
            : base(GameMsgType.MSG_S2C_SyncAutoChatInfo)
        {

        }

        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="DataIn"></param>
        /// <returns></returns>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Two floats, with the send value first and the done value second. Swapping these
            // reads would silently exchange the two values instead of failing.
            m_nAutoSpeechSendSpace = DataIn.GetFloat();
            m_nAutoSpeechDoneSpace = DataIn.GetFloat();

            return true;
        }


        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncAutoChatInfo();
        }
    }


    public class GameMsg_S2C_AutoSpeechResponse : GameMsgBase
    {
        public bool m_bSendSuc;

        public GameMsg_S2C_AutoSpeechResponse() : base(GameMsgType.MSG_S2C_AutoChatResponse)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The entire payload is a single bool.
            m_bSendSuc = DataIn.GetBool();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AutoSpeechResponse();
        }
    }


    /// <summary>
    /// 每一条离线消息
    /// </summary>
	public class GameMsg_S2C_Chat_OfflineMsg : GameMsgBase
    {
        public uint chatTime = 0;
        public string content = "";

        public GameMsg_S2C_Chat_OfflineMsg()
            : base(GameMsgType.MSG_S2C_Chat_OfflineMsg)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A 32-bit time value followed by a UTF-8 string. There is no null check, so a buffer
            // must be supplied.
            chatTime = DataIn.GetUInt();
            content = DataIn.GetUTF8String();

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Chat_OfflineMsg();
        }
    }
    /// <summary>
    /// 离线消息发送
    /// </summary>
	public class GameMsg_S2C_Chat_SyncOfflineMsg : GameMsgBase
    {
        /// <summary>
        /// Static, so every instance shares this list, and each decoded packet appends its block to
        /// it. isEnd, read first in each packet, is the only per-packet value kept on the instance;
        /// nothing in this class clears the list.
        /// </summary>
        public static List<byte[]> msgBuffList = new List<byte[]>();
        public bool isEnd = false;

        public GameMsg_S2C_Chat_SyncOfflineMsg()
            : base(GameMsgType.MSG_S2C_Chat_SyncOfflineMsg)
        {
        }

        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="DataIn"></param>
        /// <returns></returns>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            isEnd = DataIn.GetBool();
            // A null result adds nothing, so a packet without a block only updates isEnd.
            byte[] facebuffer = DataIn.GetFixLenBytes();
            if (facebuffer != null)
            {
                msgBuffList.Add(facebuffer);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Chat_SyncOfflineMsg();
        }
    }

    /// <summary>
    /// EVENT_PARAM:从客户端请求快捷聊天
    /// </summary>
    public class GameMsg_C2S_Chat_FastInfo : GameMsgBase
    {
        public GameMsg_C2S_Chat_FastInfo()
            : base(GameMsgType.MSG_C2S_Chat_FastInfo)
        {
        }

        /// <summary>
        /// Empty payload; the message type alone identifies the request.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /// <summary>
    /// EVENT_PARAM:服务器请求快捷聊天内容
    /// </summary>
    public class GameMsg_S2C_Chat_FastInfoRes : GameMsgBase
    {
        public Dictionary<byte, string> content = new Dictionary<byte, string>();
        public GameMsg_S2C_Chat_FastInfoRes()
            : base(GameMsgType.MSG_S2C_Chat_FastInfoRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Clearing first means that decoding the same instance again replaces its entries
            // rather than merging them. Add still throws if one packet repeats a key.
            content.Clear();
            ushort count = DataIn.GetUShort();
            for (int index = 0; index < count; ++index)
            {
                byte key = DataIn.GetByte();
                content.Add(key, DataIn.GetUTF8String());
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Chat_FastInfoRes();
        }
    }

    /// <summary>
    /// EVENT_PARAM:向服务器发送快捷聊天内容
    /// </summary>
    public class GameMsg_C2S_Chat_UpdateFast : GameMsgBase
    {
        public Dictionary<byte, string> content;
        public GameMsg_C2S_Chat_UpdateFast()
            : base(GameMsgType.MSG_C2S_Chat_UpdateFast)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The count is written as a 16-bit value, then each key byte is followed by its
            // string. Pairs go out in dictionary enumeration order.
            DataOut.PutUShort((ushort)content.Count);
            foreach (var key in content.Keys)
            {
                DataOut.PutByte(key);
                DataOut.PutString(content[key]);
            }
            return true;
        }
    }

    /// <summary>
    /// EVENT_PARAM:服务器返回快捷聊天更新结果
    /// </summary>
    public class GameMsg_S2C_Chat_UpdateFastRes : GameMsgBase
    {
        // 可参考MsgStructDef.h MSG_SYS_ERR宏定义
        public uint errorCode;
        public GameMsg_S2C_Chat_UpdateFastRes()
            : base(GameMsgType.MSG_S2C_Chat_UpdateFastRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            errorCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Chat_UpdateFastRes();
        }
    }

    /// <summary>
    /// EVENT_PARAM:从客户端发起举报请求
    /// </summary>
    public class GameMsg_C2S_Chat_UpdateReport : GameMsgBase
    {
        /// <summary>
        /// These fields are private and set only by the constructor, so a report is fully built in
        /// one call before encoding.
        /// </summary>
        uint m_nSenderID;
        uint m_nTargetID;
        List<byte> m_setType;
        string m_stContext;
        public GameMsg_C2S_Chat_UpdateReport(uint sendID, uint tagID, List<byte> types, string content)
            : base(GameMsgType.MSG_C2S_Chat_UpdateReport)
        {
            m_nSenderID = sendID;
            m_nTargetID = tagID;
            m_setType = types;
            m_stContext = content;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nSenderID);
            DataOut.PutUInt(m_nTargetID);
            // The loop runs up to the same ushort count that was written. This keeps the prefix
            // equal to the number of type bytes that follow it.
            ushort count = (ushort)m_setType.Count;
            DataOut.PutUShort(count);
            for (ushort nIndex = 0; nIndex < count; ++nIndex)
            {
                DataOut.PutByte(m_setType[nIndex]);
            }
            // The free-text context comes last, after the type list.
            DataOut.PutString(m_stContext);
            return true;
        }
    }

    /// <summary>
    /// EVENT_PARAM:服务器返回举报请求结果
    /// </summary>
    public class GameMsg_S2C_Chat_UpdateReportRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_Chat_UpdateReportRes()
            : base(GameMsgType.MSG_S2C_Chat_UpdateReportRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Chat_UpdateReportRes();
        }
    }

    /// <summary>
    /// EVENT_PARAM:从客户端发起聊天受限信息请求
    /// </summary>
    public class GameMsg_C2S_Chat_ReportInfo : GameMsgBase
    {
        public GameMsg_C2S_Chat_ReportInfo()
            : base(GameMsgType.MSG_C2S_Chat_ReportInfo)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /// <summary>
    /// EVENT_PARAM:服务器返回聊天受限信息
    /// </summary>
    public class GameMsg_S2C_Chat_ReportInfoRes : GameMsgBase
    {
        public uint m_nShutupTime;
        public uint m_nSwipeTime;
        public uint m_nSwipeCount;
        public uint m_nAbuseTime;
        public uint m_nAbuseCount;
        public GameMsg_S2C_Chat_ReportInfoRes()
            : base(GameMsgType.MSG_S2C_Chat_ReportInfoRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Five consecutive uints; this read order alone decides which value lands in which
            // field.
            m_nShutupTime = DataIn.GetUInt();
            m_nSwipeTime = DataIn.GetUInt();
            m_nSwipeCount = DataIn.GetUInt();
            m_nAbuseTime = DataIn.GetUInt();
            m_nAbuseCount = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Chat_ReportInfoRes();
        }
    }

    /// <summary>
    /// EVENT_PARAM:从客户端请求聊天表情
    /// </summary>
    public class GameMsg_C2S_Chat_GetChatEmote : GameMsgBase
    {
        public GameMsg_C2S_Chat_GetChatEmote()
            : base(GameMsgType.MSG_C2S_GetChatEmote)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /// <summary>
    /// EVENT_PARAM:服务器返回聊天表情
    /// </summary>
    public class GameMsg_S2C_Chat_GetChatEmoteRes : GameMsgBase
    {
        public uint m_nMsgCode;
        /// <summary>
        /// Entries are appended as they are read, so an instance from CreateMsg starts with an
        /// empty list.
        /// </summary>
        public List<uint> m_setID = new List<uint>();
        public GameMsg_S2C_Chat_GetChatEmoteRes()
            : base(GameMsgType.MSG_S2C_GetChatEmoteRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The count below is read whatever the result code is, so the server must always send
            // it, as zero if there are no ids.
            m_nMsgCode = DataIn.GetUInt();
            //表情
            ushort count = DataIn.GetUShort();
            for (ushort nIndex = 0; nIndex < count; ++nIndex)
            {
                //表情ID
                uint nID = DataIn.GetUInt();
                m_setID.Add(nID);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Chat_GetChatEmoteRes();
        }
    }

    /// <summary>
    /// EVENT_PARAM:从客户端请求服务器购买表情
    /// </summary>
    public class GameMsg_C2S_Chat_BuyChatEmote : GameMsgBase
    {
        public uint m_nID;
        public GameMsg_C2S_Chat_BuyChatEmote(uint ID)
            : base(GameMsgType.MSG_C2S_BuyChatEmote)
        {
            m_nID = ID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Only the requested id is sent; the reply carries an id back alongside its code.
            DataOut.PutUInt(m_nID);
            return true;
        }
    }

    /// <summary>
    /// EVENT_PARAM:服务器返回表情购买结果
    /// </summary>
    public class GameMsg_S2C_Chat_BuyChatEmoteRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nID;
        public GameMsg_S2C_Chat_BuyChatEmoteRes()
            : base(GameMsgType.MSG_S2C_BuyChatEmoteRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The code comes first and then the id, and both are read unconditionally.
            m_nMsgCode = DataIn.GetUInt();
            m_nID = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Chat_BuyChatEmoteRes();
        }
    }
}
