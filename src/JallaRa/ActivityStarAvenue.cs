/*
 * Decodes the level, experience and light value, then two count-prefixed byte lists, then the
 * remaining purchase count and the red-reward flag. The order is fixed and must match the bytes on
 * the wire.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class ActivityStarAvenue
    {
        public byte		m_nLevel;               //当前等级
        public uint		m_nExp;                 //当前经验
        public uint		m_nLight;               //点亮值
        public List<byte> m_setNormalRecord;          //普通奖励已领取
        public List<byte> m_setRedRecord;             //满足领取
        public byte		m_nBuyLevelTimes;       //等级购买剩余次数
        public bool		m_bRedReward;	        //红卡奖励是否领取

        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nLevel = DataIn.GetByte();

            m_nExp = DataIn.GetUInt();

            m_nLight = DataIn.GetUInt();

            // A ushort count precedes each list. For example, a count of 2 means the next two
            // bytes are records, so this list consumes 2 + 2 bytes.
            ushort recordCount = DataIn.GetUShort();

            m_setNormalRecord = new List<byte>();

            for (ushort i = 0; i < recordCount; i++)
            {
                m_setNormalRecord.Add(DataIn.GetByte());
            }

            // The same local is reused for the second count, which is read only after every normal
            // record has been consumed.
            recordCount = DataIn.GetUShort();

            m_setRedRecord = new List<byte>();

            for (ushort i = 0; i < recordCount; i++)
            {
                m_setRedRecord.Add(DataIn.GetByte());
            }
            
            m_nBuyLevelTimes = DataIn.GetByte();//购买剩余次数更新

            m_bRedReward = DataIn.GetBool();

            return true;
        }
    }
}
