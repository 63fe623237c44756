/*
 * Notification of two uint role IDs, read first into m_nRoleID and then into m_nKickerRoleID;
 * swapping the reads would put each ID in the wrong field, since fields are matched only by
 * position.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_NotifyMemberOut : GameMsgBase
    {
        public uint m_nRoleID;
        public uint m_nKickerRoleID;

        public GameMsg_S2C_DanceGroup_NotifyMemberOut() : base(GameMsgType.MSG_S2C_DanceGroup_NotifyMemberOut)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_nKickerRoleID = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_NotifyMemberOut();
        }
    }
}
