/*
 * Sends a single byte count and decodes a reply made of a uint result code plus a ushort-counted
 * list of RewardItemElem.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 把握星座形状
    /// </summary>
    public class GameMsg_C2S_StarSign_OpenChart : GameMsgBase
    {
        public byte m_nTimes;   //连射次数

        public GameMsg_C2S_StarSign_OpenChart() : base(GameMsgType.MSG_C2S_StarSign_OpenChart)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nTimes);
            return true;
        }
    }

    /// <summary>
    /// 把握星座形状返回
    /// </summary>
    public class GameMsg_S2C_StarSign_OpenChartRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public List<RewardItemElem> m_listRewards;   //奖励列表

        public GameMsg_S2C_StarSign_OpenChartRes() : base(GameMsgType.MSG_S2C_StarSign_OpenChartRes)
        {
            
        }
        
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            
            // Unlike the sand-injection reply, this reads the reward list whatever the result
            // code, and a new list replaces any list from an earlier decode.
            m_listRewards = new List<RewardItemElem>();
            ushort num = DataIn.GetUShort();
            // A count of 3 runs three RewardItemElem decodes in sequence, each continuing where
            // the previous one stopped.
            for (int i = 0; i < num; i++)
            {
                RewardItemElem reward = new RewardItemElem();
                reward.doDecode(DataIn);
                m_listRewards.Add(reward);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_StarSign_OpenChartRes();
        }
    }
}
