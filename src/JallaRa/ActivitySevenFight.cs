/*
 * Reads a day byte, then a ushort count and that many reward bytes, into public fields. The reward
 * list is rebuilt on every decode, so a count of 0 gives an empty list rather than null.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class ActivitySevenFight
    {
        public byte m_nDayNum;
        public List<byte> m_setReward;

        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nDayNum = DataIn.GetByte();
            ushort num = DataIn.GetUShort();
            m_setReward = new List<byte>();
            for (int i=0;i< num;i++)
            {
                m_setReward.Add(DataIn.GetByte());
            }

            return true;

        }
    }
}
