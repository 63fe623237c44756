/*
 * Client request for a new team colour; doEncode writes the chosen ERoomTeamColor cast to one byte
 * and nothing else.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_ChangeRoomTeamColor : GameMsgBase
	{
		public ERoomTeamColor	m_nNewColor;

		public GameMsg_C2S_ChangeRoomTeamColor():base(GameMsgType.MSG_C2S_ChangeRoomTeamColor)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte((byte)m_nNewColor);
			return true;
		}
	}
}
