/*
 * Builds a request carrying one byte ID, set once in the constructor and written by doEncode as
 * the only payload byte, so values run 0 through 255.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_GetActivityEggReward : GameMsgBase
    {
        public byte m_nID;
        public GameMsg_C2S_GetActivityEggReward(byte id) : base(GameMsgType.MSG_C2S_GetActivityEggReward)
        {
            m_nID = id;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nID);
            return true;
        }
    }
}
