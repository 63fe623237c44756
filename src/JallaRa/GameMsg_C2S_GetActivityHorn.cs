/*
 * Covers two exchanges for a horn activity: an info query with no payload and a reward claim
 * sending one id byte, each answered by a reply that starts with a uint result code. The info
 * reply carries the activity id, a counted list of id-to-value pairs and a counted list of id
 * bytes; the claim reply carries only the code.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network;

namespace JallaRa
{
    //请求信息
    public class GameMsg_C2S_GetActivityHornInfo : GameMsgBase
    {
        public GameMsg_C2S_GetActivityHornInfo()
            : base(GameMsgType.MSG_C2S_GetActivityHorn)
        {
        }
    }

    //返回信息
    public class GameMsg_S2C_GetActivityHornInfoRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public ushort m_nActivityId;
        public Dictionary<byte, ushort> m_mapHornRecord;
        /// <summary>
        /// Kept as a list, so duplicate ids from the server stay as sent and lookups are linear.
        /// </summary>
        public List<byte> m_setRecvRecord;

        public static GameMsg_S2C_GetActivityHornInfoRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityHornInfoRes();
        }

        public GameMsg_S2C_GetActivityHornInfoRes() : base(GameMsgType.MSG_S2C_GetActivityHornRes)
        {
        }


        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nActivityId = DataIn.GetUShort();
            ushort nCount = DataIn.GetUShort();
            m_mapHornRecord = new Dictionary<byte, ushort>();
            for (int i=0;i<nCount;i++)
            {
                byte nId = DataIn.GetByte();
                ushort nHorn = DataIn.GetUShort();
                // The indexer is used, so a repeated id overwrites its earlier value instead of
                // throwing.
                m_mapHornRecord[nId] = nHorn;
            }
            // This second count is read only after every pair of the first list; for example, two
            // pairs take 2 × 3 = 6 bytes before it.
            ushort nRecvRecordCount = DataIn.GetUShort();
            m_setRecvRecord = new List<byte>();
            for(int i = 0; i < nRecvRecordCount; ++i)
            {
                byte id = DataIn.GetByte();
                m_setRecvRecord.Add(id);
            }
            return true;
        }
    }

    //请求信息
    public class GameMsg_C2S_GetActivityHornReward : GameMsgBase
    {
        public byte m_nId;

        public GameMsg_C2S_GetActivityHornReward(byte id)
            : base(GameMsgType.MSG_C2S_GetActivityHornReward)
        {
            m_nId = id;
        }

        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nId);
            return true;
        }
    }

    //返回信息
    public class GameMsg_S2C_GetActivityHornRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;

        public static GameMsg_S2C_GetActivityHornRewardRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityHornRewardRes();
        }

        public GameMsg_S2C_GetActivityHornRewardRes() : base(GameMsgType.MSG_S2C_GetActivityHornRewardRes)
        {
        }


        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
    }

}//end namespace
