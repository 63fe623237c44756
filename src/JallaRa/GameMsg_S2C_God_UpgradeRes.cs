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
	public class GameMsg_S2C_God_UpgradeRes: GameMsgBase
	{
		public uint m_nMsgCode;
		public GameMsg_S2C_God_UpgradeRes(): base(GameMsgType.MSG_S2C_God_UpgradeRes)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Unlike the guarded replies, there is no null check here, so a null buffer throws
			// instead of returning false.
			m_nMsgCode= DataIn.GetUInt();
			return true;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_God_UpgradeRes();
		}
	}
}
