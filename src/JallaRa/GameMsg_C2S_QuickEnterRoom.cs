/*
 * Client request for quick room entry; it carries no fields, so encoding writes nothing.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_QuickEnterRoom : GameMsgBase
	{
		public GameMsg_C2S_QuickEnterRoom():base(GameMsgType.MSG_C2S_QuickEnterRoom)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
	}
}
