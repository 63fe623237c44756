/*
 * Encodes one public id byte. The constructor takes no arguments, so the id must be assigned
 * before encoding or 0 is sent.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_GetActivitySpriteHatchPoolReward : GameMsgBase
    {
        public byte m_nID;

        public GameMsg_C2S_GetActivitySpriteHatchPoolReward()
            : base(GameMsgType.MSG_C2S_GetActivitySpriteHatchPoolReward)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nID);
            return true;
        }
    }
}
