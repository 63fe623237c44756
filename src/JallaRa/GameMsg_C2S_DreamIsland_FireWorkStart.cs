/*
 * Client request with no payload: doEncode writes nothing and always returns true, so the message
 * type passed to the base is all it carries.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    public class GameMsg_C2S_DreamIsland_FireWorkStart: GameMsgBase
    {       
        public GameMsg_C2S_DreamIsland_FireWorkStart(): base(GameMsgType.MSG_C2S_DreamIsland_FireWorkStart)
        {}

        public override bool doEncode(NetWriteBuffer DataOut)
        {   
            return true;
        }                
    }
}
