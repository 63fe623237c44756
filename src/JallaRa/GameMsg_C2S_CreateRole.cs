/*
 * Builds the create-role request. doEncode writes the fields in a fixed order that the receiver
 * reads in the same order, so adding or moving a field changes the wire format.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 创建角色 (C2S).
    /// </summary>
    public class GameMsg_C2S_CreateRole : GameMsgBase
    {
        public string m_strName = "";
        public byte m_nSex;
        /// <summary>
        /// The birth date goes as three strings. All strings start empty, so an unfilled one
        /// encodes as an empty string.
        /// </summary>
        public string m_strYear = "";
        public string m_strMon = "";
        public string m_strDay = "";
        public string m_strSignature = "";
        public byte m_ModelIndex;

        public GameMsg_C2S_CreateRole() : base(GameMsgType.MSG_C2S_CreateRole)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strName);
            DataOut.PutByte(m_nSex);
            DataOut.PutString(m_strYear);
            DataOut.PutString(m_strMon);
            DataOut.PutString(m_strDay);
            DataOut.PutString(m_strSignature);
            DataOut.PutByte(m_ModelIndex);
            return true;
        }
    }
}
