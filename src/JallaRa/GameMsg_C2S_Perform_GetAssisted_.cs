/*
 * Sends an empty request and decodes the reply into an array of uint role IDs, prefixed in the
 * stream by a ushort count.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 演奏会获取被协助的精灵消息
    /// </summary>
    public class GameMsg_C2S_Perform_GetAssisted : GameMsgBase
    {
        public GameMsg_C2S_Perform_GetAssisted() : base(GameMsgType.MSG_C2S_Perform_GetAssisted)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /// <summary>
    /// 演奏会获取被协助的精灵回应
    /// </summary>
    public class GameMsg_S2C_Perform_GetAssistedRes : GameMsgBase
    {
        public uint[] m_setRoleID;

        public GameMsg_S2C_Perform_GetAssistedRes() : base(GameMsgType.MSG_S2C_Perform_GetAssistedRes)
        {
        }
        
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The array is allocated at the count before any read, so a count of 3 yields three
            // IDs in order and a count of 0 yields an empty array rather than null.
            ushort IDCount = DataIn.GetUShort();
            m_setRoleID = new uint[IDCount];
            for (int i = 0; i < IDCount; i++)
            {
                m_setRoleID[i] = DataIn.GetUInt();
            }
            return true;
        }
        
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Perform_GetAssistedRes();
        }
    }
}
