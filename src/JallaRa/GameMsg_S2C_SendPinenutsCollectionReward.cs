/*
 * Pinenuts collection reward push. doDecode creates a new RewardItemElem and lets it decode itself
 * from the buffer, replacing any earlier item. CreateMsg returns an empty instance.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_S2C_SendPinenutsCollectionReward : GameMsgBase
	{
		public RewardItemElem m_Item;
		public GameMsg_S2C_SendPinenutsCollectionReward() : base(GameMsgType.MSG_S2C_SendPinenutsCollectReward) { }

		public override bool doDecode(NetReadBuffer DataIn) {
			m_Item = new RewardItemElem();
			m_Item.doDecode(DataIn);
			return true;
		}
		public static GameMsg_S2C_SendPinenutsCollectionReward CreateMsg() {
			return new GameMsg_S2C_SendPinenutsCollectionReward();
		}
	}
}
