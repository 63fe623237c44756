/*
 * Request carrying one byte count, written by doEncode; as a byte the count can only range from 0
 * to 255, and its value is not checked before writing.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_DrawLots : GameMsgBase
    {
        public byte m_nCount;
        public GameMsg_C2S_DanceGroup_DrawLots() : base(GameMsgType.MSG_C2S_DanceGroup_DrawLots)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nCount);
            return true;
        }
    }
}
