/*
 * Declares the MSG_C2S_GetActivityAmbassador request with no fields; doEncode adds no bytes and
 * returns true.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_GetActivityAmbassador : GameMsgBase
    {
        public GameMsg_C2S_GetActivityAmbassador()
            : base(GameMsgType.MSG_C2S_GetActivityAmbassador)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
