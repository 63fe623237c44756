/*
 * Decodes a uint result code, then a ushort count of RewardItemElem entries, each of which decodes
 * itself from the buffer. The list is replaced on every decode, so a reused instance does not
 * accumulate rewards.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_GetADGiftRewardRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public List<RewardItemElem> m_listReward;

		public GameMsg_S2C_GetADGiftRewardRes()
			: base(GameMsgType.MSG_S2C_GetADGiftRewardRes)
		{
		}

		// 反序列化
		public override bool doDecode(NetReadBuffer DataIn)
		{
			this.m_nMsgCode = DataIn.GetUInt();
			this.m_listReward = new List<RewardItemElem>();
			ushort count = DataIn.GetUShort();
			for (int i = 0; i < count; ++i)
			{
				RewardItemElem iter = new RewardItemElem();
				iter.doDecode(DataIn);
				this.m_listReward.Add(iter);
			}
			return true;
		}

		public static GameMsg_S2C_GetADGiftRewardRes CreateMsg()
		{
			return new GameMsg_S2C_GetADGiftRewardRes();
		}
	}
}
