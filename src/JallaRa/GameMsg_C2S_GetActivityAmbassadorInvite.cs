/*
 * Stores the uint passed to the constructor in m_strInviterKey and writes it with PutUInt as the
 * request's only field.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_GetActivityAmbassadorInvite : GameMsgBase
    {

        public uint m_strInviterKey;

        public GameMsg_C2S_GetActivityAmbassadorInvite(uint inviterKey)
            : base(GameMsgType.MSG_C2S_GetActivityAmbassadorInvite)
        {
            m_strInviterKey = inviterKey;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_strInviterKey);
            return true;
        }
    }
}
