/*
 * Incoming reply that reads a length-prefixed list of SacrificeRankInfo entries and then a
 * trailing flag.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;



namespace JallaRa
{

	public class GameMsg_S2C_God_GetStageInfoRes: GameMsgBase
	{
		public bool m_bIsFete;
		public System.Collections.Generic.List<SacrificeRankInfo> list = new System.Collections.Generic.List<SacrificeRankInfo>();
		
		public GameMsg_S2C_God_GetStageInfoRes(): base(GameMsgType.MSG_S2C_God_GetStageInfoRes)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// The list comes before the flag in the stream, even though the fields are declared in
			// the opposite order.
			ushort len = DataIn.GetUShort();
			for (int i = 0; i < len; i++)
			{
				var info = new SacrificeRankInfo();
				info.doDecode(DataIn);
				// Entries are appended to the list created with the message; it is not cleared
				// first.
				list.Add( info);
			}
			// The flag is read only after every entry has been consumed.
			m_bIsFete= DataIn.GetBool();
			return true;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_God_GetStageInfoRes();
		}
	}
	
}
