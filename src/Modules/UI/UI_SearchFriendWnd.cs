/*
 * Drives a friend-search window that either browses a server-chosen batch of players filtered by
 * sex, or searches for one player by role ID or by name. Each request goes out through
 * ClientFriend.FriendFindPlayer with a wait indicator. The reply comes back through the
 * "OnFriendFindPlayerSuc" message to OnFindPlayerResHandle, which fills the result cells and
 * records the shown role IDs for the batch-apply button. canRefreshPlayers is a shared cooldown
 * gate: successful replies after the first one in a showing close it, and Update reopens it after
 * delayTime seconds. m_FindType selects the mode, and SetCurrentFindType and SetBtnStatus turn it
 * into button and input state.
 */
using System.Collections.Generic;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	public class UI_SearchFriendWnd : UI_AutoSortDepthWnd
	{
		[SerializeField] private GameObject m_BtnClose;
		/// <summary>
		/// Only one of m_BtnUseID and m_BtnUseName is active at a time, and OnClickBtnSearch takes
		/// the mode it sends from whichever one is active.
		/// </summary>
		[SerializeField] private GameObject m_BtnUseID;
		[SerializeField] private GameObject m_BtnUseName;
		[SerializeField] private GameObject m_BtnApply;
		[SerializeField] private GameObject m_BtnApplyGrey;
		[SerializeField] private GameObject m_BtnCancel;
		[SerializeField] private GameObject m_BtnChange;
		[SerializeField] private GameObject m_BtnSearch;
		[SerializeField] private UIInput m_Input;
		[SerializeField] private GameObject m_NoFind;
		[SerializeField] private GameObject m_NodeFriend;
		[SerializeField] private UI_PopupListView m_ViewSex;
		[SerializeField] private GameObject m_BtnSex;
		/// <summary>
		/// Fixed pool of result cells: a reply can show at most this many players, and entries past
		/// the pool size are dropped.
		/// </summary>
		[SerializeField] private List<UI_SearchFriendCell> m_ListSearchFriend;
		[SerializeField] private UILabel m_LblSex;
		[SerializeField] private UITextureEx m_Bg;

		private List<BasePlayerInfo> m_FindPlayerInfoList = new List<BasePlayerInfo>();
		
		/// <summary>
		/// 当前玩家列表
		/// </summary>
		private List<uint> m_CurrRoleIDList = new List<uint>();

		
		/// <summary>
		/// Popup entries in this order: unlimited, boy, girl. The popup's CenterIndex is read
		/// against this order when requests are built.
		/// </summary>
		private List<string> m_ListSex;
		private FindPlayerType m_FindType;
		/// <summary>
		/// Cooldown length in seconds. The initial 4.99 of count is zeroed by Update on the first
		/// frame while the gate is open.
		/// </summary>
		private float delayTime = 5f;
		private float count = 4.99f;
		/// <summary>
		/// Gate checked by refresh, search and apply. It is cleared only in OnFindPlayerResHandle
		/// and set again by Update or OnShowWnd.
		/// </summary>
		private bool canRefreshPlayers = true;

	
		/// <summary>
		/// True while the last reply succeeded; it enables the apply button and ApplyFiends.
		/// </summary>
		private bool m_IsFind = false;

		protected override UIFlag UIFlag => UIFlag.ui_search_friend;
		/// <summary>
		/// Counts successful replies in this showing, so the first reply does not start the
		/// cooldown but every later one does.
		/// </summary>
		private int tempCounter = 0;

		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;
			UIEventListener.Get(m_BtnUseID).onClick = OnClickBtnUseID;
			UIEventListener.Get(m_BtnUseName).onClick = OnClickBtnUseName;
			UIEventListener.Get(m_BtnSearch).onClick = OnClickBtnSearch;
			UIEventListener.Get(m_BtnApply).onClick = OnClickBtnApply;
			UIEventListener.Get(m_BtnCancel).onClick = OnClickBtnCancel;
			UIEventListener.Get(m_BtnSex).onClick = OnClickBtnSex;
			UIEventListener.Get(m_BtnChange).onClick = OnClickChangeBtn;

			m_ListSex = new List<string>();
			m_ListSex.Add(Localization.Get("All_UnlimitSex"));
			m_ListSex.Add(Localization.Get("All_Sex_Boy"));
			m_ListSex.Add(Localization.Get("All_Sex_Girl"));
		}

		public override void RegisterMessage()
		{
			base.RegisterMessage();
			// The Enter/Exit player-info handlers hide and restore this window's root.
			Messenger<GameMsg_S2C_FindPlayerRes>.AddListener("OnFriendFindPlayerSuc", OnFindPlayerResHandle);
			Messenger.AddListener("OnRefreshAllPlayers", RefreshAllPlayers);
			Messenger.AddListener("EnterOtherPlayerInfo", OnEnterPlayerInfoHandle);
			Messenger.AddListener("ExitOtherPlayerInfo", OnExitPlayerInfoHandle);
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();
			Messenger<GameMsg_S2C_FindPlayerRes>.RemoveListener("OnFriendFindPlayerSuc", OnFindPlayerResHandle);
			Messenger.RemoveListener("OnRefreshAllPlayers", RefreshAllPlayers);
			Messenger.RemoveListener("EnterOtherPlayerInfo", OnEnterPlayerInfoHandle);
			Messenger.RemoveListener("ExitOtherPlayerInfo", OnExitPlayerInfoHandle);
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			// This runs before m_FindType is reset, so the ID/name toggle and input settings of
			// the previous session's search mode are reapplied. Called after the reset, it would
			// match neither branch.
			SetCurrentFindType();
			canRefreshPlayers = true;
			tempCounter = 0; 
			m_IsFind = false;
			m_NoFind.SetActive(false);
			m_NodeFriend.SetActive(false);
			// Each showing starts in sex-browse mode with the apply button greyed and immediately
			// requests a batch. With tempCounter at 0, that reply will not start the cooldown.
			m_FindType = FindPlayerType.eFindFriendType_Sex;
			SetBtnStatus();
			SetApplyBtnBG();
			RefreshAllPlayers();
			m_LblSex.text = Localization.Get("All_UnlimitSex");
			m_Bg.SetMainTexture("CommonTex/", "panel_bg_new_big");
		}

		private void SetBtnStatus()
		{
			// Both buttons are hidden first, then Change (another batch) shows only in sex-browse
			// mode and Cancel (back to browsing) only in the two search modes.
			m_BtnCancel.SetActive(false);
			m_BtnChange.SetActive(false);
			if (m_FindType == FindPlayerType.eFindFriendType_Sex)
			{
				m_BtnChange.SetActive(true);
				m_Input.value = "";
			}
			else if (m_FindType == FindPlayerType.FindPlayerByName|| m_FindType == FindPlayerType.FindPlayerByRoleID)
			{
				m_BtnCancel.SetActive(true);
			}
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();
			// Hides every result cell so stale results do not appear on the next showing, and
			// releases the background set in OnShowWnd.
			for (int i = 0, count = m_ListSearchFriend.Count; i < count; i++)
			{
				m_ListSearchFriend[i].Hide();
			}

			m_Bg.UnloadAsset();
		}

		/// <summary>
		/// 设置搜索方式为当前方式
		/// </summary>
		private void SetCurrentFindType()
		{
			// ID mode limits input to integers on a number pad; name mode allows any text. Both
			// clear the input, and sex-browse mode changes nothing.
			if (m_FindType == FindPlayerType.FindPlayerByRoleID)
			{
				m_BtnUseID.SetActive(true);
				m_BtnUseName.SetActive(false);
				m_Input.value = "";
				m_Input.validation = UIInput.Validation.Integer;
				m_Input.keyboardType = UIInput.KeyboardType.NumberPad;
			}
			else if (m_FindType == FindPlayerType.FindPlayerByName)
			{
				m_BtnUseID.SetActive(false);
				m_BtnUseName.SetActive(true);
				m_Input.value = "";
				m_Input.validation = UIInput.Validation.None;
				m_Input.keyboardType = UIInput.KeyboardType.Default;
			}
		}

		private void SetApplyBtnBG()
		{
			if (m_IsFind)
			{
				m_BtnApply.SetActive(true);
				m_BtnApplyGrey.SetActive(false);
			}
			else
			{
				m_BtnApply.SetActive(false);
				m_BtnApplyGrey.SetActive(true);
			}
		}

		/// <summary>
		/// 搜索结果返回
		/// </summary>
		private void OnFindPlayerResHandle(GameMsg_S2C_FindPlayerRes res)
		{
			// A code of 0 is handled as success; any other code shows the not-found node and hides
			// the result list.
			if (res.m_nMsgCode == 0)
			{
				m_CurrRoleIDList.Clear();
				// Example: opening the window gives a first reply (tempCounter 0 to 1, no lock).
				// Pressing Change gives a second reply that locks refresh, search and apply for 5
				// seconds.
				if (tempCounter > 0)
				{
					canRefreshPlayers = false;
				}

				tempCounter++;
				m_IsFind = true;
				m_NoFind.SetActive(false);
				SetApplyBtnBG();
				int playerCount = res.m_listFindPlayer.Count;
				for (int i = 0, count = m_ListSearchFriend.Count; i < count; i++)
				{
					// Cell i shows player i unless i is past the reply or that player is
					// blacklisted. A blacklisted player leaves its cell hidden rather than
					// shifting later players up, and only shown players enter m_CurrRoleIDList.
					if (i < playerCount && !CSingleton<ClientFriend>.Singleton.IsInBlackList(res.m_listFindPlayer[i].m_nRoleID))
					{
						
						m_CurrRoleIDList.Add(res.m_listFindPlayer[i].m_nRoleID);
						m_ListSearchFriend[i].ShowInfo(res.m_listFindPlayer[i], this);
					}
					else
					{
						m_ListSearchFriend[i].Hide();
					}
				}

				m_NodeFriend.SetActive(true);
				// Not-found depends on the raw reply count, so a reply whose players are all
				// blacklisted shows no cells and no not-found node.
				m_NoFind.SetActive(playerCount == 0);
			}
			else
			{
				m_IsFind = false;
				m_NoFind.SetActive(true);
				m_NodeFriend.SetActive(false);
			}

			SetApplyBtnBG();
			// Closes the wait indicator opened by RefreshAllPlayers or OnClickBtnSearch, whether
			// the reply succeeded or failed.
			UIMessageMgr.ShowMsgWait(false, "");
		}

		private void OnClickBtnClose(GameObject go)
		{
			UIManager.HideUIWnd(UIID);
		}

		private void OnClickBtnUseID(GameObject go)
		{
			// m_BtnUseID is visible in ID mode, so clicking it switches to name mode, and
			// m_BtnUseName does the reverse; the pair acts as one toggle.
			m_FindType = FindPlayerType.FindPlayerByName;
			SetCurrentFindType();
		}

		private void OnClickBtnUseName(GameObject go)
		{
			m_FindType = FindPlayerType.FindPlayerByRoleID;
			SetCurrentFindType();
		}

		/// <summary>
		/// 刷新玩家列表
		/// </summary>
		private void RefreshAllPlayers()
		{
			if (!canRefreshPlayers)
			{
				UIMessageMgr.ShowMessageTipsById("RefreshTooOften");
				return;
			}
			GameMsg_C2S_FindPlayer msg = new GameMsg_C2S_FindPlayer();
			// Browse request with fixed type code 2. Sex maps popup index 1 (boy) to 0, index 2
			// (girl) to 1, and anything else, including 0 (unlimited), to 2.
			msg.m_FindPlayerCondition.m_nType = 2;
			if (m_ViewSex.CenterIndex == 1)
			{
				msg.m_FindPlayerCondition.m_nSex = 0;
			}
			else if (m_ViewSex.CenterIndex == 2)
			{
				msg.m_FindPlayerCondition.m_nSex = 1;
			}
			else
			{
				msg.m_FindPlayerCondition.m_nSex = 2;
			}

			CSingleton<ClientFriend>.Singleton.FriendFindPlayer(msg);
			UIMessageMgr.ShowMsgWait(true, "");
		}

		private void OnClickBtnSearch(GameObject go)
		{
			if (!canRefreshPlayers)
			{
				UIMessageMgr.ShowMessageTipsById("RefreshTooOften");
				return;
			}
			m_LblSex.text = Localization.Get("All_UnlimitSex");
			m_IsFind = false;
			string findText = m_Input.value;
			uint roldID = 0;
			// The TryParse result is ignored, so text that is not a valid uint leaves roldID at 0.
			// That 0 is what the ID self-check, the blacklist check and the message carry.
			uint.TryParse(findText, out roldID);
			if (string.IsNullOrEmpty(findText))
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Friend_FindTextEmpty"),null);
				return;
			}

			if ((m_FindType == FindPlayerType.FindPlayerByName
			     && findText.Equals(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName))
			    || (m_FindType == FindPlayerType.FindPlayerByRoleID
			        && CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.Equals(roldID)))
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Friend_FindNotOneSelf"),null);
				return;
			}

			if (CSingleton<ClientFriend>.Singleton.IsInBlackList(roldID))
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
				return;
			}
			// Reading the mode from the visible toggle also moves the window out of sex-browse
			// mode, so SetBtnStatus swaps Change for Cancel.
			if (m_BtnUseID.activeSelf)
			{
				m_FindType = FindPlayerType.FindPlayerByRoleID;
			}
			else if (m_BtnUseName.activeSelf)
			{
				m_FindType = FindPlayerType.FindPlayerByName;
			}
			SetBtnStatus();
			GameMsg_C2S_FindPlayer msg = new GameMsg_C2S_FindPlayer();

			// The mode enum is sent as a byte, and both role ID and name are filled in. Sex is set
			// only for popup indices 1 and 2; otherwise the field keeps the message's default.
			msg.m_FindPlayerCondition.m_nType = (byte) m_FindType;
			msg.m_FindPlayerCondition.m_nRoleId = roldID;
			msg.m_FindPlayerCondition.m_strRoleName = findText;
			if (m_ViewSex.CenterIndex == 1)
			{
				msg.m_FindPlayerCondition.m_nSex = 0;
			}
			else if (m_ViewSex.CenterIndex == 2)
			{
				msg.m_FindPlayerCondition.m_nSex = 1;
			}
			CSingleton<ClientFriend>.Singleton.FriendFindPlayer(msg);
			UIMessageMgr.ShowMsgWait(true, "");
		}

		/// <summary>
		/// 批量申请或单个申请好友
		/// </summary>
		public void OnClickBtnApply(GameObject go)
		{
			// Shares the cooldown gate. The batch covers only the players shown by the last
			// successful reply.
			if (!canRefreshPlayers)
			{
				UIMessageMgr.ShowMessageTipsById("太过频繁稍后再试哦!");
				return;
			}
			CSingleton<ClientFriend>.Singleton.BatchFriendApply(m_CurrRoleIDList);
		}

		/// <summary>
		/// 单个申请
		/// </summary>
		public void ApplyFiends(BasePlayerInfo info)
		{
			// Ignored unless the last reply succeeded. The player's sex byte is cast to Sex_Type
			// for the request.
			if (!m_IsFind) return;
			CSingleton<ClientFriend>.Singleton.FriendApply(info.m_nRoleID, (Sex_Type)info.m_nSex,info.m_strName);
		}

		private void OnClickBtnCancel(GameObject go)
		{
			m_FindType = FindPlayerType.eFindFriendType_Sex;
			// Index 0 is the unlimited entry. The refresh that follows is still subject to the
			// cooldown.
			m_ViewSex.CenterIndex = 0;
			SetBtnStatus();
			RefreshAllPlayers();
		}

		private void OnClickChangeBtn(GameObject go)
		{
			RefreshAllPlayers();
		}

		private void OnClickBtnSex(GameObject go)
		{
			m_ViewSex.InitContent(m_ListSex);
			m_ViewSex.Show();
		}

		private void Update()
		{
			// Trace with delayTime 5: a locking reply sets the gate to false, count grows from 0
			// by each frame's deltaTime until it reaches 5, the gate reopens, and the next frame
			// zeroes count for the next lock.
			if (canRefreshPlayers)
			{
				if (count > 0)
				{
					count = 0;
				}
			}
			else
			{
				count += Time.deltaTime;
				if (count >= delayTime)
				{
					canRefreshPlayers = true;
				}
			}
		}

		public void ShowRoleInfo(uint roleId)
		{
			UI_OtherPlayerInfoNewWnd.Create(UIFlag.ui_world, roleId);
		}

		private void OnExitPlayerInfoHandle()
		{
			SetActiveByRoot(true);
		}

		private void OnEnterPlayerInfoHandle()
		{
			SetActiveByRoot(false);
		}
	}
}
