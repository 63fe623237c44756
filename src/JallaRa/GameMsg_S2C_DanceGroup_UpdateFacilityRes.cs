/*
 * Reply with only a uint result code; it carries no level or build values, which only
 * NotifyUpdateFacility's decoder reads.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_UpdateFacilityRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_DanceGroup_UpdateFacilityRes() : base(GameMsgType.MSG_S2C_DanceGroup_UpdateFacilityRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_UpdateFacilityRes();
        }
    }
}
