/*
 * Reply to a decompose code change: the result code first, then the new code as a length-prefixed
 * string, so the read order differs from the field declaration order.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class MSG_S2C_Item_DecomposeCodeRes : GameMsgBase
    {
        #region 结构
        public string m_strNewCode;
        public uint m_nMsgCode; // 消息编号
        #endregion

        #region  定义

        #region  工厂方法
        public static MSG_S2C_Item_DecomposeCodeRes CreateMsg()
        {
            return new MSG_S2C_Item_DecomposeCodeRes();
        }
        #endregion  工厂方法

        #region 构造函数
        public MSG_S2C_Item_DecomposeCodeRes() : base(GameMsgType.MSG_S2C_Item_DecomposeCodeRes)
        {
        }

        #endregion 构造函数

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The result code is read before the string, opposite to how the fields are declared.
            m_nMsgCode = DataIn.GetUInt();
            m_strNewCode = DataIn.GetPerfixString();
            return true;
        }

        #endregion 定义
    }//class MSG_S2C_Item_DecomposeCodeRes
}
