/*
 * Notification holding one role ID read as a uint; like NotifyApply, its type constant is spelled
 * with the Msg_ prefix rather than MSG_, which matters when searching for it.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_NotifyCancelApply : GameMsgBase
    {
        public uint m_nRoleID;
        public GameMsg_S2C_DanceGroup_NotifyCancelApply() : base(GameMsgType.Msg_S2C_DanceGroup_NotifyCancelApply)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_NotifyCancelApply();
        }
    }
}
