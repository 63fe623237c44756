/*
 * Client request with an empty body: doEncode adds no bytes and reports success, so only the
 * message type given to the base constructor sets it apart.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    public class GameMsg_C2S_DreamIsland_FireWorkExit: GameMsgBase
    {       
        public GameMsg_C2S_DreamIsland_FireWorkExit(): base(GameMsgType.MSG_C2S_DreamIsland_FireWorkExit)
        {}

        public override bool doEncode(NetWriteBuffer DataOut)
        {   
            return true;
        }                
    }
}
