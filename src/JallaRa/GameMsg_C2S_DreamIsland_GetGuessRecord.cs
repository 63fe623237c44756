using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Client request carrying no fields: doEncode adds nothing to the buffer and succeeds, leaving
    /// the message type as its sole content.
    /// </summary>
    public class GameMsg_C2S_DreamIsland_GetGuessRecord: GameMsgBase
    {       
        public GameMsg_C2S_DreamIsland_GetGuessRecord(): base(GameMsgType.MSG_C2S_DreamIsland_GetGuessRecord)
        {}

        public override bool doEncode(NetWriteBuffer DataOut)
        {   
            return true;
        }                
    }
}
