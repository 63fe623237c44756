/*
 * Incoming reply that reads a flag and then a count-prefixed list of unsigned role IDs.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using System;


namespace JallaRa
{

	public class GameMsg_S2C_God_GetPrayInfoRes: GameMsgBase
	{
		public bool m_bCanPray;
		/// <summary>
		/// The list is created once with the object and is not cleared in doDecode, so decoding the
		/// same instance twice appends the second list after the first.
		/// </summary>
		public System.Collections.Generic.List<uint> m_listRoleId = new System.Collections.Generic.List<uint>();
		public GameMsg_S2C_God_GetPrayInfoRes(): base(GameMsgType.MSG_S2C_God_GetPrayInfoRes)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_bCanPray= DataIn.GetBool();
			
			// The unsigned short count sets how many IDs follow; for example, 3 reads three
			// unsigned integers.
			UInt16 nListCountm_listRoleId = DataIn.GetUShort();
			for (long i = 0; i < nListCountm_listRoleId; ++i)
				m_listRoleId.Add(DataIn.GetUInt() );


			return true;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_God_GetPrayInfoRes();
		}
	}
}
