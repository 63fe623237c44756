/*
 * Client vote message whose body, as written by doEncode, is the single uint m_nTargetRoleID.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_DancingVote : GameMsgBase
	{
		public GameMsg_C2S_DancingVote() 
			: base(GameMsgType.MSG_C2S_DancingVote)
		{}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nTargetRoleID);
			return true;
		}	

		public uint m_nTargetRoleID;
	}	
}
