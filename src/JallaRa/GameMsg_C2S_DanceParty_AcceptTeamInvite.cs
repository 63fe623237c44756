/*
 * Outgoing request that carries one invite ID, which doEncode writes as a single unsigned integer.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_DanceParty_AcceptTeamInvite : GameMsgBase
	{
		public uint m_nInviteID;		public GameMsg_C2S_DanceParty_AcceptTeamInvite(): base(GameMsgType.MSG_C2S_DanceParty_AcceptTeamInvite)	
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// The caller must set m_nInviteID before encoding, because an unset field is sent as
			// 0.
			DataOut.PutUInt(m_nInviteID);
			return true;
		}
	}
}
