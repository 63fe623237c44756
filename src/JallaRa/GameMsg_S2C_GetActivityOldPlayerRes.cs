/*
 * Decodes a reply made of a result code, one byte value, and a list of byte records whose length
 * arrives first as an unsigned short.
 */
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_GetActivityOldPlayerRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nNum;
        public List<byte> m_setRecord;
        public static GameMsg_S2C_GetActivityOldPlayerRes CreateMsg()
        {
            GameMsg_S2C_GetActivityOldPlayerRes Msg = new GameMsg_S2C_GetActivityOldPlayerRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivityOldPlayerRes() : base(GameMsgType.MSG_S2C_GetActivityOldPlayerRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nNum = DataIn.GetByte();
            ushort size = DataIn.GetUShort();
            // The list is rebuilt on every decode: a zero count gives an empty list, not null, and
            // repeated bytes are kept because this is a List and not a set.
            m_setRecord = new List<byte>();
            for (int i = 0; i < size; ++i)
            {
                m_setRecord.Add(DataIn.GetByte());
            }

            return true;
        }
    }
}
