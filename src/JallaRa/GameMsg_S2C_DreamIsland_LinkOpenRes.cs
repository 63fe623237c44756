using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Decodes the server reply to LinkOpen. It reads the one-byte m_nIndex first and then an
    /// unsigned 32-bit role ID, with no result code.
    /// </summary>
    public class GameMsg_S2C_DreamIsland_LinkOpenRes: GameMsgBase
    {
        public byte m_nIndex;
        public uint m_nRoleID;

        public GameMsg_S2C_DreamIsland_LinkOpenRes(): base(GameMsgType.MSG_S2C_DreamIsland_LinkOpenRes)
        {}

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A null buffer returns false before reading either field.
            if (DataIn == null)
                return false;
            m_nIndex = DataIn.GetByte();
            m_nRoleID = DataIn.GetUInt();
            return true;
        }
        
        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_LinkOpenRes(); }
    }
}
