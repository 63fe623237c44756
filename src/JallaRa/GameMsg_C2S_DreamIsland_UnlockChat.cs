using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Client request whose only payload is m_nUnlockDays, written as one unsigned 32-bit value.
    /// UnlockChatRes answers with a result code and an unsigned 32-bit time value.
    /// </summary>
    public class GameMsg_C2S_DreamIsland_UnlockChat: GameMsgBase
    {
        public uint m_nUnlockDays;                     //解锁天数

        public GameMsg_C2S_DreamIsland_UnlockChat(): base(GameMsgType.MSG_C2S_DreamIsland_UnlockChat)
        {}

        public override bool doEncode(NetWriteBuffer DataOut)
        {   
            DataOut.PutUInt(m_nUnlockDays);
            return true;
        }                
    }
}
