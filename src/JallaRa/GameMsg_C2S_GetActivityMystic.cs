/*
 * Declares the MSG_C2S_GetActivityMystic request without fields; its doEncode adds nothing and
 * returns true.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_GetActivityMystic : GameMsgBase
    {
        public GameMsg_C2S_GetActivityMystic()
            : base(GameMsgType.MSG_C2S_GetActivityMystic)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
