/*
 * Reply carrying only a uint result code, read in doDecode; CreateMsg returns a new instance, so
 * each received message decodes into fresh state.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_KickMemberRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_DanceGroup_KickMemberRes() : base(GameMsgType.MSG_S2C_DanceGroup_KickMemberRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_KickMemberRes();
        }
    }
}
