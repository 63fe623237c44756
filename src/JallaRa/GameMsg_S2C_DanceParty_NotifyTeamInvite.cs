/*
 * Incoming notice that decodes an invite ID, the inviter's UTF-8 name and a signed line number, in
 * that order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace JallaRa
{
	public class GameMsg_S2C_DanceParty_NotifyTeamInvite : GameMsgBase
	{
		public uint m_nInviteID;
		public string m_strInviteName;
		public int m_nLine;
		public GameMsg_S2C_DanceParty_NotifyTeamInvite(): base(GameMsgType.MSG_S2C_DanceParty_NotifyTeamInvite)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			if (DataIn != null)
			{
				// This is the same leading layout as the lobby-invite notice, but it has no room
				// ID after the line number.
				m_nInviteID = DataIn.GetUInt();
				m_strInviteName = DataIn.GetUTF8String();
				// This is the last read, so any bytes left after it are ignored by this decoder.
				m_nLine = DataIn.GetInt();
				return true;
			}
			return false;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_DanceParty_NotifyTeamInvite();
		}
	}
}
