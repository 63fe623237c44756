/*
 * Builds the client request that claims activity card rewards, writing a ushort count and then
 * each reward id as a ushort, in array order.
 */
using UnityEngine;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMSG_C2S_GetActivityCardReward : GameMsgBase
    {
        public ushort[] m_nRewardsID;

        public GameMSG_C2S_GetActivityCardReward(ushort[] rewardsID)
            : base(GameMsgType.MSG_C2S_GetActivityCardReward)
        {
            m_nRewardsID = rewardsID;
        }

        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            // The count prefix is a ushort, so the array must be non-null and hold at most 65535
            // ids for the prefix to match the entries written after it.
            DataOut.PutUShort((ushort)m_nRewardsID.Length);
            for (int i = 0; i < m_nRewardsID.Length; ++i)
            {
                DataOut.PutUShort(m_nRewardsID[i]);
            }
            return true;
        }
    }
}
