/*
 * Decodes a role's new dance group name: the 32-bit role ID, then the name read through
 * GetPerfixString.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_UpdateDanceGroupName : GameMsgBase
    {
        public uint m_nRoleID;
        public string m_strName;

        public GameMsg_S2C_UpdateDanceGroupName()
	        :base(GameMsgType.MSG_S2C_UpdateDanceGroupName)
	    {

	    }


		/// <summary>
		/// This always returns true. The name stays null until a decode has run.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRoleID = DataIn.GetUInt();
            m_strName = DataIn.GetPerfixString();

			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_UpdateDanceGroupName();
		}





	}
}
