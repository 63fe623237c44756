/*
 * Builds a request that carries only its message type; doEncode writes no payload bytes and always
 * returns true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_GetActivityEgg : GameMsgBase
    {
        public GameMsg_C2S_GetActivityEgg() : base(GameMsgType.MSG_C2S_GetActivityEgg) { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
