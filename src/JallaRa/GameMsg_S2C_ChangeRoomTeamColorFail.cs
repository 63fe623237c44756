/*
 * Server reply that a team colour change failed; unlike most failure replies in these files it
 * reads a whole uint into m_nMsgCode rather than one byte.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeRoomTeamColorFail : GameMsgBase
	{
		public uint m_nMsgCode;

		public GameMsg_S2C_ChangeRoomTeamColorFail():base(GameMsgType.MSG_S2C_ChangeRoomTeamColorFail)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_ChangeRoomTeamColorFail(); }
	}
}
