/*
 * Decodes four consecutive uints in order: result code, start time, last stage ID and a count.
 * Because all four share one type, a layout change on the sender would go undetected here.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_CatWalk_InfoRes : GameMsgBase
    {	
		public uint m_nMsgCode;
		public uint m_nStartTime;
		public uint m_nLastStageID;
		public uint m_nNum;
		        public GameMsg_S2C_CatWalk_InfoRes()
            : base(GameMsgType.MSG_S2C_CatWalk_InfoRes)
        {
        }

		// 反序列化
        public override bool doDecode(NetReadBuffer DataIn)
        {
			m_nMsgCode = DataIn.GetUInt();
			m_nStartTime = DataIn.GetUInt();
			m_nLastStageID = DataIn.GetUInt();
			m_nNum = DataIn.GetUInt();
				            return true;
        }
		
		public static GameMsg_S2C_CatWalk_InfoRes CreateMsg()
		{
			return new GameMsg_S2C_CatWalk_InfoRes();
		}
    }
}
