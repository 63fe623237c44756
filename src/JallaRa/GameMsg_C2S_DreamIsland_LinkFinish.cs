using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Client message with two fields: doEncode writes m_bSuccess as a bool and then m_nCostTime as
    /// an unsigned 32-bit value. LinkFinishRes reads both back after its result code.
    /// </summary>
    public class GameMsg_C2S_DreamIsland_LinkFinish: GameMsgBase
    {
        public bool m_bSuccess;
        public uint m_nCostTime;

        public GameMsg_C2S_DreamIsland_LinkFinish(): base(GameMsgType.MSG_C2S_DreamIsland_LinkFinish)
        {}

        public override bool doEncode(NetWriteBuffer DataOut)
        {   
            DataOut.PutBool(m_bSuccess);
            DataOut.PutUInt(m_nCostTime);
            return true;
        }                
    }
}
