/*
 * Encodes a count byte followed by a ushort page, three bytes in total. The constructor sets
 * neither field, so both stay 0 unless assigned before encoding.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_ActivityStarAvenueRank : GameMsgBase
    {
        public byte m_nCount;
        public ushort m_nPage;
        public GameMsg_C2S_ActivityStarAvenueRank()
            : base(GameMsgType.MSG_C2S_Activity_StarAvenueRank)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nCount);
            DataOut.PutUShort(m_nPage);
            return true;
        }
    }
}
