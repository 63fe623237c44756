/*
 * Reply to a clothing-group unlock, decoding only the server's unsigned result code into
 * m_nMsgCode.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_S2C_Item_UnlockClothGroupRes : GameMsgBase
    {
        public uint m_nMsgCode; // 消息编号


        #region  定义

        #region  工厂方法
        public static GameMsg_S2C_Item_UnlockClothGroupRes CreateMsg()
        {
            return new GameMsg_S2C_Item_UnlockClothGroupRes();
        }
        #endregion  工厂方法
        #region 构造函数

        public GameMsg_S2C_Item_UnlockClothGroupRes() : base(GameMsgType.MSG_S2C_Item_UnlockClothGroupRes)
        {
        }

        #endregion 构造函数

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // One uint forms the whole body, and true is returned without inspecting it.
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        #endregion 定义
    }
}
