/*
 * Request for a roulette count reward; the quest group byte passed to the constructor is the only
 * value doEncode writes.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
	public class GameMsg_C2S_GetRouletteCountReward : GameMsgBase
	{
		private byte m_nQuestGroup;
		public GameMsg_C2S_GetRouletteCountReward(byte questGroup) : base(GameMsgType.MSG_C2S_GetRouletteCountReward) {
			m_nQuestGroup = questGroup;
		}

		public override bool doEncode(NetWriteBuffer DataOut) {
			DataOut.PutByte(m_nQuestGroup);
			return true;
		}
	}
}
