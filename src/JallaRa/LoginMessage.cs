/*
 * Defines two login-time server messages: one with no payload that asks the client to create a
 * role, and one that carries the error text when role creation fails.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa {
    //服务器通知客户端需要创建角色的消息
    public class GameMsg_S2C_RequireCreateRole : GameMsgBase {
        public GameMsg_S2C_RequireCreateRole() : base(GameMsgType.MSG_S2C_RequireCreateRole) {
        }

        /// <summary>
        /// No payload to read; the message type alone is the request.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn) {
            return true;
        }

        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_RequireCreateRole();
        }
    }

    //服务器发的创建角色失败消息
    public class GameMsg_S2C_CreateRoleFail : GameMsgBase {
        public string m_strError;

        public GameMsg_S2C_CreateRoleFail() : base(GameMsgType.MSG_S2C_CreateRoleFail) {
        }

        public override bool doDecode(NetReadBuffer DataIn) {
            // A null buffer leaves m_strError unset and still reports success.
            if (DataIn != null) m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_CreateRoleFail();
        }
    }
}
