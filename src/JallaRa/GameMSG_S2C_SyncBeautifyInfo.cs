/*
 * Decodes two server-to-client beautify messages. The full sync fills a nested BeautifyInfo from
 * the buffer and then reads four uint fields. The unlock notice reads a byte type and then a
 * ushort id. Each doDecode reads in the exact wire order and returns true without checking
 * anything.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa {
    public class GameMSG_S2C_SyncBeautifyInfo : GameMsgBase {
        /// <summary>
        /// Created together with the message so that doDecode can fill it in place. It must consume
        /// its own fields before the four uints that follow are read.
        /// </summary>
        public BeautifyInfo info = new BeautifyInfo();

        public uint m_nTheme;
        public uint m_nBackground;
        public uint m_nHorseCardID;
        public uint m_nBagBackground;

        public GameMSG_S2C_SyncBeautifyInfo() : base(GameMsgType.MSG_S2C_SyncBeautifyInfo) { }

        public static GameMsgBase CreateMsg() {
            return new GameMSG_S2C_SyncBeautifyInfo();
        }

        public override bool doDecode(NetReadBuffer DataIn) {
            info.doDecode(DataIn);
            m_nTheme = DataIn.GetUInt();
            m_nBackground = DataIn.GetUInt();
            m_nHorseCardID = DataIn.GetUInt();
            m_nBagBackground = DataIn.GetUInt();

            return true;
        }
    }

    public class MSG_S2C_NotifyUnlockBeautify : GameMsgBase {
        public byte type;
        public ushort id;

        public MSG_S2C_NotifyUnlockBeautify() : base(GameMsgType.MSG_S2C_NotifyUnlockBeautify) { }

        public static GameMsgBase CreateMsg() {
            return new MSG_S2C_NotifyUnlockBeautify();
        }

        public override bool doDecode(NetReadBuffer DataIn) {
            type = DataIn.GetByte();
            id = DataIn.GetUShort();
            return true;
        }
    }
}
