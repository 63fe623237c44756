/*
 * One gift's open-limit record, decoded as a 64-bit item ID followed by creation time and online
 * time as 32-bit values.
 */
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GiftOpenLimit
    {
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nItemSingleID = DataIn.GetUInt64();
            m_nCreateTime = DataIn.GetUInt();
            m_nOnlineTime = DataIn.GetUInt();
        }

        public ulong m_nItemSingleID;
        public uint m_nCreateTime;
        public uint m_nOnlineTime;
    }
}
