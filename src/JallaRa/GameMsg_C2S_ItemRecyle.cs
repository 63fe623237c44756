/*
 * Request to recycle items. doEncode writes a ushort count and then each RewardItemElem in list
 * order, or writes nothing when the list is null.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public sealed class GameMsg_C2S_ItemRecyle : GameMsgBase
	{
		private List<RewardItemElem> m_listItems;
		
		public GameMsg_C2S_ItemRecyle(List<RewardItemElem> itemList) : base(GameMsgType.MSG_C2S_Activity_ItemRecyle) {
			m_listItems = itemList;
		}

		public override bool doEncode(NetWriteBuffer DataOut) {
			if (m_listItems != null) {
				// Counts above 65535 wrap; for example, 65537 becomes 1, and only that many items
				// are written.
				var num = (ushort)m_listItems.Count;
				DataOut.PutUShort(num);
				for (int i = 0, count = num; i < count; i++) {
					m_listItems[i].doEncode(DataOut);
				}
			}

			return true;
		}
	}
}
