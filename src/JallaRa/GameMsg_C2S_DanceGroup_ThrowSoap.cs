/*
 * Request with a byte level and a string, which doEncode writes level first and string second;
 * unlike SendMail, the string field here starts out null rather than empty.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_ThrowSoap : GameMsgBase
    {
        public byte m_nSoapLv;
        public string m_strContent;
        public GameMsg_C2S_DanceGroup_ThrowSoap() : base(GameMsgType.MSG_C2S_DanceGroup_ThrowSoap)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nSoapLv);
            DataOut.PutString(m_strContent);
            return true;
        }
    }
}
