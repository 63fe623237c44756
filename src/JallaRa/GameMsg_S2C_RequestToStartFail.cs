/*
 * Server start-failure reply. doDecode reads a byte cast to ERequestToStartRes, then a ushort
 * count and that many prefixed strings into a new m_listParam. m_listParam is null until doDecode
 * runs, and a count of zero leaves it empty but not null.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_RequestToStartFail : GameMsgBase
	{
		public GameMsg_S2C_RequestToStartFail() 
			: base(GameMsgType.MSG_S2C_RequestToStartFail)
		{}
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRes = (ERequestToStartRes)DataIn.GetByte();
			m_listParam = new List<string>();
			ushort count = DataIn.GetUShort();
			for (int i = 0; i < count; i++)
			{
				m_listParam.Add(DataIn.GetPerfixString());
			}
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_RequestToStartFail();
		}	

		public ERequestToStartRes m_nRes;
		public List<string>       m_listParam;
	}	
}
