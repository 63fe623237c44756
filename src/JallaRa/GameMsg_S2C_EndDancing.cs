/*
 * Server end-of-dance message. doDecode replaces m_listResult with a new list, reads a ushort
 * count, and decodes that many DancingResult entries in order. The list stays null until doDecode
 * runs.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_EndDancing : GameMsgBase
	{
		public GameMsg_S2C_EndDancing() 
			: base(GameMsgType.MSG_S2C_EndDancing)
		{}
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_listResult = new List<DancingResult>();
			ushort count = DataIn.GetUShort();
			for (int i = 0; i < count; i++)
			{
				DancingResult result = new DancingResult();
				result.doDecode(DataIn);
				m_listResult.Add(result);
			}

			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_EndDancing();
		}	

		public List<DancingResult> m_listResult;
	}	
}
