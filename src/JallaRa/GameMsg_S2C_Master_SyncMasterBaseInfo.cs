/*
 * Decodes a base-info sync. It reads a city uint, a time tag byte, a promote uint and a mail count
 * ushort. Then come three ushort-counted lists in fixed order: uint tags, uint role IDs for
 * applications, and MasterInviteInfo entries that decode themselves.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
	public class GameMsg_S2C_Master_SyncMasterBaseInfo : GameMsgBase
	{
		public uint m_nCity;
		public byte m_nTimeTag;
		public uint m_nPromoteMaster;
		public ushort m_nMailCount;
		public List<uint> m_setTag;
		public List<uint> m_setApplyInfo;
		public List<MasterInviteInfo> m_setInviteInfo;

		public GameMsg_S2C_Master_SyncMasterBaseInfo()
			:base((int)GameMsgType.MSG_S2C_Master_SyncMasterBaseInfo)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			if(DataIn != null)
			{
				m_nCity = DataIn.GetUInt();
				m_nTimeTag = DataIn.GetByte();
				m_nPromoteMaster = DataIn.GetUInt();
				m_nMailCount = DataIn.GetUShort();
				// Each list is recreated on every decode, so a count of 0 still gives an empty,
				// non-null list.
				m_setTag = new List<uint>();
				ushort nTagSize = DataIn.GetUShort();
				for(int i = 0; i < nTagSize; i++)
				{
					uint nTag = DataIn.GetUInt();
					m_setTag.Add(nTag);
				}
				m_setApplyInfo = new List<uint>();
				// Each count is read immediately before its own entries, so the tag loop must
				// finish before this count is reached.
				ushort nApplySize = DataIn.GetUShort();
				for(int i = 0; i < nApplySize; i++)
				{
					uint nRoleID = DataIn.GetUInt();
					m_setApplyInfo.Add(nRoleID);
				}
				m_setInviteInfo = new List<MasterInviteInfo>();
				ushort nInviteSize = DataIn.GetUShort();
				for(int i = 0; i < nInviteSize; i++)
				{
					MasterInviteInfo remain = new MasterInviteInfo();
					remain.doDecode(DataIn);
					m_setInviteInfo.Add(remain);
				}
				return true;
			}
			return false;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_Master_SyncMasterBaseInfo();
		}

	}
}
