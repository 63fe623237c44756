/*
 * Pairs a request carrying one compensation id byte with a reply that decodes a single uint result
 * code. The request writes only that byte and the reply reads only the four-byte code, so neither
 * payload carries anything else.
 */
using UnityEngine;
using JallaRa.Network;

namespace JallaRa
{
    //请求信息
    public class GameMsg_C2S_GetActivityCompensation : GameMsgBase
    {
        public byte m_nCompensationID;

        public GameMsg_C2S_GetActivityCompensation(byte compensationID)
            : base(GameMsgType.MSG_C2S_GetActivityCompensation)
        {
            m_nCompensationID = compensationID;
        }

        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nCompensationID);
            return true;
        }
    }

    //返回信息
    public class GameMsg_S2C_GetActivityCompensationRes : GameMsgBase
    {
        public uint m_nMsgCode;

        /// <summary>
        /// Factory returning an empty reply; m_nMsgCode holds its default until doDecode runs.
        /// </summary>
        public static GameMsg_S2C_GetActivityCompensationRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityCompensationRes();
        }

        public GameMsg_S2C_GetActivityCompensationRes() : base(GameMsgType.MSG_S2C_GetActivityCompensationRes)
        {
        }


        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
    }

}//end namespace
