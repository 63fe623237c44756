/*
 * Server reply to a gift claim. After a uint result code come two ushort-counted sections: the
 * gift IDs the reply covers, then the reward items granted, each decoded by
 * RewardItemElem.doDecode. The sections must be read in this order because nothing marks where one
 * ends.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对:礼包兑换返回
    /// </summary>
    public class GameMsg_S2C_DanceParty_GiftRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public List<uint> m_nGiftIDs;
        public List<RewardItemElem> m_listReward;

        public GameMsg_S2C_DanceParty_GiftRewardRes() : base(GameMsgType.MSG_S2C_DanceParty_GiftRewardRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_nGiftIDs = new List<uint>();
                ushort nCount = DataIn.GetUShort();
                for (int i = 0; i < nCount; i++)
                {
                    uint eleID = DataIn.GetUInt();
                    m_nGiftIDs.Add(eleID);
                }
                m_listReward = new List<RewardItemElem>();
                // The reward count is read only after every gift ID. For example, counts of 3 and
                // 2 mean a 2-byte count and 12 bytes of IDs, then another 2-byte count and two
                // reward records.
                nCount = DataIn.GetUShort();
                for (int i = 0; i < nCount; i++)
                {
                    RewardItemElem elem = new RewardItemElem();
                    elem.doDecode(DataIn);
                    m_listReward.Add(elem);
                }
                return true;
            }

            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceParty_GiftRewardRes();
        }
    }
}
