/*
 * Client wait message without a body; doEncode writes no bytes and always succeeds.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_WaitToStart : GameMsgBase
	{
		public GameMsg_C2S_WaitToStart() 
			: base(GameMsgType.MSG_C2S_WaitToStart)
		{}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}	
	}	
}
