/*
 * Client request to claim dance-party gifts, encoded as a ushort count followed by each gift ID as
 * a uint.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对:领取奖励
    /// </summary>
    public class GameMsg_C2S_DanceParty_GiftReward : GameMsgBase
    {
        public List<uint> m_nGiftIDs;

        public GameMsg_C2S_DanceParty_GiftReward() : base(GameMsgType.MSG_C2S_DanceParty_GiftReward)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // m_nGiftIDs must be set before encoding. The count is cast to ushort, so 70000 IDs
            // would write a count of 4464, and the loop would send only the first 4464 IDs.
            ushort nCount = (ushort)m_nGiftIDs.Count;
            DataOut.PutUShort(nCount);
            for (int i = 0; i < nCount; i++)
            {
                DataOut.PutUInt(m_nGiftIDs[i]);
            }

            return true;
        }
    }
}
