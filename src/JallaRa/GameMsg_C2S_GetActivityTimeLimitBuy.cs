/*
 * Handles a time-limited purchase activity. A payload-free query gets a reply holding a uint
 * result code, the activity id and a table of id-to-count bytes. A buy request sends an id and a
 * count and is answered with just a result code. Both request bytes are written in the order id
 * then count, and the reply table is read as alternating id and count bytes.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network;

namespace JallaRa
{
    //请求信息
    public class GameMsg_C2S_GetActivityTimeLimitBuy : GameMsgBase
    {
        public GameMsg_C2S_GetActivityTimeLimitBuy()
            : base(GameMsgType.GameMsg_C2S_GetActivityTimeLimitBuy)
        {
        }
    }

    //返回信息
    public class GameMsg_S2C_GetActivityTimeLimitBuyRes : GameMsgBase
        {
            public uint m_nMsgCode;

        public ushort m_nActivityID;
        public Dictionary<byte, byte> m_mapRecord;

        public static GameMsg_S2C_GetActivityTimeLimitBuyRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityTimeLimitBuyRes();
        }

        public GameMsg_S2C_GetActivityTimeLimitBuyRes() : base(GameMsgType.GameMsg_S2C_GetActivityTimeLimitBuyRes)
        {
        }


        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nActivityID = DataIn.GetUShort();
            // Each entry takes two bytes; a count of 3 consumes 6 bytes after the ushort prefix.
            ushort nCount =DataIn.GetUShort();
            m_mapRecord = new Dictionary<byte, byte>();
            for (int i = 0; i < nCount; i++)
            {
                byte id = DataIn.GetByte();
                byte count = DataIn.GetByte();
                // Built with the indexer, so a repeated id from the server keeps only its last
                // count.
                m_mapRecord[id] = count;
            }
            return true;
        }
    }


    //请求信息
    public class GameMsg_C2S_DoActivityTimeLimitBuy : GameMsgBase
    {
        /// <summary>
        /// Private and set only by the constructor, so the values sent are fixed once the message
        /// is built.
        /// </summary>
        private byte m_nID;
        private byte m_nCount;

        public GameMsg_C2S_DoActivityTimeLimitBuy(byte id,byte count)
            : base(GameMsgType.GameMsg_C2S_DoActivityTimeLimitBuy)
        {
            m_nID = id;
            m_nCount = count;
        }

        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nID);
            DataOut.PutByte(m_nCount);
            return true;
        }
    }

    //返回信息
    public class GameMsg_S2C_DoActivityTimeLimitBuyRes : GameMsgBase
    {
        public uint m_nMsgCode;



        public static GameMsg_S2C_DoActivityTimeLimitBuyRes CreateMsg()
        {
            return new GameMsg_S2C_DoActivityTimeLimitBuyRes();
        }

        public GameMsg_S2C_DoActivityTimeLimitBuyRes() : base(GameMsgType.GameMsg_S2C_DoActivityTimeLimitBuyRes)
        {
        }


        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
    }

}//end namespace
