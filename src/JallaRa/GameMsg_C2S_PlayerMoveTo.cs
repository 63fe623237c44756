/*
 * Client request moving the player to a point; doEncode writes the X, Y and Z coordinates as three
 * floats in that order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_PlayerMoveTo : GameMsgBase
	{
		public float m_fPosX;
		public float m_fPosY;
		public float m_fPosZ;

		public GameMsg_C2S_PlayerMoveTo():base(GameMsgType.MSG_C2S_PlayerMoveTo)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutFloat(m_fPosX);
			DataOut.PutFloat(m_fPosY);
			DataOut.PutFloat(m_fPosZ);
			return true;
		}
	}
}
