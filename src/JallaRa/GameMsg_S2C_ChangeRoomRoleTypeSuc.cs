/*
 * Server reply confirming a role type switch: doDecode reads the old position and the new position
 * as shorts, then the team colour and the role state as one byte each, in that fixed order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeRoomRoleTypeSuc : GameMsgBase
	{
		public short m_nOldPos;
		public short m_nNewPos;
		public ERoomTeamColor m_nRoomTeamColor;
		public ERoomRoleState m_nRoomRoleState;

		public GameMsg_S2C_ChangeRoomRoleTypeSuc() : base(GameMsgType.MSG_S2C_ChangeRoomRoleTypeSuc)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nOldPos = DataIn.GetShort();
			m_nNewPos = DataIn.GetShort();
			m_nRoomTeamColor = (ERoomTeamColor)DataIn.GetByte();
			m_nRoomRoleState = (ERoomRoleState)DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_ChangeRoomRoleTypeSuc(); }
	}
}
