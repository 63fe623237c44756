/*
 * Server notice of a role's new state in the room; doDecode reads the role's position as a short,
 * then its new ERoomRoleState from one byte.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeRoomRoleStateSuc : GameMsgBase
	{
		public short m_nRolePos;
		public ERoomRoleState m_nNewState;

		public GameMsg_S2C_ChangeRoomRoleStateSuc() : base(GameMsgType.MSG_S2C_ChangeRoomRoleStateSuc)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRolePos = DataIn.GetShort();
			m_nNewState = (ERoomRoleState)DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_ChangeRoomRoleStateSuc(); }
	}
}
