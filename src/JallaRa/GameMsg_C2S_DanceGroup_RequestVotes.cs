/*
 * Empty request: doEncode puts no bytes in the buffer and returns true, leaving the message type
 * as its only distinguishing content.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_RequestVotes : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_RequestVotes() : base(GameMsgType.MSG_C2S_DanceGroup_RequestVotes)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
