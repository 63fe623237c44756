/*
 * Decodes a uint result code followed by a byte id. CreateMsg returns a new instance with both
 * fields at 0 until doDecode runs.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_GetActivityAmbassadorRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nID;

        public static GameMsg_S2C_GetActivityAmbassadorRewardRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityAmbassadorRewardRes();
        }

        public GameMsg_S2C_GetActivityAmbassadorRewardRes()
            : base(GameMsgType.MSG_S2C_GetActivityAmbassadorRewardRes)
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
