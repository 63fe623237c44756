/*
 * Notification decoded as a role ID, a title ID and then a byte title level; the first two match
 * the uint pair that the AssignTitle request sends, with the level added at the end.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_NotifyAssignTitle : GameMsgBase
    {
        public uint m_nRoleID;
        public uint m_nTitleID;
        public byte m_nTitleLevel;
        public GameMsg_S2C_DanceGroup_NotifyAssignTitle() : base(GameMsgType.MSG_S2C_DanceGroup_NotifyAssignTitle)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nRoleID = DataIn.GetUInt();
			m_nTitleID = DataIn.GetUInt();
			m_nTitleLevel = DataIn.GetByte();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_NotifyAssignTitle();
        }
    }
}
