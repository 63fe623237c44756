/*
 * Roulette count reward reply. doDecode reads a uint result code and the quest group byte, then a
 * ushort count of RewardItemElem records into a new list. CreateMsg returns an empty instance.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_S2C_GetRouletteCountRewardRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public byte m_nQuestGroup;
		public List<RewardItemElem> m_listReward;

		public GameMsg_S2C_GetRouletteCountRewardRes() : base(GameMsgType.MSG_S2C_GetRouletteCountRewardRes) { }

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nMsgCode = DataIn.GetUInt();
			m_nQuestGroup = DataIn.GetByte();
			var len = DataIn.GetUShort();
			// Allocated after the count is read, so zero records give an empty list.
			m_listReward = new List<RewardItemElem>();
			for (var i = 0; i < len; i++) {
				var reward = new RewardItemElem();
				reward.doDecode(DataIn);
				m_listReward.Add(reward);
			}
			return true;
		}

		public static GameMsg_S2C_GetRouletteCountRewardRes CreateMsg() {
			return new GameMsg_S2C_GetRouletteCountRewardRes();
		}
	}
}
