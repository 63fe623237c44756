/*
 * Sends a create request carrying only a name string, and decodes a reply holding one uint result
 * code. Decoding returns false if the buffer is null.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
	public class GameMsg_C2S_Master_Create : GameMsgBase
	{
		public string		m_strName;

		public GameMsg_C2S_Master_Create()
			:base((int)GameMsgType.MSG_C2S_Master_Create)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// The name is the entire request body.
			DataOut.PutString(m_strName);
			return true;
		}
	}

	public class GameMsg_S2C_Master_CreateRes : GameMsgBase
	{
		public uint		m_nMsgCode;

		public GameMsg_S2C_Master_CreateRes()
			:base((int)GameMsgType.MSG_S2C_Master_CreateRes)
		{

		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			if(DataIn != null)
			{
				m_nMsgCode = DataIn.GetUInt();
				return true;
			}
			return false;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_Master_CreateRes();
		}

	}
}
