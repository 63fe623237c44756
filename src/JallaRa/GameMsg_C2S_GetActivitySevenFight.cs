/*
 * Declares the MSG_C2S_GetActivitySevenFight request with no fields; its doDecode override reads
 * nothing and returns true.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_GetActivitySevenFight : GameMsgBase
    {
        public GameMsg_C2S_GetActivitySevenFight()
            : base(GameMsgType.MSG_C2S_GetActivitySevenFight)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }
}
