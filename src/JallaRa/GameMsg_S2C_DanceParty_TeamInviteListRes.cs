/*
 * Incoming reply that reads a result code, a type byte and then a count-prefixed list of
 * BasePlayerInfo records.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using System;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;

namespace JallaRa
{
	public class GameMsg_S2C_DanceParty_TeamInviteListRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public byte m_nType;
		public List<BasePlayerInfo> m_listPlayers;
		public GameMsg_S2C_DanceParty_TeamInviteListRes(): base(GameMsgType.MSG_S2C_DanceParty_TeamInviteListRes)	
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			if (DataIn != null)
			{
				m_nMsgCode = DataIn.GetUInt();
				// The type byte echoes the one-byte field of the matching outgoing list request.
				m_nType = DataIn.GetByte();
				// The list is recreated on each decode, so players from an earlier message are
				// dropped.
				m_listPlayers = new List<BasePlayerInfo>();
				// The unsigned short count fixes how many records follow; a count of 0 leaves an
				// empty list.
				UInt16 cnt = DataIn.GetUShort();
				for(int i = 0; i < cnt; ++i)
				{
					BasePlayerInfo info = new BasePlayerInfo();
					// Each record reads its own fields from the shared buffer, so the records are
					// consumed strictly in order.
					info.doDecode(DataIn);
					m_listPlayers.Add(info);
				}
				return true;
			}
			return false;
		}
		public static GameMsgBase CreateMsg() 
		{
			return new GameMsg_S2C_DanceParty_TeamInviteListRes();
		}
	}
}
