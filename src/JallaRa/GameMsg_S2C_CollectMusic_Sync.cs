/*
 * Server list of collected music IDs. doDecode empties m_CollectList, reads a ushort count, then
 * reads that many uint IDs, so a count of zero leaves the list empty.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_CollectMusic_Sync : GameMsgBase
	{
		public GameMsg_S2C_CollectMusic_Sync() 
			: base(GameMsgType.MSG_S2C_CollectMusic_Sync)
		{}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_CollectMusic_Sync();
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_CollectList.Clear();
			int _count = DataIn.GetUShort();
			for (int i = 0; i < _count; i++)
			{
				m_CollectList.Add(DataIn.GetUInt());
			}
			return true;
		}

		public List<uint>	m_CollectList = new List<uint>();
	}		
}
