/*
 * Client invite of one player under a typed scheme. doEncode writes the type byte, the invitee's
 * role ID and the m_nParam action byte in this fixed order, so reordering the writes changes the
 * wire layout.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 特定类型邀请
    /// </summary>
    public class GameMsg_C2S_DreamIsland_InvitePlayer : GameMsgBase
    {
        public byte m_nType;
        public uint m_nRoleID;   //被邀请的人
        public byte m_nParam;       //1邀请 2取消邀请

        public GameMsg_C2S_DreamIsland_InvitePlayer() : base(GameMsgType.MSG_C2S_DreamIsland_InvitePlayer)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nType);
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutByte(m_nParam);
            return true;
        }

    }
}
