/*
 * Requests a page of invite candidates by invite type and last role ID. The reply returns a uint
 * result code, both of those values, then a ushort count of BasePlayerInfo entries, each decoded
 * in turn from the buffer.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
	public class GameMsg_C2S_Master_InviteList : GameMsgBase
	{
		public byte		m_nInviteType;
		public uint		m_nLastRole;

		public GameMsg_C2S_Master_InviteList()
			:base((int)GameMsgType.MSG_C2S_Master_InviteList)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_nInviteType);
			// m_nLastRole follows the type byte, and the reply carries the two values in the same
			// order after its result code.
			DataOut.PutUInt(m_nLastRole);
			return true;
		}
	}

	public class GameMsg_S2C_Master_InviteListRes : GameMsgBase
	{
		public uint 					m_nMsgCode;
		public byte						m_nInviteType;
		public uint						m_nLastRole;
		public List<BasePlayerInfo>		m_setPlayerInfo;

		public GameMsg_S2C_Master_InviteListRes()
			:base((int)GameMsgType.MSG_S2C_Master_InviteListRes)
		{

		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			if(DataIn != null)
			{
				m_nMsgCode = DataIn.GetUInt();
				m_nInviteType = DataIn.GetByte();
				m_nLastRole = DataIn.GetUInt();
				// The list is replaced on every decode, so a count of 0 still leaves an empty,
				// non-null list.
				m_setPlayerInfo = new List<BasePlayerInfo>();
				ushort nCount = DataIn.GetUShort();
				for(int i = 0; i < nCount; i++)
				{
					BasePlayerInfo info = new BasePlayerInfo();
					info.doDecode(DataIn);
					m_setPlayerInfo.Add(info);
				}
				return true;
			}
			return false;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_Master_InviteListRes();
		}

	}
}
