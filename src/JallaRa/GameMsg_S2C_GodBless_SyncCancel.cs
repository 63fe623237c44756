/*
 * Decodes the server notice that one role cancelled its blessing. The only payload is an unsigned
 * 32-bit role ID, and CreateMsg hands out a fresh instance for each decode.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_GodBless_SyncCancel : GameMsgBase
    {
        public uint m_nRoleID;  // 取消信仰的人ID

        public GameMsg_S2C_GodBless_SyncCancel()
            : base(GameMsgType.MSG_S2C_GodBless_SyncCancel)
        {


        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // With a null buffer nothing is read, false is returned and m_nRoleID stays at its
            // default of zero.
            if( DataIn != null )
            {
                m_nRoleID = DataIn.GetUInt();
                return true;
            }

            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GodBless_SyncCancel();
        }

    }
}
