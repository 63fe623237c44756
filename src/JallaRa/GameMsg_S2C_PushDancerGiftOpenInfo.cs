/*
 * Server push announcing a dancer gift; doDecode reads the gift ID as one uint, and CreateMsg
 * returns an empty instance.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_S2C_PushDancerGiftOpenInfo : GameMsgBase
	{
		public uint m_nGiftID;
		public GameMsg_S2C_PushDancerGiftOpenInfo() : base(GameMsgType.MSG_S2C_PushDancerGiftOpenInfo) { }

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nGiftID = DataIn.GetUInt();
			return true;
		}

		public static GameMsg_S2C_PushDancerGiftOpenInfo CreateMsg() {
			return new GameMsg_S2C_PushDancerGiftOpenInfo();
		}
	}
}
