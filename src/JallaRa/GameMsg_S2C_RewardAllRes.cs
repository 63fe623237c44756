/*
 * Decodes the reply to claiming all rewards: a uint result code, then a ushort count and that many
 * RewardItemElem entries, each read by its own doDecode.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    //领取所有奖励
    public class GameMsg_S2C_RewardAllRes:GameMsgBase
    {
        public uint m_nMsgCode;
        public List<RewardItemElem> m_listRewards = new List<RewardItemElem>();
        public GameMsg_S2C_RewardAllRes() : base(GameMsgType.MSG_S2C_RewardAllRes)
        {

        }

        /// <summary>
        /// Reads straight from DataIn and always returns true. With a count of 3, three
        /// RewardItemElem entries are decoded one after another and appended.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            var nLen = DataIn.GetUShort();
            for (int i = 0; i < nLen; ++i)
            {
                var item = new RewardItemElem();
                item.doDecode(DataIn);
                m_listRewards.Add(item);
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RewardAllRes();
        }
    }
}
