/*
 * Drives the rank window. On show it picks the global view and the first tag, then loads that tag
 * through ShowInfoByRankTagType and OnChooseTagRank. A tag whose rank type is None switches to a
 * 3D podium that asks for hall data and shows per-platform top UI flags. Any other tag asks
 * ClientRank for a page of rows, and the reply fills a recycled scroll list. Tag handlers, list
 * refresh and the model preview share state such as currSelectIndex, CurrDetaiType and
 * currShowRoleId. Messenger listeners are added and removed in matching pairs, and hiding the
 * window frees textures, models, flags and the shared top prefab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NewPlayer;
using JallaRa;
using ClientData;
using Common.Messenger;
using JallaRa.Network.Utility;
using Common;

namespace Modules.UI
{
    /// <summary>
    /// Window registered under UIFlag.ui_rank by SetWndFlag; its serialized fields are wired in the
    /// prefab and its callbacks are attached once in InitWndOnAwake.
    /// </summary>
    public class UI_RankWnd : UIWndBase
    {
        #region SEFAB OBJECT PROPERTY
        [SerializeField]
        private Vector3 temp;
        public Vector3 Temp
        {
            get
            {
                return temp;
            }
        }
        [SerializeField]
        private GameObject goBackBtn;
        [SerializeField]
        private GameObject goDragBg;
        /// <summary>
        /// Shown by RefreshPanel only when index 8 is selected and rows arrived; hidden for the
        /// podium view and every other index.
        /// </summary>
        [SerializeField]
        public GameObject goUserHomeBtn;
        [SerializeField]
        private UICharacterTextureCtrl characterTexCtrl;
        [SerializeField]
        private UILabel myselfRankLbl;
        [SerializeField]
        private UILabel rankTitleLbl;
        [SerializeField]
        private UI_TagManager tagManager;
        [SerializeField]
        private UITexture texBg;

        [SerializeField]
        private GameObject rankContentNode;
        [SerializeField]
        private GameObject rankCntentInfoNode;

        /// <summary>
        /// Recycles a fixed set of item cells; OnInitializeItem maps each visible cell (wrapIndex)
        /// to a data row (minIndex).
        /// </summary>
        [SerializeField]
        private UIWrapContentHelper contentHelper;
        [SerializeField]
        private GameObject itemPrefab;
        [SerializeField]
        private RankGeneralCtrl rankGeneralCtrl;
        [SerializeField]
        private UIScrollBar scrollBar;
        [SerializeField]
        private UIScrollView contentSV;

        [SerializeField]
        private UICheckBox checkBoxTotal;
        [SerializeField]
        private UICheckBox checkBoxWeek;

        [SerializeField]
        private GameObject SelfHomeVal;
        [SerializeField]
        private GameObject LoverTips;

        [SerializeField]
        private GameObject TrumpetTips;
        [SerializeField]
        private UILabel rankSelfHomeValueLbl;
        private GameObject imageShowNode;
        private GameObject lookAtObj;
        private float imageShowNodeY = 0.3f;
        private float imageNodePosX = 0.5f;
        private float imageNodePosZ = -3.0f;
        private float camCurrFieldOfView = 43.0f;
        private MainImageAssetItem imageAssetItem;
        private ModelAssetItem modelAssetItem;

        private Vector3 m_OriginalAngle;

        private Vector3 camOriginPos;
        private float camOriginFieldOfView;
        private ModelAssetItem sceneModelAssetItem;
        private GameObject sceneObj;
        [SerializeField]
        private Transform flagParent;

        [SerializeField]
        private UILabel labelCloth;
        /// <summary>
        /// Added to this window's GameObject on the first couple display and reused for later ones.
        /// </summary>
        private AnimationCouple m_animCouple;
        /// <summary>
        /// Loader for the platform-top prefab, kept so OnHideWnd can destroy it.
        /// </summary>
        private NGUIAssetItem m_nguiAsset;
        #endregion

        #region private Member
        /// <summary>
        /// Set from the bool ExData passed to OnShowWnd and kept when ExData is null; it decides
        /// whether the world window is hidden on show and which window ClickGoBackBtn opens.
        /// </summary>
        private bool isFromBulim;
        /// <summary>
        /// Starts at the _Max value until OnShowWnd selects the global view; both data requests
        /// send it to the server as the detail type.
        /// </summary>
        private ERankDetailType CurrDetaiType = ERankDetailType.ERankDetailType_Max;
        private float speed = 10;
        private string currRanlValTypeStr = string.Empty;
        /// <summary>
        /// Replaced in RefreshPanel by ClientRank's current row list itself, not a copy, so
        /// isSelected flags set here land on ClientRank's row objects.
        /// </summary>
        private List<RankItemData> rankItemDataList = new List<RankItemData>();
        /// <summary>
        /// Filled once, when contentHelper first prepares cells, and indexed by the wrapIndex
        /// passed to OnInitializeItem.
        /// </summary>
        private List<RankItem> rankItemList = new List<RankItem>();
        private List<RankGeneralCtrl> listRankGeneralCtrl = new List<RankGeneralCtrl>();
        /// <summary>
        /// One Platform per rank type, created on demand by CreatePaltformFlag and reused;
        /// ClearPlatformInfo destroys their top UI but keeps the entries.
        /// </summary>
        private List<Platform> listPlatform = new List<Platform>();
        #endregion

        #region PROPERTY METHODS
        /// <summary>
        /// Derived from currSelectIndex by a byte cast; the value None selects the podium view, any
        /// other value the list view.
        /// </summary>
        private ERankType CurrSelectRankType;
        private int currSelectIndex;
        /// <summary>
        /// Row count of the latest list page; it sets the wrap range, guards OnInitializeItem and
        /// decides whether the home button may show.
        /// </summary>
        private int nowDataCount;
        /// <summary>
        /// Set true on every tag change and cleared when the player picks a row; passed to each
        /// RankItem.InitInfo.
        /// </summary>
        private bool isRefreshModelWhenDrag;
        private UIPlayer otherCharacter;
        /// <summary>
        /// Role id of the player whose model is on show, 0 for none. HideModel resets it,
        /// RefreshCurrSelectItemState sets it, and ClickGoHomeBtn sends a visit only when it is
        /// non-zero.
        /// </summary>
        private uint currShowRoleId;
        /// <summary>
        /// Scroll view local positions at drag start and drag end, compared in SVDragFinished to
        /// decide paging.
        /// </summary>
        Vector3 originVec3 = Vector3.zero;
        Vector3 newVec3 = Vector3.zero;
        /// <summary>
        /// Set by SVDragStart and cleared by SVDragFinished, so a finish without a started drag
        /// requests no page.
        /// </summary>
        private bool isDrag;
        #endregion
        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_rank;
        }

        #region Canvas Function
        /// <summary>
        /// Runs once per window instance: hooks every UI callback and starts loading the background
        /// texture, which is assigned to texBg only in the load callback.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            checkBoxTotal.onChange = OnChangeTotal;
            checkBoxWeek.onChange = OnChangeWeek;
            UIEventListener.Get(goBackBtn).onClick = ClickGoBackBtn;
            UIEventListener.Get(goUserHomeBtn).onClick = ClickGoHomeBtn;
            UIEventListener.Get(goDragBg).onDrag = OnDragBGMakePlatformRotate;
            UIEventListener.Get(goDragBg).onDragEnd = OnDragBGStopPlatformRotate;

            tagManager.onChooseHandle += OnChooseTagRank;
            contentHelper.onInitItem = OnInitializeItem;
            contentSV.onDragFinished = SVDragFinished;
            contentSV.onDragStarted = SVDragStart;

            if (null == imageAssetItem)
            {
                imageAssetItem = new MainImageAssetItem("UI_BG/", "RankBG", false, false);
            }
            if (imageAssetItem != null)
            {
                imageAssetItem.Load(() =>
                                    {
                                        texBg.mainTexture = imageAssetItem.TexObject;
                                    });
            }

            // Each anchor node under panel_28 gets a SafeArea component for the edge passed with
            // it.
            SafeArea.AddComponent(transform.Find("panel_28/Anchor_Left"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("panel_28/RightAchor"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("panel_28/Anchor_TR"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("panel_28/RankContentNode"), ESafeArea.Right);
        }

        /// <summary>
        /// Asks for confirmation first; the visit request goes out from the OK callback, and only
        /// if a model is on show, because HideModel resets currShowRoleId to 0.
        /// </summary>
        private void ClickGoHomeBtn(GameObject go)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("即将离开排行榜，前往拜访该玩家的家园。是否继续？"), () =>
                  {
                      if (currShowRoleId != 0)
                      {
                          CSingleton<ClientCourtyard>.Singleton.SendCheckHomeVisit(currShowRoleId);
                      }
                  });
        }

        /// <summary>
        /// Shows or hides the world window's root; does nothing when that window is not loaded.
        /// </summary>
        private void SetWorldAvtive(bool state)
        {
            UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_world);
            if (wnd != null)
            {
                wnd.SetActiveByRoot(state);
            }
        }

        /// <summary>
        /// Each listener added here has a matching RemoveListener in RemoveMessage with the same
        /// name and handler; keep the two lists in step, or a handler would stay registered after
        /// removal.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<GameMsg_S2C_GetRankHallResult>.AddListener("GetRankHallDataRes", GetRankHallDataRes);
            Messenger.AddListener("GetRankDataRes", GetRankDataRes);
            Messenger<RankItemData, RankItem>.AddListener("RefreshRankItemSelectState", RefreshCurrSelectItemState);
            Messenger<ERankType, Transform>.AddListener("CreatePlatformFlag", CreatePaltformFlag);
            // Entering and leaving both player-info views share handlers that hide this window's
            // root while the info view is open and restore it afterwards.
            Messenger.AddListener("EnterOtherPlayerInfo", OnEnterPlayerInfoHandle);
            Messenger.AddListener("EnterPlayerInfo", OnEnterPlayerInfoHandle);
            Messenger.AddListener("ExitOtherPlayerInfo", OnExitPlayerInfoHandle);
            Messenger.AddListener("ExitPlayerInfo", OnExitPlayerInfoHandle);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_GetRankHallResult>.RemoveListener("GetRankHallDataRes", GetRankHallDataRes);
            Messenger.RemoveListener("GetRankDataRes", GetRankDataRes);
            Messenger<RankItemData, RankItem>.RemoveListener("RefreshRankItemSelectState", RefreshCurrSelectItemState);
            Messenger<ERankType, Transform>.RemoveListener("CreatePlatformFlag", CreatePaltformFlag);
            Messenger.RemoveListener("EnterOtherPlayerInfo", OnEnterPlayerInfoHandle);
            Messenger.RemoveListener("EnterPlayerInfo", OnEnterPlayerInfoHandle);
            Messenger.RemoveListener("ExitOtherPlayerInfo", OnExitPlayerInfoHandle);
            Messenger.RemoveListener("ExitPlayerInfo", OnExitPlayerInfoHandle);
        }

        private void OnExitPlayerInfoHandle()
        {
            SetActiveByRoot(true);
        }

        private void OnEnterPlayerInfoHandle()
        {
            SetActiveByRoot(false);
        }

        /// <summary>
        /// ExData, when present, must be a bool, since it is unboxed directly.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            LoadAsset();
            if (wndData != null)
            {
                if (wndData.ExData != null)
                {
                    isFromBulim = (bool)wndData.ExData;
                }
            }
            if (!isFromBulim)
            {
                SetWorldAvtive(false);
            }

            // Every show starts from index 0 with the global box checked, then loads that view
            // through ShowInfoByRankTagType.
            currSelectIndex = 0;
            checkBoxTotal.Set(true, false);
            ShowInfoByRankTagType(ERankDetailType.ERankDetailType_Global, checkBoxTotal.value);
        }

        /// <summary>
        /// The last tag in TagArray is visible only when the master system switch is open; the grid
        /// is repositioned so the layout matches the new visibility.
        /// </summary>
        public override void OnReadShow()
        {
            var isOpen = CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_Master);
            tagManager.TagArray[tagManager.TagArray.Count - 1].m_Cell.gameObject.SetActive(isOpen);
            tagManager.GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// Loads the platform-top prefab only when UIManager holds none and stores it there,
        /// inactive, as a template; OnHideWnd destroys it and clears the reference, so the next
        /// show loads it again.
        /// </summary>
        private void LoadAsset()
        {
            if (null == UIManager.SingleUIMgr.PrefabBillboardRankPlatformTop)
            {
                m_nguiAsset = new NGUIAssetItem("ui_rank.u", "ui_billboard_platformtop");
                m_nguiAsset.Load(() =>
                {
                    GameObject res = m_nguiAsset.AddToUIRoot();
                    res.SetActive(false);

                    UIManager.SingleUIMgr.PrefabBillboardRankPlatformTop = res;
                });
            }
        }

        /// <summary>
        /// Requests podium data for CurrDetaiType and shows a wait indicator, which
        /// GetRankHallDataRes closes.
        /// </summary>
        private void GetRankHallData()
        {
            GameMsg_C2S_GetRankHall msg = new GameMsg_C2S_GetRankHall();
            msg.m_nDetailType = (byte)CurrDetaiType;
            CSingleton<ClientRank>.Singleton.SendMsgGetRankHallInfo(msg);

            UIMessageMgr.ShowMsgWait();
        }

        /// <summary>
        /// Reply to GetRankHallData: shows the platform models, turns on the platform flags in the
        /// ready callback, and closes the wait indicator.
        /// </summary>
        private void GetRankHallDataRes(GameMsg_S2C_GetRankHallResult msg)
        {

            Common.AppInterface.GUIModule.RankCtrl.ShowPlatformModel(() =>
            {
                ActivePaltformFlag(true);

            }
                );
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// Releases what the show path created: ranking controls, platform flags and the rank
        /// controller, the background texture, models and the shared top prefab.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();


            for (int i = 0, max = listRankGeneralCtrl.Count; i < max; i++)
            {
                listRankGeneralCtrl[i].Hide();
            }
            ClearPlatformInfo();

            if (imageAssetItem != null)
            {
                imageAssetItem.Destroy();
                imageAssetItem = null;
                texBg.mainTexture = null;
            }
            if (modelAssetItem != null)
            {
                modelAssetItem.Destroy();
            }

            HideModel();

            if (null != UIManager.SingleUIMgr.PrefabBillboardRankPlatformTop)
            {
                UnityEngine.GameObject.Destroy(UIManager.SingleUIMgr.PrefabBillboardRankPlatformTop);
                UIManager.SingleUIMgr.PrefabBillboardRankPlatformTop = null;
            }
            if (m_nguiAsset != null)
            {
                m_nguiAsset.Destroy();
                m_nguiAsset = null;
            }

        }

        /// <summary>
        /// Destroys each platform's top UI and the rank controller; the Platform entries stay in
        /// listPlatform for CreatePaltformFlag to reuse. ShowInfoByRankTagType also calls this on
        /// every view change.
        /// </summary>
        private void ClearPlatformInfo()
        {
            for (int i = 0, max = listPlatform.Count; i < max; i++)
            {
                listPlatform[i].DestroyTopUI();
            }
            Common.AppInterface.GUIModule.DestroyRankCtrl();
        }

        /// <summary>
        /// Without the ExData flag, returns to the current room window if one exists, otherwise to
        /// the world window; with it, opens ui_bulim_gather in CasualBattle mode. Then hides this
        /// window and unloads HotUpdate package assets and unused resources.
        /// </summary>
        private void ClickGoBackBtn(GameObject go)
        {
            if (!isFromBulim)
            {
                UIWndBase wnd = CommonFunJump.Singleton.GetCurrentRoomUIWnd();
                if (wnd != null)
                {
                    wnd.SetActiveByRoot(true);
                }
                else
                {
                    UIManager.ShowUISync(UIFlag.ui_world);
                    SetWorldAvtive(true);
                }
            }
            else
            {
                UIManager.ShowUISync(UIFlag.ui_bulim_gather, ClientData.eChangeType.CasualBattle);
            }
            UIManager.HideUIWnd(UIID);
            UYooAsset.YooAssetLoadAot.Single.UnloadAllAssets(UYooAsset.PackageType.HotUpdate);
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Ticks the rank controller each frame only while the podium view (type None) is selected.
        /// </summary>
        void Update()
        {
            if (CurrSelectRankType == ERankType.None)
            {
                Common.AppInterface.GUIModule.RankCtrl.Update();
            }
        }

        /// <summary>
        /// Forwards the drag delta to the podium through the DragMakeRankPlatformRotate broadcast.
        /// </summary>
        private void OnDragBGMakePlatformRotate(GameObject go, Vector2 delta)
        {
            Messenger<Vector2>.Broadcast("DragMakeRankPlatformRotate", delta);
        }
        /// <summary>
        /// Sends a zero delta on the same event when the drag ends.
        /// </summary>
        private void OnDragBGStopPlatformRotate(GameObject go)
        {
            Messenger<Vector2>.Broadcast("DragMakeRankPlatformRotate", Vector2.zero);
        }
        #endregion

        #region Inner Function
        /// <summary>
        /// Passing true shows only the drag background for the podium; false hides it and shows the
        /// character texture, background and list. Choosing type None calls this with true, which
        /// hides rankContentNode.
        /// </summary>
        private void SetPanelState(bool state)
        {
            goDragBg.SetActive(state);
            characterTexCtrl.gameObject.SetActive(!state);
            texBg.gameObject.SetActive(!state);
            rankContentNode.SetActive(!state);
        }


        /// <summary>
        /// Handles a tag click, and also re-runs for the current tag when the total or week view
        /// changes.
        /// </summary>
        private void OnChooseTagRank(int index)
        {
            // Index 10 is refused only in the weekly view. The previous tag is selected again so
            // the highlighted tag stays in step with currSelectIndex.
            if (CurrDetaiType == ERankDetailType.ERankDetailType_CurrentWeek && index == 10)
            {
                tagManager.SetSelectedIndex(currSelectIndex);
                UIMessageMgr.ShowMessageTips(Localization.Get("暂无华丽榜的周榜"));
                return;
            }
            // Clears ClientRank's page data before any request so the new tag does not inherit the
            // previous paging.
            CSingleton<ClientRank>.Singleton.ResetPageData();
            isRefreshModelWhenDrag = true;

            currSelectIndex = index;
            // The tag index becomes the rank type by a byte cast, so tag order must match
            // ERankType values; index 8, for example, becomes (ERankType)8.
            CurrSelectRankType = (ERankType)(byte)currSelectIndex;
            SetPanelState(CurrSelectRankType == ERankType.None);

            if (CurrSelectRankType == ERankType.None)
            {
                // Podium branch: activates the controller root, loads its model, requests hall
                // data and shows existing platform flags; the home button is hidden because no row
                // is selected.
                Common.AppInterface.GUIModule.RankCtrl.Root.SetActive(true);
                Common.AppInterface.GUIModule.RankCtrl.LoadModel();
                GetRankHallData();
                ActivePaltformFlag(true);
                goUserHomeBtn.SetActive(false);
            }
            else
            {
                // The total/week switch is hidden only for the Clothagnificence type.
                checkBoxWeek.transform.parent.gameObject.SetActive(CurrSelectRankType != ERankType.ERankType_Clothagnificence);
                Common.AppInterface.GUIModule.RankCtrl.Root.SetActive(false);
                rankTitleLbl.text = GetRankTitleName((ERankType)(byte)currSelectIndex);

                // The reply arrives as GetRankDataRes, which calls RefreshPanel.
                GetCurrRankData();
                ActivePaltformFlag(false);//隐藏头顶ui

                // Turned off first, then back on only for Collection and Clothagnificence, each
                // with its own text.
                labelCloth.gameObject.SetActive(false);
                if (CurrSelectRankType == ERankType.ERankType_Collection || CurrSelectRankType == ERankType.ERankType_Clothagnificence)
                {
                    labelCloth.gameObject.SetActive(true);

                    if (CurrSelectRankType == ERankType.ERankType_Collection)
                    {
                        labelCloth.text = Localization.Get("总华丽榜说明：总华丽值为所有服饰的华丽值总和，多件同名服饰按最高华丽值算哦~");
                    }
                    else
                    {
                        labelCloth.text = Localization.Get("华丽榜说明：记录身穿服饰曾经达到的最高华丽值，当前身穿服饰的华丽值降低不会影响排行哦~");
                    }
                }
            }
        }

        /// <summary>
        /// The eight listed data types share a localized key built from the index, for example
        /// index 3 gives Rank_Title_3; Master, Clothagnificence and Collection use fixed keys; any
        /// other type returns an empty string. The key is built from currSelectIndex, which the
        /// caller also casts to get the argument.
        /// </summary>
        private string GetRankTitleName(ERankType index)
        {
            string name = "";
            switch (index)
            {
                case ERankType.ERankDataType_Gem:
                case ERankType.ERankDataType_Exp:
                case ERankType.ERankDataType_Popularity:
                case ERankType.ERankDataType_Wealth:
                case ERankType.ERankDataType_BigHorn:
                case ERankType.ERankDataType_VIP:
                case ERankType.ERankDataType_Lover:
                case ERankType.ERankDataType_Home: name = Localization.Get(string.Format("Rank_Title_{0}", currSelectIndex.ToString())); break;
                case ERankType.ERankDataType_Master: name = Localization.Get(string.Format("师门榜")); break;
                case ERankType.ERankType_Clothagnificence: name = Localization.Get(string.Format("华丽榜")); break;
                case ERankType.ERankType_Collection: name = Localization.Get(string.Format("收集榜")); break;
            }

            return name;
        }

        /// <summary>
        /// No page number is passed here; SVDragFinished moves ClientRank.currPage before calling
        /// this.
        /// </summary>
        private void GetCurrRankData()
        {
            CSingleton<ClientRank>.Singleton.SendMsgGetRankDate(CurrDetaiType, (ERankType)(byte)currSelectIndex);
        }

        /// <summary>
        /// The reply carries no data; RefreshPanel reads everything from ClientRank.
        /// </summary>
        private void GetRankDataRes()
        {
            RefreshPanel();
        }

        /// <summary>
        /// For list types, copies my rank, home value and rows from ClientRank, re-marks the row
        /// whose player is on show and rebuilds the scroll list; the tip objects and home button
        /// are then set by index.
        /// </summary>
        private void RefreshPanel()
        {
            if (CurrSelectRankType != ERankType.None)
            {
                myselfRankLbl.text = CSingleton<ClientRank>.Singleton.CurrMyRank;
                // The self home value shows for index 8 when my rank is outside the listed range:
                // with a limit of 100, rank 0 or 150 shows it and rank 20 hides it.
                if (currSelectIndex == 8 && (CSingleton<ClientRank>.Singleton.currMyRank <= 0 || CSingleton<ClientRank>.Singleton.currMyRank > CSingleton<ClientRank>.Singleton.GetRankLimit))
                {
                    SelfHomeVal.SetActive(true);
                }
                else
                {
                    SelfHomeVal.SetActive(false);
                }
                rankSelfHomeValueLbl.text = Convert.ToString(CSingleton<ClientRank>.Singleton.CurrMyHomeValue);

                rankItemDataList = CSingleton<ClientRank>.Singleton.CurrRowItemDataList;
                // Keeps the highlight across page loads: a row is marked only if its first player
                // is the one on show, and no row is unmarked here. Each row needs at least one
                // player, since element 0 is read.
                for (int i = 0, max = rankItemDataList.Count; i < max; i++)
                {
                    bool isN = CheckIsShowImageByRoleId(rankItemDataList[i].rowInfo.m_listPlayersInfo[0].m_Info.m_nRoleID);
                    if (isN)
                    {
                        rankItemDataList[i].isSelected = true;
                    }
                }

                nowDataCount = rankItemDataList.Count;
                // An empty page removes the shown model, which also resets currShowRoleId to 0.
                if (nowDataCount <= 0)
                {
                    HideModel();
                }
                // Runs on the shared UI coroutine host, not on this component.
                UICoroutine.uiCoroutine.StartCoroutine(ResetPanel(true));
            }

            if (currSelectIndex == 7)
            {
                LoverTips.SetActive(true);
            }
            else
            {
                LoverTips.SetActive(false);
            }


            if (currSelectIndex == 5)
            {
                TrumpetTips.SetActive(true);
            }
            else
            {
                TrumpetTips.SetActive(false);
            }
            // For index 8 the button is only switched on when rows exist; with no rows this code
            // leaves its state unchanged.
            if (currSelectIndex != 8)
            {
                goUserHomeBtn.SetActive(false);
            }
            else
            {
                if (nowDataCount > 0)
                {
                    goUserHomeBtn.SetActive(true);
                }
            }
        }

        private void SetStopefreshModel()
        {
            if (isRefreshModelWhenDrag == true)
            {

                isRefreshModelWhenDrag = false;
            }
        }

        /// <summary>
        /// Runs when a row is picked: rows are marked by the role id of their first player, so
        /// every row sharing that id is marked, then each cell redraws its background. Model
        /// refresh during drag stops after the first explicit pick.
        /// </summary>
        private void RefreshCurrSelectItemState(RankItemData data, RankItem item)
        {
            SetStopefreshModel();
            for (int i = 0, max = rankItemDataList.Count; i < max; i++)
            {
                rankItemDataList[i].isSelected = (rankItemDataList[i].rowInfo.m_listPlayersInfo[0].m_Info.m_nRoleID == data.rowInfo.m_listPlayersInfo[0].m_Info.m_nRoleID);
            }
            currShowRoleId = data.rowInfo.m_listPlayersInfo[0].m_Info.m_nRoleID;

            for (int i = 0, max = rankItemList.Count; i < max; i++)
            {
                rankItemList[i].RefreshItemBG();
            }
        }

        #region Model Show
        /// <summary>
        /// Clears the old model first. One player shows a single model; two players show a couple,
        /// with the second player as partner; any other count shows nothing.
        /// </summary>
        private void ShowCharacterImage(CRankRowInfo info)
        {
            HideModel();
            if (info != null)
            {
                List<CRankPlayerInfo> playerList = info.m_listPlayersInfo;
                if (playerList.Count == 1)
                {
                    UICoroutine.uiCoroutine.StartCoroutine(ShowSingleModel(playerList[0]));
                }
                else if (playerList.Count == 2)
                {
                    if (m_animCouple == null)
                    {
                        // Added once and reused for later couples.
                        m_animCouple = CachedGameObject.AddComponent<AnimationCouple>();
                    }
                    CRankPlayerInfo selfData = playerList[0];

                    CRankPlayerInfo loverData = playerList[1];

                    List<ClientItemData> selfEquips = new List<ClientItemData>();
                    InitEquipData(selfData.m_ListEquip, ref selfEquips);

                    List<ClientItemData> loverEquips = new List<ClientItemData>();
                    InitEquipData(loverData.m_ListEquip, ref loverEquips);

                    // The couple is built only after ClientCouple reports its actions ready; the
                    // listener is cleared inside its own callback so it fires once.
                    CSingleton<ClientCouple>.Singleton.ListenCoupleActionDone(() =>
                    {
                        CSingleton<ClientCouple>.Singleton.ListenCoupleActionDone(null);
                        m_animCouple.Reset(
                                      selfData.m_ModelID, selfEquips,
                                      loverData.m_ModelID, loverEquips,
                                      CSingleton<ClientCouple>.Singleton.UsedCoupleActions,
                                      () =>
                                      {
                                          characterTexCtrl.TargetPlayer = m_animCouple.Character;
                                          characterTexCtrl.gameObject.SetActive(true);
                                      }, false);
                    });

                }
            }
        }

        /// <summary>
        /// Waits until the ShowUIPlayer callback sets isLoad, then one more frame, so the texture
        /// is enabled only after the role camera and target are set.
        /// </summary>
        IEnumerator ShowSingleModel(CRankPlayerInfo data)
        {

            bool isLoad = false;
            if (data != null)
            {
                List<ClientItemData> equipList = new List<ClientItemData>();
                equipList.Clear();
                InitEquipData(data.m_ListEquip, ref equipList);
                Common.AppInterface.GUIModule.ShowUIPlayer(data.m_ModelID, equipList,
                    delegate (UIPlayer result)
                    {
                        isLoad = true;
                        otherCharacter = result;
                        otherCharacter.CreateRoleCamera();
                        characterTexCtrl.TargetPlayer = otherCharacter;
                    }, null, true, true, true);

                while (!isLoad)
                {
                    yield return null;
                }
                yield return null;

                characterTexCtrl.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Turns item ids into ClientItemData in the same order, clearing the list first; does
        /// nothing if either argument is null.
        /// </summary>
        private void InitEquipData(List<uint> idList, ref List<ClientItemData> list)
        {
            if (idList != null && list != null)
            {
                list.Clear();
                for (int i = 0, max = idList.Count; i < max; i++)
                {
                    ClientItemData item = ClientItemData.CreateItem(idList[i]);
                    list.Add(item);
                }
            }
        }
        /// <summary>
        /// Builds one item per dictionary key and copies that key's discolor value onto it; item
        /// order follows dictionary enumeration.
        /// </summary>
        private void InitEquipData(Dictionary<uint, JallaRa.ItemDiscolor> dic, ref List<ClientItemData> list)
        {
            Dictionary<uint, JallaRa.ItemDiscolor>.KeyCollection ids = dic.Keys;
            if (list != null)
            {
                list.Clear();
                foreach (uint id in ids)
                {
                    ClientItemData item = ClientItemData.CreateItem(id);
                    item.itemDiscolor = dic[id];
                    list.Add(item);
                }
            }
        }

        /// <summary>
        /// Detaches the texture target, destroys the single model through the player manager and
        /// the couple's character, then resets currShowRoleId to 0, so ClickGoHomeBtn sends nothing
        /// and the next page load marks no row.
        /// </summary>
        private void HideModel()
        {
            characterTexCtrl.TargetPlayer = null;

            if (otherCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(otherCharacter.number);
                otherCharacter = null;
            }

            if (null != m_animCouple)
            {
                m_animCouple.DestroyUICharacter();
            }
            currShowRoleId = 0;
        }


        #endregion Model Show

        /// <summary>
        /// Public entry to ShowCharacterImage, which replaces any model on show.
        /// </summary>
        public void ShowModel(CRankRowInfo info)
        {
            ShowCharacterImage(info);
        }

        /// <summary>
        /// Handles CreatePlatformFlag messages and does nothing while RankController.StageCam is
        /// null. The Platform for a rank type is found or created, so repeated messages reattach
        /// its top UI to the given transform instead of adding duplicates.
        /// </summary>
        private void CreatePaltformFlag(ERankType rankType, Transform platTran)
        {
            if (null != RankController.StageCam)
            {
                Platform platPanel = listPlatform.Find((s) => s.rankType == rankType);
                if (platPanel == null)
                {
                    platPanel = new Platform();
                    platPanel.rankType = rankType;
                    platPanel.ShowPlatTopUI(RankController.StageCam, platTran);
                    listPlatform.Add(platPanel);
                }
                else
                {
                    platPanel.ShowPlatTopUI(RankController.StageCam, platTran);
                }
            }
        }

        /// <summary>
        /// Turns every platform's top UI on or off; an empty list returns at once.
        /// </summary>
        private void ActivePaltformFlag(bool isopen)
        {
            var flagCount = listPlatform.Count;
            if (flagCount == 0)
                return;

            for (int i = 0; i < flagCount; i++)
            {
                listPlatform[i].ActiveTopUI(isopen);
            }
        }

        #region Item Operate
        private bool CheckIsShowImageByRoleId(uint roleId)
        {
            return (currShowRoleId == roleId);
        }
        /// <summary>
        /// Cells are made from itemPrefab only on the first run, and their RankItem components are
        /// stored in rankItemList. After one frame, the scroll bar is set to 0 and the range to
        /// nowDataCount; isResetPanel true also resets the panel position, false only the children.
        /// </summary>
        IEnumerator ResetPanel(bool isResetPanel = false)
        {
            UIMessageMgr.ShowMsgWait();
            if (!contentHelper.WasInitPrefab)
            {
                var itemList = contentHelper.PrepareCell(itemPrefab);
                for (int i = 0, max = itemList.Count; i < max; i++)
                {
                    RankItem item = itemList[i].GetComponent<RankItem>();
                    rankItemList.Add(item);
                }
            }
            yield return null;
            contentHelper.SetScrollBarValue(0.0f);
            contentHelper.SetItemRange(nowDataCount);
            if (isResetPanel)
            {
                contentHelper.ResetPanelAndClildPos();
            }
            else
            {
                contentHelper.ResetChildPositions();
            }
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// Fills the recycled cell at wrapIndex with row minIndex; with nowDataCount 20, a minIndex
        /// of 20 or more is skipped.
        /// </summary>
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (nowDataCount > minIndex)
            {
                rankItemList[wrapIndex].InitInfo(rankItemDataList[minIndex], (ERankType)(byte)currSelectIndex, isRefreshModelWhenDrag, this);
            }
        }

        #endregion
        private void SVDragStart()
        {
            originVec3 = contentSV.transform.localPosition;
            isDrag = true;
        }

        /// <summary>
        /// Paging by drag. Near the top (scroll bar at or below 0.08), a y drop of more than 0.2
        /// requests the previous page, clamped at 0. Near the bottom (at or above 0.95), a y drop
        /// of less than 0.2, or a rise, requests the next page, clamped at totlaPages - 1. Example:
        /// at the top with currPage 0, the decrement gives -1, the clamp restores 0, and page 0 is
        /// requested again.
        /// </summary>
        private void SVDragFinished()
        {
            if (!isDrag)
            {
                return;
            }

            isDrag = false;
            newVec3 = contentSV.transform.localPosition;
            if (scrollBar.value <= 0.08f)
            {
                if (originVec3.y - newVec3.y > 0.2f)
                {
                    CSingleton<ClientRank>.Singleton.currPage--;
                    if (CSingleton<ClientRank>.Singleton.currPage <= 0)
                    {
                        CSingleton<ClientRank>.Singleton.currPage = 0;
                    }

                    GetCurrRankData();
                }
            }
            else if (scrollBar.value >= 0.95f)
            {
                if (originVec3.y - newVec3.y < 0.2f)
                {
                    CSingleton<ClientRank>.Singleton.currPage++;
                    if (CSingleton<ClientRank>.Singleton.currPage >= CSingleton<ClientRank>.Singleton.totlaPages)
                    {
                        CSingleton<ClientRank>.Singleton.currPage = CSingleton<ClientRank>.Singleton.totlaPages - 1;
                    }
                    GetCurrRankData();
                }
            }
        }

        /// <summary>
        /// Both check boxes route to ShowInfoByRankTagType; only a box whose value is true changes
        /// the view.
        /// </summary>
        private void OnChangeTotal(UICheckBox checkBox)
        {
            ShowInfoByRankTagType(ERankDetailType.ERankDetailType_Global, checkBox.value);
        }

        private void OnChangeWeek(UICheckBox checkBox)
        {
            ShowInfoByRankTagType(ERankDetailType.ERankDetailType_CurrentWeek, checkBox.value);
        }

        /// <summary>
        /// Clears platform flags and the rank controller first, even for an unchecked box; a
        /// checked box sets CurrDetaiType and reloads the current tag through OnChooseTagRank.
        /// </summary>
        private void ShowInfoByRankTagType(ERankDetailType tagType, bool isSelect)
        {
            ClearPlatformInfo();
            if (tagType == ERankDetailType.ERankDetailType_Global && isSelect)
            {
                CurrDetaiType = ERankDetailType.ERankDetailType_Global;
                OnChooseTagRank(currSelectIndex);
                return;
            }

            if (tagType == ERankDetailType.ERankDetailType_CurrentWeek && isSelect)
            {
                CurrDetaiType = ERankDetailType.ERankDetailType_CurrentWeek;
                OnChooseTagRank(currSelectIndex);
                return;
            }
        }
        #endregion

    }

}
