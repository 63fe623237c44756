using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Decodes the server reply to a matching request. It reads an unsigned 32-bit result code and
    /// then a bool m_bCancel, which mirrors the flag of that name in the client request.
    /// </summary>
    public class GameMsg_S2C_DreamIsland_FireWork_MatchRes: GameMsgBase
    {       
        public uint m_nMsgCode;       
        public bool m_bCancel;        

        public GameMsg_S2C_DreamIsland_FireWork_MatchRes(): base(GameMsgType.MSG_S2C_DreamIsland_FireWork_MatchRes)
        {}

        /// <summary>
        /// There is no null check here, so callers must pass a non-null buffer.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {   
            m_nMsgCode = DataIn.GetUInt();           
            m_bCancel = DataIn.GetBool();            
            return true;
        }
        
        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_FireWork_MatchRes(); }
    }
}
