/*
 * Decodes a uint result code and then a uint id, eight bytes in order. CreateMsg supplies a new
 * instance with both fields at 0 until decoding.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_GetItemWelfareRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nID;

        public static GameMsg_S2C_GetItemWelfareRewardRes CreateMsg()
        {
            return new GameMsg_S2C_GetItemWelfareRewardRes();
        }

        public GameMsg_S2C_GetItemWelfareRewardRes()
         : base(GameMsgType.MSG_S2C_GetItemWelfareRewardRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nID = DataIn.GetUInt();
          
            return true;
        }
    }
}
