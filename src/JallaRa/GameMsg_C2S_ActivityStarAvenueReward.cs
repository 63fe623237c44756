/*
 * Encodes a level byte followed by a bool. Both fields are public and begin at their defaults, so
 * non-default values must be set after construction.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_ActivityStarAvenueReward : GameMsgBase
    {
        public byte m_nLevel;

        public bool m_bLight;
        public GameMsg_C2S_ActivityStarAvenueReward()
            : base(GameMsgType.MSG_C2S_Activity_StarAvenueReward)
        {

        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nLevel);
            DataOut.PutBool(m_bLight);
            return true;
        }
    }
}
