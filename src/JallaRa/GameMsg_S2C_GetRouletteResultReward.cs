/*
 * Roulette result reward push. doDecode reads a ushort count, then a separate ushort length and
 * that many RewardItemElem records into a new list; CreateMsg returns an empty instance.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_S2C_GetRouletteResultReward : GameMsgBase
	{
		public ushort m_nCount;
		public List<RewardItemElem> m_listReward;

		public GameMsg_S2C_GetRouletteResultReward() : base(GameMsgType.MSG_S2C_GetRouletteResultReward) { }

		public override bool doDecode(NetReadBuffer DataIn) {
			// m_nCount is stored as read and is not the list length.
			m_nCount = DataIn.GetUShort();
			var len = DataIn.GetUShort();
			m_listReward = new List<RewardItemElem>();
			for (var i = 0; i < len; i++) {
				var reward = new RewardItemElem();
				reward.doDecode(DataIn);
				m_listReward.Add(reward);
			}
			return true;
		}
		public static GameMsg_S2C_GetRouletteResultReward CreateMsg() {
			return new GameMsg_S2C_GetRouletteResultReward();
		}
	}
}
