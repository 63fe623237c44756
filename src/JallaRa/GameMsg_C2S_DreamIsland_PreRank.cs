using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Client request with no payload: doEncode writes nothing and reports success, so the base
    /// message type is all that identifies it.
    /// </summary>
    public class GameMsg_C2S_DreamIsland_PreRank: GameMsgBase
    {       
        public  GameMsg_C2S_DreamIsland_PreRank(): base(GameMsgType.MSG_C2S_DreamIsland_PreRank)
        {}

        public override bool doEncode(NetWriteBuffer DataOut)
        {   
            return true;
        }                
    }
}
