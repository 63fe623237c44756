/*
 * Requests entry to a spot of a given type at a given position, then decodes the sender's result
 * and a broadcast naming which role entered where. In both directions the type travels as a single
 * byte cast to and from EWorldTourTaikoType, and the position is a byte. After the type and
 * position, the response also returns three carried amounts.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa {
    public class GameMsg_C2S_EnterTaiko : GameMsgBase {
        public byte m_nType = 0;
        public byte m_nPos = 0; //磨脸位置
        /// <summary>
        /// The enum is narrowed to one byte here. The decoders below turn that byte back into the
        /// enum with a plain cast.
        /// </summary>
        public GameMsg_C2S_EnterTaiko(EWorldTourTaikoType type, byte pos) : base(GameMsgType.MSG_C2S_EnterTaiko) {
            m_nType = (byte)type;
            m_nPos = pos;
        }

        public override bool doEncode(NetWriteBuffer DataOut) {
            DataOut.PutByte(m_nType);
            DataOut.PutByte(m_nPos);
            return true;
        }
    }

    public class GameMsg_S2C_EnterTaikoRes : GameMsgBase {
        public uint m_nMsgCode = 0;
        public EWorldTourTaikoType m_nType;
        public byte m_nPos = 0;
        public uint m_nCurSoul = 0; //当前携带魂
        public ushort m_nCurSakura = 0; //当前携带彩蛋
        public ushort m_nCurRainBow = 0; //当前携带彩虹豆

        public GameMsg_S2C_EnterTaikoRes() : base(GameMsgType.MSG_S2C_EnterTaikoRes) { }
        public override bool doDecode(NetReadBuffer DataIn) {
            m_nMsgCode = DataIn.GetUInt();
            // A byte with no matching EWorldTourTaikoType member still casts without error, so
            // callers see whatever number the server sent.
            m_nType = (EWorldTourTaikoType)DataIn.GetByte();
            m_nPos = DataIn.GetByte();
            m_nCurSoul = DataIn.GetUInt();
            // The first carried amount is a uint but these last two are ushorts. Reading them at
            // the wrong width would misalign everything after them.
            m_nCurSakura = DataIn.GetUShort();
            m_nCurRainBow = DataIn.GetUShort();
            return true;
        }
        public static GameMsg_S2C_EnterTaikoRes CreateMsg() {
            return new GameMsg_S2C_EnterTaikoRes();
        }
    }

    public class GameMsg_S2C_NotifyEnterTaiko : GameMsgBase {
        public uint m_nRoleID = 0;
        public EWorldTourTaikoType m_nType;
        public byte m_nPos = 0; //磨脸位置

        public GameMsg_S2C_NotifyEnterTaiko() : base(GameMsgType.MSG_S2C_NotifyEnterTaiko) { }
        public override bool doDecode(NetReadBuffer DataIn) {
            m_nRoleID = DataIn.GetUInt();
            m_nType = (EWorldTourTaikoType)DataIn.GetByte();
            m_nPos = DataIn.GetByte();
            return true;
        }
        public static GameMsg_S2C_NotifyEnterTaiko CreateMsg() {
            return new GameMsg_S2C_NotifyEnterTaiko();
        }
    }
}
