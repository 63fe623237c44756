/*
 * Runs the dance-ball waiting room for a team of up to two: the leader on the left and a partner
 * on the right. OnShowWnd draws the backgrounds, opens the chat view and prints the current and
 * next open times. If the server time is already past the current session's end, it sends a quit
 * request. Team updates arrive through the messenger and flow from NotifyTeamInfo to RefreshRoles
 * to ShowRoleTexture, which caches the shown role IDs so a model is rebuilt only when a slot's
 * player changes. Leaving takes two steps: a quit request is sent, and the scene is torn down only
 * in OnQuitWaitRes.
 */
using System;
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using Common;

namespace Modules.UI
{
	public class UI_DanceBall_WaitRoomWnd : UIWndBase
	{
		[SerializeField] UITextureEx m_TexBg;
		[SerializeField] UITextureEx m_TexAdd;
		[SerializeField] UITextureEx m_TexTopRight;
		[SerializeField] GameObject m_BtnClose;
		[SerializeField] GameObject m_BtnEntry;
		[SerializeField] GameObject m_BtnGift;
		[SerializeField] GameObject m_BtnRank;
		[SerializeField] GameObject m_BtnBag;
		[SerializeField] UITextureCtrl m_LeftTexture;
		[SerializeField] UITextureCtrl m_RightTexture;
		[SerializeField] UI_Billboard_CharacterTop m_LeftCharTop;
		[SerializeField] UI_Billboard_CharacterTop m_RightCharTop;
		[SerializeField] UILabel m_Title;
		[SerializeField] UILabel m_State;
		[SerializeField] GameObject m_CurObj;
		[SerializeField] UILabel m_CurTime;
		[SerializeField] UILabel m_NextTime;
		[SerializeField] UILabel m_LblReady;
		/// <summary>
		/// Role IDs currently drawn in each slot; 0, the default, means nothing is drawn yet.
		/// </summary>
		uint leftRoleID;
		uint rightRoleID;
		/// <summary>
		/// The last players passed to ShowRoleTexture, read by the role click handlers; rightPlayer
		/// is null while the partner slot is empty.
		/// </summary>
		DancePartyTeamPlayer leftPlayer;
		DancePartyTeamPlayer rightPlayer;

		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_dance_ball_waitroom;
		}
		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
			UIEventListener.Get(m_BtnEntry).onClick = OnClickEntry;
			UIEventListener.Get(m_TexAdd.gameObject).onClick = OnClickAdd;
			UIEventListener.Get(m_BtnGift).onClick = OnClickGift;
			UIEventListener.Get(m_BtnRank).onClick = OnClickRank;
			UIEventListener.Get(m_BtnBag).onClick = OnClickBag;
			UIEventListener.Get(m_LeftTexture.gameObject).onClick = OnClickLeftRole;
			UIEventListener.Get(m_RightTexture.gameObject).onClick = OnClickRightRole;
			SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_1/Anchor_TL"), ESafeArea.Left, null);
			SafeArea.AddComponent(transform.Find("Panel/TopRight"), ESafeArea.Right, null);
			SafeArea.AddComponent(transform.Find("Panel/BottomRight"), ESafeArea.Right, null);
			SafeArea.AddComponent(transform.Find("Panel/Right"), ESafeArea.Right, null);
		}

		public override void RegisterMessage()
		{
			// Each listener's key and generic types must match the broadcaster's, and
			// RemoveMessage removes the same delegates under the same keys.
			Common.Messenger.Messenger<GameMsg_S2C_DanceParty_NotifyTeamInfo>.AddListener("str_CallDancePartyNotifyTeamInfo", NotifyTeamInfo);
			Common.Messenger.Messenger<GameMsg_S2C_DanceParty_QuitWaitRes>.AddListener("str_CallDancePartyQuitWaitRes", OnQuitWaitRes);
			Common.Messenger.Messenger<int, string, string, string, string>.AddListener("Str_RefreshNextOpenTime", RefreshDanceBallNextOpenTime);
		}

		public override void RemoveMessage()
		{
			Common.Messenger.Messenger<GameMsg_S2C_DanceParty_NotifyTeamInfo>.RemoveListener("str_CallDancePartyNotifyTeamInfo", NotifyTeamInfo);
			Common.Messenger.Messenger<GameMsg_S2C_DanceParty_QuitWaitRes>.RemoveListener("str_CallDancePartyQuitWaitRes", OnQuitWaitRes);
			Common.Messenger.Messenger<int, string, string, string, string>.RemoveListener("Str_RefreshNextOpenTime", RefreshDanceBallNextOpenTime);
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			m_TexBg.SetMainTexture("UI_BG/", "bg_ball", true, false);
			m_TexAdd.SetMainTexture("DanceBall/", "btn_dance_ball_invite", true, false);
			m_TexTopRight.SetMainTexture("DanceBall/", "bg_dance_ball_show", true, false);
			UI_Chat_Ctrl.CreateView(new ChatCtrlExtend { isOpenVoice = true, isOpenOptimize = false, isOpenHideBtn = false});
			m_Title.text = CSingleton<ClientDanceBall>.Singleton.StrTitle;
			m_State.text = Localization.Get("召开中");
			DateTime currDTStartTime, currDTExitTime;
			// false asks for the current session's window and true for the next; both print as
			// HH:mm:ss, e.g. 20:00:00~21:00:00.
			CSingleton<ClientDanceBall>.Singleton.GetOpenTime(false, out currDTStartTime, out currDTExitTime);
			m_CurTime.text = string.Format("{0}~{1}", currDTStartTime.ToString("HH:mm:ss"), currDTExitTime.ToString("HH:mm:ss"));
			DateTime nextDTStartTime, nextDTExitTime;
			CSingleton<ClientDanceBall>.Singleton.GetOpenTime(true, out nextDTStartTime, out nextDTExitTime);
			m_NextTime.text = string.Format("{0}~{1}", nextDTStartTime.ToString("HH:mm:ss"), nextDTExitTime.ToString("HH:mm:ss"));
			// Entering after the current session's end shows the ended tip and sends the quit
			// request, but the roles below are still drawn.
			if (CSingleton<ClientPlayer>.Singleton.CurDtServerTime > currDTExitTime)
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("本场舞会已经结束，期待您的下次赴约~"));
				QuitWaitRoom();
			}

			// Draws the team held by the dance-ball client; later updates come from NotifyTeamInfo
			// messages instead.
			RefreshRoles(CSingleton<ClientDanceBall>.Singleton.m_team);
		}

		void RefreshDanceBallNextOpenTime(int isOpen, string openStart, string openEnd, string nextStart, string nextEnd)
		{
			// Only isOpen is read, and 0 triggers the same tip and quit request as a late entry in
			// OnShowWnd; the four time strings are ignored.
			if (isOpen == 0)
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("本场舞会已经结束，期待您的下次赴约~"));
				QuitWaitRoom();
			}
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();
		}

		public override void SetActiveByRoot(bool state)
		{
			base.SetActiveByRoot(state);
			// Once the window is ready, showing or hiding it does the same to the chat control
			// window and the billboard root.
			if (ReadyShow)
			{
				//展示对话框相关内容
				UIWndBase useBillboard = UIManager.GetUIWnd(UIFlag.ui_chat_ctrl);
				if (useBillboard != null)
				{
					useBillboard.SetActiveByRoot(state);
				}
				AppInterface.GUIModule.BillboardUI.SetParentRootActive(state);
			}
		}

		void OnClickClose(GameObject go)
		{
			// The quit request goes out only after the player confirms in the OK/Cancel box.
			UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("IsSureQuitRoom"), QuitWaitRoom);
		}

		void QuitWaitRoom()
		{
			// Only sends the request; nothing local changes until OnQuitWaitRes handles the
			// answer.
			CSingleton<ClientDanceBall>.Singleton.SendMsgQuitWait();
		}

		/// <summary>
		/// Teardown order: leave the room scene, load the world UI, clear the current room info,
		/// reset the camera through a broadcast, then clear the courtyard home info.
		/// </summary>
		void OnQuitWaitRes(GameMsg_S2C_DanceParty_QuitWaitRes msg)
		{
			//清除场景
			AppInterface.RoomModule.QuitRoom();
			//加载主世界
			CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
			CSingleton<ClientRoom>.Singleton.CurrRoomInfo.QuitRoom();
			Common.Messenger.Messenger.Broadcast("ResetCamState");
			CSingleton<ClientCourtyard>.Singleton.CurHomeInfo = null;
		}

		void OnClickEntry(GameObject go)
		{
			DancePartyTeam team = CSingleton<ClientDanceBall>.Singleton.m_team;
			//开始按钮
			if (team.m_mapPlayer[CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID].m_bLeader)
			{
				// A leader alone in the team may start at once; with a partner, starting needs
				// some non-leader in the Ready state. Example: with two members and the partner in
				// None, ready stays false and only a wait tip shows.
				bool ready = (team.m_mapPlayer.Count == 1) ? true : false;
				foreach (var item in team.m_mapPlayer)
				{
					if (false == item.Value.m_bLeader && item.Value.m_nState == (int)EDancePartyTeamState.EDancePartyTeamState_Ready)
					{
						ready = true;
					}
				}
				if (ready)
				{
					CSingleton<ClientDanceBall>.Singleton.SendMsgTeamLobby();
				}
				else
				{
					UIMessageMgr.ShowMessageTips(Localization.Get("您的舞伴未准备，请稍等"));
				}
			}
			//准备按钮
			else
			{
				// A non-leader's button toggles: Ready sends an unready request, and any other
				// state sends a ready request. The button label changes only when RefreshRoles
				// next runs.
				EDancePartyTeamState currstate = (EDancePartyTeamState)(team.m_mapPlayer[CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID].m_nState);
				if (currstate == EDancePartyTeamState.EDancePartyTeamState_Ready)
				{
					CSingleton<ClientDanceBall>.Singleton.SendMsgTeamReady(false);
				}
				else
				{
					CSingleton<ClientDanceBall>.Singleton.SendMsgTeamReady(true);
				}

			}
		}

		void OnClickAdd(GameObject go)
		{
			UI_DanceBall_InviteWnd.Create(false);
		}

		void OnClickGift(GameObject go)
		{
			UI_DanceBall_GiftWnd.CreateWnd();
		}

		void OnClickRank(GameObject go)
		{
			UI_DanceBall_RankWnd.Create();
		}

		void OnClickBag(GameObject go)
		{
			UI_BagWnd.PayLoad payload = new UI_BagWnd.PayLoad();
			payload.isRoomEnter = true;
			// Opens the bag with isRoomEnter set and this window's ID as the third argument.
			UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_bag, m_UIID, false, payload);
		}
		/// <summary>
		/// Both role handlers read the stored players; the right one does nothing if clicked while
		/// the slot is empty.
		/// </summary>
		void OnClickLeftRole(GameObject go)
		{
			RoomPlayerData roomPlayerData = new RoomPlayerData
			{
				roleId = leftPlayer.m_playerInfo.m_nRoleID,
				roleName = leftPlayer.m_playerInfo.m_strName,
				FrameID = leftPlayer.m_playerInfo.m_nHeadFrame,
				sextype = (ClientData.Sex_Type)leftPlayer.m_playerInfo.m_nSex,
			};
			UI_QucikActionExWnd.Create(new QucikActionEx()
			{
				roomPlayerData = roomPlayerData,
				uiPos = new Vector3(m_LeftTexture.transform.localPosition.x, 0, 0),
				hideActionType = HideActionType()
			});
		}
		void OnClickRightRole(GameObject go)
		{
			if (rightPlayer == null)
			{
				return;
			}
			RoomPlayerData roomPlayerData = new RoomPlayerData
			{
				roleId = rightPlayer.m_playerInfo.m_nRoleID,
				roleName = rightPlayer.m_playerInfo.m_strName,
				FrameID = rightPlayer.m_playerInfo.m_nHeadFrame,
				sextype = (ClientData.Sex_Type)rightPlayer.m_playerInfo.m_nSex,
			};
			UI_QucikActionExWnd.Create(new QucikActionEx()
			{
				roomPlayerData = roomPlayerData,
				uiPos = new Vector3(m_RightTexture.transform.localPosition.x, 0, 0),
				hideActionType = HideActionType()
			});
		}

		/// <summary>
		/// Builds a new list holding only the Action type, which each role click passes as the
		/// types to hide in the quick-action popup.
		/// </summary>
		private System.Collections.Generic.List<ClientData.QuickActionType> HideActionType()
		{
			System.Collections.Generic.List<ClientData.QuickActionType> hideType = new System.Collections.Generic.List<ClientData.QuickActionType>();
			hideType.Add(ClientData.QuickActionType.Action);
			return hideType;
		}

		void ShowRoleTexture(DancePartyTeamPlayer leftPlayer, DancePartyTeamPlayer rightPlayer, float FOV)
		{
			// The parameters shadow the fields; they are stored first so the click handlers see
			// this call's players.
			this.leftPlayer = leftPlayer;
			this.rightPlayer = rightPlayer;

			if (rightPlayer == null)
			{
				// Resetting the ID to 0 means a returning partner, even the same role, is drawn
				// afresh.
				rightRoleID = 0;
				m_RightCharTop.Hide();
				m_RightTexture.DestroyCharacter();
			}

			System.Collections.Generic.List<ItemCloth_3rdType> hideClotheTypes = Config_t_ball_constant.Singleton.Array[0].GetLisHideCloths();
			//left
			if (leftRoleID != leftPlayer.m_playerInfo.m_nRoleID)
			{
				m_LeftTexture.DestroyCharacter();
				m_LeftTexture.ShowCharacter(leftPlayer.m_nModelID, leftPlayer.m_mapClothes, hideClotheTypes, null, "", "", FOV, false);
				CharacterTopParam param = new CharacterTopParam(leftPlayer.m_playerInfo.m_nRoleID, (ClientData.Sex_Type)leftPlayer.m_playerInfo.m_nSex, leftPlayer.m_playerInfo.m_strName, leftPlayer.m_playerInfo.m_nLev,
					leftPlayer.m_playerInfo.m_nVipLev, leftPlayer.m_playerInfo.m_bHideVIP, leftPlayer.m_playerInfo.m_nDanceGroupId, leftPlayer.m_playerInfo.m_strDanceGroupName, 0, 0, leftPlayer.m_playerInfo.m_nNameColor);
				m_LeftCharTop.Show(param);
				leftRoleID = leftPlayer.m_playerInfo.m_nRoleID;
			}
			else
			{
				m_LeftTexture.RefreshClothAndEquip(leftPlayer.m_mapClothes);
			}
			// The invite button shows only while the partner slot is empty.
			m_TexAdd.gameObject.SetActive((rightPlayer == null));

			//right
			if (rightPlayer != null)
			{

				// Same rule as the left slot: rebuild on a new role ID, otherwise refresh clothes
				// only.
				if (rightRoleID != rightPlayer.m_playerInfo.m_nRoleID)
				{
					m_RightTexture.ShowCharacter(rightPlayer.m_nModelID, rightPlayer.m_mapClothes, hideClotheTypes, null, "", "", FOV, false);
					CharacterTopParam param = new CharacterTopParam(rightPlayer.m_playerInfo.m_nRoleID, (ClientData.Sex_Type)rightPlayer.m_playerInfo.m_nSex, rightPlayer.m_playerInfo.m_strName, rightPlayer.m_playerInfo.m_nLev,
						rightPlayer.m_playerInfo.m_nVipLev, rightPlayer.m_playerInfo.m_bHideVIP, rightPlayer.m_playerInfo.m_nDanceGroupId, rightPlayer.m_playerInfo.m_strDanceGroupName, 0, 0, rightPlayer.m_playerInfo.m_nNameColor);
					m_RightCharTop.Show(param);
					rightRoleID = rightPlayer.m_playerInfo.m_nRoleID;
				}
				else
				{
					m_RightTexture.RefreshClothAndEquip(rightPlayer.m_mapClothes);
				}
				// Only the partner's billboard shows a ready state, taken from its m_nState on
				// every refresh.
				if (rightPlayer.m_nState == (int)EDancePartyTeamState.EDancePartyTeamState_Ready)
				{
					m_RightCharTop.ShowRoomStateReady();
				}
				else
				{
					m_RightCharTop.ShowRoomStateUnReady();
				}
			}
		}

		void NotifyTeamInfo(GameMsg_S2C_DanceParty_NotifyTeamInfo msg)
		{
			RefreshRoles(msg.m_team);
		}

		void RefreshRoles(DancePartyTeam team)
		{
			DancePartyTeamPlayer playerA = null;
			DancePartyTeamPlayer playerB = null;
			// The leader becomes playerA and any non-leader becomes playerB; with more than one
			// non-leader, the last one enumerated wins.
			foreach (var item in team.m_mapPlayer)
			{
				if (item.Value.m_bLeader)
				{
					playerA = item.Value;
				}
				else
				{
					playerB = item.Value;
				}
			}

			// If the leader is not the local player, the local player is taken to be playerB.
			DancePartyTeamPlayer flashplayer = (playerA.m_playerInfo.m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID) ? playerA : playerB;
			// Leaders see the join text; a non-leader sees the ready prompt in state None and the
			// already-ready text in any other state.
			m_LblReady.text = flashplayer.m_bLeader ? Localization.Get("加入舞会") : (flashplayer.m_nState == (int)EDancePartyTeamState.EDancePartyTeamState_None) ? Localization.Get("准备") : Localization.Get("已准备");

			// The leader goes on the left and the partner on the right, both drawn with a field of
			// view of 15.
			ShowRoleTexture(playerA, playerB, 15.0f);
		}
	}
}
