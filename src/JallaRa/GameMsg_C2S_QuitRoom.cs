/*
 * Client request to leave the room; the message type alone says it, so no payload is written.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_QuitRoom : GameMsgBase
	{
		public GameMsg_C2S_QuitRoom():base(GameMsgType.MSG_C2S_QuitRoom)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
	}
}
