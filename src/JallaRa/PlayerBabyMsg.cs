/*
 * Lets the client toggle a view flag and decode the server's answer, which also names the role the
 * change applies to. The request takes the flag in its constructor and writes it as one bool. The
 * response decodes the code, the role ID and the flag in that order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa {
    public class GameMsg_C2S_ChangeBabyView : GameMsgBase {
        public bool m_bBabyView = false; //宝宝状态

        public GameMsg_C2S_ChangeBabyView(bool bBabyView) : base(GameMsgType.MSG_C2S_ChangeBabyView) {
            m_bBabyView = bBabyView;
        }

        public override bool doEncode(NetWriteBuffer DataOut) {
            DataOut.PutBool(m_bBabyView);
            return true;
        }
    }

    public class GameMsg_S2C_ChangeBabyViewRes : GameMsgBase {
        public uint m_nMsgCode = 0; //返回编码
        public uint m_nRoleID = 0; //角色ID
        public bool m_bBabyView = false; //宝宝状态

        public GameMsg_S2C_ChangeBabyViewRes() : base(GameMsgType.MSG_S2C_ChangeBabyViewRes) { }
        public override bool doDecode(NetReadBuffer DataIn) {
            m_nMsgCode = DataIn.GetUInt();
            m_nRoleID = DataIn.GetUInt();
            m_bBabyView = DataIn.GetBool();
            return true;
        }
        /// <summary>
        /// Returns a blank response for the network layer to fill through doDecode.
        /// </summary>
        public static GameMsg_S2C_ChangeBabyViewRes CreateMsg() {
            return new GameMsg_S2C_ChangeBabyViewRes();
        }
    }
}
