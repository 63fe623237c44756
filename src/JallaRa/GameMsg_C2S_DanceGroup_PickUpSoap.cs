/*
 * Payload-free request; doEncode writes no fields and reports success, so the message type from
 * the constructor is what sets it apart.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_PickUpSoap : GameMsgBase
    {
        public GameMsg_C2S_DanceGroup_PickUpSoap() : base(GameMsgType.MSG_C2S_DanceGroup_PickUpSoap)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
