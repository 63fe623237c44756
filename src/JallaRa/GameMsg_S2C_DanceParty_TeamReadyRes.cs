/*
 * Incoming reply that reads a result code followed by a ready flag.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace JallaRa
{
	public class GameMsg_S2C_DanceParty_TeamReadyRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public bool m_bReady;
		public GameMsg_S2C_DanceParty_TeamReadyRes(): base(GameMsgType.MSG_S2C_DanceParty_TeamReadyRes)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			if (DataIn != null)
			{
				// The code is read before the flag; the order matches the sender's layout.
				m_nMsgCode = DataIn.GetUInt();
				// The flag is read with GetBool, mirroring the PutBool used by the outgoing ready
				// request.
				m_bReady = DataIn.GetBool();
				return true;
			}
			return false;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_DanceParty_TeamReadyRes();
		}
	}
}
