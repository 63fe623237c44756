/*
 * Server boss info. doDecode reads a ushort count and decodes that many S2CRankMark entries into
 * listRankMark. It then reads m_nRewardRate as a byte, which must follow the entries.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_SyncStarSignBossInfo : GameMsgBase
	{
		public GameMsg_S2C_SyncStarSignBossInfo() 
			: base(GameMsgType.MSG_S2C_SyncStarSignBossInfo)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			ushort ufRankMark = DataIn.GetUShort();
			S2CRankMark rankMar = null;
			for (int i = 0; i < ufRankMark; i++)
			{
				rankMar = new S2CRankMark();
				rankMar.doDecode(DataIn);
				// Entries are appended, since the list is not cleared before the loop.
				listRankMark.Add(rankMar);
			}
			m_nRewardRate = DataIn.GetByte();	
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_SyncStarSignBossInfo();
		}

		public byte m_nRewardRate; //奖励系数
		public List<S2CRankMark> listRankMark = new List<S2CRankMark>();
	}	
}
