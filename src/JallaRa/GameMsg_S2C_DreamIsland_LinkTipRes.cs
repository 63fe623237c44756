using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Decodes the server reply to LinkTip, which holds just one unsigned 32-bit result code.
    /// </summary>
    public class GameMsg_S2C_DreamIsland_LinkTipRes: GameMsgBase
    {
        public uint m_nMsgCode;

        public GameMsg_S2C_DreamIsland_LinkTipRes(): base(GameMsgType.MSG_S2C_DreamIsland_LinkTipRes)
        {}

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Returns false on a null buffer, leaving m_nMsgCode at zero.
            if (DataIn == null)
                return false;
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        
        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_LinkTipRes(); }
    }
}
