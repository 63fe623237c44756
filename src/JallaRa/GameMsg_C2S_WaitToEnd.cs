/*
 * Client message with no payload; doEncode adds nothing and returns true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_WaitToEnd : GameMsgBase
	{
		public GameMsg_C2S_WaitToEnd() 
			: base(GameMsgType.MSG_C2S_WaitToEnd)
		{}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}	
	}	
}
