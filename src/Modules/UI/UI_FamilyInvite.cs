/*
 * Runs a popup that lists players to invite, in a mode chosen by the bool passed through
 * CreateWnd. Lovers mode is fed by the server's singles list. Family mode is fed by the member
 * suggestion list and also offers a search by role ID or name. Each reply is filtered into
 * FamilyInviteData in inviteList, and ShowPlayerList sizes a wrapped scroll list whose pooled
 * cells are filled through OnInitializeItem.
 */
using System.Collections.Generic;
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
namespace Modules.UI
{
	public class UI_FamilyInvite : UI_PopupWnd
	{
		[SerializeField]
		private UILabel lblTitle;

		[SerializeField]
		private GameObject prefab;

		[SerializeField]
		private UIWrapContentHelper cellContent;

		[SerializeField]
		private GameObject searchRoot;

		[SerializeField]
		private GameObject btnSearch;

		[SerializeField]
		private GameObject btnReset;

		[SerializeField]
		private GameObject btnID;

		[SerializeField]
		private GameObject btnName;

		[SerializeField]
		private UIInput inputSearch;

		[SerializeField]
		private GameObject noFindTips;

		/// <summary>
		/// Set from ExData on every show; it decides the title, the data source, whether search is
		/// visible and what InvitePlayer does.
		/// </summary>
		private bool isLovers;

		private List<FamilyInviteData> inviteList = new List<FamilyInviteData>();

		/// <summary>
		/// Family-mode suggestion list kept so Reset can restore it after a search. It is the same
		/// list object inviteList held when it was loaded, and lovers mode never assigns it.
		/// </summary>
		private List<FamilyInviteData> originList = new List<FamilyInviteData>();

		private List<UI_Cell_FamilyInvite> listCell = new List<UI_Cell_FamilyInvite>();

		private ClientData.FindPlayerType findType;

		/// <summary>
		/// Row count used by OnInitializeItem to tell real rows from padding cells.
		/// </summary>
		private int playerCount;

		private float searchLimitTime;

		public static void CreateWnd(bool isLovers)
		{
			UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_family_invite, UIFlag.none, false, isLovers);
		}

		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_family_invite;
		}

		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			noFindTips.SetActive(false);
			cellContent.onInitItem = OnInitializeItem;
			UIEventListener.Get(btnID).onClick = OnClickBtnID;
			UIEventListener.Get(btnName).onClick = OnClickBtnName;
			UIEventListener.Get(btnSearch).onClick = OnClickBtnSearch;
			UIEventListener.Get(btnReset).onClick = OnClickBtnReset;
		}

		public override void RegisterMessage()
		{
			base.RegisterMessage();
			Messenger<uint>.AddListener(ClientData.ClientFamily.strFamilyInviteRes, OnSendFamilyInviteRes);
			Messenger<GameMsg_S2C_FindPlayerRes>.AddListener("OnFriendFindPlayerSuc", OnFindPlayerResHandle);
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();
			Messenger<uint>.RemoveListener(ClientData.ClientFamily.strFamilyInviteRes, OnSendFamilyInviteRes);
			Messenger<GameMsg_S2C_FindPlayerRes>.RemoveListener("OnFriendFindPlayerSuc", OnFindPlayerResHandle);
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			// The cell pool is built only the first time the prefab is prepared. Later shows reuse
			// listCell, whose indices match the wrap indices used in OnInitializeItem.
			isLovers = (bool)wndData.ExData;
			if (!cellContent.WasInitPrefab)
			{
				List<GameObject> list = cellContent.PrepareCell(prefab);
				for (int i = 0; i < list.Count; i++)
				{
					UI_Cell_FamilyInvite component = list[i].GetComponent<UI_Cell_FamilyInvite>();
					// Gives each cell a reference back to this window.
					component.inviteWnd = this;
					component.Hide();
					listCell.Add(component);
				}
			}
			if (isLovers)
			{
				lblTitle.text = Localization.Get("向TA表白");
				UIMessageMgr.ShowMsgWait(isShow: true);
				Common.AppInterface.ClientHandle.SendMsg_Couple_RequestSingleList(delegate(GameMSG_S2C_RequestSingleListResult r)
				{
					UIMessageMgr.ShowMsgWait(isShow: false);
					if (!string.IsNullOrEmpty(r.m_strError))
					{
						UIMessageMgr.ShowMessageTips(Localization.Get(r.m_strError));
					}
					else
					{
						inviteList = new List<FamilyInviteData>();
						for (int j = 0; j < r.m_listSingles.Count; j++)
						{
							// Players on the local blacklist or already in the family are dropped
							// before display.
							if (!CSingleton<ClientData.ClientFriend>.Singleton.IsInBlackList(r.m_listSingles[j].m_nRoleID) && !CSingleton<ClientData.ClientFamily>.Singleton.IsFamilyMember(r.m_listSingles[j].m_nRoleID))
							{
								FamilyInviteData familyInviteData = new FamilyInviteData();
								familyInviteData.Init(r.m_listSingles[j]);
								inviteList.Add(familyInviteData);
							}
						}
						ShowPlayerList();
					}
				});
				searchRoot.SetActive(value: false);
				return;
			}
			// Family mode sets a fixed clip region and list position so the list fits while the
			// search controls are shown.
			cellContent.WrapContent.CachedPanel.baseClipRegion = new Vector4(0f, -57f, 602f, 458f);
			cellContent.cachedTransform.localPosition = new Vector3(0f, 102f, 0f);
			lblTitle.text = Localization.Get("家属邀请");
			UIMessageMgr.ShowMsgWait(isShow: true);
			Common.AppInterface.ClientHandle.SendMsgGetFamilyMemberSuggestionList(delegate(GameMsg_S2C_GetFamilyMemberSuggestionListRes r)
			{
				UIMessageMgr.ShowMsgWait(isShow: false);
				if (r.m_nMsgCode != 0)
				{
					UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(r.m_nMsgCode.ToString()));
				}
				else
				{
					inviteList = new List<FamilyInviteData>();
					for (int j = 0; j < r.m_listMemberInfo.Count; j++)
					{
						if (!CSingleton<ClientData.ClientFriend>.Singleton.IsInBlackList(r.m_listMemberInfo[j].m_nRoleID) && !CSingleton<ClientData.ClientFamily>.Singleton.IsFamilyMember(r.m_listMemberInfo[j].m_nRoleID))
						{
							FamilyInviteData familyInviteData = new FamilyInviteData();
							familyInviteData.Init(r.m_listMemberInfo[j]);
							inviteList.Add(familyInviteData);
						}
					}
					// Only this reply fills originList, so Reset returns to the last suggestion
					// list.
					originList = inviteList;
					ShowPlayerList();
				}
			});
			searchRoot.SetActive(value: true);
			SetCurrentFindType();
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();
		}

		private void ShowPlayerList()
		{
			noFindTips.SetActive(inviteList.Count == 0);
			playerCount = inviteList.Count;
			cellContent.SetItemRange(playerCount);
			cellContent.ResetPanelAndClildPos();
		}

		private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
		{
			// minIndex is the data index that the pooled cell at wrapIndex should show. For
			// example, with 3 players a cell asked for index 3 or higher is hidden instead of
			// reading past inviteList.
			if (minIndex >= playerCount)
			{
				listCell[wrapIndex].Hide();
				return;
			}
			listCell[wrapIndex].Show(inviteList[minIndex], isLovers);
		}

		public void InvitePlayer(uint roleID, string name)
		{
			// Lovers mode has no confirmation step: this window closes and the express-love window
			// opens with roleID as its data.
			if (isLovers)
			{
				Close();
				UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_express_love, UIFlag.ui_family_invite, false, roleID);
				return;
			}
			// Family mode asks for confirmation first and sends the invite only on OK; success is
			// reported through OnSendFamilyInviteRes.
			UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("向{0}发送家属邀请吗？"), name), delegate
			{
				CSingleton<ClientData.ClientFamily>.Singleton.SendMsgFamilyInvite(roleID);
			});
		}

		private void OnSendFamilyInviteRes(uint roleID)
		{
			UIMessageMgr.ShowMessageTips(Localization.Get("家属邀请发送成功"));
		}

		private void SetCurrentFindType()
		{
			// Each mode shows only its own toggle button, clears the input and sets matching
			// validation; role IDs accept integers on a number pad.
			if (findType == ClientData.FindPlayerType.FindPlayerByRoleID)
			{
				btnID.SetActive(value: true);
				btnName.SetActive(value: false);
				inputSearch.value = "";
				inputSearch.validation = UIInput.Validation.Integer;
				inputSearch.keyboardType = UIInput.KeyboardType.NumberPad;
			}
			else if (findType == ClientData.FindPlayerType.FindPlayerByName)
			{
				btnID.SetActive(value: false);
				btnName.SetActive(value: true);
				inputSearch.value = "";
				inputSearch.validation = UIInput.Validation.None;
				inputSearch.keyboardType = UIInput.KeyboardType.Default;
			}
		}

		private void OnClickBtnID(GameObject go)
		{
			// The ID button is visible while searching by ID, so clicking it switches to name
			// search; the name button does the reverse.
			findType = ClientData.FindPlayerType.FindPlayerByName;
			SetCurrentFindType();
		}

		private void OnClickBtnName(GameObject go)
		{
			findType = ClientData.FindPlayerType.FindPlayerByRoleID;
			SetCurrentFindType();
		}

		private void OnClickBtnSearch(GameObject go)
		{
			// The timestamp is stored before the input is checked, so an empty or rejected search
			// also starts a new five-second wait. For example, a click at 10.0 s blocks further
			// clicks until 15.0 s.
			if (Time.time - searchLimitTime < 5f)
			{
				UIMessageMgr.ShowMessageTipsById("RefreshTooOften");
				return;
			}
			searchLimitTime = Time.time;
			string value = inputSearch.value;
			if (string.IsNullOrEmpty(value))
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Friend_FindTextEmpty"));
				return;
			}
			// Stays 0 in name mode; in ID mode a failed parse also leaves 0.
			uint result = 0u;
			if (findType == ClientData.FindPlayerType.FindPlayerByRoleID)
			{
				uint.TryParse(value, out result);
			}
			if ((findType == ClientData.FindPlayerType.FindPlayerByName && value.Equals(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleName)) || (findType == ClientData.FindPlayerType.FindPlayerByRoleID && CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID.Equals(result)))
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Friend_FindNotOneSelf"));
				return;
			}
			if (CSingleton<ClientData.ClientFriend>.Singleton.IsInBlackList(result))
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
				return;
			}
			GameMsg_C2S_FindPlayer gameMsg_C2S_FindPlayer = new GameMsg_C2S_FindPlayer();
			gameMsg_C2S_FindPlayer.m_FindPlayerCondition.m_nType = (byte)findType;
			gameMsg_C2S_FindPlayer.m_FindPlayerCondition.m_nRoleId = result;
			gameMsg_C2S_FindPlayer.m_FindPlayerCondition.m_strRoleName = value;
			UIMessageMgr.ShowMsgWait(isShow: true);
			CSingleton<ClientData.ClientFriend>.Singleton.FriendFindPlayer(gameMsg_C2S_FindPlayer);
		}

		private void OnFindPlayerResHandle(GameMsg_S2C_FindPlayerRes res)
		{
			UIMessageMgr.ShowMsgWait(isShow: false);
			if (res.m_nMsgCode != 0)
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
				return;
			}
			// Search results are filtered by blacklist only and go into a new list, so originList
			// is left untouched.
			inviteList = new List<FamilyInviteData>();
			for (int i = 0; i < res.m_listFindPlayer.Count; i++)
			{
				if (!CSingleton<ClientData.ClientFriend>.Singleton.IsInBlackList(res.m_listFindPlayer[i].m_nRoleID))
				{
					FamilyInviteData familyInviteData = new FamilyInviteData();
					familyInviteData.Init(res.m_listFindPlayer[i]);
					inviteList.Add(familyInviteData);
				}
			}
			ShowPlayerList();
		}

		private void OnClickBtnReset(GameObject go)
		{
			// Restores the saved suggestion list and clears the typed text.
			inviteList = originList;
			inputSearch.text = "";
			ShowPlayerList();
		}
	}
}
