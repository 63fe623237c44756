/*
 * Covers the couple lifecycle: sending and answering a confession, separating, divorcing, and the
 * notice that a wedding room is ready. Client requests take their arguments in the constructor and
 * write them in doEncode. Server messages read public fields in doDecode, and several carry no
 * payload at all. The love-letter reply hands decoding to CLoveLetterReply, which reads a
 * couple-info block only for an accepted reply with no error text.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;

namespace JallaRa
{
    //发送告白信给另一半
    public class GameMSG_C2S_SendCoupleRequest : GameMsgBase
    {
        uint m_nTargetID;                                               //对方的ID
        byte m_nConfessionType;                                         //告白类型(0告白文字，1告白语言)
        string m_strConfession;
        public GameMSG_C2S_SendCoupleRequest(uint targetID,byte type,string content)
            : base(GameMsgType.MSG_C2S_SendCoupleRequest)
        {
            m_nTargetID = targetID;
            m_nConfessionType = type;
            m_strConfession = content;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A null buffer skips every write but still returns true, so the caller sees success
            // with nothing written.
            if(DataOut!=null)
            {
                // Write order is target id, then type byte, then text.
                DataOut.PutUInt(m_nTargetID);
                DataOut.PutByte(m_nConfessionType);
                DataOut.PutString(m_strConfession);
            }
            return true;
        }
    }

    //通知发送告白信成功
    public class GameMSG_S2C_SendCoupleRequestSuc : GameMsgBase
    {
        public GameMSG_S2C_SendCoupleRequestSuc()
            : base(GameMsgType.MSG_S2C_SendCoupleRequestSuc)
        {
           
        }

        /// <summary>
        /// Nothing to read; the message type alone signals success.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }

        public static GameMSG_S2C_SendCoupleRequestSuc CreateMsg()
        {
            return new GameMSG_S2C_SendCoupleRequestSuc();
        }
    }

    //通知发送告白信失败
    public class GameMsg_S2C_SendCoupleRequestFail : GameMsgBase
    {
        public string m_strError;
        public GameMsg_S2C_SendCoupleRequestFail()
            : base(GameMsgType.MSG_S2C_SendCoupleRequestFail)
        {
            
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetUTF8String();
            return true;
        }

        public static GameMsg_S2C_SendCoupleRequestFail CreateMsg()
        {
            return new GameMsg_S2C_SendCoupleRequestFail();
        }
    }

    //接收伴侣请求信
    public class GameMsg_S2C_ReceiveCoupleRequest : GameMsgBase
    {
        public uint m_nSenderID;
        public byte m_nSex;
        public string m_strSenderName;
        public byte m_nConfessionType;
        public string m_strConfession;
      
        public GameMsg_S2C_ReceiveCoupleRequest()
            : base(GameMsgType.MSG_S2C_ReceiveCoupleRequest)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Read order is sender id, sex byte, sender name, confession type, confession text.
            // The type byte sits between the two strings.
            m_nSenderID = DataIn.GetUInt();
            m_nSex = DataIn.GetByte();
            m_strSenderName = DataIn.GetUTF8String();
            m_nConfessionType = DataIn.GetByte();
            m_strConfession = DataIn.GetUTF8String();
            return true;
        }

        public static GameMsg_S2C_ReceiveCoupleRequest CreateMsg()
        {
            return new GameMsg_S2C_ReceiveCoupleRequest();
        }
    }

    //处理情书请求
    public class GameMSG_C2S_ProcessLoveLetter : GameMsgBase
    {
        uint m_nTargetID;
        bool m_bAccept;
        public GameMSG_C2S_ProcessLoveLetter(uint targetId, bool accept)
            : base(GameMsgType.MSG_C2S_ProcessLoveLetter)
        {
            m_nTargetID = targetId;
            m_bAccept = accept;

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Target id followed by the accept flag, so one message serves both accepting and
            // refusing.
            DataOut.PutUInt(m_nTargetID);
            DataOut.PutBool(m_bAccept);
            return true;
        }
    }

    //情书回复
    //情书被拒绝,双方都会收到该消息,收到该消息后发起方判断是否拒绝成功
    //情书被接受,对方收到情书会直接得到该消息,情书发起方会收到通知伴侣上线，当伴侣登陆时候收到该消息提示结婚
    public class GameMSG_S2C_LoveLetterReply : GameMsgBase
    {
        public CLoveLetterReply m_replyLoveLetter;

        public GameMSG_S2C_LoveLetterReply()
            : base(GameMsgType.MSG_S2C_LoveLetterReply)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // All reading is delegated to the reply object, which is rebuilt on each decode.
            m_replyLoveLetter = new CLoveLetterReply(DataIn);
            return true;
        }

        public static GameMSG_S2C_LoveLetterReply CreateMsg()
        {
            return new GameMSG_S2C_LoveLetterReply();
        }
    }

    /// <summary>
    /// Decodes eagerly in its constructor, so it only exists in its decoded state. It holds both
    /// ids, the accept flag and the error text, and holds couple data only on success.
    /// </summary>
    public class CLoveLetterReply
    {
        public uint m_nSenderID;
        public uint m_nTargetID;
        public bool m_bAccept;
        public string m_strError;
        public CCoupleInfo m_CoupleInfo;
        public CLoveLetterReply(NetReadBuffer buffer)
        {
            DoDecode(buffer);
        }
        public void DoDecode(NetReadBuffer buffer)
        {
            m_nSenderID = buffer.GetUInt();
            m_nTargetID = buffer.GetUInt();
            m_bAccept = buffer.GetBool();
            m_strError = buffer.GetUTF8String();
            // Couple info follows only when both conditions hold. For example, accept true with an
            // empty error reads a CCoupleInfo. Accept false, or accept true with error text,
            // leaves m_CoupleInfo null and reads nothing further.
            if(m_bAccept&&string.IsNullOrEmpty(m_strError))
            {
                m_CoupleInfo = new CCoupleInfo(buffer);
            }
        }
    }
    
    // 同意解除婚姻
    public class GameMsg_C2S_CoupleSeparateRequest : GameMsgBase
    {
        uint m_nTargetID;

        public GameMsg_C2S_CoupleSeparateRequest(uint targetID)
            : base(GameMsgType.MSG_C2S_CoupleSeparateRequest)
        {
            m_nTargetID = targetID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Only the partner's id is sent.
            DataOut.PutUInt(m_nTargetID);
            return true;
        }
    }

    // 自己是离婚的发起方，离婚消息发送成功  
    public class GameMsg_S2C_CoupleSeparateRequestSuc : GameMsgBase
    {
        public GameMsg_S2C_CoupleSeparateRequestSuc()
            : base(GameMsgType.MSG_S2C_CoupleSeparateRequestSuc)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Empty payload; the message type alone reports that the request went through.
            return true;
        }

        public static GameMsg_S2C_CoupleSeparateRequestSuc CreateMsg()
        {
            return new GameMsg_S2C_CoupleSeparateRequestSuc();
        }
    }

    /// <summary>
    /// EVENT_PARAM: 夫妻关系解除请求失败
    /// </summary>
    public class GameMsg_S2C_CoupleSeparateRequestFail : GameMsgBase
    {
        public string m_strError;
        public GameMsg_S2C_CoupleSeparateRequestFail()
            : base(GameMsgType.MSG_S2C_CoupleSeparateRequestFail)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetUTF8String();
            return true;
        }

        public static GameMsg_S2C_CoupleSeparateRequestFail CreateMsg()
        {
            return new GameMsg_S2C_CoupleSeparateRequestFail();
        }
    }

    /// <summary>
    /// EVENT_PARAM: 已被离婚
    /// </summary>
    public class GameMsg_S2C_NotifydHasBeenSeparated : GameMsgBase
    {
        public uint m_nSeparatedBy;             // 离婚发起方
        public string m_strSeparatedBy;         // 离婚发起方名字
        public GameMsg_S2C_NotifydHasBeenSeparated()
            : base(GameMsgType.MSG_S2C_NotifyHasBeenSeparated)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Initiator id first, then the initiator's name as a UTF-8 string.
            m_nSeparatedBy = DataIn.GetUInt();
            m_strSeparatedBy = DataIn.GetUTF8String();
            return true;
        }

        public static GameMsg_S2C_NotifydHasBeenSeparated CreateMsg()
        {
            return new GameMsg_S2C_NotifydHasBeenSeparated();
        }
    }

    /// <summary>
    /// EVENT_PARAM：通知房间创建成功可以进入
    /// </summary>
    public class GameMsg_S2C_NotifyCreateWeddingRoom : GameMsgBase
    {
        public uint m_nRoomID;
        public string m_strPassword;

        public GameMsg_S2C_NotifyCreateWeddingRoom()
            : base(GameMsgType.MSG_S2C_NotifyCreateWeddingRoom)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoomID = DataIn.GetUInt();
            // The password uses GetPerfixString, unlike the GetUTF8String reads elsewhere in this
            // file.
            m_strPassword = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NotifyCreateWeddingRoom();
        }
    }

    // c2s离婚申请协议
    public class GameMsg_C2S_ApplyForDivorce : GameMsgBase
    {
        public GameMsg_C2S_ApplyForDivorce()
            : base(GameMsgType.MSG_C2S_ApplyForDivorce)
        {
        }

        /// <summary>
        /// Carries no data, unlike CoupleSeparateRequest, which names a target id.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    // s2c离婚申请回复 
    public class GameMsg_S2C_ApplyForDivorceRes : GameMsgBase
    {
        public uint m_nRes;
        public GameMsg_S2C_ApplyForDivorceRes()
            : base(GameMsgType.MSG_S2C_ApplyForDivorceRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A single uint result code is the whole payload.
            m_nRes = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ApplyForDivorceRes();
        }
    }

    // s2c已经离婚
    public class GameMsg_S2C_NotifyDivorced : GameMsgBase
    {
        public GameMsg_S2C_NotifyDivorced()
            : base(GameMsgType.MSG_S2C_NotifyDivorced)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NotifyDivorced();
        }
    }
}
