/*
 * Builds a request with a music ID and a count; doEncode writes the ID as a four-byte unsigned int
 * and then the count as one byte, so counts are limited to 0 through 255.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_GetActivityMusicBuy : GameMsgBase
    {
        public uint m_nMusicID;
        public byte m_nCount;
        public GameMsg_C2S_GetActivityMusicBuy(uint musicId, byte count) : base(GameMsgType.MSG_C2S_GetActivityMusicBuy)
        {
            m_nMusicID = musicId;
            m_nCount = count;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nMusicID);
            DataOut.PutByte(m_nCount);
            return true;
        }
    }
}
