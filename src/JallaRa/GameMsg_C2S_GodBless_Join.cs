/*
 * Client join request whose only payload is m_nBlessPos, which doEncode writes as one byte.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_GodBless_Join : GameMsgBase
	{
		public GameMsg_C2S_GodBless_Join() 
			: base(GameMsgType.MSG_C2S_GodBless_Join)
		{}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_nBlessPos);
			return true;
		}	

		public byte m_nBlessPos;
	}	
}
