/*
 * Client request whose whole payload is m_nIndex, which doEncode writes as one unsigned 32-bit
 * value and which DrinkRes reads back.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    public class GameMsg_C2S_DreamIsland_Drink: GameMsgBase
    {
        public uint m_nIndex;                     //干杯单位

        public GameMsg_C2S_DreamIsland_Drink(): base(GameMsgType.MSG_C2S_DreamIsland_Drink)
        {}

        public override bool doEncode(NetWriteBuffer DataOut)
        {   
            DataOut.PutUInt(m_nIndex);
            return true;
        }                
    }
}
