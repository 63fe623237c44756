/*
 * Decodes the server's reply to an idol worship request. It reads a uint result code, then the
 * worship ID, then a ushort count of RewardItemElem records. Each record decodes itself from the
 * same buffer and is appended to m_RewardLsit, so decoding one instance twice adds to the list
 * instead of replacing it.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;


namespace JallaRa
{
	public sealed class GameMsg_S2C_Idol_WorshipRes : GameMsgBase
	{
		public uint m_nMsgCode = 0u;

		public uint m_nWorshipID = 0u;
		public List<RewardItemElem> m_RewardLsit = new List<RewardItemElem>();

		public GameMsg_S2C_Idol_WorshipRes() : base(GameMsgType.MSG_S2C_Idol_WorshipRes)
		{
		}

		public static GameMsg_S2C_Idol_WorshipRes CreateMsg()
		{
			return new GameMsg_S2C_Idol_WorshipRes();
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			m_nWorshipID = DataIn.GetUInt();

			int Count = DataIn.GetUShort();
			for (int i = 0; i < Count; i++)
			{
				RewardItemElem msg = new RewardItemElem();
				msg.doDecode(DataIn);
				m_RewardLsit.Add(msg);
			}
			return true;
		}
	}
}
