/*
 * Decodes a uint result code, then a ushort-counted list of reward items, each decoded by
 * RewardItemElem in turn. The list is rebuilt on every decode.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_ActivitySevenFightRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public List<RewardItemElem> m_listItems;

        public GameMsg_S2C_ActivitySevenFightRewardRes()
        : base(GameMsgType.MSG_S2C_ActivitySevenFightRewardRes)
        {
        }

        public static GameMsg_S2C_ActivitySevenFightRewardRes CreateMsg()
        {
            return new GameMsg_S2C_ActivitySevenFightRewardRes();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();

            ushort size = DataIn.GetUShort();

            m_listItems = new List<RewardItemElem>();

            // Each element reads its own bytes from the shared buffer, so items must be decoded
            // strictly in order. A count of 0 leaves an empty list, not null.
            for (int i = 0; i < size; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_listItems.Add(item);
            }

            return true;
        }
    }
}
