using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Client request carrying one byte, m_nIndex, so only values 0 to 255 fit. LinkOpenRes returns
    /// that byte along with a role ID.
    /// </summary>
    public class GameMsg_C2S_DreamIsland_LinkOpen: GameMsgBase
    {
        public byte m_nIndex;  

        public GameMsg_C2S_DreamIsland_LinkOpen(): base(GameMsgType.MSG_C2S_DreamIsland_LinkOpen)
        {}

        public override bool doEncode(NetWriteBuffer DataOut)
        {   
            DataOut.PutByte(m_nIndex);
            return true;
        }                
    }
}
