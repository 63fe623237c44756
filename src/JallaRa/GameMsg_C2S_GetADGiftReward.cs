/*
 * Request to claim an ad gift reward; doEncode writes the caller-set m_nGiftAD as a single uint.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_C2S_GetADGiftReward : GameMsgBase
	{
		public uint m_nGiftAD;

		public GameMsg_C2S_GetADGiftReward() : base(GameMsgType.MSG_C2S_GetADGiftReward) {}

		public override bool doEncode(NetWriteBuffer DataOut) {
			DataOut.PutUInt(m_nGiftAD);
			return true;
		}
	}
}
