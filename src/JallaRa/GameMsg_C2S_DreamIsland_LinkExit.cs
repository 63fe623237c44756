using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Client request with no payload; doEncode writes nothing and returns true, so the base
    /// message type is its only content.
    /// </summary>
    public class GameMsg_C2S_DreamIsland_LinkExit: GameMsgBase
    {       
        public GameMsg_C2S_DreamIsland_LinkExit(): base(GameMsgType.MSG_C2S_DreamIsland_LinkExit)
        {}

        public override bool doEncode(NetWriteBuffer DataOut)
        {   
            return true;
        }                
    }
}
