/*
 * Decodes a single byte into m_nAddNum, with no result code ahead of it, unlike the other medal
 * replies. CreateMsg returns a new instance.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_GetActivityMedalRewardRes : GameMsgBase
    {
        public byte m_nAddNum;

        public static GameMsg_S2C_GetActivityMedalRewardRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityMedalRewardRes();
        }

        public GameMsg_S2C_GetActivityMedalRewardRes()
            : base(GameMsgType.MSG_S2C_GetActivityMedalRewardRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nAddNum = DataIn.GetByte();
            return true;
        }
    }
}
