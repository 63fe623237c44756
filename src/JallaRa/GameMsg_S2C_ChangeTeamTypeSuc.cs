/*
 * Server notice of a new team type: doDecode reads the type as one byte, then a ushort count of
 * position and colour pairs, storing each colour under its position in m_mapTeamColors.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeTeamTypeSuc : GameMsgBase
	{
		public ERoomTeamType m_nTeamType;
		public Dictionary<short, ERoomTeamColor>	m_mapTeamColors = new Dictionary<short, ERoomTeamColor>();

		public GameMsg_S2C_ChangeTeamTypeSuc() : base(GameMsgType.MSG_S2C_ChangeTeamTypeSuc)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nTeamType = (ERoomTeamType)DataIn.GetByte();

			ushort nCount = DataIn.GetUShort();
			for (int i = 0; i < nCount; i++)
			{
				short nPos = DataIn.GetShort();
				// Indexer assignment, so a repeated position keeps its last colour instead of
				// throwing.
				m_mapTeamColors[nPos] = (ERoomTeamColor)DataIn.GetByte();
			}
			
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_ChangeTeamTypeSuc(); }
	}
}
