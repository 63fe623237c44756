/*
 * Requests the exchange list with an empty payload and decodes the reply into two counters and a
 * list of SpriteExchangeInfo entries. The reply gives a byte and a ushort counter, then a ushort
 * entry count. Each entry then decodes its own ID and two flags from the same buffer, so the
 * entries must be read back to back in order.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //获取兑换列表
    public class GameMsg_C2S_Sprite_GetExchangeList : GameMsgBase
    {
        public GameMsg_C2S_Sprite_GetExchangeList() : base(GameMsgType.MSG_C2S_Sprite_GetExchangeList)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /// <summary>
    /// One entry as it appears in the list reply: a ushort ID followed by two bools, read in that
    /// order, with the defaults standing for an entry not yet decoded.
    /// </summary>
    public class SpriteExchangeInfo
    {
        public ushort m_nExchangeID = 0;
        public bool m_bValid = false;
        public bool m_bLocked = false;

        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nExchangeID = DataIn.GetUShort();
            m_bValid = DataIn.GetBool();
            m_bLocked = DataIn.GetBool();
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_GetExchangeListRes : GameMsgBase
    {
        public byte m_nFreeRefreshCount;
        public ushort m_nRefreshCount;
        public List<SpriteExchangeInfo> m_listExchange = new List<SpriteExchangeInfo>();

        public GameMsg_S2C_Sprite_GetExchangeListRes() : base(GameMsgType.MSG_S2C_Sprite_GetExchangeListRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            m_nFreeRefreshCount = DataIn.GetByte();
            m_nRefreshCount = DataIn.GetUShort();
            // A count of 0 leaves m_listExchange empty.
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                SpriteExchangeInfo exchange = new SpriteExchangeInfo();
                exchange.doDecode(DataIn);
                m_listExchange.Add(exchange);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_GetExchangeListRes msg = new GameMsg_S2C_Sprite_GetExchangeListRes();
            return msg;
        }

    }
}
