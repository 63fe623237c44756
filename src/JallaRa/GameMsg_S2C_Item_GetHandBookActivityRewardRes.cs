/*
 * Reply to a handbook activity reward claim, whose only content is the server's unsigned result
 * code, read by doDecode.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_S2C_Item_GetHandBookActivityRewardRes : GameMsgBase
    {
        public uint m_nMsgCode; // 消息编号


        #region  定义

        #region  工厂方法
        public static GameMsg_S2C_Item_GetHandBookActivityRewardRes CreateMsg()
        {
            return new GameMsg_S2C_Item_GetHandBookActivityRewardRes();
        }
        #endregion  工厂方法
        #region 构造函数

        public GameMsg_S2C_Item_GetHandBookActivityRewardRes() : base(GameMsgType.MSG_S2C_Item_GetHandBookActivityRewardRes)
        {
        }

        #endregion 构造函数

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A single uint read; the buffer is used without a null check.
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        #endregion 定义
    }
}
