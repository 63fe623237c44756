/*
 * Fills the base section of another player's profile: sex, online state, name, level, ids,
 * popularity and wealth values, signature, birthday, city, constellation, mood, head frame, VIP
 * icon, marriage ring, badges, achievements and photos. Reset stores the window and the info, then
 * sets up each part in turn. When the info holds no photo data, it is fetched from a web endpoint,
 * and the head icon and album are filled only once that reply arrives. Loaded assets are kept in
 * fields and freed by the Clear methods. OnDestroy frees them all and unloads the dynamic frame
 * effect, passing the same argument used to load it.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using SimpleJSON;
using UnityEngine;

namespace Modules.UI
{
	/// <summary>
	/// 角色个人信息界面
	/// </summary>
	public class UI_OtherPlayer_Info : MonoBehaviour
	{
		//基础信息
		[SerializeField]
		private UISprite m_spriteSex;
		[SerializeField]
		private UILabel m_labelOnLine;			//在线
		[SerializeField]
		private UILabel m_labelOffLine;		//离线

		[SerializeField]
		private UILabel m_labelName;
		[SerializeField]
		private UILabel m_labelLevel;

		[SerializeField]
		private UILabel m_labelID;
		[SerializeField]
		private UILabel m_labelRenqi;             //人气
		[SerializeField]
		private UILabel m_labelHaoqi;             //豪气
		[SerializeField]
		private UILabel m_labelTotalCloth;      // 总价值服装价值

		[SerializeField]
		private UILabel m_labelSign;      //签名

		[SerializeField]
		private UILabel m_labelBirthday;
		[SerializeField]
		private UILabel m_labelCity;
		[SerializeField]
		private UILabel m_labelStar;
		[SerializeField]
		private UISprite m_spriteStar;

		[SerializeField]
		private UILabel m_labelMood;
		[SerializeField]
		private UITexture m_TxMood;

		//head icon
		[SerializeField]
		private UITexture m_playerHeadIconTex;       //head icon 图片。
        [SerializeField]
        private UITexture m_PlayerHeadFrame;
		//vip icon
		[SerializeField]
		private UISprite m_spriteVipRoot;

		//特效
		[SerializeField]
		private OtherPlayer_AchievementCtrl m_AchievementCtrl;

		//相册
		[SerializeField]
		private UIInfoCtrl_Photo m_photo;    // 展示相册的控件

		[SerializeField]
		private GameObject m_photoPanel;		//放photo的整体.

		//分组管理可见元素.
		[SerializeField]
		private UIGrid m_gridTag;

		//badge
		[SerializeField]
		private UI_CellBadge  badgeIcon;
		[SerializeField]
		private UIGrid badgeParent;  //挂载徽章的父节点
		private MainImageAssetItem m_playerIconAsset = null;

		List<UI_CellBadge> m_CurrBadgeList = new List<UI_CellBadge> ();

		private ClientData.OtherPlayerInfo m_roleInfo;
		private List<UI_CellGiftItem> m_widgets;

		/// <summary>
		/// Created on the first VIP Reset and afterwards only given new levels.
		/// </summary>
		private UI_VIPIcon vipIcon;             // vip模板
		/// <summary>
		/// Created on the first Reset that qualifies in ShowRing; only ClearPlayerIcon releases it.
		/// </summary>
		private EffectAssetItem effectRing;             // 戒指模板
		private MainImageAssetItem m_MoodElem;
		private MainImageAssetItem m_HeadFrame;
		private UI_OtherPlayerInfoNewWnd otherPlayerWnd;   // 个人信息窗口.
		/// <summary>
		/// Ring instance made in the load callback; null until that callback runs.
		/// </summary>
		private GameObject ring;
		private bool isRingLoading;
		/// <summary>
		/// 重置基础数据信息.
		/// </summary>
		/// <param name="info"></param>
		public void Reset(UI_OtherPlayerInfoNewWnd wnd, ClientData.OtherPlayerInfo info)
		{
			// Both fields are set before the null check, so a null info still replaces the
			// previous values.
			otherPlayerWnd = wnd;
			m_roleInfo = info;
			if (info == null)
			{
				UnityEngine.Debug.LogError("info == null");
				return;
			}


			//性别
			bool isMale = info.RoleSex == Sex_Type.Boy;
			m_spriteSex.spriteName = isMale ? "sex_0" : "sex_1";

			//在线离线
			m_labelOnLine.cachedGameObject.SetActive(info.IsOnline);
			m_labelOffLine.cachedGameObject.SetActive(!info.IsOnline);

			//名字等级等
			m_labelName.text = m_roleInfo.Name;
			m_labelLevel.text = m_roleInfo.Level.ToString();

			//id信息
			m_labelID.text = m_roleInfo.RoleID.ToString();
			m_labelRenqi.text = info.Popularity.ToString();
			m_labelHaoqi.text = info.Wealth.ToString();
			m_labelTotalCloth.text = info.BaseInfo.m_nTotalClothMagnificence.ToString();

			m_labelSign.text = !string.IsNullOrEmpty(m_roleInfo.Signature) ? m_roleInfo.Signature : Localization.Get("这家伙很懒，什么都没留下。");

			//生日等
			int year, month, day;
			// Only month and day are used; the same parse runs again in SetConstellation.
			GameHelper.ParseBirthday(info.BirthDay, out year, out month, out day);
			m_labelBirthday.text = string.Format(Localization.Get("{0}月{1}日\n出生"), month, day);

			//城市
			m_labelCity.text = !string.IsNullOrEmpty(m_roleInfo.CityName) ? Localization.Get(m_roleInfo.CityName) : Localization.Get("保密");
			//星座
			this.SetConstellation();

			//心情
			this.SetMood(info.Mood);

			//头像框.
            string headFrame = ItemCommonDef.GetPlayerFrameName(info.HeadFrame);
            // SetHeadFrame destroys any earlier frame asset before loading this one.
            this.SetHeadFrame(headFrame);

            GameHelper.LoadEffect_DynamicFrame(info.HeadFrame, m_PlayerHeadFrame, m_playerHeadIconTex,new Vector3(0f, 3f, 0f),348);
            //vip
            bool isProtect = info.IsHideVIP;
			bool isVIP = m_roleInfo.VipLevel != 0;
			// Three cases: a VIP with the level shown gets an icon created or updated, a VIP who
			// hides it gets the root hidden, and a non-VIP gets the icon level set to 0 and the
			// root hidden.
			if (isVIP && !isProtect)      // vip模式打开，而且不保密.
			{

				if (vipIcon == null)
				{
					vipIcon = UI_VIPIcon.AddNewVipIcon((int)m_roleInfo.VipLevel, m_spriteVipRoot.cachedTransform, new Vector3(3f, -3f, 0f), 0.7f, false);
				}
				else
				{
					vipIcon.SetVipLevel((int)m_roleInfo.VipLevel);
				}
			}
			else if (isVIP && isProtect)  //vip模式打开，保密.
			{
				m_spriteVipRoot.cachedGameObject.SetActive(false);
			}
			else
			{
				if (vipIcon != null)
				{
					vipIcon.SetVipLevel(0);
				}
				m_spriteVipRoot.cachedGameObject.SetActive(false);
			}

			//新戒指.
			ShowRing();

			//badge icon
			// Earlier badge cells are destroyed first, so each Reset clones one full set.
			for (int i = 0; i < m_CurrBadgeList.Count; i++)
			{
				// Destroy takes effect at the end of the frame, but the list is cleared at once so
				// the loop below starts from an empty set.
				Destroy(m_CurrBadgeList[i].gameObject);
			}
			m_CurrBadgeList.Clear();

			for (int i = 0; i < m_roleInfo.BadgeList.Count; i++)
			{
				// Clones the badge template under the badge grid and shows each badge by its
				// ToString value.
				UI_CellBadge newWidget = GameObject.Instantiate<GameObject>(badgeIcon.gameObject, badgeParent.transform).GetComponent<UI_CellBadge>();
				newWidget.Show(m_roleInfo.BadgeList[i].ToString());
				m_CurrBadgeList.Add(newWidget);
			}

			//成就.
			m_AchievementCtrl.Reset(info);

			// With no photo data the head icon and album wait for the download reply; otherwise
			// they are filled straight away.
			if (m_roleInfo.photoData.Count == 0)
			{
				DownLoadPhoto(info.SereverID, info.RoleID);
			}
			else
			{
				SetHeadIcon();
				ResetPhoto();
			}
		}

		public void ShowRing()
		{
			// A ring needs a married state, a nonzero couple-days value and a nonzero ring id,
			// which must be a key of the ring config dictionary.
			if(m_roleInfo.IsSingle == false && m_roleInfo.CoupleDayData!=0 && m_roleInfo.RingID !=0)
			{
				if (effectRing == null)
				{
					effectRing = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Ring, Config_t_marry_ring.Singleton.configDic[m_roleInfo.RingID].f_RingEffect);
					effectRing.Load(() =>
					{
						// Placed under the name label, 20 units past its width: a name 120 wide
						// puts the ring at x 140.
						ring = UnityEngine.Object.Instantiate(effectRing.Prefab) as GameObject;
						ring.SetActive(true);
						ring.transform.parent = m_labelName.transform;
						ring.AddComponent<UISelfParticalEffectAutoSort>();
						ring.transform.localScale = Vector3.one;
						isRingLoading = true;
						gameObject.SetActive(true);
						ring.transform.localPosition = new Vector3(m_labelName.width + 20, 0, 0);
					});
				}
				else if (ring != null)
				{
					// Reuses the ring once its load has finished (until then the load callback
					// places it) and only moves it to fit the new name width; the ring type isn't
					// reloaded.
					ring.transform.localPosition = new Vector3(m_labelName.width + 20, 0, 0);
				}

			}
		}

		/// <summary>
		/// Moves the name block and the sex icon up when there are badges (y 105 and 139) and down
		/// when there are none (y 70 and 105).
		/// </summary>
		public void ChagePos()
		{
			if (m_roleInfo.BadgeList.Count > 0)
			{
				m_labelName.cachedTransform.parent.localPosition = new Vector3(-330, 105, 0f);
				m_spriteSex.cachedTransform.localPosition = new Vector3(-318, 139, 0f);
			}
			else {
				m_labelName.cachedTransform.parent.localPosition = new Vector3(-330, 70, 0f);
				m_spriteSex.cachedTransform.localPosition = new Vector3(-318, 105, 0f);
			}

		}

		private void SetConstellation()
		{
			int year, month, day;
			GameHelper.ParseBirthday(m_roleInfo.BirthDay, out year, out month, out day);
			// The same constellation gives both a localization key and a sprite name built from
			// its numeric value.
			GameHelper.Constellation constellation = GameHelper.GetConstellation(month, day);
			m_labelStar.text = Localization.Get("Constellation_" + constellation.ToString());
			m_spriteStar.spriteName = "constellation_" + (int)constellation;
		}



		// 销毁定义的元素.
		private void ClearPlayerIcon()
		{
			// Frees the loaded assets; badges are only hidden here, while Reset destroys them.
			if (m_playerIconAsset != null)
			{
				m_playerIconAsset.Destroy();
				m_playerIconAsset = null;
				m_playerHeadIconTex.mainTexture = null;
			}

			if (effectRing != null)
			{
				effectRing.Destroy();
				effectRing = null;
			}

			//彻底废弃，只是SetActive=false
			for (int i = 0, icnt = m_CurrBadgeList.Count; i < icnt; i++)
			{
				m_CurrBadgeList[i].Hide();
			}

			m_AchievementCtrl.HideUI();
            ClearHeadFrame();
            ClearMood();
		}

        #region photo

        private void DownLoadPhoto(uint _serverid, uint _roleid)
		{
			Hashtable post = new Hashtable();
			post.Add("serverid", _serverid);
			post.Add("playerid", _roleid);

			Debug.Log("DownLoadPhoto begin " + Time.time);
			WebServer.instance.Post("photo", "downloadjson", post, (result) =>
			{
				// Unity's null check on the component: if the panel was destroyed before the
				// reply, the result is ignored.
				if (this == null)
				{
					return;
				}

				//解析回来的结果
				var json = JSON.Parse(result.text);
				var rewardJson = json["data"];
				List<string> _data = new List<string>();

				// Keeps at most PhotoItemCount entries of the "data" array: 5 entries with a count
				// of 3 keep the first 3.
				for (int i = 0; i < rewardJson.Count; i++)
				{
					if (i >= m_roleInfo.PhotoItemCount)
					{
						break;
					}

					string photoTmp = (rewardJson[i].Value + "").ToString();
					_data.Add(photoTmp);
				}

				// Written back to the shared info object, so a later Reset with the same object
				// skips the download.
				m_roleInfo.photoData = _data;
				SetHeadIcon();
				ResetPhoto();

			}, false);
		}

		public void SetHeadIcon()
		{
			// A null result leaves the current head texture in place.
			PhotoLoadHelp.instance.LoadPhotoHeadItem(
				m_roleInfo.SereverID, m_roleInfo.RoleID, m_roleInfo.RoleSex, (PhotoItem _data) =>
				 {
					if (_data != null)
					{
						m_playerHeadIconTex.mainTexture = _data.texture;
                        return;
                     }
				});
		}

		private void ResetPhoto()
		{
			// With the photo feature switched off, the photo panel is hidden and the tag grid is
			// enabled and repositioned to lay out its remaining children.
			if (JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_Photo))
			{
                m_photo.ResetOtherPlayer(m_roleInfo);
			}
			else {
				m_photoPanel.SetActive(false);
				m_gridTag.enabled = true;
				m_gridTag.Reposition();
			}
		}

		#endregion
		#region    心情相关

		/// <summary>
		/// 心情.
		/// </summary>
		/// <param name="moodId"></param>
		private void SetMood(uint moodId)
		{
			// Clearing first means m_MoodElem is null at the check below, so a new icon loads for
			// each mood set.
			this.ClearMood();
			//设置name
			Item_t_mood mood = Config_t_mood.Singleton.GetConfig(moodId);
			if (mood != null)
			{
				// The mood's colour value is put before its name in the label text.
				m_labelMood.text = string.Format("{0}{1}", mood.f_Moodcolor, mood.f_Name);
				if (m_MoodElem == null)
				{
					m_MoodElem = new MainImageAssetItem("Personal/Mood", mood.f_IconName, true, false);
					m_MoodElem.Load(() =>
					{
						m_TxMood.mainTexture = m_MoodElem.TexObject;
					});
				}
			}
		}

		public void ClearMood()
		{
			if (m_MoodElem != null)
			{
				m_MoodElem.Destroy();
				m_MoodElem = null;
				m_TxMood.mainTexture = null;
			}
		}

        #endregion

        #region    头像框相关

        private void SetHeadFrame(string name)
        {
            // As with the mood, the earlier frame is destroyed first, so a new asset loads on
            // every call.
            this.ClearHeadFrame();

            if (m_HeadFrame == null)
            {
                m_HeadFrame = new MainImageAssetItem("ItemIcon/", name, true, false);
                m_HeadFrame.Load(() =>
                {
                    m_PlayerHeadFrame.mainTexture = m_HeadFrame.TexObject;
                });
            }
        }

        public void ClearHeadFrame()
        {
            if (m_HeadFrame != null)
            {
                m_HeadFrame.Destroy();
                m_HeadFrame = null;
                m_PlayerHeadFrame.mainTexture = null;
            }
        }

        #endregion

        /// <summary>
        /// Runs ClearPlayerIcon, which also clears the mood and the head frame.
        /// </summary>
        private void OnDestroy()
		{
			//释放了所有引用.
			this.ClearPlayerIcon();

			//释放背景特效.
			GameHelper.UnLoadEffect_DynamicFrame(348);

		}

	}
}
