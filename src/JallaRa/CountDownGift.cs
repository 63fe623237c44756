/*
 * Decodes countdown gift state from a network read buffer: the next gift ID as a byte, the online
 * time as a uint, then a ushort-counted list of reward bytes.
 */
using System.Collections.Generic;

namespace JallaRa
{
    public class CountDownGift
    {
        public byte m_nNextGiftID;		    // 下一个领取的礼包ID
        public uint m_nAccumulateOnlineTime;             // 累计在线时间
        public List<byte> m_setReward;

        public bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nNextGiftID = DataIn.GetByte();
            m_nAccumulateOnlineTime = DataIn.GetUInt();
            ushort ucTableRowCount = DataIn.GetUShort();
            // A new list is made on each decode, so rewards from an earlier decode never carry
            // over.
            m_setReward = new List<byte>();
            for (int i = 0; i < ucTableRowCount; ++i)
            {
                m_setReward.Add(DataIn.GetByte());
            }
            return true;
        }
    }
}
