/*
 * A window shows one player's card, either for the local player or for another role id. CreateUI
 * stores optional chat content in a static field and opens the window. OnShowWnd starts the Show
 * coroutine. For the local player, Show fills the card at once from ClientPlayer. For anyone else
 * it requests the role's data and polls each frame until OnGetPlayerInfoRes flags the reply;
 * InitUI then fills the labels from m_OtherPlayerInfo. Afterwards it loads the head frame and
 * photo and reveals the root. Most buttons act on m_OtherPlayerInfo, check the blacklist, and pick
 * a destination window from PreUIID; OnHideWnd drops the data and textures.
 */
using System.Collections;
using SimpleJSON;
using UnityEngine;

namespace Modules.UI
{
	public class UI_Chat_PlayerBoardWnd : UIWndBase
	{
		#region UI参数

		[SerializeField]
		GameObject m_Root;
		[SerializeField]
		GameObject m_InfoRoot;

		[SerializeField]
		UISprite m_SpriteBG;
		[SerializeField]
		UILabel m_LabelName;
		[SerializeField]
		UILabel m_LabelLevel;
		[SerializeField]
		UILabel m_LabelID;
		[SerializeField]
		UILabel m_LabelPos;
		[SerializeField]
		UITexture m_TxIcon;
		[SerializeField]
		UITexture m_TxFrame;

		[SerializeField]
		GameObject m_SelfRoot;
		[SerializeField]
		GameObject m_OtherRoot;

		[SerializeField]
		GameObject m_BtnSelfInfo;
		[SerializeField]
		GameObject m_BtnOtherInfo;
		[SerializeField]
		GameObject m_BtnSendChat;
		[SerializeField]
		GameObject m_BtnInviteGroup;
		[SerializeField]
		GameObject m_BtnAddFriend;
		[SerializeField]
		GameObject m_BtnFindPos;
		[SerializeField]
		GameObject m_BtnAddBlack;
		[SerializeField]
		GameObject m_BtnClose;

		[SerializeField]
		UILabel m_PlayerStateLbl;

		[SerializeField]
		GameObject m_BtnReport;
		[SerializeField]
		GameObject m_BtnReportContent;

		#endregion

		/// <summary>
		/// Static, so it survives between openings. CreateUI always overwrites it, and a null
		/// argument clears it.
		/// </summary>
		static string ChooseContent;

		/// <summary>
		/// Role id of the card on display; replies carrying any other id are ignored.
		/// </summary>
		uint m_PlayerRoleID = 0;
		ClientData.Sex_Type m_Sex;
		ClientData.OtherPlayerInfo m_OtherPlayerInfo;
		/// <summary>
		/// Polled by Show's wait loop. Show sets it directly for the local player, and a matching
		/// reply sets it for others.
		/// </summary>
		bool m_IsLoaded = false;
		bool m_IsSelf = false;
		Common.MainImageAssetItem m_IconElem;
		bool canTrace;
		/// <summary>
		/// The name label's layout position, captured once in InitWndOnAwake before any VIP shift
		/// is applied.
		/// </summary>
		Vector3 m_LabelNamePos;

		// 静态方法
		public static void CreateUI(uint roleID, UIFlag preUI, string chatContent = null)
		{
			// Assigned before ShowUISync so that OnShowWnd can read it when deciding on the
			// report-content button.
			ChooseContent = chatContent;

			// The role id travels as the window's extra data boxed as uint; OnShowWnd unboxes it
			// with a (uint) cast, which needs exactly that type.
			UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat_player_board, preUI, false, roleID, UIFlag.none);
		}

		#region 基础

		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_chat_player_board;
		}

		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			m_LabelNamePos = m_LabelName.cachedTransform.localPosition;

			UIEventListener.Get(m_BtnSelfInfo).onClick = OnClickBtnSelfInfo;
			UIEventListener.Get(m_BtnOtherInfo).onClick = OnClickBtnOtherInfo;
			UIEventListener.Get(m_BtnSendChat).onClick = OnClickBtnSendChat;
			UIEventListener.Get(m_BtnInviteGroup).onClick = OnClickBtnInviteGroup;
			UIEventListener.Get(m_BtnAddFriend).onClick = OnClickBtnAddFriend;
			UIEventListener.Get(m_BtnFindPos).onClick = OnClickBtnFindPos;
			UIEventListener.Get(m_BtnAddBlack).onClick = OnClickBtnAddBlack;
			UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;
			UIEventListener.Get(m_BtnReport).onClick = OnClickBtnReport;
			UIEventListener.Get(m_BtnReportContent).onClick = OnClickBtnReportContent;
		}

		public override void RegisterMessage()
		{
			base.RegisterMessage();

			// A "GetOtherRoleInfo" reply marks the card loaded only when its role id matches
			// m_PlayerRoleID.
			Common.Messenger.Messenger<ClientData.OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();

			Common.Messenger.Messenger<ClientData.OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
		}

		#region Listener

		void OnGetPlayerInfoRes(ClientData.OtherPlayerInfo info)
		{
			if (info.RoleID != m_PlayerRoleID)
				return;
			m_OtherPlayerInfo = info;
			m_IsLoaded = true;
		}

		#endregion

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			uint roleID = (uint)wndData.ExData;

			// Visible only when audit reporting is open and chat content was passed; Show hides it
			// again for the local player's own card.
			m_BtnReportContent.SetActive(GameDefine.IsAuditReportOpen && !string.IsNullOrEmpty(ChooseContent));

			// The coroutine runs on the shared UICoroutine runner rather than on this window.
			UICoroutine.uiCoroutine.StartCoroutine(Show(roleID));
			m_BtnFindPos.SetActive(JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSwitch_Trace));
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();

			// After hiding, the buttons that read m_OtherPlayerInfo have no data until the next
			// reply arrives.
			m_OtherPlayerInfo = null;
			ClearTxIcon();
		}

		#endregion

		#region show

		public IEnumerator Show(uint roleID)
		{
			// The flag is reset and the role id set before any request is made, so the wait loop
			// below waits for this opening's data.
			m_IsLoaded = false;
			m_PlayerRoleID = roleID;
			m_LabelName.cachedTransform.localPosition = m_LabelNamePos;

			// The card counts as the local player's when the requested id equals the player's own
			// RoleID.
			if (m_PlayerRoleID.Equals(JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID))
			{
				m_Sex = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex;
				m_IsSelf = true;
				m_SelfRoot.SetActive(true);
				m_OtherRoot.SetActive(false);
				m_BtnReport.SetActive(false);
				m_BtnReportContent.SetActive(false);

				m_LabelName.text = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleName;
				m_LabelPos.cachedGameObject.SetActive(false);

				m_LabelLevel.text = string.Format(Localization.Get("All_PlayerLevel"), JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.Level.ToString());
				// For the local player only a nonzero VipLevel is checked; other roles are also
				// checked for IsHideVIP in InitUI.
				if (JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.VipLevel != 0)
				{
					UI_VIPIcon.AddNewVipIcon((int)JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.VipLevel, m_InfoRoot.transform, new Vector3(115f, -43f, 0f), 0.6f, false);
				}
				else
				{
					// Without a VIP badge the name shifts 37 units left into the badge's space.
					// The shift is added to the original position, which Show restores first.
					m_LabelName.cachedTransform.localPosition += Vector3.left * 37;
				}

				// m_IsLoaded is set here, so the wait loop below ends on its first check.
				m_LabelID.text = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID.ToString();
				m_IsLoaded = true;

				if (JallaRa.Network.Utility.CSingleton<ClientData.ClientCouple>.Singleton.Single)
				{
					m_PlayerStateLbl.text = Localization.Get("Player_StateSingle");
				}
				else
				{
					m_PlayerStateLbl.text = Localization.Get("Player_StateLove");
				}

				SetColor(JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex);
				m_SpriteBG.height = 258;
			}
			else
			{
				m_IsSelf = false;
				m_SelfRoot.SetActive(false);
				m_OtherRoot.SetActive(true);

				// 举报权限
				bool reportOpen = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSWitch_Report);
				m_BtnReport.SetActive(reportOpen);
				m_SpriteBG.height = 258;

				// get info
				JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(m_PlayerRoleID);
			}

			// Yields one frame, then polls once per frame. No timeout exists, so without a
			// matching reply the icons and m_Root.SetActive are never reached.
			yield return null;

			while (!m_IsLoaded)
				yield return null;

			// Only other roles need InitUI, because the local player's labels were already filled
			// above.
			if (!m_IsSelf)
			{
				InitUI();
			}

			// 设置头像
			ClearTxIcon();

			// The frame name comes from the local player's HeadFrame or from the fetched info,
			// matching the m_IsSelf branch.
			string frameIcon = ClientData.ItemCommonDef.GetPlayerFrameName(m_IsSelf ? JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.HeadFrame : m_OtherPlayerInfo.HeadFrame);
			m_IconElem = new Common.MainImageAssetItem("ItemIcon/", frameIcon, true, false);
			m_IconElem.Load(() =>
			{
				m_TxFrame.mainTexture = m_IconElem.TexObject;
			});

			// The photo request passes the local player's SereverID together with the shown role
			// id and m_Sex for any card; m_Sex was set in the self branch or in InitUI.
			Common.PhotoLoadHelp.instance.LoadPhotoHeadItem(JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.SereverID, m_PlayerRoleID, m_Sex, (Common.PhotoItem _data) => {
				m_TxIcon.mainTexture = _data.texture;
			});

			m_Root.SetActive(true);
		}

		/// <summary>
		/// Needs m_OtherPlayerInfo to be set, which the wait loop in Show guarantees before calling
		/// it.
		/// </summary>
		void InitUI()
		{
			m_Sex = m_OtherPlayerInfo.RoleSex;

			m_LabelName.text = m_OtherPlayerInfo.Name;
			m_LabelLevel.text = string.Format(Localization.Get("All_PlayerLevel"), m_OtherPlayerInfo.Level.ToString());
			// A VIP badge appears only for a nonzero level that is not hidden; otherwise the name
			// gets the same 37-unit left shift used for the local player.
			if (m_OtherPlayerInfo.VipLevel != 0 && !m_OtherPlayerInfo.IsHideVIP)
			{
				UI_VIPIcon.AddNewVipIcon((int)m_OtherPlayerInfo.VipLevel, m_InfoRoot.transform, new Vector3(115f, -43f, 0f), 0.6f, false);
			}
			else
			{
				m_LabelName.cachedTransform.localPosition += Vector3.left * 37;
			}

			m_LabelID.text = m_OtherPlayerInfo.RoleID.ToString();

			m_LabelPos.cachedGameObject.SetActive(true);
			// GetPositionString also writes canTrace through its out parameter.
			m_LabelPos.text = m_OtherPlayerInfo.GetPositionString(out canTrace);

			if (!m_OtherPlayerInfo.IsSingle)
			{
				m_PlayerStateLbl.text = Localization.Get("Player_StateLove");
			}
			else
			{
				m_PlayerStateLbl.text = Localization.Get("Player_StateSingle");
			}

			SetColor(m_OtherPlayerInfo.RoleSex);
		}

		/// <summary>
		/// Both textures are unassigned, but only the frame asset is destroyed here; the head photo
		/// texture comes from PhotoLoadHelp.
		/// </summary>
		void ClearTxIcon()
		{
			m_TxIcon.mainTexture = null;
			m_TxFrame.mainTexture = null;

			if (m_IconElem != null)
			{
				m_IconElem.Destroy();
				m_IconElem = null;
			}
		}

		/// <summary>
		/// Male gets the boy colours; any other Sex_Type value falls through to the girl colours.
		/// </summary>
		void SetColor(ClientData.Sex_Type sex)
		{
			if (sex == ClientData.Sex_Type.Male)
			{
				m_LabelName.color = ClientData.ChatCommonDef.NameColor_Boy;
				m_LabelLevel.color = ClientData.ChatCommonDef.NameColor_Boy;
			}
			else
			{
				m_LabelName.color = ClientData.ChatCommonDef.NameColor_Girl;
				m_LabelLevel.color = ClientData.ChatCommonDef.NameColor_Girl;
			}
		}

		#endregion

		public void Hide()
		{
			UIManager.HideUIWnd(UIID);
		}

		private void OnClickBtnSelfInfo(GameObject go)
		{
			GoSelfInfoUI();
		}

		/// <summary>
		/// Only a ui_chat origin reopens under ui_chat and hides the chat window's root. The listed
		/// rank, dance, idol, catwalk and fireworks origins all open under ui_world, and any other
		/// PreUIID opens nothing.
		/// </summary>
		void GoSelfInfoUI(UI_PersonalInfoNewWnd.Content content = null)
		{
			if (PreUIID == UIFlag.ui_chat)
			{
				UI_PersonalInfoNewWnd.Create(UIFlag.ui_chat, content, UIID);
				UIManager.GetUIWnd(UIFlag.ui_chat).SetActiveByRoot(false);
			}
			else if (PreUIID == UIFlag.ui_world)
			{
				UI_PersonalInfoNewWnd.Create(UIFlag.ui_world, content, UIID);
			}
			else if (PreUIID == UIFlag.ui_rank)
			{
				UI_PersonalInfoNewWnd.Create(UIFlag.ui_world, content, UIID);
			}
			else if (PreUIID == UIFlag.ui_dance_base)
			{
				UI_PersonalInfoNewWnd.Create(UIFlag.ui_world, content, UIID);
			}
			else if (PreUIID == UIFlag.ui_idol_combination)
			{
				UI_PersonalInfoNewWnd.Create(UIFlag.ui_world, content, UIID);
			}
			else if (PreUIID == UIFlag.ui_catwalkrank)
			{
				UI_PersonalInfoNewWnd.Create(UIFlag.ui_world, content, UIID);
			}
			else if (PreUIID == UIFlag.ui_dreamisland_fireworks)
			{
				UI_PersonalInfoNewWnd.Create(UIFlag.ui_world, content, UIID);
			}
		}

		private void OnClickBtnOtherInfo(GameObject go)
		{
			// Blacklisted roles are stopped with a tip before any window opens; the same check
			// guards chat, friend and trace.
			if (JallaRa.Network.Utility.CSingleton<ClientData.ClientFriend>.Singleton.IsInBlackList(m_OtherPlayerInfo.RoleID))
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
				return;
			}

			// The ui_chat, ui_dance_ball_rank and ui_personal_info_new origins also hide their own
			// root under the new window. The dance ball case hides the room selection too if it is
			// showing, and unlisted origins do nothing.
			switch (PreUIID)
			{
				case UIFlag.ui_chat:
					UI_OtherPlayerInfoNewWnd.Create(UIFlag.ui_chat, m_OtherPlayerInfo.RoleID, UIID);
					UIManager.GetUIWnd(UIFlag.ui_chat).SetActiveByRoot(false);
					break;
				case UIFlag.ui_world:
					UI_OtherPlayerInfoNewWnd.Create(UIFlag.ui_world, m_OtherPlayerInfo.RoleID, UIID);
					break;
				case UIFlag.ui_rank:
				case UIFlag.ui_dance_base:
				case UIFlag.ui_receive_love_letter:
				case UIFlag.ui_idol_combination:
				case UIFlag.ui_courtyard_data_log:
				case UIFlag.ui_dreamisland_fireworks:
					UI_OtherPlayerInfoNewWnd.Create(PreUIID, m_OtherPlayerInfo.RoleID, UIID);
					break;
				case UIFlag.ui_dance_ball_rank:
					UI_OtherPlayerInfoNewWnd.Create(PreUIID, m_OtherPlayerInfo.RoleID, UIID);
					UIManager.GetUIWnd(UIFlag.ui_dance_ball_rank).SetActiveByRoot(false);
					if (UIManager.IsUIShowing(UIFlag.ui_select_room))
					{
						UIManager.GetUIWnd(UIFlag.ui_select_room).SetActiveByRoot(false);
					}
					break;
				case UIFlag.ui_catwalkrank:
					UI_OtherPlayerInfoNewWnd.Create(PreUIID, m_OtherPlayerInfo.RoleID, UIID);
					break;
				case UIFlag.ui_personal_info_new:
					UI_OtherPlayerInfoNewWnd.Create(PreUIID, m_OtherPlayerInfo.RoleID, UIID);
					UIManager.GetUIWnd(UIFlag.ui_personal_info_new).SetActiveByRoot(false);
					break;
				default:
					break;
			}
		}

		private void OnClickBtnSendChat(GameObject go)
		{
			if (JallaRa.Network.Utility.CSingleton<ClientData.ClientFriend>.Singleton.IsInBlackList(m_OtherPlayerInfo.RoleID))
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
				return;
			}

			// Only private chat also requires the target to be online.
			if (!m_OtherPlayerInfo.IsOnline)
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("该玩家不在线"));
				return;
			}

			ClientData.ChatParam param = new ClientData.ChatParam(m_OtherPlayerInfo.RoleID, m_OtherPlayerInfo.Name, m_OtherPlayerInfo.VipLevel, m_OtherPlayerInfo.IsHideVIP, m_OtherPlayerInfo.RoleSex);

			// A ui_chat origin hides this window and broadcasts the private-chat request. Every
			// other origin, including the default case, first hides the listed windows and then
			// opens ui_chat with the same param further down.
			switch (PreUIID)
			{
				case UIFlag.ui_chat:
					UIManager.HideUIWnd(UIID);
					Common.Messenger.Messenger<ClientData.ChatParam>.Broadcast("OnShowPrivChatWnd", param);
					break;
				case UIFlag.ui_rank:
				case UIFlag.ui_courtyard_data_log:
					// After hiding this window and its origin, the world window's root is
					// activated again if it exists.
					UIManager.HideUIWnd(new UIFlag[2] { UIID, PreUIID });
					UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_world);
					if (wnd != null)
					{
						wnd.SetActiveByRoot(true);
					}
					break;
				case UIFlag.ui_dance_base:
					UIManager.HideUIWnd(new UIFlag[2] { UIID, UIFlag.ui_dance_base });
					break;
				case UIFlag.ui_idol_combination:
					UIManager.HideUIWnd(new UIFlag[2] { UIID, UIFlag.ui_idol_combination });
					break;
				case UIFlag.ui_receive_love_letter:
					UIManager.HideUIWnd(new UIFlag[2] { UIID, UIFlag.ui_receive_love_letter });
					break;
				case UIFlag.ui_dance_ball_rank:
					UIManager.HideUIWnd(new UIFlag[2] { UIID, UIFlag.ui_dance_ball_rank });
					if (UIManager.GetUIWnd(UIFlag.ui_select_room) != null)
					{
						// This second call names this window's id again along with the room
						// selection window.
						UIManager.HideUIWnd(new UIFlag[2] { UIID, UIFlag.ui_select_room });
					}
					break;
				default:
					break;
			}

			if (PreUIID != UIFlag.ui_chat)
			{
				UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.ui_world, false, param, UIID);
			}
		}

		private void OnClickBtnInviteGroup(GameObject go)
		{
			// Group invites are not available from this card; the button only shows the
			// unopened-system tip.
			UIMessageMgr.ShowSystemUnopenedMsgTip();
		}

		private void OnClickBtnAddFriend(GameObject go)
		{
			if (JallaRa.Network.Utility.CSingleton<ClientData.ClientFriend>.Singleton.IsInBlackList(m_OtherPlayerInfo.RoleID))
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
				return;
			}

			JallaRa.Network.Utility.CSingleton<ClientData.ClientFriend>.Singleton.FriendApply(m_OtherPlayerInfo.RoleID, m_OtherPlayerInfo.RoleSex, m_OtherPlayerInfo.Name);
		}

		private void OnClickBtnFindPos(GameObject go)
		{
			if (JallaRa.Network.Utility.CSingleton<ClientData.ClientFriend>.Singleton.IsInBlackList(m_OtherPlayerInfo.RoleID))
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
				return;
			}

			JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.TraceRoomRole(m_OtherPlayerInfo.RoleID);

			// The window closes as soon as the trace request is sent.
			UIManager.HideUIWnd(UIID);
		}

		private void OnClickBtnAddBlack(GameObject go)
		{
			// Checks run in order: a full blacklist stops the action; the current partner needs
			// the relationship ended first; a friend needs confirmation; anyone else is
			// blacklisted at once.
			if (JallaRa.Network.Utility.CSingleton<ClientData.ClientFriend>.Singleton.BlackListIsFull)
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("黑名单已满"));
			}
			else
			{
				if (!JallaRa.Network.Utility.CSingleton<ClientData.ClientCouple>.Singleton.Single &&
					JallaRa.Network.Utility.CSingleton<ClientData.ClientCouple>.Singleton.CoupleId == m_OtherPlayerInfo.RoleID)
				{
					UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("该玩家是您的情侣/伴侣，请先解除关系，确定前往？"), OnMsgBoxGoPlayerInfo);
				}
				else if (JallaRa.Network.Utility.CSingleton<ClientData.ClientFriend>.Singleton.IsFriend(m_OtherPlayerInfo.RoleID))
				{
					UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("该玩家是您的好友，拉黑后将取消好友关系，是否继续？"), OnMsgBoxFriendVerify);
				}
				else
				{
					JallaRa.Network.Utility.CSingleton<ClientData.ClientFriend>.Singleton.SendMsgAddInBlackList(m_OtherPlayerInfo.RoleID);
				}
			}
		}

		private void OnClickBtnClose(GameObject go)
		{
			Hide();
		}

		private void OnClickBtnReport(GameObject go)
		{
			// The report window gets the same kind of ChatParam used for private chat, plus this
			// window's id.
			UI_ReportWnd.Create(new ClientData.ChatParam(m_OtherPlayerInfo.RoleID, m_OtherPlayerInfo.Name, m_OtherPlayerInfo.VipLevel, m_OtherPlayerInfo.IsHideVIP, m_OtherPlayerInfo.RoleSex), m_UIID);
		}

		private void OnClickBtnReportContent(GameObject go)
		{
			// A missing chat content is sent as an empty string under "words".
			if (string.IsNullOrEmpty(ChooseContent))
			{
				ChooseContent = "";
			}

			var param = new System.Collections.Hashtable {
				{ "serverid", JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.SereverID },
				{ "createroleid", JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID },
				{ "createrolename", JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleName },
				{ "reportedroleid", m_OtherPlayerInfo.RoleID },
				{ "reportedrolename", m_OtherPlayerInfo.Name },
				{ "words", ChooseContent },
				{ "type", 2 },
			};//2:聊天内容
			// The wait indicator is turned on before the post and turned off first thing in the
			// callback, whatever the result.
			UIMessageMgr.ShowMsgWait(true);
			Common.WebServer.instance.Post("api", "v1/tipoff", param, (WWW result) =>
			{
				UIMessageMgr.ShowMsgWait(false);
				var ret = JSON.Parse(result.text);
				// Only a "code" of "0" counts as success; any other value shows the retry message.
				switch (ret["code"].Value.ToString())
				{
					case "0":
						UIMessageMgr.ShowMessageBoxNew(MsgBoxType.OK, "", Localization.Get("举报成功"));
						break;

					default:
						UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("举报失败，请重试"));
						break;
				}
			}, false);
		}

		/// <summary>
		/// Confirming the partner prompt opens the player's own info window on the Couple tab and
		/// then hides the chat window.
		/// </summary>
		private void OnMsgBoxGoPlayerInfo()
		{
			UI_PersonalInfoNewWnd.Content cont = new UI_PersonalInfoNewWnd.Content();
			cont.SelectedTag = UI_PersonalInfoNewWnd.TagType.Couple;

			GoSelfInfoUI(cont);

			UIManager.HideUIWnd(UIFlag.ui_chat);
		}

		private void OnMsgBoxFriendVerify()
		{
			// Runs only after the player confirms that blacklisting a friend is acceptable.
			JallaRa.Network.Utility.CSingleton<ClientData.ClientFriend>.Singleton.SendMsgAddInBlackList(m_OtherPlayerInfo.RoleID);
		}
	}
}
