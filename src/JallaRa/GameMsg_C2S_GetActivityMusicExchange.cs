/*
 * Builds a request carrying one exchange ID, set in the constructor and written by doEncode as an
 * unsigned short, so IDs range from 0 to 65535.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_GetActivityMusicExchange : GameMsgBase
    {
        public ushort m_nId;
        public GameMsg_C2S_GetActivityMusicExchange(ushort exchangeId) : base(GameMsgType.MSG_C2S_GetActivityMusicExchange)
        {
            m_nId = exchangeId;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nId);
            return true;
        }
    }
}
