/*
 * Reply to a purchase shop exchange. doDecode reads a result code, the exchange ID and a total
 * number, then a ushort-counted list of RewardItemElem records. CreateMsg returns a new empty
 * instance for decoding.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_S2C_ActivityPurchaseShopExchangeRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint m_nExchangeID;
		public uint m_nTotalNumber;
		public List<RewardItemElem> m_listExchange;

		public GameMsg_S2C_ActivityPurchaseShopExchangeRes() : base(GameMsgType.MSG_S2C_ActivityPurchaseShopExchangeRes) { }

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nMsgCode = DataIn.GetUInt();
			m_nExchangeID = DataIn.GetUInt();
			m_nTotalNumber = DataIn.GetUInt();
			var size = DataIn.GetUShort();
			// A fresh list is made on each decode, so a count of zero still leaves an empty,
			// non-null list.
			m_listExchange = new List<RewardItemElem>();
			for (var i = 0; i < size; i++) {
				var item = new RewardItemElem();
				item.doDecode(DataIn);
				m_listExchange.Add(item);
			}

			return true;
		}

		public static GameMsg_S2C_ActivityPurchaseShopExchangeRes CreateMsg() {
			return new GameMsg_S2C_ActivityPurchaseShopExchangeRes();
		}
	}
}
