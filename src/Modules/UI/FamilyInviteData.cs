/*
 * Holds the display data for one row of the invite list, copied from either a singles-list entry
 * or a basic player record. Both Init overloads copy the same nine fields.
 */
using ClientData;
using JallaRa;
namespace Modules.UI
{
	public class FamilyInviteData
	{
		public uint roleID;

		public string name;

		public uint frameID;

		public Sex_Type sex;

		public ushort lvl;

		public byte constellation;

		public byte vipLevel;

		public bool isHideVip;

		public string city;

		/// <summary>
		/// Casts the raw sex number straight to Sex_Type with no range check.
		/// </summary>
		public void Init(CSinglesInfo info)
		{
			roleID = info.m_nRoleID;
			name = info.m_strName;
			sex = (Sex_Type)info.m_nSex;
			lvl = info.m_nLev;
			constellation = info.m_nConstellation;
			vipLevel = info.m_nVipLev;
			isHideVip = info.m_bHideVIP;
			city = info.m_strCity;
			frameID = info.m_nHeadFrame;
		}

		public void Init(BasePlayerInfo info)
		{
			roleID = info.m_nRoleID;
			name = info.m_strName;
			sex = (Sex_Type)info.m_nSex;
			lvl = info.m_nLev;
			constellation = info.m_nConstellation;
			vipLevel = info.m_nVipLev;
			isHideVip = info.m_bHideVIP;
			city = info.m_strCity;
			frameID = info.m_nHeadFrame;
		}
	}
}
