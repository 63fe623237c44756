/*
 * Reply decoded as a uint result code followed by a counted list of RewardItemElem records, each
 * of which decodes its own fields from the same buffer in turn.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_DrawLotsRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public List<RewardItemElem> m_listItems = new List<RewardItemElem>();
        public GameMsg_S2C_DanceGroup_DrawLotsRes() : base(GameMsgType.MSG_S2C_DanceGroup_DrawLotsRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();

            // The count is read with GetShort, a signed 16-bit read, into an int; a zero or
            // negative value means the loop never runs and the list stays empty.
            int len = DataIn.GetShort();
            for (int i = 0; i < len; i++)
            {
                RewardItemElem elem = new RewardItemElem();
                elem.doDecode(DataIn);
                m_listItems.Add(elem);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_DrawLotsRes();
        }
    }
}
