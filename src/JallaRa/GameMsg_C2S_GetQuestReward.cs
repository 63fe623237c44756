/*
 * Requests a reward for a uint activeness score and decodes a reply that carries a uint result
 * code followed by a uint activeness score.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_GetQuestReward : GameMsgBase
	{
		public uint m_nActivenessScore;

		public GameMsg_C2S_GetQuestReward() : base(GameMsgType.MSG_C2S_GetQuestReward)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nActivenessScore);
			return true;
		}

	}

	public class GameMsg_S2C_GetQuestRewardRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint m_nActivenessScore;
		public GameMsg_S2C_GetQuestRewardRes() : base(GameMsgType.MSG_S2C_GetQuestRewardRes)
		{
		}
		/// <summary>
		/// The result code is read before the score, which matches the order the two uints arrive
		/// in.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			m_nActivenessScore = DataIn.GetUInt();
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_GetQuestRewardRes();
		}
	}
}
