/*
 * Builds a request that carries only its message type; doEncode writes no payload bytes and always
 * returns true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_GetActivityDivine : GameMsgBase
    {
        public GameMsg_C2S_GetActivityDivine() : base(GameMsgType.MSG_C2S_GetActivityDivine) { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
