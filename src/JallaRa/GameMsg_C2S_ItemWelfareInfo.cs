/*
 * Declares the MSG_C2S_ItemWelfareInfo request with no fields; doEncode writes nothing and returns
 * true.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_ItemWelfareInfo : GameMsgBase
    {
        public GameMsg_C2S_ItemWelfareInfo()
            : base(GameMsgType.MSG_C2S_ItemWelfareInfo)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
