/*
 * Client quit message with an empty body; doEncode writes no fields and always returns true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_QuitHalfway : GameMsgBase
	{
		public GameMsg_C2S_QuitHalfway() 
			: base(GameMsgType.MSG_C2S_QuitHalfway)
		{}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}	
	}	
}
