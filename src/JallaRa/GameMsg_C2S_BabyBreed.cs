/*
 * Sends a breed request with an empty payload, so the message type alone carries the request.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_BabyBreed : GameMsgBase{
		public GameMsg_C2S_BabyBreed()
			: base(GameMsgType.MSG_C2S_BabyBreed)
		{
		}

		// 序列化
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
	}
}
