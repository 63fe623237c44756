/*
 * Requests info with an empty body, then decodes a reply of a uint result code followed by a
 * MasterInfo.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
	public class GameMsg_C2S_Master_Info : GameMsgBase
	{
		public GameMsg_C2S_Master_Info()
			:base((int)GameMsgType.MSG_C2S_Master_Info)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
	}

	public class GameMsg_S2C_Master_InfoRes : GameMsgBase
	{
		public uint				m_nMsgCode;
		public MasterInfo		m_MasterInfo;

		public GameMsg_S2C_Master_InfoRes()
			:base((int)GameMsgType.MSG_S2C_Master_InfoRes)
		{

		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			if(DataIn != null)
			{
				m_nMsgCode = DataIn.GetUInt();
				// A fresh MasterInfo is built on each decode and fills itself from the bytes after
				// the result code.
				m_MasterInfo = new MasterInfo();
				m_MasterInfo.doDecode(DataIn);
				return true;
			}
			return false;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_Master_InfoRes();
		}

	}
}
