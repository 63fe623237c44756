/*
 * Body-less request; doEncode leaves the buffer untouched, so the type passed to the base
 * constructor is all that distinguishes this message.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_GetApplySetting : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_GetApplySetting() : base(GameMsgType.MSG_C2S_DanceGroup_GetApplySetting)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
