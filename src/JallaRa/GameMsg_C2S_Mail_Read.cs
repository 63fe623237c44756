/*
 * Marks one mail as read by sending its Int64 ID; the reply holds only a uint result code, which
 * doDecode stores in m_nMsgCode.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
    public class GameMsg_C2S_Mail_Read : GameMsgBase
    {
        public long m_nID;

        public GameMsg_C2S_Mail_Read()
            :base((int)GameMsgType.MSG_C2S_Mail_Read)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The ID alone forms the request body, so m_nID must be set before encoding.
            DataOut.PutInt64( m_nID );
            return true;
        }
    }

    public class GameMsg_S2C_Mail_ReadRes : GameMsgBase
    {
        public uint m_nMsgCode;

        public GameMsg_S2C_Mail_ReadRes()
            : base((int)GameMsgType.MSG_S2C_Mail_ReadRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Mail_ReadRes();
        }

    }
}
