/*
 * Builds a request carrying one count, set in the constructor and written by doEncode as a
 * four-byte unsigned int that forms the whole payload.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_GetActivityWishCall : GameMsgBase
    {
        public uint m_count;
        public GameMsg_C2S_GetActivityWishCall(uint count) : base(GameMsgType.MSG_C2S_GetActivityWishCall) 
        {
            m_count = count;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_count);
            return true;
        }
    }
}
