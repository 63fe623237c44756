/*
 * Client start request with no fields; doEncode leaves the output buffer untouched and returns
 * true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_RequestToStart : GameMsgBase
	{
		public GameMsg_C2S_RequestToStart() 
			: base(GameMsgType.MSG_C2S_RequestToStart)
		{}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}	
	}	
}
