/*
 * Heartbeat message decoded from the server, holding one 32-bit server time; CreateMsg returns a
 * fresh instance to decode into.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_HeartBeatRequest : GameMsgBase
    {
        public int m_nServerTime;

        #region 构造函数
        public GameMsg_HeartBeatRequest() : base(GameMsgType.MSG_ACCOUNT_HeartBeatRequest)
        {
        }
        #endregion

        #region 方法
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_HeartBeatRequest();
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A null buffer makes the method return false and leaves m_nServerTime untouched.
            if (DataIn != null)
            {
                m_nServerTime = DataIn.GetInt();
                return true;
            }
            return false;
        }
        #endregion 方法
    }
}
