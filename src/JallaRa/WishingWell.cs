/*
 * Wishing well messages. The info reply reads, in order, a CWishingWellExchangeRecord (a refresh
 * count plus item-to-exchange-count pairs), a ushort-counted list of CWishingWellRecord keyed by
 * their well type, and ushort-counted pool-to-open-count pairs. The refresh, exchange and call
 * requests write zero, one or two fields. Their replies lead with a uint message code, and only
 * the exchange reply makes its item list depend on that code being zero. Decoding never checks the
 * buffer for null.
 */
using System.Collections.Generic;

namespace JallaRa
{
    //祈愿井信息
    public class GameMsg_C2S_WishingWellInfo : Network.GameMsgBase
    {
        public GameMsg_C2S_WishingWellInfo() : base(Network.GameMsgType.MSG_C2S_WishingWellInfo)
        {
        }

        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            // No payload; the message type alone requests the info.
            return true;
        }
    }
    public class GameMsg_S2C_WishingWellInfo : Network.GameMsgBase
    {
        /// <summary>
        /// Decoded first; its refresh count and dictionary come before the well records on the
        /// wire.
        /// </summary>
        public CWishingWellExchangeRecord m_ExchangeData = new CWishingWellExchangeRecord();  // 总体兑换次数
        /// <summary>
        /// Keyed by each record's own m_WishingWellType, read inside its decode; two records with
        /// the same type make Dictionary.Add throw.
        /// </summary>
        public Dictionary<byte, CWishingWellRecord> m_WishRecord = new Dictionary<byte, CWishingWellRecord>();
        public Dictionary<uint, uint> m_mapOpenNum = new Dictionary<uint, uint>();
        public GameMsg_S2C_WishingWellInfo() : base(Network.GameMsgType.MSG_S2C_WishingWellInfo)
        {
        }

        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            // Every collection here is made with the message and only appended to, so each
            // instance should be decoded once: a second decode re-adds keys already present and
            // Dictionary.Add throws.
            m_ExchangeData.doDecode(DataIn);
            ushort ucTableRowCount = DataIn.GetUShort();
            for (int i = 0; i < ucTableRowCount; ++i)
            {
                CWishingWellRecord tempWishWellRecord = new CWishingWellRecord();
                tempWishWellRecord.doDecode(DataIn);
                m_WishRecord.Add(tempWishWellRecord.m_WishingWellType, tempWishWellRecord);
            }
            // The counter is reused for the open-count pairs, each a pool ID then a count, both
            // uints.
            ucTableRowCount = DataIn.GetUShort();
            for (int i = 0; i < ucTableRowCount; ++i)
            {
                uint nPoolID = DataIn.GetUInt();
                uint nOpenNum = DataIn.GetUInt();
                m_mapOpenNum.Add(nPoolID, nOpenNum);
            }
            return true;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_WishingWellInfo();
        }
    }
    /// <summary>
    /// Reads the refresh count, then ushort-counted pairs of item ID and exchange count; an item ID
    /// repeated in one payload makes Add throw.
    /// </summary>
    public class CWishingWellExchangeRecord
    {
        public uint m_RefreshTimes;                                             //刷新次数
        public Dictionary<uint, uint> m_DicExchangeData = new Dictionary<uint, uint>();       //每种物品的兑换次数，服务器需要从表里统计出类型和对应次数

        public bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_RefreshTimes = DataIn.GetUInt();

            ushort ucTableRowCount = DataIn.GetUShort();
            for (int i = 0; i < ucTableRowCount; ++i)
            {
                uint ItemID = DataIn.GetUInt();
                uint ExchangeTimes = DataIn.GetUInt();
                m_DicExchangeData.Add(ItemID, ExchangeTimes);
            }

            return true;
        }
    }
    /// <summary>
    /// Fixed five-field record: one type byte, then four uints in the order below. The type also
    /// serves as its key in the info reply.
    /// </summary>
    public class CWishingWellRecord
    {
        public byte m_WishingWellType;
        public uint m_AccumulatedCount;
        public uint m_LastFreeTime;                                         // 上一次免费的时间点，如果免费，则固定到0点，如果不免费（例如一天中前8个小时免费，任意点击一次就会立刻更新这个时间戳），那么会是某个机制开始的时间点
        public uint m_LeftFreeCount;                                        // 剩余免费次数
        public uint m_nLastRefreshCycleTime;					            // 上一个刷新周期开始时间
        public bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_WishingWellType = DataIn.GetByte();
            m_AccumulatedCount = DataIn.GetUInt();
            m_LastFreeTime = DataIn.GetUInt();
            m_LeftFreeCount = DataIn.GetUInt();
            m_nLastRefreshCycleTime = DataIn.GetUInt();
            return true;
        }
    }

    //刷新祈愿兑换物品
    public class GameMsg_C2S_WishingWellRefreshExchangeItem : Network.GameMsgBase
    {
        public GameMsg_C2S_WishingWellRefreshExchangeItem() : base(Network.GameMsgType.MSG_C2S_WishingWellRefreshExchangeItem)
        {
        }

        /// <summary>
        /// Empty request; the reply carries only a message code.
        /// </summary>
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            return true;
        }
    }
    public class GameMsg_S2C_WishingWellRefreshExchangeItem : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_WishingWellRefreshExchangeItem() : base(Network.GameMsgType.MSG_S2C_WishingWellRefreshExchangeItem)
        {
        }
        /// <summary>
        /// Reads only the message code; no item data is part of this reply.
        /// </summary>
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        /// <summary>
        /// Returns a fresh instance typed as the base message, like the other server messages here.
        /// </summary>
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_WishingWellRefreshExchangeItem();
        }
    }

    //祈愿兑换物品
    public class GameMsg_C2S_WishingWellExchangeItem : Network.GameMsgBase
    {
        /// <summary>
        /// The only payload field, written as a uint.
        /// </summary>
        public uint m_ExchangeID;
        public GameMsg_C2S_WishingWellExchangeItem() : base(Network.GameMsgType.MSG_C2S_WishingWellExchangeItem)
        {
        }

        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_ExchangeID);
            return true;
        }
    }
    public class GameMsg_S2C_WishingWellExchangeItem : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public List<RewardItemElem> m_ListItem = new List<RewardItemElem>();
        public GameMsg_S2C_WishingWellExchangeItem() : base(Network.GameMsgType.MSG_S2C_WishingWellExchangeItem)
        {
        }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // Items follow only a zero code; any other code leaves m_ListItem empty and nothing
            // more is read. For example, code 0 with count 3 decodes three RewardItemElem entries
            // in turn.
            if (m_nMsgCode == 0)
            {
                ushort ucTableRowCount = DataIn.GetUShort();
                for (int i = 0; i < ucTableRowCount; ++i)
                {
                    RewardItemElem elem = new RewardItemElem();
                    elem.doDecode(DataIn);
                    m_ListItem.Add(elem);
                }
            }
            return true;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_WishingWellExchangeItem();
        }
    }

    //祈愿
    public class GameMsg_C2S_WishingWellCall : Network.GameMsgBase
    {
        public uint m_WishingWellID;
        public byte m_WishingWellType;
        public GameMsg_C2S_WishingWellCall() : base(Network.GameMsgType.MSG_C2S_WishingWellCall)
        {
        }

        /// <summary>
        /// The order defines the payload: the uint well ID first, then the type byte.
        /// </summary>
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_WishingWellID);
            DataOut.PutByte(m_WishingWellType);
            return true;
        }
    }
    public class GameMsg_S2C_WishingWellCall : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public List<RewardItemElem> m_ListItem = new List<RewardItemElem>();
        public GameMsg_S2C_WishingWellCall() : base(Network.GameMsgType.MSG_S2C_WishingWellCall)
        {
        }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // Unlike the exchange reply, the item count is read whatever the message code, so the
            // sender must always include it, even when there are zero rows.
            ushort ucTableRowCount = DataIn.GetUShort();
            for (int i = 0; i < ucTableRowCount; ++i)
            {
                RewardItemElem elem = new RewardItemElem();
                elem.doDecode(DataIn);
                m_ListItem.Add(elem);
            }
            return true;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_WishingWellCall();
        }
    }

}
