/*
 * Client score report for one round. doEncode writes the round, the mark, the burst flag and the
 * RankMark entries. It also builds a string from the same values, hashes it, and appends the
 * result as a check value.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_SyncRoundMark : GameMsgBase
	{
        private static System.Text.StringBuilder sb = new System.Text.StringBuilder();

		public GameMsg_C2S_SyncRoundMark() : base(GameMsgType.MSG_C2S_SyncRoundMark)
		{ }

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUShort(m_nRound);
			DataOut.PutInt(m_nMark);
			DataOut.PutBool(m_bAllBurst);

            // The builder is static and shared by all instances, so it is emptied first. For
            // example, code "abc", round 3, mark 1500 and burst true give "abc315001" before any
            // entries are added.
            sb.Length = 0;
            sb.Append(m_strMD5Code);
            sb.Append(m_nRound);
            sb.Append(m_nMark);
            int i = 0;
            if (m_bAllBurst)
            {
                i = 1;
            }
            sb.Append(i);

            DataOut.PutUShort((ushort)m_lstRoundRank.Count);
            for (int n = 0; n < m_lstRoundRank.Count; n++)
			{
				m_lstRoundRank[n].doEncode(DataOut);
				sb.Append(m_lstRoundRank[n].m_nNodeType);
				sb.Append(m_lstRoundRank[n].m_nRank);
				int num = 0;
				if (m_lstRoundRank[n].m_bBurst)
				{
					num = 1;
				}
				sb.Append(num);
				sb.Append(m_lstRoundRank[n].isShowTime ? 1 : 0);
				sb.Append(m_lstRoundRank[n].nodeLevel);
				sb.Append(m_lstRoundRank[n].skillID);
			}
			// The ASCII bytes of the built string go through XQMD5.GetByteMd5String, and that
			// result is the last field written.
			string par = XQMD5.GetByteMd5String(System.Text.Encoding.ASCII.GetBytes(sb.ToString()));
			DataOut.PutString(par);
			return true;
		}

		public ushort m_nRound;
		public int m_nMark;
		public bool m_bAllBurst;
		public List<RankMark> m_lstRoundRank = new List<RankMark>();
		public string m_strMD5Code           = string.Empty;
	}	
}
