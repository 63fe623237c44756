/*
 * Keeps a private uint id from the constructor and writes it with PutUInt as the request's only
 * four bytes.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_GetItemWelfareReward : GameMsgBase
    {
        uint m_nID;

        public GameMsg_C2S_GetItemWelfareReward(uint nID)
        : base(GameMsgType.MSG_C2S_GetItemWelfareReward)
        {
            m_nID = nID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nID);
            return true;
        }
    }
}
