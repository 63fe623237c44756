/*
 * Decodes the server reply to a fire-work start request, which holds a single unsigned 32-bit
 * result code; CreateMsg supplies a blank instance for doDecode to fill.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    public class GameMSG_S2C_DreamIsland_FireWorkStartRes: GameMsgBase
    {
        public uint m_nMsgCode;

        public GameMSG_S2C_DreamIsland_FireWorkStartRes(): base(GameMsgType.MSG_S2C_DreamIsland_FireWorkStartRes)
        {}

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A null buffer makes doDecode return false before any read, so m_nMsgCode stays zero.
            if (DataIn == null)
                return false;
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        
        public static GameMsgBase CreateMsg() { return new GameMSG_S2C_DreamIsland_FireWorkStartRes(); }
    }
}
