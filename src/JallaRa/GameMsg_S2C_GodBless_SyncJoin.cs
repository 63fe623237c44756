/*
 * Decodes the notice that a role joined the blessing. It reads the 32-bit role ID first and then
 * its one-byte position, and that order must match the buffer.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_GodBless_SyncJoin : GameMsgBase
    {
        public uint m_nRoleID;
        public byte m_nBlessPos;
        
        public GameMsg_S2C_GodBless_SyncJoin()
            : base(GameMsgType.MSG_S2C_GodBless_SyncJoin)
        {


        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // With a null buffer false is returned and both fields keep their defaults.
            if( DataIn != null )
            {
                m_nRoleID = DataIn.GetUInt();
                m_nBlessPos = DataIn.GetByte();

                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GodBless_SyncJoin();
        }

    }
}
