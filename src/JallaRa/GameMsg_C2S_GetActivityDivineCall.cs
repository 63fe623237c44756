/*
 * Builds a request made of its message type alone; doEncode adds nothing to the buffer and always
 * reports success.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_GetActivityDivineCall : GameMsgBase
    {
        public GameMsg_C2S_GetActivityDivineCall() : base(GameMsgType.MSG_C2S_GetActivityDivineCall) { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
