/*
 * Declares the MSG_C2S_ActivitySevenFightLight request with no fields; its doDecode override reads
 * nothing and returns true.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_ActivitySevenFightLight : GameMsgBase
    {
        public GameMsg_C2S_ActivitySevenFightLight()
            : base(GameMsgType.MSG_C2S_ActivitySevenFightLight)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }
}
