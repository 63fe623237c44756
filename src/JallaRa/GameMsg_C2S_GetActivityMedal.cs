/*
 * Declares the MSG_C2S_GetActivityMedal request without fields; its doEncode adds nothing and
 * returns true.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_GetActivityMedal : GameMsgBase
    {
        public GameMsg_C2S_GetActivityMedal()
            : base(GameMsgType.MSG_C2S_GetActivityMedal)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
