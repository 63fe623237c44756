/*
 * Decodes the server's reply listing game server lines. It reads an int for the current line, then
 * a ushort count, then that many records. Each record is read by a CGameServerInfo constructor
 * straight from the same buffer, so the reads must stay in this order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class CGameServerInfo
    {
        public int m_nLine;
        public int m_nOnlinePlayersNum;
        public int m_nLimitNum;
        /// <summary>
        /// Consumes three ints from dataIn in line, online count, limit order, so the caller's next
        /// read starts at the following record.
        /// </summary>
        public CGameServerInfo(NetReadBuffer dataIn)
        {
            m_nLine = dataIn.GetInt();
            m_nOnlinePlayersNum = dataIn.GetInt();
            m_nLimitNum = dataIn.GetInt();
        }
    }
    
    public class GameMsg_Account_S2C_GetGameServersInfoRes : GameMsgBase
    {
        public int m_currentLine;
        public CGameServerInfo[] m_listGameServersInfo;
        
        public static GameMsg_Account_S2C_GetGameServersInfoRes CreateMsg()
        {
            return new GameMsg_Account_S2C_GetGameServersInfoRes();
        }
        
        public GameMsg_Account_S2C_GetGameServersInfoRes()
            : base((int)GameMsgType.MSG_Account_S2C_GetGameServersInfoRes)
        {
        }
        
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.m_currentLine = DataIn.GetInt();
            // The ushort count sizes the array, so a count of 0 gives an empty array and at most
            // 65535 records are read.
            m_listGameServersInfo = new CGameServerInfo[DataIn.GetUShort()];
            for (int i = 0; i < m_listGameServersInfo.Length; ++i)
            {
                m_listGameServersInfo[i] = new CGameServerInfo(DataIn);
            }
            return true;
        }
    }
}
