/*
 * Decomposition reply holding only the server's unsigned result code; CreateMsg returns a new
 * instance for doDecode to fill.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_S2C_Item_DecomposeRes : GameMsgBase
    {
        public uint m_nMsgCode; // 消息编号


        #region  定义

        #region  工厂方法
        public static GameMsg_S2C_Item_DecomposeRes CreateMsg()
        {
            return new GameMsg_S2C_Item_DecomposeRes();
        }
        #endregion  工厂方法
        #region 构造函数

        public GameMsg_S2C_Item_DecomposeRes() : base(GameMsgType.MSG_S2C_Item_DecomposeRes)
        {
        }

        #endregion 构造函数

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // There is no null check here, and exactly one uint is consumed.
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        #endregion 定义
    }
}
