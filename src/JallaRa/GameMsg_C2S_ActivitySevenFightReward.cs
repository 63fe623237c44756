/*
 * Sends one day byte, set by the constructor and left public, as the only encoded field of
 * MSG_C2S_ActivitySevenFightReward.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_ActivitySevenFightReward : GameMsgBase
    {
        public byte m_nDay;
        public GameMsg_C2S_ActivitySevenFightReward( byte day)
        : base(GameMsgType.MSG_C2S_ActivitySevenFightReward)
        {
            m_nDay = day;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nDay);
            return true;
        }
    }
}
