/*
 * Builds a request with a single day value, held as a byte so it runs 0 through 255, and written
 * by doEncode as the only payload byte.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_GetActivityOldPlayerReward : GameMsgBase
    {
        public byte m_nDay;

        public GameMsg_C2S_GetActivityOldPlayerReward(byte days) : base(GameMsgType.MSG_C2S_GetActivityOldPlayerReward) 
        {
            m_nDay = days;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nDay);
            return true;
        }
    }
}
