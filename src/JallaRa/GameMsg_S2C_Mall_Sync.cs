/*
 * Decodes the mall catalogue sync: an end flag, a ushort count, then that many MallData records.
 * Each MallData reads twenty fields in a fixed order with no count or length prefix of its own.
 * Every field must therefore be read even if unused, or later records would shift.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
    public class MallData
    {
        public uint m_nItemType;
        public byte m_nDiscount;
        public bool m_bNew;
        public bool m_bHot;
        public bool m_bCanSend;
        public bool m_bNonsale;
        public bool m_bShow;
        public bool m_nIsShowGift;
        public byte m_nCurrency;
        public uint m_nPrice1;
        public uint m_nPrice2;
        public uint m_nPrice3;
        public ushort m_nShowIdx;
        public byte m_nCountry;
        public uint m_nSellTime0;
        public uint m_nSellTime1;
        public byte m_nCarnivalDiscount;
        public byte m_nLimitDiscount;
        public uint m_nStartTime;
        public uint m_nEndTime;

        /// <summary>
        /// The read order must match the sender exactly; dropping or moving one read misaligns
        /// every later field of this record and of all records after it.
        /// </summary>
        public void DoDecode(NetReadBuffer buff)
        {
            m_nItemType = buff.GetUInt();
            m_nDiscount = buff.GetByte();
            m_bNew = buff.GetBool();
            m_bHot = buff.GetBool();
            m_bCanSend = buff.GetBool();
            m_bNonsale = buff.GetBool();
            m_bShow = buff.GetBool();
            m_nIsShowGift = buff.GetBool();
            m_nCurrency = buff.GetByte();
            m_nPrice1 = buff.GetUInt();
            m_nPrice2 = buff.GetUInt();
            m_nPrice3 = buff.GetUInt();
            m_nShowIdx = buff.GetUShort();
            m_nCountry = buff.GetByte();
            m_nSellTime0 = buff.GetUInt();
            m_nSellTime1 = buff.GetUInt();
            m_nCarnivalDiscount = buff.GetByte();
            m_nLimitDiscount = buff.GetByte();
            m_nStartTime = buff.GetUInt();
            m_nEndTime = buff.GetUInt();
        }
    }

    public class GameMsg_S2C_Mall_Sync : GameMsgBase
    {
        public bool m_bEnd;
        public List<MallData> m_listData = new List<MallData>();

        public GameMsg_S2C_Mall_Sync()
            :base((int)GameMsgType.MSG_S2C_Mall_Sync)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A null buffer returns false before anything is read.
            if(DataIn != null)
            {
                m_bEnd = DataIn.GetBool();
                // Records are appended to m_listData, which starts empty, so a count of 0 leaves
                // it empty.
                ushort num = DataIn.GetUShort();
                for(int i=0; i<num; ++i)
                {
                    MallData data = new MallData();
                    data.DoDecode(DataIn);
                    m_listData.Add(data);
                }
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Mall_Sync();
        }
    }
}
