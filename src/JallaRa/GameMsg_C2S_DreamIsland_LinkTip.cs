using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Client request that carries no fields; doEncode adds nothing and always returns true,
    /// relying on the message type alone.
    /// </summary>
    public class GameMsg_C2S_DreamIsland_LinkTip: GameMsgBase
    {       
        public GameMsg_C2S_DreamIsland_LinkTip(): base(GameMsgType.MSG_C2S_DreamIsland_LinkTip)
        {}

        public override bool doEncode(NetWriteBuffer DataOut)
        {   
            return true;
        }                
    }
}
