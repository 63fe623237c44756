/*
 * Declares the MSG_C2S_Activity_GetStarAvenue request, which has no fields; doEncode writes
 * nothing and reports success.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_ActivityGetStarAvenue : GameMsgBase
    {
        public GameMsg_C2S_ActivityGetStarAvenue()
            : base(GameMsgType.MSG_C2S_Activity_GetStarAvenue)
        {

        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
