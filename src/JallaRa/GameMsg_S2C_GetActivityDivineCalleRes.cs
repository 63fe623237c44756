/*
 * Decodes a reply holding a result code and a list of reward items. The list arrives as an
 * unsigned short count followed by that many item elements, and each element reads its own fields
 * in turn.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_GetActivityDivineCalleRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public List<RewardItemElem> m_listItems;

        public static GameMsg_S2C_GetActivityDivineCalleRes CreateMsg()
        {
            GameMsg_S2C_GetActivityDivineCalleRes Msg = new GameMsg_S2C_GetActivityDivineCalleRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivityDivineCalleRes() : base(GameMsgType.MSG_S2C_GetActivityDivineCallRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            ushort size = DataIn.GetUShort();
            // A new list is made on every decode, so a count of zero leaves an empty list rather
            // than null.
            m_listItems = new List<RewardItemElem>();
            for (int i = 0; i < size; ++i)
            {
                RewardItemElem elem = new RewardItemElem();
                elem.doDecode(DataIn);
                m_listItems.Add(elem);
            }
            return true;
        }
    }
}
