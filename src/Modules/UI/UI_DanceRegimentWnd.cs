/*
 * Runs the dance group room screen. It wires buttons to sub-windows and listens on the global
 * Messenger for room, blessing, hot-spring, soap, fishing and invitation events, reshaping the
 * layout as they arrive. Three wrap-content lists are fed from pooled cells: room players on the
 * right, NPCs of the room's stage on the left, and hot-spring rows whose prefab is loaded in a
 * coroutine. Update polls the blessing schedule four times a second and times out queued
 * animation-card invitations. OnShowWnd rebuilds the view on every show, OnHideWnd releases it,
 * and RegisterMessage and RemoveMessage must stay in step.
 */
using ClientData;
using Common;
using Common.Messenger;
using System;
using System.Collections;
using System.Collections.Generic;
using UIAnimation;
using UnityEngine;
using UnityEngine.Serialization;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI{
	
	/// <summary>
	/// Overrides UIWndBase hooks for setup, message registration and show/hide, and implements
	/// ILittleRedPointable to supply badge anchors and predicates for its buttons.
	/// </summary>
	public sealed class UI_DanceRegimentWnd : UIWndBase, ILittleRedPointable
	{
		[SerializeField] private GameObject closeBtn;
        [SerializeField] private GameObject facilityBtn;
        [SerializeField] private GameObject baseBtn;
        [SerializeField] private GameObject cardBtn;
        [SerializeField] private GameObject treeSignBtn;
        [SerializeField] private GameObject spaBtn;
        [SerializeField] private GameObject skillBtn;
        [SerializeField] private GameObject openExtendBtn;
        [SerializeField] private GameObject closeExtendBtn;
        [SerializeField] private TweenAlpha extendTA;
        [SerializeField] private TweenPosition extendTP;
        [SerializeField] private GameObject extendNode;
        [SerializeField] private GameObject handleBtn;
        [SerializeField] private UIWrapContentHelper contentHelper;
        [SerializeField] private UI_TagManager tagManager;
        [SerializeField] private TweenPosition tweenPos;
        [SerializeField] private GameObject btnHideClothNode;
        [SerializeField] private GameObject btnShowClothNode;
        [SerializeField] private GameObject btnChangeRoom;
        [SerializeField] private UILabel lblRoomID;
        //右侧UI列表
        [SerializeField] private UIWrapContentHelper m_CellContent;
        [SerializeField] private GameObject cellPlayerPrefab;
        [SerializeField] private TweenPosition tp_PlayerPanel;
        [SerializeField] private UISprite btnOpenPlayerPanelSpr;
        [SerializeField] private GameObject playerPanelCollider;
        //祝福入口(居中显示)
        [SerializeField] private UI_LabelCountDown labelCountDown;
        [SerializeField] private GameObject timeCounterNode;
        [SerializeField] private UILabel timeCounterLbl;
        [SerializeField] private GameObject godBtnNode;
        [SerializeField] private GameObject goBlessBtn;
        [SerializeField] private GameObject overBlessBtn;
        [SerializeField] private GameObject blessBagNode;
        [SerializeField] private BlessBagItemCtrl[] blessBagArray;
        [SerializeField] private GameObject blessTipsBtn;
        [SerializeField] private UISprite bleeExpValSpr;
        [SerializeField] private Transform bagTargetTrans;
        [SerializeField] private GameObject guardianAngleNode;
        [SerializeField] private GameObject guardianAngleBtn;

        [SerializeField] private CameraOperationController followCamCtrl;

        [SerializeField] private GameObject commonBtnCtrl;
        [SerializeField] private GameObject hotSpringBtnCtrl;
        //二人转
        [SerializeField] private GameObject btnThrowSoap;
        [SerializeField] private GameObject btnPickUpSoap;
        [SerializeField] private GameObject btnRemove;
        [SerializeField] private UILabel pickUpCountLbl;
        [SerializeField] private UILabel throwCountLbl;
        [SerializeField] private GameObject hotSpringExpRoot;
        [SerializeField] private UILabel hotSpringExpLbl;
        [SerializeField] private UILabel hotSpringAddExpLbl;

        [SerializeField] private GameObject BtnHelp;

        /// <summary>
        /// Pooled NPC cell components, in the order PrepareCell returned them, so the left list's
        /// wrapIndex indexes them directly.
        /// </summary>
        private List<UI_Cell_NPCInfo> m_ListCellNpc = new List<UI_Cell_NPCInfo>();
        /// <summary>
        /// World NPC configs whose scene ID equals the room's stage ID; the shop list's data index
        /// points into this list.
        /// </summary>
        private List<Item_t_world_npc> npcConfigList = new List<Item_t_world_npc>();

        //左侧NPCUI列表
        [SerializeField] private UIWrapContentHelper m_ShopCellContent;
        [SerializeField] private GameObject cellShopPrefab;
        [SerializeField] private TweenPosition tp_ShopPanel;
        [SerializeField] private UISprite btnOpenShopPanelSpr;
        [SerializeField] private GameObject ShopPanelCollider;

        /// <summary>
        /// Pooled player cell components, indexed by wrapIndex in OnInitializePlayerListItem.
        /// </summary>
        private List<UI_Cell_DGPlayerInfo> m_ListCell = new List<UI_Cell_DGPlayerInfo>();
	    /// <summary>
	    /// Assigned from the room's AllPlayer list in RefreshPlayerPanel, with playerCount cached
	    /// as its length at that moment; cells at or past playerCount are hidden.
	    /// </summary>
	    private List<RoomPlayerData> listPlayer = new List<RoomPlayerData>();
	    private int playerCount = 0;
	    /// <summary>
	    /// True while the extend buttons are expanded; the red-point predicates read it so the
	    /// dance-group badge shows either on the collapsed toggle or on the expanded buttons.
	    /// </summary>
	    private bool m_extendButtonsShowing;
	    private Vector3 rootQuickEnterOff;

	    //Asset
	    private NGUIAssetItem m_asset = null;

	    /// <summary>
	    /// Hot-spring ad bonus per minute, the ad value times the role's count; zero means there is
	    /// no bonus to claim.
	    /// </summary>
	    private uint m_AdExp = 0;
	    /// <summary>
	    /// Gates the extra ad-exp request: cleared when one is sent and set again in its callback,
	    /// so at most one request is outstanding.
	    /// </summary>
	    private bool m_SendAdEx = true;

	    /// <summary>
	    /// Toggle state of the right player panel and the left shop panel; each click flips it and
	    /// picks the tween direction.
	    /// </summary>
	    private bool isOpenPanel;
        private bool isOpenShopPanel;

        /// <summary>
        /// God constant config with ID 1, fetched on first need in ShowTimeCounter and then kept.
        /// </summary>
        private Item_t_god_constant CurrGodConstantCfg;
        /// <summary>
        /// Cached blessing schedule: currTimeZero is the server date the preview, start and end
        /// DateTimes were built for, and isInitTmpTime records that they have been built at least
        /// once.
        /// </summary>
        private DateTime currTime;
        private DateTime currTimeZero;
        private DateTime dtPreview;
        private DateTime dtStart;
        private DateTime dtEnd;
        private TimeSpan tsPreview;
        private TimeSpan tsStart;
        private TimeSpan tsEnd;
        private bool isInitTmpTime;

        /// <summary>
        /// Tells the base class which UI ID this window is registered under.
        /// </summary>
        protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_dance_regiment;
		}

		/// <summary>
		/// Runs once at awake: binds every button to its handler, hooks the item callbacks of the
		/// three wrap-content lists, and attaches safe-area components to anchors found by path, so
		/// renaming those child objects makes Transform.Find return null.
		/// </summary>
		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
			UIEventListener.Get(facilityBtn).onClick = ClickFacilityBtn;
            UIEventListener.Get(baseBtn).onClick = ClickBaseBtn;
            UIEventListener.Get(cardBtn).onClick = ClickCardBtn;
            UIEventListener.Get(treeSignBtn).onClick = ClickTreeSign;
            UIEventListener.Get(spaBtn).onClick = ClickGotoSpa;
            UIEventListener.Get(handleBtn).onClick = ClickShowHandleBtn;
            UIEventListener.Get(btnShowClothNode).onClick = OnClickShowClothBtn;
            UIEventListener.Get(btnHideClothNode).onClick = OnClickHideClothBtn;
            UIEventListener.Get(openExtendBtn).onClick = ClickOpenExtendBtn;
            UIEventListener.Get(closeExtendBtn).onClick = ClickCloseExtendBtn;
            UIEventListener.Get(btnChangeRoom).onClick = OnClickChangeRoom;
            // The toggle sprite and the collider share one handler, so tapping the collider while
            // the panel is open closes it; the shop panel below uses the same pattern.
            UIEventListener.Get(btnOpenPlayerPanelSpr.cachedGameObject).onClick = OnClickBtnOpenPlayerPanel;
            UIEventListener.Get(playerPanelCollider).onClick = OnClickBtnOpenPlayerPanel;
            //祝福
            UIEventListener.Get(goBlessBtn).onClick = OnClickGoBlessBtn;
            UIEventListener.Get(overBlessBtn).onClick = OnClickOverBlessBtn;
            UIEventListener.Get(guardianAngleBtn).onClick = OnClickGuardianAngleBtn;
            UIEventListener.Get(blessTipsBtn).onClick = OnClickBlessBagTip;
            //二人转
            UIEventListener.Get(btnPickUpSoap).onClick = OnClickPickUpSoap;
            UIEventListener.Get(btnThrowSoap).onClick = OnClickThrowSoap;
            UIEventListener.Get(btnRemove).onClick = OnClickRemoveActivCard;

            UIEventListener.Get(BtnHelp).onClick = OnHelpClick;
            m_ShopCellContent.onInitItem = OnShopInitializeItem;
            UIEventListener.Get(btnOpenShopPanelSpr.cachedGameObject).onClick = OnClickBtnOpenShopPanel;
            UIEventListener.Get(ShopPanelCollider).onClick = OnClickBtnOpenShopPanel;

            UIEventListener.Get(skillBtn).onClick = ClickOpenSkill;

            contentHelper.onInitItem = OnInitializeItem;

			m_CellContent.onInitItem = OnInitializePlayerListItem;

            rootQuickEnterOff = new Vector3(200, 0, 0);
            SafeArea.AddComponent(this.transform.Find("Panel_11/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(this.transform.Find("Panel_11/Anchor_BR"), ESafeArea.Right);
            SafeArea.AddComponent(this.transform.Find("Panel_11/AnchorTR"), ESafeArea.Right);
            SafeArea.AddComponent(this.transform.Find("Panel_11/HotSpringExpRoot"), ESafeArea.Right);
            SafeArea.AddComponent(this.transform.Find("UI_CommonCurrency/Panel_1/Anchor_TR"), ESafeArea.Right, new List<string>{ "CurrencyRoot/img_bg" });
        }

		/// <summary>
		/// Every listener added here has a matching removal in RemoveMessage; when adding an event,
		/// add its removal there too.
		/// </summary>
		public override void RegisterMessage()
		{
			base.RegisterMessage();
			Messenger<GameMsg_S2C_QuitRoomSuc>.AddListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger.AddListener("OpenAskTreeSignUI", OpenAskTreeSign);
			Messenger.AddListener(ClientRoom.QuitRoomFun, OnQuitRoomFun);
			Messenger<Item_t_animation_card,uint>.AddListener("Action_ReveciveDoAcion",ReveciveDoAcion);
			Messenger<RoomPlayerData>.AddListener(ClientRoom.str_NotifyEnterPlayer,OnRoomEnterPlayer);
			Messenger<uint>.AddListener(ClientRoom.str_NotifyQuitPlayerSuc,OnRoomQuitPlayer);
            Messenger<uint>.AddListener("RefreshOtherPlayerTopUI", OnRefreshPlayerInfo);
            //祝福
            Messenger<bool>.AddListener("IsShowGodBlessUI", RefresnBlessBagsStatus);
            Messenger.AddListener("RefreshBlessPoint", RefreshBlessExp);
            Messenger.AddListener("JoinBlessSuc", JoinBlessSuc);

            Messenger<int, int>.AddListener(ClientRoom.str_EnterHotSpringRes, EnterHotSpringRes);

            Messenger<EADType>.AddListener("Str_ActivityADRes", UpdateActivityAdRes);

            //二人转
            Messenger.AddListener("Str_ThrowSoapSuc", ThrowSoapSuc);
            Messenger<GameMsg_S2C_DanceGroup_PickUpSoapRes>.AddListener("Str_PickUpSoapSuc", PickUpSoapSuc);
            Messenger.AddListener("OnRefreshExp", OnRefreshRoleExp);
            Messenger.AddListener("RefreshPlayerActionState", ActionBuildOrRemoveRes);

            // Starting an NPC dialog collapses the shop panel through OnSpeakToNPC.
            Messenger<GameObject>.AddListener("OnSpeakToJapanNPC", OnSpeakToNPC);

            //钓鱼
            Messenger.AddListener("LocalPlayerGoToFishSuc", PlayerGoToFishSuc);
            Messenger.AddListener("LocalPlayerCancelFish", PlayerCancelFish);
            Messenger<bool>.AddListener("IsShowFishUI", RefresnFishStatus);

        }

        

        public override void RemoveMessage()
		{
			base.RemoveMessage();
			Messenger<GameMsg_S2C_QuitRoomSuc>.RemoveListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger.RemoveListener("OpenAskTreeSignUI", OpenAskTreeSign);
            Messenger<Item_t_animation_card,uint>.RemoveListener("Action_ReveciveDoAcion",ReveciveDoAcion);
			Messenger.RemoveListener(ClientRoom.QuitRoomFun, OnQuitRoomFun);
			Messenger<RoomPlayerData>.RemoveListener(ClientRoom.str_NotifyEnterPlayer,OnRoomEnterPlayer);
			Messenger<uint>.RemoveListener(ClientRoom.str_NotifyQuitPlayerSuc,OnRoomQuitPlayer);
            Messenger<uint>.RemoveListener("RefreshOtherPlayerTopUI", OnRefreshPlayerInfo);
            //祝福
            Messenger<bool>.RemoveListener("IsShowGodBlessUI", RefresnBlessBagsStatus);
            Messenger.RemoveListener("RefreshBlessPoint", RefreshBlessExp);
            Messenger.RemoveListener("JoinBlessSuc", JoinBlessSuc);

            Messenger<int, int>.RemoveListener(ClientRoom.str_EnterHotSpringRes, EnterHotSpringRes);

            Messenger<EADType>.RemoveListener("Str_ActivityADRes", UpdateActivityAdRes);
            //二人转
            Messenger.RemoveListener("Str_ThrowSoapSuc", ThrowSoapSuc);
            Messenger<GameMsg_S2C_DanceGroup_PickUpSoapRes>.RemoveListener("Str_PickUpSoapSuc",PickUpSoapSuc);
            Messenger.RemoveListener("OnRefreshExp", OnRefreshRoleExp);
            Messenger.RemoveListener("RefreshPlayerActionState", ActionBuildOrRemoveRes);
            Messenger<GameObject>.RemoveListener("OnSpeakToJapanNPC", OnSpeakToNPC);

            //钓鱼
            Messenger.RemoveListener("LocalPlayerGoToFishSuc", PlayerGoToFishSuc);
            Messenger.RemoveListener("LocalPlayerCancelFish", PlayerCancelFish);
            Messenger<bool>.RemoveListener("IsShowFishUI", RefresnFishStatus);
        }

        /// <summary>
        /// Forces the left shop panel closed and sets its flag to false, so the next toggle click
        /// opens it instead of flipping a flag that no longer matches the panel.
        /// </summary>
        private void OnSpeakToNPC(GameObject arg1)
        {
            isOpenShopPanel = false;
            tp_ShopPanel.PlayReverse();
            btnOpenShopPanelSpr.GetComponent<TweenPosition>().PlayReverse();
            ShopPanelCollider.SetActive(false);
        }

        /// <summary>
        /// Restores the camera background colour changed in OnShowWnd, hides all hot-spring rows
        /// and player cells, and destroys the row asset handle; m_asset is set to null so the
        /// destroy happens only once.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            Camera.main.backgroundColor = new Color32(0, 0, 0, 5);
            for (int i = 0, max = hotspringRowList.Count; i < max; i++)
            {
                hotspringRowList[i].HideAllItem();
            }
            // 关闭所有玩家UI
            for (int i = 0; i < m_ListCell.Count; i++)
            {
                m_ListCell[i].Hide();
            }

            if (null != m_asset)
            {
                m_asset.Destroy();
                m_asset = null;
            }
        }

        /// <summary>
        /// Starts with the bless bags hidden and the extend and change-room buttons shown.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            RefresnBlessBagsStatus(false);
        }

        /// <summary>
        /// Each show switches off the hot-spring layout, writes the room number as two digits (7
        /// becomes "07"), opens the world up-button and chat control alongside, prepares the cell
        /// pools, fills the NPC list, snaps both side panels closed, and starts the god countdown.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            OpenHotSpringFun(false);
            Camera.main.backgroundColor = new Color32(39, 27, 105, 5);
            lblRoomID.text = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomNum.ToString("D2");
            UI_WorldUpButtonWnd.CreateUI(new WorldUpButtomCreateParam() { isWorld = false, absolute = 0 }, UIFlag.ui_world);
            ChatCtrlExtend ext = new ChatCtrlExtend();
            ext.isOpenVoice = true;
            ext.isOpenOptimize = true;
            ext.isOpenHideBtn = true;
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_world_chat_ctrl, UIFlag.ui_world, false, ext);
	        // The extend buttons are played open here and closed again by ClickCloseExtendBtn at
	        // the end, so the window settles with them collapsed and the open button showing.
	        SetExtendStatus(true);
	        // The coroutine runs on GameDefine.Mono, so deactivating this window does not stop it.
	        GameDefine.Mono.StartCoroutine(OnShowWndAsync());

            playerPanelCollider.SetActive(false);
            // WasInitPrefab keeps the pool from being instantiated again on later shows; the
            // component list is filled only on that first pass.
            if (!m_CellContent.WasInitPrefab)
            {
                List<GameObject> listCellGo = m_CellContent.PrepareCell(cellPlayerPrefab);
                for (int i = 0, max = listCellGo.Count; i < max; i++)
                {
                    UI_Cell_DGPlayerInfo cellItem = listCellGo[i].GetComponent<UI_Cell_DGPlayerInfo>();
                    m_ListCell.Add(cellItem);
                }
            }

            if (!m_ShopCellContent.WasInitPrefab)
            {
                List<GameObject> listShopCellGo = m_ShopCellContent.PrepareCell(cellShopPrefab);
                for (int i = 0; i < listShopCellGo.Count; i++)
                {
                    UI_Cell_NPCInfo cellItem = listShopCellGo[i].GetComponent<UI_Cell_NPCInfo>();
                    m_ListCellNpc.Add(cellItem);
                }
            }
            // Keeps only NPCs of the stage the room is in; the shop list then gets one item per
            // match.
            uint sceneId = Common.AppInterface.RoomModule.GetRoom().RoomParam.m_StageID;//舞团房间所在场景ID
            for (int i = 0; i < Config_t_world_npc.Singleton.Array.Length; i++)
            {
                if (Config_t_world_npc.Singleton.Array[i].f_SceneID == sceneId)
                {
                    npcConfigList.Add(Config_t_world_npc.Singleton.Array[i]);
                }
            }
            m_ShopCellContent.SetItemRange(npcConfigList.Count);
            m_ShopCellContent.ResetPanelAndClildPos();
            // Placing each panel at its tween's from position and disabling the tween leaves it
            // closed without playing the slide.
            tp_ShopPanel.cachedTransform.localPosition = tp_ShopPanel.from;
            tp_ShopPanel.enabled = false;
            tp_PlayerPanel.cachedTransform.localPosition = tp_PlayerPanel.from;
            tp_PlayerPanel.enabled = false;
            RefreshPlayerPanel(true);
            guardianAngleNode.SetActive(CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_God));//守护之神
            
            NGUITools.SetActive(timeCounterNode, false);
          
            NGUITools.SetActive(blessBagNode, false);
            ShowEnterGodFunTimeCounter();

            ClickCloseExtendBtn(closeExtendBtn);
        }

        /// <summary>
        /// Rereads the room's player list and resizes the right list; true also resets the scroll
        /// position (first show), and false keeps the scroll and only repositions children, as used
        /// when players join, leave or refresh.
        /// </summary>
        private void RefreshPlayerPanel(bool isResetPanel)
        {
            listPlayer = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer;
            playerCount = listPlayer.Count;
            m_CellContent.SetItemRange(playerCount);
            if (isResetPanel)
            {
                m_CellContent.ResetPanelAndClildPos();
            }
            else
            {
                m_CellContent.ResetChildPositions();
            }
        }

        /// <summary>
        /// minIndex is the data index and wrapIndex the pooled cell; with 3 players, a cell asked
        /// for index 2 shows the third player and one asked for index 3 is hidden.
        /// </summary>
        private void OnInitializePlayerListItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (minIndex >= playerCount)
            {
                m_ListCell[wrapIndex].Hide();
                return;
            }
            m_ListCell[wrapIndex].Show(listPlayer[minIndex], this);
        }

        private void OnRoomEnterPlayer(RoomPlayerData player)
        {
            RefreshPlayerPanel(false);
        }
        private void OnRoomQuitPlayer(uint roleID)
        {
            RefreshPlayerPanel(false);

            // The quick action window may be open on the player who left, so it gets the role ID
            // to decide whether to hide.
            UI_QucikActionWnd wnd = UIManager.GetUIWnd(UIFlag.ui_quick_action) as UI_QucikActionWnd;
            if (null != wnd)
            {
                wnd.QuitPlayerIsHideQuickWndByPos(roleID);
            }
        }
        private void OnRefreshPlayerInfo(uint roleId)
        {
            RefreshPlayerPanel(false);
        }
        /// <summary>
        /// Flips the open state; forward tweens slide the panel and its button out, swap the arrow
        /// sprite and enable the outside collider, and reverse undoes all of it.
        /// </summary>
        private void OnClickBtnOpenPlayerPanel(GameObject go)
        {
            isOpenPanel = !isOpenPanel;
            if (isOpenPanel)
            {
                btnOpenPlayerPanelSpr.spriteName = "new/player_panel_4";
                tp_PlayerPanel.PlayForward();
                btnOpenPlayerPanelSpr.GetComponent<TweenPosition>().PlayForward();
                playerPanelCollider.SetActive(true);
            }
            else
            {
                btnOpenPlayerPanelSpr.spriteName = "new/player_panel_3";
                tp_PlayerPanel.PlayReverse();
                btnOpenPlayerPanelSpr.GetComponent<TweenPosition>().PlayReverse();
                playerPanelCollider.SetActive(false);
            }
        }

        private void OnClickBtnOpenShopPanel(GameObject go)
        {
            isOpenShopPanel = !isOpenShopPanel;
            if (isOpenShopPanel)
            {
                tp_ShopPanel.PlayForward();
                btnOpenShopPanelSpr.GetComponent<TweenPosition>().PlayForward();
                ShopPanelCollider.SetActive(true);
            }
            else
            {
                tp_ShopPanel.PlayReverse();
                btnOpenShopPanelSpr.GetComponent<TweenPosition>().PlayReverse();
                ShopPanelCollider.SetActive(false);
            }
        }

        /// <summary>
        /// 显示进入守护之神时间显示
        /// </summary>
        private void ShowEnterGodFunTimeCounter()
        {
            // Acts only with the god system open. The remaining wait is TimeLimit minus the role's
            // time in the group; a positive remainder is handed to the countdown label with a
            // three-field two-digit format, and the label hides itself when it finishes, while
            // zero or less hides it at once.
            if (!CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_God))//守护之神
            {
                return;
            }
            int timeSpan = CSingleton<ClientDanceRegiment>.Singleton.TimeLimit - CSingleton<ClientDanceRegiment>.Singleton.GetSelfJoinDanceGroupDuration();
            if (timeSpan > 0)
            {
                labelCountDown.onFinished = delegate
                {
                    NGUITools.SetActive(labelCountDown.cachedGameObject, false);
                };
                labelCountDown.Show("{0:D2}:{1:D2}:{2:D2}", timeSpan, true);
            }
            else
            {
                NGUITools.SetActive(labelCountDown.cachedGameObject, false);
            }
        }

        /// <summary>
        /// 福气时间显示
        /// </summary>
        private void ShowTimeCounter()
        {
            // Called from Update while the god system is open. Until the role's time in the group
            // exceeds TimeLimit, it hides the timer and bag nodes and returns; after that it shows
            // the blessing timer only between the preview and end times.
            if (CSingleton<ClientDanceRegiment>.Singleton.GetSelfJoinDanceGroupDuration() <= CSingleton<ClientDanceRegiment>.Singleton.TimeLimit)
            {
                if (timeCounterNode.activeSelf)
                {
                    NGUITools.SetActive(timeCounterNode, false);
                }
                if (blessBagNode.activeSelf)
                {
                    NGUITools.SetActive(blessBagNode, false);
                }
                return;
            }

            if (CurrGodConstantCfg == null)
            {
                CurrGodConstantCfg = Config_t_god_constant.Singleton.GetConfig(1);
            }
            if (CurrGodConstantCfg != null)
            {
                currTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
                // The preview, start and end times are built from the config time-of-day
                // strings added to the server date, and built again when that date changes.
                // If a string fails to parse, its DateTime keeps its earlier value.
                if (!isInitTmpTime || currTime.Date != currTimeZero)//每天仅计算一次
                {
                    isInitTmpTime = true;
                    currTimeZero = currTime.Date;
                    if (TimeSpan.TryParse(CurrGodConstantCfg.f_BlessPreviewTime, out tsPreview))
                    {
                        dtPreview = currTimeZero.Add(tsPreview);
                    }

                    if (TimeSpan.TryParse(CurrGodConstantCfg.f_BlessStartTime, out tsStart))
                    {
                        dtStart = currTimeZero.Add(tsStart);
                    }

                    if (TimeSpan.TryParse(CurrGodConstantCfg.f_BlessEndTime, out tsEnd))
                    {
                        dtEnd = currTimeZero.Add(tsEnd);
                    }
                }
                // Example with preview 19:50, start 20:00 and end 21:00: at 19:55 the label is
                // formatted with the 5 minutes left to start and the god button and bags hide; at
                // 20:30 it gets the 30 minutes left to end and the god button shows; at 21:01 the
                // timer and bags hide.
                if (currTime >= dtPreview && currTime <= dtEnd)
                {
                    // The start instant itself still counts as before the start.
                    if (currTime <= dtStart)
                    {
                        timeCounterLbl.text = string.Format(Localization.Get("GodStartBless"), dtStart - currTime);
                        if (godBtnNode.activeSelf)
                        {
                            NGUITools.SetActive(godBtnNode, false);
                        }
                        if (blessBagNode.activeSelf)
                        {
                            NGUITools.SetActive(blessBagNode, false);
                        }
                    }
                    else
                    {
                        timeCounterLbl.text = string.Format(Localization.Get("GodEndBless"), (dtEnd - currTime));
                        // A role that is blessing gets the cancel button and the bag row; any
                        // other role gets the go button with the bags hidden.
                        if (CSingleton<ClientDanceRegiment>.Singleton.CheckIsBlessingByRoleId(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID))
                        {
                            SetGoBlessBtnStatus(false);
                            if (!blessBagNode.activeSelf)
                            {
                                NGUITools.SetActive(blessBagNode, true);
                            }
                        }
                        else
                        {
                            SetGoBlessBtnStatus(true);
                            if (blessBagNode.activeSelf)
                            {
                                NGUITools.SetActive(blessBagNode, false);
                            }
                        }
                        NGUITools.SetActive(godBtnNode, true);
                    }
                    if (!timeCounterNode.activeSelf)
                    {
                        NGUITools.SetActive(timeCounterNode, true);
                    }
                }
                else
                {
                    if (timeCounterNode.activeSelf)
                    {
                        NGUITools.SetActive(timeCounterNode, false);
                    }
                    if (blessBagNode.activeSelf)
                    {
                        NGUITools.SetActive(blessBagNode, false);
                    }
                }
            }
        }

        #region 入口按钮
        /// <summary>
        /// Exactly one of the go and cancel buttons is shown at a time.
        /// </summary>
        private void SetGoBlessBtnStatus(bool isShowGoBlessBtn)
        {
            NGUITools.SetActive(goBlessBtn, isShowGoBlessBtn);
            NGUITools.SetActive(overBlessBtn, !isShowGoBlessBtn);
        }
        /// <summary>
        /// 去赐福
        /// </summary>
        /// <param name="go"></param>
        private void OnClickGoBlessBtn(GameObject go)
        {
            UI_DanceStageSetting.CreateUI();
        }
        /// <summary>
        /// 不赐福了
        /// </summary>
        /// <param name="go"></param>
        private void OnClickOverBlessBtn(GameObject go)
        {
            // Broadcasts the cancel only when the local role is listed as blessing, so a click
            // while not blessing does nothing.
            if (CSingleton<ClientDanceRegiment>.Singleton.CheckIsBlessingByRoleId(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID))
            {
                Messenger.Broadcast("LocalPlayerCancelBless");
            }
        }
        
        /// <summary>
        /// 跳转到守护之神
        /// </summary>
        /// <param name="go"></param>
        private void OnClickGuardianAngleBtn(GameObject go)
        {
            // Same gate as ShowTimeCounter: the time in the group must be strictly greater than
            // TimeLimit, so at exactly the limit the tip is shown instead.
            if (CSingleton<ClientDanceRegiment>.Singleton.GetSelfJoinDanceGroupDuration() > CSingleton<ClientDanceRegiment>.Singleton.TimeLimit)
            {
                UIManager.ShowUISync(UIFlag.ui_guardian_angle);
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById("加入舞团24小时内不能参与 守护神 玩法哦!");
            }
        }
        #endregion

        /// <summary>
        /// 点击福气袋提示
        /// </summary>
        /// <param name="obj"></param>
        private void OnClickBlessBagTip(GameObject obj)
        {
            // Builds a two-part tip from god constant 1 and the level config of the current
            // blessing god level. content_01 holds four fixed rule lines, and content_02 lists the
            // extras for full blessing inside the green NGUI colour tag. Reward items other than
            // gold, exp and group icon are skipped, each non-zero building, culture, clean and bag
            // value adds one line, and nothing opens if constant 1 is missing.
            var extend = new CommonTipPanelExtend();
            Item_t_god_constant configCons = Config_t_god_constant.Singleton.GetConfig(1);
            if (configCons != null)
            {
                string descFormat = "   ";
                string descFormat1 = string.Format(Localization.Get("1.每隔 {0} 秒,福气自动增长。"), configCons.f_BlessingSpeed);
                string descFormat2 = Localization.Get("2.赐福的人数越多,福气增长的越快。");
                string descFormat3 = Localization.Get("3.福袋是自动获得的。");
                string descFormat4 = Localization.Get("4.福气涨满时,可额外获得(奖励以赐福开启时的守护神等级为准):");
                string descFormat5 = "";
                Item_t_god_level lvConfig = Config_t_god_level.Singleton.GetConfig(CSingleton<ClientDanceRegiment>.Singleton.currBlessGodLv);
                string str1 = "";
                string str2 = "";
                string str3 = "";
                string str4 = "";
                string str5 = "";
                string str6 = "";
                string str7 = "";
                if (lvConfig != null)
                {
                    List<GameHelper.RewardItem> list = GameHelper.ParseRewards(lvConfig.f_ItemRewards);
                    if (list != null)
                    {
                        for (int i = 0, max = list.Count; i < max; i++)
                        {
                            if (list[i].ItemID == (uint)eBlessEffectType.BlessEffect_Gold)
                            {
                                str1 = string.Format(Localization.Get(eBlessEffectType.BlessEffect_Gold.ToString()), list[i].ItemCount);
                                // Each line gets the three-space indent and ends in a newline,
                                // except the bag-count line, which is always last.
                                descFormat5 = descFormat5 + descFormat + str1 + "\n";
                            }
                            else if (list[i].ItemID == (uint)eBlessEffectType.BlessEffect_Exp)
                            {
                                str2 = string.Format(Localization.Get(eBlessEffectType.BlessEffect_Exp.ToString()), list[i].ItemCount);
                                descFormat5 = descFormat5 + descFormat + str2 + "\n";
                            }
                            else if (list[i].ItemID == (uint)eBlessEffectType.BlessEffect_DanceGroupIcon)
                            {
                                str3 = string.Format(Localization.Get(eBlessEffectType.BlessEffect_DanceGroupIcon.ToString()), list[i].ItemCount);
                                descFormat5 = descFormat5 + descFormat + str3 + "\n";
                            }
                        }
                    }
                    if (lvConfig.f_BuildingValue > 0)
                    {
                        str4 = string.Format(Localization.Get(eBlessEffectType.BlessEffect_Base.ToString()), lvConfig.f_BuildingValue);
                        descFormat5 = descFormat5 + descFormat + str4 + "\n";
                    }
                    if (lvConfig.f_CultureValue > 0)
                    {
                        str5 = string.Format(Localization.Get(eBlessEffectType.BlessEffect_GodTree.ToString()), lvConfig.f_CultureValue);
                        descFormat5 = descFormat5 + descFormat + str5 + "\n";
                    }
                    if (lvConfig.f_CleanValue > 0)
                    {
                        str6 = string.Format(Localization.Get(eBlessEffectType.BlessEffect_HotSpring.ToString()), lvConfig.f_CleanValue);
                        descFormat5 = descFormat5 + descFormat + str6 + "\n";
                    }
                    if (lvConfig.f_BlessingBagNum > 0)
                    {
                        str7 = string.Format(Localization.Get(eBlessEffectType.BlessEffect_BlessingBag.ToString()), lvConfig.f_BlessingBagNum);
                        descFormat5 = descFormat5 + descFormat + str7;
                    }
                }
                extend.title = Localization.Get("福气说明");
                extend.content_01 = string.Format("{0}\n{1}\n{2}\n{3}", descFormat1, descFormat2, descFormat3, descFormat4);
                extend.content_02 = string.Format("[00A623]{0}[-]", descFormat5);
                UIManager.ShowUISync(UIFlag.ui_guardian_angle, UIFlag.ui_common_tip_panel, UIFlag.none, false, extend);
            }
        }
        /// <summary>
        /// Opens the quick action window for a role found in the current room; unknown IDs are
        /// ignored.
        /// </summary>
        public void OnClickPlayerIcon(uint roleID)
        {
            var role = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(roleID);
            if (role != null)
            {
                UIManager.ShowUISync(UIFlag.ui_quick_action, role);
            }
        }
        /// <summary>
        /// Once the window is ready, showing or hiding its root also toggles the chat control,
        /// up-button, joystick and room-common windows and the billboard root, keeping the
        /// companion UI in step.
        /// </summary>
        public override void SetActiveByRoot(bool state)
        {
            base.SetActiveByRoot(state);
            if (this.ReadyShow)
            {
                UIWndBase chatWnd = UIManager.GetUIWnd(UIFlag.ui_world_chat_ctrl);
                if (chatWnd != null)
                {
                    chatWnd.SetActiveByRoot(state);
                }
                chatWnd = UIManager.GetUIWnd(UIFlag.ui_world_up_button);
                if (chatWnd != null)
                {
                    chatWnd.SetActiveByRoot(state);
                }
                chatWnd = UIManager.GetUIWnd(UIFlag.ui_joy_stick);
                if (chatWnd != null)
                {
                    chatWnd.SetActiveByRoot(state);
                }
                chatWnd = UIManager.GetUIWnd(UIFlag.ui_room_common);
                if (chatWnd != null)
                {
                    chatWnd.SetActiveByRoot(state);
                }
                Common.AppInterface.GUIModule.BillboardUI.SetParentRootActive(state);
            }
        }

        /// <summary>
        /// Closing only sends the quit request; the room is left in QuitRoom when the server's
        /// success message arrives.
        /// </summary>
        void ClickCloseBtn(GameObject go)
        {
            OnQuitRoomFun();
        }
        void QuitRoomSuc(GameMsg_S2C_QuitRoomSuc msg)
        {
            QuitRoom(msg);
        }

        /// <summary>
        /// Any quit type other than an active quit first shows the localized reason for that type;
        /// then the room module quits and the world UI loads.
        /// </summary>
        void QuitRoom(GameMsg_S2C_QuitRoomSuc msg)
        {
            if (msg.m_nQuitType != ERoomQuitType.ERoomQuitType_Active)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nQuitType.ToString()));
            }
            Common.AppInterface.RoomModule.QuitRoom();
            CSingleton<GameLogic>.Singleton.LoadWorldUI();
        }

        void OnQuitRoomFun()
        {
            //1.发送离开房间的消息
            CSingleton<ClientRoom>.Singleton.SendMsgQuitRoom();
        }

        void ClickFacilityBtn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dance_facility);
        }

        /// <summary>
        /// 打开舞团基础界面
        /// </summary>
        /// <param name="go"></param>
        void ClickBaseBtn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dance_base);
        }
        /// <summary>
        /// 打开舞团下的卡片系统
        /// </summary>
        /// <param name="go"></param>
        void ClickCardBtn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dg_card);
        }

        /// <summary>
        /// 摇许愿牌
        /// </summary>
        /// <param name="go"></param>
        void ClickTreeSign(GameObject go)
        {
            OpenAskTreeSign();
        }

        /// <summary>
        /// 导航去温泉
        /// </summary>
        /// <param name="go"></param>
        void ClickGotoSpa(GameObject go)
        {
            Messenger.Broadcast("NavMeshToHotSpring");
        }

        /// <summary>
        /// 打开技能流程
        /// </summary>
        /// <param name="go"></param>
        void ClickOpenSkill(GameObject go)
        {
            // Opens the skill view under the company war window's UI ID.
            UIManager.ShowUISync(UIFlag.ui_dance_company_war, UIFlag.ui_dance_company_war_skill);
        }

        void ClickOpenExtendBtn(GameObject go)
        {
            SetExtendStatus(true);
        }

        void ClickCloseExtendBtn(GameObject go)
        {
            SetExtendStatus(false);
        }

        private void OnClickChangeRoom(GameObject go)
        {
            UI_ChangeRoomWnd.Create();
        }

		/// <summary>
		/// 设置extend展开/隐藏
		/// </summary>
		/// <param name="isShow"></param>
		void SetExtendStatus(bool isShow)
        {
	        // While the extend buttons are out, the shop toggle's BoxCollider is disabled so the
	        // shop panel can't be opened. The flag also drives the red points, and only the button
	        // for the opposite action stays visible.
	        btnOpenShopPanelSpr.GetComponent<BoxCollider>().enabled = !isShow;
	        m_extendButtonsShowing = isShow;
			if (isShow)
            {
				extendTA.PlayForward();
				extendTP.PlayForward();
			}
			else
			{
				extendTA.PlayReverse();
				extendTP.PlayReverse();
			}
			openExtendBtn.SetActive(!isShow);
			closeExtendBtn.SetActive(isShow);
		}
		/// <summary>
		/// 快速入口
		/// </summary>
		/// <param name="go"></param>
		void ClickShowHandleBtn(GameObject go)
		{
			UIManager.ShowUISync(UIFlag.ui_quick_enter);
	    }

		/// <summary>
		/// Shows the wait message and, only if the row pool was never prepared, loads the
		/// hot-spring row prefab and collects each cell's UI_HotSpringCell_Row. It then yields one
		/// frame before laying out the rows and hiding the wait message.
		/// </summary>
		private IEnumerator OnShowWndAsync()
		{
			UIMessageMgr.ShowMsgWait(true);
            if (!contentHelper.WasInitPrefab)
            {
                m_asset = new NGUIAssetItem(UIFlag.ui_dance_regiment, "ui_hotspring_cell_row");
                m_asset.Load(() =>
                {
                    GameObject cellRowPrefab = (GameObject)m_asset.Prefab;
                    List<GameObject> list0 = contentHelper.PrepareCell(cellRowPrefab);
                    for (int i = 0, max = list0.Count; i < max; i++)
                    {
                        var uicell = list0[i].GetComponent<UI_HotSpringCell_Row>();
                        if (null != uicell)
                        {
                            hotspringRowList.Add(uicell);
                        }
                    }
                });
            }

            yield return null;
            ShowCurrentTypeItem(true);
            UIMessageMgr.ShowMsgWait(false);
        }
		/// <summary>
		/// Each row gets its minIndex, maxIndex and the constant 16; hotspringRowList must already
		/// be filled by the load callback for wrapIndex to be a valid index.
		/// </summary>
		void OnInitializeItem(GameObject obj, int wrapIndex, int minIndex, int maxIndex)
		{
			hotspringRowList[wrapIndex].InitData(minIndex, maxIndex, 16);
		}

        /// <summary>
        /// Cells whose data index is past the NPC list are hidden; the rest are reset with that
        /// NPC's config.
        /// </summary>
        private void OnShopInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            var item = m_ListCellNpc[wrapIndex];

            if (minIndex >= npcConfigList.Count)
            {
                item.Show = false;
                return;
            }
            item.Show = true;
            item.Reset(npcConfigList[minIndex]);
        }

        int allPosCount = -1;
        private List<UI_HotSpringCell_Row> hotspringRowList = new List<UI_HotSpringCell_Row>();
		/// <summary>
		/// The row list always has 13 items; isReset scrolls back to the start, and otherwise every
		/// visible row is updated in place.
		/// </summary>
		void ShowCurrentTypeItem(bool isReset)
		{
            contentHelper.SetItemRange(13);
            if(isReset)
            {
                contentHelper.ResetPanelAndClildPos();
            }
            else
            {
                contentHelper.UpdateAllItem();
            }
			
		}

	    void OpenAskTreeSign()
	    {
		    // 打开询问摇许愿牌窗口
		    UIManager.ShowUISync(UIFlag.ui_dance_regiment,UIFlag.ui_tree_asksign);
	    }

	    void OnClickShowClothBtn(GameObject go)
	    {
		    tweenPos.PlayForward();
		    SetBtnState(false);
	    }

	    void OnClickHideClothBtn(GameObject go)
	    {
		    tweenPos.PlayReverse();
		    SetBtnState(true);
	    }

	    void SetBtnState(bool isShowCloth)
	    {
		    btnHideClothNode.SetActive(!isShowCloth);
		    btnShowClothNode.SetActive(isShowCloth);
	    }

	    /// <summary>
	    /// Starts at 0.99 so the first Update already passes the 0.25 s threshold and
	    /// ShowTimeCounter runs on the first frame.
	    /// </summary>
	    float godTimeCounter = 0.99f;
	    /// <summary>
	    /// Two timers run here. The blessing display refreshes every 0.25 s, with the counter reset
	    /// to zero so leftover time is dropped. While invitations are queued, the head one is
	    /// declined once currDue counts down from 10 s to zero.
	    /// </summary>
	    private void Update()
	    {
	        if (CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_God))//守护之神
	        {
	            godTimeCounter += Time.deltaTime;
	            if (godTimeCounter >= 0.25f)
	            {
	                godTimeCounter = 0;
	                ShowTimeCounter();
	            }
	        }
	        if (askQueue.Count <= 0)
	        {
	            return;
	        }
	        currDue -= Time.deltaTime;
	        if (currDue <= 0)
	        {
	            CancelHandle();
	        }
	    }

	    /// <summary>
	    /// true shows the bag row and hides the extend and change-room buttons, false reverses
	    /// that; either way the bag slots are refilled for the current blessing god.
	    /// </summary>
	    private void RefresnBlessBagsStatus(bool isShowBlessUI)
        {
            NGUITools.SetActive(blessBagNode, isShowBlessUI);
            NGUITools.SetActive(extendNode, !isShowBlessUI);
            NGUITools.SetActive(btnChangeRoom, !isShowBlessUI);
            RefreshBlessBagInfo(CSingleton<ClientDanceRegiment>.Singleton.currBlessGodId);
        }

        /// <summary>
        /// The whole window hides while fishing and shows again after, and bless mode is reset to
        /// off both times.
        /// </summary>
        private void RefresnFishStatus(bool isShowFishUI)
        {
            NGUITools.SetActive(gameObject, !isShowFishUI);
            RefresnBlessBagsStatus(false);
        }
        
        #region 问许愿树排队

        /// <summary>
        /// Pending animation-card invitations, oldest first; only the head is shown in a message
        /// box, and currDue holds its remaining seconds out of timeDue.
        /// </summary>
        private Queue<ActionAskTipStruct> askQueue = new Queue<ActionAskTipStruct>();
        private float timeDue = 10.0f;
        private float currDue = 0;

	    /// <summary>
	    /// Declines the head invitation and restarts the 10 s countdown, then closes the message
	    /// box if nothing is left or shows the next invitation.
	    /// </summary>
	    void CancelHandle()
	    {
		    currDue = timeDue;
		    var data = askQueue.Dequeue();
            CSingleton<ClientRoom>.Singleton.RespAniCardInvite(data.config.f_id,data.inviteRoleId,false);

		    if (askQueue.Count <= 0)
		    {
                UIMessageMgr.HideMessageBoxImmediate();
            }
		    else
			{
				ShowAskPanel(askQueue.Peek());	
			}
	    }

	    /// <summary>
	    /// Queues the invitation and restarts the countdown. The head is shown again, so if one was
	    /// already pending, the box is shown for that earlier invite rather than the new one.
	    /// </summary>
	    void ReveciveDoAcion(Item_t_animation_card config,uint inviteRoleId)
	    {
		    var data = new ActionAskTipStruct();
		    data.config = config;
		    data.inviteRoleId = inviteRoleId;

		    askQueue.Enqueue(data);
		    currDue = timeDue;

		    ShowAskPanel(askQueue.Peek());
	    }

	    /// <summary>
	    /// The inviter's name is coloured by sex through the localized format, and card types other
	    /// than 1 use the vehicle text. If the inviter is no longer in the room nothing is shown,
	    /// and the invitation stays queued until it times out.
	    /// </summary>
	    void ShowAskPanel(ActionAskTipStruct data)
	    {
		    if (data == null)
			    return;
		    var member = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(data.inviteRoleId);
		    if (member != null)
		    {

			    string format = Localization.Get(member.sextype == Sex_Type.Boy ? "[0071e4]{0}[-]" : "[ff28c5]{0}[-]");
			    string nameColor = string.Format(format, member.roleName);
			    Item_t_item item = Config_t_item.Singleton.GetConfig(data.config.f_item);

				string content = null;
			    if (data.config.f_type != 1)
			    {
				    content = string.Format(Localization.Get("IsAchieveInviteActionByVehicle"), nameColor, item.f_Name);
			    }
			    else
			    {
				    content = string.Format(Localization.Get("IsAchieveInviteAction"), nameColor, item.f_Name);
			    }
                // Accepting while the local role is blessing shows a tip and declines instead. A
                // real accept answers the head invitation and empties the whole queue, so the
                // others get no answer and Update stops counting.
                UIMessageMgr.ShowMessageBoxOKCancel(content, () =>
			    {
				    if (CSingleton<ClientDanceRegiment>.Singleton.CheckIsBlessingByRoleId(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID))
				    {
					    UIMessageMgr.ShowMessageTips(Localization.Get("当前正在参加赐福，无法同意邀请"));
					    CancelHandle();
					    return;
				    }
				    CSingleton<ClientRoom>.Singleton.RespAniCardInvite(data.config.f_id, data.inviteRoleId, true);
				    askQueue.Clear();
			    }, CancelHandle);
		    }
	    }

        /// <summary>
        /// 重新设置UI，进入温泉
        /// </summary>
        /// <param name="isEnter"></param>
        private void OpenHotSpringFun(bool isEnter)
        {
            // Switches between the common button group and the hot-spring group with its exp
            // display, and hides the up-button and room-common windows while inside. On entry it
            // also refreshes the soap counts and shows the remove button only if the local role is
            // using an animation card.
            commonBtnCtrl.SetActive(!isEnter);
            hotSpringBtnCtrl.SetActive(isEnter);
            hotSpringExpRoot.SetActive(isEnter);
            UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_world_up_button);
            if (wnd != null)
            {
                wnd.SetActiveByRoot(!isEnter);
            }
            wnd = UIManager.GetUIWnd(UIFlag.ui_room_common);
            if (wnd != null)
            {
                wnd.SetActiveByRoot(!isEnter);
            }
            if (isEnter)
            {
                RefreshSoapCount();
                btnRemove.SetActive(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.IsUseAnimCard(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID));
            }
        }

        #region 二人转
        //查看肥皂使用情况
        private void RefreshSoapCount()
        {
            // Remaining uses are the max minus the facility count, clamped to 0..max; with max 3
            // and count 1 the label shows 2, and with count 5 it shows 0.
            byte compliment = CSingleton<ClientDanceRegiment>.Singleton.GetFacilityCountByBuildType(eBaseBuildType.ThrowSoap);
            int max = ClientDanceRegiment.GetMaxCount(eBaseBuildType.ThrowSoap);
            throwCountLbl.text = Mathf.Clamp(max - compliment,0,max).ToString();

            compliment = CSingleton<ClientDanceRegiment>.Singleton.GetFacilityCountByBuildType(eBaseBuildType.PickUpSoap);
            max = ClientDanceRegiment.GetMaxCount(eBaseBuildType.PickUpSoap);
            pickUpCountLbl.text = Mathf.Clamp(max - compliment,0,max).ToString();
        }

        bool isInHotSpring = false;
        uint mDailyExp = 0;
        uint mEnterExp = 0;
        uint expUpperLimit = 0;
        /// <summary>
        /// isEnter of 1 means entered. On entry it records the daily exp and the role's current exp
        /// as the baseline for OnRefreshRoleExp, and reads the cap from system config 104 with
        /// uint.Parse, which throws on text that isn't an unsigned number. It then shows the ad
        /// rate if a hot-spring ad exists. On entry or exit, every showing window outside
        /// enterHotSpringDisplayUI is hidden before the layout switches.
        /// </summary>
        private void EnterHotSpringRes(int isEnter, int dailyExp)
        {
            isInHotSpring = isEnter == 1;
            if(isInHotSpring)
            {
                mDailyExp = (uint)dailyExp;
                mEnterExp = CSingleton<ClientPlayer>.Singleton.RoleInfo.Exp;
                expUpperLimit = uint.Parse(Config_t_system_config.Singleton.GetConfig(104).f_value);
                hotSpringExpLbl.text = mDailyExp.ToString();
                if (CSingleton<ClientActivity>.Singleton.ContainsAd(EADType.EADType_HotSpring))
                {
                    UpdateActivityAdRes(EADType.EADType_HotSpring);
                }
                else
                {
                    ShowExp();
                }
            }
            foreach(var uitype in UIManager.GetAllShowingUI())
            {
                if(!enterHotSpringDisplayUI.Contains(uitype))
                {
                    UIManager.HideUIWnd(uitype);
                }
            }
            OpenHotSpringFun(isInHotSpring);
        }

        /// <summary>
        /// Only a hot-spring ad with a positive count sets a bonus: value times count, so 5 and 2
        /// give 10, shown after the level's base rate as base+10 per minute. It also allows the
        /// extra-exp request again.
        /// </summary>
        private void UpdateActivityAdRes(EADType type)
        {
            if (type == EADType.EADType_HotSpring)
            {
                var data = CSingleton<ClientActivity>.Singleton.GetAdInfo(type);
                if (data != null && data.m_RoleData != null && data.m_RoleData.m_nNum > 0)
                {
                    m_SendAdEx = true;
                    m_AdExp = data.m_AdConfig.m_nValue * data.m_RoleData.m_nNum;
                    uint lv_HotSpring = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nSpringLv;
                    uint old_exp = Config_t_dance_company_hot_spring.Singleton.GetConfig(lv_HotSpring).f_HotSpringExp;
                    hotSpringAddExpLbl.text = string.Format(Localization.Get("{0}+{1}/分钟"), old_exp.ToString(), m_AdExp.ToString());
                }
            }
        }

        /// <summary>
        /// Shows only the base per-minute exp for the group's hot-spring level.
        /// </summary>
        private void ShowExp()
        {
            uint lv_HotSpring = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nSpringLv;
            uint old_exp = Config_t_dance_company_hot_spring.Singleton.GetConfig(lv_HotSpring).f_HotSpringExp;
            hotSpringAddExpLbl.text = string.Format(Localization.Get("{0}/分钟"), old_exp.ToString());
        }

        /// <summary>
        /// After a successful throw, refreshes the remaining counts and closes the throw window.
        /// </summary>
        private void ThrowSoapSuc()
        {
            RefreshSoapCount();
            UIManager.HideUIWnd(UIFlag.ui_throw_soap);
        }
        private void PickUpSoapSuc(GameMsg_S2C_DanceGroup_PickUpSoapRes res)
        {
            RefreshSoapCount();
            UI_PickUpSoapWnd.CreateUI(res);
        }

        /// <summary>
        /// Checks remaining pick-ups the same way RefreshSoapCount does; at zero it shows the VIP
        /// times-not-enough prompt and sends nothing. The server result arrives through
        /// PickUpSoapSuc, which refreshes the counts and opens the result window.
        /// </summary>
        private void OnClickPickUpSoap(GameObject go)
        {
            byte compliment = CSingleton<ClientDanceRegiment>.Singleton.GetFacilityCountByBuildType(eBaseBuildType.PickUpSoap);
            int max = ClientDanceRegiment.GetMaxCount(eBaseBuildType.PickUpSoap);
            if (max - compliment <= 0)
            {
                CSingleton<ClientVIP>.Singleton.ShowTimesNotEnough();
                return;
            }
            CSingleton<ClientDanceRegiment>.Singleton.SendMsgPickUpSoap();
        }

        private void OnClickThrowSoap(GameObject go)
        {
            UI_ThrowSoapWnd.CreateUI();
        }

        private void OnClickRemoveActivCard(GameObject go)
        {
            CSingleton<ClientRoom>.Singleton.ReqStopAniCard();
        }

        private void OnHelpClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.DanceGroup);
        }

        /// <summary>
        /// Shows the remove button while the local role is playing an animation card.
        /// </summary>
        private void ActionBuildOrRemoveRes()
        {
            uint animCardId = 0;
            var isAction = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayAnimCardID(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.roleId, out animCardId);
            btnRemove.SetActive(isAction);
            //检查是否是双人动作，是的隐藏
            if(isAction)
            {
                var cfg = Config_t_animation_card.Singleton.GetConfig(animCardId);
                if(cfg != null && cfg.f_anim_type == 1)
                {
                    btnRemove.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The shown exp is what the role gained since entering plus the daily exp at entry, capped
        /// at expUpperLimit. For example, baseline 1000, current 1300 and daily 200 give 500; with
        /// a cap of 400 the label shows 400 and no ad request is made, because isOverMax stays true
        /// only while the total is within the cap.
        /// </summary>
        private void OnRefreshRoleExp()
        {
            uint nowExp;
            //当前角色在温泉内才计算温泉经验
            if(isInHotSpring)
            {
                nowExp = CSingleton<ClientPlayer>.Singleton.RoleInfo.Exp - mEnterExp + mDailyExp;
                bool isOverMax = true;
                if (nowExp > expUpperLimit)
                {
                    isOverMax = false;
                    nowExp = expUpperLimit;
                }
                if (m_AdExp != 0 && isOverMax && m_SendAdEx)//可以额外获得经验值
                {
                    m_SendAdEx = false;
                    var hotSpringAd = CSingleton<ClientActivity>.Singleton.GetAdInfo(EADType.EADType_HotSpring);
                    // The callback adds the returned bonus to the captured total and applies the
                    // cap again; a zero or negative value clears m_AdExp, so no further request is
                    // made until an ad update sets it again, and the label falls back to the base
                    // rate.
                    CSingleton<ClientActivity>.Singleton.SendGetActivityADExtra(hotSpringAd.m_AdConfig.m_nID, (msg) =>
                    {
                        if (msg.m_nValue > 0)//大于0才加
                        {
                            nowExp = nowExp + (uint)msg.m_nValue;
                            if (nowExp > expUpperLimit)
                            {
                                nowExp = expUpperLimit;
                            }
                            hotSpringExpLbl.text = nowExp.ToString();
                        }
                        else
                        {
                            m_AdExp = 0;
                            ShowExp();
                        }
                        m_SendAdEx = true;
                    });
                }
                else
                {
                    hotSpringExpLbl.text = nowExp.ToString();
                }
            }
        }
        #endregion

        #region 小红点

        /// <summary>
        /// Each entry ties a button widget and badge size to a predicate. The extend toggle and the
        /// base, card and facility buttons test m_extendButtonsShowing in opposite ways, so the
        /// dance-group badge sits on whichever is visible.
        /// </summary>
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            // 动作按钮
            yield return new LittleRedPoint(eFuncOpenKey.None, handleBtn.GetComponent<UIWidget>(), new Vector2(32,32), () =>{
                return LittleRedPointHelper.ShowRedPoint_QuickEnterButton();
            });

            // 扩展按钮
            yield return new LittleRedPoint(eFuncOpenKey.DanceGroup, openExtendBtn.transform.GetComponent<UIWidget>(), new Vector2(30,30), () =>{
                return !m_extendButtonsShowing && LittleRedPointHelper.ShowRedPoint_DanceGroup();
            });

            // 基地
            yield return new LittleRedPoint(eFuncOpenKey.DanceGroup, baseBtn.GetComponent<UIWidget>(), new Vector2(19,16), () =>{
                return m_extendButtonsShowing && (CSingleton<ClientDanceRegiment>.Singleton.CanBuildBase() || CSingleton<ClientDanceRegiment>.Singleton.HavePlayersInAskList());
            });

            // 卡牌
            yield return new LittleRedPoint(eFuncOpenKey.DanceGroup, cardBtn.GetComponent<UIWidget>(), new Vector2(19,16), () =>{
                return m_extendButtonsShowing && CSingleton<ClientDanceRegiment>.Singleton.CanCard();
            });
			
			// 设施
            yield return new LittleRedPoint(eFuncOpenKey.DanceGroup, facilityBtn.GetComponent<UIWidget>(), new Vector2(19,16), () =>{
                return m_extendButtonsShowing && (CSingleton<ClientDanceRegiment>.Singleton.CanGrowTree() || CSingleton<ClientDanceRegiment>.Singleton.CanCleanSpring() || CSingleton<ClientDanceRegiment>.Singleton.CanBuildArena());
            });

            // 命司
            yield return new LittleRedPoint(eFuncOpenKey.DanceGroup, guardianAngleBtn.GetComponent<UIWidget>(), new Vector2(32,32), () =>{
                return CSingleton<ClientDanceRegiment>.Singleton.CanPray() || CSingleton<ClientDanceRegiment>.Singleton.CanFeta();
            });

            // 技能
            yield return new LittleRedPoint(eFuncOpenKey.DanceGroup, skillBtn.GetComponent<UIWidget>(), new Vector2(19, 16), () => {
                return CSingleton<ClientDanceRegiment>.Singleton.CanSkillLevelUp();
            });
        }

        #endregion

        #region 守护之神
        /// <summary>
        /// Fills the five bag controls from the god's reward 1 to 5 and value 1 to 5 fields in
        /// order, passing slot numbers 1 to 5 and the target position; blessBagArray needs at least
        /// five entries, and nothing changes if the god ID has no config.
        /// </summary>
        private void RefreshBlessBagInfo(uint godId)
        {
            Item_t_god curGodLvConfig = Config_t_god.Singleton.GetConfig(godId);
            if (curGodLvConfig != null)
            {
                RewardItemElem rewardItemElem = GameHelper.ParseRewardItem(curGodLvConfig.f_BlessingReward1);
                blessBagArray[0].ShowInfo(rewardItemElem, curGodLvConfig.f_BlessingValue1, bagTargetTrans.position, 1);
                rewardItemElem = GameHelper.ParseRewardItem(curGodLvConfig.f_BlessingReward2);
                blessBagArray[1].ShowInfo(rewardItemElem, curGodLvConfig.f_BlessingValue2, bagTargetTrans.position, 2);
                rewardItemElem = GameHelper.ParseRewardItem(curGodLvConfig.f_BlessingReward3);
                blessBagArray[2].ShowInfo(rewardItemElem, curGodLvConfig.f_BlessingValue3, bagTargetTrans.position, 3);
                rewardItemElem = GameHelper.ParseRewardItem(curGodLvConfig.f_BlessingReward4);
                blessBagArray[3].ShowInfo(rewardItemElem, curGodLvConfig.f_BlessingValue4, bagTargetTrans.position, 4);
                rewardItemElem = GameHelper.ParseRewardItem(curGodLvConfig.f_BlessingReward5);
                blessBagArray[4].ShowInfo(rewardItemElem, curGodLvConfig.f_BlessingValue5, bagTargetTrans.position, 5);
            }
        }

        private void RefreshBlessBagsStatus()
        {
            if (blessBagArray != null)
            {
                for (int i = 0, max = blessBagArray.Length; i < max; i++)
                {
                    blessBagArray[i].RefreshStatus();
                }
            }
        }

        /// <summary>
        /// The progress bar is the current blessing points over the fifth threshold, so 150 of 300
        /// gives 0.5. When the points reach that threshold, the extra reward display is scheduled 2
        /// s later through Invoke by method name, so ShowExtraReward must keep its name.
        /// </summary>
        private void RefreshBlessExp()
        {
            Item_t_god curGodLvConfig = Config_t_god.Singleton.GetConfig(CSingleton<ClientDanceRegiment>.Singleton.currBlessGodId);
            if (curGodLvConfig != null)
            {
                bleeExpValSpr.fillAmount = 1f * CSingleton<ClientDanceRegiment>.Singleton.currBlessPoint / curGodLvConfig.f_BlessingValue5;
            }
            RefreshBlessBagsStatus();
            if (curGodLvConfig != null && CSingleton<ClientDanceRegiment>.Singleton.currBlessPoint >= curGodLvConfig.f_BlessingValue5)
            {
                Invoke("ShowExtraReward", 2.0f);
            }
        }

        /// <summary>
        /// Opens the item reward window for the current god level's items, then a tip listing the
        /// non-zero building, culture, clean and bag values, joined by two spaces with a line break
        /// before the clean value.
        /// </summary>
        private void ShowExtraReward()
        {
            Item_t_god_level lvExtraReward = Config_t_god_level.Singleton.GetConfig(CSingleton<ClientDanceRegiment>.Singleton.currBlessGodLv);
            if (lvExtraReward != null)
            {
                List<RewardItemElem> list = GameHelper.ParseRewardItems(lvExtraReward.f_ItemRewards);
                UIManager.ShowUISync(UIFlag.ui_item_reward, list);
                string descFormat5 = "";
                if (lvExtraReward.f_BuildingValue > 0)
                {
                    descFormat5 = string.Format(Localization.Get(eBlessEffectType.BlessEffect_Base.ToString()), lvExtraReward.f_BuildingValue);
                }
                if (lvExtraReward.f_CultureValue > 0)
                {
                    descFormat5 = descFormat5 + "  " + string.Format(Localization.Get(eBlessEffectType.BlessEffect_GodTree.ToString()), lvExtraReward.f_CultureValue);
                }
                if (lvExtraReward.f_CleanValue > 0)
                {
                    descFormat5 = descFormat5 + "\n" + string.Format(Localization.Get(eBlessEffectType.BlessEffect_HotSpring.ToString()), lvExtraReward.f_CleanValue);
                }
                if (lvExtraReward.f_BlessingBagNum > 0)
                {
                    descFormat5 = descFormat5 + "  " + string.Format(Localization.Get(eBlessEffectType.BlessEffect_BlessingBag.ToString()), lvExtraReward.f_BlessingBagNum);
                }
                UIMessageMgr.ShowMessageTips(descFormat5);
            }
        }

        /// <summary>
        /// Totals the reward counts of the bag slots 1 to 5 that the dance group reports as
        /// collected, using the group's own god config. A non-zero total shows one tip and clears
        /// the collected indices. The bar and bags are then refreshed against the current blessing
        /// god.
        /// </summary>
        private void JoinBlessSuc()
        {
            Item_t_god config = Config_t_god.Singleton.GetConfig(CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodId);
            if (config != null)
            {
                uint tmp = 0;
                RewardItemElem bagReward = null;
                if (CSingleton<ClientDanceRegiment>.Singleton.CheckContainBlessBagIndex(1))
                {
                    bagReward = GameHelper.ParseRewardItem(config.f_BlessingReward1);
                    tmp += bagReward.m_nCount;
                }
                if (CSingleton<ClientDanceRegiment>.Singleton.CheckContainBlessBagIndex(2))
                {
                    bagReward = GameHelper.ParseRewardItem(config.f_BlessingReward2);
                    tmp += bagReward.m_nCount;
                }
                if (CSingleton<ClientDanceRegiment>.Singleton.CheckContainBlessBagIndex(3))
                {
                    bagReward = GameHelper.ParseRewardItem(config.f_BlessingReward3);
                    tmp += bagReward.m_nCount;
                }
                if (CSingleton<ClientDanceRegiment>.Singleton.CheckContainBlessBagIndex(4))
                {
                    bagReward = GameHelper.ParseRewardItem(config.f_BlessingReward4);
                    tmp += bagReward.m_nCount;
                }
                if (CSingleton<ClientDanceRegiment>.Singleton.CheckContainBlessBagIndex(5))
                {
                    bagReward = GameHelper.ParseRewardItem(config.f_BlessingReward5);
                    tmp += bagReward.m_nCount;
                }
                if (tmp > 0)
                {
                    UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("GotGodBlessBag"), tmp));
                    CSingleton<ClientDanceRegiment>.Singleton.ClearBlessBagIndex();
                }
            }

            Item_t_god config2 = Config_t_god.Singleton.GetConfig(CSingleton<ClientDanceRegiment>.Singleton.currBlessGodId);
            if (config2 != null)
            {
                bleeExpValSpr.fillAmount = 1f * CSingleton<ClientDanceRegiment>.Singleton.currBlessPoint / config2.f_BlessingValue5;
            }
            RefreshBlessBagsStatus();
        }

        #endregion

        /// <summary>
        /// The broadcast reaches this window's own RefresnFishStatus, which hides it, before the
        /// fishing window is created with this window's UI ID.
        /// </summary>
        public void PlayerGoToFishSuc()
        {
            Messenger<bool>.Broadcast("IsShowFishUI", true);
            UI_FishingCommonWnd.Create(UIID);
        }

        /// <summary>
        /// 玩家取消钓鱼状态
        /// </summary>
        public void PlayerCancelFish()
        {
            // Reaches RefresnFishStatus with false, which shows this window again.
            Messenger<bool>.Broadcast("IsShowFishUI", false);
        }

        /// <summary>
        /// Opens the company war window with this window's UI ID as its parent.
        /// </summary>
        void OnClickWarEnter(GameObject go)
        {
            UI_DanceCompanyWarWnd.CreateView(this.m_UIID);
        }

        /// <summary>
        /// Windows that stay visible when EnterHotSpringRes hides everything else, including this
        /// window itself.
        /// </summary>
        private List<UIFlag> enterHotSpringDisplayUI = new List<UIFlag>
        {
            UIFlag.ui_dance_regiment,
            UIFlag.ui_world_up_button,
            UIFlag.ui_world_chat_ctrl,
            UIFlag.ui_room_common,
            UIFlag.ui_joy_stick,
            UIFlag.ui_chat_bubble
        };
    }
    #endregion
}
