/*
 * Builds a payload-free request whose meaning comes only from its message type; doEncode writes
 * nothing and returns true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_GetActivityWishPool : GameMsgBase
    {
        public GameMsg_C2S_GetActivityWishPool() : base(GameMsgType.MSG_C2S_GetActivityWishPool) { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
