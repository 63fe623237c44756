/*
 * Request with an empty body whose doEncode writes nothing and returns true; its message type
 * alone tells it apart.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_Quit : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_Quit() : base(GameMsgType.MSG_C2S_DanceGroup_Quit)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
