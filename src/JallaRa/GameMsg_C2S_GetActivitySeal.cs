/*
 * Builds a request carrying one type byte, set in the constructor and written by doEncode as the
 * whole payload, so types run 0 through 255.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_GetActivitySeal : GameMsgBase
    {
        public byte m_nType;
        public GameMsg_C2S_GetActivitySeal(byte type) : base(GameMsgType.MSG_C2S_GetActivitySeal)
        {
            m_nType = type;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nType);
            return true;
        }
    }
}
