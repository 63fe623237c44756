/*
 * Decodes a uint code, an invite-count byte, a UTF-8 name and a sex byte, then reads three
 * ushort-counted collections back to back. Every collection is allocated anew on each decode, so a
 * count of 0 yields an empty container rather than null.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_GetActivityAmbassadorRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nInviteCount;
        public string m_strInviterName;
        public byte m_nInviterSex;
        public List<byte> m_setRecord;

        public Dictionary<ushort, byte> m_mapLevelNum;
        public Dictionary<byte, byte> m_mapVIPNum;

        public static GameMsg_S2C_GetActivityAmbassadorRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityAmbassadorRes();
        }

        public GameMsg_S2C_GetActivityAmbassadorRes()
            : base(GameMsgType.MSG_S2C_GetActivityAmbassadorRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nInviteCount = DataIn.GetByte();
            m_strInviterName = DataIn.GetUTF8String();
            m_nInviterSex = DataIn.GetByte();

            ushort num = DataIn.GetUShort();
            m_setRecord = new List<byte>();
            for (int i=0;i< num;i++)
            {
                m_setRecord.Add(DataIn.GetByte());
            }

            // For the level map, the ushort key is read before its byte value because C# evaluates
            // the indexer argument first. For example, a count of 1 consumes 2 + 2 + 1 bytes.
            num = DataIn.GetUShort();

            m_mapLevelNum = new Dictionary<ushort, byte>();
            for (int i = 0; i < num; i++)
            {
                m_mapLevelNum[DataIn.GetUShort()] = DataIn.GetByte();
            }

            num = DataIn.GetUShort();
            m_mapVIPNum = new Dictionary<byte, byte>();
            for (int i = 0; i < num; i++)
            {
                // Both key and value are single bytes here, so each entry takes two bytes, and a
                // repeated key keeps the later value.
                m_mapVIPNum[DataIn.GetByte()] = DataIn.GetByte();
            }

            return true;
        }
    }
}
