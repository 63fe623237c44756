/*
 * Defines the message bodies for entering or leaving a hot spring. The client sends an enter/leave
 * flag plus a position. The server answers the sender with a result code, an experience figure and
 * the resulting state, and separately broadcasts a role's state and position. Each class writes or
 * reads its fields in declaration order, and that order must match the server's layout.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using UnityEngine;

namespace JallaRa {
    //进/退温泉
    public class GameMsg_C2S_EnterHotSpring : GameMsgBase {
        public bool m_bEnter = false;
        public float m_nPosX = 0f;
        public float m_nPosY = 0f;
        public float m_nPosZ = 0f;
        public GameMsg_C2S_EnterHotSpring() : base(GameMsgType.MSG_C2S_EnterHotSpring) { }

        /// <summary>
        /// Writes the flag first, then X, Y, Z. The notify message below reads the same
        /// flag-then-coordinates sequence, but only after a leading role ID.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut) {
            DataOut.PutBool(m_bEnter);
            DataOut.PutFloat(m_nPosX);
            DataOut.PutFloat(m_nPosY);
            DataOut.PutFloat(m_nPosZ);
            return true;
        }
    }
    /// <summary>
    /// 进入温泉回包
    /// </summary>
    public class GameMsg_S2C_EnterHotSpringRes : GameMsgBase {
        public uint m_nMsgCode = 0; //返回编码
        public uint m_nDailyExp = 0; //温泉经验
        public bool m_bEnter = false; //进退状态

        public GameMsg_S2C_EnterHotSpringRes() : base(GameMsgType.MSG_S2C_EnterHotSpringRes) { }
        /// <summary>
        /// Reads the code, the experience value and the state in that order. Swapping any two reads
        /// would misalign every field after them.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn) {
            m_nMsgCode = DataIn.GetUInt();
            m_nDailyExp = DataIn.GetUInt();
            m_bEnter = DataIn.GetBool();
            return true;
        }
        /// <summary>
        /// Returns a fresh, unfilled instance for the network layer to populate through doDecode.
        /// </summary>
        public static GameMsg_S2C_EnterHotSpringRes CreateMsg() {
            return new GameMsg_S2C_EnterHotSpringRes();
        }
    }

    public class GameMsg_S2C_NotifyEnterHotSpring : GameMsgBase {

        public uint m_nRoleID = 0;
        public bool m_bEnter = false; //进退状态
        public float m_nPosX = 0f;
        public float m_nPosY = 0f;
        public float m_nPosZ = 0f;

        public GameMsg_S2C_NotifyEnterHotSpring() : base(GameMsgType.MSG_S2C_NotifyEnterHotSpring) { }
        public override bool doDecode(NetReadBuffer DataIn) {
            m_nRoleID = DataIn.GetUInt();
            m_bEnter = DataIn.GetBool();
            m_nPosX = DataIn.GetFloat();
            m_nPosY = DataIn.GetFloat();
            m_nPosZ = DataIn.GetFloat();
            return true;
        }
        public static GameMsg_S2C_NotifyEnterHotSpring CreateMsg() {
            return new GameMsg_S2C_NotifyEnterHotSpring();
        }
    }

}
