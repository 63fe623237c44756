/*
 * Sets a city area by sending one byte, then decodes a reply holding a uint result code followed
 * by the area byte.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
	public class GameMsg_C2S_Master_SetCityInfo : GameMsgBase
	{
		public byte		m_nAreaID;

		public GameMsg_C2S_Master_SetCityInfo()
			:base((int)GameMsgType.MSG_C2S_Master_SetCityInfo)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_nAreaID);
			return true;
		}
	}

	public class GameMsg_S2C_Master_SetCityInfoRes : GameMsgBase
	{
		public uint		m_nMsgCode;
		public byte		m_nAreaID;

		public GameMsg_S2C_Master_SetCityInfoRes()
			:base((int)GameMsgType.MSG_S2C_Master_SetCityInfoRes)
		{

		}

		/// <summary>
		/// A null buffer returns false before any field is read.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			if(DataIn != null)
			{
				m_nMsgCode = DataIn.GetUInt();
				// The area byte comes after the result code, so the two reads must stay in this
				// order.
				m_nAreaID = DataIn.GetByte();
				return true;
			}
			return false;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_Master_SetCityInfoRes();
		}

	}
}
