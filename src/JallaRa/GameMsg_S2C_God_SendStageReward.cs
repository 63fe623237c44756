/*
 * Incoming message that reads a length-prefixed list of RewardItemElem entries into rewardList.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;



namespace JallaRa
{

	public class GameMsg_S2C_God_SendStageReward: GameMsgBase
	{
		/// <summary>
		/// The list is created with the message and is not cleared, so a second decode adds more
		/// entries.
		/// </summary>
		public System.Collections.Generic.List<RewardItemElem> rewardList = new System.Collections.Generic.List<RewardItemElem>();
		public GameMsg_S2C_God_SendStageReward(): base(GameMsgType.MSG_S2C_God_SendStageReward)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// The unsigned short prefix gives the entry count; a value of 0 leaves the list
			// unchanged.
			ushort len = DataIn.GetUShort();
			for (int i = 0; i < len; i++)
			{
				RewardItemElem reward = new RewardItemElem();
				reward.doDecode(DataIn);
				rewardList.Add(reward);
			}
			return true;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_God_SendStageReward();
		}
	}
	
}
