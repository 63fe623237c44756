/*
 * Requests a change to one piece of information, chosen by a type byte and carried as a string. It
 * then decodes the reply, which holds a type byte and a string after a uint result code.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
	public class GameMsg_C2S_Master_ChangeInfo : GameMsgBase
	{
		public byte		m_nType;
		public string	m_strInfo;

		public GameMsg_C2S_Master_ChangeInfo()
			:base((int)GameMsgType.MSG_C2S_Master_ChangeInfo)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_nType);
			DataOut.PutString(m_strInfo);
			return true;
		}
	}

	public class GameMsg_S2C_Master_ChangeInfoRes : GameMsgBase
	{
		public uint		m_nMsgCode;
		public byte		m_nType;
		public string	m_strInfo;

		public GameMsg_S2C_Master_ChangeInfoRes()
			:base((int)GameMsgType.MSG_S2C_Master_ChangeInfoRes)
		{

		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			// A null buffer yields false and leaves every field at its default.
			if(DataIn != null)
			{
				m_nMsgCode = DataIn.GetUInt();
				m_nType = DataIn.GetByte();
				// The reply string is read with GetPerfixString after the type byte, so both
				// earlier reads must come first.
				m_strInfo = DataIn.GetPerfixString();
				return true;
			}
			return false;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_Master_ChangeInfoRes();
		}

	}
}
