/*
 * Server-to-client reply when a gather ends: doDecode reads a uint response code and a byte count
 * of gathers, then a ushort-prefixed list of RewardItemElem rewards, each decoding itself from the
 * same buffer in turn. CreateMsg returns a new empty instance.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

// 精灵采集结束响应
//[消息名称]MSG_S2C_EndGatherRes
//[说明]精灵采集结束响应
//[参数]
//==========================变量声明==========================
//$:uint:响应码
//$:byte:采集次数
//$:List:采集奖励
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_EndGatherRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nTimes;
        /// <summary>
        /// Null until doDecode runs; each decode replaces it with a new list, so rewards from an
        /// earlier decode are dropped.
        /// </summary>
        public List<RewardItemElem> m_listReward;
        public GameMsg_S2C_EndGatherRes()
            : base(GameMsgType.MSG_S2C_EndGatherRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nTimes = DataIn.GetByte();
            m_listReward = new List<RewardItemElem>();
            ushort _listRewardCount = DataIn.GetUShort();
            // A count of 0 leaves an empty list, not null.
            for (int i = 0; i < _listRewardCount; ++i)
            {
                RewardItemElem _listRewardInfo = new RewardItemElem();
                _listRewardInfo.doDecode(DataIn);
                m_listReward.Add(_listRewardInfo);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EndGatherRes();
        }
    }
}
