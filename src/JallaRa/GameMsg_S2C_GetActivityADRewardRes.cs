/*
 * Reply to an ad reward claim. doDecode reads the result code and ID as uint, then the count and
 * VIP-left as bytes, then the update time and option as uint. CreateMsg supplies an empty instance
 * to fill.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_S2C_GetActivityADRewardRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint m_nID;
		public byte m_nNum;
		public byte m_nVIPLeft;
		public uint m_nUpdateTime;
		public uint m_nOption;

		public GameMsg_S2C_GetActivityADRewardRes() : base(GameMsgType.MSG_S2C_GetActivityADRewardRes) { }

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nMsgCode = DataIn.GetUInt();
			m_nID = DataIn.GetUInt();
			m_nNum = DataIn.GetByte();
			m_nVIPLeft = DataIn.GetByte();
			m_nUpdateTime = DataIn.GetUInt();
			m_nOption = DataIn.GetUInt();
			return true;
		}

		public static GameMsg_S2C_GetActivityADRewardRes CreateMsg() {
			return new GameMsg_S2C_GetActivityADRewardRes();
		}
	}
}
