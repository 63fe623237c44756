/*
 * Request carrying one uint, m_nMag, which the caller sets and doEncode writes alone.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_C2S_RebateMagChange : GameMsgBase
	{
		public uint m_nMag;

		public GameMsg_C2S_RebateMagChange() : base(GameMsgType.MSG_C2S_RebateMagCharge) { }

		public override bool doEncode(NetWriteBuffer DataOut) {
			DataOut.PutUInt(m_nMag);
			return true;
		}
	}
}
