/*
 * Notification carrying one DanceGroupMember, which decodes its own fields into the instance
 * allocated at declaration; doDecode returns true whatever the member read.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_NotifyMemberIn : GameMsgBase
    {
        public DanceGroupMember m_member = new DanceGroupMember();
        public GameMsg_S2C_DanceGroup_NotifyMemberIn() : base(GameMsgType.MSG_S2C_DanceGroup_NotifyMemberIn)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_member.doDecode(DataIn);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_NotifyMemberIn();
        }
    }
}
