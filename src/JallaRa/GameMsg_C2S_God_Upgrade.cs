/*
 * Outgoing request with an empty body: doEncode writes no fields and always returns true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_God_Upgrade : GameMsgBase
	{
		public GameMsg_C2S_God_Upgrade(): base(GameMsgType.MSG_C2S_God_Upgrade)	
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{

			return true;
		}
	}
}
