/*
 * Server notice that a role changed its move type: doDecode reads the role id as a uint, the move
 * type as one byte, then X, Y and Z floats, which is the client request's layout with the role id
 * in front.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeRoomMoveType : GameMsgBase
	{
		public uint m_nRoleID;
		public ClientData.RoomRoleMoveType	m_nMoveType;
		public float	m_nPosX;
		public float	m_nPosY;
		public float	m_nPosZ;

		public GameMsg_S2C_ChangeRoomMoveType():base(GameMsgType.MSG_S2C_ChangeRoomMoveType)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRoleID = DataIn.GetUInt();
			m_nMoveType = (ClientData.RoomRoleMoveType)DataIn.GetByte();
			m_nPosX = DataIn.GetFloat();
			m_nPosY = DataIn.GetFloat();
			m_nPosZ = DataIn.GetFloat();

			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_ChangeRoomMoveType(); }
	}
}
