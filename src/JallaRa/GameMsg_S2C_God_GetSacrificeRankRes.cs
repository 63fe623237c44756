/*
 * Incoming page of ranking entries: a header of god ID, own rank, page and total count, then a
 * length-prefixed list of SacrificeRankInfo records.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;



namespace JallaRa
{
	/// <summary>
	/// Fixed-layout ranking entry (unsigned short rank, then role ID and value as unsigned
	/// integers), also reused by the stage-info reply.
	/// </summary>
	public class SacrificeRankInfo
	{
		public ushort m_nRank;
		public uint m_nRoleId;
		public uint m_nValue;

		public void doDecode(NetReadBuffer DataIn)
		{
			m_nRank = DataIn.GetUShort();
			m_nRoleId = DataIn.GetUInt();
			m_nValue = DataIn.GetUInt();
		}
	}
	public class GameMsg_S2C_God_GetSacrificeRankRes: GameMsgBase
	{
		public byte m_nGodId;
		public ushort m_nMyRank;
		public ushort m_nPage;
		public ushort m_nTotalCount;
		/// <summary>
		/// The list is allocated with the message and never cleared, so repeated decodes append to
		/// it.
		/// </summary>
		public System.Collections.Generic.List<SacrificeRankInfo> list =new System.Collections.Generic.List<SacrificeRankInfo>();
		public GameMsg_S2C_God_GetSacrificeRankRes(): base(GameMsgType.MSG_S2C_GodSacrificeRankRes)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{

			m_nGodId = DataIn.GetByte();
			m_nMyRank = DataIn.GetUShort();
			m_nPage = DataIn.GetUShort();
			// The total count is a separate header field; the number of entries on this page comes
			// from the next unsigned short.
			m_nTotalCount = DataIn.GetUShort();
			// For example, a len of 3 decodes three records, leaving m_nTotalCount untouched.
			ushort len = DataIn.GetUShort();
			for (int i = 0; i < len; i++)
			{
				var info = new SacrificeRankInfo();
				info.doDecode(DataIn);
				list.Add( info);
			}

			return true;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_God_GetSacrificeRankRes();
		}
	}
}
