/*
 * Sends an exit request whose body is empty; doEncode writes nothing and reports success.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
	public class GameMsg_C2S_Master_Exit : GameMsgBase
	{
		public GameMsg_C2S_Master_Exit()
			:base((int)GameMsgType.MSG_C2S_Master_Exit)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
	}
}
