/*
 * The constructor takes no arguments, so the public level byte must be assigned before encoding.
 * Otherwise the default 0 is written as the single payload byte.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_ActivityStarAvenueBuyLevel : GameMsgBase
    {
        public byte m_nBuyLevel;

        public GameMsg_C2S_ActivityStarAvenueBuyLevel()
            : base(GameMsgType.MSG_C2S_Activity_StarAvenueBuyLevel)
        {

        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nBuyLevel);
            return true;
        }
    }
}
