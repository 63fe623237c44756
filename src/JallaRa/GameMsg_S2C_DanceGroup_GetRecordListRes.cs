/*
 * Reply whose body is a ushort count followed by that many DanceGroupRecord entries; no result
 * code comes before the list.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_GetRecordListRes : GameMsgBase
    {
        public List<DanceGroupRecord> m_listRecord = new List<DanceGroupRecord>();

        public GameMsg_S2C_DanceGroup_GetRecordListRes() : base(GameMsgType.MSG_S2C_DanceGroup_GetRecordListRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Each record's doDecode reads its own fields from the buffer, so the loop order fixes
            // where the next record starts; entries are appended to the list created at
            // declaration.
            int len = DataIn.GetUShort();
            for (int i = 0; i < len; i++)
            {
                DanceGroupRecord record = new DanceGroupRecord();
                record.doDecode(DataIn);
                m_listRecord.Add(record);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_GetRecordListRes();
        }
    }
}
