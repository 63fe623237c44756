/*
 * Request pairing a bool with a role ID; doEncode writes the bool first and then the uint, and
 * whatever reads it must take them in that order.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_ReplyApply : GameMsgBase
    {
        public bool m_bAllow;
        public uint m_nRoleID;
        public GameMsg_C2S_DanceGroup_ReplyApply() : base(GameMsgType.MSG_C2S_DanceGroup_ReplyApply)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bAllow);
            DataOut.PutUInt(m_nRoleID);
            return true;
        }
    }
}
