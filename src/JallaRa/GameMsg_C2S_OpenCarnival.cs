/*
 * Request to open the carnival; it has no payload, so doEncode writes nothing.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public sealed class GameMsg_C2S_OpenCarnival : GameMsgBase
	{
		public GameMsg_C2S_OpenCarnival() : base(GameMsgType.MSG_C2S_Activity_OpenCarnival) {
		}

		public override bool doEncode(NetWriteBuffer DataOut) {
			return true;
		}
	}
}
