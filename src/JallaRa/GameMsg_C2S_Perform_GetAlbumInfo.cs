/*
 * Requests album data for a list of short album IDs and decodes the reply into PerformAlbumInfo
 * records. The request writes a ushort count, then each ID as a short. The reply reads a ushort
 * count and builds one record per entry, and each record's constructor decodes itself straight
 * from the shared buffer. Each record's length varies with its own reward list, so records must be
 * read strictly in order.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 演奏会曲目套列表信息获取消息
    /// </summary>
    public class GameMsg_C2S_Perform_GetAlbumInfo : GameMsgBase
    {
        short[] m_listID;

        public GameMsg_C2S_Perform_GetAlbumInfo(short[] listID) : base(GameMsgType.MSG_C2S_Perform_GetAlbumInfo)
        {
            m_listID = listID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The length is cast to ushort, so an array of 65,536 IDs would be sent with a count
            // of 0; a null array makes this line throw.
            DataOut.PutUShort((ushort)m_listID.Length);
            for (int i = 0; i < m_listID.Length; i++)
            {
                DataOut.PutShort(m_listID[i]);
            }
            return true;
        }
    }

    public class PerformAlbumInfo
    {
        public short m_nAlbumID;
        public int m_nTotalScore;       //专辑星级总分
        public byte m_nPassedCount;     //通关歌曲数
        public byte m_nSCount;          //曲目评级数
        public byte m_nACCount;         //曲目全连数
        public List<byte> m_gotReward;    //领取专辑星级奖励
        public byte m_nAPCount;         //曲目全美数

        public PerformAlbumInfo(NetReadBuffer buffer)
        {
            DoDecode(buffer);
        }

        void DoDecode(NetReadBuffer buffer)
        {
            m_nAlbumID = buffer.GetShort();
            m_nTotalScore = buffer.GetInt();
            m_nPassedCount = buffer.GetByte();
            m_nSCount = buffer.GetByte();
            m_nACCount = buffer.GetByte();
            // The reward list sits between the counters and m_nAPCount, so that last byte is
            // reached only after every reward byte: a size of 2 reads two bytes, then the AP byte.
            ushort rewardSize = buffer.GetUShort();
            m_gotReward = new List<byte>();
            for (int i = 0; i < rewardSize; i++)
            {
                m_gotReward.Add(buffer.GetByte());
            }
            m_nAPCount = buffer.GetByte();
        }
    }

    /// <summary>
    /// 演奏会曲目套列表信息反馈消息
    /// </summary>
    public class GameMsg_S2C_Perform_GetAlbumInfoRes : GameMsgBase
    {
        public PerformAlbumInfo[] m_listInfos;

        public GameMsg_S2C_Perform_GetAlbumInfoRes() : base(GameMsgType.MSG_S2C_Perform_GetAlbumInfoRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort length = DataIn.GetUShort();
            // The array is sized from the count up front, so a count of 0 leaves an empty but
            // non-null array.
            m_listInfos = new PerformAlbumInfo[length];
            for (int i = 0; i < length; i++)
            {
                m_listInfos[i] = new PerformAlbumInfo(DataIn);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Perform_GetAlbumInfoRes();
        }
    }
}
