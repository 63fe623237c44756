/*
 * Outgoing request that carries a list of invitee IDs as a 16-bit count followed by one unsigned
 * integer per entry.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using System;
using System.Collections.Generic;

namespace JallaRa
{

	public class GameMsg_C2S_DanceParty_LobbyInvite : GameMsgBase
	{
		public List<UInt32> m_listInvitees;
		public GameMsg_C2S_DanceParty_LobbyInvite(): base(GameMsgType.MSG_C2S_DanceParty_LobbyInvite)	
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// The loop below reuses this truncated count, so the number of IDs written always
			// matches the prefix.
			UInt16 cnt = (UInt16)(m_listInvitees.Count);
			DataOut.PutUShort(cnt);
			for(int i = 0; i < cnt; ++i)
			{
				DataOut.PutUInt(m_listInvitees[i]);
			}
			return true;
		}
	}
}
