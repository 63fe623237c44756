using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 创建角色成功 / 角色数据 (S2C): named packets ("Attribute", "PlayerInfo", "SystemSetting", ...),
    /// each read by its own reader. Body: ushort packet count, then per packet its name (string),
    /// a ushort byte count and the bytes.
    /// </summary>
    public class GameMsg_S2C_CreateRoleSuc : GameMsgBase
    {
        private Dictionary<string, byte[]> m_Packets = new Dictionary<string, byte[]>();

        public GameMsg_S2C_CreateRoleSuc() : base(GameMsgType.MSG_S2C_CreateRoleSuc)
        {
        }

        /// <summary>
        /// A reader over the named packet, or null when the server sent none.
        /// </summary>
        public NetReadBuffer GetPacketBuffer(string name)
        {
            byte[] data;
            if (m_Packets.TryGetValue(name, out data))
            {
                return new NetReadBuffer(data);
            }
            return null;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                string name = DataIn.GetPerfixString();
                m_Packets[name] = DataIn.GetFixLenBytes() ?? new byte[0];
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CreateRoleSuc();
        }
    }
}
