/*
 * Pairs a client request carrying one state byte with a server broadcast reporting a role ID and a
 * state byte. The request's byte is private and set only by its constructor, so it cannot change
 * after the message is created.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa {
    public class GameMsg_S2C_NotifyAwakenStart : GameMsgBase {
        public uint roleId = 0;
        public byte awakenSate = 0;
        public GameMsg_S2C_NotifyAwakenStart() : base(GameMsgType.MSG_S2C_NotifyAwakenStart) { }
        /// <summary>
        /// Reads the role ID first as a uint, then the state byte.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn) {
            roleId = DataIn.GetUInt();
            awakenSate = DataIn.GetByte();
            return true;
        }
        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_NotifyAwakenStart();
        }
    }

    public class GameMsg_C2S_AwakenStart : GameMsgBase {
        private byte m_awakenSate = 0;

        public GameMsg_C2S_AwakenStart(byte awakenSate) : base(GameMsgType.MSG_C2S_AwakenStart) {
            m_awakenSate = awakenSate;
        }

        public override bool doEncode(NetWriteBuffer DataOut) {
            DataOut.PutByte(m_awakenSate);
            return true;
        }
    }
}
