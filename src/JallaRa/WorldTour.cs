/*
 * Holds the world tour messages for the exchange shop, firework lighting and soul updates.
 * Requests take their values through the constructor and write them in a fixed order, and replies
 * read back a result code or current totals. Several classes implement both doEncode and doDecode
 * over the same layout, so an instance can be written and read back symmetrically. The CreateMsg
 * factories in this file return the concrete type instead of GameMsgBase.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    //客户端发送的兑换列表请求
    public class GameMsg_C2S_WorldTour_GetExchangeList : GameMsgBase
    {
        public byte m_nExchangeType; //兑换类型

        public GameMsg_C2S_WorldTour_GetExchangeList(byte exchangeType) : base(GameMsgType.MSG_C2S_WorldTour_GetExchangeList)
        {
            m_nExchangeType = exchangeType;
        }

        /// <summary>
        /// Writes one byte, the same single byte doDecode below reads back.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nExchangeType);

            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nExchangeType = DataIn.GetByte();
            return true;
        }
    }

    //返回兑换列表
    public class GameMsg_S2C_WorldTour_GetExchangeListRes : GameMsgBase
    {
        public uint m_nMsgCode; //返回码
        public byte m_nRefreshCount; //刷新次数
        /// <summary>
        /// Maps exchange item ID to a byte count.
        /// </summary>
        public Dictionary<uint, byte> m_mapExchangeItem = new Dictionary<uint, byte>(); //<兑换Item,次数>

        public GameMsg_S2C_WorldTour_GetExchangeListRes() : base(GameMsgType.MSG_S2C_WorldTour_GetExchangeListRes)
        { }

        /// <summary>
        /// Reads the result code and the refresh count byte, then a ushort entry count, each entry
        /// being a uint ID followed by a byte.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nRefreshCount = DataIn.GetByte();

            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                // C# evaluates arguments left to right, so the uint ID is read before its byte,
                // matching wire order; Add throws ArgumentException if an ID repeats.
                m_mapExchangeItem.Add(DataIn.GetUInt(), DataIn.GetByte());
            }

            return true;
        }

        /// <summary>
        /// Returns the concrete type, so callers reach its fields without a cast.
        /// </summary>
        static public GameMsg_S2C_WorldTour_GetExchangeListRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_GetExchangeListRes();
        }
    }

    //客户端发送的兑换刷新请求
    public class GameMsg_C2S_WorldTour_ExchangeRefresh : GameMsgBase
    {
        public byte m_nExchangeType; //兑换类型

        public GameMsg_C2S_WorldTour_ExchangeRefresh(byte exchangeType)
            : base(GameMsgType.MSG_C2S_WorldTour_ExchangeRefresh)
        {
            m_nExchangeType = exchangeType;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nExchangeType);

            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nExchangeType = DataIn.GetByte();
            return true;
        }
    }

    //返回兑换刷新
    public class GameMsg_S2C_WorldTour_ExchangeRefreshRes : GameMsgBase
    {
        public uint m_nMsgCode; //返回码
        public byte m_nRefreshCount; //刷新次数
        public List<uint> m_setExchangeItem = new List<uint>(); //兑换物品

        public GameMsg_S2C_WorldTour_ExchangeRefreshRes()
            : base(GameMsgType.MSG_S2C_WorldTour_ExchangeRefreshRes)
        { }

        /// <summary>
        /// Writes the layout doDecode reads: code, refresh count, ushort count, then the IDs. The
        /// count is narrowed to ushort and also bounds the loop, so the count and the IDs written
        /// stay equal.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nMsgCode);
            DataOut.PutByte(m_nRefreshCount);
            if (m_setExchangeItem != null)
            {
                ushort num = (ushort)m_setExchangeItem.Count;
                DataOut.PutUShort(num);
                for (int i = 0; i < num; i++)
                {
                    DataOut.PutUInt(m_setExchangeItem[i]);
                }
            }

            return true;
        }

        /// <summary>
        /// Items are appended to the list made at construction, so a second decode on the same
        /// instance adds to the earlier IDs.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nRefreshCount = DataIn.GetByte();

            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                m_setExchangeItem.Add(DataIn.GetUInt());
            }

            return true;
        }

        static public GameMsg_S2C_WorldTour_ExchangeRefreshRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_ExchangeRefreshRes();
        }
    }

    //客户端兑换请求
    public class GameMsg_C2S_WorldTour_Exchange : GameMsgBase
    {
        public byte m_nExchangeType; //兑换类型
        public uint m_nExchangeID; //兑换ID

        /// <summary>
        /// Both values come from the constructor, though doDecode can overwrite them from a buffer.
        /// </summary>
        public GameMsg_C2S_WorldTour_Exchange(byte exchangeType, uint exchangeID)
            : base(GameMsgType.MSG_C2S_WorldTour_Exchange)
        {
            m_nExchangeType = exchangeType;
            m_nExchangeID = exchangeID;
        }

        /// <summary>
        /// Reads the type byte, then the uint ID, the order doEncode writes them.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nExchangeType = DataIn.GetByte();
            m_nExchangeID = DataIn.GetUInt();

            return true;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nExchangeType);
            DataOut.PutUInt(m_nExchangeID);

            return true;
        }
    }

    //返回兑换
    public class GameMsg_S2C_WorldTour_ExchangeRes : GameMsgBase
    {
        public uint m_nMsgCode;

        public GameMsg_S2C_WorldTour_ExchangeRes() : base(GameMsgType.MSG_S2C_WorldTour_ExchangeRes)
        { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();

            return true;
        }

        /// <summary>
        /// Writes only the result code, the one field doDecode reads.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nMsgCode);

            return true;
        }

        static public GameMsg_S2C_WorldTour_ExchangeRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_ExchangeRes();
        }
    }

    //客户端请求点亮烟花
    public class GameMsg_C2S_WorldTour_LightFirework : GameMsgBase
    {
        public ushort m_nPoint; //要补充的点

        public GameMsg_C2S_WorldTour_LightFirework(ushort point)
            : base(GameMsgType.MSG_C2S_WorldTour_LightFirework)
        {
            m_nPoint = point;
        }

        /// <summary>
        /// The point count goes out as two bytes, matching the ushort field width.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nPoint);

            return true;
        }
    }

    //点亮烟花返回
    public class GameMsg_S2C_WorldTour_LightFireworkRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public ushort m_nPoint;
        /// <summary>
        /// Null until doDecode creates it; each decode replaces it with a new list.
        /// </summary>
        public List<uint> m_setOpenRole;

        public GameMsg_S2C_WorldTour_LightFireworkRes()
            : base(GameMsgType.MSG_S2C_WorldTour_LightFireworkRes)
        {
        }

        /// <summary>
        /// Reads the result code, the ushort point value, then a ushort count and that many uint
        /// role IDs; a count of zero leaves an empty list, not null.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nPoint = DataIn.GetUShort();
            m_setOpenRole = new List<uint>();
            ushort num = DataIn.GetUShort();
            for (int i = 0; i < num; i++)
            {
                m_setOpenRole.Add(DataIn.GetUInt());
            }
            return true;
        }

        static public GameMsg_S2C_WorldTour_LightFireworkRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_LightFireworkRes();
        }
    }

    //客户端请求获得灵魂物
    public class GameMsg_C2S_WorldTour_UpdateSoul : GameMsgBase
    {
        /// <summary>
        /// doEncode writes this uint amount as it is.
        /// </summary>
        public uint m_nAddSoul; //要补充的点

        public GameMsg_C2S_WorldTour_UpdateSoul(uint soul)
            : base(GameMsgType.MSG_C2S_WorldTour_UpdateSoul)
        {
            m_nAddSoul = soul;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nAddSoul);

            return true;
        }
    }

    //客户端获得灵魂物
    public class GameMsg_S2C_WorldTour_UpdateSoulRes : GameMsgBase
    {
        public uint m_nCurSoul;  //当前灵魂值
        public ushort m_nCurSakura; //当前幻樱碎片
        public ushort m_nCurRainBow; //当前绯虹碎片

        public GameMsg_S2C_WorldTour_UpdateSoulRes()
            : base(GameMsgType.MSG_S2C_WorldTour_UpdateSoulRes)
        { }

        /// <summary>
        /// Reads the current soul value as a uint, then two ushort fragment counts; this reply has
        /// no result code in front.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCurSoul = DataIn.GetUInt();
            m_nCurSakura = DataIn.GetUShort();
            m_nCurRainBow = DataIn.GetUShort();

            return true;
        }

        static public GameMsg_S2C_WorldTour_UpdateSoulRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_UpdateSoulRes();
        }
    }
}
