/*
 * Outgoing request with an empty body: doEncode writes no fields and always returns true, whatever
 * the other imports are.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;



namespace JallaRa
{
	public class GameMsg_C2S_God_GetSacrificeInfo : GameMsgBase
	{
		public GameMsg_C2S_God_GetSacrificeInfo(): base(GameMsgType.MSG_C2S_God_GetSacrificeInfo)	
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{

			return true;
		}
	}
}
