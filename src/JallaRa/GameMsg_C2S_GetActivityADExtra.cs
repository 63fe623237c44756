/*
 * Request for an ad activity extra, built with the ID passed to the constructor, which doEncode
 * writes as one uint.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_C2S_GetActivityADExtra : GameMsgBase
	{
		private uint m_nID;
		public GameMsg_C2S_GetActivityADExtra(uint id) : base(GameMsgType.MSG_C2S_GetActivityADExtra) {
			m_nID = id;
		}

		public override bool doEncode(NetWriteBuffer DataOut) {
			DataOut.PutUInt(m_nID);
			return true;
		}
	}
}
