/*
 * Popup order exchange. The client sends an empty request. The reply reads a uint message code, a
 * change flag and the next check time, then hands the rest of the buffer to m_nTagPop and then
 * m_nPopTimes.
 */
namespace JallaRa
{
    // 客户端请求弹窗顺序
	public class GameMsg_C2S_PushPopConfig: Network.GameMsgBase
	{
        public GameMsg_C2S_PushPopConfig ():base(Network.GameMsgType.MSG_C2S_PushPopConfig)
		{
		}

		public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
		{
			return true;
		}
	}

    // 服务器推送弹窗顺序信息
	public class GameMsg_S2C_PushPopConfigRes: Network.GameMsgBase
	{
        public uint m_nMsgCode;
        public TagPopConfig m_nTagPop = new TagPopConfig();
        public PopTimesConfig m_nPopTimes = new PopTimesConfig();
        public bool m_bChange;                                          // 进入界面之后弹窗顺序是否发生了变动
        public uint m_nNextUpdateTime;                                  // 下一次次弹窗顺序检查的时间
		
		public GameMsg_S2C_PushPopConfigRes():
			base(Network.GameMsgType.MSG_S2C_PushPopConfigRes)
		{
        }

        public static GameMsg_S2C_PushPopConfigRes CreateMsg()
        {
            return new GameMsg_S2C_PushPopConfigRes();
        }

        public override bool doDecode (Network.Utility.NetReadBuffer DataIn)
		{
            // The scalar fields come first on the wire even though the two config objects are
            // declared before them; the read order, not the field order, defines the layout.
            m_nMsgCode = DataIn.GetUInt();
            m_bChange = DataIn.GetBool();
            m_nNextUpdateTime = DataIn.GetUInt();
            m_nTagPop.doDecode(DataIn);
            m_nPopTimes.doDecode(DataIn);
            return true;
		}
	}
}
