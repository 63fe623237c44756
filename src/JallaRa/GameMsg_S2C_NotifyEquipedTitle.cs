/*
 * Decodes the notice that a role's equipped title changed, reading a 32-bit role ID followed by a
 * 16-bit title ID.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_NotifyEquipedTitle:GameMsgBase
    {
        public GameMsg_S2C_NotifyEquipedTitle():base(GameMsgType.MSG_S2C_NotifyRoleTitleChanged)
        {
        }

        public uint m_nRoleID;

        public ushort m_nCurTitleID;
        /// <summary>
        /// Unlike the sibling factories, this one returns the concrete message type.
        /// </summary>
        public static GameMsg_S2C_NotifyEquipedTitle CreateMsg()
        {
            return new GameMsg_S2C_NotifyEquipedTitle();
        }
        /// <summary>
        /// There is no null check: a null buffer throws on the first read, and otherwise success is
        /// reported.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_nCurTitleID = DataIn.GetUShort();

            return true;
        }

    }

}
