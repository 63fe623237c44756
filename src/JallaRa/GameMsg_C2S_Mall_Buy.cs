/*
 * Encodes a mall purchase and decodes its result. The request writes a buy-type byte, a ushort
 * item count, each BuyItem through its own doEncode, then a coupon uint. The reply reads the buy
 * type, a uint result code and a ushort-counted list of RewardItemElem entries, each decoded in
 * turn from the same buffer.
 */
using System;
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
    /// <summary>
    /// Item record shared by this purchase request and the mall send request.
    /// </summary>
    public class BuyItem
    {
        public uint m_nItemType;
        public ushort m_nCount;
        public byte m_nCurrency;
        public byte m_nPriceType;
        public uint m_nCost;

        /// <summary>
        /// Writes item type, count, currency, price type and cost in that order with no prefix of
        /// its own, so the reader relies on this fixed layout for every item.
        /// </summary>
        public bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt( m_nItemType );
            DataOut.PutUShort( m_nCount );
            DataOut.PutByte( m_nCurrency );
            DataOut.PutByte( m_nPriceType );
            DataOut.PutUInt( m_nCost );
            return true;
        }
    }

    public class GameMsg_C2S_Mall_Buy : GameMsgBase
    {
        public byte m_nBuyType;
        public List<BuyItem> m_listItems = new List<BuyItem>();
        public uint m_nCouponId;

        public GameMsg_C2S_Mall_Buy()
            :base((int)GameMsgType.MSG_C2S_Mall_Buy)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A null buffer writes nothing and makes encoding return false.
            if(DataOut != null)
            {
                DataOut.PutByte(m_nBuyType);
                DataOut.PutUShort((ushort)m_listItems.Count);
                for(int i=0; i<m_listItems.Count; ++i)
                {
                    m_listItems[i].doEncode(DataOut);
                }
                // The coupon ID follows the whole item list, so the reader reaches it only after
                // every item; an unset coupon goes out as 0.
                DataOut.PutUInt(m_nCouponId);
                return true;
            }
            return false;
        }
    }

    public class GameMsg_S2C_Mall_BuyRes : GameMsgBase
    {
        public byte m_nBuyType;
        public uint m_nMsgCode;
        public List<RewardItemElem> m_listGift = new List<RewardItemElem>();

        public GameMsg_S2C_Mall_BuyRes()
            :base((int)GameMsgType.MSG_S2C_Mall_BuyRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if ( DataIn != null)
            {
                m_nBuyType = DataIn.GetByte();
                m_nMsgCode = DataIn.GetUInt();
                // The gift count comes after the result code; with num of 0 the gift list stays
                // empty.
                ushort num = DataIn.GetUShort();
                for(int i=0; i<num; ++i)
                {
                    RewardItemElem data = new RewardItemElem();
                    data.doDecode(DataIn);
                    m_listGift.Add(data);
                }
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Mall_BuyRes();
        }
    }
}
