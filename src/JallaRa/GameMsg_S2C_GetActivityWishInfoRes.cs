/*
 * Decodes the wish state: a result code, two unsigned int counters, then two byte lists, each
 * preceded by an unsigned short length. Both lists are created afresh on every decode.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_GetActivityWishInfoRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nTotalCount;
        public uint m_nCount;
        public List<byte> m_setDayRecord;
        public List<byte> m_setBottleRecord;

        public static GameMsg_S2C_GetActivityWishInfoRes CreateMsg()
        {
            GameMsg_S2C_GetActivityWishInfoRes Msg = new GameMsg_S2C_GetActivityWishInfoRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivityWishInfoRes() : base(GameMsgType.MSG_S2C_GetActivityWishInfoRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nTotalCount = DataIn.GetUInt();
            m_nCount = DataIn.GetUInt();

            // A zero length leaves an empty list and moves straight on to the next length.
            ushort size = DataIn.GetUShort();
            m_setDayRecord = new List<byte>();
            for (int i = 0; i < size; ++i)
            {
                m_setDayRecord.Add(DataIn.GetByte());
            }

            // The second length is read only after every byte of the first list; miscounting the
            // first list would misread this length and everything after it.
            size = DataIn.GetUShort();
            m_setBottleRecord = new List<byte>();
            for (int i = 0; i < size; ++i)
            {
                m_setBottleRecord.Add(DataIn.GetByte());
            }

            return true;
        }
    }
}
