/*
 * Server reply to an action request. doDecode reads a byte cast to EExecuteActionRes, then a uint
 * into m_nRefuse; the byte must come first.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_ExecuteActionRes : GameMsgBase
	{
		public GameMsg_S2C_ExecuteActionRes() 
			: base(GameMsgType.MSG_S2C_ExecuteActionRes)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRes = (EExecuteActionRes)DataIn.GetByte();
			m_nRefuse = DataIn.GetUInt();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ExecuteActionRes();
		}	

		public EExecuteActionRes m_nRes;
		public uint          m_nRefuse;
	}	
}
