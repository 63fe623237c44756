/*
 * Decodes a dismiss notice that has no body: doDecode reads nothing and returns true for any
 * non-null buffer, false for null.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
	public class GameMsg_S2C_Master_NotifyDismiss : GameMsgBase
	{
		public GameMsg_S2C_Master_NotifyDismiss()
			:base((int)GameMsgType.MSG_S2C_Master_NotifyDismiss)
		{

		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			if(DataIn != null)
			{
				return true;
			}
			return false;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_Master_NotifyDismiss();
		}

	}
}
