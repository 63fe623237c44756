/*
 * Server reward message. doDecode reads the reward type as a byte, then a ushort count, then that
 * many RewardItemElem entries, each decoding its own bytes from DataIn.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_DancingReward : GameMsgBase
	{
		public GameMsg_S2C_DancingReward() 
			: base(GameMsgType.MSG_S2C_DancingReward)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nType = (EDancingRewardType)DataIn.GetByte();
			{
				ushort count = DataIn.GetUShort();
				for (int i = 0; i < count; i++)
				{
					RewardItemElem item = new RewardItemElem();
					item.doDecode(DataIn);
					// The list is not cleared first, so decoding appends to whatever it already
					// holds.
					m_listItems.Add(item);
				}					
			}
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_DancingReward();
		}	

		public EDancingRewardType    m_nType;
		public List<RewardItemElem>  m_listItems = new List<RewardItemElem>();
	}	
}
