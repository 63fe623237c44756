/*
 * Sends a dismiss request with an empty body, since doEncode writes nothing. It decodes a reply of
 * one uint result code and returns false without reading when the buffer is null.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
	public class GameMsg_C2S_Master_Dismiss : GameMsgBase
	{
		public GameMsg_C2S_Master_Dismiss()
			:base((int)GameMsgType.MSG_C2S_Master_Dismiss)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
	}

	public class GameMsg_S2C_Master_DismissRes : GameMsgBase
	{
		public uint m_nMsgCode;

		public GameMsg_S2C_Master_DismissRes()
			:base((int)GameMsgType.MSG_S2C_Master_DismissRes)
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
			return new GameMsg_S2C_Master_DismissRes();
		}

	}
}
