/*
 * Reply with sprite hatch pool rewards. doDecode reads a uint result code, a one-byte ID and a
 * ushort count, then decodes that many RewardItemElem records into a new list. CreateMsg returns
 * an empty instance.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_S2C_GetActivitySpriteHatchPoolRewardRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public byte m_nID;
		public List<RewardItemElem> m_listReward;

		public GameMsg_S2C_GetActivitySpriteHatchPoolRewardRes() : base(GameMsgType.MSG_S2C_GetActivitySpriteHatchPoolRewardRes) { }

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nMsgCode = DataIn.GetUInt();
			m_nID = DataIn.GetByte();
			var num = DataIn.GetUShort();
			// Created after the count is read, so a zero count still gives an empty list rather
			// than null.
			m_listReward = new List<RewardItemElem>();
			for (var i = 0; i < num; i++) {
				var item = new RewardItemElem();
				item.doDecode(DataIn);
				m_listReward.Add(item);
			}

			return true;
		}

		public static GameMsg_S2C_GetActivitySpriteHatchPoolRewardRes CreateMsg() {
			return new GameMsg_S2C_GetActivitySpriteHatchPoolRewardRes();
		}
	}
}
