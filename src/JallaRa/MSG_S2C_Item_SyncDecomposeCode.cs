/*
 * Server push carrying only the current decompose code as a length-prefixed string; CreateMsg
 * yields an instance whose m_strCurCode stays null until doDecode runs.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;


namespace JallaRa
{
    public class MSG_S2C_Item_SyncDecomposeCode : GameMsgBase
    {
        public string m_strCurCode;

        #region  定义
        #region  工厂方法
        public static MSG_S2C_Item_SyncDecomposeCode CreateMsg()
        {
            return new MSG_S2C_Item_SyncDecomposeCode();
        }
        #endregion  工厂方法
        #region 构造函数

        public MSG_S2C_Item_SyncDecomposeCode() : base(GameMsgType.MSG_S2C_Item_SyncDecomposeCode)
        {
        }

        #endregion 构造函数


        #endregion  定义


        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strCurCode = DataIn.GetPerfixString();
            return true;
        }
    }//class MSG_S2C_Item_SyncDecomposeCode
}
