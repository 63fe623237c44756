/*
 * Server reply confirming a dance settings change; doDecode hands the whole payload to the
 * m_danceInfo instance, so its field order governs the layout.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeDanceInfoSuc : GameMsgBase
	{
		public DanceInfo m_danceInfo = new DanceInfo();

		public GameMsg_S2C_ChangeDanceInfoSuc() : base(GameMsgType.MSG_S2C_ChangeDanceInfoSuc)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_danceInfo.doDecode(DataIn);
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_ChangeDanceInfoSuc(); }
	}
}
