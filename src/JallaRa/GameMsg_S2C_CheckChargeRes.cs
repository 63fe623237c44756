/*
 * Decodes the reply to a charge check: three uints, the result code, the charge ID and the account
 * ID, read in that order with no null check on the buffer.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;

namespace JallaRa
{
	public class GameMsg_S2C_CheckChargeRes : GameMsgBase
	{
		public uint		m_nMsgCode;
		public uint		m_nChargeID;
		public uint		m_nAccountID;

		public static GameMsg_S2C_CheckChargeRes CreateMsg()
		{
			return new GameMsg_S2C_CheckChargeRes();
		}

		public GameMsg_S2C_CheckChargeRes()
			: base((int)GameMsgType.MSG_ACCOUNT_S2C_CheckChargeRes )
		{

		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode			= DataIn.GetUInt();
			m_nChargeID			= DataIn.GetUInt();
            m_nAccountID        = DataIn.GetUInt();
			return true;
		}
    }

}
