/*
 * Incoming reply that decodes a result code, a UTF-8 title, and a count-prefixed table of unsigned
 * key/value pairs into m_mapTime.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using System;
using System.Collections.Generic;

namespace JallaRa
{

	public class GameMsg_S2C_DanceParty_StatusRes: GameMsgBase
	{
		public uint m_nMsgCode;
		public string m_strTitle;
		public Dictionary<uint, uint> m_mapTime;
		public GameMsg_S2C_DanceParty_StatusRes(): base(GameMsgType.MSG_S2C_DanceParty_StatusRes)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			if (DataIn != null)
			{
				m_nMsgCode = DataIn.GetUInt();
				m_strTitle = DataIn.GetUTF8String();
				// The count is sent as an unsigned short, so the table holds at most 65535 pairs.
				UInt32 cnt = DataIn.GetUShort();
				// A new dictionary is created on each decode, so earlier entries do not survive.
				m_mapTime = new Dictionary<uint, uint>();
				for(UInt32 i = 0; i < cnt; ++i){
					// Each pair is two consecutive unsigned integers, key first; for example, a
					// count of 2 consumes four integers.
					UInt32 t1 = DataIn.GetUInt();
					UInt32 t2 = DataIn.GetUInt();
					// Dictionary.Add throws if the stream repeats a key.
					m_mapTime.Add(t1,t2);
				}
				return true;
			}
			return false;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_DanceParty_StatusRes();
		}
	}
}
