/*
 * Builds a request carrying one byte ID, set in the constructor and written by doEncode as the
 * only payload byte, so IDs run 0 through 255.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_GetActivityWishPoolReward : GameMsgBase
    {
        public byte m_nID;
        public GameMsg_C2S_GetActivityWishPoolReward(byte id) : base(GameMsgType.MSG_C2S_GetActivityWishPoolReward) 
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
