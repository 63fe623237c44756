/*
 * Reply decoded as a uint result code followed by a uint role ID; it is built with
 * MSG_S2C_DanceGroup_VotingRes, matching the Voting type the vote request uses.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_VoteRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nRoleId;
        public GameMsg_S2C_DanceGroup_VoteRes() : base(GameMsgType.MSG_S2C_DanceGroup_VotingRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nRoleId = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_VoteRes();
        }
    }
}
