/*
 * Notification decoded as a BasePlayerInfo, then an online flag, then a uint offline time, in that
 * order; doDecode allocates a new BasePlayerInfo on each call.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_UpdateMemberInfo : GameMsgBase
    {
        public BasePlayerInfo m_playerBaseInfo;
        public bool m_bOnline; // 是否在线
        public uint m_nOfflineTime;
        public GameMsg_S2C_DanceGroup_UpdateMemberInfo() : base(GameMsgType.MSG_S2C_DanceGroup_UpdateMemberInfo)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The player info is created here rather than at declaration, so the field stays null
            // until doDecode runs.
            m_playerBaseInfo = new BasePlayerInfo();
            m_playerBaseInfo.doDecode(DataIn);
            m_bOnline = DataIn.GetBool();
            m_nOfflineTime = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_UpdateMemberInfo();
        }
    }
}
