/*
 * Defines the account messages for renaming a role and changing its birthday, both sent by the
 * client, plus the server's rename reply. The client messages write their fields in doEncode in
 * declaration order. The reply reads its fields in doDecode, and CreateMsg returns an empty
 * instance for it to fill.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa {
    public class GameMsg_C2S_ChangeRoleName : GameMsgBase {
        public string m_strRoleName;
        public bool m_bUseCard;

        public GameMsg_C2S_ChangeRoleName() : base(GameMsgType.MSG_C2S_ChangeRoleName) {
            m_strRoleName = "";
            m_bUseCard = false;
        }

        /// <summary>
        /// The name goes first and the card flag second; the reader relies on this order.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut) {
            DataOut.PutString(m_strRoleName);
            DataOut.PutBool(m_bUseCard);
            return true;
        }
    }

    public class GameMsg_S2C_ChangeRoleNameRes : GameMsgBase {
        public uint m_nMsgCode;
        public string m_strName;
        public GameMsg_S2C_ChangeRoleNameRes()
        : base(GameMsgType.MSG_S2C_ChangeRoleNameRes) { }

        public override bool doDecode(NetReadBuffer DataIn) {

            // The result code comes before the name, so these two reads must stay in this order.
            m_nMsgCode = DataIn.GetUInt();
            m_strName = DataIn.GetPerfixString(); 
            return true;
        }

        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_ChangeRoleNameRes();
        }
    }

    public class GameMsg_C2S_ChangeBirthday : GameMsgBase {
        public string m_szYear;
        public string m_szMonth;
        public string m_szDay;

        public GameMsg_C2S_ChangeBirthday()
        : base(GameMsgType.MSG_C2S_ChangeBirthday) {
            m_szYear = "";
            m_szMonth = "";
            m_szDay = "";
        }

        /// <summary>
        /// Year, month and day travel as three separate strings in that order, not as one date
        /// value.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut) {
            DataOut.PutString(m_szYear);
            DataOut.PutString(m_szMonth);
            DataOut.PutString(m_szDay);
            return true;
        }
    }
}
