/*
 * Server vote notice. doDecode reads one uint, m_nUpdateRoleID, and CreateMsg returns a new
 * instance for the decoder.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_NotifyDancingVote : GameMsgBase
	{
		public GameMsg_S2C_NotifyDancingVote() 
			: base(GameMsgType.MSG_S2C_NotifyDancingVote)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nUpdateRoleID = DataIn.GetUInt();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_NotifyDancingVote();
		}	

		public uint m_nUpdateRoleID;
	}	
}
