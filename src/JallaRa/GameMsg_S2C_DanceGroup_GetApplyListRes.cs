/*
 * Reply with no result code: the body is a ushort count followed by that many DanceGroupApplyInfo
 * records, each decoded in place from the buffer.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_GetApplyListRes : GameMsgBase
    {
        public List<DanceGroupApplyInfo> m_listInfo = new List<DanceGroupApplyInfo>();

        public GameMsg_S2C_DanceGroup_GetApplyListRes() : base(GameMsgType.MSG_S2C_DanceGroup_GetApplyListRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Elements must be read strictly in sequence, because each info's doDecode advances
            // the shared buffer; a zero count yields an empty list.
            int len = DataIn.GetUShort();
            for (int i = 0;i < len; i++)
            {
                DanceGroupApplyInfo info = new DanceGroupApplyInfo();
                info.doDecode(DataIn);
                m_listInfo.Add(info);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_GetApplyListRes();
        }
    }
}
