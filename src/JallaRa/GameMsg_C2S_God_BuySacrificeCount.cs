/*
 * Outgoing request with an empty body: doEncode writes no fields and always returns true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_God_BuySacrificeCount : GameMsgBase
	{
		public GameMsg_C2S_God_BuySacrificeCount(): base(GameMsgType.MSG_C2S_God_BuySacrificeCount)	
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{

			return true;
		}
	}
}
