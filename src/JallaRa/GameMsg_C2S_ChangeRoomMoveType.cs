/*
 * Client request changing the local role's move type and position: doEncode writes the move type
 * as one byte, then the X, Y and Z floats in that order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_ChangeRoomMoveType : GameMsgBase
	{
		public ClientData.RoomRoleMoveType	m_nMoveType;
		public float	m_nPosX;
		public float	m_nPosY;
		public float	m_nPosZ;

		public GameMsg_C2S_ChangeRoomMoveType():base(GameMsgType.MSG_C2S_ChangeRoomMoveType)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte((byte)m_nMoveType);
			DataOut.PutFloat(m_nPosX);
			DataOut.PutFloat(m_nPosY);
			DataOut.PutFloat(m_nPosZ);

			return true;
		}
	}
}
