/*
 * Decodes the notice that a firework was lit at a point; the point's 16-bit index is the whole
 * payload.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_NotifyLightFirework : GameMsgBase
    {
        public ushort m_nPoint;


        public GameMsg_S2C_NotifyLightFirework()
            : base(GameMsgType.MSG_S2C_NotifyLightFirework)
        {

        }

        /// <summary>
        /// There is no null guard, so a null buffer throws here instead of returning false.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nPoint = DataIn.GetUShort();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NotifyLightFirework();
        }
    }
}
