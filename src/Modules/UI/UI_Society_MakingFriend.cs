/*
 * A friend-matching panel that shows one recommended player at a time, taken from the shared
 * ClientFriend recommendation queue, and lets the user like or dislike them with buttons or by
 * swiping the large head icon. Show picks one of three states: a full-list tip at 200 or more
 * friends, a radar search when the queue is empty, or the next queued player. Like and dislike
 * only send a request, and the server reply, delivered through Messenger, moves on to the next
 * player or restarts the radar. A separate pair notification loads a match effect, which the chat
 * button or a background click destroys.
 */
using ClientData;
using Common;
using Common.Messenger;
using Modules.UI;
using System;
using System.Collections;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	public class UI_Society_MakingFriend : MonoBehaviour
	{
		[SerializeField]
		private GameObject m_Root;

		[SerializeField]
		private GameObject m_BtnFiltrate;

		[SerializeField]
		private GameObject m_InfoRoot;

		[SerializeField]
		private GameObject m_FullTipsRoot;

		[SerializeField]
		private UI_Society_Model m_SocietyModel;

		[SerializeField]
		private GameObject m_BtnLike;

		[SerializeField]
		private GameObject m_BtnDislike;

		[SerializeField]
		private UILabel m_LableSex;

		[SerializeField]
		private UISprite m_SpriteConstellation;

		[SerializeField]
		private UITexture m_TxIcon;

		[SerializeField]
		private UITexture m_TxIconSmall;

		[SerializeField]
		private UILabel m_LabelName;

		[SerializeField]
		private UILabel m_LabelLevel;

		[SerializeField]
		private UILabel m_LabelAge;

		[SerializeField]
		private UILabel m_LabelCity;

		[SerializeField]
		private UILabel m_LabelConstellation;

		[SerializeField]
		private UILabel m_LabelGroupName;

		[SerializeField]
		private GameObject effectRoot;

		[SerializeField]
		private GameObject m_Btn_To_Chat;

		[SerializeField]
		private GameObject m_MatchSucBG;

		[SerializeField]
		private GameObject m_RadarPanel;

		[SerializeField]
		private UILabel m_LabelRadarHint;

		[SerializeField]
		private UITexture bigBG_1;

		[SerializeField]
		private UITexture bigBG_2;

		[SerializeField]
		private UILabel m_LblSearchTimeDown;

		[SerializeField]
		private GameObject m_NodeContinueSearch;

		[SerializeField]
		private GameObject m_BtnFiltrate2;

		[SerializeField]
		private GameObject m_BtnSearchAgain;

		/// <summary>
		/// Player currently on screen, dequeued from QueueRecommendFriend; like and dislike clicks
		/// do nothing while it is null.
		/// </summary>
		private JallaRa.BasePlayerInfo m_FindPlayerInfo;

		private EffectAssetItem effAssetItem;

		/// <summary>
		/// Instance of the match effect, created in the asset load callback and destroyed and
		/// cleared by DestroyEffect.
		/// </summary>
		private Transform peiduiEffect;

		/// <summary>
		/// Role ID from the latest pair notification, read later by CellClickFriendChat to find the
		/// friend to chat with.
		/// </summary>
		private uint friendRoleId;

		/// <summary>
		/// Created once on the first VIP player and then reused; non-VIP players set it to level 0
		/// instead of removing it.
		/// </summary>
		private UI_VIPIcon vipIcon;

		/// <summary>
		/// Countdown limit: the label shows 1 through 14 once per second, and when timeCounter
		/// reaches 15 Update switches to the continue-search node.
		/// </summary>
		private const int totalTime = 15;

		private bool isStartTimeCountDown;

		private SpringPosition currSp;

		/// <summary>
		/// Seconds accumulated toward the next tick; starting at 0.99 makes the first tick fire on
		/// the first frame whose delta is 0.01 s or more.
		/// </summary>
		private float counter = 0.99f;

		private int timeCounter = 1;

		/// <summary>
		/// minX and maxX bound a dead zone of ±30 around the center; a drag that ends inside it
		/// snaps the icon back.
		/// </summary>
		private float minX = -30f;

		private float maxX = 30f;

		/// <summary>
		/// Spring targets for a swipe past the dead zone; reaching them triggers like or dislike in
		/// OnSpringIconFinish.
		/// </summary>
		private float minBorderX = -597f;

		private float maxBorderX = 597f;

		private float strength = 30f;

		/// <summary>
		/// Icon position at drag end; its y and z are kept in the spring target so only x moves.
		/// </summary>
		private Vector3 currPos = Vector3.zero;

		private void Awake()
		{
			// Both filter buttons open the same filter UI, and the drag events on the big head
			// icon make up the swipe gesture.
			UIEventListener.Get(m_BtnLike).onClick = OnClickBtnLike;
			UIEventListener.Get(m_BtnDislike).onClick = OnClickBtnDislike;
			UIEventListener.Get(m_BtnFiltrate).onClick = OnClickBtnFiltrate;
			UIEventListener.Get(m_BtnFiltrate2).onClick = OnClickBtnFiltrate;
			UIEventListener.Get(m_TxIcon.gameObject).onDrag = OnDragHeadIcon;
			UIEventListener.Get(m_TxIcon.gameObject).onDragEnd = OnDragEndHeadIcon;
			UIEventListener.Get(m_Btn_To_Chat).onClick = OnClickBtnToChat;
			UIEventListener.Get(m_MatchSucBG).onClick = OnClickMatchSucBG;
			UIEventListener.Get(m_BtnSearchAgain).onClick = OnClickContinueSearch;
		}

		private void OnEnable()
		{
			// The three server listeners live only while the component is enabled; OnDisable
			// removes exactly the same ones.
			Messenger<GameMsg_S2C_GetRecommendFriendsResult>.AddListener("OnGetRecommendFriendsRes", OnGetRecommendFriendRes);
			Messenger<GameMsg_S2C_MakeLikeOrDislike>.AddListener("OnMakeLikeOrDislike", OnMakeLikeOrDislikeRes);
			Messenger<uint>.AddListener("OnFriendNotifyHasMakePair", OnNotifyHasMakePair);
		}

		private void OnDisable()
		{
			Messenger<GameMsg_S2C_GetRecommendFriendsResult>.RemoveListener("OnGetRecommendFriendsRes", OnGetRecommendFriendRes);
			Messenger<GameMsg_S2C_MakeLikeOrDislike>.RemoveListener("OnMakeLikeOrDislike", OnMakeLikeOrDislikeRes);
			Messenger<uint>.RemoveListener("OnFriendNotifyHasMakePair", OnNotifyHasMakePair);
		}

		private void Update()
		{
			if (!isStartTimeCountDown)
			{
				return;
			}
			// At the limit the radar is swapped for the continue-search node on every frame until
			// ShowRadarPanel resets the counters or RadarFinish clears the flag.
			if (timeCounter >= totalTime)
			{
				m_NodeContinueSearch.SetActive(true);
				m_RadarPanel.SetActive(false);
			}
			else if ((counter += Time.deltaTime) >= 1f)
			{
				// Reset to 0 rather than reduced by 1, so any fraction past one second is dropped.
				counter = 0f;
				m_LblSearchTimeDown.text = timeCounter.ToString();
				timeCounter++;
			}
		}

		/// <summary>
		/// Coroutine that yields once; it hides the radar and continue-search nodes first so that
		/// only the chosen state is visible.
		/// </summary>
		public IEnumerator Show()
		{
			m_SocietyModel.HideUI();
			m_Root.SetActive(value: true);
			m_RadarPanel.SetActive(value: false);
			m_NodeContinueSearch.SetActive(value: false);
			// With 200 or more friends the full-list tip shows and the queue is left untouched.
			if (CSingleton<ClientFriend>.Singleton.ListFriend.Count >= 200)
			{
				bigBG_1.cachedGameObject.SetActive(value: true);
				bigBG_2.cachedGameObject.SetActive(value: false);
				m_InfoRoot.SetActive(value: false);
				m_FullTipsRoot.SetActive(value: true);
			}
			else if (CSingleton<ClientFriend>.Singleton.QueueRecommendFriend.Count <= 0)
			{
				ShowRadarPanel();
			}
			else
			{
				// Dequeue removes the player from the shared queue, so this queue never offers
				// them again.
				m_FindPlayerInfo = CSingleton<ClientFriend>.Singleton.QueueRecommendFriend.Dequeue();
				ShowFindFriendInfoUI();
				m_InfoRoot.SetActive(value: true);
				m_FullTipsRoot.SetActive(value: false);
				bigBG_1.cachedGameObject.SetActive(value: false);
				bigBG_2.cachedGameObject.SetActive(value: true);
			}
			yield return null;
		}

		/// <summary>
		/// Dropping the head textures keeps the last player's photos from showing until the next
		/// asynchronous load replaces them.
		/// </summary>
		public void Hide()
		{
			if (m_Root.activeSelf)
			{
				m_Root.SetActive(value: false);
			}
			m_TxIcon.mainTexture = null;
			m_TxIconSmall.mainTexture = null;
		}

		/// <summary>
		/// Fills the info card from m_FindPlayerInfo; the two photos arrive later through load
		/// callbacks.
		/// </summary>
		private void ShowFindFriendInfoUI()
		{
			if (m_FindPlayerInfo == null)
			{
				return;
			}
			bigBG_1.cachedGameObject.SetActive(value: false);
			bigBG_2.cachedGameObject.SetActive(value: true);
			m_FullTipsRoot.SetActive(value: false);
			m_InfoRoot.SetActive(value: true);
			m_LabelName.text = m_FindPlayerInfo.m_strName;
			// Any sex value other than Boy shows the female symbol.
			m_LableSex.text = ((m_FindPlayerInfo.m_nSex != (int)Sex_Type.Boy) ? "[b]♀" : "[b]♂[-]");
			if (m_FindPlayerInfo.m_nVipLev != 0 && !m_FindPlayerInfo.m_bHideVIP)
			{
				if (vipIcon == null)
				{
					vipIcon = UI_VIPIcon.AddNewVipIcon((int)m_FindPlayerInfo.m_nVipLev, m_LabelName.cachedTransform, new Vector3(-28f, -4f, 0f), 0.8f, true);
				}
				else
				{
					vipIcon.SetVipLevel((int)m_FindPlayerInfo.m_nVipLev);
				}
			}
			else if (vipIcon != null)
			{
				vipIcon.SetVipLevel(0);
			}
			// The localization key is built from the number, so constellation 3 looks up
			// "All_Constell_3".
			m_LabelConstellation.text = Localization.Get("All_Constell_" + m_FindPlayerInfo.m_nConstellation);
			// Age is the server year minus the first four characters of the birthday, with no
			// adjustment for month or day; an empty birthday shows "XXX".
			if ("" != m_FindPlayerInfo.m_strBirthDay)
			{
				m_LabelAge.text = string.Format(Localization.Get("All_PlayerAge"), CSingleton<ClientPlayer>.Singleton.CurDtServerTime.Year - int.Parse(m_FindPlayerInfo.m_strBirthDay.Substring(0, 4)));
			}
			else
			{
				m_LabelAge.text = "XXX";
			}
			m_LabelCity.text = Localization.Get(m_FindPlayerInfo.m_strCity);
			// Re-centers the big icon, which a previous swipe may have left at a border.
			m_TxIcon.transform.localPosition = Vector3.zero;
			if (string.IsNullOrEmpty(m_FindPlayerInfo.m_strDanceGroupName))
			{
				m_LabelGroupName.text = Localization.Get("All_NoGroup");
			}
			else
			{
				m_LabelGroupName.text = m_FindPlayerInfo.m_strDanceGroupName;
			}
			// Both photo requests use the local player's server ID together with the target's role
			// ID.
			PhotoLoadHelp.instance.LoadPhotoBigHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, m_FindPlayerInfo.m_nRoleID, delegate(PhotoItem _data)
			{
				m_TxIcon.mainTexture = _data.texture;
			});
			PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, m_FindPlayerInfo.m_nRoleID, (Sex_Type)m_FindPlayerInfo.m_nSex, delegate(PhotoItem _data)
			{
				m_TxIconSmall.mainTexture = _data.texture;
			});
		}

		/// <summary>
		/// Sends the request only; the card changes when OnMakeLikeOrDislikeRes receives the reply.
		/// </summary>
		private void OnClickBtnLike(GameObject go)
		{
			if (m_FindPlayerInfo != null)
			{
				CSingleton<ClientFriend>.Singleton.FriendMakeLikeOrDislike(eMakePairType.eMakePairType_Like, m_FindPlayerInfo.m_nRoleID);
			}
		}

		private void OnClickBtnDislike(GameObject go)
		{
			if (m_FindPlayerInfo != null)
			{
				CSingleton<ClientFriend>.Singleton.FriendMakeLikeOrDislike(eMakePairType.eMakePairType_Dislike, m_FindPlayerInfo.m_nRoleID);
			}
		}

		private void OnClickBtnFiltrate(GameObject go)
		{
			UIManager.ShowUISync(UIFlag.ui_society, UIFlag.ui_friend_filtrate, UIFlag.ui_society);
		}

		private void OnClickContinueSearch(GameObject go)
		{
			ShowRadarPanel();
		}

		/// <summary>
		/// Success needs result 0 and at least one player in the message; ShowUIInfo later reads
		/// the queue, not this list.
		/// </summary>
		private void OnGetRecommendFriendRes(GameMsg_S2C_GetRecommendFriendsResult msg)
		{
			Debug.Log("OnGetRecommendFriendRes");
			if (msg.m_nResult == 0 && msg.m_listFindPlayerInfo.Count > 0)
			{
				StartCoroutine(RadarFinish(result: true));
			}
			else
			{
				StartCoroutine(RadarFinish(result: false));
			}
		}

		/// <summary>
		/// Shows the next queued player, or hides the info card when the queue is empty.
		/// </summary>
		private void ShowUIInfo()
		{
			if (CSingleton<ClientFriend>.Singleton.QueueRecommendFriend.Count > 0)
			{
				m_FindPlayerInfo = CSingleton<ClientFriend>.Singleton.QueueRecommendFriend.Dequeue();
				ShowFindFriendInfoUI();
			}
			else
			{
				m_InfoRoot.SetActive(value: false);
			}
		}

		/// <summary>
		/// Code 0 is success, and any type other than Dislike is treated as a like; any other code
		/// is used directly as a localization key for the message box.
		/// </summary>
		private void OnMakeLikeOrDislikeRes(GameMsg_S2C_MakeLikeOrDislike msg)
		{
			if (msg.m_nCode == 0)
			{
				if (msg.m_nTypeIndex == (byte)eMakePairType.eMakePairType_Dislike)
				{
					DoDislike();
				}
				else
				{
					DoLike();
				}
				return;
			}
			UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nCode.ToString()));
		}

		/// <summary>
		/// DoDislike and DoLike behave the same: restart the radar when the queue is empty,
		/// otherwise show the next player.
		/// </summary>
		private void DoDislike()
		{
			if (CSingleton<ClientFriend>.Singleton.QueueRecommendFriend.Count <= 0)
			{
				ShowRadarPanel();
			}
			else
			{
				ShowUIInfo();
			}
		}

		private void DoLike()
		{
			if (CSingleton<ClientFriend>.Singleton.QueueRecommendFriend.Count <= 0)
			{
				ShowRadarPanel();
			}
			else
			{
				ShowUIInfo();
			}
		}

		/// <summary>
		/// Stores the partner's ID for the chat button before showing the effect.
		/// </summary>
		private void OnNotifyHasMakePair(uint roleID)
		{
			friendRoleId = roleID;
			ShowMakePairEffect(roleID);
		}

		/// <summary>
		/// The asset item is created once and reused, but each notification instantiates a new
		/// effect instance.
		/// </summary>
		private void ShowMakePairEffect(uint roleID)
		{
			if (effAssetItem == null)
			{
				effAssetItem = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Society, "UIFX_Peidui");
			}
			effAssetItem.Load(delegate
			{
				peiduiEffect = (UnityEngine.Object.Instantiate(effAssetItem.Prefab) as GameObject).transform;
				peiduiEffect.SetParent(effectRoot.transform, worldPositionStays: false);
				peiduiEffect.transform.localPosition = new Vector3(50f, 0f, 0f);
				peiduiEffect.localScale = Vector3.one * 300f;
				// The two icon nodes are found by path inside the effect prefab; the UITexture
				// added at runtime is flipped 180° on Y and scaled 0.03 to offset the effect's
				// ×300 scale.
				Transform mineIcon = peiduiEffect.Find("GameObject/icon_animation/MineIcon/MineIcon");
				UITexture mineIconTexture = mineIcon.gameObject.AddComponent<UITexture>();
				mineIcon.localEulerAngles = new Vector3(0f, 180f, 0f);
				mineIcon.localScale = Vector3.one * 0.03f;
				mineIconTexture.width = 58;
				mineIconTexture.height = 58;
				PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex, delegate(PhotoItem _data)
				{
					mineIconTexture.mainTexture = _data.texture;
				});
				Transform otherIcon = peiduiEffect.Find("GameObject/icon_animation/OtherIcon/OtherIcon");
				UITexture otherIconTexture = otherIcon.gameObject.AddComponent<UITexture>();
				otherIcon.localEulerAngles = new Vector3(0f, 180f, 0f);
				otherIcon.localScale = Vector3.one * 0.03f;
				otherIconTexture.width = 58;
				otherIconTexture.height = 58;
				// The other icon uses the partner's big head photo, while the local player's icon
				// uses the small head photo.
				PhotoLoadHelp.instance.LoadPhotoBigHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, roleID, delegate(PhotoItem _data)
				{
					otherIconTexture.mainTexture = _data.texture;
				});
				peiduiEffect.gameObject.AddComponent<UIParticlesEffectAutoSort>();
				effectRoot.SetActive(value: true);
				bigBG_1.cachedGameObject.SetActive(value: true);
				bigBG_2.cachedGameObject.SetActive(value: false);
			});
		}

		/// <summary>
		/// Opens chat, then hides the effect, restores the normal background and destroys the
		/// instance.
		/// </summary>
		private void OnClickBtnToChat(GameObject go)
		{
			CellClickFriendChat();
			effectRoot.SetActive(value: false);
			bigBG_1.cachedGameObject.SetActive(value: false);
			bigBG_2.cachedGameObject.SetActive(value: true);
			DestroyEffect();
		}

		private void OnClickMatchSucBG(GameObject go)
		{
			effectRoot.SetActive(value: false);
			bigBG_1.cachedGameObject.SetActive(value: false);
			bigBG_2.cachedGameObject.SetActive(value: true);
			DestroyEffect();
		}

		/// <summary>
		/// Offline friends get a message box instead of chat; online friends open the chat UI with
		/// a ChatParam built from their ID, name, VIP data and sex.
		/// </summary>
		public void CellClickFriendChat()
		{
			FriendInfo friend = CSingleton<ClientFriend>.Singleton.GetFriend(friendRoleId);
			if (!friend.IsOnline)
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Chat_Priv_NotOnLine"));
				return;
			}
			ChatParam param = new ChatParam(friend.RoleID, friend.Name, friend.VipLevel, friend.IsHideVIP, friend.Sex);
			UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.ui_world, false, param, UIFlag.ui_society);
		}

		private void DestroyEffect()
		{
			UnityEngine.Object.Destroy(peiduiEffect.gameObject);
			peiduiEffect = null;
		}

		/// <summary>
		/// Only x follows the drag, so the icon slides horizontally.
		/// </summary>
		private void OnDragHeadIcon(GameObject go, Vector2 delta)
		{
			Vector3 localPosition = m_TxIcon.transform.localPosition;
			float x = localPosition.x + delta.x;
			m_TxIcon.transform.localPosition = new Vector3(x, localPosition.y, localPosition.z);
		}

		/// <summary>
		/// Restarts the countdown (timeCounter 1, counter 0.99), requests new recommendations, and
		/// shows the radar; the reply arrives in OnGetRecommendFriendRes.
		/// </summary>
		private void ShowRadarPanel()
		{
			isStartTimeCountDown = true;
			timeCounter = 1;
			counter = 0.99f;
			m_InfoRoot.SetActive(value: false);
			bigBG_1.cachedGameObject.SetActive(value: true);
			bigBG_2.cachedGameObject.SetActive(value: false);
			m_FullTipsRoot.SetActive(value: false);
			CSingleton<ClientFriend>.Singleton.GetRecommendFriend(false, null);
			m_RadarPanel.SetActive(value: true);
			m_NodeContinueSearch.SetActive(value: false);
			m_LabelRadarHint.text = Localization.Get("Society_Radar_Search");
		}

		/// <summary>
		/// Success stops the countdown immediately, while failure leaves it running; either way the
		/// panel switches after a one-second wait.
		/// </summary>
		private IEnumerator RadarFinish(bool result)
		{
			isStartTimeCountDown = !result;
			yield return new WaitForSeconds(1f);
			if (result)
			{
				m_RadarPanel.SetActive(value: false);
				ShowUIInfo();
			}
			else
			{
				m_NodeContinueSearch.SetActive(value: true);
				m_RadarPanel.SetActive(value: false);
			}
		}

		/// <summary>
		/// For example, ending at x = 20 snaps back to 0, x = 45 springs to 597, and x = −40
		/// springs to −597.
		/// </summary>
		private void OnDragEndHeadIcon(GameObject go)
		{
			if (m_TxIcon.transform.localPosition.x <= maxX && m_TxIcon.transform.localPosition.x >= minX)
			{
				m_TxIcon.transform.localPosition = Vector3.zero;
				return;
			}
			currPos = m_TxIcon.transform.localPosition;
			float x = 0f;
			if (currPos.x > maxX)
			{
				x = maxBorderX;
			}
			else if (m_TxIcon.transform.localPosition.x < minX)
			{
				x = minBorderX;
			}
			currSp = SpringPosition.Begin(m_TxIcon.gameObject, new Vector3(x, currPos.y, currPos.z), strength);
			currSp.onFinished = OnSpringIconFinish;
		}

		/// <summary>
		/// Past maxX or minX when the spring finishes, the swipe goes through the same like or
		/// dislike path as the buttons.
		/// </summary>
		private void OnSpringIconFinish()
		{
			if (m_TxIcon.transform.localPosition.x > maxX)
			{
				OnClickBtnLike(base.gameObject);
			}
			else if (m_TxIcon.transform.localPosition.x < minX)
			{
				OnClickBtnDislike(base.gameObject);
			}
		}
	}
}
