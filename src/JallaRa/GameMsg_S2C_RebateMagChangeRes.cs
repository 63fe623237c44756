/*
 * Reply to the GameMsg_C2S_RebateMagChange request; doDecode reads only a uint result code, and
 * CreateMsg returns an empty instance to fill.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_S2C_RebateMagChangeRes : GameMsgBase
	{
		public uint m_nMsgCode;

		public GameMsg_S2C_RebateMagChangeRes() : base(GameMsgType.MSG_S2C_RebateMagChargeRes) { }

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nMsgCode = DataIn.GetUInt();
			return true;
		}

		public static GameMsg_S2C_RebateMagChangeRes CreateMsg() {
			return new GameMsg_S2C_RebateMagChangeRes();
		}
	}
}
