/*
 * Decodes a role's star-skill state as a 32-bit role ID followed by a one-byte value.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_SyncSpriteStarSkill : GameMsgBase
    {
        public uint m_nRoleID;
        /// <summary>
        /// The field is kept as a raw byte rather than a bool, so any value from 0 to 255 is
        /// preserved as read.
        /// </summary>
        public byte m_nUsingStarSkill;
        
        public GameMsg_S2C_SyncSpriteStarSkill()
            : base(GameMsgType.MSG_S2C_SyncSpriteStarSkill)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // With a null buffer false is returned and neither field is written.
            if( DataIn != null )
            {
                m_nRoleID = DataIn.GetUInt();
                m_nUsingStarSkill = DataIn.GetByte();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncSpriteStarSkill();
        }

    }
}
