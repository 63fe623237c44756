/*
 * Server reply to a typed player invite. It decodes a uint result code, the type byte and the
 * invitee's role ID. This matches the client request's type and role fields, but has a result code
 * where the request has its action byte. A null buffer returns false.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 特殊类型工作室邀请返回
    /// </summary>
    public class GameMsg_S2C_DreamIsland_InvitePlayerRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nType;
        public uint m_nRoleID;   //被邀请的人
        public GameMsg_S2C_DreamIsland_InvitePlayerRes() : base(GameMsgType.MSG_S2C_DreamIsland_InvitePlayerRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_nType = DataIn.GetByte();
                m_nRoleID = DataIn.GetUInt();
                return true;
            }

            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_InvitePlayerRes();
        }
    }
}
