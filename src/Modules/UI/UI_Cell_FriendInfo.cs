/*
 * Shows one row in the society lists (friends, blacklist, group and other tabs) and passes its
 * button clicks to the owning friend window. Show chooses which buttons are visible from the tab
 * type and from whether the row is the local player. It then styles online or offline state,
 * selection, display name, VIP badge, constellation and group, and starts async loads of the
 * frame, the dynamic frame effect and the head photo. The tab type stored by Show then governs
 * UpdateSelected and every click handler. Hide drops the window and friend references, so
 * UpdateSelected does nothing until the next Show.
 */
using ClientData; using GameHelper = JallaRa.GameHelper;
using Common;
using UnityEngine;
using System.Collections.Generic;

namespace Modules.UI
{
	public class UI_Cell_FriendInfo : MonoBehaviour
	{
		[SerializeField] private UITexture m_TxIcon;
		[SerializeField] private UITexture m_TxFrame;
		[SerializeField] private UILabel m_LabelName;
		[SerializeField] private UILabel m_LabelLevel;
		[SerializeField] private UILabel m_OfflineTime;
		[SerializeField] private UILabel m_LabelPos;
		[SerializeField] private UISprite m_SpriteBG;
		[SerializeField] private UISprite m_SpriteSelBG;
		[SerializeField] private UISprite m_SpriteStar;
		[SerializeField] private UISprite m_SpritePos;
		[SerializeField] private GameObject m_BtnChat;
		[SerializeField] private GameObject m_BtnAdd;
		[SerializeField] private GameObject m_BtnDelete;
		[SerializeField] private UILabel m_LblDGName;
		[SerializeField] private GameObject m_BtnChangeName;
		[SerializeField] private UISprite m_SpriteComment;

		private GameObject m_Obj;
		private UI_Society_Friend m_FriendWnd;
		private FriendInfo m_FriendInfo;
		private MainImageAssetItem frameAsset;
		private UI_VIPIcon vipIcon;
		private UIFriendTagType CurrFriendTagType;

		public GameObject cachedGameObject
		{
			get
			{
				if (m_Obj == null)
				{
					m_Obj = this.gameObject;
				}
				return m_Obj;
			}
		}

		void Awake()
		{
			UIEventListener.Get(m_BtnChat).onClick = OnClickBtnChat;
			UIEventListener.Get(m_BtnAdd).onClick = OnClickBtnAdd;
			UIEventListener.Get(m_BtnDelete).onClick = OnClickBtnDelete;
			UIEventListener.Get(cachedGameObject).onClick = OnClickSelf;
			UIEventListener.Get(m_BtnChangeName).onClick = OnClickChangeName;
		}

		public void Show(FriendInfo info ,UI_Society_Friend friendWnd , UIFriendTagType tagType)
		{
			m_FriendWnd = friendWnd;
			m_FriendInfo = info;
			CurrFriendTagType = tagType;
			//黑名单的不显示下面的按钮
			if (tagType == UIFriendTagType.BlackList)
			{
				// This writes to the passed FriendInfo itself, so blacklisted entries get online
				// styling here and the online background in UpdateSelected.
				info.IsOnline = true;
				m_BtnAdd.SetActive(false);
				m_BtnDelete.SetActive(false);
				m_BtnChat.SetActive(false);
				m_SpritePos.cachedGameObject.SetActive(false);
				m_BtnChangeName.SetActive(false);
			}
			else if (info.RoleID == ClientPlayer.Singleton.RoleInfo.RoleID)
			{
				// The local player's own row is also forced online and loses add, delete and chat.
				// Its position sprite and rename button keep whatever state the row had before.
				info.IsOnline = true;
				m_BtnAdd.SetActive(false);
				m_BtnDelete.SetActive(false);
				m_BtnChat.SetActive(false);
			}
			else
			{
				m_BtnChat.SetActive(true);
				if (tagType == UIFriendTagType.Friend)
				{
					m_BtnAdd.SetActive(false);
					m_BtnDelete.SetActive(true);
					m_SpritePos.cachedGameObject.SetActive(true);
					m_LabelPos.cachedGameObject.SetActive(true);
					m_BtnChangeName.SetActive(true);
				}
				else
				{
					m_BtnDelete.SetActive(false);
					m_BtnChangeName.SetActive(false);
					// Outside the Friend tab, add shows only for players ClientFriend doesn't
					// already list as friends.
					if (ClientFriend.Singleton.IsFriend(info.RoleID))
					{
						m_BtnAdd.SetActive(false);
					}
					else
					{
						m_BtnAdd.SetActive(true);
					}

					// Only the Group tab hides the position sprite here; other non-friend tabs
					// leave it as it was.
					if (tagType == UIFriendTagType.Group)
					{
						m_SpritePos.cachedGameObject.SetActive(false);
					}
				}
			}

			// Online rows use this blue-grey for text; offline rows switch to grey 85/255, and the
			// result colours the group, offline-time, name and level labels.
			Color bgColor = new Color(100.0f / 255.0f, 111.0f / 255.0f, 156.0f / 255.0f);

			if (info.IsOnline)
			{
				m_SpriteBG.spriteName = bgName_Online;
				m_SpritePos.spriteName = "pos_1";
				m_OfflineTime.cachedGameObject.SetActive(false);

				m_SpriteStar.color = Color.white;
				m_TxIcon.color = Color.white;
				m_TxFrame.color = Color.white;

				m_LabelPos.color = bgColor;
			}
			else
			{
				m_SpriteBG.spriteName = bgName_Offline;
				m_SpritePos.spriteName = "pos_2";

				bgColor = new Color32(85, 85, 85, 255);

				m_OfflineTime.cachedGameObject.SetActive(true);
				m_OfflineTime.text = FriendCommonDef.GetPlayerLeftTime((int)m_FriendInfo.LeftTime);
				m_LabelPos.color = bgColor;

				m_SpriteStar.color = Color.black;
				m_TxIcon.color = Color.black;
				m_TxFrame.color = Color.black;
			}

			m_LblDGName.color = bgColor;

			m_OfflineTime.color = bgColor;

			// This overrides the delete state set in the tab branch above. Delete shows only on a
			// selected row in the Friend or BlackList tab, so an unselected Friend row ends up
			// with delete hidden.
			bool isSelected = m_FriendWnd.IsSelected(m_FriendInfo.RoleID);
			m_SpriteSelBG.gameObject.SetActive(isSelected);
			if (isSelected)
			{
				m_BtnDelete.SetActive(tagType == UIFriendTagType.Friend || tagType == UIFriendTagType.BlackList);
			}
			else
			{
				m_BtnDelete.SetActive(false);
			}

			// Comment is compared only with the empty string, so in the Friend tab any other
			// value, null included, takes the comment branch and shows the comment sprite.
			if (info.Comment != "" && tagType == UIFriendTagType.Friend)
			{
				m_LabelName.text =info.Comment;
				m_SpriteComment.gameObject.SetActive(true);
			}
			else
			{
				m_LabelName.text = info.Name;
				m_SpriteComment.gameObject.SetActive(false);
			}

			m_LabelName.color = bgColor;

			m_LabelLevel.text = string.Format(Localization.Get("All_PlayerLevel"), info.Level.ToString());
			m_LabelLevel.color = bgColor;

	        // An empty or null city falls back to the localized default city text.
	        m_LabelPos.text =string.IsNullOrEmpty(info.CityName)?Localization.Get("PersonInfoDefaultCity"):info.CityName;
            // Any non-zero VIP level the player hasn't hidden shows the badge, and the name shifts
            // 55 units right (-185 to -130) to fit it. Without a badge, an existing icon is set to
            // level 0 and kept.
            if (info.VipLevel != 0 && !info.IsHideVIP)
			{
				if (vipIcon == null)
				{
					vipIcon = UI_VIPIcon.AddNewVipIcon((int)info.VipLevel, this.m_LabelName.cachedTransform, new Vector3(-30.0f, -3.0f, 0f), 0.7f);
				}
				else
				{
					vipIcon.SetVipLevel((int)info.VipLevel);
				}
				this.m_LabelName.cachedTransform.localPosition = new Vector3(-130f, 16f, 0);
			}
			else
			{
				this.m_LabelName.cachedTransform.localPosition = new Vector3(-185.0f, 16.0f, 0);
				if (vipIcon != null)
				{
					vipIcon.SetVipLevel(0);
				}
			}

			m_SpriteStar.spriteName = "constellation/" + info.Constellation.ToString();

			if (string.IsNullOrEmpty(info.DGName))
			{
				this.m_LblDGName.text = Localization.Get("All_NoGroup");
			}
			else
			{
				this.m_LblDGName.text = info.DGName;
			}

			// Empties both textures and releases the old frame asset before the new loads, so the
			// frame callback's null check sees an empty slot.
			ClearTxIcon();

	        string frameName = ItemCommonDef.GetPlayerFrameName(info.frameID);
	        frameAsset = new Common.MainImageAssetItem("ItemIcon/", frameName,true, false);
	        frameAsset.Load( () => {
	            if (this.m_TxFrame.mainTexture == null)
	                this.m_TxFrame.mainTexture = frameAsset.TexObject;
            });

			// The dynamic frame effect for frameID is given the frame and icon textures; 548 must
			// match the value OnDestroy passes when unloading.
			GameHelper.LoadEffect_DynamicFrame(info.frameID, this.m_TxFrame , this.m_TxIcon , Vector3.zero , 548);

			PhotoLoadHelp.instance.LoadPhotoHeadItem(floor_id: ClientData.ClientPlayer.Singleton.RoleInfo.SereverID, role_id: info.RoleID, sex: (int)info.Sex,
				cb: (_data) => {
					// Rows are reused, so comparing references drops a photo that arrives after
					// Show has run with another FriendInfo or after Hide cleared it.
					if (m_FriendInfo == info)
						this.m_TxIcon.mainTexture = _data.texture;
				});
		}

		void OnDestroy()
		{
			// Uses the same 548 that Show passed to LoadEffect_DynamicFrame.
			GameHelper.UnLoadEffect_DynamicFrame(548);
		}

		public void Hide()
		{
			m_TxIcon.mainTexture = null;
			m_FriendInfo = null;
			m_FriendWnd = null;
			ClearTxIcon();
		}

	    private void ClearTxIcon()
	    {
	        if (frameAsset != null)
	        {
	            frameAsset.Destroy();
	            frameAsset = null;
	        }
	        m_TxFrame.mainTexture = null;
	        m_TxIcon.mainTexture = null;
        }

        public void UpdateSelected()
		{
			if (m_FriendInfo != null && m_FriendWnd != null)
			{
				bool isSelected = m_FriendWnd.IsSelected(m_FriendInfo.RoleID);
				m_SpriteSelBG.gameObject.SetActive(isSelected);
				if (isSelected)
				{
					// Uses the tab stored by Show. A selected row changes only the overlay and the
					// delete button; the background is reset from online state only when the row
					// is deselected.
					m_BtnDelete.SetActive(CurrFriendTagType == UIFriendTagType.Friend || CurrFriendTagType == UIFriendTagType.BlackList);
				}
				else
				{
					m_BtnDelete.SetActive(false);
					if (m_FriendInfo.IsOnline)
					{
						m_SpriteBG.spriteName = bgName_Online;
					}
					else
					{
						m_SpriteBG.spriteName = bgName_Offline;
					}
				}
			}
		}

		private void OnClickBtnChat(GameObject go)
		{
			// Chat and add do nothing in the blacklist tab, matching Show hiding those buttons
			// there.
			if (CurrFriendTagType != UIFriendTagType.BlackList)
			{
				m_FriendWnd.CellClickFriendChat(m_FriendInfo);
			}
		}

		private void OnClickBtnAdd(GameObject go)
		{
			if (CurrFriendTagType != UIFriendTagType.BlackList)
			{
				m_FriendWnd.CellClickAddFriend(m_FriendInfo);
			}
		}

		private void OnClickBtnDelete(GameObject go)
		{
			// In the blacklist tab delete goes to the blacklist removal path; otherwise the one
			// friend is wrapped in a single-item list for DeleteFriends.
			if (CurrFriendTagType == UIFriendTagType.BlackList)
			{
				m_FriendWnd.OnClickDeleteBlackPlayer(m_FriendInfo);
			}
			else
			{
				List<uint> deleteFriendIDs = new List<uint>();
				deleteFriendIDs.Add(m_FriendInfo.RoleID);
				m_FriendWnd.DeleteFriends(deleteFriendIDs);
			}
			
		}

		private void OnClickSelf(GameObject go)
		{
			m_FriendWnd.CellClickSelected(m_FriendInfo.RoleID);
		}

		private void OnClickChangeName(GameObject go)
		{
            // Opens the rename window inside the society UI and passes this row's FriendInfo as
            // its data.
            UIManager.ShowUISync(UIFlag.ui_society, UIFlag.ui_change_name, UIFlag.none, false, m_FriendInfo, UIFlag.none);
		}

		/// <summary>
		/// Show and UpdateSelected share these names, so both always agree on the online and
		/// offline backgrounds.
		/// </summary>
		const string bgName_Online = "cell_bg";
		const string bgName_Offline = "cell_bg2";
	}
}
