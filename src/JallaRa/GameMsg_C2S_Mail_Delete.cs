/*
 * Pairs a client request that deletes mails by their 64-bit IDs with the server reply, which
 * carries only a uint result code. The request body is a ushort count followed by that many Int64
 * IDs.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
    public class GameMsg_C2S_Mail_Delete : GameMsgBase
    {
        public List<long> m_listIDs = new List<long>();

        public GameMsg_C2S_Mail_Delete()
            :base((int)GameMsgType.MSG_C2S_Mail_Delete)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The loop runs to idNum rather than m_listIDs.Count, so the number of IDs written
            // always matches the count just written.
            ushort idNum = (ushort)m_listIDs.Count;
            DataOut.PutUShort( idNum );
            for(int i=0; i<idNum; ++i)
            {
                DataOut.PutInt64( m_listIDs[i] );
            }
            return true;
        }
    }

    public class GameMsg_S2C_Mail_DeleteRes : GameMsgBase
    {
        public uint m_nMsgCode;

        public GameMsg_S2C_Mail_DeleteRes()
            :base((int)GameMsgType.MSG_S2C_Mail_DeleteRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Mail_DeleteRes();
        }

    }
}
