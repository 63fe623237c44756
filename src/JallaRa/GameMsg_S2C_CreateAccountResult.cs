/*
 * Server result for account creation, decoding a single unsigned result code; CreateMsg returns a
 * new instance to decode into.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_S2C_CreateAccountResult : GameMsgBase
    {
        public uint m_nMsgCode; // 消息编号
        #region 构造函数
        public GameMsg_S2C_CreateAccountResult() : base(GameMsgType.MSG_ACCOUNT_CreateAccountResult)
        {

        }
        #endregion

        #region 方法
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Unlike the heartbeat decode, a null buffer still returns true here and leaves
            // m_nMsgCode as it was, which is zero for a fresh message.
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
            }
            return true;
        }
        #endregion
        #region 工厂方法
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CreateAccountResult();
        }
        #endregion 工厂方法
    }
}
