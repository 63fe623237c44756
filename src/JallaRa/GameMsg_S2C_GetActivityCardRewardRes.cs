/*
 * Decodes the reply to an activity card reward claim: a list of ushort reward ids, then two maps
 * from ushort key to uint value. Each section has its own ushort count and is read in sequence
 * from the same buffer. Unlike the other replies, no result code comes first.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_S2C_GetActivityCardRewardRes : GameMsgBase
    {
        public List<ushort> m_listReward;
        public Dictionary<ushort, uint> m_mapCard;
        public Dictionary<ushort, uint> m_mapRecord;
        public static GameMsg_S2C_GetActivityCardRewardRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityCardRewardRes();
        }
        public GameMsg_S2C_GetActivityCardRewardRes()
            : base(GameMsgType.MSG_S2C_GetActivityCardRewardRes)
        {
        }

        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {

            // The same len variable is reused for all three sections, each reading its own prefix
            // before its entries.
            ushort len = DataIn.GetUShort();
            m_listReward = new List<ushort>();
            for (int i = 0; i < len; i++)
            {
                ushort nTemp = DataIn.GetUShort();
                m_listReward.Add(nTemp);
            }

            len = DataIn.GetUShort();
            m_mapCard = new Dictionary<ushort, uint>();
            for (int i = 0; i < len; ++i)
            {
                ushort key = DataIn.GetUShort();
                uint value = DataIn.GetUInt();
                // Add throws on a duplicate key, so each key must appear once per map or decoding
                // stops partway.
                m_mapCard.Add(key, value);
            }
            len = DataIn.GetUShort();
            m_mapRecord = new Dictionary<ushort, uint>();
            for (int i = 0; i < len; ++i)
            {
                ushort key = DataIn.GetUShort();
                uint value = DataIn.GetUInt();
                m_mapRecord.Add(key, value);
            }
            return true;
        }
    }
}
