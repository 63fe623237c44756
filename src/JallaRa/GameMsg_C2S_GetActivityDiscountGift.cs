/*
 * Declares the MSG_C2S_GetActivityDiscountGift request with no fields; doEncode writes nothing and
 * returns true.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;


namespace JallaRa
{
    public class GameMsg_C2S_GetActivityDiscountGift : GameMsgBase
    {
        public GameMsg_C2S_GetActivityDiscountGift()
            : base(GameMsgType.MSG_C2S_GetActivityDiscountGift)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
