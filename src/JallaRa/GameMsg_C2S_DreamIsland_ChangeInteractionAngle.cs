/*
 * Client request with two fields: doEncode writes m_nIndex as an unsigned 32-bit value and then
 * m_dAngle as a float. ChangeInteractionAngleRes reads them back in that order after its result
 * code.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    public class GameMsg_C2S_DreamIsland_ChangeInteractionAngle: GameMsgBase
    {
        public uint m_nIndex;                     
        public float m_dAngle;                  

        public GameMsg_C2S_DreamIsland_ChangeInteractionAngle(): base(GameMsgType.MSG_C2S_DreamIsland_ChangeInteractionAngle)
        {}

        public override bool doEncode(NetWriteBuffer DataOut)
        {   
            DataOut.PutUInt(m_nIndex);
            DataOut.PutFloat(m_dAngle);
            return true;
        }                
    }
}
