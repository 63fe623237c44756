/*
 * Holds purchase shop state decoded from server replies, plus an empty request that asks for it.
 * DoDecode reads a refresh count, then a ushort count of exchange-ID and left-number pairs into
 * the map.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;
using System.Collections.Generic;

namespace JallaRa
{
	public class ActivityPurchaseShopInfo
	{
		public uint m_nRefreshTimes;
		public Dictionary<uint, uint> m_mapExchangeItem = new Dictionary<uint, uint>();
		public void DoDecode(NetReadBuffer DataIn) {
			m_nRefreshTimes = DataIn.GetUInt();
			var count = DataIn.GetUShort();
			// A repeated exchange ID keeps the later value, since the indexer overwrites.
			for (var i = 0; i < count; i++) {
				var exchangeId = DataIn.GetUInt();
				var leftNumber = DataIn.GetUInt();
				m_mapExchangeItem[exchangeId] = leftNumber;
			}
		}
	}

	public class GameMsg_C2S_GetActivityPurchaseShopInfo : GameMsgBase
	{
		public GameMsg_C2S_GetActivityPurchaseShopInfo() : base(GameMsgType.MSG_C2S_GetActivityPurchaseShopInfo) { }

		public override bool doEncode(NetWriteBuffer DataOut) {
			return true;
		}
	}
}
