/*
 * Road progress state and the request/reply messages for moving along the road. IdolRoleRoad, with
 * the IdolRoleDaily block nested in it, is the state record that the road info reply decodes. Each
 * C2S class stores its constructor arguments in fields and writes them in doEncode. Each S2C reply
 * has a CreateMsg factory that returns an empty instance for doDecode to fill, usually starting
 * with a uint result code. The enter, speed, reward, event-reward and buy-point requests each have
 * a matching reply, and RoadReducePoint carries only the remaining points.
 */
using System;
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
// 路线
namespace JallaRa
{
    /// <summary>
    /// Road progress for a role: the current event, a time value, the finished event IDs and the
    /// daily counters, decoded in that order.
    /// </summary>
    public class IdolRoleRoad
    {
        public UInt32 m_nEventID;
        public UInt32 m_nTime;                          
        public List<UInt32> m_setFinishEvent;           // 完成的事件
        public IdolRoleDaily m_daily;

        /// <summary>
        /// Both members are created here, so doDecode can fill them directly and callers can read
        /// them before any decode.
        /// </summary>
        public IdolRoleRoad()
        {
            m_setFinishEvent = new List<uint>();
            m_daily = new IdolRoleDaily();
        }

        /// <summary>
        /// Finished events are a ushort count of uints. The daily block follows with no length of
        /// its own, so it has to be read last. Each call appends to m_setFinishEvent rather than
        /// replacing it.
        /// </summary>
        public bool doDecode(NetReadBuffer buff)
        {
            m_nEventID = buff.GetUInt();
            m_nTime = buff.GetUInt();

            UInt16 num = buff.GetUShort();
            for (int i = 0; i < num; i++)
            {
                m_setFinishEvent.Add(buff.GetUInt());
            }

            // 每日
            m_daily.doDecode(buff);
            return true;
        }
    }

    public class IdolRoleDaily
    {
        public UInt32 m_nLeftPoint;                                                 // 路线剩余点数 
        public UInt32 m_nDropNum;                                                   // 当日掉落点数，用于限制掉落溢出
        public UInt32 m_nBuyNum;                                                    // 当日购买体力次数
        public UInt32 m_nRefreshTime;
        /// <summary>
        /// Keyed by chapter ID; each value is that chapter's list of uint event indexes.
        /// </summary>
        public Dictionary<UInt32, List<UInt32>> m_mapReard;                    // 当前章节选择的事件索引                           

        public IdolRoleDaily()
        {
            m_mapReard = new Dictionary<uint, List<uint>>();
        }
        /// <summary>
        /// Reads four uints, then a ushort chapter count. Each chapter is a uint ID, a ushort index
        /// count and that many uints. For example, num 2 with chapter 7 holding 3 indexes and
        /// chapter 9 holding none reads 7, 3, three uints, 9, 0. A repeated chapter ID makes
        /// Dictionary.Add throw.
        /// </summary>
        public bool doDecode(NetReadBuffer buff)
        {
            m_nLeftPoint = buff.GetUInt();
            m_nDropNum = buff.GetUInt();
            m_nBuyNum = buff.GetUInt();
            m_nRefreshTime = buff.GetUInt();

            UInt16 num = buff.GetUShort();
            for (int i = 0; i < num; i++)
            {
                UInt32 nChapter = buff.GetUInt();
                List<uint> setEventIndex = new List<uint>();
                UInt16 indexNum = buff.GetUShort();
                for (int j = 0; j < indexNum; j++)
                {
                    setEventIndex.Add(buff.GetUInt());
                }
                m_mapReard.Add(nChapter, setEventIndex);
            }
            return true;
        }

    }


    public sealed class GameMsg_C2S_Idol_RoadEnter : GameMsgBase
    {
        UInt32 m_nEventID;                      // 进入事件的ID
        /// <summary>
        /// The parameter has the same name as the field, so this. is what makes the assignment
        /// reach the field.
        /// </summary>
        public GameMsg_C2S_Idol_RoadEnter(UInt32 m_nEventID) : base (GameMsgType.MSG_C2S_Idol_RoadEnter)
        {
            this.m_nEventID = m_nEventID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nEventID);
            return true;
        }
    }

    public sealed class GameMsg_S2C_Idol_RoadEnterRes:GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public UInt32 m_nEventID;
        public UInt32 m_nTime;

        public GameMsg_S2C_Idol_RoadEnterRes()
            :base (GameMsgType.MSG_S2C_Idol_RoadEnterRes)
        {
        }

        public static GameMsg_S2C_Idol_RoadEnterRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_RoadEnterRes();
        }

        /// <summary>
        /// Reads the result code, event ID and time, all uints, in that order.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nEventID = DataIn.GetUInt();
            m_nTime = DataIn.GetUInt();

            return true;
        }
    }


    public sealed class GameMsg_C2S_Idol_RoadStart : GameMsgBase
    {
        public GameMsg_C2S_Idol_RoadStart()
            : base(GameMsgType.MSG_C2S_Idol_RoadStart)
        {
        }
        /// <summary>
        /// Writes no fields; the request carries only its message type.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
    public sealed class GameMsg_S2C_Idol_RoadStartRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public string m_strName;

        public GameMsg_S2C_Idol_RoadStartRes()
            : base(GameMsgType.MSG_S2C_Idol_RoadStartRes)
        {
        }

        public static GameMsg_S2C_Idol_RoadStartRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_RoadStartRes();
        }

        /// <summary>
        /// The name is read with GetPerfixString after the uint result code.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_strName = DataIn.GetPerfixString();

            return true;
        }
    }


    public sealed class GameMsg_C2S_Idol_RoadSpeed : GameMsgBase
    {
        UInt32 m_nItemID;
        UInt32 m_nEventID;          // 提高速度的事件id

        /// <summary>
        /// Both arguments are stored and later written by doEncode, item ID first and event ID
        /// second.
        /// </summary>
        public GameMsg_C2S_Idol_RoadSpeed(UInt32 m_nItemID, UInt32 m_nEventID) : base(GameMsgType.MSG_C2S_Idol_RoadSpeed)
        {
            this.m_nItemID = m_nItemID;
            this.m_nEventID = m_nEventID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nItemID);
            DataOut.PutUInt(m_nEventID);
            return true;
        }
    }

    public sealed class GameMsg_S2C_Idol_RoadSpeedRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public UInt32 m_nEventID;
        public UInt32 m_nTime;

        public GameMsg_S2C_Idol_RoadSpeedRes()
            : base(GameMsgType.MSG_S2C_Idol_RoadSpeedRes)
        {

        }

        public static GameMsg_S2C_Idol_RoadSpeedRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_RoadSpeedRes();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nEventID = DataIn.GetUInt();
            m_nTime = DataIn.GetUInt();

            return true;
        }
    }


    public sealed class GameMsg_C2S_Idol_RoadReward : GameMsgBase
    {
        UInt32 m_nChapterID;   // 选择的章节
        UInt32 m_nNum;         // 选择事件数量

        public GameMsg_C2S_Idol_RoadReward(UInt32 m_nChapterID, UInt32 m_nNum) : base(GameMsgType.MSG_C2S_Idol_RoadReward)
        {
            this.m_nChapterID = m_nChapterID;
            this.m_nNum = m_nNum;
        }

        /// <summary>
        /// Writes the chapter ID, then the number of events chosen, each as a uint.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nChapterID);
            DataOut.PutUInt(m_nNum);
            return true;
        }
    }

    public sealed class GameMsg_S2C_Idol_RoadRewardRes: GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public List<RewardItemElem> m_listRewards;

        public GameMsg_S2C_Idol_RoadRewardRes()
            : base(GameMsgType.MSG_S2C_Idol_RoadRewardRes)
        {
            // The list is created here, so a reply with a count of 0 still leaves an empty,
            // non-null list.
            m_listRewards = new List<RewardItemElem>();
        }

        public static GameMsg_S2C_Idol_RoadRewardRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_RoadRewardRes();
        }

        /// <summary>
        /// After the result code, a ushort count of RewardItemElem records follows, each decoding
        /// itself from the shared buffer.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();

            UInt16 len = DataIn.GetUShort();
            for (int i = 0; i < len; i++)
            {
                RewardItemElem reward = new RewardItemElem();
                reward.doDecode(DataIn);
                m_listRewards.Add(reward);
            }
            return true;
        }
    }
    public class GameMsg_S2C_Idol_RoadReducePoint : GameMsgBase
    {
        public UInt32 m_nLeftPoint;

        public GameMsg_S2C_Idol_RoadReducePoint()
            : base(GameMsgType.MSG_S2C_Idol_RoadReducePoint)
        {

        }

        public static GameMsg_S2C_Idol_RoadReducePoint CreateMsg()
        {
            return new GameMsg_S2C_Idol_RoadReducePoint();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The whole payload is one uint of remaining points.
            m_nLeftPoint = DataIn.GetUInt();
            return true;
        }
    }


    public sealed class GameMsg_C2S_Idol_EventReward : GameMsgBase
    {
        public GameMsg_C2S_Idol_EventReward()
            :base(GameMsgType.MSG_C2S_Idol_EventReward)
        {

        }

        /// <summary>
        /// Writes no fields; the request carries only its message type.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public sealed class GameMsg_S2C_Idol_EventRewardRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public UInt32 m_nEventID;
        public List<RewardItemElem> m_listReward;

        public GameMsg_S2C_Idol_EventRewardRes()
            :base(GameMsgType.MSG_S2C_Idol_EventRewardRes)
        {
            m_listReward = new List<RewardItemElem>();
        }

        public static GameMsg_S2C_Idol_EventRewardRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_EventRewardRes();
        }

        /// <summary>
        /// Reads the result code, the event ID, then ushort-counted rewards that are added to the
        /// list made in the constructor.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nEventID = DataIn.GetUInt();
            UInt16 len = DataIn.GetUShort();
            for (int i = 0; i < len; i++)
            {
                RewardItemElem reward = new RewardItemElem();
                reward.doDecode(DataIn);
                m_listReward.Add(reward);
            }

            return true;
        }
    }


    public sealed class GameMsg_C2S_Idol_BuyPoint : GameMsgBase
    {
        private byte m_nNum;

        /// <summary>
        /// The count is a byte, so one request can ask for 0 to 255, and it is written as a single
        /// byte.
        /// </summary>
        public GameMsg_C2S_Idol_BuyPoint(byte buyCount)
            : base(GameMsgType.MSG_C2S_Idol_BuyPoint)
        {
            m_nNum = buyCount;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nNum);
            return true;
        }
    }

    public sealed class GameMsg_S2C_Idol_BuyPointRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public UInt32 m_nBuyNum;
        public GameMsg_S2C_Idol_BuyPointRes()
            : base(GameMsgType.MSG_S2C_Idol_BuyPointRes)
        {
        }

        public static GameMsg_S2C_Idol_BuyPointRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_BuyPointRes();
        }

        /// <summary>
        /// Both values are read as uints, even though the request sent its count as a byte.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nBuyNum = DataIn.GetUInt();
            return true;

        }
    }

}
