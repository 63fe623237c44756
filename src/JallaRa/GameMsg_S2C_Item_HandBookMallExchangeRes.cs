/*
 * Handbook mall exchange reply whose body is only the unsigned result code; CreateMsg creates the
 * instance to decode into.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_S2C_Item_HandBookMallExchangeRes : GameMsgBase
    {
        public uint m_nMsgCode; // 消息编号


        #region  定义

        #region  工厂方法
        public static GameMsg_S2C_Item_HandBookMallExchangeRes CreateMsg()
        {
            return new GameMsg_S2C_Item_HandBookMallExchangeRes();
        }
        #endregion  工厂方法
        #region 构造函数

        public GameMsg_S2C_Item_HandBookMallExchangeRes() : base(GameMsgType.MSG_S2C_Item_HandBookMallExchangeRes)
        {
        }

        #endregion 构造函数

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Reads one uint and returns true regardless of its value.
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        #endregion 定义
    }
}
