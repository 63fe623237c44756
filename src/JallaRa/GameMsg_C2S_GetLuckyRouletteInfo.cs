/*
 * Request for lucky roulette info; doEncode writes no payload and returns true.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_C2S_GetLuckyRouletteInfo : GameMsgBase
	{
		public GameMsg_C2S_GetLuckyRouletteInfo() : base(GameMsgType.MSG_C2S_GetLuckyRouletteInfo) { }

		public override bool doEncode(NetWriteBuffer DataOut) {
			return true;
		}
	}
}
