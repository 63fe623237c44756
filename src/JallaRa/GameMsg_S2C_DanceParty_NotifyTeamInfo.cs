/*
 * Incoming notice whose whole body is one DancePartyTeam record, decoded by that type's own
 * doDecode.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace JallaRa
{
	public class GameMsg_S2C_DanceParty_NotifyTeamInfo : GameMsgBase
	{
		public DancePartyTeam m_team;
		public GameMsg_S2C_DanceParty_NotifyTeamInfo(): base(GameMsgType.MSG_S2C_DanceParty_NotifyTeamInfo)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			if (DataIn != null)
			{
				// Each decode allocates a new team, replacing the previous reference instead of
				// updating it in place.
				m_team = new DancePartyTeam();
				// The return value of the nested decode is ignored, so this method reports success
				// whenever DataIn is non-null.
				m_team.doDecode(DataIn);
				return true;
			}
			return false;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_DanceParty_NotifyTeamInfo();
		}
	}
}
