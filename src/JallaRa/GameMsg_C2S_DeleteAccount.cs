/*
 * Sends a request whose whole body is the single string m_strPUID, written by doEncode after the
 * base constructor sets the DeleteAccount message type.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;


namespace JallaRa
{
	public class GameMsg_C2S_DeleteAccount : GameMsgBase
	{
        public string m_strPUID;


        public GameMsg_C2S_DeleteAccount( string strPUID )
            : base((int)GameMsgType.MSG_Account_C2S_DeleteAccount)
		{
            this.m_strPUID = strPUID;
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
            DataOut.PutString( m_strPUID );
			return true;
		}
    }

}
