/*
 * Decodes a uint result code followed by a byte id, five bytes in total, into public fields.
 * CreateMsg yields a new instance bound to MSG_S2C_GetActivityMedalExchangeRes.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_GetActivityMedalExchangeRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nID;

        public static GameMsg_S2C_GetActivityMedalExchangeRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityMedalExchangeRes();
        }
        public GameMsg_S2C_GetActivityMedalExchangeRes()
            : base(GameMsgType.MSG_S2C_GetActivityMedalExchangeRes)
        {

        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nID = DataIn.GetByte();
            return true;
        }
    }
}
