/*
 * Builds the client request carrying a charge ID, a device ID string and an iOS flag.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
	public class GameMsg_C2S_CheckCharge : GameMsgBase
	{
		public uint m_nChargeID;
		public string m_strDeviceID;
		public bool m_bIOS;
		public GameMsg_C2S_CheckCharge( uint chargeID, string deviceID, bool isIOS  )
            : base((int)GameMsgType.MSG_ACCOUNT_C2S_CheckCharge)
		{
            m_nChargeID = chargeID;
            m_strDeviceID = deviceID;
            m_bIOS = isIOS;

        }
		/// <summary>
		/// Writes uint, string, bool in that fixed order; reordering these calls changes the wire
		/// layout the server reads.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
            DataOut.PutUInt(m_nChargeID);
            DataOut.PutString(m_strDeviceID);
            DataOut.PutBool(m_bIOS);
			return true;
		}
    }

}
