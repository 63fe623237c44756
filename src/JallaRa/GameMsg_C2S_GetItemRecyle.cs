/*
 * Request for item recycle info that only sets its message type.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public sealed class GameMsg_C2S_GetItemRecyle : GameMsgBase
	{
		public GameMsg_C2S_GetItemRecyle() : base(GameMsgType.MSG_C2S_Activity_GetItemRecyle) {
		}
	}
}
