/*
 * A reward item made of an ID, a count and a signed extra amount. It can be built from a
 * comma-separated string, and doDecode and doEncode use the same three-field order.
 */
using System;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class RewardItemElem
    {
        public uint m_nItemID;
        public uint m_nCount;
        public int m_nMatune; // 造化道具的个数

        public RewardItemElem()
        {
        }

        /// <summary>
        /// Expects at least three comma parts; for example, "1001,3,0" gives ID 1001, count 3 and
        /// extra 0. Fewer parts throw IndexOutOfRangeException, and non-numeric parts throw
        /// FormatException.
        /// </summary>
        public RewardItemElem(string argFExchangeItem)
        {
            string[] typeItem = argFExchangeItem.Split(',');
            m_nItemID = uint.Parse(typeItem[0]);
            m_nCount = uint.Parse(typeItem[1]);
            m_nMatune = int.Parse(typeItem[2]);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nItemID = DataIn.GetUInt();
            m_nCount = DataIn.GetUInt();
            m_nMatune = DataIn.GetInt();
        }

        /// <summary>
        /// Mirrors doDecode field for field, so an encoded element reads back unchanged.
        /// </summary>
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nItemID);
            DataOut.PutUInt(m_nCount);
            DataOut.PutInt(m_nMatune);
        }
    }
}
