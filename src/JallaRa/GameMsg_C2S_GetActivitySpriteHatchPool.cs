/*
 * Declares the MSG_C2S_GetActivitySpriteHatchPool request with no fields; doEncode writes nothing
 * and reports success.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_GetActivitySpriteHatchPool : GameMsgBase
    {
        public GameMsg_C2S_GetActivitySpriteHatchPool()
            : base(GameMsgType.MSG_C2S_GetActivitySpriteHatchPool)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
