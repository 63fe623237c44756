/*
 * Reply to an exchange refresh. doDecode reads a uint result code, then ActivityPurchaseShopInfo
 * reads the refresh count and exchange map from the same buffer into the instance created with the
 * message.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_S2C_RefreshExchangeRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public ActivityPurchaseShopInfo m_rInfo = new ActivityPurchaseShopInfo();

		public GameMsg_S2C_RefreshExchangeRes() : base(GameMsgType.MSG_S2C_RefreshExchangeRes) { }

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nMsgCode = DataIn.GetUInt();
			m_rInfo.DoDecode(DataIn);

			return true;
		}

		public static GameMsg_S2C_RefreshExchangeRes CreateMsg() {
			return new GameMsg_S2C_RefreshExchangeRes();
		}
	}
}
