/*
 * Server drop notice. doDecode clears m_listDropStars, reads a ushort count, then decodes that
 * many RewardItemElem entries, so the list holds only the latest decode; a count of zero leaves it
 * empty.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_NotifyDropStars : GameMsgBase
	{
		public GameMsg_S2C_NotifyDropStars() 
			: base(GameMsgType.MSG_S2C_NotifyDropStars)
		{}
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_listDropStars.Clear();
			ushort count = DataIn.GetUShort();	
			for (int i = 0; i < count; i++)
			{
				RewardItemElem item = new RewardItemElem();
				item.doDecode(DataIn);
				m_listDropStars.Add(item);
			}
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_NotifyDropStars();
		}	

        public List<RewardItemElem> m_listDropStars = new List<RewardItemElem>();
	}	
}
