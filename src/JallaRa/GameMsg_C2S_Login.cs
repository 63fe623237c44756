/*
 * Builds the account login request and writes its fields in declaration order. The reader depends
 * on that order, so the field list and doEncode must change together.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 帐号登入消息 (C2S). The password goes as its 16-byte MD5 digest.
    /// </summary>
    public class GameMsg_C2S_Login : GameMsgBase
    {
        public ushort m_nPID;                   // 渠道
        public string m_nPUID = "";             // 渠道用户ID
        public string m_strAccountName = "";
        /// <summary>
        /// Unlike the strings, this has no default, so the caller sets it before the message is
        /// encoded.
        /// </summary>
        public byte[] m_arPwd;
        public string m_strToken = "";
        public string m_strDeviceId = "";
        public string m_email = "";
        public string m_idfa = "";
        public int m_nLine;

        public GameMsg_C2S_Login() : base(GameMsgType.MSG_ACCOUNT_Login)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nPID);
            DataOut.PutString(m_nPUID);
            DataOut.PutString(m_strAccountName);
            DataOut.PutBytes(m_arPwd);
            DataOut.PutString(m_strToken);
            DataOut.PutString(m_strDeviceId);
            DataOut.PutString(m_email);
            DataOut.PutString(m_idfa);
            // Returning true reports success, since no step here checks for failure.
            DataOut.PutInt(m_nLine);
            return true;
        }
    }
}
