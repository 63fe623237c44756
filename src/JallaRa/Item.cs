/*
 * One inventory item decoded field by field: 64-bit ID, type, count, expiry time, equipped flag,
 * star-rate byte and a signed update time.
 */
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class Item
    {
        public long m_nID;
        public uint m_nType;
        public uint m_nCount;
        public uint m_nExpiredTime;
        public bool m_bEquiped;
        public byte m_nStarRate;
        public int m_nUpdateTime;

        public bool DoDecode(NetReadBuffer DataIn)
        {
            // Field order here is the wire layout; inserting or reordering a read shifts every
            // later field.
            m_nID = DataIn.GetInt64();
            m_nType = DataIn.GetUInt();
            m_nCount = DataIn.GetUInt();
            m_nExpiredTime = DataIn.GetUInt();
            m_bEquiped = DataIn.GetBool();
            m_nStarRate = DataIn.GetByte();
            m_nUpdateTime = DataIn.GetInt();
            return true;
        }
    }
}
