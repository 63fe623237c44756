/*
 * Decodes a reply carrying only a uint result code. CreateMsg returns a new, empty instance for
 * each incoming message, ready to be decoded.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_CatWalk_ActionRes : GameMsgBase
    {	
		public uint m_nMsgCode;
				        public GameMsg_S2C_CatWalk_ActionRes()
            : base(GameMsgType.MSG_S2C_CatWalk_ActionRes)
        {
        }

		// 反序列化
        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nMsgCode = DataIn.GetUInt();
				            return true;
        }
		
		public static GameMsg_S2C_CatWalk_ActionRes CreateMsg()
		{
			return new GameMsg_S2C_CatWalk_ActionRes();
		}
    }
}
