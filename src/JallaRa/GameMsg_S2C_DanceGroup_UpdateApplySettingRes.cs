/*
 * Reply made only of a uint result code; it does not echo back the apply type or level, which are
 * read only by GetApplySettingRes.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_UpdateApplySettingRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_DanceGroup_UpdateApplySettingRes() : base(GameMsgType.MSG_S2C_DanceGroup_UpdateApplySettingRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_UpdateApplySettingRes();
        }
    }
}
