/*
 * Reply to an ad extra request. doDecode reads a uint result code, a uint ID and a signed int
 * value, in that order; CreateMsg returns an empty instance.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_S2C_GetActivityADExtraRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint m_nID;
		public int m_nValue;

		public GameMsg_S2C_GetActivityADExtraRes() : base(GameMsgType.MSG_S2C_GetActivityADExtraRes) { }

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nMsgCode = DataIn.GetUInt();
			m_nID = DataIn.GetUInt();
			m_nValue = DataIn.GetInt();
			return true;
		}
		public static GameMsg_S2C_GetActivityADExtraRes CreateMsg() {
			return new GameMsg_S2C_GetActivityADExtraRes();
		}
	}
}
