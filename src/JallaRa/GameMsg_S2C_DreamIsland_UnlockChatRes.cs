using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Decodes the server reply to UnlockChat. It reads an unsigned 32-bit result code and then an
    /// unsigned 32-bit time value into m_nUnlockMikeTime.
    /// </summary>
    public class GameMsg_S2C_DreamIsland_UnlockChatRes: GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nUnlockMikeTime;                     //解锁时间戳

        public GameMsg_S2C_DreamIsland_UnlockChatRes(): base(GameMsgType.MSG_S2C_DreamIsland_UnlockChatRes)
        {}

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A null buffer returns false and both fields stay zero.
            if (DataIn == null)
                return false;
            m_nMsgCode = DataIn.GetUInt();
            m_nUnlockMikeTime = DataIn.GetUInt();
            return true;
        }
        
        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_UnlockChatRes(); }
    }
}
