/*
 * Decodes the list of single players that the server returns after the empty list request is sent.
 * Each entry is a CSinglesInfo, which reads the BasePlayerInfo block first and then a model byte
 * and an int line. Entries therefore sit back to back on the wire as base block, byte, int.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;

namespace JallaRa
{
    public class CSinglesInfo : BasePlayerInfo
    {
        public byte m_nModelID;
        public int m_nCurLine;

        /// <summary>
        /// Decodes at once, so the buffer must already be positioned at the start of an entry.
        /// </summary>
        public CSinglesInfo(NetReadBuffer buffer)
        {
            Decode(buffer);
        }

        public void Decode(NetReadBuffer buffer)
        {
            // The base-class fields must be read first, because the model byte and line int sit
            // directly after them.
            doDecode(buffer);
            m_nModelID = buffer.GetByte();
            m_nCurLine = buffer.GetInt();
        }
    }

    /// <summary>
    /// 请求单身女列表
    /// </summary>
    public class GameMSG_C2S_RequestSingleList : GameMsgBase
    {
        public GameMSG_C2S_RequestSingleList()
            : base(GameMsgType.MSG_C2S_RequestSingleList)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /// <summary>
    /// 单身女列表
    /// </summary>
    public class GameMSG_S2C_RequestSingleListResult : GameMsgBase
    {
        public string m_strError;
        public List<CSinglesInfo> m_listSingles = new List<CSinglesInfo>();

        public GameMSG_S2C_RequestSingleListResult()
            : base(GameMsgType.MSG_S2C_RequestSingleListResult)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The error string is read before the list. The count is read even when the string is
            // non-empty, so an error reply still carries a count.
            m_strError = DataIn.GetUTF8String();

            // Cleared first so that decoding this instance again replaces the list instead of
            // extending it.
            m_listSingles.Clear();
            ushort count = DataIn.GetUShort();
            for (int nIndex = 0; nIndex < count; ++nIndex)
            {
                m_listSingles.Add(new CSinglesInfo(DataIn));
            }

            return true;
        }

        public static GameMSG_S2C_RequestSingleListResult CreateMsg()
        {
            return new GameMSG_S2C_RequestSingleListResult();
        }
    }
}
