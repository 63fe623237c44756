/*
 * Encodes a betting request whose whole payload is one byte, m_nBettingTimes, which limits its
 * value to 0 through 255.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //运动会
    public class GameMsg_C2S_Sprite_SportsBetting : GameMsgBase
    {
        public byte m_nBettingTimes;
        public GameMsg_C2S_Sprite_SportsBetting() : base(GameMsgType.MSG_C2S_Sprite_SportsBetting)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nBettingTimes);
            return true;
        }
    }
}
