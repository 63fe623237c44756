/*
 * Builds one yacht party room card in the room-selection list from a PartyBriefInfo and lets the
 * player open it. InitRoom fills the labels, the lock and pre-start markers and the per-player sex
 * icons, then requests the owners' role info. Replies arrive through the "GetOtherRoleInfo"
 * messenger event registered in Awake, which every card receives, so OnSendPlayerInfoRes matches
 * the role ID before setting names and loading head photos. A click on the background either opens
 * the not-yet-started warning window or asks the owning UI_SelectRoomWnd to enter the room.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using ClientData;
using JallaRa.Network.Utility;
namespace Modules.UI
{
	public class UI_YachtRoomItem : MonoBehaviour
	{
		[SerializeField]
		UILabel m_RoomNum;
		[SerializeField]
		UILabel m_OpenTime;
		[SerializeField]
		UITexture m_Player1;
		[SerializeField]
		UITexture m_Player2;

		[SerializeField]
		UILabel m_PlayerName1;
		[SerializeField]
		UILabel m_PlayerName2;

		[SerializeField]
		UILabel m_Welcome;

		[SerializeField]
		UISprite m_Lock;

		[SerializeField]
		GameObject m_RoomBg;

		[SerializeField]
		GameObject m_Preobj;

		[SerializeField]
		UISprite[] PlayersIcon;


		[SerializeField]
		GameObject sender;
		[SerializeField]
		UILabel senderName;

		UI_SelectRoomWnd m_RoomWnd = null;
		ERoomType roomType = ERoomType.ERoomType_UnKonw;
		uint m_RoomId = 0;
		List<BasePlayerInfo> playerOwnerList = new List<BasePlayerInfo>();
		OtherPlayerInfo playerInfo1;
		OtherPlayerInfo playerInfo2;

		PartyBriefInfo partyInfo = null;
		private Vector2 _start = new Vector2(150, 0);
		private Vector2 _end = new Vector2(-250, 0);
		private bool isShowSender = false;
		private bool isFull = false;

        ClientData.CreateRoomType currRoomType = ClientData.CreateRoomType.CreatePartyRoom;
		MainImageAssetItem itemAsset;
	
		void Awake()
		{
			Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnSendPlayerInfoRes);
			UIEventListener.Get(m_RoomBg).onClick = OnClickBg;
		}

		/// <summary>
		/// Null info leaves the card untouched; otherwise every field is overwritten, so the card
		/// can be reused for another room.
		/// </summary>
		public void InitRoom(PartyBriefInfo info, UI_SelectRoomWnd wnd)
		{
			if (info == null) return;
			partyInfo = info;
			roomType = info.m_nType;
			m_RoomWnd = wnd;
			m_RoomId = info.m_nPartyID;
			// The room number is zero-padded to three digits, so party 7 shows as "007".
			m_RoomNum.text = info.m_nPartyID.ToString("D3");
            //显示赠送标志
            sender.SetActive(!string.IsNullOrEmpty(info.m_strSenderName));
            if (sender.activeSelf)
            {
                senderName.text = string.Format(Localization.Get("{0}赠送"), info.m_strSenderName);
            }
			// Rooms with no access restriction show the open-lock sprite; any other access type
			// shows the closed lock.
			m_Lock.spriteName = info.m_nAccess == EPartyAccessType.EPartyAccessType_None ? "y_sign_nolock" : "y_sign_lock"; 
			m_Welcome.text = info.m_strDeclaration;



			DateTime sTime = CommonFunc.ConvertIntDateTime(info.m_nStartTime);
			DateTime eTime = CommonFunc.ConvertIntDateTime(info.m_nEndTime);
			// Each time part is zero-padded and joined with dots, so an hour of 9 and a minute of
			// 5 end as "09.05".
			string s_time = string.Format(
					"{0}.{1}.{2}.{3}.{4}", sTime.Year.ToString("D4")
					, sTime.Month.ToString("D2")
					, sTime.Day.ToString("D2")
					, sTime.Hour.ToString("D2")
					, sTime.Minute.ToString("D2"));

			string end_time = string.Format(
					"{0}.{1}.{2}.{3}.{4}", eTime.Year.ToString("D4")
					, eTime.Month.ToString("D2")
					, eTime.Day.ToString("D2")
					, eTime.Hour.ToString("D2")
					, eTime.Minute.ToString("D2"));

			m_OpenTime.text = s_time + "～" + end_time;

			// Compares the server clock, converted to the same integer form as m_nStartTime, with
			// the start; the pre-start object stays visible until the current time is strictly
			// later than the start.
			bool is_start = CommonFunc.ConvertDateTimeInt(CSingleton<ClientPlayer>.Singleton.CurDtServerTime) > info.m_nStartTime;
			m_Preobj.SetActive(!is_start);
			playerOwnerList = info.m_listOwner;
			ShowRoomHeadInfo();


			// Clears sprite names only; the active state of each icon is set in the loop below.
			ClearHeadPlayerCount();
			int index = 0;
			int num = 0;
            if (info.m_listPlayerSex != null)
            {
                 // Sorting the sex bytes ascending groups equal values, so icons of the same kind
                 // sit next to each other.
                 info.m_listPlayerSex.Sort(ComparePlayerList);
                 for (int i = 0; i < info.m_listPlayerSex.Count;i++ )
                 {
                     string resName = "";
                     // The icon slot advances only when a non-null sprite is present; a sex value
                     // that is neither boy nor girl hides its slot instead of showing a sprite.
                     if (null != PlayersIcon[index])
                     {
                         if (info.m_listPlayerSex[i] == (int)Sex_Type.Boy)
                         {
                             num++;
                             resName = "y_player_blue";
                         }
                         else if (info.m_listPlayerSex[i] == (int)Sex_Type.Girl)
                         {
                             num++;
                             resName = "y_player_red";                           
                         }

                         PlayersIcon[index].gameObject.SetActive(!string.IsNullOrEmpty(resName));


                         if (!string.IsNullOrEmpty(resName))
                         {
                             PlayersIcon[index].spriteName = resName;
                         }

                         index++;
                     }
                 }
            }
		}

		/// <summary>
		/// Expects at least one owner, and a second one for wedding rooms; results arrive later
		/// through OnSendPlayerInfoRes.
		/// </summary>
		void ShowRoomHeadInfo()
		{
			JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(playerOwnerList[0].m_nRoleID);

			if (roomType == ERoomType.ERoomType_WeddingDay)
			{
				JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(playerOwnerList[1].m_nRoleID);
			}
		}

		/// <summary>
		/// Every card gets every reply, so each branch checks the role ID; a wedding room's second
		/// owner gets the localized suffix always, while the first owner gets it only in birthday
		/// rooms.
		/// </summary>
		void OnSendPlayerInfoRes(OtherPlayerInfo arg1)
		{
			if (arg1.RoleID == playerOwnerList[0].m_nRoleID)
			{
				playerInfo1 = arg1;
				m_PlayerName1.text = playerInfo1.Name;
				if (roomType == ERoomType.ERoomType_Birthday)
				{
					m_PlayerName1.text = playerInfo1.Name + Localization.Get("的");
				}
				PhotoLoadHelp.instance.LoadPhotoHeadItem(playerInfo1.SereverID, playerInfo1.RoleID, playerInfo1.RoleSex, _data => {
					OnHeadIconShow1(_data);
				});

			}
			if (roomType == ERoomType.ERoomType_WeddingDay && arg1.RoleID == playerOwnerList[1].m_nRoleID)
			{
				playerInfo2 = arg1;
				m_PlayerName2.text = playerInfo2.Name + Localization.Get("的");
				PhotoLoadHelp.instance.LoadPhotoHeadItem(playerInfo2.SereverID, playerInfo2.RoleID, playerInfo2.RoleSex, _data => {
					OnHeadIconShow2(_data);
				});

			}
		}


		void OnClickBg(GameObject go)
		{
			// Strictly before the start time the warning window opens with this party's ID; at or
			// after it, the card enters the room.
			bool not_start = CommonFunc.ConvertDateTimeInt(JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.CurDtServerTime) < partyInfo.m_nStartTime;
			if (not_start)
			{
				UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_yacht_enterpartywarn, UIFlag.none, false, partyInfo.m_nPartyID, UIFlag.none);
			}
			else
			{
				EnterRoom();
			}
		}

		void EnterRoom()
		{
			m_RoomWnd.EnterYachtRoom(m_RoomId);
		}

		void OnHeadIconShow1(PhotoItem _data)
		{
			m_Player1.mainTexture = _data.texture;
		}
		void OnHeadIconShow2(PhotoItem _data)
		{
			m_Player2.mainTexture = _data.texture;
		}

		/// <summary>
		/// Every icon falls back to the empty-player sprite before InitRoom marks the occupied
		/// slots.
		/// </summary>
		void ClearHeadPlayerCount()
		{
			for (int i = 0; i < PlayersIcon.Length; i++)
			{
				PlayersIcon[i].spriteName = "y_player_null";
			}
		}

		/// <summary>
		/// Widens the bytes to int so the comparison is a plain numeric order.
		/// </summary>
		int ComparePlayerList(byte _a, byte _b)
		{
			int a = _a;
			int b = _b;
			return a.CompareTo(b);
		}

		/// <summary>
		/// Removing the listener keeps the messenger from calling a destroyed card.
		/// </summary>
		void OnDestroy()
		{
			Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnSendPlayerInfoRes);
		}
	}
}
