/*
 * Decodes a role's level change: the 32-bit role ID followed by a 16-bit level.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_UpdateRoleLevel : GameMsgBase
    {
        public uint m_nRoleID;
        public ushort m_nLevel;

        public GameMsg_S2C_UpdateRoleLevel()
	        :base(GameMsgType.MSG_S2C_UpdateRoleLevel)
	    {

	    }


		public override bool doDecode(NetReadBuffer DataIn)
		{
			// With a null buffer false is returned and the level stays at its default of zero.
			if ( DataIn != null )
			{
				m_nRoleID = DataIn.GetUInt();
                m_nLevel = DataIn.GetUShort();
				return true;
			}
			return false;
		}

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateRoleLevel();
        }

    }
}
