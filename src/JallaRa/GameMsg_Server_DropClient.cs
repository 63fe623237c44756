/*
 * Decodes a single ushort error ID. The constructor is private, so CreateMsg is the only way to
 * build an instance; it passes GameMsg_Server_AntiIndulgence as its message type.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;


namespace JallaRa
{
    public class GameMsg_Server_DropClient : GameMsgBase
    {
		public ushort errorId;

        private GameMsg_Server_DropClient()
            : base(GameMsgType.GameMsg_Server_AntiIndulgence)
        {
        }

        // 反序列化
        public override bool doDecode(NetReadBuffer DataIn)
        {
			errorId = DataIn.GetUShort();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_Server_DropClient();
        }
    }
}
