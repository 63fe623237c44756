/*
 * Per-player state inside a room. Serialize fills it from a network RoomPlayerInfo, and
 * RefreshData copies it from another instance. The host is sorted first by giving it sortKey -1,
 * and ordinary players sort by their room position. Clone is a shallow MemberwiseClone, so the
 * lists, dictionary, spirit and baby objects stay shared with the source.
 */
using System;
using System.Collections.Generic;
using Network;
using UnityEngine;
using JallaRa;

namespace ClientData
{
	public class RoomPlayerData : ICloneable
	{
		public uint roleId;
		public string roleName = "";
		public byte modelIndex;
		public Sex_Type sextype;
		public uint nameColorChange;		//名字染色
		public ushort vipLevel;
		public ushort roleLevel;
		public ClientSpiritData leadingSpirit;
		public Vector3 spwanPosition;
		public Vector3 spwanRotation;
		public bool isHost;
		public List<uint> equipIdList = new List<uint>();
		public Dictionary<uint, ItemDiscolor> equipDiscolors = new Dictionary<uint, ItemDiscolor>();
		
		public RoleRoomState roleState;
		public RoleRoomType roleRoomType;

		public RoomRoleMoveType moveType;

		/// <summary>
		/// The host uses -1 so it sorts ahead of every room position; the others use rolePos.
		/// </summary>
		public int sortKey;
		/// <summary>
		/// -1 means no room position has been assigned yet.
		/// </summary>
		public int rolePos = -1;

		public byte progressRate;

		public bool isSitDown;
		public uint chairIndex;
		public byte playerIndex;
		public bool isNpc;
		public ushort[] listVIPCards;
		public int danceRoleRankIndex;
		public uint danceGroupId;
		public string danceGroupName;
		public uint titleId;
		public bool isOldPlayer;
		public ERoomTeamColor TeamColor = ERoomTeamColor.ERoomTeamColor_Red;
		public ushort m_nRingID;
		public byte m_nRingEffectID;
		public uint m_nCouplePairID;		//情侣ID
			
		public RoomBaby roomBaby;
		public int m_awakenColor;

		public bool isVip
		{
			get { return vipLevel > 0; }
		}
		public bool isHideVip { get; set; }
		public bool IsCarryBaby
		{
			get { return roomBaby != null && roomBaby.IsCarried; }
		}

		public bool IsBabyView
		{
			get { return roomBaby != null && roomBaby.IsBabyView; }
		}

		public bool IsFlight
		{
			get
			{
				return RoomCommonDef.IsFlightMoveType(moveType);
			}
		}
		
		/// <summary>
		/// 一起听头饰Id
		/// </summary>
		public uint FrameID { get; set; }

		public void RefreshObjectInterectionState(bool sitDown, uint index, byte playerIndex)
		{
			isSitDown = sitDown;
			if (isSitDown)
			{
				chairIndex = index;
				this.playerIndex = playerIndex;
			}
			else
			{
				// When standing, the chair and player index are reset to 0 rather than kept.
				this.playerIndex = 0;
				chairIndex = 0;
			}
		}

		/// <summary>
		/// Lists and arrays are copied by reference, so both instances share equipIdList and
		/// listVIPCards. Rotation, discolors, ring, couple, baby, awaken colour and isHideVip are
		/// not copied.
		/// </summary>
		public void RefreshData(RoomPlayerData data)
		{
			roleId = data.roleId;
			roleName = data.roleName;
			modelIndex = data.modelIndex;
			sextype = data.sextype;
			vipLevel = data.vipLevel;
			roleLevel = data.roleLevel;
			leadingSpirit = data.leadingSpirit;
			moveType = data.moveType;
			spwanPosition = data.spwanPosition;
			isHost = data.isHost;
			equipIdList = data.equipIdList;
			roleState = data.roleState;
			roleRoomType = data.roleRoomType;
			rolePos = data.rolePos;
			sortKey = data.sortKey;
			isSitDown = data.isSitDown;
			chairIndex = data.chairIndex;
			playerIndex = data.playerIndex;
			listVIPCards = data.listVIPCards;
			isNpc = data.isNpc;
			danceRoleRankIndex = data.danceRoleRankIndex;
			danceGroupId = data.danceGroupId;
			danceGroupName = data.danceGroupName;
			titleId = data.titleId;
			isOldPlayer = data.isOldPlayer;
			TeamColor = data.TeamColor;
			FrameID = data.FrameID;
			nameColorChange = data.nameColorChange;
		}

		public bool IsUseSpriteSkill(eSpiritSkillType skillType)
		{
			if (leadingSpirit != null
				&& leadingSpirit.IsUseSkillByType(skillType))
			{
				return true;
			}
			return false;
		}
		
		public bool IsUsingSpriteSkill()
		{
			if (leadingSpirit != null
				&& leadingSpirit.isUseSkill)
			{
				return true;
			}
			return false;
		}

		public void DismissOldHost()
		{
			isHost = false;
			// Restores the normal ordering by position once the player is no longer host.
			sortKey = rolePos;
		}

		public void SetAsHost()
		{
			isHost = true;
			sortKey = -1;
		}

		public void SetAsState(RoleRoomState state)
		{
			roleState = state;
		}

		public void AddNewEquipId(uint equipId)
		{
			// An id already in the list is ignored, so each equipment id appears at most once.
			if (!equipIdList.Contains(equipId))
			{
				equipIdList.Add(equipId);
			}
		}

		public void ChangeType(RoleRoomType type, int pos)
		{
			roleRoomType = type;

			rolePos = pos;
		}

		public bool IsInHotSpring
		{
			get
			{
				return isOldPlayer;
			}
		}

		public void Serialize(RoomPlayerInfo playerInfo)
		{
			roleId = playerInfo.playerInfo.m_nRoleID;
			roleName = playerInfo.playerInfo.m_strName;
			isHost = playerInfo.m_bHost;
			sextype = (Sex_Type) playerInfo.playerInfo.m_nSex;
			roleRoomType = (RoleRoomType) playerInfo.m_nRoomRoleType;
			roleState = (RoleRoomState) playerInfo.m_nRoomRoleState;
			rolePos = playerInfo.m_nRoomPos;
			// The spawn height is raised by 0.05 above the position the server sent.
			spwanPosition = new Vector3(playerInfo.m_position.m_fPosX, playerInfo.m_position.m_fPosY + 0.05f, playerInfo.m_position.m_fPosZ);
			moveType = (RoomRoleMoveType) playerInfo.m_nMoveType;
			sortKey = isHost ? -1 : playerInfo.m_nRoomPos;
			if (playerInfo.m_listClothes != null)
			{
				// The clothes are appended to whatever equipIdList already holds, and the discolor
				// dictionary is taken by reference.
				playerInfo.m_listClothes.ForEach(i => equipIdList.Add(i));
				equipDiscolors = playerInfo.m_ItemDiscolors;
			}
			m_awakenColor = playerInfo.m_awakenColor;
			modelIndex = playerInfo.m_nModelID;
			vipLevel = playerInfo.playerInfo.m_nVipLev;
			isHideVip = playerInfo.playerInfo.m_bHideVIP;
			roleLevel = playerInfo.playerInfo.m_nLev;
			// A type id of 0 means no leading spirit, so leadingSpirit is left unchanged; an empty
			// spirit name falls back to the config's name.
			if (playerInfo.m_nSpriteTypeID > 0u)
			{
				leadingSpirit = ClientSpiritData.CreateSpiritData(playerInfo.m_nSpriteTypeID);
				if (string.IsNullOrEmpty(playerInfo.m_strSpriteName))
				{
					leadingSpirit.SpiritName = leadingSpirit.Config.f_SpiritName;
				}
				else
				{
					leadingSpirit.SpiritName = playerInfo.m_strSpriteName;
				}
				leadingSpirit.SetUseSkill((eSpiritSkillType) playerInfo.m_nUsingStarSkill);
			}
			listVIPCards = playerInfo.m_listVIPCards;
			danceGroupId = playerInfo.playerInfo.m_nDanceGroupId;
			danceGroupName = playerInfo.playerInfo.m_strDanceGroupName;
			titleId = playerInfo.titleId;
			isOldPlayer = playerInfo.m_bOldPlayer;
			m_nRingID = playerInfo.m_nRingID;
			m_nRingEffectID = playerInfo.m_nRingEffectID;
			m_nCouplePairID = playerInfo.m_nCouplePairID;
			TeamColor = (ERoomTeamColor) playerInfo.m_nTeamColor;
			roomBaby = playerInfo.m_babyInfo;
			FrameID = playerInfo.playerInfo.m_nHeadFrame;
			nameColorChange = playerInfo.playerInfo.m_nNameColor;
		}

		public object Clone()
		{
			// This is a shallow copy, so reference-type members are shared with the original.
			return this.MemberwiseClone();
		}
	}
}
