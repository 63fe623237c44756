/*
 * Reply listing ad activity data. doDecode reads the type and VIP-left bytes, a ushort-counted
 * list of RoleAdDataInfo, a config time and a change flag. Only when the flag is true does it read
 * a ushort-counted list of AdInfoConfigData; otherwise m_listConfig stays as it was, which is null
 * on a fresh instance from CreateMsg.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;
using System.Collections.Generic;

namespace JallaRa
{
	public class GameMsg_S2C_GetActivityADTypeRes : GameMsgBase
	{
		public byte m_nType;
		public byte m_nVIPLeft;
		public List<RoleAdDataInfo> m_listRoleData;
		public uint m_nConfigTime;
		public bool m_bChange;
		public List<AdInfoConfigData> m_listConfig;
		public GameMsg_S2C_GetActivityADTypeRes() : base(GameMsgType.MSG_S2C_GetActivityADTypeRes) { }

		public override bool doDecode(NetReadBuffer DataIn) {
			m_nType = DataIn.GetByte();
			m_nVIPLeft = DataIn.GetByte();
			m_listRoleData = new List<RoleAdDataInfo>();
			// Held in a uint so the same variable can be reused for the second count.
			uint len = DataIn.GetUShort();
			for (var i = 0; i < len; i++) {
				var roleData = new RoleAdDataInfo();
				roleData.doDecode(DataIn);
				m_listRoleData.Add(roleData);
			}
			m_nConfigTime = DataIn.GetUInt();
			m_bChange = DataIn.GetBool();
			if (m_bChange) {
				m_listConfig = new List<AdInfoConfigData>();
				len = DataIn.GetUShort();
				for (var i = 0; i < len; i++) {
					var adConfig = new AdInfoConfigData();
					adConfig.doDecode(DataIn);
					m_listConfig.Add(adConfig);
				}
			}

			return true;
		}

		public static GameMsg_S2C_GetActivityADTypeRes CreateMsg() {
			return new GameMsg_S2C_GetActivityADTypeRes();
		}
	}
}
