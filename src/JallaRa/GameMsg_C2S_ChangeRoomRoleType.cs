/*
 * Client request switching between dancer and non-dancer role; doEncode writes just the m_bDancer
 * flag, which defaults to false.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_ChangeRoomRoleType : GameMsgBase
	{
		public bool m_bDancer = false;

		public GameMsg_C2S_ChangeRoomRoleType():base(GameMsgType.MSG_C2S_ChangeRoomRoleType)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutBool(m_bDancer);
			return true;
		}
	}
}
