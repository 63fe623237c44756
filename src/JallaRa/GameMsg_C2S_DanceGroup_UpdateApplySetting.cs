/*
 * Request carrying an apply type as a byte and an apply level as a ushort, written in that order;
 * the GetApplySettingRes reply decodes the same byte-then-ushort pair after its uint code.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_UpdateApplySetting : GameMsgBase
    {
        public byte m_nApplyType;
        public ushort m_nApplyLevel;
        public GameMsg_C2S_DanceGroup_UpdateApplySetting() : base(GameMsgType.MSG_C2S_DanceGroup_UpdateApplySetting)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nApplyType);
            DataOut.PutUShort(m_nApplyLevel);
            return true;
        }
    }
}
