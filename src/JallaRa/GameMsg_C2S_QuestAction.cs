/*
 * Encodes a quest action as a byte action code followed by a uint value; the class only encodes.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_QuestAction : GameMsgBase
	{
		public byte m_nQuestAction;
		public uint m_nValue;
		public GameMsg_C2S_QuestAction(): base(GameMsgType.MSG_C2S_QuestAction)
        {

        }

		public override bool doEncode(NetWriteBuffer DataOut)
        {
			DataOut.PutByte(m_nQuestAction);
			DataOut.PutUInt(m_nValue);
			return true;
        }
	}
}
