/*
 * Decodes the notice that a role threw soap, carrying only that role's 32-bit ID.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_NotifyThrowSoap : GameMsgBase
    {
        public uint m_nRoleID;

        public GameMsg_S2C_NotifyThrowSoap() : base(GameMsgType.MSG_S2C_NotifyThrowSoap)
        {

        }

        /// <summary>
        /// There is no null guard; a null buffer throws on the read rather than producing false.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NotifyThrowSoap();
        }
    }

}
