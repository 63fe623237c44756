/*
 * Item recycle reply. doDecode reads a uint result code and recycle number, then a ushort count of
 * RewardItemElem records. The list is created in the constructor, not in doDecode.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public sealed class GameMsg_S2C_ItemRecyleRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint m_nRecyleNum;
		public List<RewardItemElem> m_listRewards;

		public GameMsg_S2C_ItemRecyleRes() : base(GameMsgType.MSG_S2C_Activity_ItemRecyleRes) {
			m_listRewards = new List<RewardItemElem>();
		}

		public static GameMsg_S2C_ItemRecyleRes CreateMsg() {
			return new GameMsg_S2C_ItemRecyleRes();
		}

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nMsgCode = DataIn.GetUInt();
			m_nRecyleNum = DataIn.GetUInt();
			var length = DataIn.GetUShort();
			// Items are appended, so decoding twice into one instance keeps the earlier rewards.
			for (var i = 0; i < length; i++) {
				var rewardElem = new RewardItemElem();
				rewardElem.doDecode(DataIn);
				m_listRewards.Add(rewardElem);
			}
			return true;
		}
	}
}
