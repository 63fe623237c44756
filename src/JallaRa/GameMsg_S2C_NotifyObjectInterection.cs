/*
 * Server notice that a role interacted with an object; doDecode reads the role id as a uint, then
 * the same type, index and playerIndex sequence that the client request writes.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_NotifyObjectInterection : GameMsgBase
	{
		public uint					roleId;
		public EInteractionType		m_nType;
		public uint					index;
		public byte playerIndex;
		public GameMsg_S2C_NotifyObjectInterection() : base(GameMsgType.MSG_S2C_NotifyObjectInterection)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			roleId = DataIn.GetUInt();
			m_nType = (EInteractionType)DataIn.GetByte();
			index = DataIn.GetUInt();
			playerIndex = DataIn.GetByte();
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_NotifyObjectInterection(); }
	}

}
