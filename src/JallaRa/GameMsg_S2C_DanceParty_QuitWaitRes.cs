/*
 * Incoming reply holding one result code, read as an unsigned integer by doDecode.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace JallaRa
{
	public class GameMsg_S2C_DanceParty_QuitWaitRes: GameMsgBase
	{
		public uint m_nMsgCode;
		public GameMsg_S2C_DanceParty_QuitWaitRes(): base(GameMsgType.MSG_S2C_DanceParty_QuitWaitRes)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// A null buffer makes doDecode return false without touching m_nMsgCode.
			if (DataIn != null)
			{
				m_nMsgCode = DataIn.GetUInt();
				return true;
			}
			return false;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_DanceParty_QuitWaitRes();
		}
	}
}
