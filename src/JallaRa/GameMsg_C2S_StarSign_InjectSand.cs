/*
 * Sends a star ID and an amount as two ushorts and decodes a reply whose body depends on its
 * result code. A code of zero is followed by a StarSignRecord and a ushort-counted list of
 * RewardItemElem. For any other code, the decoder stops after reading the code.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 穿刺星座
    /// </summary>
    public class GameMsg_C2S_StarSign_InjectSand : GameMsgBase
    {
        public ushort m_nStarID;       //星星ID
        public ushort m_nSandCount;    //含沙量

        public GameMsg_C2S_StarSign_InjectSand() : base(GameMsgType.MSG_C2S_StarSign_InjectSand)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nStarID);
            DataOut.PutUShort(m_nSandCount);
            return true;
        }
    }
    
    /// <summary>
    /// 穿刺星座返回
    /// </summary>
    public class GameMsg_S2C_StarSign_InjectSandRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public StarSignRecord m_record;
        public List<RewardItemElem> m_listRewards;
        public GameMsg_S2C_StarSign_InjectSandRes() : base(GameMsgType.MSG_S2C_StarSign_InjectSandRes)
        {
        }
    
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // For a nonzero code, m_record and m_listRewards stay null, so readers must check the
            // code or test for null before using them.
            if (m_nMsgCode == 0)
            {
                m_record = new StarSignRecord();
                // StarSignRecord reads its ID, count and finished flag, which leaves the buffer at
                // the reward count.
                m_record.DoDecode(DataIn);
                m_listRewards = new List<RewardItemElem>();
                ushort num = DataIn.GetUShort();
                for (int i = 0; i < num; i++)
                {
                    RewardItemElem reward = new RewardItemElem();
                    reward.doDecode(DataIn);
                    m_listRewards.Add(reward);
                }
            }
            
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_StarSign_InjectSandRes();
        }
    }
}
