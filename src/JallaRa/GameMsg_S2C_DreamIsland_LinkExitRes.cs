/*
 * Decodes one unsigned 32-bit role ID from the server, with no m_nMsgCode field ahead of it.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    public class GameMsg_S2C_DreamIsland_LinkExitRes: GameMsgBase
    {
        public uint m_nRoleID;

        public GameMsg_S2C_DreamIsland_LinkExitRes(): base(GameMsgType.MSG_S2C_DreamIsland_LinkExitRes)
        {}

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A null buffer returns false and m_nRoleID stays zero.
            if (DataIn == null)
                return false;
            m_nRoleID = DataIn.GetUInt();
            return true;
        }
        
        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_LinkExitRes(); }
    }
}
