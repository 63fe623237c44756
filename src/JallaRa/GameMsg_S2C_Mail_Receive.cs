/*
 * Decodes a single pushed mail by creating a new CMailInfo and letting its DoDecode read all the
 * mail fields from the buffer, the same record layout used by mail sync.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
    public class GameMsg_S2C_Mail_Receive : GameMsgBase
    {
        public CMailInfo m_mail;

        public GameMsg_S2C_Mail_Receive()
            :base((int)GameMsgType.MSG_S2C_Mail_Receive)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_mail = new CMailInfo();
            m_mail.DoDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Mail_Receive();
        }

    }
}
