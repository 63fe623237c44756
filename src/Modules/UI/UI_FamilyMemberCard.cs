/*
 * Shows a popup card for one family member, fed through CreateWnd as a
 * UIFamilyMemberCardExtendData bundle. OnShowWnd fills the card, loading the background once and
 * the head frame anew each time; OnHideWnd frees both. Buttons delete the relation after
 * confirmation, open chat, open the player's info window or send a friend request, and blacklisted
 * players are refused for the last three. A delete reply closes the card.
 */
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;
namespace Modules.UI
{
	/// <summary>
	/// Bundle passed as window data; isSelf decides whether delete can show and where married
	/// status is read from.
	/// </summary>
	public class UIFamilyMemberCardExtendData
	{
		public bool isSelf;

		public OtherPlayerInfo playerInfo;

		public ClientFamilyMember member;
	}
}
namespace Modules.UI
{
	public class UI_FamilyMemberCard : UI_PopupWnd
	{
		[SerializeField]
		private UITexture txBG;

		[SerializeField]
		private UITexture txIcon;

		[SerializeField]
		private UITexture txFrame;

		[SerializeField]
		private UILabel lblName;

		[SerializeField]
		private UILabel lblRemarks;

		[SerializeField]
		private UILabel lblID;

		[SerializeField]
		private UILabel lblPos;

		[SerializeField]
		private GameObject btnDelete;

		[SerializeField]
		private GameObject btnAddFriend;

		[SerializeField]
		private GameObject btnChat;

		[SerializeField]
		private GameObject btnPlayerInfo;

		private ClientFamilyMember member;

		/// <summary>
		/// Head-frame texture, replaced on each show; bgAsset is loaded once and kept until the
		/// window hides.
		/// </summary>
		private MainImageAssetItem iconAsset;

		private MainImageAssetItem bgAsset;

		private UIFamilyMemberCardExtendData extendData;

		public static void CreateWnd(bool isSelf, ClientFamilyMember member, OtherPlayerInfo playerInfo, UIFlag preID)
		{
			UIFamilyMemberCardExtendData data = new UIFamilyMemberCardExtendData
			{
				isSelf = isSelf,
				playerInfo = playerInfo,
				member = member
			};
			UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_family_member_card, preID, false, data);
		}

		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_family_member_card;
		}

		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			UIEventListener.Get(btnDelete).onClick = OnClickBtnDeleteMember;
			UIEventListener.Get(btnChat).onClick = OnClickBtnChat;
			UIEventListener.Get(btnAddFriend).onClick = OnClickAddFriend;
			UIEventListener.Get(btnPlayerInfo).onClick = OnClickBtnPlayerInfo;
		}

		public override void RegisterMessage()
		{
			base.RegisterMessage();
			Messenger<uint>.AddListener(ClientData.ClientFamily.strDeleteFamilyMemberRes, OnDeleteFamilyMemberRes);
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();
			Messenger<uint>.RemoveListener(ClientData.ClientFamily.strDeleteFamilyMemberRes, OnDeleteFamilyMemberRes);
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			extendData = (UIFamilyMemberCardExtendData)wndData.ExData;
			member = extendData.member;
			// Delete appears only when isSelf is set and the member is not the couple partner.
			if (!extendData.isSelf || (extendData.isSelf && member.isCouple))
			{
				btnDelete.SetActive(value: false);
			}
			else
			{
				btnDelete.SetActive(value: true);
			}
			if (bgAsset == null)
			{
				bgAsset = new MainImageAssetItem("UI_BG/", "BG_Family_Card");
				bgAsset.Load(delegate
				{
					txBG.mainTexture = bgAsset.TexObject;
				});
			}
			// The head photo is requested with the local player's server ID and the member's role
			// ID and sex.
			PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.SereverID, member.playerInfo.m_nRoleID, (Sex_Type)member.playerInfo.m_nSex, delegate(PhotoItem _data)
			{
				txIcon.mainTexture = _data.texture;
			});
			// The previous frame asset is released before a new one is loaded, so reopening the
			// card does not keep old textures.
			CleanImageAsset();
			string playerFrameName = ItemCommonDef.GetPlayerFrameName(member.playerInfo.m_nHeadFrame);
			iconAsset = new MainImageAssetItem("ItemIcon/", playerFrameName);
			iconAsset.Load(delegate
			{
				txFrame.mainTexture = iconAsset.TexObject;
			});
			lblID.text = member.playerInfo.m_nRoleID.ToString();
			lblName.text = member.playerInfo.m_strName;
			string text = null;
			if (member.isCouple)
			{
				// For the couple member, an isSelf card asks ClientCouple whether the player is
				// married; otherwise a nonzero CoupleDayData in playerInfo counts as married.
				// Either way the result picks one of two couple labels.
				text = ((!extendData.isSelf) ? ((extendData.playerInfo.CoupleDayData != 0) ? Localization.Get("伴侣") : Localization.Get("情侣")) : (CSingleton<ClientCouple>.Singleton.IsMarried ? Localization.Get("伴侣") : Localization.Get("情侣")));
			}
			else
			{
				// Other members show their remark, or the default label when the remark is empty.
				text = (string.IsNullOrEmpty(member.remarks) ? Localization.Get("家属") : member.remarks);
			}
			lblRemarks.text = text;
			// A VIP icon is added left of the name only for a nonzero VIP level that is not
			// hidden.
			if (member.playerInfo.m_nVipLev != 0 && !member.playerInfo.m_bHideVIP)
			{
				UI_VIPIcon.AddNewVipIcon(member.playerInfo.m_nVipLev, lblName.cachedTransform, new Vector3(-40f, 0f, 0f), 0.6f);
			}
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();
			CleanImageAsset();
			if (bgAsset != null)
			{
				txBG.mainTexture = null;
				bgAsset.Destroy();
				bgAsset = null;
			}
		}

		private void CleanImageAsset()
		{
			if (iconAsset != null)
			{
				iconAsset.Destroy();
				iconAsset = null;
				txFrame.mainTexture = null;
			}
		}

		private void OnClickBtnDeleteMember(GameObject go)
		{
			string format = Localization.Get("要删除与{0}的家属关系吗？\n（注意：删除会清空与其的亲情数据）");
			// The name is wrapped in a chat colour chosen by indexing NameColor_Chat with the raw
			// sex byte.
			string arg = ChatCommonDef.NameColor_Chat[member.playerInfo.m_nSex] + member.playerInfo.m_strName + ChatCommonDef.BBColorEndStr;
			UIMessageMgr.ShowMessageBoxOKCancel(string.Format(format, arg), delegate
			{
				CSingleton<ClientData.ClientFamily>.Singleton.SendMsgDeleteMember(member.roleID);
			});
		}

		private void OnClickBtnChat(GameObject go)
		{
			if (CSingleton<ClientData.ClientFriend>.Singleton.IsInBlackList(member.roleID))
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
				return;
			}
			ChatParam value = new ChatParam(member.roleID, member.playerInfo.m_strName, member.playerInfo.m_nVipLev, member.playerInfo.m_bHideVIP, (Sex_Type)member.playerInfo.m_nSex);
			// Closes the card and the family-related windows before opening chat. If the card was
			// opened from the idol member window, that window is made active again.
			UIManager.HideUIWnd(UIID, UIFlag.ui_family, UIFlag.ui_personal_info_new, UIFlag.ui_other_player_info_new);
			if (PreUIID == UIFlag.ui_idol_member)
			{
				UIManager.GetUIWnd(UIFlag.ui_idol_member).CachedGameObject.SetActive(value: true);
			}
			UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.ui_world, false, value);
		}

		private void OnClickAddFriend(GameObject go)
		{
			if (CSingleton<ClientData.ClientFriend>.Singleton.IsInBlackList(member.roleID))
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
			}
			else
			{
				CSingleton<ClientData.ClientFriend>.Singleton.FriendApply(member.roleID, (Sex_Type)member.playerInfo.m_nSex, member.playerInfo.m_strName);
			}
		}

		private void OnClickBtnPlayerInfo(GameObject go)
		{
			if (CSingleton<ClientData.ClientFriend>.Singleton.IsInBlackList(member.roleID))
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
				return;
			}
			UIManager.HideUIWnd(UIID, UIFlag.ui_family, UIFlag.ui_personal_info_new, UIFlag.ui_other_player_info_new);
			if (PreUIID == UIFlag.ui_idol_member)
			{
				// The info window is told to return to the idol member window only when the card
				// came from it.
				UI_OtherPlayerInfoNewWnd.Create(UIFlag.ui_idol_member, member.roleID);
			}
			else
			{
				UI_OtherPlayerInfoNewWnd.Create(UIFlag.none, member.roleID);
			}
		}

		private void OnDeleteFamilyMemberRes(uint roleID)
		{
			// Closes on any delete reply, whatever role ID it carries.
			Close();
		}
	}
}
