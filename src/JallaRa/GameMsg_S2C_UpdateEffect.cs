/*
 * Server effect update for a role. doDecode reads the uint role ID, then the effect level as a
 * byte, the same width the client request uses.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_UpdateEffect : GameMsgBase
	{
		public GameMsg_S2C_UpdateEffect() 
			: base(GameMsgType.MSG_S2C_UpdateEffect)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRoleID = DataIn.GetUInt();
			m_nEffectLv = DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_UpdateEffect();
		}	

		public uint m_nRoleID;
		public byte m_nEffectLv;
	}	
}
