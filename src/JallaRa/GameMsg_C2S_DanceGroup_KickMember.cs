/*
 * Request naming one role, whose ID doEncode writes as a single uint; the field stays at its
 * default of zero if the caller never sets it.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_KickMember : GameMsgBase
    {
        public uint m_nKickedRoleID;
        public GameMsg_C2S_DanceGroup_KickMember() : base(GameMsgType.MSG_C2S_DanceGroup_KickMember)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nKickedRoleID);
            return true;
        }
    }
}
