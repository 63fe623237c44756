/*
 * Server notice that a role moved: doDecode reads the role id as a uint, then X, Y and Z as
 * floats, matching the client move request with the id in front.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_PlayerMoveTo : GameMsgBase
	{
		public uint m_nRoleID;
		public float m_fPosX;
		public float m_fPosY;
		public float m_fPosZ;

		public GameMsg_S2C_PlayerMoveTo():base(GameMsgType.MSG_S2C_PlayerMoveTo)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRoleID = DataIn.GetUInt();
			m_fPosX = DataIn.GetFloat();
			m_fPosY = DataIn.GetFloat();
			m_fPosZ = DataIn.GetFloat();

			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_PlayerMoveTo(); }
	}
}
