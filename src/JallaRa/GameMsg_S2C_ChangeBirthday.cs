/*
 * Carries profile edits between client and server: a birthday-change reply, a signature change
 * request and reply, and a city change request and reply. Requests write one string with
 * PutString. Replies read a byte result and a string with GetPerfixString, and the birthday reply
 * adds a trailing byte. Constructors preset empty strings and zeros, so fields hold those values
 * until they are set or decoded.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	/// <summary>
	/// 修改生日返回
	/// </summary>
	public class GameMsg_S2C_ChangeBirthdayRes : GameMsgBase
	{
		public byte m_nRes;
		public string m_birthday;
        public byte m_constellation;
        public GameMsg_S2C_ChangeBirthdayRes()
            : base(GameMsgType.MSG_S2C_ChangeBirthdayRes)
		{
			m_nRes = 0;
			m_birthday = "";
            m_constellation = 0;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ChangeBirthdayRes();
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRes = DataIn.GetByte();
            // The string sits between the two bytes, so the constellation byte can only be read
            // after the string has been consumed.
            m_birthday = DataIn.GetPerfixString();
            m_constellation = DataIn.GetByte();
			return true;
		}
	}


	public class GameMsg_C2S_ChangeSignature : GameMsgBase
	{
		public string m_strChangeSignature;

		public GameMsg_C2S_ChangeSignature()
			: base(GameMsgType.MSG_C2S_ChangeSignature)
		{
			m_strChangeSignature = "";
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// Sends whatever the caller set; if the field was never assigned, the empty string
			// from the constructor is written.
			DataOut.PutString(m_strChangeSignature);
			return true;
		}
	}

	public class GameMsg_S2C_ChangeSignature : GameMsgBase
	{
		public byte m_nRes;
		public string m_str;

		public GameMsg_S2C_ChangeSignature()
			: base(GameMsgType.MSG_S2C_ChangeSignatureRes)
		{
			m_nRes = 0;
			m_str = "";
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ChangeSignature();
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRes = DataIn.GetByte();
			m_str = DataIn.GetPerfixString();
			return true;
		}
	}

	//转换市
	public class GameMsg_C2S_ChangeRoleCity : GameMsgBase
	{
		public string m_strChangeCity;

		public GameMsg_C2S_ChangeRoleCity()
			: base(GameMsgType.MSG_C2S_ChangeRoelCity)
		{
			m_strChangeCity = "";
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// Same single-string body as the signature request, using the city text.
			DataOut.PutString(m_strChangeCity);
			return true;
		}
    }
	//转换市返回
	public class GameMsg_S2C_ChangeRoleCityRes : GameMsgBase
	{
		public byte m_nRes;
		public string m_str;

		public GameMsg_S2C_ChangeRoleCityRes()
			: base(GameMsgType.MSG_S2C_ChangeRoleCityRes)
		{
			m_nRes = 0;
			m_str = "";
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ChangeRoleCityRes();
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Same layout as the signature reply: a byte result followed by a string.
			m_nRes = DataIn.GetByte();
            m_str = DataIn.GetPerfixString();
			return true;
		}
	}
}
