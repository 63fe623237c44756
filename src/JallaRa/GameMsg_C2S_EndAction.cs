/*
 * Client message with an empty body; doEncode writes nothing and returns true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_EndAction : GameMsgBase
	{
		public GameMsg_C2S_EndAction() 
			: base(GameMsgType.MSG_C2S_EndAction)
		{}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}	
	}	
}
