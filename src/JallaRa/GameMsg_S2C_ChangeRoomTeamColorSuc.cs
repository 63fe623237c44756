/*
 * Server notice of a new team colour at a room position; doDecode reads the position as a short,
 * then the ERoomTeamColor from a single byte.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeRoomTeamColorSuc : GameMsgBase
	{
		public short m_nPos;
		public ERoomTeamColor	m_nNewColor;

		public GameMsg_S2C_ChangeRoomTeamColorSuc():base(GameMsgType.MSG_S2C_ChangeRoomTeamColorSuc)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nPos = DataIn.GetShort();
			m_nNewColor = (ERoomTeamColor)DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_ChangeRoomTeamColorSuc(); }
	}
}
