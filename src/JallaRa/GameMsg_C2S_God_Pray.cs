/*
 * Outgoing request that carries one byte, m_nPrayID, as its whole body.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_God_Pray : GameMsgBase
	{
		public byte m_nPrayID;		public GameMsg_C2S_God_Pray(): base(GameMsgType.MSG_C2S_God_Pray)	
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// The value is written unchanged, so it must fit in 0 to 255.
			DataOut.PutByte(m_nPrayID);
			return true;
		}
	}
}
