/*
 * Decodes a member sync: a bool notify flag, then a new MasterPlayer that reads its own fields
 * from the buffer. A null buffer returns false without reading.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
	public class GameMsg_S2C_Master_SyncMemberInfo : GameMsgBase
	{
		public bool		m_bNotifyClient;
		public MasterPlayer 	m_Player;

		public GameMsg_S2C_Master_SyncMemberInfo()
			:base((int)GameMsgType.MSG_S2C_Master_SyncMemberInfo)
		{

		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			if(DataIn != null)
			{
				m_bNotifyClient = DataIn.GetBool();
				m_Player = new MasterPlayer();
				m_Player.doDecode(DataIn);
				return true;
			}
			return false;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_Master_SyncMemberInfo();
		}

	}
}
