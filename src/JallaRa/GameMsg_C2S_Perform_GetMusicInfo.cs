/*
 * Requests the track list of one album by its short ID and decodes the reply as a ushort count of
 * PerformMusicInfo records. Each record's constructor reads its five fields from the shared
 * buffer, so building the records in sequence walks the stream.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 演奏会曲目列表信息获取消息
    /// </summary>
    public class GameMsg_C2S_Perform_GetMusicInfo : GameMsgBase
    {
        short m_nAlbumID;

        public GameMsg_C2S_Perform_GetMusicInfo(short albumID) : base(GameMsgType.MSG_C2S_Perform_GetMusicInfo)
        {
            m_nAlbumID = albumID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutShort(m_nAlbumID);
            return true;
        }
    }

    public class PerformMusicInfo
    {
        public byte m_nOrderID;     //编号
        public bool m_bAllCombo;    //是否全连
        public int m_nMaxScore;     //最高分
        public bool m_bAllPerfect;  //是否全美
        public byte m_nGrade;       //评级

        /// <summary>
        /// The constructor is the only way to fill a record, because DoDecode is private.
        /// </summary>
        public PerformMusicInfo(NetReadBuffer buffer)
        {
            DoDecode(buffer);
        }

        void DoDecode(NetReadBuffer buffer)
        {
            // Stream order is byte order ID, bool all-combo, int max score, bool all-perfect, byte
            // grade; the two bools are separated by the score, so reordering these reads shifts
            // every later field.
            m_nOrderID = buffer.GetByte();
            m_bAllCombo = buffer.GetBool();
            m_nMaxScore = buffer.GetInt();
            m_bAllPerfect = buffer.GetBool();
            m_nGrade = buffer.GetByte();
        }
    }

    /// <summary>
    /// 演奏会曲目列表信息反馈消息
    /// </summary>
    public class GameMsg_S2C_Perform_GetMusicInfoRes : GameMsgBase
    {
        public PerformMusicInfo[] m_listInfos;

        public GameMsg_S2C_Perform_GetMusicInfoRes() : base(GameMsgType.MSG_S2C_Perform_GetMusicInfoRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort length = DataIn.GetUShort();
            m_listInfos = new PerformMusicInfo[length];
            for (int i = 0; i < length; i++)
            {
                m_listInfos[i] = new PerformMusicInfo(DataIn);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Perform_GetMusicInfoRes();
        }
    }
}
