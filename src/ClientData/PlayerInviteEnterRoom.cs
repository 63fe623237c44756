/*
 * A flat record of a player shown in room invitations, filled from a base player record, a dance
 * group member, an invitee record or InitData. Fields that a source does not supply keep their
 * defaults: sexType stays Both, numbers stay zero and strings stay null.
 */
using JallaRa;

namespace ClientData
{
	public class PlayerInviteEnterRoom
	{
		public uint roleId;
		public string name;
		/// <summary>
		/// Both remains only when no source sets a sex, as with the empty constructor or a null
		/// member.
		/// </summary>
		public Sex_Type sexType = Sex_Type.Both;
		public int vipLv;
		public bool isHideVIP;
		public int level;
		public string posName;
		public byte constellation;
		public uint frameID;		//头像框
		public byte mood;
		
		public PlayerInviteEnterRoom()
		{
		}
		
		/// <summary>
		/// This source sets no mood, so mood stays 0.
		/// </summary>
		public PlayerInviteEnterRoom(BasePlayerInfo basePlayer)
		{
			roleId = basePlayer.m_nRoleID;
			name = basePlayer.m_strName;
			sexType = (Sex_Type)basePlayer.m_nSex;
			vipLv = basePlayer.m_nVipLev;
			isHideVIP = basePlayer.m_bHideVIP;
			level = basePlayer.m_nLev;
			posName = basePlayer.m_strCity;
			constellation = basePlayer.m_nConstellation;
			frameID = basePlayer.m_nHeadFrame;
		}

		public PlayerInviteEnterRoom(DanceGroupMember member)
		{
			// A null member leaves every field at its default instead of throwing.
			if(member != null)
			{
				roleId = member.m_nRoleID;
				name = member.m_strName;
				sexType = (Sex_Type)member.m_nSex;
				vipLv = member.m_nVipLev;
				isHideVIP = member.m_bHideVIP;
				level = member.m_nLev;
				posName = "XXXX";
			}
		}
		
		public PlayerInviteEnterRoom(InviteeInfo info)
		{
			roleId = info.m_nRoleID;
			name = info.m_strName;
			sexType = (Sex_Type)info.m_nSex;
			vipLv = info.m_nVipLev;
			isHideVIP = info.m_bHideVIP;
			level = info.m_nLev;
			posName = info.m_strCity;
			constellation = info.m_nConstellation;
			frameID = info.m_nHeadFrame;
			mood = info.m_nMood;
		}
		
		/// <summary>
		/// Unlike the invitee constructor, this does not touch mood.
		/// </summary>
		public void InitData(uint roleId, string name, Sex_Type sexType, int vipLv, bool hideVIP, 
			int level, string posName, byte constellation, uint frameID)
		{
			this.roleId					= roleId;
			this.name					= name;
			this.sexType				= sexType;
			this.vipLv					= vipLv;
			isHideVIP					= hideVIP;
			this.level					= level;
			this.posName				= posName;
			this.constellation			= constellation;
			this.frameID				= frameID;
		}
	}
}
