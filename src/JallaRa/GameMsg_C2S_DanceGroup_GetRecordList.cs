/*
 * Request without payload: the type given to GameMsgBase is what distinguishes it, and doEncode
 * adds no bytes before returning true.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_GetRecordList : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_GetRecordList() : base(GameMsgType.MSG_C2S_DanceGroup_GetRecordList)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
