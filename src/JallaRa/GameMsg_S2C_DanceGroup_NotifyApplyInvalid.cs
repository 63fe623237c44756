/*
 * Notification whose body is a single uint group ID read by doDecode; unlike the reply messages,
 * it has no result code in front and nothing after it.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_NotifyApplyInvalid : GameMsgBase
    {
        public uint m_nDanceGroupID;
        public GameMsg_S2C_DanceGroup_NotifyApplyInvalid() : base(GameMsgType.MSG_S2C_DanceGroup_NotifyApplyInvalid)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nDanceGroupID = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_NotifyApplyInvalid();
        }
    }
}
