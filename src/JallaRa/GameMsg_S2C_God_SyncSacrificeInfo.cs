/*
 * Incoming message whose whole body is one GodSacrificeInfo record, with the same layout as in the
 * sacrifice-info reply.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;



namespace JallaRa
{
	public class GameMsg_S2C_God_SyncSacrificeInfo : GameMsgBase
	{
		
		/// <summary>
		/// The record is allocated with the message and overwritten in place by each decode.
		/// </summary>
		public GodSacrificeInfo info = new GodSacrificeInfo();
		
		public GameMsg_S2C_God_SyncSacrificeInfo(): base(GameMsgType.MSG_S2C_God_SyncSacrificeInfo)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{

			info.doDecode(DataIn);
			return true;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_God_SyncSacrificeInfo();
		}
	}
}
