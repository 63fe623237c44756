/*
 * Decodes the wish pool: a result code, a map from an unsigned int wish ID to an unsigned short
 * count, then a list of byte records, with each section led by an unsigned short length.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_GetActivityWishPoolRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public Dictionary<uint, ushort> m_mapWish;
        public List<byte> m_setRecord;

        public static GameMsg_S2C_GetActivityWishPoolRes CreateMsg()
        {
            GameMsg_S2C_GetActivityWishPoolRes Msg = new GameMsg_S2C_GetActivityWishPoolRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivityWishPoolRes() : base(GameMsgType.MSG_S2C_GetActivityWishPoolRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();

            ushort size = DataIn.GetUShort();
            m_mapWish = new Dictionary<uint, ushort>();
            for (int i = 0; i < size; ++i)
            {
                uint wishId = DataIn.GetUInt();
                ushort count = DataIn.GetUShort();
                // Indexer assignment, so a repeated wish ID keeps its last count instead of
                // throwing.
                m_mapWish[wishId] = count;
            }

            size = DataIn.GetUShort();
            // A List keeps both repeated bytes and their wire order.
            m_setRecord = new List<byte>();
            for (int i = 0; i < size; ++i)
            {
                m_setRecord.Add(DataIn.GetByte());
            }

            return true;
        }
    }
}
