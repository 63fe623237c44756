/*
 * Account-creation request whose body is the account string followed by the raw password bytes.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_C2S_CreateAccount : GameMsgBase
    {
        public string m_strAccount = "";  //1 - 12字符
        public byte[] m_arPwd;          //密码

        #region 构造函数
        public GameMsg_C2S_CreateAccount()
                : base(GameMsgType.MSG_ACCOUNT_CreateAccount)
        {

        }
        #endregion 构造函数

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Field order is the wire layout, so the account must be written before the password.
            DataOut.PutString(m_strAccount);
            DataOut.PutBytes(m_arPwd);
            return true;
        }
    }
}
