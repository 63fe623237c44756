/*
 * Client request for the invitee list; it has no payload, so doEncode writes nothing and reports
 * success.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_GetInviteeList : GameMsgBase
	{
		public GameMsg_C2S_GetInviteeList():base(GameMsgType.MSG_C2S_GetInviteeList)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
	}
}
