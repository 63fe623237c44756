/*
 * Server reply with the invitee list: doDecode reads a ushort count, then decodes that many
 * InviteeInfo entries in turn and appends each to m_listPlayers. A count of zero leaves the list
 * empty.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_GetInviteeListSuc : GameMsgBase
	{
		public List<InviteeInfo> m_listPlayers = new List<InviteeInfo>();

		public GameMsg_S2C_GetInviteeListSuc() : base(GameMsgType.MSG_S2C_GetInviteeListSuc)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			ushort nCount = DataIn.GetUShort();
			for(int i=0,iEnd=nCount;i<iEnd;i++)
			{
				InviteeInfo stInviteeInfo = new InviteeInfo();
				stInviteeInfo.doDecode(DataIn);
				m_listPlayers.Add(stInviteeInfo);
			}
			return true;
		}

		public static GameMsgBase CreateMsg() { return new GameMsg_S2C_GetInviteeListSuc(); }
	}
}
