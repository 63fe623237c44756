/*
 * Request carrying one role ID as a uint; the constructor tags it with MSG_C2S_DanceGroup_Voting
 * rather than a name matching the class, so that is its message type.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_Vote : GameMsgBase
    {
        public uint m_nRoleId;
        public GameMsg_C2S_DanceGroup_Vote() : base(GameMsgType.MSG_C2S_DanceGroup_Voting)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleId);
            return true;
        }
    }
}
