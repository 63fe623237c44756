/*
 * Incoming reply that reads a result code followed by a nested DancePartyRoleInfo record.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_DanceParty_InfoRes: GameMsgBase
	{
		public uint m_nMsgCode;
		public DancePartyRoleInfo m_party;
		public GameMsg_S2C_DanceParty_InfoRes(): base(GameMsgType.MSG_S2C_DanceParty_InfoRes)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			if (DataIn != null)
			{
				m_nMsgCode = DataIn.GetUInt();
				// A new record is allocated on each decode, so data from an earlier decode is
				// replaced, not merged.
				m_party = new DancePartyRoleInfo();
				// The nested decode continues from where the code read stopped, and its result is
				// not checked here.
				m_party.doDecode(DataIn);
				return true;
			}
			return false;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_DanceParty_InfoRes();
		}
	}
}
