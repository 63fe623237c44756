/*
 * Reply decoded as a uint result code followed by a uint role ID; both are read unconditionally,
 * so the role ID field is set even when the code is nonzero.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_ReplyApplyRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nRemoveRoleId;
        public GameMsg_S2C_DanceGroup_ReplyApplyRes() : base(GameMsgType.MSG_S2C_DanceGroup_ReplyApplyRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nMsgCode = DataIn.GetUInt();
            m_nRemoveRoleId = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_ReplyApplyRes();
        }
    }
}
