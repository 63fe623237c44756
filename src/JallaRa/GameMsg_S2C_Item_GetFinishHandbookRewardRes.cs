/*
 * Reply to a finished-handbook reward claim; it decodes one unsigned result code, and CreateMsg
 * supplies a fresh instance.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_S2C_Item_GetFinishHandbookRewardRes : GameMsgBase
    {
        public uint m_nMsgCode; // 消息编号


        #region  定义

        #region  工厂方法
        public static GameMsg_S2C_Item_GetFinishHandbookRewardRes CreateMsg()
        {
            return new GameMsg_S2C_Item_GetFinishHandbookRewardRes();
        }
        #endregion  工厂方法
        #region 构造函数

        public GameMsg_S2C_Item_GetFinishHandbookRewardRes() : base(GameMsgType.MSG_S2C_Item_GetFinishHandbookRewardRes)
        {
        }

        #endregion 构造函数

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Consumes exactly one uint; no other fields follow in this message.
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        #endregion 定义
    }
}
