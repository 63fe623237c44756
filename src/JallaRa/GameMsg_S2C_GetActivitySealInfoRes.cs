/*
 * Decodes the seal state: a result code, a map from a type byte to SealStatistics, then a list of
 * unsigned int records, with each section led by an unsigned short count. Each SealStatistics
 * reads its own type, count, time and flag from the buffer.
 */
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class SealStatistics
    { 
        public byte m_nType;
        public uint m_nCount;
        public uint m_nTime;
        public bool m_bGot;
        public SealStatistics(NetReadBuffer DataIn)
        {
            m_nType = DataIn.GetByte();
            m_nCount = DataIn.GetUInt();
            m_nTime = DataIn.GetUInt();
            m_bGot = DataIn.GetBool();
        }
    }

    public class GameMsg_S2C_GetActivitySealInfoRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public Dictionary<byte, SealStatistics> m_mapStatistics;
        public List<uint> m_setRecord;

        public static GameMsg_S2C_GetActivitySealInfoRes CreateMsg()
        {
            GameMsg_S2C_GetActivitySealInfoRes Msg = new GameMsg_S2C_GetActivitySealInfoRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivitySealInfoRes() : base(GameMsgType.MSG_S2C_GetActivitySealInfoRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            ushort size = DataIn.GetUShort();
            m_mapStatistics = new Dictionary<byte, SealStatistics>();
            for (int i =0; i < size; ++i)
            {
                // The type byte is read twice for each entry, once here as the map key and again
                // inside SealStatistics as m_nType.
                byte type = DataIn.GetByte();
                SealStatistics info = new SealStatistics(DataIn);
                // Indexer assignment, so a repeated type keeps the last entry read.
                m_mapStatistics[type] = info;
            }
            size = DataIn.GetUShort();
            m_setRecord = new List<uint>();
            for (int i = 0; i < size; ++i)
            {
                m_setRecord.Add(DataIn.GetUInt());
            }

            return true;
        }
    }
}
