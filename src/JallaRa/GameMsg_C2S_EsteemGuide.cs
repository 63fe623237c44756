/*
 * Sends a star count as one byte. The constructor does not set it, so it must be assigned before
 * encoding, otherwise zero is sent.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_EsteemGuide : GameMsgBase
    {	
		public byte m_starCount;
		public GameMsg_C2S_EsteemGuide()
            : base(GameMsgType.MSG_C2S_EsteemGuide)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
			DataOut.PutByte(m_starCount);
			return true;
        }
		
    }
}
