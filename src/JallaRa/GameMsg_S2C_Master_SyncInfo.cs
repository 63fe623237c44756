/*
 * Decodes a sync carrying a bool notify flag followed by a MasterInfo, which is created anew on
 * each decode and reads its own fields from the rest of the buffer.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
	public class GameMsg_S2C_Master_SyncInfo : GameMsgBase
	{
		public bool		m_bNotifyClient;
		public MasterInfo 	m_MasterInfo;

		public GameMsg_S2C_Master_SyncInfo()
			:base((int)GameMsgType.MSG_S2C_Master_SyncInfo)
		{

		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			if(DataIn != null)
			{
				m_bNotifyClient = DataIn.GetBool();
				m_MasterInfo = new MasterInfo();
				m_MasterInfo.doDecode(DataIn);
				return true;
			}
			return false;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_Master_SyncInfo();
		}

	}
}
