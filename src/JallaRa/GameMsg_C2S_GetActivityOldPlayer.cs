/*
 * Builds a payload-free request whose meaning comes only from its message type; doEncode writes
 * nothing and returns true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_GetActivityOldPlayer : GameMsgBase
    {
        public GameMsg_C2S_GetActivityOldPlayer() : base(GameMsgType.MSG_C2S_GetActivityOldPlayer) { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
