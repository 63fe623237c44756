/*
 * Requests a switch to another line, sent as one int, and decodes the reply into a raw byte
 * result, the target line as an int, and the same result cast to SwitchLineResult.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 客户端请求线路切换
    /// </summary>
    public class GameMsg_C2S_SwitchLine : GameMsgBase
    {
        private int m_line;

        public GameMsg_C2S_SwitchLine(int line)
            : base(GameMsgType.MSG_C2S_SwitchLine)
        {
            m_line = line;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The line is written as a full int, the same width as m_dstLine in the reply.
            DataOut.PutInt(m_line);
            return true;
        }
    }

    /// <summary>
    /// 客户端切换分区请求返回
    /// </summary>
    public class GameMsg_S2C_SwitchLineRes : GameMsgBase
    {
        public byte m_result;

        public SwitchLineResult m_enumResult;

        public int m_dstLine;

        public static GameMsg_S2C_SwitchLineRes CreateMsg()
        {
            return new GameMsg_S2C_SwitchLineRes();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public GameMsg_S2C_SwitchLineRes()
            : base(GameMsgType.MSG_S2C_SwitchLineRes)
        {
        }

        /// <summary>
        /// 解析信息
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_result = DataIn.GetByte();
            m_dstLine = DataIn.GetInt();
            // The enum is derived from the byte read first, not from the buffer. A byte with no
            // matching member still casts without error and keeps its numeric value.
            m_enumResult = (SwitchLineResult)m_result;
            return true;
        }
    }
}
