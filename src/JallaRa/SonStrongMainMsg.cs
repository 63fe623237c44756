/*
 * Sends a single bool setting and decodes the server's result code followed by the value the
 * server reports. The request's field is private and is set only in its constructor, so the value
 * to send must be known when the message is built.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa {
    /// <summary>
    /// 改变是否消耗全部体力的战斗
    /// </summary>
    public class GameMsg_C2S_Fight_ChangeConsumeAll : GameMsgBase {
        private bool m_bConsumeA1l = false;
        public GameMsg_C2S_Fight_ChangeConsumeAll(bool ConsumeA1l) : base(GameMsgType.MSG_C2S_Fight_ChangeConsumeAll) {
            m_bConsumeA1l = ConsumeA1l;
        }

        public override bool doEncode(NetWriteBuffer DataOut) {
            DataOut.PutBool(m_bConsumeA1l);
            return true;
        }
    }

    /// <summary>
    /// 改变是否消耗全部体力的战斗
    /// </summary>
    public class GameMsg_S2C_Fight_ChangeConsumeAllRes : GameMsgBase {
        public uint m_nMsgCode = 0; //返回编码
        public bool m_bConsumeA1l = false;

        public GameMsg_S2C_Fight_ChangeConsumeAllRes() : base(GameMsgType.MSG_S2C_Fight_ChangeConsumeAllRes) { }
        /// <summary>
        /// Reads the code before the flag. Callers can compare the returned flag with the value
        /// they sent to see what the server applied.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn) {
            m_nMsgCode = DataIn.GetUInt();
            m_bConsumeA1l = DataIn.GetBool();
            return true;
        }
        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_Fight_ChangeConsumeAllRes();
        }
    }
}
