/*
 * Client request naming a new room host by position; doEncode writes m_nNewHostPos as a short,
 * which stays -1 unless the caller sets it.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_ChangeRoomHost : GameMsgBase
	{
		public short m_nNewHostPos = -1;

		public GameMsg_C2S_ChangeRoomHost():base(GameMsgType.MSG_C2S_ChangeRoomHost)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutShort(m_nNewHostPos);
			return true;
		}
	}
}
