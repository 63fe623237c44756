/*
 * Pairs an empty request with a reply holding only a uint result code, which the CreateMsg
 * instance receives through doDecode.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	/// <summary>
	/// 随机情侣任务
	/// </summary>
	public class GameMsg_C2S_RandCoupleQuest : GameMsgBase
	{
		public GameMsg_C2S_RandCoupleQuest() : base(GameMsgType.MSG_C2S_RandCoupleQuest)
        {

        }

		/// <summary>
		/// Writes no payload fields and reports success unconditionally.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
        {
			return true;
        }
	}

	public class GameMsg_S2C_RandCoupleQuestRes : GameMsgBase
	{
		public uint m_nMsgCode;

		public GameMsg_S2C_RandCoupleQuestRes() : base(GameMsgType.MSG_S2C_RandCoupleQuestRes)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			return true;			
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_RandCoupleQuestRes();
		}
	}
}
