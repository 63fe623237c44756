/*
 * Sends a request pairing an action ID with a baby ID, then decodes the server's result. The
 * result is a one-byte value cast to EExecuteActionRes, followed by both IDs in the same order the
 * request writes them.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa {
    /// <summary>
    /// 派遣角色
    /// </summary>
    public class GameMsg_C2S_BabyExecuteAction : GameMsgBase {
        public uint m_nActionID = 0;
        public uint m_nBabyID = 0;
        /// <summary>
        /// The constructor takes the baby ID first, but doEncode writes the action ID first. The
        /// server reads the wire order, not the argument order.
        /// </summary>
        public GameMsg_C2S_BabyExecuteAction(uint babyID, uint actionID)
            : base(GameMsgType.MSG_C2S_BabyExecuteAction) {
            m_nActionID = actionID;
            m_nBabyID = babyID;
        }

        public override bool doEncode(NetWriteBuffer DataOut) {
            DataOut.PutUInt(m_nActionID);
            DataOut.PutUInt(m_nBabyID);
            return true;
        }
    }

    /// <summary>
    /// 派遣角色返回
    /// </summary>
    public class GameMsg_S2C_BabyExecuteActionRes : GameMsgBase {
        public EExecuteActionRes m_nRes;
        public uint m_nActionID = 0;
        public uint m_nBabyID = 0;
        public static GameMsg_S2C_BabyExecuteActionRes CreateMsg() {
            return new GameMsg_S2C_BabyExecuteActionRes();
        }
        public GameMsg_S2C_BabyExecuteActionRes() : base(GameMsgType.MSG_S2C_BabyExecuteActionRes) { }
        public override bool doDecode(NetReadBuffer DataIn) {
            // The result is a single byte. A value with no matching EExecuteActionRes member still
            // casts without error.
            m_nRes = (EExecuteActionRes)DataIn.GetByte();
            m_nActionID = DataIn.GetUInt();
            m_nBabyID = DataIn.GetUInt();
            return true;
        }
    }
}
