using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Decodes a server notice carrying only m_nIndex as one unsigned 32-bit value, the same field
    /// the drink request and its reply use.
    /// </summary>
    public class GameMsg_S2C_DreamIsland_NotifyDrink: GameMsgBase
    {
        public uint m_nIndex;                     //干杯单位

        public GameMsg_S2C_DreamIsland_NotifyDrink(): base(GameMsgType.MSG_S2C_DreamIsland_NotifyDrink)
        {}

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Returns false on a null buffer and leaves m_nIndex at zero.
            if (DataIn == null)
                return false;
            m_nIndex = DataIn.GetUInt();
            return true;
        }
        
        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_NotifyDrink(); }
    }
}
