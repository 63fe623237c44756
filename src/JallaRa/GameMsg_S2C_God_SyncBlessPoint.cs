/*
 * Incoming message carrying a single unsigned integer, which doDecode stores in m_nGodBlessPoint.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_God_SyncBlessPoint: GameMsgBase
	{
		public uint m_nGodBlessPoint;
		public GameMsg_S2C_God_SyncBlessPoint(): base(GameMsgType.MSG_S2C_God_SyncBlessPoint)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Read without a null check; the whole body is this one value.
			m_nGodBlessPoint= DataIn.GetUInt();
			return true;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_God_SyncBlessPoint();
		}
	}
}
