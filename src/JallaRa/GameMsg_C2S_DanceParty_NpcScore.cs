/*
 * Client NpcScore message whose entire body is the uint m_nScore, written by doEncode without any
 * check on its value.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对:请求NPC分数
    /// </summary>
    public class GameMsg_C2S_DanceParty_NpcScore : GameMsgBase
    {
        public uint m_nScore;

        public GameMsg_C2S_DanceParty_NpcScore() : base(GameMsgType.MSG_C2S_DanceParty_NpcScore)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nScore);
            return true;
        }
    }
}
