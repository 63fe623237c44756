/*
 * Outgoing request that carries a single byte, m_nType, which doEncode writes unchanged.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_DanceParty_TeamInviteList : GameMsgBase
	{
		public byte m_nType;		public GameMsg_C2S_DanceParty_TeamInviteList(): base(GameMsgType.MSG_C2S_DanceParty_TeamInviteList)	
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// This is the only field in the body, so the receiver reads exactly one byte here.
			DataOut.PutByte(m_nType);
			return true;
		}
	}
}
