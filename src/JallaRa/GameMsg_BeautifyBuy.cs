/*
 * Pairs a client purchase request, written as a byte type followed by a ushort id, with the
 * server's reply, which doDecode reads as a single uint result code.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa {
    public class GameMsg_C2S_BeautifyBuy : GameMsgBase {
        public byte type;
        public ushort id;

        public GameMsg_C2S_BeautifyBuy() : base(GameMsgType.MSG_C2S_BeautifyBuy) { }

        public override bool doEncode(NetWriteBuffer DataOut) {
            // The widths and order here (one byte, then a ushort) must match what the reader of
            // this message expects, or the id is misread.
            DataOut.PutByte(type);
            DataOut.PutUShort(id);
            return true;
        }
    }

    public class GameMsg_S2C_BeautifyBuyRes : GameMsgBase {
        public uint code;

        public GameMsg_S2C_BeautifyBuyRes() : base(GameMsgType.MSG_S2C_BeautifyBuyRes) { }

        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_BeautifyBuyRes();
        }

        public override bool doDecode(NetReadBuffer DataIn) {
            code = DataIn.GetUInt();
            return true;
        }
    }
}
