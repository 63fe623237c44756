/*
 * System connect message: the constructor records success, but doEncode writes only nConnCode as a
 * 32-bit int.
 */
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_Connect : GameMsgBase
    {
        public bool m_bSucceed;
        /// <summary>
        /// Encoded as zero unless set before sending.
        /// </summary>
        public int nConnCode;

        public GameMsg_Connect(bool success) : base(GameMsgType.MSG_SYSTEM_Connect)
        {
            m_bSucceed = success;
        }

        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutInt(nConnCode);
            return true;
        }
    }
}
