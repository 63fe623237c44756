/*
 * Runs the honor hub window: three entry tiles (titles, pokedex, achievements) lead into
 * sub-panels, and the close button steps back one level at a time. uiIndex tracks the depth: 0 is
 * the hub, 1 is a sub-panel and 2 is the pokedex detail pages. The pokedex detail view splits
 * ClientHonor's current pokedex list into pages of three. Each page builds its entries in a
 * coroutine that loads one UI player model per entry and stops if a newer page has started.
 * OnShowWnd registers messenger listeners, slide events and image loads, and OnHideWnd releases
 * each of them.
 */
using Common;
using Common.Messenger;
using ClientData;
using System.Collections;
using System.Collections.Generic;
using UIAnimation;
using UIAnimation.Actions;
using UnityEngine;
using JallaRa.Network.Utility;
using UYooAsset;

namespace Modules.UI
{
	public class UI_HonorWnd : UIWndBase,ILittleRedPointable
    {
        /// <summary>
        /// Passed to the help window on help clicks. Entering the title or achievement panel
        /// changes it, and the close button resets those two values back to Honor.
        /// </summary>
        private HelpType CurHelpType = HelpType.Honor;


        [SerializeField]
		private UILabel titleFlagLbl;
		[SerializeField]
		private ActionRunner mainRunner;
		[SerializeField]
		private GameObject closeBtn;
		[SerializeField]
		private UITexture titleTex;
		[SerializeField]
		private UITexture pakedexTex;
		[SerializeField]
		private UITexture achievementTex;
		[SerializeField]
		private UITexture bgTex;
		[SerializeField]
		private UITexture bgPokdex;

		[SerializeField]
		private ActionRunner pokedexRunner;
		[SerializeField]
		private UI_PokedexItemCtrl[] pokedexItemArray;
		
		[SerializeField]
		private GameObject pokedexNode;
		[SerializeField]
		private UIScrollView pokedexInfoScrollView;
		[SerializeField]
		private UIGrid pokedexInfoGrid;
		[SerializeField]
		private UI_PokedexItemInfoCtrl itemInfoTemplate;
		[SerializeField]
		private CUIPanelResetHelper CUIPanelResetHelper;
		[SerializeField]
		private GameObject achievementNode;
		[SerializeField]
		private UI_TitleCtrl titleCtrl;

		[SerializeField]
		private GameObject leftArrowBtn;
		[SerializeField]
		private GameObject rightArrowBtn;
		/// <summary>
		/// Which sub-panel is open: 1 pokedex, 2 achievement, 3 title, or -1 when
		/// SetMainRunnerState is called with its default.
		/// </summary>
		private int typeIndex = -1;
		private MainImageAssetItem titleAssetItem;
		private MainImageAssetItem pakedexAssetItem;
		private MainImageAssetItem achievementAssetItem;
		private MainImageAssetItem bgAssetItem;
		private MainImageAssetItem bgPokdexAssetItem;

		[SerializeField]
        private GameObject BtnHelp;


		private List<UI_PokedexItemInfoCtrl> allItemInfoList = new List<UI_PokedexItemInfoCtrl>();
		private List<Item_t_pokedex> currPokedexCfgList = new List<Item_t_pokedex>();
		private List<NewPlayer.UIPlayer> UICharacterList = new List<NewPlayer.UIPlayer>();
		private List<int> canRevieveRewardPages = new List<int>();
		private ePokedexType currShowPokedex = ePokedexType.None;

		/// <summary>
		/// Navigation depth that OnClickCloseBtn uses to choose how far back to go. It is set by
		/// SetMainRunnerState (0 or 1) and RefreshPokedexDetailedInfoState (1 or 2).
		/// </summary>
		private int uiIndex = 0;
		/// <summary>
		/// One-based pokedex page number, kept within 1..totalPages by the arrow handlers.
		/// </summary>
		private int currIndex = 1;
		private int totalPages = 0;
		/// <summary>
		/// Incremented by every page rebuild; a running ShowCurrPokedexInfo compares it with its
		/// own copy and quits when they differ.
		/// </summary>
		private int pokedexShowVersion = 0;

		
		
		/// <summary>
		/// True while one pokedex entry's detail button is shown; RefreshDeatailBtnState toggles
		/// it.
		/// </summary>
		private bool isShowingBtn = false;
		protected override void SetWndFlag() { m_UIID = UIFlag.ui_honor; }
		/// <summary>
		/// Binds the click handlers once per instance. The parent object of each entry texture is
		/// the clickable area, not the texture itself.
		/// </summary>
		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();

			UIEventListener.Get(closeBtn).onClick = OnClickCloseBtn;
			UIEventListener.Get(titleTex.cachedTransform.parent.gameObject).onClick = OnClickTitleItem;
			UIEventListener.Get(pakedexTex.cachedTransform.parent.gameObject).onClick = OnClickPokedexItem;
			UIEventListener.Get(achievementTex.cachedTransform.parent.gameObject).onClick = OnClickAchievementItem;
			UIEventListener.Get(leftArrowBtn).onClick = OnClickArrowLeft;
			UIEventListener.Get(rightArrowBtn).onClick = OnClickArrowRight;

			UIEventListener.Get(BtnHelp).onClick = OnHelpClick;
            SafeArea.AddComponent(transform.Find("Panel_19/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_19/UI_CommonCurrency/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });
        }
		
		/// <summary>
		/// Every listener and slide handler added here is removed in OnHideWnd, so show and hide
		/// must stay paired. Textures are assigned in the load callbacks, which may run after this
		/// method returns. Each hub pokedex tile gets its array index as its pokedex type.
		/// </summary>
		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			
			Messenger<bool, ePokedexType>.AddListener("RefreshPokedexDetailedInfoState", RefreshPokedexDetailedInfoState);
			Messenger<UI_PokedexItemInfoCtrl>.AddListener("RefreshPokedexDetailedBtnState", RefreshDeatailBtnState);

			SlideInPage.slideDir = eSlideInPage.Horizontal;
			SlideInPage.EvSlideLeft += SlideLeft;
			SlideInPage.EvSlideRight += SlideRight;

			ReadyShow = false;

			titleAssetItem = new MainImageAssetItem("UI_BG/", "title", true);
			titleAssetItem.Load(delegate {
				titleTex.mainTexture = titleAssetItem.TexObject;
			});

			pakedexAssetItem = new MainImageAssetItem("UI_BG/", "pakedex", true);
			pakedexAssetItem.Load(delegate {
				pakedexTex.mainTexture = pakedexAssetItem.TexObject;
			});

			achievementAssetItem = new MainImageAssetItem("UI_BG/", "achievement", true);
			achievementAssetItem.Load(delegate {
				achievementTex.mainTexture = achievementAssetItem.TexObject;
			});

			bgAssetItem = new MainImageAssetItem("UI_BG/", "HornBG", true);
			bgAssetItem.Load(delegate {
				bgTex.mainTexture = bgAssetItem.TexObject;
			});

			bgPokdexAssetItem = new MainImageAssetItem("UI_BG/", "BG_achievement", true);
			bgPokdexAssetItem.Load(delegate {
				bgPokdex.mainTexture = bgPokdexAssetItem.TexObject;
			});

			for (int i = 0; i < pokedexItemArray.Length; ++i)
			{
				pokedexItemArray[i].ShowUI(i);
			}

			IsShowCommonBG(true);

			ReadyShow = true;

			// The world map is hidden while this window is open and is turned back on in
			// OnHideWnd.
			AppInterface.GUIModule.WorldMapCtrl.SetActive(false);

			// A locked achievement tile is only greyed out and stays clickable;
			// OnClickAchievementItem then shows a tip instead of opening the panel.
			if (CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSwitch_Achievement) == false)
			{
				achievementTex.color = Color.gray;

				Transform title = achievementTex.cachedTransform.parent.Find("Spr_title_bg");
				UISprite spr = title.GetComponent<UISprite>();
				spr.color = Color.gray;
			}

        }

        /// <summary>
        /// Keeps exactly one of the two backgrounds visible: the common one on the hub and the
        /// pokedex one otherwise.
        /// </summary>
        private void IsShowCommonBG(bool isShow)
        {
            bgTex.cachedGameObject.SetActive(isShow);
            bgPokdex.cachedGameObject.SetActive(!isShow);
        }

        /// <summary>
        /// Starts on the hub with typeIndex -1, so no sub-node is toggled; the pokedex detail node
        /// is hidden separately.
        /// </summary>
        public override void OnReadShow()
		{
			base.OnReadShow();

			SetMainRunnerState(true);
			pokedexNode.SetActive(false);
		}
		
		/// <summary>
		/// Stopping both runners before destroying the images keeps animations from running on
		/// cleared textures. ClearItemInfo also destroys any UI player models that are still alive.
		/// </summary>
		public override void OnHideWnd()
		{
			base.OnHideWnd();

			Messenger<bool, ePokedexType>.RemoveListener("RefreshPokedexDetailedInfoState", RefreshPokedexDetailedInfoState);
			Messenger<UI_PokedexItemInfoCtrl>.RemoveListener("RefreshPokedexDetailedBtnState", RefreshDeatailBtnState);

			SlideInPage.slideDir = eSlideInPage.None;
			SlideInPage.EvSlideLeft -= SlideLeft;
			SlideInPage.EvSlideRight -= SlideRight;

			mainRunner.Stop();
			pokedexRunner.Stop();

			if (titleAssetItem != null)
			{
				titleAssetItem.Destroy();
				titleAssetItem = null;
				titleTex.mainTexture = null;
			}
			if (pakedexAssetItem != null)
			{
				pakedexAssetItem.Destroy();
				pakedexAssetItem = null;
				pakedexTex.mainTexture = null;
			}
			if (achievementAssetItem != null)
			{
				achievementAssetItem.Destroy();
				achievementAssetItem = null;
				achievementTex.mainTexture = null;
			}
			if (bgAssetItem != null)
			{
				bgAssetItem.Destroy();
				bgAssetItem = null;
				bgTex.mainTexture = null;
			}
			if (bgPokdexAssetItem != null)
			{
				bgPokdexAssetItem.Destroy();
				bgPokdexAssetItem = null;
				bgPokdex.mainTexture = null;
			}
			if (pokedexItemArray != null)
			{
				for (int i = 0; i < pokedexItemArray.Length; ++i)
				{
					pokedexItemArray[i].HideUI();
				}
			}

			ClearItemInfo();

			AppInterface.GUIModule.WorldMapCtrl.SetActive(true);

        }

        /// <summary>
        /// True returns to the hub and false opens the sub-panel given by index. Both arrows are
        /// hidden here, and only ShowItemByBeginIndex shows them again. Example:
        /// SetMainRunnerState(false, 3) hides mainRunner, shows the title node, sets uiIndex to 1
        /// and shows label "HonorTitleFlag_3". Closing then calls SetMainRunnerState(true, 3),
        /// which hides the title node again and clears the new-title markers.
        /// </summary>
        private void SetMainRunnerState(bool state, int index = -1)
		{
			leftArrowBtn.SetActive(false);
			rightArrowBtn.SetActive(false);

            IsShowCommonBG(state);

			typeIndex = index;
			uiIndex = state == true ? 0 : 1;
			
			mainRunner.gameObject.SetActive(state);
			// typeIndex comes from the index argument, so the node matching the panel being
			// entered or left is switched to the opposite of the hub state.
			if (typeIndex.Equals(1))
			{
				ClearItemInfo();

				pokedexNode.SetActive(!state);
			}
			else if (typeIndex.Equals(2))
			{
				achievementNode.SetActive(!state);
			}
			else if (typeIndex.Equals(3))
			{
				titleCtrl.SetNodeState(!state);
			}

			if (state == true)
			{
				titleFlagLbl.text = Localization.Get("HonorTitleFlag_0");
				if (typeIndex.Equals(1))
				{
					pokedexRunner.Stop();
				}
				else if (typeIndex.Equals(2))
				{
				}
				else if (typeIndex.Equals(3))
				{
					// PlayerPrefs keys start with the role ID. Each of the two index entries holds
					// '|'-separated title IDs, and leaving the title panel deletes the per-title
					// "PlayerNewTitleID" key for every ID listed. Only the
					// "PlayerCanActivateTitleID" index entry is removed afterwards.
					string key = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID.ToString();
					if (PlayerPrefs.HasKey(key + "PlayerNewTitleIDDic"))
					{
						string allNoReadyTitleID = PlayerPrefs.GetString(key + "PlayerNewTitleIDDic");
						string[] itemAtt = allNoReadyTitleID.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
						foreach (string id in itemAtt)
						{
							if (PlayerPrefs.HasKey(key + "PlayerNewTitleID" + id))
							{
								PlayerPrefs.DeleteKey(key + "PlayerNewTitleID" + id);
							}
						}
					}
					if (PlayerPrefs.HasKey(key + "PlayerCanActivateTitleID"))
					{
						string allNoReadyTitleID = PlayerPrefs.GetString(key + "PlayerCanActivateTitleID");
						string[] itemAtt = allNoReadyTitleID.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
						foreach (string id in itemAtt)
						{
							if (PlayerPrefs.HasKey(key + "PlayerNewTitleID" + id))
							{
								PlayerPrefs.DeleteKey(key + "PlayerNewTitleID" + id);
							}
						}
						PlayerPrefs.DeleteKey(key + "PlayerCanActivateTitleID");
					}
				}
			}
			else
			{
				titleFlagLbl.text = Localization.Get(string.Format("HonorTitleFlag_{0}", index.ToString()));
			}
		}
		
		/// <summary>
		/// Steps back one level based on uiIndex: level 0 closes the window, and level 1 returns to
		/// the hub for the same typeIndex. On the pokedex detail level it broadcasts false, which
		/// RefreshPokedexDetailedInfoState handles by dropping uiIndex to 1. The asset unloads
		/// below run on every close click, at any level.
		/// </summary>
		private void OnClickCloseBtn(GameObject go)
		{
			if (CurHelpType == HelpType.TitleNode|| CurHelpType == HelpType.Achievement)
			{
				CurHelpType = HelpType.Honor;
			}
			if (uiIndex.Equals(0))
			{
				UIManager.HideUIWnd(UIID);
			}
			else if (uiIndex.Equals(1))
			{
				SetMainRunnerState(true, typeIndex);
			}
			else if (uiIndex.Equals(2))
			{
				if (typeIndex.Equals(1))
				{
					// The type passed here is stored into currShowPokedex by the handler, which
					// then hides the detail node and restarts pokedexRunner.
					Messenger<bool, ePokedexType>.Broadcast("RefreshPokedexDetailedInfoState", false, ePokedexType.XGGY);
				}
			}
			
			//清理资源
			YooAssetLoadAot.Single.UnloadAllAssets(PackageType.View);
			Resources.UnloadUnusedAssets();
		}
		
		private void OnClickTitleItem(GameObject go)
		{
            CSingleton<WebQueue>.Singleton.Add("11001", WebQueue.SendType.Statistic);
			
            CurHelpType = HelpType.TitleNode;
			SetMainRunnerState(false, 3);
		}
		
		/// <summary>
		/// Unlike the other tiles, this opens a separate illustration window and does not call
		/// SetMainRunnerState.
		/// </summary>
		private void OnClickPokedexItem(GameObject go)
		{
			if (CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSWitch_HandBook) == true)
			{
                CSingleton<WebQueue>.Singleton.Add("11002", WebQueue.SendType.Statistic);

				UI_Illustration.Create();
			}
			else
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("图鉴暂未开启"));
			}
		}
		
		private void OnClickAchievementItem(GameObject go)
		{
			CurHelpType = HelpType.Achievement;
			if (CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSwitch_Achievement) == true)
			{
                CSingleton<WebQueue>.Singleton.Add("11003", WebQueue.SendType.Statistic);

                SetMainRunnerState(false, 2);
			}
			else
			{
				UIMessageMgr.ShowMessageTipsById("All_SystemUnopened");
			}
			
		}
		
		/// <summary>
		/// Called through the messenger, with true from a hub pokedex tile click and with false
		/// from the close button. The page count rounds up over groups of three: 7 entries give
		/// ceil(7/3) = 3 pages, and the view always opens on page 1.
		/// </summary>
		private void RefreshPokedexDetailedInfoState(bool state, ePokedexType pokedexType)
		{
			currShowPokedex = pokedexType;
			
			ClearItemInfo();
			
			uiIndex = state == true ? 2 : 1;
			pokedexNode.SetActive(state);

			if (state == true)
			{
				pokedexRunner.Stop();
			}
			else
			{
				pokedexRunner.Run();
			}
			if (state == true)
			{
				totalPages = Mathf.CeilToInt(CSingleton<ClientHonor>.Singleton.CurrPokdexList.Count * 1f / 3f);
				currIndex = 1;
				ShowItemByBeginIndex(currIndex);
			}
		}
		
		/// <summary>
		/// Swipes reuse the arrow handlers, so a left swipe advances the page and a right swipe
		/// goes back.
		/// </summary>
		private void SlideLeft()
		{
			OnClickArrowLeft(null);
		}
		
		private void SlideRight()
		{
			OnClickArrowRight(null);
		}
		
		/// <summary>
		/// The left arrow moves forward one page. Past the end it clamps and returns without
		/// rebuilding: with totalPages 3 and currIndex 3, it goes to 4, is reset to 3, and nothing
		/// is redrawn.
		/// </summary>
		private void OnClickArrowLeft(GameObject go)
		{
			++currIndex;
			if (currIndex > totalPages)
			{
				currIndex = totalPages;
				return;
			}
			
			ShowItemByBeginIndex(currIndex);
		}
		
		/// <summary>
		/// The right arrow moves back one page, clamping at page 1 without a rebuild.
		/// </summary>
		private void OnClickArrowRight(GameObject go)
		{
			--currIndex;
			if (currIndex < 1)
			{
				currIndex = 1;
				return;
			}
			
			ShowItemByBeginIndex(currIndex);
		}

		private void OnHelpClick(GameObject go)
		{
			Debug.Log(CurHelpType);
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, CurHelpType, UIFlag.none);
		}
		
		/// <summary>
		/// Arrow visibility follows the forward-left layout: page 1 hides the right (back) arrow,
		/// the last page hides the left (forward) arrow, and a single page hides both.
		/// </summary>
		private void ShowItemByBeginIndex(int pageIndex)
		{
			List<Item_t_pokedex> list = CSingleton<ClientHonor>.Singleton.CurrPokdexList;

			if (totalPages > 1)
			{
				leftArrowBtn.SetActive(true);
				rightArrowBtn.SetActive(true);

				if (pageIndex <= 1)
				{
					rightArrowBtn.SetActive(false);
				}
				else if (pageIndex >= totalPages)
				{
					leftArrowBtn.SetActive(false);
				}
			}
			else
			{
				leftArrowBtn.SetActive(false);
				rightArrowBtn.SetActive(false);
			}

			// The number of entries remaining from this page on. With 7 entries, page 3 gives 7 -
			// 6 = 1, so indices 6..6 are shown; page 4 would give -2 and return before clearing
			// anything.
			int canShowCount = list.Count - (pageIndex - 1) * 3;
			
			if (canShowCount < 0)
			{
				return;
			}
			
			// The version is bumped before clearing, so a coroutine still building the previous
			// page stops at its next check.
			++pokedexShowVersion;
			ClearItemInfo();
			
			currPokedexCfgList.Clear();
			int startIndex = (pageIndex - 1) * 3;
			int endIndex = startIndex + Mathf.Min(3, canShowCount);
			for (int i = startIndex; i < endIndex; ++i)
			{
				currPokedexCfgList.Add(list[i]);
			}
			if (currPokedexCfgList.Count > 0)
			{
				UICoroutine.uiCoroutine.StartCoroutine(ShowCurrPokedexInfo());
			}
		}
		
		/// <summary>
		/// Works from a copy of the page list so later rebuilds cannot change what it iterates. It
		/// waits one frame, then for each entry requests a UI player and yields until the load
		/// callback sets isLoad. The version is checked before and after every load. A model that
		/// arrives after a page switch is still added to UICharacterList, and the next
		/// ClearItemInfo destroys it.
		/// </summary>
		private IEnumerator ShowCurrPokedexInfo()
		{
			int version = pokedexShowVersion;
			List<Item_t_pokedex> cfgList = new List<Item_t_pokedex>(currPokedexCfgList);
			yield return null;
			
			foreach (var item in cfgList)
			{
				if (version != pokedexShowVersion)
				{
					yield break;
				}
				uint modelID = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.ModelID;
				List<ClientData.ClientItemData> clothList = GetClothList(item);
				NewPlayer.UIPlayer player = null;
				bool isLoad = false;
				AppInterface.GUIModule.ShowUIPlayer(modelID, clothList, delegate (NewPlayer.UIPlayer result)
				{
					isLoad = true;
					player = result;
					result.isUpdateAni = false;
					UICharacterList.Add(result);
				});
				while (isLoad == false)
				{
					yield return null;
				}
				if (version != pokedexShowVersion)
				{
					yield break;
				}
				
				// Each entry is cloned from the template under the grid. The grid is then
				// repositioned and the scroll reset, so the layout stays correct as entries arrive
				// one at a time.
				UI_PokedexItemInfoCtrl info = NGUITools.AddChild(pokedexInfoGrid.gameObject, itemInfoTemplate.CacheObject).GetComponent<UI_PokedexItemInfoCtrl>();
				info.ShowUI(item, CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex, player);
				allItemInfoList.Add(info);
				pokedexInfoGrid.Reposition();
				CUIPanelResetHelper.ResetScroll();
				HideBtn();
			}
		}
		
		/// <summary>
		/// Picks the male or female equip string by the player's sex, splits it on '|' with empty
		/// parts removed, and turns each numeric ID into an item. IDs for which CreateItem returns
		/// null are skipped. Example: "101||102" yields up to two items.
		/// </summary>
		private List<ClientData.ClientItemData> GetClothList(Item_t_pokedex config)
		{
			List<ClientData.ClientItemData> datalist = new List<ClientData.ClientItemData>();
			string[] strArr = null;
			Sex_Type sextype = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex;
			switch (sextype)
			{
				case Sex_Type.Boy:
					strArr = config.f_MaleEquipList.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
					break;
				case Sex_Type.Girl:
					strArr = config.f_FemaleEquipList.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
					break;
			}
			
			for (int i = 0, count = strArr.Length; i < count; ++i)
			{
				ClientData.ClientItemData data = ClientData.ClientItemData.CreateItem(uint.Parse(strArr[i]));
				if (data != null)
				{
					datalist.Add(data);
				}
			}
			
			return datalist;
		}
		
		/// <summary>
		/// Hides each entry's role model, destroys every tracked UI character by its number,
		/// empties both lists and deletes the grid's children. It then disables any SpringPanel on
		/// the scroll view so a running spring motion does not keep moving the emptied panel.
		/// </summary>
		private void ClearItemInfo()
		{
			if (allItemInfoList != null)
			{
				for (int i = 0, count = allItemInfoList.Count; i < count; ++i)
				{
					allItemInfoList[i].HideRoleModel(false);
				}
				for (int i = 0, count = UICharacterList.Count; i < count; ++i)
				{
					AppInterface.GUIModule.PlayerManager.DestroyUICharacter(UICharacterList[i].number);
				}
				
				allItemInfoList.Clear();
				UICharacterList.Clear();
				
				NGUITools.DestroyChildren(pokedexInfoGrid.transform);
			}
			SpringPanel sp = pokedexInfoScrollView.gameObject.GetComponent<SpringPanel>();
			if (null != sp)
			{
				sp.enabled = false;
			}
		}
		
		/// <summary>
		/// Works as a toggle across all entries: if any detail button is showing, every one is
		/// hidden; otherwise the given item's button is shown. A null item while none is showing
		/// does nothing.
		/// </summary>
		private void RefreshDeatailBtnState(UI_PokedexItemInfoCtrl item)
		{
			if (isShowingBtn)
			{
				HideBtn();
			}
			else
			{
				if (null != item)
				{
					item.ShowBtn();
					isShowingBtn = true;
				}
			}
		}
		
		private void HideBtn()
		{
			for (int i = 0, count = allItemInfoList.Count; i < count; ++i)
			{
				if (allItemInfoList[i].IsShowing)
				{
					allItemInfoList[i].HideBtn();
				}
			}
			isShowingBtn = false;
		}

		/// <summary>
		/// 判断图鉴的翻页按钮是否出现小红点
		/// </summary>
		private bool IsShowLeftRedPoint()
		{
			// Refills canRevieveRewardPages for the pokedex type on display. It returns true if
			// any rewardable page comes after currIndex, which is the direction the left arrow
			// moves. Example: pages {4} with currIndex 2 gives true.
			CSingleton<ClientHonor>.Singleton.GetCanGetPokedexPages((uint)currShowPokedex, ref canRevieveRewardPages);
			if (canRevieveRewardPages.Count > 0)
			{
				for (int i = 0, count = canRevieveRewardPages.Count; i < count; ++i)
				{
					if (currIndex < canRevieveRewardPages[i])
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The mirror of IsShowLeftRedPoint: true if any rewardable page lies before currIndex,
		/// reached with the right arrow. Example: pages {1} with currIndex 3 gives true.
		/// </summary>
		private bool IsShowRightRedPoint()
		{
			CSingleton<ClientHonor>.Singleton.GetCanGetPokedexPages((uint)currShowPokedex, ref canRevieveRewardPages);
			if (canRevieveRewardPages.Count > 0)
			{
				for (int i = 0, count = canRevieveRewardPages.Count; i < count; ++i)
				{
					if (currIndex > canRevieveRewardPages[i])
					{
						return true;
					}
				}
			}
			return false;
		}

        /// <summary>
        /// Yields one red-point descriptor per marker, each with a predicate evaluated later. The
        /// handbook and achievement markers appear only when their system switches are open, while
        /// the two arrow and title markers are always yielded.
        /// </summary>
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            if (CSingleton<ClientPlayer>.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSWitch_HandBook))
            {
                yield return new LittleRedPoint(
                eFuncOpenKey.Illustration,
                pakedexTex.cachedTransform.parent.Find("Spr_title_bg").GetComponent<UISprite>(),
                new Vector3(108, 26),
                CSingleton<ClientItem>.Singleton.ShowHandBookRP
                );
            }
            yield return new LittleRedPoint(
                eFuncOpenKey.Honor,
                leftArrowBtn.transform,
                50,
                new Vector3(-7, 0, 0),
                IsShowLeftRedPoint
                );
            yield return new LittleRedPoint(
                eFuncOpenKey.Honor,
                rightArrowBtn.transform,
                50,
                new Vector3(7, 0, 0),
                IsShowRightRedPoint
                );

            if (CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSwitch_Achievement) == true)
            {
                yield return new LittleRedPoint(
                eFuncOpenKey.Honor,
                achievementTex.cachedTransform.parent.Find("Spr_title_bg").GetComponent<UISprite>(),
                new Vector3(108, 26),
                CSingleton<global::ClientData.ClientHonor>.Singleton.CanReceiveAchievementRewards
                );
            }
            yield return new LittleRedPoint(
                eFuncOpenKey.Honor,
                titleTex.cachedTransform.parent.Find("Spr_title_bg").GetComponent<UISprite>(),
                new Vector3(108, 26),
                CSingleton<ClientHonor>.Singleton.HadNewTitle
                );
        }
    }
}
