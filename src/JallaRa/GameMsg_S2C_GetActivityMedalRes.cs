/*
 * Holds two messages. One is a reply that decodes a uint result code and a byte count; the other
 * is the MSG_C2S_GetActivityMedalExchange request, which encodes the byte id from its constructor
 * as its only payload.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_GetActivityMedalRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nNum;

        public static GameMsg_S2C_GetActivityMedalRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityMedalRes();
        }

        public GameMsg_S2C_GetActivityMedalRes()
            : base(GameMsgType.MSG_S2C_GetActivityMedalRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nNum = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// Although it is declared beside the reply, this request does not depend on it; only its
    /// public id byte is written when encoded.
    /// </summary>
    public class GameMsg_C2S_GetActivityMedalExchange : GameMsgBase
    {
        public byte m_nID;

        public GameMsg_C2S_GetActivityMedalExchange(byte id)
            : base(GameMsgType.MSG_C2S_GetActivityMedalExchange)
        {
            m_nID = id;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nID);
            return true;
        }
    }
}
