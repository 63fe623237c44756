/*
 * Request with no fields; doEncode appends nothing and succeeds, so sending it conveys only its
 * message type.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_Sign : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_Sign() : base(GameMsgType.MSG_C2S_DanceGroup_Sign)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
