/*
 * Server kick notice. doDecode creates a new m_listPlayers, reads a ushort count, then reads that
 * many uint IDs; the list is null before the first decode.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_NotifyDancingKick : GameMsgBase
	{
		public GameMsg_S2C_NotifyDancingKick() 
			: base(GameMsgType.MSG_S2C_NotifyDancingKick)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_listPlayers = new List<uint>();
			ushort count = DataIn.GetUShort();
			for (int i = 0; i < count; i++)
			{
				m_listPlayers.Add(DataIn.GetUInt());
			}
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_NotifyDancingKick();
		}	

		public List<uint> m_listPlayers;
	}	
}
