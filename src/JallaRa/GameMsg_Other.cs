/*
 * Bind-account reward claim. The client request has no payload, and the reply decodes a uint
 * message code followed by a ushort-counted list of RewardItemElem entries.
 */
using System.Collections.Generic;

namespace JallaRa
{
    //领取绑定账号奖励
    public class GameMsg_C2S_ClaimBindAccountReward : Network.GameMsgBase
    {
        public GameMsg_C2S_ClaimBindAccountReward() : base(Network.GameMsgType.MSG_C2S_ClaimBindAccountReward)
        {
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            return true;
        }
    }
    public class GameMsg_S2C_ClaimBindAccountRewardRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public List<RewardItemElem> m_listReward;
        public GameMsg_S2C_ClaimBindAccountRewardRes() : base(Network.GameMsgType.MSG_S2C_ClaimBindAccountRewardRes)
        {
        }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            // A null buffer returns false with no fields set; otherwise the method returns true
            // once every row has been read.
            if (null != DataIn)
            {
                m_nMsgCode = DataIn.GetUInt();
                // A fresh list is made on each decode; with a zero count it stays empty rather
                // than null.
                m_listReward = new List<RewardItemElem>();
                ushort nSize = DataIn.GetUShort();
                for (int i = 0; i < nSize; ++i)
                {
                    RewardItemElem elem = new RewardItemElem();
                    elem.doDecode(DataIn);
                    m_listReward.Add(elem);
                }
                return true;
            }
            return false;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ClaimBindAccountRewardRes();
        }
    }
}
