#region <文件信息>
/****************************************************
    文件：DanceInfo.cs
    功能：共舞里件相关
*****************************************************/
#endregion
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// Holds the settings for one dance session and serializes them field by field.
    /// </summary>
    public class DanceInfo
    {
        public int				m_nScene;//跳舞场景
        public byte				m_nMusicLevel;//难度
        public byte				m_nMusicMode;//玩法
        public uint				m_nMusicID;//string
        public byte				m_nReverseKey;//是否反按 0不反按  1 反按


         //括容接口
		public void		doEncode(NetWriteBuffer DataOut)
		{
			 DataOut.PutInt(m_nScene);		
			 DataOut.PutByte(m_nMusicLevel);
			 DataOut.PutByte(m_nMusicMode);
			 DataOut.PutUInt(m_nMusicID);		
			 DataOut.PutByte(m_nReverseKey);
		}

        /// <summary>
        /// Reads back exactly what doEncode writes, in the same order and widths (int, byte, byte,
        /// uint, byte). Changing one method without the other shifts every field that follows.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nScene = DataIn.GetInt();
            m_nMusicLevel = DataIn.GetByte();
            m_nMusicMode = DataIn.GetByte();
            m_nMusicID = DataIn.GetUInt();
            m_nReverseKey = DataIn.GetByte();
        }
    }

}
