/*
 * Client request to change dance settings; doEncode writes the team type as a single byte, then
 * appends the nested DanceInfo's own encoding after it.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_ChangeDanceInfo : GameMsgBase
	{
		public ERoomTeamType m_nTeamType;
		public DanceInfo m_danceInfo = new DanceInfo();

		public GameMsg_C2S_ChangeDanceInfo():base(GameMsgType.MSG_C2S_ChangeDanceInfo)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte((byte)m_nTeamType);
			m_danceInfo.doEncode(DataOut);
			return true;
		}
	}
}
