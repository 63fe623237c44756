/*
 * Reply to opening the carnival; doDecode reads only a uint result code, and CreateMsg returns an
 * empty instance to fill.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public sealed class GameMsg_S2C_OpenCarnivalRes : GameMsgBase
	{
		public uint m_nMsgCode;

		public GameMsg_S2C_OpenCarnivalRes() : base(GameMsgType.MSG_S2C_Activity_OpenCarnivalRes) {
		}

		public static GameMsg_S2C_OpenCarnivalRes CreateMsg() {
			return new GameMsg_S2C_OpenCarnivalRes();
		}

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nMsgCode = DataIn.GetUInt();
			return true;
		}
	}
}
