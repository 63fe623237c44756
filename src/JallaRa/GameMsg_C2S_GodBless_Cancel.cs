/*
 * Client cancel message with no payload; doEncode adds no bytes and reports success.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_GodBless_Cancel : GameMsgBase
	{
		public GameMsg_C2S_GodBless_Cancel() 
			: base(GameMsgType.MSG_C2S_GodBless_Cancel)
		{}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}	
	}	
}
