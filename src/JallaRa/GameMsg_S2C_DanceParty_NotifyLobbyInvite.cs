/*
 * Incoming notice that decodes four fields in a fixed order: invite ID, inviter name, a signed
 * line number and a room ID.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace JallaRa
{
	public class GameMsg_S2C_DanceParty_NotifyLobbyInvite : GameMsgBase
	{
		public uint m_nInviteID;
		public string m_strInviteName;
		public int m_nLine;
		public uint m_nRoomID;
		public GameMsg_S2C_DanceParty_NotifyLobbyInvite(): base(GameMsgType.MSG_S2C_DanceParty_NotifyLobbyInvite)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			if (DataIn != null)
			{
				// The reads must follow the sender's order (uint, UTF-8 string, int, uint),
				// because each read advances the buffer.
				m_nInviteID = DataIn.GetUInt();
				// The string length is handled inside GetUTF8String, so the next read starts right
				// after it.
				m_strInviteName = DataIn.GetUTF8String();
				m_nLine = DataIn.GetInt();
				m_nRoomID = DataIn.GetUInt();
				return true;
			}
			return false;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_DanceParty_NotifyLobbyInvite();
		}
	}
}
