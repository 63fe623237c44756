/*
 * Client request to run an action. doEncode writes the animation card ID and then the target role
 * ID, both as uints.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_ExecuteAction : GameMsgBase
	{
		public GameMsg_C2S_ExecuteAction() 
			: base(GameMsgType.MSG_C2S_ExecuteAction)
		{}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nAniCardID);
			DataOut.PutUInt(m_nTargetRoleID);
			return true;
		}	

		public uint m_nAniCardID;
		public uint m_nTargetRoleID;
	}	
}
