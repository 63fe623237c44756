/*
 * Server per-role round update. doDecode reads the role ID (uint), round (ushort), key rank
 * (byte), combo and heart counts (a ushort each), then the mark as a signed int: 15 bytes in this
 * fixed order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_SyncRoundMark : GameMsgBase
	{
		public GameMsg_S2C_SyncRoundMark() 
			: base(GameMsgType.MSG_S2C_SyncRoundMark)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRoleID = DataIn.GetUInt();
			m_nRound = DataIn.GetUShort();
			m_nKeyRank = DataIn.GetByte();
			m_nCurCombo = DataIn.GetUShort();
			m_nLoveHeart = DataIn.GetUShort();
			m_nMark = DataIn.GetInt();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_SyncRoundMark();
		}	

		public uint m_nRoleID;
		public ushort m_nRound;
		public byte m_nKeyRank;
		public ushort m_nCurCombo;
		public ushort m_nLoveHeart;
		public int m_nMark;
	}	
}
