/*
 * Incoming reply holding one result code; CreateMsg builds an empty instance, and doDecode fills
 * m_nMsgCode from the buffer.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace JallaRa
{
	public class GameMsg_S2C_DanceParty_AcceptTeamInviteRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public GameMsg_S2C_DanceParty_AcceptTeamInviteRes(): base(GameMsgType.MSG_S2C_DanceParty_AcceptTeamInviteRes)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// A null buffer makes doDecode return false and leaves m_nMsgCode at its previous
			// value.
			if (DataIn != null)
			{
				m_nMsgCode = DataIn.GetUInt();
				return true;
			}
			return false;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_DanceParty_AcceptTeamInviteRes();
		}
	}
}
