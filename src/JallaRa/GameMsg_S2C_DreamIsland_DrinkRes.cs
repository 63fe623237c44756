using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Decodes the server reply to the drink request. It reads an unsigned 32-bit result code and
    /// then the m_nIndex value, also unsigned 32-bit, matching the field the request sent.
    /// </summary>
    public class GameMsg_S2C_DreamIsland_DrinkRes: GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nIndex;                     //干杯单位

        public GameMsg_S2C_DreamIsland_DrinkRes(): base(GameMsgType.MSG_S2C_DreamIsland_DrinkRes)
        {}

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Returns false on a null buffer and leaves both fields at zero.
            if (DataIn == null)
                return false;
            m_nMsgCode = DataIn.GetUInt();
            m_nIndex = DataIn.GetUInt();
            return true;
        }
        
        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_DrinkRes(); }
    }
}
