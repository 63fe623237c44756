/*
 * Decodes the account deletion reply as two uints, a result code then an account ID, read in that
 * order. CreateMsg returns a fresh, empty instance for decoding.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_DeleteAccountRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint m_nAccountID;
		
		public static GameMsg_S2C_DeleteAccountRes CreateMsg( )
		{
			return new GameMsg_S2C_DeleteAccountRes();
		}
		
		public GameMsg_S2C_DeleteAccountRes( )
            :base((int)GameMsgType.MSG_Account_S2C_DeleteAccountRes )
		{

		}
		
		public override bool doDecode( NetReadBuffer DataIn )
		{
			m_nMsgCode			= DataIn.GetUInt();
			m_nAccountID			= DataIn.GetUInt();
			return true;
		}
    }

}
