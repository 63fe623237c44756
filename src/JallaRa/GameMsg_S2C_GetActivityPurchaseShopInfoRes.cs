/*
 * Reply carrying purchase shop state. doDecode reads a uint result code, then lets the
 * ActivityPurchaseShopInfo created with the message continue reading from the same buffer.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_S2C_GetActivityPurchaseShopInfoRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public ActivityPurchaseShopInfo m_rInfo = new ActivityPurchaseShopInfo();

		public GameMsg_S2C_GetActivityPurchaseShopInfoRes() : base(GameMsgType.MSG_S2C_GetActivityPurchaseShopInfoRes) { }

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nMsgCode = DataIn.GetUInt();
			m_rInfo.DoDecode(DataIn);

			return true;
		}

		public static GameMsg_S2C_GetActivityPurchaseShopInfoRes CreateMsg() {
			return new GameMsg_S2C_GetActivityPurchaseShopInfoRes();
		}
	}
}
