/*
 * Decodes a growth-line reward reply: a result code, an all-claimed flag, a one-byte function ID,
 * then a 16-bit count of RewardItemElem entries.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_S2C_GetGrowthLineRewardRes : GameMsgBase
    {
        public uint m_nMsgCode; // 消息编号
        public bool m_AllGetReward;
        public byte m_FuncId;
        public List<RewardItemElem> m_RewardLsit = new List<RewardItemElem>();

        #region 工厂方法
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetGrowthLineRewardRes();
        }
        #endregion 工厂方法

        #region 构造函数
        public GameMsg_S2C_GetGrowthLineRewardRes()
                : base(GameMsgType.MSG_S2C_GetGrowthLineRewardRes)
        {
        }
        #endregion 构造函数

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_AllGetReward = DataIn.GetBool();
            m_FuncId = DataIn.GetByte();

            // Each element reads two uints and an int on its own, so this count decides how much
            // of the buffer the loop consumes.
            ushort nCnt = DataIn.GetUShort();
            for (int i = 0; i < nCnt; ++i)
            {
                RewardItemElem elem = new RewardItemElem();
                elem.doDecode(DataIn);
                // Elements are appended in wire order, and the list is not cleared before
                // decoding.
                m_RewardLsit.Add(elem);
            }
            return true;
        }
    }
}
