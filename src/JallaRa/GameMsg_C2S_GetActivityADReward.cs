/*
 * Request to claim an ad activity reward. The constructor fixes the ID, VIP flag and option, and
 * doEncode writes them as uint, bool and uint, in that order.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_C2S_GetActivityADReward : GameMsgBase
	{
		private uint m_nID;
		private bool m_bUseVIP;
		private uint m_nOption;

		public GameMsg_C2S_GetActivityADReward(uint id, bool useVip, uint option) : base(GameMsgType.MSG_C2S_GetActivityADReward) {
			m_nID = id;
			m_bUseVIP = useVip;
			m_nOption = option;
		}

		public override bool doEncode(NetWriteBuffer DataOut) {
			DataOut.PutUInt(m_nID);
			DataOut.PutBool(m_bUseVIP);
			DataOut.PutUInt(m_nOption);
			return true;
		}
	}
}
