/*
 * Decodes a role's name color update as two 32-bit values, role ID first and color second.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_UpdateNameColor : GameMsgBase
    {
        public uint m_nRoleID;
        public uint m_nNameColor;

        public GameMsg_S2C_UpdateNameColor()
            :base(GameMsgType.MSG_S2C_UpdateNameColor)
        {

        }

        /// <summary>
        /// Both values are read in fixed order with no null guard, and success is always reported.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_nNameColor = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateNameColor();
        }
    }
}
