/*
 * Client request to kick whoever occupies a room position; doEncode writes m_nPos as a short.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_KickPlayer : GameMsgBase
	{
		public short m_nPos;

		public GameMsg_C2S_KickPlayer():base(GameMsgType.MSG_C2S_KickPlayer)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutShort(m_nPos);
			return true;
		}
	}
}
