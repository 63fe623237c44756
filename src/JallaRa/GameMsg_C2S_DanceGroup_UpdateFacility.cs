/*
 * Request naming a facility type and a level, each written as one byte, so the level here fits
 * only 0 to 255, while NotifyUpdateFacility decodes its level as a ushort.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_UpdateFacility : GameMsgBase
    {
        public byte m_nFacilityType;
        public byte m_nLevel;
        public GameMsg_C2S_DanceGroup_UpdateFacility() : base(GameMsgType.MSG_C2S_DanceGroup_UpdateFacility)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nFacilityType);
            DataOut.PutByte(m_nLevel);
            return true;
        }
    }
}
