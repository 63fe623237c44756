/*
 * Encodes the byte id given to the constructor as the sole payload of
 * MSG_C2S_GetActivityAmbassadorReward. The field is public, so it can change before sending.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_GetActivityAmbassadorReward : GameMsgBase
    {
        public byte m_nID;

        public GameMsg_C2S_GetActivityAmbassadorReward(byte id)
            : base(GameMsgType.MSG_C2S_GetActivityAmbassadorReward)
        {
            m_nID = id;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nID);
            return true;
        }
    }
}
