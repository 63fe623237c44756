using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Client request with an empty body: doEncode writes no bytes and succeeds, so only the base
    /// message type is sent with it.
    /// </summary>
    public class GameMsg_C2S_DreamIsland_LinkStart: GameMsgBase
    {
        public GameMsg_C2S_DreamIsland_LinkStart(): base(GameMsgType.MSG_C2S_DreamIsland_LinkStart)
        {}

        public override bool doEncode(NetWriteBuffer DataOut)
        {   
            return true;
        }                
    }
}
