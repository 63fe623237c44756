/*
 * Decodes the server's ad-gift sync message. GameMsg_S2C_SyncADGiftInfo owns one ActivityADGifit
 * and passes the buffer to it, which reads two uint times and then a byte reward count, in that
 * order.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class ActivityADGifit
	{
		public uint m_nOpenTime;
		public uint m_nEndTime;
		public byte m_nRewardNum;
		public byte m_nAdNum;

		public bool doDecode(NetReadBuffer DataIn) {
			m_nOpenTime = DataIn.GetUInt();
			m_nEndTime = DataIn.GetUInt();
			m_nRewardNum = DataIn.GetByte();
			return true;
		}
	}
	
	public class GameMsg_S2C_SyncADGiftInfo : GameMsgBase
	{
		/// <summary>
		/// Created with the message and filled in place by doDecode.
		/// </summary>
		public ActivityADGifit m_adGift = new ActivityADGifit();

		public GameMsg_S2C_SyncADGiftInfo() : base(GameMsgType.MSG_S2C_SyncADGiftInfo) { }

		public override bool doDecode(NetReadBuffer DataIn) {
			m_adGift.doDecode(DataIn);
			return true;
		}
		public static GameMsg_S2C_SyncADGiftInfo CreateMsg() {
			return new GameMsg_S2C_SyncADGiftInfo();
		}
	}
}
