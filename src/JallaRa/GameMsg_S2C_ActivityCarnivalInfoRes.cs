/*
 * Carnival info reply. CreateMsg builds an empty instance, and doDecode fills the result code and
 * then the end time, both read as uint in that order.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_S2C_ActivityCarnivalInfoRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint m_nEndTime;

		public GameMsg_S2C_ActivityCarnivalInfoRes() : base(GameMsgType.MSG_S2C_Activity_CarnivalInfoRes) {
		}

		public static GameMsg_S2C_ActivityCarnivalInfoRes CreateMsg() {
			return new GameMsg_S2C_ActivityCarnivalInfoRes();
		}

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nMsgCode = DataIn.GetUInt();
			m_nEndTime = DataIn.GetUInt();
			return true;
		}
	}
}
