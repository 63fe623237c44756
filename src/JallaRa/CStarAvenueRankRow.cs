/*
 * Decodes one ranking row: a ushort rank, then the inherited player fields through base.doDecode,
 * then a uint value. Afterward it zeroes the inherited VIP level when the inherited hide flag is
 * set.
 */
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class CStarAvenueRankRow: BasePlayerInfo
    {
        public ushort m_nRank;
        public uint	m_nValue;		//根据类型得到具体值


        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nRank = DataIn.GetUShort();

            base.doDecode(DataIn);

            m_nValue = DataIn.GetUInt();

            if(m_bHideVIP)
            {
                m_nVipLev = 0;
            }

            return true;
        }
    }
}
