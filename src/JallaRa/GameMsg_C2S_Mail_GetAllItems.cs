/*
 * Defines the collect-all-attachments request and its reply. The request body is empty because
 * doEncode writes nothing and returns true. The reply decodes a ushort count followed by that many
 * Int64 IDs.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
    /// <summary>
    /// 一键收取附件，直接请求收取，不管哪些邮件哪些物品
    /// </summary>
    public class GameMsg_C2S_Mail_GetAllItems : GameMsgBase
    {
        public GameMsg_C2S_Mail_GetAllItems()
            :base((int)GameMsgType.MSG_C2S_Mail_GetAllItems)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Nothing is written; the message type set by the base constructor is the whole
            // request.
            return true;
        }

    }

    public class GameMsg_S2C_Mail_GetAllItemsRes : GameMsgBase
    {
        public List<long> m_listIDs = new List<long>();

        public GameMsg_S2C_Mail_GetAllItemsRes()
            :base((int)GameMsgType.MSG_S2C_Mail_GetAllItemsRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // IDs are appended to the list created with the instance, so a count of 0 leaves it
            // empty.
            ushort idNum = DataIn.GetUShort();
            for(int i=0; i<idNum; ++i)
            {
                m_listIDs.Add(DataIn.GetInt64());
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Mail_GetAllItemsRes();
        }

    }
}
