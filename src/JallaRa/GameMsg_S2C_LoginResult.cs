/*
 * Login reply that decodes an unsigned result code, then a length-prefixed string tag.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_S2C_LoginResult : GameMsgBase
    {
        public uint m_nMsgCode; // 消息编号
        public string m_strRecTag; // 代表包的编号

        #region 构造函数
        public GameMsg_S2C_LoginResult() : base(GameMsgType.MSG_ACCOUNT_LoginResult)
        {
        }
        #endregion

        #region 方法
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // Read with the prefix-string getter, the same one ClothGroupInfo uses for group
            // names.
            m_strRecTag = DataIn.GetPerfixString();
            return true;
        }
        #endregion 方法

        #region 工厂方法
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_LoginResult();
        }
        #endregion
    }
}
