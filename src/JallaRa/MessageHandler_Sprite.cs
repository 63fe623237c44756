/*
 * Two record types that decode fixed-layout fields from a NetReadBuffer: SpriteGrowUp reads a uint
 * and a byte, and SpriteShopExchange reads three uints, a byte, then a uint.
 */
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class SpriteGrowUp
    {
        public uint m_nItemType = 0;
        public byte m_nNum = 0;
        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nItemType = DataIn.GetUInt();
            m_nNum = DataIn.GetByte();
            return true;
        }
    }
    public class SpriteShopExchange
    {
        public uint m_nExchangeID = 0;
        public uint m_nTotalTimes = 0;
        public uint m_nWeekTimes = 0;
        public byte m_nType = 0;
        public uint m_nUpdateTime = 0;
        /// <summary>
        /// The field order is fixed: m_nType sits between m_nWeekTimes and m_nUpdateTime, so
        /// reading it anywhere else would misalign every later value.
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
}
