/*
 * Request with no body: doEncode writes nothing and returns true, so only the message type set in
 * the constructor distinguishes it.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_GetApplyList : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_GetApplyList() : base(GameMsgType.MSG_C2S_DanceGroup_GetApplyList)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
