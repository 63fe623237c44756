using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Client request with an empty body; doEncode writes no bytes and returns true, so the base
    /// message type alone identifies it.
    /// </summary>
    public class GameMsg_C2S_DreamIsland_GetGuessBetInfo: GameMsgBase
    {       
        public GameMsg_C2S_DreamIsland_GetGuessBetInfo(): base(GameMsgType.MSG_C2S_DreamIsland_GetGuessBetInfo)
        {}

        public override bool doEncode(NetWriteBuffer DataOut)
        {   
            return true;
        }                
    }
}
