/*
 * Incoming reply built around a GodSacrificeInfo record, followed by two byte counters and a role
 * ID/value pair.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;



namespace JallaRa
{
	/// <summary>
	/// Fixed-layout record read as byte, unsigned short and then three unsigned integers; the
	/// sync-info message reuses it with the same layout.
	/// </summary>
	public class GodSacrificeInfo							
	{
		public byte m_nGodID;
		public ushort m_nStageID;
		public uint m_nMusicID;
		public uint m_nTarget;
		public uint m_nScore;
		public void doDecode(NetReadBuffer DataIn)
		{
			// The field order must match the sender, because each Get call advances the shared
			// buffer.
			m_nGodID = DataIn.GetByte();
			m_nStageID = DataIn.GetUShort();
			m_nMusicID = DataIn.GetUInt();
			m_nTarget = DataIn.GetUInt();
			m_nScore = DataIn.GetUInt();
		}
	}
	public class GameMsg_S2C_God_GetSacrificeInfoRes: GameMsgBase
	{
		
		/// <summary>
		/// The record is created with the message and refilled in place by each decode.
		/// </summary>
		public GodSacrificeInfo info = new GodSacrificeInfo();
		public byte m_nCount;
		public byte m_nBuyCount;
		public uint m_nFirstRoleId;
		public uint m_nFirstValue;
		public GameMsg_S2C_God_GetSacrificeInfoRes(): base(GameMsgType.MSG_S2C_God_GetSacrificeInfoRes)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{

			// The nested record is read first, so the counters start right after its last unsigned
			// integer.
			info.doDecode(DataIn);
			m_nCount= DataIn.GetByte();
			
			m_nBuyCount= DataIn.GetByte();
			// The role ID and its value are read as a pair of unsigned integers after the two
			// count bytes.
			m_nFirstRoleId = DataIn.GetUInt();
			m_nFirstValue = DataIn.GetUInt();
			return true;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_God_GetSacrificeInfoRes();
		}
	}
}
