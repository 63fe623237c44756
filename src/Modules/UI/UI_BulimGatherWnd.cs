/*
 * Drives a challenge hub window with three mode entry items, a detail panel and a one-on-one
 * matchmaking flow. OnShowWnd subscribes to messenger and action-runner events, loads the entry
 * textures and starts OnShowWndAsync; OnHideWnd removes the same subscriptions and destroys loaded
 * assets, scene objects and character models. Update refreshes the countdown label and runs the
 * match timer once per second. A match request builds a scene, platforms, a light and the player's
 * model under "DanceRoot". An opponent model then starts randomRunner, and startRunnner finishing
 * leads to EnterDanceRoom after three seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using NewPlayer;
using UIAnimation.Actions;
using UnityEngine;
using JallaRa.Network.Utility;
using Object = UnityEngine.Object;

namespace Modules.UI
{
	public class UI_BulimGatherWnd : UIWndBase, ILittleRedPointable
	{
		[SerializeField]
		private TweenCircleMove circleMove;

		[SerializeField]
		private ActionRunner mainRunner;

		[SerializeField]
		private UILabel uiTitleLbl;

		[SerializeField]
		private GameObject goBackBtn;

		[SerializeField]
		private GameObject upNode;

		[SerializeField]
		private UICharacterTextureCtrl m_CharacterCtrl;

		[SerializeField]
		private UICharacterTextureCtrl m_CharacterCtrlExchangeUI;

		[SerializeField]
		private MainItemCtrl[] mainItemArray;

		[SerializeField]
		private UITexture bgTex;

		[SerializeField]
		private GameObject mainNode;

		[SerializeField]
		private GameObject bulimNode;

		[SerializeField]
		private GameObject bulimRuleBtn;

		[SerializeField]
		private GameObject ruleInfoNode;

		[SerializeField]
		private GameObject closeRuleInfoBtn;

		[SerializeField]
		private GameObject openDailyBoxBtn;

		[SerializeField]
		private GameObject dailyBoxInfoNode;

		[SerializeField]
		private GameObject previewRewardBtn;

		[SerializeField]
		private GameObject rewardNode;

		[SerializeField]
		private GameObject closeRewardInfoBtn;

		[SerializeField]
		private GameObject integrationBtn;

		[SerializeField]
		private GameObject rankIntegrationBtn;

		[SerializeField]
		private GameObject integrationInfoNode;

		[SerializeField]
		private UIScrollView reawrdScrollView;

		[SerializeField]
		private UIWrapContent rewardWrapContent;

		[SerializeField]
		private TweenPosition mainInfoLeftTP;

		[SerializeField]
		private TweenPosition mainInfoRightTP;

		[SerializeField]
		private TweenPosition exchangeUILeftTP;

		[SerializeField]
		private TweenPosition exchangeUIRightTP;

		[SerializeField]
		private UILabel countDowmTimeLbl;

		[SerializeField]
		private UILabel seasonTimeLbl;

		[SerializeField]
		private UITexture iconTex;

		[SerializeField]
		private UISprite nameSpr;

		[SerializeField]
		private UISprite[] starSprArray;

		[SerializeField]
		private UISprite matchBtnSpr;

		[SerializeField]
		private UILabel matchBtnLbl;

		[SerializeField]
		private GameObject matchNode;

		[SerializeField]
		private GameObject cancelMatchBtn;

		[SerializeField]
		private UILabel matchTimeCoundDownLbl;

		[SerializeField]
		private DailyTreasureItemCtrl[] treasureBoxArray;

		[SerializeField]
		private GameObject refreshGoodListBtn;

		[SerializeField]
		private UILabel needDiaCountLbl;

		[SerializeField]
		private GameObject resetClothBtn;

		[SerializeField]
		private ExchangeGoodItemCtrl[] exchangeGoodArray;

		[SerializeField]
		private UICheckBox checkBoxSingle;

		[SerializeField]
		private UICheckBox checkBoxTeam;

		[SerializeField]
		private ActionRunner randomRunner;

		[SerializeField]
		private ActionRunner startRunnner;

		[SerializeField]
		private GameObject randomInfoNode;

		[SerializeField]
		private UILabel randomModeLbl;

		[SerializeField]
		private UILabel randomMusicLbl;

		[SerializeField]
		private GameObject diffLvNode;

		[SerializeField]
		private UISprite diffSpr_1;

		[SerializeField]
		private UISprite diffSpr_2;

		[SerializeField]
		private UISprite diffSpr_3;

		private MainImageAssetItem itemAsset;

		private MainImageAssetItem detailInfoAsset;

		private MainImageAssetItem iconAsset;

		private UIPlayer selfUICharacter;

		private MainImageAssetItem itemAssetIdolCompete;

		private MainImageAssetItem itemAssetDanceGather;

		private MainImageAssetItem itemAssetDanceLobby;

		/// <summary>
		/// Detail type to reopen when the window is shown again; set from the show data and reset
		/// to None on hide.
		/// </summary>
		private eChangeType backToType = eChangeType.None;

		/// <summary>
		/// Detail type currently shown, or None while the main entry list is visible; ClickGoBack
		/// uses it to choose between closing the window and returning to the list.
		/// </summary>
		private eChangeType currChangeType;

		/// <summary>
		/// Reward rows for the preview list, refilled each time the preview opens; indexed by the
		/// wrap content callback.
		/// </summary>
		private List<BulimGatherRewardRowCell> allRewardList;

		/// <summary>
		/// True while the exchange view is open, so the back button closes that view before
		/// anything else.
		/// </summary>
		private bool isShowingIntegrationInfo = false;

		/// <summary>
		/// Seconds gathered toward the next countdown label refresh; starting at 0.99 makes the
		/// first refresh happen almost at once instead of after a full second.
		/// </summary>
		private float tempVal = 0.99f;

		/// <summary>
		/// Seconds gathered toward the next match-timer tick; reset to 0.99 per match so the first
		/// tick comes about 0.01 seconds in.
		/// </summary>
		private float matchStartTime = 0.99f;

		private bool isMatching = false;

		/// <summary>
		/// Match countdown shown to the player; with the 0.99 start, 31 becomes 30 on the first
		/// tick and reaches 0 after about 30 more seconds.
		/// </summary>
		private int totalCountDownTime = 31;

		private ModelAssetItem sceneModelAssetItem;

		private ModelAssetItem plateformAssetItem;

		private GameObject sceneObj;

		private GameObject plateformLeft;

		private GameObject plateformRight;

		private Player selfCharacter;

		private Player otherCharacter;

		/// <summary>
		/// Tells LoadModleCallback which character the finished load belongs to; it is read when
		/// the callback fires, so it reflects the latest LoadChracter call.
		/// </summary>
		private bool isLoadSelfModle;

		private GameObject selfModleObj;

		private GameObject otherModleObj;

		/// <summary>
		/// Camera local position and field of view captured before the match view changes them,
		/// restored by ResetCameraState.
		/// </summary>
		private Vector3 m_OriginalPos;

		private Vector3 m_OriginalAngle;

		private float m_OriginalView;

		private Camera m_Camera;

		private GameObject lightObj;

		/// <summary>
		/// Exchange entry currently highlighted; 0 after SetIntegrationState, so the next ClickItem
		/// with any other ID refreshes the highlight.
		/// </summary>
		private uint selectExchangeID = 0u;

		private global::BagFittingClothesLogic m_FittingClothes;

		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_bulim_gather;
		}

		/// <summary>
		/// Wires each button's click handler once when the window is created and adds safe-area
		/// adjustment to the two top-right anchors, with the currency background excluded.
		/// </summary>
		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			UIEventListener.Get(goBackBtn).onClick = ClickGoBack;
			UIEventListener.Get(bulimRuleBtn).onClick = ClickRuleBtn;
			UIEventListener.Get(closeRuleInfoBtn).onClick = ClickCloseRuleInfoBtn;
			UIEventListener.Get(openDailyBoxBtn).onClick = ClickDailyBoxBtn;
			UIEventListener.Get(previewRewardBtn).onClick = ClickPreviewRewardBtn;
			UIEventListener.Get(closeRewardInfoBtn).onClick = ClickCloseRewardInfoBtn;
			UIEventListener.Get(integrationBtn).onClick = ClickIntegrationBtn;
			UIEventListener.Get(rankIntegrationBtn).onClick = ClickRankIntegrationBtn;
			UIEventListener.Get(matchBtnSpr.gameObject).onClick = OnClickMatchBtn;
			UIEventListener.Get(cancelMatchBtn).onClick = OnClickCancelMatchBtn;
			UIEventListener.Get(refreshGoodListBtn).onClick = OnClickRefreshGoodListBtn;
			UIEventListener.Get(resetClothBtn).onClick = OnClickResetClothBtn;
			m_FittingClothes = new global::BagFittingClothesLogic();
			SafeArea.AddComponent(base.transform.Find("Panel_26/Anchor_TR"), ESafeArea.Left,null,false);
			SafeArea.AddComponent(base.transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string>
			{
				"CurrencyRoot/Sprite_TopCurrencyBG"
			},false);
		}

		/// <summary>
		/// Shows or hides the world window's root if that window exists; otherwise does nothing.
		/// </summary>
		private void SetWorldAvtive(bool state)
		{
			UIWndBase uIWnd = UIManager.GetUIWnd(UIFlag.ui_world);
			if (uIWnd != null)
			{
				uIWnd.SetActiveByRoot(state);
			}
		}

		/// <summary>
		/// Undoes OnShowWnd in reverse: removes the same messenger listeners and runner handlers,
		/// then destroys every loaded texture asset, scene object, character model and the light,
		/// and restores the camera. Removing a new Action works because delegates built from the
		/// same method and target compare equal.
		/// </summary>
		public override void OnHideWnd()
		{
			base.OnHideWnd();
			Messenger<eChangeType>.RemoveListener("ShowChallengeDetailInfo", ShowDetailInfoByType);
			Messenger.RemoveListener("msg_idolGetCompeteMessageFinish", OnGetCompeteMessageFinish);
			Messenger.RemoveListener("msg_idolGetCompeteMessageFailed", OnGetCompeteMessageFailed);
			randomRunner.OnFinishedAllActionsEvent -= new Action(StartPlayRandomAni);
			startRunnner.OnFinishedAllActionsEvent -= new Action(StartGame);
			ClearLevelIcon();
			if (itemAsset != null)
			{
				itemAsset.Destroy();
				itemAsset = null;
			}
			mainRunner.Stop();
			if (detailInfoAsset != null)
			{
				detailInfoAsset.Destroy();
				detailInfoAsset = null;
			}
			bgTex.mainTexture = null;
			if (mainItemArray != null)
			{
				for (int i = 0; i < mainItemArray.Length; i++)
				{
					mainItemArray[i].Clear();
				}
			}
			// Clearing this stops the next show from reopening the last detail view unless the
			// caller passes a type again.
			backToType = eChangeType.None;
			if (selfUICharacter != null)
			{
				Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(selfUICharacter.number);
			}
			m_CharacterCtrl.TargetPlayer = null;
			BulimRewardRowCellCtrl[] componentsInChildren = rewardWrapContent.gameObject.GetComponentsInChildren<BulimRewardRowCellCtrl>();
			if (componentsInChildren != null)
			{
				for (int j = 0; j < componentsInChildren.Length; j++)
				{
					componentsInChildren[j].Hide();
				}
			}
			if (sceneModelAssetItem != null)
			{
				sceneModelAssetItem.Destroy();
				sceneModelAssetItem = null;
			}
			if (plateformAssetItem != null)
			{
				plateformAssetItem.Destroy();
				plateformAssetItem = null;
			}
			if (null != sceneObj)
			{
				Object.Destroy(sceneObj);
			}
			if (null != plateformLeft)
			{
				Object.Destroy(plateformLeft);
			}
			if (null != plateformRight)
			{
				Object.Destroy(plateformRight);
			}
			if (selfCharacter != null)
			{
				selfCharacter.Destroy();
				selfCharacter = null;
			}
			if (otherCharacter != null)
			{
				otherCharacter.Destroy();
				otherCharacter = null;
			}
			if (null != lightObj)
			{
				Object.Destroy(lightObj);
			}
			if (exchangeGoodArray != null)
			{
				for (int k = 0; k < exchangeGoodArray.Length; k++)
				{
					exchangeGoodArray[k].ClearTex();
				}
			}
			m_FittingClothes.CleanData();
			ResetCameraState();
			if (itemAssetIdolCompete != null)
			{
				itemAssetIdolCompete.Destroy();
				itemAssetIdolCompete = null;
				mainItemArray[0].Clear();
			}
			if (itemAssetDanceGather != null)
			{
				itemAssetDanceGather.Destroy();
				itemAssetDanceGather = null;
				mainItemArray[1].Clear();
			}
			if (itemAssetDanceLobby != null)
			{
				itemAssetDanceLobby.Destroy();
				itemAssetDanceLobby = null;
				mainItemArray[2].Clear();
			}
			// Tells ArenaEvent subscribers the window is closing; nothing happens when there are
			// none.
			CSingleton<ClientIdol>.Singleton.ArenaEvent?.Invoke(false);
		}

		/// <summary>
		/// Registers listeners before anything can broadcast, marks the window not ready and loads
		/// the three entry textures asynchronously; each texture is assigned to its item only when
		/// its load callback fires.
		/// </summary>
		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			Messenger<eChangeType>.AddListener("ShowChallengeDetailInfo", ShowDetailInfoByType);
			Messenger.AddListener("msg_idolGetCompeteMessageFinish", OnGetCompeteMessageFinish);
			Messenger.AddListener("msg_idolGetCompeteMessageFailed", OnGetCompeteMessageFailed);
			randomRunner.OnFinishedAllActionsEvent += new Action(StartPlayRandomAni);
			startRunnner.OnFinishedAllActionsEvent += new Action(StartGame);
			m_FittingClothes.InitData();
			ReadyShow = false;
			itemAssetIdolCompete = new MainImageAssetItem("UI_BG/", eChangeType.IdolCompete.ToString());
			itemAssetIdolCompete.Load(delegate
			{
				mainItemArray[1].SetTextture(itemAssetIdolCompete.TexObject);
			});
			itemAssetDanceGather = new MainImageAssetItem("UI_BG/", eChangeType.CasualBattle.ToString());
			itemAssetDanceGather.Load(delegate
			{
				mainItemArray[0].SetTextture(itemAssetDanceGather.TexObject);
			});
			itemAssetDanceLobby = new MainImageAssetItem("UI_BG/", eChangeType.Qualifying.ToString());
			itemAssetDanceLobby.Load(delegate
			{
				mainItemArray[2].SetTextture(itemAssetDanceLobby.TexObject);
			});
			// ExData is cast straight to eChangeType, so callers must pass that enum or null.
			if (wndData != null && wndData.ExData != null)
			{
				backToType = (eChangeType)wndData.ExData;
			}
			if (CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.SignUp)
			{
				CSingleton<ClientIdol>.Singleton.isEnterSignUpWnd = true;
			}
			// Runs on the shared UI coroutine host rather than this component, so the coroutine is
			// not stopped by deactivating this window's GameObject.
			UICoroutine.uiCoroutine.StartCoroutine(OnShowWndAsync());
		}

		private void RefreshBG()
		{
			if (itemAsset == null)
			{
				itemAsset = new MainImageAssetItem("UI_BG/", "BulimGather_BG");
			}
			if (itemAsset != null)
			{
				itemAsset.Load(delegate
				{
					bgTex.mainTexture = itemAsset.TexObject;
				});
			}
		}

		/// <summary>
		/// Waits one frame, fills the entry items and marks the window ready, then waits two more
		/// frames before starting the entry animation. One second later it hides itself if the
		/// compete or playoff window is open.
		/// </summary>
		private IEnumerator OnShowWndAsync()
		{
			yield return null;
			UIMessageMgr.ShowMsgWait(true);
			ShowMainItem();
			ReadyShow = true;
			UIMessageMgr.ShowMsgWait(false);
			yield return null;
			yield return null;
			mainRunner.Run();
			// When coming from the growth guide, the casual battle detail opens automatically.
			if (PreUIID == UIFlag.ui_guide_growth)
			{
				Messenger<eChangeType>.Broadcast("ShowChallengeDetailInfo", eChangeType.CasualBattle);
			}
			yield return new WaitForSeconds(1f);
			if (UIManager.GetUIWnd(UIFlag.ui_idol_compete) != null || UIManager.GetUIWnd(UIFlag.ui_idol_playoff) != null)
			{
				base.CachedGameObject.SetActive(value: false);
			}
		}

		/// <summary>
		/// Each item i gets enum value i + 1. Item 0 is enabled by the PVP function switch, item 1
		/// always and item 2 never, because the flag is i != 2.
		/// </summary>
		private void ShowMainItem()
		{
			if (mainItemArray != null)
			{
				for (int i = 0; i < mainItemArray.Length; i++)
				{
					if (i == 0)
					{
						mainItemArray[i].InitInfo((eChangeType)(i + 1), CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_PVP));
					}
					else
					{
						mainItemArray[i].InitInfo((eChangeType)(i + 1), i != 2);
					}
				}
			}
			HideDetailInfo();
			RefreshBG();
			// Reopens the detail view requested through the show data by broadcasting the same
			// event the entry items use.
			if (backToType != eChangeType.None)
			{
				Messenger<eChangeType>.Broadcast("ShowChallengeDetailInfo", backToType);
			}
		}

		/// <summary>
		/// Handles the arrival of compete data. Navigation happens only when the enter-compete flag
		/// is set, and the flag is cleared first so a second arrival does nothing. Cancelled shows
		/// a tip; SignUp, Compete and CompeteEnd open the compete window; any other type opens the
		/// playoff window.
		/// </summary>
		private void OnGetCompeteMessageFinish()
		{
			mainItemArray[1].SetIdolCompeteTimeTip();
			if (CSingleton<ClientIdol>.Singleton.isEnterCompeteWnd)
			{
				CSingleton<ClientIdol>.Singleton.isEnterCompeteWnd = false;
				UIMessageMgr.ShowMsgWait(false);
				if (CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.CompeteCancel)
				{
					UIMessageMgr.ShowMessageTipsById("IdolCompeteCancel");
				}
				else if (CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.SignUp || CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.Compete || CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.CompeteEnd)
				{
					UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_compete, UIFlag.ui_bulim_gather, false, null, UIFlag.none);
				}
				else
				{
					UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_playoff, UIFlag.ui_bulim_gather, false, null, UIFlag.none);
				}
			}
			else if (CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.SignUp)
			{
				CSingleton<ClientIdol>.Singleton.isEnterSignUpWnd = true;
			}
		}

		/// <summary>
		/// Same flag handling as the success path, but it only shows a failure tip.
		/// </summary>
		private void OnGetCompeteMessageFailed()
		{
			mainItemArray[1].SetIdolCompeteTimeTip();
			if (CSingleton<ClientIdol>.Singleton.isEnterCompeteWnd)
			{
				CSingleton<ClientIdol>.Singleton.isEnterCompeteWnd = false;
				UIMessageMgr.ShowMsgWait(false);
				UIMessageMgr.ShowMessageTipsById("IdolGetCompeteMessageFailed");
			}
		}

		/// <summary>
		/// The back button closes the innermost open layer first: daily box panel, then exchange
		/// view, then the detail view. From the main list it closes the window, first restoring the
		/// guide or combination window it came from.
		/// </summary>
		private void ClickGoBack(GameObject go)
		{
			m_CharacterCtrl.gameObject.SetActive(value: true);
			if (dailyBoxInfoNode.activeSelf)
			{
				SetDailyBoxInfoState(isShow: false);
			}
			else if (isShowingIntegrationInfo)
			{
				SetIntegrationState(isShow: false);
			}
			else if (currChangeType == eChangeType.None)
			{
				if (PreUIID == UIFlag.ui_guide_growth)
				{
					UIManager.ShowUISync(UIFlag.ui_guide_growth);
				}
				if (PreUIID == UIFlag.ui_idol_combination)
				{
					UIManager.GetUIWnd(UIFlag.ui_idol_combination).SetActiveByRoot(state: true);
				}
				Close();
			}
			else
			{
				HideDetailInfo();
			}
		}

		/// <summary>
		/// Hides the entry list and stops its animation for any type, but only CasualBattle creates
		/// a view; for other types just the current type changes.
		/// </summary>
		private void ShowDetailInfoByType(eChangeType changeType)
		{
			mainNode.SetActive(value: false);
			mainRunner.Stop();
			currChangeType = changeType;
			if (eChangeType.CasualBattle == changeType)
			{
				UI_CasualBattleWnd.CreateView(UIFlag.none, m_UIID);
			}
		}

		/// <summary>
		/// Shows the waiting indicator and polls each frame until the player-model callback sets
		/// isLoad. It then gives the same model to both character controls and starts the circle
		/// move.
		/// </summary>
		private IEnumerator ShowSelfUICharacter()
		{
			UIMessageMgr.ShowMsgWait(true);
			bool isLoad = false;
			Common.AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), delegate(UIPlayer result)
			{
				isLoad = true;
				selfUICharacter = result;
				selfUICharacter.CreateRoleCamera();
				m_CharacterCtrl.TargetPlayer = selfUICharacter;
			}, CSingleton<ClientSpirit>.Singleton.LeadingSpirit, false, true, true);
			while (!isLoad)
			{
				yield return null;
			}
			m_CharacterCtrl.gameObject.SetActive(value: true);
			m_CharacterCtrlExchangeUI.TargetPlayer = selfUICharacter;
			m_CharacterCtrlExchangeUI.gameObject.SetActive(value: true);
			UIMessageMgr.ShowMsgWait(false);
			if (null != circleMove)
			{
				circleMove.PlayForward();
			}
		}

		private void SetBaseInfo()
		{
			seasonTimeLbl.text = CSingleton<ClientChallenge>.Singleton.GetSeasonTime();
			RefreshDanInfo();
		}

		/// <summary>
		/// Star i shows "star" when i is below CurrStarCount, otherwise "starbg"; with five sprites
		/// and three stars, indices 0 to 2 are filled and 3 to 4 empty.
		/// </summary>
		private void RefreshDanInfo()
		{
			if (starSprArray != null)
			{
				for (int i = 0; i < starSprArray.Length; i++)
				{
					starSprArray[i].spriteName = ((i > CSingleton<ClientChallenge>.Singleton.CurrStarCount - 1) ? "starbg" : "star");
				}
			}
			nameSpr.spriteName = CSingleton<ClientChallenge>.Singleton.GetLevelSprname;
			string getLevelIocnSprname = CSingleton<ClientChallenge>.Singleton.GetLevelIocnSprname;
			// ClearLevelIcon sets iconAsset to null, so the null check below always creates a
			// fresh asset for the current level icon.
			ClearLevelIcon();
			if (iconAsset == null)
			{
				iconAsset = new MainImageAssetItem("ChallengeIcon/", getLevelIocnSprname);
			}
			iconAsset.Load(delegate
			{
				iconTex.mainTexture = iconAsset.TexObject;
			});
		}

		private void ClearLevelIcon()
		{
			if (iconAsset != null)
			{
				iconAsset.Destroy();
				iconAsset = null;
				iconTex.mainTexture = null;
			}
		}

		/// <summary>
		/// Returns to the entry list: resets the title, restarts the circle move and entry
		/// animation, clears currChangeType and hides the character.
		/// </summary>
		private void HideDetailInfo()
		{
			uiTitleLbl.text = Localization.Get("s_challenge");
			bulimNode.SetActive(value: false);
			mainNode.SetActive(value: true);
			circleMove.ResetToBeginning();
			mainRunner.Run();
			currChangeType = eChangeType.None;
			m_CharacterCtrl.gameObject.SetActive(value: false);
		}

		/// <summary>
		/// Shows the detail background only while no overlay is open: bulimNode is active exactly
		/// when isShow is false.
		/// </summary>
		private void SetDetailInfoBG(bool isShow, bool isReardInfo = false)
		{
			bulimNode.SetActive(!isShow);
		}

		private void SetRuleInfo(bool isShow)
		{
			goBackBtn.SetActive(!isShow);
			ruleInfoNode.SetActive(isShow);
			SetDetailInfoBG(isShow);
		}

		private void ClickRuleBtn(GameObject go)
		{
			m_CharacterCtrl.gameObject.SetActive(value: false);
			SetRuleInfo(isShow: true);
		}

		private void ClickCloseRuleInfoBtn(GameObject go)
		{
			m_CharacterCtrl.gameObject.SetActive(value: true);
			SetRuleInfo(isShow: false);
		}

		private void SetDailyBoxInfoState(bool isShow)
		{
			dailyBoxInfoNode.SetActive(isShow);
			SetDetailInfoBG(isShow);
		}

		private void ClickDailyBoxBtn(GameObject go)
		{
			m_CharacterCtrl.gameObject.SetActive(value: false);
			SetDailyBoxInfoState(isShow: true);
		}

		private void SetRewardInfoState(bool isShow)
		{
			m_CharacterCtrl.gameObject.SetActive(!isShow);
			goBackBtn.SetActive(!isShow);
			rewardNode.SetActive(isShow);
			SetDetailInfoBG(isShow, isReardInfo: true);
		}

		private void ClickPreviewRewardBtn(GameObject go)
		{
			ShowPreviewReawrdInfo();
			SetRewardInfoState(isShow: true);
		}

		/// <summary>
		/// Puts the reward scroll view back at its fixed local position with zero clip offset, so
		/// each preview opens at the same starting point rather than where it was last scrolled.
		/// </summary>
		private void ResetRewardScrollViewPos()
		{
			reawrdScrollView.transform.localPosition = new Vector3(-81f, 68f, 0f);
			UIPanel component = reawrdScrollView.GetComponent<UIPanel>();
			if (null != component)
			{
				component.clipOffset = Vector2.zero;
			}
		}

		private void ShowPreviewReawrdInfo()
		{
			ResetRewardScrollViewPos();
			// The wrap content is switched off while its index range and callback change, and
			// switched on again afterwards.
			rewardWrapContent.enabled = false;
			allRewardList = BulimData.GetBulimGatherReward();
			// The wrap content counts rows downward with negative real indices, so minIndex is
			// -(Count - 1) and maxIndex is 0. With 10 rewards, realIndex runs from 0 to -9 and
			// Mathf.Abs maps it to list entries 0..9.
			rewardWrapContent.minIndex = -allRewardList.Count + 1;
			rewardWrapContent.maxIndex = 0;
			// The row callback is assigned only once, so repeated previews do not replace an
			// existing handler.
			if (rewardWrapContent.onInitializeItem == null)
			{
				rewardWrapContent.onInitializeItem = UpdateRewardPreviewContentRowItem;
			}
			rewardWrapContent.enabled = true;
		}

		/// <summary>
		/// Turns the wrap content's non-positive realIndex into a list position with Mathf.Abs;
		/// rows without a BulimRewardRowCellCtrl are skipped.
		/// </summary>
		private void UpdateRewardPreviewContentRowItem(GameObject go, int index, int realIndex)
		{
			BulimRewardRowCellCtrl component = go.GetComponent<BulimRewardRowCellCtrl>();
			if (null != component)
			{
				component.Init(allRewardList[Mathf.Abs(realIndex)]);
			}
		}

		private void ClickCloseRewardInfoBtn(GameObject go)
		{
			SetRewardInfoState(isShow: false);
		}

		/// <summary>
		/// Opens or closes the exchange view with staggered tweens. Opening starts the main-info
		/// tweens at once and delays the exchange tweens by 0.5 seconds; closing swaps the delays,
		/// so one side leaves before the other enters. Closing also dresses the model back in the
		/// equipped clothes.
		/// </summary>
		private void SetIntegrationState(bool isShow)
		{
			selectExchangeID = 0u;
			isShowingIntegrationInfo = isShow;
			// The node stays active in both directions so the reverse tweens can play while it
			// closes.
			integrationInfoNode.SetActive(value: true);
			SetDetailInfoBG(isShow);
			mainInfoLeftTP.delay = ((!isShow) ? 0.5f : 0f);
			mainInfoRightTP.delay = ((!isShow) ? 0.5f : 0f);
			exchangeUILeftTP.delay = (isShow ? 0.5f : 0f);
			exchangeUIRightTP.delay = (isShow ? 0.5f : 0f);
			if (isShow)
			{
				RefreshExchangeListInfo();
				mainInfoLeftTP.PlayForward();
				mainInfoRightTP.PlayForward();
				exchangeUILeftTP.PlayForward();
				exchangeUIRightTP.PlayForward();
			}
			else
			{
				selfUICharacter.ChangeAllCostumes(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), true);
				mainInfoLeftTP.PlayReverse();
				mainInfoRightTP.PlayReverse();
				exchangeUILeftTP.PlayReverse();
				exchangeUIRightTP.PlayReverse();
			}
		}

		private void ClickIntegrationBtn(GameObject go)
		{
			SetIntegrationState(isShow: true);
		}

		/// <summary>
		/// Hides this window and opens the rank window.
		/// </summary>
		private void ClickRankIntegrationBtn(GameObject go)
		{
			UIManager.HideUIWnd(UIID);
			UIManager.ShowUISync(UIFlag.ui_rank, true);
		}

		/// <summary>
		/// Refreshes the start or end countdown text once per unscaled second and tints the match
		/// button by isCanMatch every frame. While matching, it cancels when matching closes and
		/// counts the match timer down. It ends the match attempt when the timer reaches 0 and
		/// ticks both scene characters.
		/// </summary>
		private void Update()
		{
			tempVal += Time.unscaledDeltaTime;
			if (tempVal >= 1f)
			{
				tempVal = 0f;
				countDowmTimeLbl.text = CSingleton<ClientChallenge>.Singleton.GetStartTimeCountDownOrEndTimeCountDown();
			}
			if (CSingleton<ClientChallenge>.Singleton.isCanMatch)
			{
				matchBtnSpr.color = Color.white;
				matchBtnLbl.effectColor = new Color(0.5019608f, 0.30588236f, 0f);
			}
			else
			{
				matchBtnSpr.color = Color.black;
				matchBtnLbl.effectColor = new Color(0.6431373f, 0.6431373f, 0.6431373f);
			}
			if (isMatching)
			{
				// If the matching period ends during a search, the search is cancelled and a
				// notice shown.
				if (!CSingleton<ClientChallenge>.Singleton.isCanMatch)
				{
					OnClickCancelMatchBtn(base.gameObject);
					UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Challenge_MatchTimeEnd"));
				}
				matchStartTime += Time.unscaledDeltaTime;
				if (matchStartTime >= 1f)
				{
					matchStartTime = 0f;
					totalCountDownTime--;
					matchTimeCoundDownLbl.text = totalCountDownTime.ToString();
				}
				// SetGameObjectStateBtMatch(false) clears isMatching, so this block runs once per
				// expired search.
				if (totalCountDownTime <= 0)
				{
					SetGameObjectStateBtMatch(isMatch: false);
					UIMessageMgr.ShowMessageTips(Localization.Get("Challenge_MatchAgain"));
				}
			}
			if (selfCharacter != null)
			{
				selfCharacter.Update();
			}
			if (otherCharacter != null)
			{
				otherCharacter.Update();
			}
		}

		/// <summary>
		/// Starts a match only while the challenge allows matching; otherwise only a log line is
		/// written.
		/// </summary>
		private void OnClickMatchBtn(GameObject go)
		{
			if (CSingleton<ClientChallenge>.Singleton.isCanMatch)
			{
				ShowMatchInfo();
			}
			else
			{
				Debug.Log("时间截止， 不可匹配");
			}
		}

		/// <summary>
		/// Switches between the match view and the detail view. Starting resets both match timers,
		/// loads the match scene and sends the auto-match request; stopping sends the cancel
		/// request. Both directions toggle the UI nodes and scene objects opposite to each other
		/// and always hide the random info node.
		/// </summary>
		private void SetGameObjectStateBtMatch(bool isMatch)
		{
			if (isMatch)
			{
				matchStartTime = 0.99f;
				totalCountDownTime = 31;
				ShowMatchSceneInfo();
				Debug.Log("发送请求");
				CSingleton<ClientRoom>.Singleton.SendMsgAutoMatch();
			}
			else
			{
				Debug.Log("取消请求");
				CSingleton<ClientRoom>.Singleton.SendMsgCancelAutoMatch();
			}
			bgTex.cachedGameObject.SetActive(!isMatch);
			goBackBtn.transform.parent.gameObject.SetActive(!isMatch);
			upNode.SetActive(!isMatch);
			randomInfoNode.SetActive(value: false);
			bulimNode.SetActive(!isMatch);
			matchNode.SetActive(isMatch);
			SetMatchObjState(isMatch);
			isMatching = isMatch;
		}

		private void ShowMatchInfo()
		{
			SetGameObjectStateBtMatch(isMatch: true);
		}

		/// <summary>
		/// Beyond ending the search, stops both result animations and hides the mode, music and
		/// difficulty displays they revealed.
		/// </summary>
		private void OnClickCancelMatchBtn(GameObject go)
		{
			SetGameObjectStateBtMatch(isMatch: false);
			randomRunner.Stop();
			startRunnner.Stop();
			randomModeLbl.cachedGameObject.SetActive(value: false);
			randomMusicLbl.cachedGameObject.SetActive(value: false);
			diffLvNode.SetActive(value: false);
		}

		/// <summary>
		/// Moves the camera for the match view and loads the scene only when no scene object exists
		/// yet; on later matches the existing objects are reactivated by SetMatchObjState instead.
		/// </summary>
		private void ShowMatchSceneInfo()
		{
			SetCameraOriginState();
			if (sceneModelAssetItem == null)
			{
				sceneModelAssetItem = new ModelAssetItem(ModelAssetHelp.SubFolder_Rank, "RankScene");
			}
			if (sceneModelAssetItem != null && null == sceneObj)
			{
				sceneModelAssetItem.Load(LoadSceneCallback);
			}
		}

		/// <summary>
		/// First step of the load chain: places the scene under DanceRoot at the origin and then
		/// loads the platform asset, whose callback continues the chain.
		/// </summary>
		private void LoadSceneCallback()
		{
			sceneObj = (Object.Instantiate(sceneModelAssetItem.Prefab) as GameObject);
			SetObjParent(sceneObj, Vector3.zero, Vector3.one);
			if (plateformAssetItem == null)
			{
				plateformAssetItem = new ModelAssetItem(ModelAssetHelp.SubFolder_Rank, "RankYuanTai");
			}
			if (plateformAssetItem != null)
			{
				plateformAssetItem.Load(LoadPlateformCallback);
			}
		}

		/// <summary>
		/// Creates each missing platform, the light, and the player's model only if none exists
		/// yet. Null entries in the equipped clothes list are skipped before their item IDs are
		/// passed on.
		/// </summary>
		private void LoadPlateformCallback()
		{
			if (null == plateformLeft)
			{
				plateformLeft = (Object.Instantiate(plateformAssetItem.Prefab) as GameObject);
				plateformLeft.name = "leftPlateform";
				SetObjParent(plateformLeft, new Vector3(1.8f, 0.3f), Vector3.one);
			}
			if (null == plateformRight)
			{
				plateformRight = (Object.Instantiate(plateformAssetItem.Prefab) as GameObject);
				plateformRight.name = "rightPlateform";
				SetObjParent(plateformRight, new Vector3(-1.5f, 0.3f), Vector3.one);
			}
			CreateLight();
			if (selfCharacter == null)
			{
				uint modelID = CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;
				List<uint> list = new List<uint>();
				List<ClientItemData> currentEquipedCloth = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth();
				int i = 0;
				for (int count = currentEquipedCloth.Count; i < count; i++)
				{
					if (currentEquipedCloth[i] != null)
					{
						list.Add(currentEquipedCloth[i].ItemID);
					}
				}
				LoadChracter(modelID, list);
			}
		}

		/// <summary>
		/// Shows or hides every match-scene object. The player's model is moved to x = 1000 to hide
		/// it and back to the spot LoadModleCallback uses to show it.
		/// </summary>
		private void SetMatchObjState(bool isShow)
		{
			if (null != sceneObj)
			{
				sceneObj.SetActive(isShow);
			}
			if (null != plateformLeft)
			{
				plateformLeft.SetActive(isShow);
			}
			if (null != plateformRight)
			{
				plateformRight.SetActive(isShow);
			}
			if (null != selfModleObj)
			{
				if (!isShow)
				{
					selfModleObj.transform.localPosition = new Vector3(1000f, 0f, 0f);
				}
				else
				{
					selfModleObj.transform.localPosition = new Vector3(1.7f, 0.1f, 0.07f);
				}
			}
			if (null != lightObj)
			{
				lightObj.SetActive(isShow);
			}
		}

		/// <summary>
		/// Restores any earlier change first, so a second match captures the camera's real original
		/// values rather than the match-view values, then sets the match position and an 18-degree
		/// field of view.
		/// </summary>
		private void SetCameraOriginState()
		{
			ResetCameraState();
			m_Camera = GameObject.Find("DanceRoot/Main Camera").GetComponent<Camera>();
			m_OriginalPos = m_Camera.transform.localPosition;
			m_OriginalView = m_Camera.fieldOfView;
			m_Camera.transform.localPosition = new Vector3(0f, 2f, 10f);
			m_Camera.fieldOfView = 18f;
		}

		private void ResetCameraState()
		{
			if (null != m_Camera)
			{
				Debug.Log(m_OriginalPos);
				m_Camera.transform.localPosition = m_OriginalPos;
				m_Camera.fieldOfView = m_OriginalView;
			}
		}

		/// <summary>
		/// Parents the object under the scene's DanceRoot and then sets local position and scale,
		/// so the values are relative to DanceRoot.
		/// </summary>
		private void SetObjParent(GameObject chilldObj, Vector3 pos, Vector3 scale)
		{
			chilldObj.transform.parent = GameObject.Find("DanceRoot").transform;
			chilldObj.transform.localPosition = pos;
			chilldObj.transform.localScale = scale;
		}

		/// <summary>
		/// Ends the search timer and hides the match node, then loads the opponent's model with its
		/// own equipment; nothing is loaded if the room has no matched player data.
		/// </summary>
		private void AutoMatchPlayerSuc()
		{
			isMatching = false;
			matchNode.SetActive(value: false);
			RoomPlayerData matchedPlayerData = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetMatchedPlayerData();
			if (matchedPlayerData != null)
			{
				uint modelIndex = matchedPlayerData.modelIndex;
				List<uint> equipIdList = matchedPlayerData.equipIdList;
				LoadChracter(modelIndex, equipIdList, isSelf: false);
			}
		}

		/// <summary>
		/// Both characters get the same idle animation list. The self-or-other flag is stored
		/// before BeginLoad so LoadModleCallback knows which character finished loading.
		/// </summary>
		private void LoadChracter(uint modleID, List<uint> equips, bool isSelf = true)
		{
			List<string> list = new List<string>();
			list.Add("daiji");
			list.Add("xiuxian_01");
			list.Add("xiuxian_02");
			list.Add("xiuxian_03");
			list.Add("xiuxian_04");
			list.Add("daiji_fly");
			isLoadSelfModle = isSelf;
			if (isSelf)
			{
				selfCharacter = new Player(modleID, list);
				selfCharacter.BeginLoad(LoadModleCallback, equips);
			}
			else
			{
				otherCharacter = new Player(modleID, list);
				otherCharacter.BeginLoad(LoadModleCallback, equips);
			}
		}

		/// <summary>
		/// Places the models mirrored: the player at x = 1.7 turned -25 degrees, the opponent at x
		/// = -1.7 turned +25 degrees. Only the opponent's arrival shows the random info node and
		/// starts randomRunner.
		/// </summary>
		private void LoadModleCallback()
		{
			if (isLoadSelfModle)
			{
				selfModleObj = selfCharacter.gameObject;
				selfModleObj.transform.localEulerAngles = new Vector3(0f, -25f, 0f);
				SetObjParent(selfModleObj, new Vector3(1.7f, 0.1f, 0.07f), Vector3.one);
			}
			else
			{
				otherModleObj = otherCharacter.gameObject;
				otherModleObj.transform.localEulerAngles = new Vector3(0f, 25f, 0f);
				SetObjParent(otherModleObj, new Vector3(-1.7f, 0.1f, 0.07f), Vector3.one);
				randomInfoNode.SetActive(value: true);
				randomRunner.Run();
			}
		}

		/// <summary>
		/// Invoke calls the method by name after three seconds, so renaming EnterDanceRoom also
		/// requires changing this string.
		/// </summary>
		private void StartGame()
		{
			Invoke("EnterDanceRoom", 3f);
		}

		/// <summary>
		/// Builds the dance parameters from the current room's song, scene configuration,
		/// difficulty, boss and dancer list. It marks the room as entering dance, stops background
		/// music and starts the dance with the room's chosen mode.
		/// </summary>
		private void EnterDanceRoom()
		{
			ClientRoomInfo currRoomInfo = CSingleton<ClientRoom>.Singleton.CurrRoomInfo;
			currRoomInfo.isEnterDance = true;
			currRoomInfo.ResetAllDancersWaiteState();
			Dance.DanceParameter danceParameter = new Dance.DanceParameter();
			danceParameter.MusicID = currRoomInfo.chooseSongId;
			danceParameter.DancePlayerDataList.Clear();
			Item_t_scene config = Config_t_scene.Singleton.GetConfig((uint)currRoomInfo.chooseSceneId);
			danceParameter.StageName = config.f_Resources;
			danceParameter.CameraEffects = config.f_CameraEffects;
			danceParameter.difficulty = (byte)currRoomInfo.chooseGameLevel;
			danceParameter.BossId = currRoomInfo.bossId;
			danceParameter.gameType = Dance.eDanceGameType.DanceParty;
			danceParameter.DancePlayerDataList.Clear();
			List<RoomPlayerData> listDancer = currRoomInfo.GetListDancer();
			int i = 0;
			for (int count = listDancer.Count; i < count; i++)
			{
				// The parameter list receives the objects returned by Clone rather than the room's
				// own dancer entries.
				RoomPlayerData item = listDancer[i].Clone() as RoomPlayerData;
				danceParameter.DancePlayerDataList.Add(item);
			}
			AudioManager.Stop(eAudioChannel.BGM);
			CSingleton<ClientRoom>.Singleton.currDanceGameType = Dance.eDanceGameType.DanceParty;
			AppInterface.DanceModule.StartDance(currRoomInfo.chooseGameMode, danceParameter);
		}

		/// <summary>
		/// Creates a single directional light under DanceRoot the first time it is needed; later
		/// matches reuse it.
		/// </summary>
		private void CreateLight()
		{
			if (null == lightObj)
			{
				lightObj = new GameObject("Directional light");
				lightObj.transform.localPosition = new Vector3(0.46f, 1f, 0f);
				lightObj.transform.localEulerAngles = new Vector3(0f, 145f, 0f);
				SetObjParent(lightObj, Vector3.zero, Vector3.one);
				Light light = lightObj.AddComponent<Light>();
				light.type = LightType.Directional;
				light.intensity = 0.8f;
				light.color = new Color(1f, 0.9137255f, 1f);
			}
		}

		private void OnClickRefreshGoodListBtn(GameObject go)
		{
			UIMessageMgr.ShowMsgWait(true);
		}

		/// <summary>
		/// Dresses the preview model in the equipped clothes and shows the current refresh cost.
		/// </summary>
		private void RefreshExchangeListInfo()
		{
			selfUICharacter.ChangeAllCostumes(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), true);
			needDiaCountLbl.text = CSingleton<ClientChallenge>.Singleton.RefreshCost.ToString();
		}

		private void OnClickResetClothBtn(GameObject go)
		{
			selfUICharacter.ChangeAllCostumes(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), true);
		}

		/// <summary>
		/// Handles a tap on an exchange entry. The highlight on every entry is refreshed only when
		/// the ID changes. For equipment, the fitting logic decides whether the item goes on or
		/// comes off the preview model, and any other result changes nothing.
		/// </summary>
		public void ClickItem(uint exchangeId, ClientItemData data)
		{
			if (selectExchangeID != exchangeId)
			{
				selectExchangeID = exchangeId;
				int i = 0;
				for (int num = exchangeGoodArray.Length; i < num; i++)
				{
					exchangeGoodArray[i].RefreshSelected(selectExchangeID);
				}
			}
			if (data.IsEquip())
			{
				TryClothType tryClothType = m_FittingClothes.TryOnCloth(data);
				if (tryClothType == TryClothType.TryOn)
				{
					selfUICharacter.PutOnOneCostumes(data);
				}
				else if (tryClothType == TryClothType.TryOff)
				{
					selfUICharacter.PutOffOneCostumes(data);
				}
			}
		}

		private void StartPlayRandomAni()
		{
		}

		/// <summary>
		/// Reveals one random result per call: 1 shows the mode name, 2 the song name, 3 the
		/// difficulty. Step 3 also runs startRunnner, whose finish leads to StartGame. The labels
		/// are shown even when there is no room, just without new text.
		/// </summary>
		private void SetRandomLbl(int typeindex)
		{
			ClientRoomInfo currRoomInfo = CSingleton<ClientRoom>.Singleton.CurrRoomInfo;
			if (1 == typeindex)
			{
				if (currRoomInfo != null)
				{
					randomModeLbl.text = Localization.Get(currRoomInfo.chooseGameMode.ToString());
				}
				randomModeLbl.cachedGameObject.SetActive(value: true);
			}
			else if (2 == typeindex)
			{
				if (currRoomInfo != null)
				{
					Item_t_music configById = Config_t_music.Singleton.GetConfigById(currRoomInfo.chooseSongId);
					if (configById != null)
					{
						randomMusicLbl.text = configById.f_Name_old;
					}
				}
				randomMusicLbl.cachedGameObject.SetActive(value: true);
			}
			else if (3 == typeindex)
			{
				if (currRoomInfo != null)
				{
					// All three stars start unlit; Easy lights one, Normal two, Hard three, and
					// any other level leaves all three unlit.
					diffSpr_1.spriteName = "star2";
					diffSpr_2.spriteName = "star2";
					diffSpr_3.spriteName = "star2";
					switch (currRoomInfo.chooseGameLevel)
					{
					case SongLevel.Easy:
						diffSpr_1.spriteName = "star1";
						break;
					case SongLevel.Normal:
						diffSpr_1.spriteName = "star1";
						diffSpr_2.spriteName = "star1";
						break;
					case SongLevel.Hard:
						diffSpr_1.spriteName = "star1";
						diffSpr_2.spriteName = "star1";
						diffSpr_3.spriteName = "star1";
						break;
					}
				}
				diffLvNode.SetActive(value: true);
				startRunnner.Run();
			}
		}

		/// <summary>
		/// Supplies two red points under the Arena key: one on entry item 1 for the compete state
		/// and one on the daily box button for unclaimed rewards.
		/// </summary>
		IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
		{
			yield return new LittleRedPoint(eFuncOpenKey.Arena, mainItemArray[1].RedPointParent, new Vector3(162f, 162f), CSingleton<ClientIdol>.Singleton.IsShowCompeteRedPoint);
			yield return new LittleRedPoint(eFuncOpenKey.Arena, openDailyBoxBtn.GetComponent<UIWidget>(), new Vector3(30f, 30f), CSingleton<ClientChallenge>.Singleton.HasRewardToReceive);
		}
	}
}
