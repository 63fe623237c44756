/*
 * Carries one private byte id fixed at construction and writes it as the whole payload of
 * MSG_C2S_ActivityMysticBuy.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_ActivityMysticBuy : GameMsgBase
    {
        byte m_id = 0;
        public GameMsg_C2S_ActivityMysticBuy(byte id)
            : base(GameMsgType.MSG_C2S_ActivityMysticBuy)
        {
            m_id = id;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_id);
            return true;
        }
    }
}
