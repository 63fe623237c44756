/*
 * Lucky roulette info reply. doDecode reads a uint result code and a ushort count, then a second
 * ushort length and that many single-byte reward entries.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_S2C_GetLuckyRouletteInfoRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public ushort m_nCount;
		public List<byte> m_listReward;

		public GameMsg_S2C_GetLuckyRouletteInfoRes() : base(GameMsgType.MSG_S2C_GetLuckyRouletteInfoRes) { }

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nMsgCode = DataIn.GetUInt();
			// m_nCount is a separate value from the list length read next; the two are not tied
			// together here.
			m_nCount = DataIn.GetUShort();
			m_listReward = new List<byte>();
			var len = DataIn.GetUShort();
			for (var i = 0; i < len; i++) {
				var reward = DataIn.GetByte();
				m_listReward.Add(reward);
			}

			return true;
		}

		public static GameMsg_S2C_GetLuckyRouletteInfoRes CreateMsg() {
			return new GameMsg_S2C_GetLuckyRouletteInfoRes();
		}
	}
}
