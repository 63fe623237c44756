/*
 * Client request to open or close a room position; doEncode writes the position as a short,
 * default -1, followed by the open flag, default true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_ChangeRoomPosState : GameMsgBase
	{
		public short m_nPos = -1;
		public bool m_bOpen = true;

		public GameMsg_C2S_ChangeRoomPosState():base(GameMsgType.MSG_C2S_ChangeRoomPosState)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutShort(m_nPos);
			DataOut.PutBool(m_bOpen);
			return true;
		}
	}
}
