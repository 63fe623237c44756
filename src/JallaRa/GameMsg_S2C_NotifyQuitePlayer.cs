/*
 * Server notice that a player left the room: doDecode reads the quit type as a byte, the leaver's
 * position as a short, the host's state as a byte and position as a short, then the password
 * through GetPerfixString.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_NotifyQuitePlayer : GameMsgBase
	{
		public ERoomQuitType m_nQuitType;
		public short m_nPlayerPos = -1;
		public ERoomRoleState m_nHostState;
		public short m_nHostPos;
		public string m_strPassword = "";

		public GameMsg_S2C_NotifyQuitePlayer():base(GameMsgType.MSG_S2C_NotifyQuitePlayer)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nQuitType = (ERoomQuitType)DataIn.GetByte();
			m_nPlayerPos = DataIn.GetShort();
			m_nHostState = (ERoomRoleState)DataIn.GetByte();
			m_nHostPos = DataIn.GetShort();
			m_strPassword = DataIn.GetPerfixString();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_NotifyQuitePlayer(); }
	}
}
