/*
 * Request for pinenuts collection info with no payload, so doEncode writes nothing and returns
 * true.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_C2S_GetPinenutsCollectionInfo : GameMsgBase
	{
		public GameMsg_C2S_GetPinenutsCollectionInfo() : base(GameMsgType.MSG_C2S_GetPinenutsCollectionInfo) { }

		public override bool doEncode(NetWriteBuffer DataOut) {
			return true;
		}
	}
}
