/*
 * Server join-success reply. doDecode reads a byte ID, a ushort level and a uint point total in
 * that fixed order, so the body takes 1 + 2 + 4 = 7 bytes.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_GodBless_JoinSuc : GameMsgBase
	{
		public GameMsg_S2C_GodBless_JoinSuc() 
			: base(GameMsgType.MSG_S2C_GodBless_JoinSuc)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nGodId = DataIn.GetByte();
			m_nGodLevel = DataIn.GetUShort();
			m_nBlessPoint = DataIn.GetUInt();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_GodBless_JoinSuc();
		}	

		public byte m_nGodId;
		public ushort m_nGodLevel;
		public uint m_nBlessPoint;
	}	
}
