/*
 * Client leaderboard request. doEncode writes a uint type, a byte count and a ushort page in that
 * order, so a count above 255 cannot be expressed.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对:排行榜
    /// </summary>
    public class GameMsg_C2S_DanceParty_Rank : GameMsgBase
    {
        public uint m_nType;
        public byte m_nCount;
        public ushort m_nPage;

        public GameMsg_C2S_DanceParty_Rank() : base(GameMsgType.MSG_C2S_DanceParty_Rank)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nType);
            DataOut.PutByte(m_nCount);
            DataOut.PutUShort(m_nPage);
            return true;
        }
    }
}
