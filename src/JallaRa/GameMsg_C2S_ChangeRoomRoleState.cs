/*
 * Client request for a new role state in the room; doEncode writes only m_nNewState, cast to a
 * single byte.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_ChangeRoomRoleState : GameMsgBase
	{
		public ERoomRoleState m_nNewState;

		public GameMsg_C2S_ChangeRoomRoleState():base(GameMsgType.MSG_C2S_ChangeRoomRoleState)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte((byte)m_nNewState);
			return true;
		}
	}
}
