/*
 * Reply decoded as a uint result code, a byte apply type and a ushort apply level, the same
 * type-then-level layout that the UpdateApplySetting request writes.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_GetApplySettingRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nApplyType;
        public ushort m_nApplyLevel;
        public GameMsg_S2C_DanceGroup_GetApplySettingRes() : base(GameMsgType.MSG_S2C_DanceGroup_GetApplySettingRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
			// All three fields are read whatever the code's value, so type and level are filled
			// even when the code is nonzero.
			m_nMsgCode = DataIn.GetUInt();
            m_nApplyType = DataIn.GetByte();
            m_nApplyLevel = DataIn.GetUShort();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_GetApplySettingRes();
        }
    }
}
