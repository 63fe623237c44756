/*
 * Holds a couple's check-in diary record and the messages built around it: a plain check-in
 * request, a make-up request that carries a count, a broadcast request, their decoded replies, and
 * a full sync. CoupleDiary.DoDecode reads five uints in a fixed order and is reused wherever a
 * message embeds the record, so its read order must match the layout that every such message
 * shares. Reply classes start empty from CreateMsg and are filled only by doDecode; request
 * classes are written by doEncode.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class CoupleDiary
    {
        public uint m_nCheckInCount = 0;       // 累积亲密成长打卡次数
        public uint m_nMaleCheckInTime = 0;            // 男主最后一次亲密打卡时间
        public uint m_nFemaleCheckInTime = 0;          // 女主最后一次亲密打卡时间
        public uint m_nAccumIntimacy = 0;      // 亲密成长累积数 清0次数
        public uint m_nMakeUpCheckInCount = 0; // 亲密成长打卡补签次数

        /// <summary>
        /// Reads the five counters in field order from the caller's buffer and leaves the buffer
        /// just past them, which lets enclosing messages go on reading their own fields.
        /// </summary>
        public void DoDecode(NetReadBuffer buffer)
        {
            m_nCheckInCount = buffer.GetUInt();
            m_nMaleCheckInTime = buffer.GetUInt();
            m_nFemaleCheckInTime = buffer.GetUInt();
            m_nAccumIntimacy = buffer.GetUInt();
            m_nMakeUpCheckInCount = buffer.GetUInt();
        }
    }
    // 亲密成长每天打卡 每天不给打卡可获得亲密度
    public class GameMsg_C2S_CoupleDiary_CheckIn : GameMsgBase
    {
        public GameMsg_C2S_CoupleDiary_CheckIn() : base(GameMsgType.MSG_C2S_CoupleDiary_CheckIn) { }

        /// <summary>
        /// Writes no body; the message type alone is the request.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
    // 打卡返回消息
    public class GameMsg_S2C_CoupleDiary_CheckInRes : GameMsgBase
    {
        public uint m_nMsgCode;                                         // 0 为正常 错误消息参考消息定义
        public uint m_nRoleID;                                          // 打卡角色ID
        public uint m_bCheckInTime;                                     // 打卡时间
        public uint m_nCheckInCount;                                    // 累积打卡次数
        public uint m_nAccumIntimacy;                                   // 累积亲密度
        public GameMsg_S2C_CoupleDiary_CheckInRes() : base(GameMsgType.MSG_S2C_CoupleDiary_CheckInRes) 
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Fields are read in declaration order; reordering any line here shifts every later
            // value.
            m_nMsgCode = DataIn.GetUInt();
            m_nRoleID = DataIn.GetUInt();
            m_bCheckInTime = DataIn.GetUInt();
            m_nCheckInCount = DataIn.GetUInt();
            m_nAccumIntimacy = DataIn.GetUInt();
            return true;
        }

        public static GameMsg_S2C_CoupleDiary_CheckInRes CreateMsg()
        {
            return new GameMsg_S2C_CoupleDiary_CheckInRes();
        }
    }
    // 补签
    public class GameMsg_C2S_CoupleDiary_MakeUpCheckIn : GameMsgBase
    {
        public uint m_nMakeUpCount;                 // 补签次数
        public GameMsg_C2S_CoupleDiary_MakeUpCheckIn() : base(GameMsgType.Msg_C2S_CoupleDiary_MakeUpCheckIn)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The requested number of make-up check-ins is the whole body, as one uint.
            DataOut.PutUInt(m_nMakeUpCount);
            return true;
        }
    }
    // 补签结果
    public class GameMsg_S2C_CoupleDiary_MakeUpCheckInRes : GameMsgBase
    {
        public uint m_nMsgCode;                                     // 返回码
        public uint m_nCheckInCount;                                // 亲密成长累积打卡次数
        public uint m_nAccumIntimacy;                               // 累积亲密度
        public uint m_nRemainingMakeupCnt;                          // 补签卡剩余数量

        public GameMsg_S2C_CoupleDiary_MakeUpCheckInRes() : base(GameMsgType.Msg_S2C_CoupleDiary_MakeUpCheckInRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Reads the result code first, then the updated check-in count, the accumulated
            // intimacy and the remaining make-up cards, in that order.
            m_nMsgCode = DataIn.GetUInt();
            m_nCheckInCount = DataIn.GetUInt();
            m_nAccumIntimacy = DataIn.GetUInt();
            m_nRemainingMakeupCnt = DataIn.GetUInt();
            return true;
        }

        public static GameMsg_S2C_CoupleDiary_MakeUpCheckInRes CreateMsg()
        {
            return new GameMsg_S2C_CoupleDiary_MakeUpCheckInRes();
        }
    }
    // 亲密成长 全服恋情播报 
    public class GameMsg_C2S_CoupleDiary_Publish:GameMsgBase
    {
        public GameMsg_C2S_CoupleDiary_Publish():base(GameMsgType.MSG_C2S_CoupleDiary_Publish)
        {
        }
        /// <summary>
        /// Has an empty body, like the daily check-in request.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    // 亲密成长 全服恋情播报 返回
    public class GameMsg_S2C_CoupleDiary_PublishRes:GameMsgBase
    {
        public uint m_nMsgCode;             // 0 为正常 错误消息参考消息定义
        public byte m_nPublishCount;        // 今天恋情播报次数

        public GameMsg_S2C_CoupleDiary_PublishRes() : base(GameMsgType.MSG_S2C_CoupleDiary_PublishRes)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // The count is a single byte here, so it ranges from 0 to 255, and it follows the uint
            // result code.
            m_nPublishCount = DataIn.GetByte();
            return true;
        }

        public static GameMsg_S2C_CoupleDiary_PublishRes CreateMsg()
        {
            return new GameMsg_S2C_CoupleDiary_PublishRes();
        }
    }

    // 亲密成长数据同步
    public class GameMsg_S2C_CoupleDiary_SynInfo:GameMsgBase
    {
        public byte m_nPublishCount;        // 恋情播报次数
        public CoupleDiary m_coupleDairy;   // 亲密成长数据
        public GameMsg_S2C_CoupleDiary_SynInfo() : base(GameMsgType.MSG_S2C_CoupleDiary_SynInfo)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The one-byte broadcast count comes before the diary record, which
            // CoupleDiary.DoDecode then decodes from the same buffer position.
            m_nPublishCount = DataIn.GetByte();
            // A fresh record is created on every decode, so a reused message never keeps counters
            // from an earlier sync.
            m_coupleDairy = new CoupleDiary();
            m_coupleDairy.DoDecode(DataIn);
            return true;
        }

        public static GameMsg_S2C_CoupleDiary_SynInfo CreateMsg()
        {
            return new GameMsg_S2C_CoupleDiary_SynInfo();
        }
    }
}
