/*
 * Decodes a role's rename: the 32-bit role ID followed by the new name read through
 * GetPerfixString.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_UpdateRoleName : GameMsgBase
    {
        public uint m_nRoleID;
        public string m_strName;

        public GameMsg_S2C_UpdateRoleName()
	        :base(GameMsgType.MSG_S2C_UpdateRoleName)
	    {

	    }


		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Both reads happen only when a buffer is given; otherwise false is returned and
			// m_strName stays null.
			if ( DataIn != null )
			{
				m_nRoleID = DataIn.GetUInt();
                m_strName = DataIn.GetPerfixString();

				return true;
			}
	
			return false;
		}

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateRoleName();
        }

    }
}
