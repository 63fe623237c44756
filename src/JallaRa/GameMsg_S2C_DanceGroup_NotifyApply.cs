/*
 * Notification carrying one DanceGroupApplyInfo, decoded directly into the instance created at
 * field initialization; the same record type appears in list form in GetApplyListRes.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_NotifyApply : GameMsgBase
    {
        public DanceGroupApplyInfo m_applyInfo = new DanceGroupApplyInfo();
        public GameMsg_S2C_DanceGroup_NotifyApply() : base(GameMsgType.Msg_S2C_DanceGroup_NotifyApply)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_applyInfo.doDecode(DataIn);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_NotifyApply();
        }
    }
}
