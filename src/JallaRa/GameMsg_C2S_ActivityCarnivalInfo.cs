/*
 * Request for carnival activity info; it carries no payload, so doEncode writes nothing and
 * reports success.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public sealed class GameMsg_C2S_ActivityCarnivalInfo : GameMsgBase
	{
		public GameMsg_C2S_ActivityCarnivalInfo() : base(GameMsgType.MSG_C2S_Activity_CarnivalInfo) { }

		public override bool doEncode(NetWriteBuffer DataOut) {
			return true;
		}
	}
}
