/*
 * Server result of a drop settings change; doDecode reads a single byte as EChangeDropSettingsRes,
 * and CreateMsg supplies a new instance for each incoming message.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ChangeDropSettingsRes : GameMsgBase
	{
		public EChangeDropSettingsRes	m_nRes;

		public GameMsg_S2C_ChangeDropSettingsRes() : base(GameMsgType.MSG_S2C_ChangeDropSettingsRes)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRes = (EChangeDropSettingsRes)DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_ChangeDropSettingsRes(); }
	}
}
