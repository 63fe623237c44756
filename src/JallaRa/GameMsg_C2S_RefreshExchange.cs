/*
 * Request to refresh the exchange list; doEncode sends no payload and returns true.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_C2S_RefreshExchange : GameMsgBase
	{
		public GameMsg_C2S_RefreshExchange() : base(GameMsgType.MSG_C2S_RefreshExchange) { }

		public override bool doEncode(NetWriteBuffer DataOut) {
			return true;
		}
	}
}
