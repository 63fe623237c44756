/*
 * Server preparation message. doDecode decodes a DanceInfo first, then a prefixed string into
 * m_strCheckCode, so the string is read only after DanceInfo's bytes.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_Preparing : GameMsgBase
	{
		public GameMsg_S2C_Preparing() 
			: base(GameMsgType.MSG_S2C_Preparing)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_info = new DanceInfo();
			m_info.doDecode(DataIn);
			m_strCheckCode = DataIn.GetPerfixString();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_Preparing();
		}	

		public DanceInfo m_info;
		public string m_strCheckCode;
	}	
}
