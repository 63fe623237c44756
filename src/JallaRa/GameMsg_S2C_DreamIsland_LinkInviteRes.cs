using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// Decodes an invitation notice from the server. It reads two unsigned 32-bit IDs, the inviting
    /// one first and the invited one second, with no result code before them.
    /// </summary>
    public class GameMsg_S2C_DreamIsland_LinkInviteRes: GameMsgBase
    {
        public uint m_nInviteID;                      //邀请者ID
        public uint m_nBeInvitedID;                     //被邀请者ID

        public GameMsg_S2C_DreamIsland_LinkInviteRes() : base(GameMsgType.MSG_S2C_DreamIsland_LinkInviteRes)
        { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Returns false on a null buffer, leaving both IDs at zero.
            if (DataIn == null)
                return false;
            m_nInviteID = DataIn.GetUInt();
            m_nBeInvitedID = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_LinkInviteRes(); }
    }
}
