/*
 * Decodes a role's sprite details: a 32-bit role ID, a 32-bit type ID, then the name read through
 * GetPerfixString.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_SyncSpriteInfo : GameMsgBase
    {
        public uint m_nRoleId;
        public uint m_nTypeID;
        public string m_strSpriteName;
        
        public GameMsg_S2C_SyncSpriteInfo()
            : base(GameMsgType.MSG_S2C_SyncSpriteInfo)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // With a null buffer false is returned and all three fields keep their defaults, with
            // the name left null.
            if( DataIn != null )
            {
                m_nRoleId = DataIn.GetUInt();
                m_nTypeID = DataIn.GetUInt();
                m_strSpriteName = DataIn.GetPerfixString();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncSpriteInfo();
        }

    }
}
