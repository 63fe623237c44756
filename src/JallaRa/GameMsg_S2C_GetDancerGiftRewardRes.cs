/*
 * Reply to a dancer gift claim. doDecode reads the result code and then the gift ID, both as uint;
 * CreateMsg supplies an empty instance.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_S2C_GetDancerGiftRewardRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint m_nGiftID;

		public GameMsg_S2C_GetDancerGiftRewardRes() : base(GameMsgType.MSG_S2C_GetDancerGiftRewardRes) { }

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nMsgCode = DataIn.GetUInt();
			m_nGiftID = DataIn.GetUInt();
			return true;
		}

		public static GameMsg_S2C_GetDancerGiftRewardRes CreateMsg() {
			return new GameMsg_S2C_GetDancerGiftRewardRes();
		}
	}
}
