/*
 * Builds a request carrying a seal count, set in the constructor and written by doEncode as a
 * single four-byte unsigned int with nothing after it.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_GetActivitySealReward : GameMsgBase
    {
        public uint m_nSealCount;
        public GameMsg_C2S_GetActivitySealReward(uint sealCount) : base(GameMsgType.MSG_C2S_GetActivitySealReward)
        {
            m_nSealCount = sealCount;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nSealCount);
            return true;
        }
    }
}
