/*
 * Server reply after a host change: doDecode reads the old host's position as a short and state as
 * a byte, then the new host's position and state, then a string through GetPerfixString into
 * m_strPassword. The read order must match the sender's write order exactly.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeRoomHostSuc : GameMsgBase
	{
		public short m_nOldHostPos;
		public ERoomRoleState	m_nOldHostState;
		public short m_nNewHostPos;
		public ERoomRoleState	m_nNewHostState;
		public string m_strPassword;
		public GameMsg_S2C_ChangeRoomHostSuc():base(GameMsgType.MSG_S2C_ChangeRoomHostSuc)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nOldHostPos = DataIn.GetShort();
			m_nOldHostState = (ERoomRoleState)DataIn.GetByte();
			m_nNewHostPos = DataIn.GetShort();
			m_nNewHostState = (ERoomRoleState)DataIn.GetByte();
			m_strPassword = DataIn.GetPerfixString();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_ChangeRoomHostSuc(); }
	}
}
