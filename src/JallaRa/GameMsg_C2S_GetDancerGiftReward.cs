/*
 * Request to claim a dancer gift reward; doEncode writes the caller-set gift ID as one uint.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_C2S_GetDancerGiftReward : GameMsgBase
	{
		public uint m_nGiftID;

		public GameMsg_C2S_GetDancerGiftReward() : base(GameMsgType.MSG_C2S_GetDancerGiftReward) { }

		public override bool doEncode(NetWriteBuffer DataOut) {
			DataOut.PutUInt(m_nGiftID);
			return true;
		}
	}
}
