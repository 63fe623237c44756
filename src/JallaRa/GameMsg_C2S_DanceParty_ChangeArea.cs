/*
 * Client request whose whole body is the m_bEnterDance flag, which doEncode writes as one bool
 * under the ChangeArea message type.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对:进入舞动区域
    /// </summary>
    public class GameMsg_C2S_DanceParty_ChangeArea : GameMsgBase
    {
        public bool m_bEnterDance;

        public GameMsg_C2S_DanceParty_ChangeArea() : base(GameMsgType.MSG_C2S_DanceParty_ChangeArea)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bEnterDance);
            return true;
        }
    }
}
