/*
 * Requests a list page marked by last role and last master IDs, then decodes a reply with a uint
 * result code and a ushort-counted list of MasterListInfo entries.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;


namespace JallaRa
{
	public class GameMsg_C2S_Master_List : GameMsgBase
	{
		public uint		m_nLastRole;
		public uint		m_nLastMaster;

		public GameMsg_C2S_Master_List()
			:base((int)GameMsgType.MSG_C2S_Master_List)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nLastRole);
			DataOut.PutUInt(m_nLastMaster);
			return true;
		}
	}

	public class GameMsg_S2C_Master_ListRes : GameMsgBase
	{
		public uint m_nMsgCode;
		/// <summary>
		/// Null until doDecode runs; each decode assigns a new list.
		/// </summary>
		public List<MasterListInfo> m_listInfo;

		public GameMsg_S2C_Master_ListRes()
			:base((int)GameMsgType.MSG_S2C_Master_ListRes)
		{

		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			if(DataIn != null)
			{
				m_nMsgCode = DataIn.GetUInt();
				m_listInfo = new List<MasterListInfo>();
				// The ushort count is widened into a uint, so at most 65535 entries are read and a
				// count of 0 leaves an empty list.
				uint nSize = DataIn.GetUShort();
				for(int i = 0; i < nSize; i++)
				{
					MasterListInfo info = new MasterListInfo();
					info.doDecode(DataIn);
					m_listInfo.Add(info);
				}
				return true;
			}
			return false;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_Master_ListRes();
		}

	}
}
