/*
 * Holds a robot's PVP score; doDecode and doEncode share one byte layout, while combo, judgment
 * tallies and send timing stay local. RobotLoveHeart tracks love-heart counts per round.
 */
using JallaRa.Network.Utility;

namespace JallaRa
{
   public class PVPRobotScoreInfo
	{
		public int m_Score;
		public byte m_Grade;
		public byte m_Rank;
		public byte m_NoteCount;
		public ushort m_LoveHeart;
		public byte m_JudgeLevel;
		public byte m_RobotAddNum;

        //非通讯数据
        public ushort m_Combo;
		public ushort m_MaxCombo;
		public bool m_IsOpenCrit;
		public bool m_IsMissCrit;
		public int m_NodeNumb;
		public uint m_CritNoteCount;
		public float m_LastSendTime;
		public ushort m_Perfect;
		public ushort m_Great;
		public ushort m_Cool;
		public ushort m_Bad;
		public ushort m_Miss;

		public void doDecode(NetReadBuffer DataIn)
		{
			m_Score = DataIn.GetInt();
			m_Grade = DataIn.GetByte();
			m_Rank = DataIn.GetByte();
			m_NoteCount = DataIn.GetByte();
			m_LoveHeart = DataIn.GetUShort();
			m_RobotAddNum = DataIn.GetByte();
		}

		public void doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutInt(this.m_Score);

			DataOut.PutByte(this.m_Grade);

			// This byte sits where decode reads m_Rank and carries judge level plus one, so level
			// 0 is sent as 1 and level 255 wraps to 0.
			DataOut.PutByte((byte)(this.m_JudgeLevel + 1));

			DataOut.PutByte(this.m_NoteCount);

			DataOut.PutUShort(this.m_LoveHeart);

			DataOut.PutByte(m_RobotAddNum);
		}
	}

	public class RobotLoveHeart
	{
		public ushort m_LoveHeart;
		public int m_LastRound;
		public int m_SendRound;
		/// <summary>
		/// True when the last recorded round equals the round being sent.
		/// </summary>
		public bool IsSameRound => m_LastRound == m_SendRound;
		public byte m_AddNum;
	}
}
