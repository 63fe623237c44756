/*
 * Outgoing request whose doEncode adds nothing to the buffer and always returns true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_God_GetPrayInfo : GameMsgBase
	{
		public GameMsg_C2S_God_GetPrayInfo(): base(GameMsgType.MSG_C2S_God_GetPrayInfo)	
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{

			return true;
		}
	}
}
