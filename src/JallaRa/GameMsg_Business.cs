/*
 * Messages for the witch shop exchange: a request for the current exchange counts and its reply,
 * and a request to exchange one entry and its reply. Both replies carry a BusinessExchangeInfo,
 * whose map goes from a two-byte exchange id to a one-byte count.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
using UnityEngine;

namespace JallaRa
{
    public class GameMsg_C2S_GetWitchshopExchange : GameMsgBase
    {
        public GameMsg_C2S_GetWitchshopExchange() : base(GameMsgType.MSG_C2S_Item_GetWitchshopExchange)
        {
 
        }

        /// <summary>
        /// Sends an empty payload; the message type alone identifies the request.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_GetWitchshopExchangeRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public BusinessExchangeInfo m_exchangeInfo;

        public GameMsg_S2C_GetWitchshopExchangeRes() : base(GameMsgType.MSG_S2C_Item_GetWitchshopExchangeRes)
        {
            // Created up front so that doDecode can fill the map without a null check.
            m_exchangeInfo = new BusinessExchangeInfo();
        }

        public static GameMsg_S2C_GetWitchshopExchangeRes CreateMsg()
        {
            return new GameMsg_S2C_GetWitchshopExchangeRes();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // The map is decoded from the same buffer straight after the result code.
            m_exchangeInfo.doDecode(DataIn);
            return true;
        }
    }

    public class GameMsg_C2S_WitchshopExchange : GameMsgBase
    {
        private ushort m_nExchangeID;
        private byte m_nNum;
        
        public GameMsg_C2S_WitchshopExchange(ushort exchangeId,byte num) : base(GameMsgType.MSG_C2S_Item_WitchshopExchange)
        {
            m_nExchangeID = exchangeId;
            m_nNum = num;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nExchangeID);
            // Written as one byte, so at most 255 can be requested at a time.
            DataOut.PutByte(m_nNum);
            
            return true;
        }
    }

    public class GameMsg_S2C_WitchshopExchangeRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public ushort m_nId;
        public byte m_nNum;
        public BusinessExchangeInfo m_exchange;

        public GameMsg_S2C_WitchshopExchangeRes() : base(GameMsgType.MSG_S2C_Item_WitchshopExchangeRes)
        {
            m_exchange = new BusinessExchangeInfo();
        }

        public static GameMsg_S2C_WitchshopExchangeRes CreateMsg()
        {            
            return new GameMsg_S2C_WitchshopExchangeRes();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nId = DataIn.GetUShort();
            m_nNum = DataIn.GetByte();
            // Add throws if the id is already in the map. On a fresh instance from CreateMsg the
            // map starts empty, so the single echoed id and count go in.
            m_exchange.m_mapTotal.Add(m_nId,m_nNum);
            return true;
        }
    }

    /// <summary>
    /// 巫师商店兑换信息
    /// </summary>
    public class BusinessExchangeInfo
    {
        public Dictionary<ushort, byte> m_mapTotal;

        public BusinessExchangeInfo()
        {
            m_mapTotal = new Dictionary<ushort, byte>();
        }

        /// <summary>
        /// Reads a two-byte count, then that many id and count pairs. Entries are merged into the
        /// existing map, which is not cleared first, and a repeated id keeps its last count: for
        /// pairs (5,1) then (5,3) the map holds 5 → 3.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            int size = DataIn.GetUShort();
            for (int i = 0; i < size; i++)
            {
                var id = DataIn.GetUShort();
                var num = DataIn.GetByte();
                m_mapTotal[id] = num;
            }
            return true;
        }
    }
}
