/*
 * Queries the lucky activity. The request sends no payload, and the reply decodes a uint result
 * code followed by a single-byte buy count, so the count stays within 0 to 255.
 */
using UnityEngine;
using JallaRa.Network;

namespace JallaRa
{
    //请求信息
    public class GameMsg_C2S_GetActivityLuckyInfo : GameMsgBase
    {
        public GameMsg_C2S_GetActivityLuckyInfo()
            : base(GameMsgType.MSG_C2S_GetActivityLuckyInfo)
        {
        }
    }

    //返回信息
    public class GameMsg_S2C_GetActivityLuckyInfoRes : GameMsgBase
        {
            public uint m_nMsgCode;

        public byte m_nBuyCount;

        public static GameMsg_S2C_GetActivityLuckyInfoRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityLuckyInfoRes();
        }

        public GameMsg_S2C_GetActivityLuckyInfoRes() : base(GameMsgType.MSG_S2C_GetActivityLuckyInfoRes)
        {
        }


        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // Read after the code; swapping the two reads would misparse the five-byte payload.
            m_nBuyCount = DataIn.GetByte();
            return true;
        }
    }

}//end namespace
