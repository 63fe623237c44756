/*
 * Lists joinable dance rooms and yacht parties under five tabs, lets the player page, filter,
 * search, quick-join or create rooms, and routes invitations into the right tab before entering a
 * room. OnShowWnd reads optional RoomExtendData, picks a tab, and ShowRoomListInfo sets
 * curRoomType, toggles panels, enters the lobby and sends the first list request. Server replies
 * arrive through Messenger listeners, which read the cached lists on the ClientRoom and
 * ClientParty singletons and fill fixed arrays of item slots. Update repeats the request for the
 * current tab every 15 seconds. Two independent page counter pairs are kept: currPage/totalPage
 * for room lists and nowPage/maxPage for party lists. OnHideWnd leaves the lobby and releases
 * loaded textures and effects.
 */
using System;
using System.Collections.Generic;
using Common;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using Common.Messenger;
using UIAnimation;
using UnityEngine;
using Dance;
using YooAsset;

namespace Modules.UI
{
    using Network = JallaRa.Network;
    /// <summary>
    /// Room items, the password panel and the search panel get a reference to this window, and use
    /// it to call back into EnterRoom, EnterHomeRoom and EnterYachtRoom.
    /// </summary>
    public class UI_SelectRoomWnd : UIWndBase, IRoomFun
    {
        /// <summary>
        /// Passed in UIWndData.ExData, or set through SetExtendData before the window is shown.
        /// roomType chooses the starting tab, autoCreate opens room creation right away, and
        /// isInviteEnter makes OnShowWnd enter roomID at once with roomPwd and hostRoleId.
        /// </summary>
        public class RoomExtendData
        {
            public bool isInviteEnter;
            public uint roomID;
            public string roomPwd;
            public bool autoCreate;
            /// <summary>
            /// Only ERoomType_HomeRoom changes behaviour here: it makes the invite entry use the
            /// home-room message.
            /// </summary>
            public ERoomType roomBaseType;
            public UInt32 hostRoleId;
            /// <summary>
            /// The default Heart maps to tab 0, the normal room list.
            /// </summary>
            public ESelectRoomType roomType = ESelectRoomType.Heart;
        }

        [SerializeField]
        private UITexture m_BG;
        [SerializeField]
        private UITextureEx m_TexLeft;
        ///返回按钮
        [SerializeField]
        private GameObject m_CloseBtn;
        ///创建房间按钮
        [SerializeField]
        private GameObject m_CreateRoomBtn;
        ///舞球创建房间按钮
        [SerializeField]
        private GameObject m_DanceBallCreateRoomBtn;
        [SerializeField]
        private GameObject m_FindBtn;
        [SerializeField]
        private GameObject m_QuickJoin;
        [SerializeField]
        private GameObject m_PreviewBtn;
        [SerializeField]
        private GameObject m_MyInviteBtn;
        [SerializeField]
        private GameObject m_RedPoint;
        [SerializeField]
        private GameObject m_MyRoomBtn;
        [SerializeField]
        private GameObject m_DragScrollViewBg;
        [SerializeField]
        private UIToggle m_AllModeBtn;
        [SerializeField]
        private UILabel m_AllModeContent;
        [SerializeField]
        private UIToggle m_AllStarBtn;
        [SerializeField]
        private UILabel m_AllStarContent;
        [SerializeField]
        private GameObject[] m_SimpAllModeArray;
        [SerializeField]
        private GameObject[] m_StarAllModeArray;
        [SerializeField]
        private GameObject m_AllMode;
        [SerializeField]
        private GameObject m_StarAllMode;
        [SerializeField]
        private UIScrollView m_SimpScrollView;
        [SerializeField]
        private UIScrollView m_YachtScrollView;
        [SerializeField]
        private UI_SelectRoomItem[] m_SimpRoomItemArray;
        [SerializeField]
        private UI_YachtRoomItemManager[] m_YachtRoomItemArray;
        [SerializeField]
        private GameObject chooseNullRoom;
        [SerializeField]
        private UICheckBox emptyRooms;
        [SerializeField]
        private UIGrid tagGrid;
        [SerializeField]
        private UI_TagManager tagManager;
        [SerializeField]
        private GameObject danceBallModelRoot;
        [SerializeField]
        private GameObject danceBallModel;
        ///房间密码输入界面
        [SerializeField]
        private UI_EnterRoomPwd m_UIRoomPwd;
        ///房间搜索界面
        [SerializeField]
        private UI_Select_Search searchRoomCtrl;
        /// <summary>
        /// The first of two sliding effects that ShowEffect loads lazily; OnHideWnd destroys each
        /// pair and nulls its asset so that the next ShowEffect loads it again.
        /// </summary>
        private EffectAssetItem m_SlidingAsset;
        private GameObject m_SlidingEffect;
        private EffectAssetItem m_SlidingAsset1;
        private GameObject m_SlidingEffect1;
        /// <summary>
        /// Overwritten only when the window is shown with ExData; a show without ExData reuses the
        /// tab from the last extended data.
        /// </summary>
        private ESelectRoomType selectRoomtype = ESelectRoomType.Heart;
        /// <summary>
        /// Set from ExData or SetExtendData and read once in OnShowWnd, then cleared by
        /// ReserveLuxFix, so an invite entry is not repeated on the next show.
        /// </summary>
        private RoomExtendData extendData;
        /// <summary>
        /// Drives which list is requested, which panels are visible, and what the create,
        /// quick-join, help and back buttons do.
        /// </summary>
        private ClientData.CreateRoomType curRoomType = ClientData.CreateRoomType.Normal;
        //是否自动创建房间
        private bool autoCreate;
        /// <summary>
        /// Write-only: lets a caller stage invite data that OnShowWnd will use even when wndData
        /// carries no ExData.
        /// </summary>
        public RoomExtendData SetExtendData
        {
            set { this.extendData = value; }
        }

        [SerializeField]
        private GameObject m_SimpScrollObj;
        [SerializeField]
        private GameObject m_YachtScrollObj;
        // 舞球
        [SerializeField]
        private GameObject danceBallRightObj;
        [SerializeField]
        private GameObject danceBallGiftBtn;
        [SerializeField]
        private GameObject danceBallRankBtn;
        [SerializeField]
        private GameObject danceBallCenterObj;
        [SerializeField]
        private UILabel danceBallTitle;
        [SerializeField]
        private UITextureEx danceBallState;
        [SerializeField]
        private GameObject danceBallCurTimeObj;
        [SerializeField]
        private UILabel danceBallCurTime;
        [SerializeField]
        private UILabel danceBallNexTime;
        [SerializeField]
        private UIGrid m_SimpleGrid;
        [SerializeField]
        private UIGrid m_YachtGrid;
        [SerializeField]
        private Transform[] m_SimpRoomTransArray;
        [SerializeField]
        private Transform[] m_YachtRoomTransArray;
        [SerializeField]
        private GameObject obj1;
        [SerializeField]
        private GameObject obj2;
        [SerializeField]
        private GameObject Top;

        /// <summary>
        /// Wires the click handlers once per window instance. Both create buttons share
        /// ClickCreateRoom, which branches on curRoomType.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_UIRoomPwd.m_LobbyWnd = this;
            searchRoomCtrl.selectWnd = this;
            UIEventListener.Get(m_CloseBtn).onClick = ClickGoBack;
            UIEventListener.Get(m_CreateRoomBtn).onClick = ClickCreateRoom;
            UIEventListener.Get(m_DanceBallCreateRoomBtn).onClick = ClickCreateRoom;
            UIEventListener.Get(m_FindBtn).onClick = OnClickFindBtn;
            UIEventListener.Get(m_PreviewBtn).onClick = OnClickDropPreviewBtn;
            UIEventListener.Get(m_QuickJoin).onClick = OnClickQuickJoin;
            UIEventListener.Get(m_MyInviteBtn).onClick = OnClickMyInvite;
            UIEventListener.Get(m_MyRoomBtn).onClick = OnClickMyRoom;
            UIEventListener.Get(BtnHelp).onClick = OnHelpClick;
            UIEventListener.Get(YachtGrideBtn).onClick = OnClickYachtGride;
            UIEventListener.Get(danceBallGiftBtn).onClick = OnClickDanceBallGift;
            UIEventListener.Get(danceBallRankBtn).onClick = OnClickDanceBallRank;
            UIEventListener.Get(peakMatchBtn).onClick = OnClickPeakMatchBtn;
            // 刘海屏适配遮罩
            SafeArea.AddComponent(transform.Find("Panel_17/Anchor_L"), ESafeArea.Left);
            // Each anchor found by path is registered with SafeArea so that it keeps clear of the
            // screen insets on its side; the currency anchor passes one child path as an extra
            // argument.
            SafeArea.AddComponent(transform.Find("Panel_17/Anchor_R"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL"), ESafeArea.Left);

            // Tab indices 0 to 4 map to Normal, StarSign, Birthday (yacht), DanceBall and
            // DanceCompanyWar in ShowRoomListInfo.
            tagManager.onChooseHandle += OnChangeManager;
            if (m_SimpAllModeArray != null)
            {
                for (int i = 0; i < m_SimpAllModeArray.Length; ++i)
                {
                    // OnClickSelectMode parses the clicked object's name as an integer mode, so
                    // these objects must be named with numbers.
                    UIEventListener.Get(m_SimpAllModeArray[i]).onClick = this.OnClickSelectMode;
                }
            }
            if (m_StarAllModeArray != null)
            {
                for (int i = 0; i < m_StarAllModeArray.Length; ++i)
                {
                    // OnClickStarMode parses the name as a star index, where 0 means all signs and
                    // n selects starArray[n - 1].
                    UIEventListener.Get(m_StarAllModeArray[i]).onClick = this.OnClickStarMode;
                }
            }
            // Toggling the checkbox re-requests the current list so the empty-room filter in
            // RequestRoomListRes is applied at once.
            this.emptyRooms.onChange = OnFindEmptyRoom;
        }

        /// <summary>
        /// Each listener added here has a matching RemoveListener in RemoveMessage with the same
        /// key and method; any new listener needs both, or it keeps firing after the window is
        /// hidden.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Room-list replies only carry paging data; the rooms themselves are read from
            // ClientRoom.m_RoomBriefInfoList.
            Messenger<GameMsg_S2C_GetRoomListRes>.AddListener(ClientData.ClientRoom.m_StringResponceQuestLobby, RequestRoomListRes);
            Messenger<GameMsg_S2C_Party_ListRes>.AddListener(ClientData.ClientParty.str_CallBackUpdatePartyRoomList, RequestPartyListRes);
            Messenger<GameMsg_S2C_Party_SearchRes>.AddListener(ClientData.ClientParty.str_CallBackSearchParty, this.RequestSearchPartyRes);
            Messenger<GameMsg_S2C_Party_InviteListRes>.AddListener(ClientData.ClientParty.str_CallBackMyInviteList, this.GetPartyInviteRes);
            Messenger<GameMsg_S2C_Party_QuickEnterRes>.AddListener(ClientData.ClientParty.str_CallBackQuickJoinParty, this.RequestQuickJoinPartyRes);
            Messenger<EEnterRoomRes>.AddListener(ClientData.ClientRoom.str_CallbackEnterRoomFail, this.EnterRoomFailHandle);
            Messenger<EQuickEnterRoomRes>.AddListener(ClientData.ClientRoom.str_CallbackQuickEnterRoomFail, this.QuickEnterRoomFailHandle);
            // The dance ball open and next time windows arrive as strings and are parsed in
            // RefreshDanceBallNextOpenTime.
            Messenger<int, string, string, string, string>.AddListener("Str_RefreshNextOpenTime", this.RefreshDanceBallNextOpenTime);
            Messenger<uint>.AddListener("RefreshPeakMatch", RefreshPeakMatchHandle);
        }
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_GetRoomListRes>.RemoveListener(ClientData.ClientRoom.m_StringResponceQuestLobby, RequestRoomListRes);
            Messenger<GameMsg_S2C_Party_ListRes>.RemoveListener(ClientData.ClientParty.str_CallBackUpdatePartyRoomList, RequestPartyListRes);
            Messenger<GameMsg_S2C_Party_SearchRes>.RemoveListener(ClientData.ClientParty.str_CallBackSearchParty, this.RequestSearchPartyRes);
            Messenger<GameMsg_S2C_Party_InviteListRes>.RemoveListener(ClientData.ClientParty.str_CallBackMyInviteList, this.GetPartyInviteRes);
            Messenger<GameMsg_S2C_Party_QuickEnterRes>.RemoveListener(ClientData.ClientParty.str_CallBackQuickJoinParty, this.RequestQuickJoinPartyRes);
            Messenger<EEnterRoomRes>.RemoveListener(ClientData.ClientRoom.str_CallbackEnterRoomFail, this.EnterRoomFailHandle);
            Messenger<EQuickEnterRoomRes>.RemoveListener(ClientData.ClientRoom.str_CallbackQuickEnterRoomFail, this.QuickEnterRoomFailHandle);
            Messenger<int, string, string, string, string>.RemoveListener("Str_RefreshNextOpenTime", this.RefreshDanceBallNextOpenTime);
            Messenger<uint>.RemoveListener("RefreshPeakMatch", RefreshPeakMatchHandle);
        }
        public override void ResetUIData()
        {
            // Closes the create-room window that ClickCreateRoom or QuickEnterRoomFailHandle may
            // have opened over this one.
            UIManager.HideUIWnd(m_UIID, UIFlag.ui_create_room);
        }
        public override void ShowPreUI()
        {
            base.ShowPreUI();
        }

        /// <summary>
        /// Counts down to the next automatic list refresh. It starts at 0, so the first Update
        /// refreshes at once, and setting it to 0 forces a refresh on the next frame.
        /// </summary>
        float refreshTimeInterval;
        private void Update()
        {
            // For example, at about 60 frames per second (deltaTime 0.016), the value drops from
            // 15 to below zero after roughly 940 frames.
            refreshTimeInterval -= Time.deltaTime;
            if (refreshTimeInterval < 0)
            {
                refreshTimeInterval = 15;
                // Only the normal, star-sign and yacht tabs refresh on a timer; the DanceBall and
                // DanceCompanyWar tabs are not re-requested here.
                if (curRoomType == CreateRoomType.Normal
                    || curRoomType == CreateRoomType.StarSignRoom)
                {
                    RequestRoomList();
                }
                else if (curRoomType == CreateRoomType.Birthday
                         || curRoomType == CreateRoomType.WeddingDay)
                {
                    RequestPartyList();
                }
            }
        }

        /// <summary>
        /// Holds one loaded icon per star button after the first one. SetStarChooseBtn writes index
        /// i - 1 for buttons 1 onward, so m_StarAllModeArray may have at most 13 entries.
        /// </summary>
        private MainImageAssetItem[] starItemAssetArray = new MainImageAssetItem[12];

        public override void OnShowWnd(UIWndData wndData)
        {
            // Per-show setup: scroll drag callbacks, the dance ball feature switch, and a request
            // for peak match info, whose reply comes back through RefreshPeakMatch.
            base.OnShowWnd(wndData);
            m_TexLeft.SetMainTexture("PartyRoom", "bg_left");
            // starArray must be loaded before any star button click, because OnClickStarMode
            // indexes into it.
            starArray = Config_t_star_sign.Singleton.Array;
            m_SimpScrollView.onDragStarted = OnDragSimpScrollStart;
            m_SimpScrollView.onDragFinished = OnDragSimpScroll;
            m_YachtScrollView.onDragStarted = OnDragYachtScrollStart;
            m_YachtScrollView.onDragFinished = OnDragYachtScroll;
            var isOpen = CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_DanceBall);
            IsShowDanceBallUI(isOpen);
            ClientData.ClientPeakMatch.SendMsgSummitDuel_Info();
            autoCreate = false;
            // ExData must be a RoomExtendData; the explicit cast throws InvalidCastException for
            // any other type.
            if (null != wndData && null != wndData.ExData)
            {
                RoomExtendData data = (RoomExtendData)wndData.ExData;
                extendData = data;
                selectRoomtype = data.roomType;
                autoCreate = data.autoCreate;
            }
            // Selecting the tab and calling OnChangeManager keeps the highlighted tab and the
            // shown list in step. A DanceBall request falls back to tab 0 while the feature is
            // switched off, and None leaves the previous tab state alone, sending no list request.
            switch (selectRoomtype)
            {
                case ESelectRoomType.Heart:
                {
                    tagManager.SetSelectedIndex(0);
                    OnChangeManager(0);
                    break;
                }
                case ESelectRoomType.Star:
                {
                    tagManager.SetSelectedIndex(1);
                    OnChangeManager(1);
                    break;
                }
                case ESelectRoomType.Yacht:
                {
                    tagManager.SetSelectedIndex(2);
                    OnChangeManager(2);
                    break;
                }
                case ESelectRoomType.DanceBall:
                {
                    if (isOpen)
                    {
                        tagManager.SetSelectedIndex(3);
                        OnChangeManager(3); 
                    }
                    else
                    {
                        tagManager.SetSelectedIndex(0);
                        OnChangeManager(0);
                    }
                    break;
                }
                case ESelectRoomType.DCW:
                {
                    tagManager.SetSelectedIndex(4);
                    OnChangeManager(4);
                    break;
                }
                case ESelectRoomType.None:
                {
                    break;
                }
            }
            // Invite entry runs after the tab is set up, so the password panel and the wait
            // indicator belong to the visible tab.
            if (null != extendData)
            {
                if (extendData.isInviteEnter)
                {
                    EnterRoom(extendData.roomID, extendData.roomPwd, extendData.hostRoleId, extendData.roomBaseType == ERoomType.ERoomType_HomeRoom);
                }
            }
            // Star icons are loaded on every show and released by RemoveStarChooseBtn in
            // OnHideWnd.
            SetStarChooseBtn();
            // Invite list asked for without isClickMyInvite set, so GetPartyInviteRes only updates
            // the red dot.
            CSingleton<ClientData.ClientParty>.Singleton.SendSearchMyInvite(new GameMsg_C2S_Party_InviteList());
            ReserveLuxFix();
            // Runs after the tab switch so that ClickCreateRoom sees the curRoomType chosen from
            // the extended data.
            if (autoCreate)
            {
                ClickCreateRoom(null);
            }
            danceBallModel.SetActive(true);
            // Re-lays out the tabs after IsShowDanceBallUI may have hidden the dance ball tab.
            tagGrid.Reposition();
        }

        public void ShowEffect()
        {
            // Each effect is loaded only while its asset field is null, so repeated calls do not
            // stack copies. The instance is parented to obj1 or obj2 with an identity local
            // transform, and sort-order handling is added so it renders among NGUI panels.
            if (null == m_SlidingAsset)
            {
                m_SlidingAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_zhixiang_lan_003");
                m_SlidingAsset.Load(() =>
                {
                    m_SlidingEffect = UnityEngine.Object.Instantiate(m_SlidingAsset.Prefab) as GameObject;
                    m_SlidingEffect.transform.parent = obj1.transform;
                    m_SlidingEffect.transform.localPosition = Vector3.zero;
                    m_SlidingEffect.transform.localRotation = Quaternion.identity;
                    m_SlidingEffect.transform.localScale = Vector3.one;
                    m_SlidingEffect.AddComponent<UIParticlesEffectAutoSort>();
                    m_SlidingEffect.SetActive(true);
                
                });
            }

            if (null == m_SlidingAsset1)
            {
                m_SlidingAsset1 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_zhixiang_lan_004");
                m_SlidingAsset1.Load(() =>
                {
                    m_SlidingEffect1 = UnityEngine.Object.Instantiate(m_SlidingAsset1.Prefab) as GameObject;
                    m_SlidingEffect1.transform.parent = obj2.transform;
                    m_SlidingEffect1.transform.localPosition = Vector3.zero;
                    m_SlidingEffect1.transform.localRotation = Quaternion.identity;
                    m_SlidingEffect1.transform.localScale = Vector3.one;
                    m_SlidingEffect1.AddComponent<UIParticlesEffectAutoSort>();
                    m_SlidingEffect1.SetActive(true);
                });
            }
        }

        public void ReserveLuxFix()
        {
            // Drops the staged extended data so a later show without new data does not repeat the
            // invite entry or the auto-create.
            extendData = null;
        }

        private void SetStarChooseBtn()
        {
            // Starts at 1 because button 0 is the all-signs choice, which gets no icon. temp
            // copies i because the for-loop variable is shared by every lambda; without the copy,
            // each load callback would see the final value of i.
            for (int i = 1; i < m_StarAllModeArray.Length; i++)
            {
                int temp = i;
                // Icon names follow the button index, for example button 3 loads starsign_s_3 into
                // starItemAssetArray[2].
                MainImageAssetItem item = new MainImageAssetItem("StarSignImage/", "starsign_s_" + i, true, false);
                starItemAssetArray[i - 1] = item;
                item.Load(() =>
                {
                    m_StarAllModeArray[temp].GetComponent<UITexture>().mainTexture =
                    item.TexObject;
                });
            }
        }

        private void RemoveStarChooseBtn()
        {
            // Entries are destroyed but not nulled; the next SetStarChooseBtn overwrites them.
            for (int i = 0; i < starItemAssetArray.Length; i++)
            {
                if (null != starItemAssetArray[i])
                {
                    starItemAssetArray[i].Destroy();
                }
            }
        }

        /// <summary>
        /// Set from the checkbox and applied on the client only: RequestRoomListRes uses it for the
        /// Normal and StarSignRoom tabs.
        /// </summary>
        private bool isFindEmptyRoom;
        private void OnFindEmptyRoom(UICheckBox checkBox)
        {
            this.isFindEmptyRoom = checkBox.value;
            if (curRoomType == CreateRoomType.Normal || curRoomType == CreateRoomType.StarSignRoom)
            {
                RequestRoomList();
            }
            else if (curRoomType == CreateRoomType.Birthday
                     || curRoomType == CreateRoomType.WeddingDay)
            {
                RequestPartyList();
            }
        }

        private void OnChangeManager(int index)
        {
            ShowRoomListInfo(index);
        }

        private void ShowRoomListInfo(int index)
        {
            // Both page counters restart at 0 on any tab change, so switching tabs always shows
            // the first page.
            currPage = 0;
            nowPage = 0;
            switch (index)
            {
                case 0:
                    // Selecting the first mode button sets the default mode filter from that
                    // object's name and zeroes the refresh timer.
                    OnClickSelectMode(this.m_SimpAllModeArray[0]);
                    curRoomType = ClientData.CreateRoomType.Normal;
                    SetScrollViewShow();
                    ShowNormalRoomInfo();
                    RequestRoomList();
                    break;
                case 1:
                    // Resets the star filter to button 0 before the tab type changes. If button 0
                    // is already the current star choice, OnClickStarMode returns early and sends
                    // nothing.
                    OnClickStarMode(this.m_StarAllModeArray[0]);
                    curRoomType = ClientData.CreateRoomType.StarSignRoom;
                    SetScrollViewShow();
                    this.ShowStarRoomInfo();
                    RequestRoomList();
                    break;
                case 2:
                    curRoomType = ClientData.CreateRoomType.Birthday;
                    SetScrollViewShow();
                    ShowYachtRoomInfo();
                    RequestPartyList();
                    break;
                case 3:
                    // The dance ball tab has no room list; ShowBallInfo shows its schedule panel
                    // instead.
                    curRoomType = ClientData.CreateRoomType.DanceBall;
                    SetScrollViewShow();
                    ShowBallInfo();
                    break;
                case 4:
                    // Company war rooms reuse the simple list and the mode filter of the normal
                    // tab.
                    curRoomType = ClientData.CreateRoomType.DanceCompanyWar;
                    SetScrollViewShow();
                    ShowNormalRoomInfo();
                    RequestRoomList();
                    break;
            }
        }

        private void OnClickPeakMatchBtn(GameObject go)
        {
            // Opens the peak match window with this window recorded as the one to return to.
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_peak_match, UIFlag.ui_select_room, true, EnterPeakMachType.BtnEnter);
        }

        private void SetScrollViewShow()
        {
            // Visibility rules by tab. For example, on DanceBall both lists, create, search, quick
            // join, the empty-room checkbox and Top are hidden, and the ball panels plus the ball
            // create button are shown. On Birthday or Wedding, the yacht list, invite and my-room
            // buttons appear.
            var isShowSYacht = curRoomType == CreateRoomType.Birthday || curRoomType == CreateRoomType.WeddingDay;
            var isShowBall = curRoomType == CreateRoomType.DanceBall;
            var isShowSimp = curRoomType == CreateRoomType.Normal 
                             || curRoomType == CreateRoomType.StarSignRoom
                             || curRoomType == CreateRoomType.DanceCompanyWar;
            m_SimpScrollObj.SetActive(isShowSimp);
            m_YachtScrollObj.SetActive(isShowSYacht);
            this.m_AllMode.SetActive(curRoomType == ClientData.CreateRoomType.Normal);
            this.m_StarAllMode.SetActive(curRoomType == ClientData.CreateRoomType.StarSignRoom);
            this.m_PreviewBtn.SetActive(curRoomType == ClientData.CreateRoomType.StarSignRoom);
            this.m_MyInviteBtn.SetActive(isShowSYacht);
            this.m_MyRoomBtn.SetActive(isShowSYacht);
            this.m_CreateRoomBtn.SetActive(!isShowBall);
            this.m_FindBtn.SetActive(!isShowBall);
            this.m_QuickJoin.SetActive(!isShowBall);
            this.chooseNullRoom.SetActive(!isShowBall);
            danceBallRightObj.SetActive(isShowBall);
            danceBallRightObj.SetActive(isShowBall);
            danceBallCenterObj.SetActive(isShowBall);
            this.m_DanceBallCreateRoomBtn.SetActive(isShowBall);
            SetYachtTipShow(isShowSYacht);

            // Top is hidden only on the dance ball tab.
            Top.SetActive(!isShowBall);
        }

        /// <summary>
        /// Guide effect shown on yacht tabs until the yacht guide has been opened once; it is
        /// destroyed in OnClickYachtGride and OnHideWnd.
        /// </summary>
        [SerializeField] private GameObject fx_root;
        private GameObject fx;
        private EffectAssetItem effAssetItem;

        private void SetYachtTipShow(bool isShow)
        {
            if (isShow)
            {
                // PlayerPrefs stores the seen flag as the string "true" or "false", with "true" as
                // the default when the key is missing. OnClickYachtGride writes "false", so the
                // effect stops appearing from then on.
                if (PlayerPrefs.GetString("IsFristEnterYacht", "true") == "true")
                {
                    effAssetItem = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_youtingzhinan_001");
                    effAssetItem.Load(() =>
                    {
                        // NGUITools.AddChild instantiates the prefab under fx_root and keeps it on
                        // the UI layer.
                        fx = NGUITools.AddChild(fx_root, effAssetItem.Prefab as GameObject);
                        fx.AddComponent<UIParticlesEffectAutoSort>();
                        fx.SetActive(true);
                    });
                }
            }
        }

        /// <summary>
        /// Currently loaded background asset and its file name, used to skip reloading when the
        /// name is unchanged.
        /// </summary>
        private MainImageAssetItem iMage_BG;
        private string texBgName;

        private void ChangeBgTex(string fileName)
        {
            // string.Compare treats a null texBgName as different from any name, so the first call
            // always loads. For example, switching from Normal to Star keeps BG_YachtRoom, while
            // DanceBall loads BG_YachtRoom_Ball and destroys the old asset first.
            if(string.Compare(texBgName, fileName) != 0)
            {
                if (null != iMage_BG)
                {
                    iMage_BG.Destroy();
                }
                iMage_BG = new MainImageAssetItem("PartyRoom", fileName, true, false);
                iMage_BG.Load(() =>
                {
                    // The texture is applied in the load callback, so m_BG keeps its old texture
                    // until loading finishes.
                    m_BG.mainTexture = iMage_BG.TexObject;
                });
                texBgName = fileName;
            }
        }

        private void ShowNormalRoomInfo()
        {
            ChangeBgTex("BG_YachtRoom");
            // Enters the lobby for the tab's type; curRoomType must already be set, which
            // ShowRoomListInfo does before calling these methods.
            Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.SendMsgEnterLobby(curRoomType);
        }

        private void ShowYachtRoomInfo()
        {
            ChangeBgTex("BG_YachtRoom");
            Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.SendMsgEnterLobby(curRoomType);
        }
        /// <summary>
        /// 星位风暴
        /// </summary>
        private void ShowStarRoomInfo()
        {
            // Same as the normal tab; the star filter is applied later through the boss id in
            // RequestRoomList.
            ChangeBgTex("BG_YachtRoom");
            Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.SendMsgEnterLobby(curRoomType);
        }

        private void ShowBallInfo()
        {
            ChangeBgTex("BG_YachtRoom_Ball");
            Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.SendMsgEnterLobby(curRoomType);
            // The info request is answered later through Str_RefreshNextOpenTime, so
            // RefreshBallInfo first shows whatever ClientDanceBall has cached.
            Network.Utility.CSingleton<ClientData.ClientDanceBall>.Singleton.SendMsgInfo();
            RefreshBallInfo();
        }

        private void RefreshBallInfo()
        {
            // The current window line and its create button are shown only while the ball is open;
            // the next window is always shown. Times print as HH:mm:ss, for example an open window
            // from 20:00 to 21:00 reads 20:00:00~21:00:00.
            bool isOpen = Network.Utility.CSingleton<ClientData.ClientDanceBall>.Singleton.IsCurOpenTime;
            if (isOpen)
            {
                Network.Utility.CSingleton<ClientData.ClientDanceBall>.Singleton.GetOpenTime(false, out this.openStart, out this.openEnd);
                this.danceBallCurTime.text = string.Format("{0}~{1}", this.openStart.ToString("HH:mm:ss"), this.openEnd.ToString("HH:mm:ss"));
            }

            this.danceBallTitle.text = Network.Utility.CSingleton<ClientData.ClientDanceBall>.Singleton.StrTitle;
            danceBallState.SetMainTexture("DanceBall/", isOpen ? "dance_ball_start" : "dance_ball_end");
            danceBallCurTimeObj.SetActive(isOpen);
            // The create button also requires the ball tab, so a time push received on another tab
            // cannot reveal it.
            m_DanceBallCreateRoomBtn.SetActive(isOpen && curRoomType == ClientData.CreateRoomType.DanceBall);
            Network.Utility.CSingleton<ClientData.ClientDanceBall>.Singleton.GetOpenTime(true, out this.nextStart, out this.nextEnd);
            this.danceBallNexTime.text = string.Format("{0}~{1}", this.nextStart.ToString("HH:mm:ss"), this.nextEnd.ToString("HH:mm:ss"));
        }

        /// <summary>
        /// Open and next time windows, filled from ClientDanceBall.GetOpenTime or parsed from the
        /// time push.
        /// </summary>
        private DateTime openStart;
        private DateTime openEnd;
        private DateTime nextStart;
        private DateTime nextEnd;
        private void RefreshDanceBallNextOpenTime(int isOpen, string openStart, string openEnd, string nextStart, string nextEnd)
        {
            // DateTime.Parse uses the current culture and throws FormatException if a string
            // cannot be read as a date.
            this.openStart = DateTime.Parse(openStart);
            this.openEnd = DateTime.Parse(openEnd);
            this.nextStart = DateTime.Parse(nextStart);
            this.nextEnd = DateTime.Parse(nextEnd);
            RefreshBallInfo();
        }

        [SerializeField] private GameObject BtnHelp;
        [SerializeField] private GameObject YachtGrideBtn;
        [SerializeField] private UI_YachtGride yachtGridePanel;

        /// <summary>
        /// 点击游艇指南
        /// </summary>
        /// <param name="go"></param>
        private void OnClickYachtGride(GameObject go)
        {
            // Opens the guide, records it as seen so SetYachtTipShow stops spawning the hint
            // effect, and removes the hint effect currently shown.
            this.yachtGridePanel.gameObject.SetActive(true);
            PlayerPrefs.SetString("IsFristEnterYacht", "false");
            if (this.fx != null)
            {
                Destroy(fx);
            }
            if (this.effAssetItem != null)
            {
                effAssetItem.Destroy();
            }
        }
        /// <summary>
        /// 快速加入
        /// </summary>
        /// <param name="go"></param>
        private void OnClickQuickJoin(GameObject go)
        {
            // Company war quick join is sent only when ClientDanceCompany allows entry; otherwise
            // nothing is sent and no wait indicator is shown.
            if (this.curRoomType == CreateRoomType.DanceCompanyWar)
            {
                if (CSingleton<ClientData.ClientDanceCompany>.Singleton.CanEnterDCWRoom())
                {
                    UIMessageMgr.ShowMsgWait(true);
                    Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.SendMsgQuickEnterRoom();
                }
                
                return;
            }
            
            // The wait indicator is cleared by QuickEnterRoomFailHandle for room quick-enter
            // failures or by RequestQuickJoinPartyRes for parties. The else branch covers the
            // yacht tabs, since the quick join button is hidden on the dance ball tab.
            UIMessageMgr.ShowMsgWait(true);
            if (curRoomType == ClientData.CreateRoomType.StarSignRoom
                || curRoomType == ClientData.CreateRoomType.Normal)
            {
                Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.SendMsgQuickEnterRoom();
            }
            else
            {
                Network.Utility.CSingleton<ClientData.ClientParty>.Singleton.SendQuickJoinParty();
            }
        }

        /// <summary>
        /// Star sign chosen in the filter; null means all signs.
        /// </summary>
        Item_t_star_sign starItem;
        void OnClickDropPreviewBtn(GameObject go)
        {
            if (curRoomType == ClientData.CreateRoomType.StarSignRoom)
            {
                // With no sign chosen, the preview falls back to the star sign ClientStarSign
                // reports as current.
                uint bossID = starItem == null ? 0 : starItem.f_BossID;
                if (bossID == 0)
                {
                    //获取当前星位风暴的星位id
                    bossID = CSingleton<ClientData.ClientStarSign>.Singleton.CurrStarSignID;
                }
                //根据星位Id获取星位对应的关卡
                ClientStarSignData starData = Network.Utility.CSingleton<ClientData.ClientStarSign>.Singleton.GetStarSignData(bossID);
                //获取玩家性别
                Sex_Type sex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
                //获取Boss掉落表
                var bossDrop = Config_t_star_sign_boss.Singleton.GetConfig(starData.Config.f_BossID);
                // The drop table depends on the player's sex. The drop id field may list several
                // ids separated by '|', and only the first is used; for example "1001|1002"
                // previews drop 1001. uint.Parse throws if that part is not a number.
                var dropID = sex == Sex_Type.Sex_Male ? bossDrop.f_Fight_Boss_DropID_M : bossDrop.f_Fight_Boss_DropID_F;
                //解析掉落显示
                var drop = Config_t_drop.Singleton.GetConfig(uint.Parse(dropID.Split('|')[0]));
                var list = GameHelper.ParseItemList(drop.f_ItemId);
                UI_ItemRewardPreviewWnd.Create(list.ToArray());
            }
        }
        /// <summary>
        /// Marks that the next invite-list reply was asked for by the player, so GetPartyInviteRes
        /// opens the invitation window instead of only updating the red dot.
        /// </summary>
        private bool isClickMyInvite = false;
        void OnClickMyInvite(GameObject go)
        {
            // The red dot is cleared at click time, before the reply arrives.
            SetRedPoint(false);
            isClickMyInvite = true;
            Network.Utility.CSingleton<ClientData.ClientParty>.Singleton.SendSearchMyInvite(new GameMsg_C2S_Party_InviteList());
        }
        /// <summary>
        /// Snapshot of the player's own party, taken when my-room view is switched on and used by
        /// ShowMyPartyInfo.
        /// </summary>
        private PartyInfo partyInfo;
        private bool isMyRoom = false;
        private void OnClickMyRoom(GameObject go)
        {
            // Acts as a toggle: a second click leaves my-room view and reloads the public party
            // list at nowPage.
            if (this.isMyRoom)
            {
                isMyRoom = false;
                RequestPartyList();
            }
            else
            {
                //因为生日和婚礼都是游艇上，直接取
                this.partyInfo = Network.Utility.CSingleton<ClientData.ClientParty>.Singleton.myPartyInfo;
                // A party id of 0 is treated as having no party, so my-room view is not entered.
                if (this.partyInfo.m_nPartyID == 0)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(("您还没有房间，快去创建一个吧")), null, null);
                    return;
                }
                isMyRoom = true;
                RequestPartyList();
            }

        }

        /// <summary>
        /// 房间模式选择
        /// </summary>
        /// <param name="go"></param>
        void OnClickSelectMode(GameObject go)
        {
            // go.name is parsed as the eDanceGameMode number, for example an object named "1"
            // selects mode 1; the label shows that mode's name from ClientRoom.
            this.m_AllModeBtn.Set(false);
            showGameRoomModeList = (eDanceGameMode)(int.Parse(go.name));
            this.m_AllModeContent.text = Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.GetModeNameByMode(showGameRoomModeList);
            ShowModeRoomsInfo();
        }

        Item_t_star_sign[] starArray;
        /// <summary>
        /// Starts at -1 so that a first selection of button 0 is not mistaken for a repeat.
        /// </summary>
        int starClickBoxId = -1;
        eDanceGameMode showGameRoomModeList;

        private void ShowModeRoomsInfo()
        {
            // No request is sent here. Zeroing the timer makes the next Update request page 0 with
            // the new mode, on the Normal and StarSignRoom tabs.
            currPage = 0;
            refreshTimeInterval = 0;
        }

        void OnClickStarMode(GameObject go)
        {
            this.m_AllStarBtn.Set(false);
            int index = int.Parse(go.name);
            // Clicking the star already chosen is ignored, so no duplicate request is sent.
            if (this.starClickBoxId == index)
            {
                return;
            }
            else
            {
                this.starClickBoxId = index;
            }
            // The index is already stored before this check. An index equal to starArray.Length is
            // still accepted: with 12 signs, button 12 uses starArray[11], while button 13 is
            // ignored.
            if (starClickBoxId > starArray.Length)
            {
                //防止服务器修改createboss表后，不匹配；
                return;
            }
            if (starClickBoxId == 0)
            {
                starItem = null;
                this.m_AllStarContent.text = Localization.Get(("全部星座"));
            }
            else
            {
                starItem = starArray[starClickBoxId - 1];
                this.m_AllStarContent.text = starItem.f_StarSignName;
            }
            // Sends the room list with the new boss id filter, keeping the current page.
            RequestRoomList();
        }
        /// <summary>
        /// Scroll position at drag start, compared at drag end to decide on a page turn; both
        /// scroll views share it.
        /// </summary>
        float tempY;
        bool canMoveRedious = false;
        bool canMoveAdd = false;
        /// <summary>
        /// On the yacht list, a page turn forward is allowed only if the drag starts above y 300,
        /// and backward only if it starts below y 10.
        /// </summary>
        void OnDragYachtScrollStart()
        {
            tempY = m_YachtScrollView.transform.localPosition.y;
            if (tempY > 300f)
            {
                canMoveAdd = true;
            }
            else if (tempY < 10f)
            {
                canMoveRedious = true;
            }
        }

        int nowPage = 0; //当前页码
        int maxPage = 0; //总页码数

        void OnDragYachtScroll()
        {
            float _y = m_YachtScrollView.transform.localPosition.y;
            // Forward needs the list to move up by more than 100 units, backward down by more than
            // 120. For example, with maxPage 3 and nowPage 2, a forward drag makes nowPage 3,
            // which is clamped and sends nothing.
            if (canMoveAdd && _y - tempY > 100)
            {
                nowPage++;
                if (nowPage >= maxPage)
                {
                    nowPage = maxPage;
                    return;
                }
                RequestPartyList();
                m_YachtScrollView.ResetPosition();
            }
            else if (_y - tempY < -120f && canMoveRedious)
            {
                // Going back from page 0 stays at 0 but still re-requests that page.
                nowPage--;
                if (nowPage <= 0)
                {
                    nowPage = 0;
                }
                RequestPartyList();
            }
            canMoveAdd = false;
            canMoveRedious = false;
        }

        /// <summary>
        /// The simple list has no start-position gate, unlike the yacht list.
        /// </summary>
        void OnDragSimpScrollStart()
        {
            tempY = m_SimpScrollView.transform.localPosition.y;

        }
        void OnDragSimpScroll()
        {
            float _y = m_SimpScrollView.transform.localPosition.y;
            // A move of more than 120 units either way turns the page. For example, with totalPage
            // 3 on currPage 2, a forward drag makes 3, clamps back to 2 and sends nothing.
            if (_y - tempY > 120)
            { //下一页
                currPage++;
                if (currPage >= totalPage)
                {
                    currPage = Math.Max(totalPage - 1, 0);
                    return;
                }
                RequestRoomList();
                // The view is reset only when moving forward; going back keeps the dragged
                // position.
                m_SimpScrollView.ResetPosition();

            }
            else if (_y - tempY < -120)
            {//往前一页
                currPage--;
                if (currPage <= 0)
                {
                    currPage = 0;
                }
                RequestRoomList();
            }
        }

        /// <summary>
        /// 现在找房间变成了搜索房间
        /// </summary>
        /// <param name="go"></param>
        void OnClickFindBtn(GameObject go)
        {
            // The search panel gets the tab type so it can search the matching kind of room.
            searchRoomCtrl.Show(this.curRoomType);
        }

        void ClickCreateRoom(GameObject go)
        {
            // Yacht tabs open the yacht creation window; the dance ball tab asks the server to
            // enter its waiting area instead of opening a window.
            if (curRoomType == ClientData.CreateRoomType.WeddingDay
                || curRoomType == ClientData.CreateRoomType.Birthday)
            {
                UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_yacht_createroom, UIFlag.none, false, true);
                return;
            }
            if (curRoomType == CreateRoomType.DanceBall)
            {
                CSingleton<ClientData.ClientDanceBall>.Singleton.SendMsgEnterWait();
                return;
            }
            // goToHomeWait carries the autoCreate flag from the extended data into the create
            // window.
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_create_room, UIFlag.none, false, new UI_CreateRoomWnd.Payload()
            {
                createRoomType = curRoomType,
                goToHomeWait = autoCreate
            });
        }

        void ClickGoBack(GameObject go)
        {
            // On the star tab, only the growth guide, task and constellation windows are returned
            // to; any other source just closes this window.
            if (curRoomType == CreateRoomType.StarSignRoom)
            {
                if (PreUIID == UIFlag.ui_guide_growth)
                {
                    UIManager.ShowUISync(PreUIID, UIFlag.none, false, null, UIID);
                }
                else if (PreUIID == UIFlag.ui_task)
                {
                    UIManager.ShowUISync(UIFlag.ui_task, UIFlag.none, false, null, UIID);
                }
                else if (PreUIID == UIFlag.ui_constellation)
                {
                    UIManager.ShowUISync(UIFlag.ui_constellation, UIFlag.ui_world, null, UIID);
                }
                else
                {
                    Close();
                }
            }
            else
            {
                if (PreUIID == UIFlag.ui_task)
                {
                    UIManager.ShowUISync(UIFlag.ui_task, UIFlag.none, false, null, UIID);
                }
                else if (PreUIID == UIFlag.ui_mall || PreUIID == UIFlag.ui_mall_gift_bag
                    || PreUIID == UIFlag.ui_activity_world_tuanzigift || PreUIID == UIFlag.ui_magic_shop)
                {
                    // Shop and gift windows are not reopened; this window just closes.
                    Close();
                }
                else if (PreUIID != UIFlag.none)
                {
                    // Any other known previous window is shown again with this window's id, so it
                    // can return here.
                    UIManager.ShowUISync(PreUIID, UIFlag.none, false, null, UIID);
                }
                else if (PreUIID == UIFlag.ui_seven_days_of_battle)
                {
                    UIManager.ShowUISync(UIFlag.ui_seven_days_of_battle, UIFlag.none, false, null, UIID);
                }
                else if (PreUIID == UIFlag.ui_star_light)
                {
                    UIManager.ShowUISync(UIFlag.ui_star_light, UIFlag.none, false, null, UIID);
                }
                else
                {
                    Close();
                }
            }

            // With the world view showing and no novice guide running, the world is asked to
            // refresh its pop-up windows after leaving this screen.
            if (!NoviceGuide.IsRunning)
            {
                if (UIManager.IsUIShowing(UIFlag.ui_world))
                {
                    Messenger.Broadcast(ClientData.ClientWorld.Str_RefreshPopWnd);
                }
            }
        }

        private void OnHelpClick(GameObject go)
        {
            // On yacht tabs, help means the yacht guide; elsewhere it opens the dance hall help
            // page.
            if (curRoomType == CreateRoomType.Birthday
                || curRoomType == CreateRoomType.WeddingDay)
            {
                OnClickYachtGride(null);
            }
            else
            {
                UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.DanceHall);
            }
        }

        private void OnClickDanceBallGift(GameObject go)
        {
            UI_DanceBall_GiftWnd.CreateWnd();
        }

        private void OnClickDanceBallRank(GameObject go)
        {
            UI_DanceBall_RankWnd.Create();
        }
        /// <summary>
        /// currPage is the zero-based page sent to the server, and totalPage is worked out from the
        /// server's total count.
        /// </summary>
        int currPage = 0; //当前页码
        int totalPage = 0; //总页码数

        /// <summary>
        /// Used both to turn the total count into pages and to cap how many simple slots are
        /// filled.
        /// </summary>
        int perPageCount = 10; //每一页显示的数据量

        void RequestRoomList()
        {
            // The clamps keep the page within 0 to totalPage - 1. The page is cast to UInt16 for
            // the message.
            if (currPage < 0)
            {
                currPage = 0;
            }
            // The page index is clamped to the last page, so with 0 known pages the request still
            // goes out for page 0.
            if (currPage >= totalPage)
            {
                currPage = Math.Max(totalPage - 1, 0);
            }
            // Normal and company war tabs filter by game mode. The star tab filters by the chosen
            // sign's boss id, where 0 means all. Other tabs send nothing here.
            if (curRoomType == CreateRoomType.Normal || curRoomType == CreateRoomType.DanceCompanyWar)
            {
                Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.SendMsgGetRoomList(true, (int)showGameRoomModeList, (UInt16)currPage);
            }
            else if (curRoomType == CreateRoomType.StarSignRoom)
            {
                Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.SendMsgGetRoomList(true, (int)(this.starItem == null ? 0 : this.starItem.f_BossID), (UInt16)currPage);
            }
        }

        /// <summary>
        /// Room rows are read from ClientRoom's cached list, so the message only supplies the page
        /// and the total. All slots are hidden first so leftovers from a longer page do not stay on
        /// screen.
        /// </summary>
        void RequestRoomListRes(GameMsg_S2C_GetRoomListRes msg)
        {
            if (m_SimpRoomItemArray != null)
            {
                currPage = msg.m_nCurPage;
                // For example, 23 rooms at 10 per page gives ceil(2.3) = 3 pages, and 0 rooms
                // gives 0.
                totalPage = (int)Math.Ceiling((float)msg.m_nTotalCount * 1.0f / (float)perPageCount);
                if (totalPage < 0)
                {
                    totalPage = 0;
                }
                for (int i = 0; i < m_SimpRoomItemArray.Length; i++)
                {
                    if (null != m_SimpRoomItemArray[i])
                    {
                        m_SimpRoomItemArray[i].SetItemState(false);
                    }
                }
                List<RoomBriefInfo> list = Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.m_RoomBriefInfoList;
                List<RoomBriefInfo> temp = new List<RoomBriefInfo>();
                int iSex = 2;
                for (int i = 0, max = list.Count; i < max; i++)
                {
                    // The empty-room filter applies only to Normal and StarSignRoom. It drops
                    // started rooms, then keeps a room whose m_listPlayerSex holds the value 2 in
                    // iSex or whose count is below capacity.
                    if (this.isFindEmptyRoom && (
                        curRoomType == CreateRoomType.Normal
                        || curRoomType == CreateRoomType.StarSignRoom))
                    {
                        if(list[i].m_bStart)
                        {
                            continue;
                        }
                        bool empty = false;
                        for (int k = 0, max1 = list[i].m_listPlayerSex.Count; k < max1; k++)
                        {
                            if(list[i].m_listPlayerSex[k]== iSex)
                            {
                                empty = true;
                                break;
                            }
                        }
                        if (!empty
                        && list[i].m_nCurCount == list[i].m_nCapacity)
                        {
                            continue;
                        }
                    }
                    temp.Add(list[i]);
                }
                // Filtering can leave fewer rows than a page, while totalPage still counts all
                // rooms. The fill loop does not null-check slots, so m_SimpRoomItemArray needs at
                // least perPageCount entries when a full page arrives.
                for (int i = 0, max = Mathf.Min(temp.Count, perPageCount); i < max; i++)
                {
                    m_SimpRoomItemArray[i].SetItemState(true);
                    m_SimpRoomItemArray[i].InitRoom(temp[i], this, this.curRoomType);
                }
            }


        }



        /// <summary>
        /// Page size for yacht parties, used to compute maxPage and to cap how many yacht slots are
        /// filled.
        /// </summary>
        int perPageMaxCount = 5;    //游艇每页显示最大值

        public void RequestPartyList()
        {
            if (nowPage < 0)
            {
                nowPage = 0;
            }
            // Party pages are clamped to maxPage rather than maxPage - 1, so with maxPage 0 the
            // request is for page 0.
            if (nowPage >= maxPage)
            {
                nowPage = maxPage;
            }
            // Clamping runs first, but requests are sent only on the yacht tabs; the timer and
            // drag handlers reach here on any tab.
            if (curRoomType != CreateRoomType.Birthday
                && curRoomType != CreateRoomType.WeddingDay)
            {
                return;
            }

            // In my-room view, the player's own party is searched instead of fetching a page.
            if (isMyRoom)
            {
                ShowMyPartyInfo();
                return;
            }

            Network.Utility.CSingleton<ClientData.ClientParty>.Singleton.SendGetPartyRoomList((UInt16)nowPage);
        }

        void RequestPartyListRes(GameMsg_S2C_Party_ListRes msg)
        {
            // Replies are ignored in my-room view, so a page arriving late does not overwrite the
            // single party shown.
            if (isMyRoom)
            {
                return;
            }
            if (m_YachtRoomItemArray != null)
            {
                nowPage = msg.m_nCurPage;
                // For example, 12 parties at 5 per page gives ceil(2.4) = 3 pages.
                maxPage = (int)Math.Ceiling((float)msg.m_nTotalCount * 1.0f / (float)perPageMaxCount);
                if (maxPage < 0)
                {
                    maxPage = 0;
                }

                for (int i = 0; i < m_YachtRoomItemArray.Length; i++)
                {
                    if (null != m_YachtRoomItemArray[i])
                    {
                        m_YachtRoomItemArray[i].SetItemState(0);
                    }
                }
                List<PartyBriefInfo> list = Network.Utility.CSingleton<ClientData.ClientParty>.Singleton.m_PartyBriefInfoList;
                List<PartyBriefInfo> temp = new List<PartyBriefInfo>();
                for (int i = 0, max = list.Count; i < max; i++)
                {
                    temp.Add(list[i]);
                }
                for (int i = 0, max = Mathf.Min(temp.Count, perPageMaxCount); i < max; i++)
                {
                    // Slot state 1 shows a birthday party and 2 any other type; state 0, set
                    // above, hides a slot.
                    int state = temp[i].m_nType == ERoomType.ERoomType_Birthday ? 1 : 2;
                    m_YachtRoomItemArray[i].SetItemState(state);
                    m_YachtRoomItemArray[i].InitRoom(temp[i], this);
                }
            }
        }
        private void ShowMyPartyInfo()
        {
            // Uses the id captured in OnClickMyRoom; the reply comes back in
            // RequestSearchPartyRes.
            Network.Utility.CSingleton<ClientData.ClientParty>.Singleton.SendSearchParty(partyInfo.m_nPartyID);
        }
        void RequestSearchPartyRes(GameMsg_S2C_Party_SearchRes msg)
        {
            // A code of 0 means success: every yacht slot is hidden and the found party is shown
            // alone in slot 0, with state 2 for weddings and 1 otherwise.
            if (msg.m_nMsgCode == 0)
            {
                m_YachtScrollView.ResetPosition();
                PartyBriefInfo partyBrief = msg.m_party;
                if (partyBrief != null)
                {
                    for (int i = 0; i < m_YachtRoomItemArray.Length; i++)
                    {
                        if (null != m_YachtRoomItemArray[i])
                        {
                            m_YachtRoomItemArray[i].SetItemState(0);
                        }
                    }
                    m_YachtRoomItemArray[0].SetItemState(partyBrief.m_nType == ERoomType.ERoomType_WeddingDay ? 2 : 1);
                    m_YachtRoomItemArray[0].InitRoom(partyBrief, this);
                }
            }
            else
            {
                // A failed lookup of the player's own party leaves my-room view and falls back to
                // the public list. Other failures show a tip keyed by the numeric code.
                if (isMyRoom)
                {
                    isMyRoom = false;
                    RequestPartyList();
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get(msg.m_nMsgCode.ToString()));
                }

            }

        }

        protected override void SetWndFlag()
        {
            // Identifies this window to UIManager as ui_select_room.
            m_UIID = UIFlag.ui_select_room;
        }
        public void EnterRoom(uint roomId, string pwd, UInt32 roleId = 0, bool isHome = false)
        {
            UIMessageMgr.ShowMsgWait(true);
            // The password panel is told the room first, so that if the server answers
            // EEnterRoomRes_RequirePassword, EnterRoomFailHandle can just show it and retry the
            // same room.
            m_UIRoomPwd.Prepare(roomId, roleId, isHome);
            // Home rooms need the host's role id, sent with the home-room message.
            if (isHome)
            {
                Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.SendMsgEnterHomeRoom(roomId, roleId, pwd);
            }
            else
            {
                Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.SendMsgEnterRoom(roomId, pwd);
            }

        }

        public void EnterHomeRoom(uint roomId, UInt32 roleId, string pwd)
        {
            // Unlike EnterRoom, this does not prepare the password panel.
            UIMessageMgr.ShowMsgWait(true);
            Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.SendMsgEnterHomeRoom(roomId, roleId, pwd);
        }

        public void EnterYachtRoom(uint roomid)
        {
            UIMessageMgr.ShowMsgWait(true);
            // Joins a party by id; success or failure is handled outside this window.
            GameMsg_C2S_Party_Join x = new GameMsg_C2S_Party_Join();
            x.m_nPartyID = roomid;
            Network.Utility.CSingleton<ClientData.ClientParty>.Singleton.SendJoinParty(x);
        }

        private void GetPartyInviteRes(GameMsg_S2C_Party_InviteListRes msg)
        {
            if (this.isClickMyInvite)
            {
                // Keeps the same list object that ClientParty holds, rather than a copy.
                if (myPartyInviteList != Network.Utility.CSingleton<ClientData.ClientParty>.Singleton.myPartyInviteList)
                {
                    myPartyInviteList = Network.Utility.CSingleton<ClientData.ClientParty>.Singleton.myPartyInviteList;
                }
                // Only the first invite is passed to the invitation window.
                if (myPartyInviteList.Count == 0)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("您还没有收到邀请哦"), null, null);
                }
                else
                {
                    UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_yacht_invitation, UIFlag.none, false, myPartyInviteList[0]);
                }
                isClickMyInvite = false;
            }
            else
            {
                // For background replies, the red dot is turned on only when ClientParty reports a
                // new invite, and is never turned off here.
                if (Network.Utility.CSingleton<ClientData.ClientParty>.Singleton.isGetNewInvite)
                {
                    SetRedPoint(true);
                }
            }
        }

        /// <summary>
        /// Starts empty and is replaced by ClientParty's list once the player asks for invites.
        /// </summary>
        private List<PartyInviteInfo> myPartyInviteList = new List<PartyInviteInfo>();
        private void SetRedPoint(bool state)
        {
            m_RedPoint.SetActive(state);
        }
        /// <summary>
        /// 查找房间标签、
        /// </summary>
        public void InviteEnterRoom(RoomInviterInfo info)
        {
            // The invite's byte room type is compared with the numeric value of curRoomType. When
            // they differ, the matching tab is selected first so that the list and buttons match
            // the room being entered.
            if ((byte)curRoomType != info.m_nRoomType)
            {
                if (info.m_nRoomType == (byte)CreateRoomType.DanceCompanyWar)
                {
                    ShowRoomListInfo(4);
                }
                else
                {
                    ShowRoomListInfo(info.m_nRoomType == 2 ? 1 : 0);
                }

                // Type value 2 maps to tab 1 and company war to tab 4; any other value falls back
                // to tab 0.
                if (info.m_nRoomType == 2)
                {
                    tagManager.SetSelectedIndex(1);
                    OnChangeManager(1);
                }
                else if (info.m_nRoomType == (byte)CreateRoomType.DanceCompanyWar)
                {
                    tagManager.SetSelectedIndex(4);
                    OnChangeManager(4);
                }
                else
                {
                    tagManager.SetSelectedIndex(0);
                    OnChangeManager(0);
                }
            }
            // Home rooms and wedding rooms both go through the home-room message with the host
            // role id.
            EnterRoom(info.m_nRoomId, info.m_sRoomPwd, info.m_nHostRoleID, info.m_nRoomType == (byte)ERoomType.ERoomType_HomeRoom
            || info.m_nRoomType == (byte)ERoomType.ERoomType_WeddingRoom);
        }
        /// <summary>
        /// 派对邀请界面
        /// </summary>
        /// <param name="info"></param>
        public void InviteEnterPartyRoom(PartyInviteInfo info)
        {
        }

        private void EnterRoomFailHandle(EEnterRoomRes res)
        {
            // Clears the wait indicator shown by EnterRoom or EnterHomeRoom before showing any
            // result.
            UIMessageMgr.ShowMsgWait(false);
            if (res == EEnterRoomRes.EEnterRoomRes_RequirePassword)
            {
                m_UIRoomPwd.gameObject.SetActive(true);
            }
            else if (res == EEnterRoomRes.EEnterRoomRes_NotGroup)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先加入舞团"));
            }
            else if (res == EEnterRoomRes.EEnterRoomRes_GroupNotApply)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先报名舞团战"));
            }
            else
            {
                // Other results are shown as a tip keyed by the enum name through Localization.
                UIMessageMgr.ShowMessageTips(Localization.Get(res.ToString()));
            }

        }

        private void QuickEnterRoomFailHandle(EQuickEnterRoomRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            // When no room has space, the create window opens for the current tab type instead of
            // showing an error.
            if (res == EQuickEnterRoomRes.EQuickEnterRoomRes_NoEmptyRoom)
            {
                UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_create_room, UIFlag.none, false, new UI_CreateRoomWnd.Payload()
                {
                    createRoomType = curRoomType
                });
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()), null, null);
            }

        }

        private void RefreshPeakMatchHandle(uint msgcode)
        {
            // The peak match button shows only for code 0; repositionNow makes the tab grid lay
            // itself out again on its next update.
            peakMatchBtn.SetActive(msgcode == 0);
            tagGrid.repositionNow = true;
        }

        [SerializeField] private GameObject peakMatchBtn;
        private void RequestQuickJoinPartyRes(GameMsg_S2C_Party_QuickEnterRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            // On success, the server has chosen a party id, and joining is a second request.
            if (msg.m_nMsgCode == 0)
            {
                GameMsg_C2S_Party_Join x = new GameMsg_C2S_Party_Join();
                x.m_nPartyID = msg.m_nPartyID;
                Network.Utility.CSingleton<ClientData.ClientParty>.Singleton.SendJoinParty(x);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
            }
        }

        /// <summary>
        /// 对应QuestLobby中的界面关闭以前展示的逻辑
        /// </summary>
        public override void OnHideWnd()
        {
            // Leaving the lobby pairs with the SendMsgEnterLobby sent when a tab is shown.
            base.OnHideWnd();
            Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.SendMsgExitLobby();
            if (null != iMage_BG)
            {
                iMage_BG.Destroy();
            }

            // The asset fields are nulled so that ShowEffect loads fresh copies on the next show.
            if (null != m_SlidingAsset)
            {
                m_SlidingAsset.Destroy();
                m_SlidingAsset = null;
                UnityEngine.Object.Destroy(m_SlidingEffect);
            }

            if (null != m_SlidingAsset1)
            {
                m_SlidingAsset1.Destroy();
                m_SlidingAsset1 = null;
                UnityEngine.Object.Destroy(m_SlidingEffect1);
            }
            this.RemoveStarChooseBtn();

            // 首次进游艇指路
            if (this.fx != null)
            {
                // Removes the yacht hint effect and its asset, if they were loaded.
                Destroy(fx);
            }
            if (this.effAssetItem != null)
            {
                effAssetItem.Destroy();
            }

            // Calls the guide panel's OnDestroy method directly so it releases its own content
            // when this window hides.
            yachtGridePanel.OnDestroy();
        }
        void IsShowDanceBallUI(bool result)
        {
            // Acts only when the feature is off: the dance ball tab root is hidden and the tab
            // grid moves to local y 145. With the feature on it changes nothing.
            if (!result)
            {
                danceBallModelRoot.SetActive(false);
                var temp = tagGrid.gameObject.transform.localPosition;
                tagGrid.gameObject.transform.localPosition = new Vector3(temp.x, 145, temp.z);
            }
        }
    }
}
