/*
 * Requests the attachments of one mail, identified by the Int64 in m_nID, and decodes the reply's
 * single uint result code into m_nMsgCode.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
    public class GameMsg_C2S_Mail_GetItem : GameMsgBase
    {
        public long	m_nID;

        public GameMsg_C2S_Mail_GetItem()
            :base((int)GameMsgType.MSG_C2S_Mail_GetItem)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The ID is the whole request body; it stays 0 unless the caller sets m_nID before
            // encoding.
            DataOut.PutInt64( m_nID );
            return true;
        }

    }

    public class GameMsg_S2C_Mail_GetItemRes : GameMsgBase
    {
        public uint m_nMsgCode;

        public GameMsg_S2C_Mail_GetItemRes()
            :base((int)GameMsgType.MSG_S2C_Mail_GetItemRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Mail_GetItemRes();
        }

    }
}
