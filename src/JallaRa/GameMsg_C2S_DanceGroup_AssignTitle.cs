/*
 * Request message carrying a role ID and a title ID, which doEncode writes as two uints, role ID
 * first, and always reports success.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_AssignTitle : GameMsgBase
    {
        public uint m_nRoleId;
        public uint m_nTitleId;
        public GameMsg_C2S_DanceGroup_AssignTitle() : base(GameMsgType.MSG_C2S_DanceGroup_AssignTitle)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleId);
            DataOut.PutUInt(m_nTitleId);
            return true;
        }
    }
}
