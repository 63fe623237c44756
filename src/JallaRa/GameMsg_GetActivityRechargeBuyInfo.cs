/*
 * Queries a cumulative recharge purchase activity. The request has no payload, and the reply
 * decodes a uint result code, the activity id, a table from uint id to uint count and, last, a
 * ushort day count.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network;

namespace JallaRa
{
    //请求儲值累計购买相关信息
    public class GameMsg_C2S_GetActivityRechargeBuy : GameMsgBase
    {
        public GameMsg_C2S_GetActivityRechargeBuy()
            : base(GameMsgType.MSG_C2S_GetActivityRechargeBuy)
        {
        }
    }

    //返回儲值累計购买相关信息
    public class GameMsg_S2C_GetActivityRechargeBuyRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public ushort m_nActivityID;
        public Dictionary<uint, uint> m_mapChargeCount;
        public ushort m_nDays;

        public static GameMsg_S2C_GetActivityRechargeBuyRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityRechargeBuyRes();
        }

        public GameMsg_S2C_GetActivityRechargeBuyRes() : base(GameMsgType.MSG_S2C_GetActivityRechargeBuyRes)
        {
        }


        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nActivityID = DataIn.GetUShort();
            ushort nCount = DataIn.GetUShort();
            m_mapChargeCount = new Dictionary<uint, uint>();
            for (int i = 0; i < nCount; i++)
            {
                uint id = DataIn.GetUInt();
                uint count = DataIn.GetUInt();
                // Indexer assignment lets a repeated id overwrite its earlier count instead of
                // throwing.
                m_mapChargeCount[id] = count;
            }
            // Read only after every eight-byte pair; for example, 3 entries put it 24 bytes past
            // the count prefix.
            m_nDays = DataIn.GetUShort();
            return true;
        }
    }

}//end namespace
