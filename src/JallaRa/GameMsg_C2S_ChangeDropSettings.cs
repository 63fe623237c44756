/*
 * Client request carrying two drop flags; doEncode writes m_bDropStars then m_bDropStarSign as
 * booleans, and that order is the layout the receiver reads.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_ChangeDropSettings : GameMsgBase
	{
		public bool			m_bDropStars;
        public bool			m_bDropStarSign;

		public GameMsg_C2S_ChangeDropSettings():base(GameMsgType.MSG_C2S_ChangeDropSettings)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutBool(m_bDropStars);
			DataOut.PutBool(m_bDropStarSign);
			return true;
		}
	}
}
