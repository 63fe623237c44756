/*
 * Client wedding-start request with no data; doEncode puts nothing into DataOut and returns true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_StartWedding : GameMsgBase
	{
		public GameMsg_C2S_StartWedding() 
			: base(GameMsgType.MSG_C2S_StartWedding)
		{}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}	
	}	
}
