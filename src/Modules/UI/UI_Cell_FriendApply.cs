/*
 * Shows one row of the incoming friend-request list and passes its clicks to the owning verify
 * window. Show stores the request and the window, styles the row as online or offline, and moves
 * the name and level labels depending on whether a VIP badge is shown. It then starts async loads
 * of the frame asset and the head photo. UpdateSelected asks the window whether this request is
 * selected to pick the background, and Hide drops both references and releases the frame asset.
 * The click handlers read the stored window and request, so they depend on Show having run since
 * the last Hide.
 */
using ClientData;
using Common;
using UnityEngine;

namespace Modules.UI
{
	public class UI_Cell_FriendApply : MonoBehaviour
	{
		[SerializeField] private UITexture m_TxIcon;
		[SerializeField] private UITexture m_TxFrame;
		[SerializeField] private UILabel m_LabelName;
		[SerializeField] private UILabel m_LabelLevel;
		[SerializeField] private UILabel m_LabelPos;
		[SerializeField] private UILabel m_OfflineTime;
		[SerializeField] private UISprite m_SpriteBG;
		[SerializeField] private UISprite m_SpritePos;
		[SerializeField] private GameObject m_BtnAdd;
		[SerializeField] private GameObject m_BtnDelete;
		[SerializeField] private UILabel m_LblDGName;

		private GameObject m_Obj;
		private UI_Society_Verify m_VerifyWnd;
		private FriendInfo m_FriendInfo;
		private MainImageAssetItem frameAsset;
		private UI_VIPIcon vipIcon;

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

		/// <summary>
		/// Handlers are bound once per instance and read m_VerifyWnd and m_FriendInfo at click
		/// time, so a reused row acts on whatever request Show stored last.
		/// </summary>
		void Awake()
		{
			UIEventListener.Get(m_BtnAdd).onClick = OnClickBtnAdd;
			UIEventListener.Get(m_BtnDelete).onClick = OnClickBtnRefuse;
			UIEventListener.Get(cachedGameObject).onClick = OnClickSelf;
		}

		public void Show(FriendInfo info , UI_Society_Verify verifyWnd)
		{
			m_VerifyWnd = verifyWnd;
			m_FriendInfo = info;

			// Online rows keep this blue-grey text colour. The offline branch swaps it for grey
			// 85/255 (about 0.33 per channel), and the chosen colour is then applied to the name,
			// level, group and offline-time labels.
			Color bgColor = new Color(122.0f / 255.0f, 131.0f / 255.0f, 167.0f / 255.0f);

			if (info.IsOnline)
			{
				m_SpritePos.spriteName = "pos_1";
				m_OfflineTime.cachedGameObject.SetActive(false);

				m_LabelPos.color = Color.black;
				m_TxIcon.color = Color.white;
				m_TxFrame.color = Color.white;
			}
			else
			{
				m_SpritePos.spriteName = "pos_2";

				bgColor = new Color32(85, 85, 85, 255);

				m_OfflineTime.cachedGameObject.SetActive(true);
				m_OfflineTime.text = FriendCommonDef.GetPlayerLeftTime((int)m_FriendInfo.LeftTime);
				m_LabelPos.color = bgColor;

				// Offline rows tint portrait and frame black; the online branch resets them to
				// white, which a reused row needs.
				m_TxIcon.color = Color.black;
				m_TxFrame.color = Color.black;
			}


			m_LabelName.text = info.Name;
			m_LabelName.color = bgColor;

			m_LabelLevel.text = string.Format(Localization.Get("All_PlayerLevel"), info.Level.ToString());
			m_LabelLevel.color = bgColor;

			m_LabelPos.text = info.CityName;
			m_OfflineTime.color = bgColor;

			m_LblDGName.color = bgColor;

			// The badge shows only for a positive VIP level the player hasn't hidden; it is
			// created once under the name label and afterwards only given a new level.
			if (info.VipLevel > 0 && !info.IsHideVIP)
			{
				if (vipIcon == null)
				{
					vipIcon = UI_VIPIcon.AddNewVipIcon((int)info.VipLevel, this.m_LabelName.cachedTransform, new Vector3(-30.0f, -3.0f, 0f), 0.7f);
				}
				else
				{
					vipIcon.SetVipLevel((int)info.VipLevel);
				}
				// With a badge the name moves 55 units right (-180 to -125) and the level about
				// 54.7 (-24.7 to 30) to make room for it.
				this.m_LabelName.cachedTransform.localPosition = new Vector3(-125.0f, 16.0f, 0);
				this.m_LabelLevel.cachedTransform.localPosition = new Vector3(30.0f, 15.3f, 0);
			}
			else
			{
				this.m_LabelName.cachedTransform.localPosition = new Vector3(-180.0f, 16.0f, 0);
				this.m_LabelLevel.cachedTransform.localPosition = new Vector3(-24.7f, 15.3f, 0);
				if (vipIcon != null)
				{
					// An existing badge is set to level 0 rather than removed, so later Show calls
					// keep using the same icon object.
					vipIcon.SetVipLevel(0);
				}
			}

			if (string.IsNullOrEmpty(info.DGName))
			{
				this.m_LblDGName.text = Localization.Get("All_NoGroup");
			}
			else
			{
				this.m_LblDGName.text = info.DGName;
			}

			// Releases the previous frame asset and empties both textures first, so the frame
			// callback's null check below finds an empty slot.
			ClearTxIcon();

			string frameName = ItemCommonDef.GetPlayerFrameName(info.frameID);
			frameAsset = new Common.MainImageAssetItem("ItemIcon/", frameName, true, false);
			// The callback fills the frame only while it is still empty, so it won't replace a
			// texture assigned in the meantime.
			frameAsset.Load( () => {
				if (this.m_TxFrame.mainTexture == null)
					this.m_TxFrame.mainTexture = frameAsset.TexObject;
			});

			// The photo is requested with the local player's server id and the listed player's
			// role id and sex; the callback writes the texture as soon as it arrives.
			PhotoLoadHelp.instance.LoadPhotoHeadItem(floor_id: ClientData.ClientPlayer.Singleton.RoleInfo.SereverID, role_id: info.RoleID, sex: (int)info.Sex,
				cb: (_data) => {
					this.m_TxIcon.mainTexture = _data.texture;
				});

			UpdateSelected();
		}

		public void Hide()
		{
			// With both references cleared, UpdateSelected does nothing until the next Show.
			m_FriendInfo = null;
			m_VerifyWnd = null;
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
			// A selected row uses cell_bg1 whatever its online state; otherwise online rows get
			// cell_bg and offline rows cell_bg2.
			if (m_FriendInfo != null && m_VerifyWnd != null)
			{
				if (m_VerifyWnd.IsSelected(m_FriendInfo.RoleID))
				{
					m_SpriteBG.spriteName = "cell_bg1";
				}
				else
				{
					if (m_FriendInfo.IsOnline)
					{
						m_SpriteBG.spriteName = "cell_bg";
					}
					else
					{
						m_SpriteBG.spriteName = "cell_bg2";
					}
				}
			}
		}

		private void OnClickBtnAdd(GameObject go)
		{
			m_VerifyWnd.CellClickAgreeApply(m_FriendInfo);
		}

		private void OnClickBtnRefuse(GameObject go)
		{
			m_VerifyWnd.CellClickFriendRefuse(m_FriendInfo);
		}

		private void OnClickSelf(GameObject go)
		{
            m_VerifyWnd.CellClickSelected(m_FriendInfo.RoleID);
		}
	}
}
