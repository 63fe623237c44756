/*
 * Client matching request: doEncode writes the m_bCancel flag as a bool and then m_nType as one
 * byte, and the receiver must read them in that order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    public class GameMsg_C2S_DreamIsland_FireWork_Match: GameMsgBase
    {
        public bool m_bCancel;
        public byte m_nType;

        public GameMsg_C2S_DreamIsland_FireWork_Match(): base(GameMsgType.MSG_C2S_DreamIsland_FireWork_Match)
        {}

        public override bool doEncode(NetWriteBuffer DataOut)
        {   
            DataOut.PutBool(m_bCancel);
            DataOut.PutByte(m_nType);
            return true;
        }                
    }
}
