/*
 * Fetches shop exchange state. The request has no payload. The reply decodes a ushort count of
 * entries, each a uint key followed by a TuanZiShopExchangeInfo record, into a dictionary keyed by
 * that uint. The reply loop depends on each record consuming exactly its own five fields.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 精灵商店信息获取消息
    /// </summary>
    public class GameMsg_C2S_GetSpriteShopExchangeInfo : GameMsgBase
    {
        public GameMsg_C2S_GetSpriteShopExchangeInfo() : base(GameMsgType.MSG_C2S_GetSpriteShopExchangeInfo)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class TuanZiShopExchangeInfo
    {
        public uint m_nExchangeID;
        public uint m_nTotalTimes;
        public uint m_nWeekTimes;
        public byte m_nType;
        public uint m_nUpdateTime;
        /// <summary>
        /// Reads the ID, total times, week times, byte type and update time in that order, and
        /// always returns true.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nExchangeID = DataIn.GetUInt();
            m_nTotalTimes = DataIn.GetUInt();
            m_nWeekTimes = DataIn.GetUInt();
            m_nType = DataIn.GetByte();
            m_nUpdateTime = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 精灵商店信息反馈消息
    /// </summary>
    public class GameMsg_S2C_GetSpriteShopExchangeInfoRes : GameMsgBase
    {
        public Dictionary<uint, TuanZiShopExchangeInfo> m_listExchange = new Dictionary<uint, TuanZiShopExchangeInfo>();

        public GameMsg_S2C_GetSpriteShopExchangeInfoRes() : base(GameMsgType.MSG_S2C_GetSpriteShopExchangeInfoRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort num = DataIn.GetUShort();
            for (int i = 0; i < num; i++)
            {
                // The key comes before the record and is kept apart from m_nExchangeID, which is
                // read from inside the record.
                uint itemIndex = DataIn.GetUInt();

                TuanZiShopExchangeInfo info = new TuanZiShopExchangeInfo();
                info.doDecode(DataIn);

                // Indexer assignment makes a repeated key replace the earlier record instead of
                // throwing, and since the dictionary is never cleared, a second decode merges into
                // the first.
                m_listExchange[itemIndex] = info;
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetSpriteShopExchangeInfoRes();
        }
    }
}
