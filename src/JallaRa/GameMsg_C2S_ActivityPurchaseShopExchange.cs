/*
 * Request to exchange in the activity purchase shop. doEncode writes the public exchange ID and
 * then the number as uints, so callers set both before sending.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_C2S_ActivityPurchaseShopExchange : GameMsgBase
	{
		public uint m_nExchangeID;
		public uint m_nNumber;

		public GameMsg_C2S_ActivityPurchaseShopExchange() : base(GameMsgType.MSG_C2S_ActivityPurchaseShopExchange) { }

		public override bool doEncode(NetWriteBuffer DataOut) {
			DataOut.PutUInt(m_nExchangeID);
			DataOut.PutUInt(m_nNumber);

			return true;
		}
	}
}
