/*
 * Reply to the item recycle info request. doDecode reads a uint result code followed by a uint
 * reward count; CreateMsg returns an empty instance.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public sealed class GameMsg_S2C_GetItemRecyleRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint rewardCount;

		public GameMsg_S2C_GetItemRecyleRes() : base(GameMsgType.MSG_S2C_Activity_GetItemRecyleRes) {
		}

		public static GameMsg_S2C_GetItemRecyleRes CreateMsg() {
			return new GameMsg_S2C_GetItemRecyleRes();
		}

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nMsgCode = DataIn.GetUInt();
			rewardCount = DataIn.GetUInt();
			return true;
		}
	}
}
