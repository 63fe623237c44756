/*
 * Reply to a handbook additional-reward request; doDecode reads one unsigned result code into
 * m_nMsgCode.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_S2C_Item_GetHandBookAdditionalRes : GameMsgBase
    {
        public uint m_nMsgCode; // 消息编号


        #region  定义

        #region  工厂方法
        public static GameMsg_S2C_Item_GetHandBookAdditionalRes CreateMsg()
        {
            return new GameMsg_S2C_Item_GetHandBookAdditionalRes();
        }
        #endregion  工厂方法
        #region 构造函数

        public GameMsg_S2C_Item_GetHandBookAdditionalRes() : base(GameMsgType.MSG_S2C_Item_GetHandBookAdditionalRes)
        {
        }

        #endregion 构造函数

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The body is exactly one uint, so nothing else is read.
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        #endregion 定义
    }
}
