/*
 * Implements a treasure activity through five exchanges (state, a call, a score reward claim, an
 * exchange and a paged ranking request), plus a row type for ranking entries. The state and call
 * replies decode counted lists, while the reward and exchange replies return a uint result code
 * with one echoed value. The call request sends a type byte, the reward request a four-byte score,
 * the exchange request an id byte, and the rank request a byte count followed by a ushort page.
 * Rank rows decode the inherited player fields first and then a uint value, zeroing the VIP level
 * when it is hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network;

namespace JallaRa
{
    //请求聚宝盆信息
    public class GameMsg_C2S_GetActivityTreasure : GameMsgBase
    {
        public GameMsg_C2S_GetActivityTreasure()
            : base(GameMsgType.MSG_C2S_GetActivityTreasure)
        {
        }

        /// <summary>
        /// Writes nothing, so the request consists of its message type alone.
        /// </summary>
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    //返回聚宝盆信息
    public class GameMsg_S2C_GetActivityTreasureRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nScore;
        public uint m_nLastFreeTime;
        /// <summary>
        /// Each entry is read as a four-byte uint, preceded by its own ushort count.
        /// </summary>
        public List<uint> m_setExchange;
        public List<uint> m_setRecord;

        /// <summary>
        /// Factory returning an empty reply; both lists stay null until doDecode runs.
        /// </summary>
        public static GameMsg_S2C_GetActivityTreasureRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityTreasureRes();
        }

        public GameMsg_S2C_GetActivityTreasureRes() : base(GameMsgType.MSG_S2C_GetActivityTreasureRes)
        {
        }

        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nScore = DataIn.GetUInt();
            m_nLastFreeTime = DataIn.GetUInt();
            ushort setCount = DataIn.GetUShort();
            m_setExchange = new List<uint>();
            for(int i = 0; i < setCount; i++)
            {
                uint exchangeID = DataIn.GetUInt();
                m_setExchange.Add(exchangeID);
            }
            // The count variable is reused for the second list. Each list has its own ushort
            // prefix; for example, counts of 2 and 1 consume 2 + 8 + 2 + 4 = 16 bytes.
            setCount = DataIn.GetUShort();
            m_setRecord = new List<uint>();
            for (int i = 0; i < setCount; i++)
            {
                uint recordID = DataIn.GetUInt();
                m_setRecord.Add(recordID);
            }
            return true;
        }
    }

    //发请求聚宝
    public class GameMsg_C2S_GetActivityTreasureCall : GameMsgBase
    {
        /// <summary>
        /// Sent as one byte; the call reply decodes a type byte of its own into m_nType.
        /// </summary>
        public byte m_nType;
        public GameMsg_C2S_GetActivityTreasureCall(byte type)
            : base(GameMsgType.MSG_C2S_GetActivityTreasureCall)
        {
            m_nType = type;
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nType);
            return true;
        }
    }

    //返回聚宝
    public class GameMsg_S2C_GetActivityTreasureCallRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nType;
        public uint m_nScore;
        /// <summary>
        /// Filled with one RewardItemElem per counted entry; a zero count gives an empty, non-null
        /// list.
        /// </summary>
        public List<RewardItemElem> m_listItems;
        public static GameMsg_S2C_GetActivityTreasureCallRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityTreasureCallRes();
        }

        public GameMsg_S2C_GetActivityTreasureCallRes() : base(GameMsgType.MSG_S2C_GetActivityTreasureCallRes)
        {
        }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nType = DataIn.GetByte();
            m_nScore = DataIn.GetUInt();
            ushort itemCount = DataIn.GetUShort();
            m_listItems = new List<RewardItemElem>();
            for(int i = 0; i < itemCount; i++)
            {
                RewardItemElem sItem = new RewardItemElem();
                sItem.doDecode(DataIn);
                m_listItems.Add(sItem);
            }
            return true;
        }
    }

    //聚宝盆奖励领取
    public class GameMsg_C2S_GetActivityTreasureReward : GameMsgBase
    {
        public uint m_nScore;
        public GameMsg_C2S_GetActivityTreasureReward(uint score)
            : base(GameMsgType.MSG_C2S_GetActivityTreasureReward)
        {
            m_nScore = score;
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            // Four bytes, unlike the single-byte values sent by the other treasure requests.
            DataOut.PutUInt(m_nScore);
            return true;
        }
    }

    //领取聚宝盆奖励
    public class GameMsg_S2C_GetActivityTreasureRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nScore;

        public static GameMsg_S2C_GetActivityTreasureRewardRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityTreasureRewardRes();
        }

        public GameMsg_S2C_GetActivityTreasureRewardRes() : base(GameMsgType.MSG_C2S_GetActivityTreasureRewardRes)
        {
        }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nScore = DataIn.GetUInt();
            return true;
        }
    }

    //请求换购聚宝盆
    public class GameMsg_C2S_GetActivityTreasureExchange : GameMsgBase
    {
        public byte m_nExchangeID;
        public GameMsg_C2S_GetActivityTreasureExchange(byte exchangeID)
            : base(GameMsgType.MSG_C2S_GetActivityTreasureExchange)
        {
            m_nExchangeID = exchangeID;
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nExchangeID);
            return true;
        }
    }
    //返回换购聚宝盆
    public class GameMsg_S2C_GetActivityTreasureExchangeRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nExchangeID;

        public static GameMsg_S2C_GetActivityTreasureExchangeRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityTreasureExchangeRes();
        }

        public GameMsg_S2C_GetActivityTreasureExchangeRes() : base(GameMsgType.MSG_S2C_GetActivityTreasureExchangeRes)
        {
        }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nExchangeID = DataIn.GetByte();
            // Echoes the exchange id as one byte, the same width the exchange request sends.
            return true;
        }
    }

    //聚宝排行榜信息请求
    public class GameMsg_C2S_GetActivityTreasureRank : GameMsgBase
    {
        public byte m_nCount;
        public ushort m_nPage;
        public GameMsg_C2S_GetActivityTreasureRank(byte count, ushort page)
            : base(GameMsgType.MSG_C2S_GetActivityTreasureRank)
        {
            m_nCount = count;
            m_nPage = page;
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            // Written before the page, giving a three-byte payload: a one-byte count, then the
            // ushort page.
            DataOut.PutByte(m_nCount);
            DataOut.PutUShort(m_nPage);
            return true;
        }
    }

    public class CTreasureRankRow : BasePlayerInfo
    {
        public ushort m_nRank;
        public uint m_nValue;
        
   
        /// <summary>
        /// Calls the inherited doDecode first, so the player fields must precede the uint value in
        /// the stream.
        /// </summary>
        public CTreasureRankRow(Network.Utility.NetReadBuffer dataIn)
        {
            this.doDecode(dataIn);

            m_nValue = dataIn.GetUInt();
            // When the decoded player info hides VIP, the level is zeroed after decoding so the
            // received value is not kept on the row.
            if (m_bHideVIP)
            {
                m_nVipLev = 0;
            }
        }
    }
}//end namespace
