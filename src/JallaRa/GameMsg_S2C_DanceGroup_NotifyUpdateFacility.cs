/*
 * Notification decoded as a byte facility type, a ushort level and five uints, namely exp, role
 * ID, build, build time and total build, in that fixed order.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_NotifyUpdateFacility : GameMsgBase
    {
        public byte m_nFacilityType;
        public ushort m_nLevel;
        public uint m_nExp;
        public uint m_nRoleID;
        public uint m_nBuild;
        public uint m_nBuildTime;
        public uint m_nTotalBuild;

        public GameMsg_S2C_DanceGroup_NotifyUpdateFacility() : base(GameMsgType.MSG_S2C_DanceGroup_NotifyUpdateFacility)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Widths matter here: the level is read as a ushort although the UpdateFacility
            // request sends its level as a byte, and reading it with GetByte would shift every
            // later field.
            m_nFacilityType = DataIn.GetByte();
            m_nLevel = DataIn.GetUShort();
            m_nExp = DataIn.GetUInt();
            m_nRoleID = DataIn.GetUInt();
            m_nBuild = DataIn.GetUInt();
            m_nBuildTime = DataIn.GetUInt();
            m_nTotalBuild = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_NotifyUpdateFacility();
        }
    }
}
