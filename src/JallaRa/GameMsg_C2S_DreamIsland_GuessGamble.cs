/*
 * Client bet request: doEncode writes m_nResult as one byte, m_nBetJetton as an unsigned 16-bit
 * value and m_nCount as an unsigned 32-bit value, in that order. GuessGambleRes reads the same
 * three fields right after its result code.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    public class GameMsg_C2S_DreamIsland_GuessGamble: GameMsgBase
    {
        public byte m_nResult;
        public ushort m_nBetJetton;
        public uint m_nCount;

        public GameMsg_C2S_DreamIsland_GuessGamble(): base(GameMsgType.MSG_C2S_DreamIsland_GuessGamble)
        {}

        public override bool doEncode(NetWriteBuffer DataOut)
        {   
            DataOut.PutByte(m_nResult);
            DataOut.PutUShort(m_nBetJetton);
            DataOut.PutUInt(m_nCount);
            return true;
        }                
    }
}
