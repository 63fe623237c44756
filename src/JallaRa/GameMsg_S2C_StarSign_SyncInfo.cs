/*
 * Decodes star sign sync data: a byte for the current sign, then a ushort count of entries, each a
 * ushort followed by a StarSignRecord. StarSignRecord is also reused by the sand-injection reply,
 * where it is read with no leading ushort.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class StarSignRecord
    {
        public ushort nStarID;
        public ushort nStarCount;
        public bool bFinished;

        public bool DoDecode(NetReadBuffer DataIn)
        {
            nStarID = DataIn.GetUShort();
            nStarCount = DataIn.GetUShort();
            bFinished = DataIn.GetBool();
            return true;
        }
    }

    /// <summary>
    /// 同步星座相关数据到客户端
    /// </summary>
    public class GameMsg_S2C_StarSign_SyncInfo : GameMsgBase
    {
        public byte m_nCurrStarSign;
        public List<StarSignRecord> m_mapStarSignInfo = new List<StarSignRecord>();

        public GameMsg_S2C_StarSign_SyncInfo() : base(GameMsgType.MSG_S2C_StarSign_SyncInfo)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCurrStarSign = DataIn.GetByte();
            ushort nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; i++)
            {
                // This leading ushort is read and discarded to keep the buffer aligned; only the
                // record after it is kept, so entries are told apart by their position in the
                // list.
                DataIn.GetUShort();
                StarSignRecord StarRD = new StarSignRecord();
                StarRD.DoDecode(DataIn);
                m_mapStarSignInfo.Add(StarRD);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_StarSign_SyncInfo();
        }
    }
}
