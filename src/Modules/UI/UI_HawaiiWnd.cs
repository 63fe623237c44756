/*
 * Runs the in-room HUD for this scene. It wires buttons and two pooled wrap-content lists: one for
 * room players and one for the scene's guide entries. It also shows or hides several sibling
 * windows together and reacts to Messenger room events. Update does two jobs: it auto-declines the
 * front incoming action invite after timeDue seconds, and it drains or refills a breath value
 * while diving. A once-per-second InvokeRepeating counts down to the start or end of a daily
 * firework window read from config. RegisterMessage and RemoveMessage add and remove the same set
 * of listeners.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using JallaRa.Network.Utility;
using Common.Messenger;
using ClientData;
using Room;
using JallaRa;

namespace Modules.UI
{
    public sealed class UI_HawaiiWnd : UIWndBase
    {
        /// <summary>
        /// One component per pooled player cell, indexed by the helper's wrapIndex in
        /// OnInitializeItem and filled once in OnShowWnd.
        /// </summary>
        private List<UI_Cell_RoomPlayerInfo> m_ListCell = new List<UI_Cell_RoomPlayerInfo>();
        /// <summary>
        /// Pooled guide cells; OnShopInitializeItem indexes this by wrapIndex, while
        /// RefreshTimeTaskButton indexes it by config position.
        /// </summary>
        private List<UI_Cell_NPCInfo> m_ListCellNpc = new List<UI_Cell_NPCInfo>();
        #region UI
        [SerializeField]
        private GameObject btnClose;
        [SerializeField]
        private GameObject btnQuickEnterCtrl;
        [SerializeField]
        private GameObject btnInvite;

        [SerializeField]
        private UIWrapContentHelper m_CellContent;
        [SerializeField]
        private GameObject cellPlayerPrefab;
        [SerializeField]
        private TweenPosition tp_PlayerPanel;
        [SerializeField]
        private UISprite btnOpenPlayerPanelSpr;
        [SerializeField]
        private GameObject playerPanelCollider;
        [SerializeField]
        private GameObject btnChangeRoom;
        [SerializeField]
        private UILabel lblRoomID;

        [SerializeField]
        private UILabel lblNextRfTime;
        [SerializeField]
        private UIWrapContentHelper m_ShopCellContent;
        [SerializeField]
        private GameObject cellShopPrefab;

        [SerializeField]
        private GameObject btnDancing;
        
        [SerializeField]
        private UIWidget widgetBreathe;
        [SerializeField]
        private UISlider sliderBreathe;
        #endregion

        #region data
        /// <summary>
        /// Count of listPlayer at the moment it was assigned; OnInitializeItem uses it as the upper
        /// bound for data indices.
        /// </summary>
        int playerCount = 0;
        List<RoomPlayerData> listPlayer = new List<RoomPlayerData>();
        /// <summary>
        /// Guide config rows whose f_SceneID equals the current stage ID, appended in OnShowWnd.
        /// </summary>
        List<Item_t_world_guide> npcConfigList = new List<Item_t_world_guide>();
        /// <summary>
        /// Pending action invites. Only the front one is shown in the message box, and each is
        /// answered when it is dequeued or accepted.
        /// </summary>
        Queue<ActionAskTipStruct> askQueue = new Queue<ActionAskTipStruct>();
        /// <summary>
        /// Starts false, so the toggle call at the end of OnShowWnd opens the panel on first show.
        /// </summary>
        bool isOpenPanel = false;
        /// <summary>
        /// Seconds an invite stays on screen before CancelHandle declines it.
        /// </summary>
        float timeDue = 10f;
        float breatheInterval = 1;
        /// <summary>
        /// Breath drained per second underwater, taken from config on awake; refilling runs 50
        /// times faster. If the config gives 2, draining 10000 takes 5000 s and refilling from 0
        /// takes 100 s.
        /// </summary>
        float breatheSubValue = 1;
        /// <summary>
        /// Kept between 0 and maxBreatheValue; the slider shows breatheValue / maxBreatheValue, so
        /// the starting 100 shows as 0.01.
        /// </summary>
        float breatheValue = 100;
        float maxBreatheValue = 10000;
        /// <summary>
        /// Remaining seconds for the front invite, reset to timeDue whenever an invite is queued or
        /// removed.
        /// </summary>
        float currDue = 0;
        float checkBreatheTime = 0;

        /// <summary>
        /// Time left until the firework window starts or ends; lowered one second per tick.
        /// </summary>
        TimeSpan nextRefreshTs;
        TimeSpan oneSecondTs = new TimeSpan(0, 0, 1);
        StringBuilder sbTime = new StringBuilder();
        /// <summary>
        /// Passed to each guide cell in Reset and to RefreshTimeTaskButton.
        /// </summary>
        bool isInFireworkTime = false;

		[SerializeField]
		UIToggle m_CheckPlayer;
		[SerializeField]
		UIToggle m_CheckMap;
		[SerializeField]
		UISprite m_SpritePlayer;
		[SerializeField]
		GameObject m_PlayerRoot;
		[SerializeField]
		GameObject m_MapRoot;

        /// <summary>
        /// Changed only in OnChangeUnderwaterState, which ignores repeated values.
        /// </summary>
        bool isUnderwater = false;
        bool isRenYu = false;
        #endregion

        #region interface
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_hawaii;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            
            // Handlers are bound once on awake. The arrow sprite and the panel collider share the
            // same toggle handler, so clicking either one flips the panel.
            UIEventListener.Get(btnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(btnQuickEnterCtrl).onClick = OnClickQuickEnterCtrl;
            UIEventListener.Get(btnInvite).onClick = OpenInviteWnd;
            UIEventListener.Get(btnOpenPlayerPanelSpr.cachedGameObject).onClick = OnClickBtnOpenPlayerPanel;
            UIEventListener.Get(playerPanelCollider).onClick = OnClickBtnOpenPlayerPanel;
            UIEventListener.Get(btnChangeRoom).onClick = OnClickChangeRoom;

            UIEventListener.Get(btnDancing).onClick = OnClickBtnDancing;

	        EventDelegate.Set (m_CheckPlayer.onChange, OnTogglePlayerList);
	        EventDelegate.Set (m_CheckMap.onChange, OnToggleMapList);

            // The helpers call these with wrapIndex, the pool slot, and minIndex, the data index
            // the slot should display.
            m_CellContent.onInitItem = OnInitializeItem;
            m_ShopCellContent.onInitItem = OnShopInitializeItem;

            uint sceneID = Config_t_scene_pay.Singleton.CurSceneID;
            Item_t_scene_pay info = Config_t_scene_pay.Singleton.GetConfig(sceneID);

            // The invite button is visible only when the current scene's pay config has f_PayType
            // equal to 2.
            btnInvite.gameObject.SetActive(info.f_PayType == 2);

            // The slider starts full and hidden; Update shows it on the first underwater frame.
            sliderBreathe.value = 1;
            sliderBreathe.gameObject.SetActive(false);

            // Takes the drain rate from the first row of the world constant table.
            breatheSubValue = Config_t_world_constant.Singleton.Array[0].f_BreathingConsumptionPS;

            SafeArea.AddComponent(transform.Find("Panel_2/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_1/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_1/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("Panel_2/Anchor_BR"), ESafeArea.Right);
        }
        
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // The QuitRoomFun event goes straight to the quit request. The server's success reply
            // comes back on str_NotifyQuitRoomSucHandle and failure on str_CallbackQuitRoomFail.
            Messenger.AddListener(ClientRoom.QuitRoomFun, QuitJapanRoom);
            Messenger<Item_t_animation_card, uint>.AddListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger<RoomPlayerData>.AddListener(ClientRoom.str_NotifyEnterPlayer, OnRoomEnterPlayer);
            Messenger<uint>.AddListener(ClientRoom.str_NotifyQuitPlayerSuc, OnRoomQuitPlayer);

            Messenger<GameMsg_S2C_QuitRoomSuc>.AddListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<EQuitRoomRes>.AddListener(ClientRoom.str_CallbackQuitRoomFail, QuitRoomFailed);

            Messenger<uint>.AddListener("RefreshOtherPlayerTopUI", OnRefreshPlayerInfo);
            Messenger<bool>.AddListener("changeDancingAreaState", OnRefreshDancingBtn);

            Messenger<bool>.AddListener("ChangeUnderwaterState", OnChangeUnderwaterState);

            Messenger.AddListener("LocalPlayerGoToFishSuc", PlayerGoToFishSuc);
            Messenger.AddListener("LocalPlayerCancelFish", PlayerCancelFish);
            // This window broadcasts IsShowFishUI itself in PlayerGoToFishSuc and
            // PlayerCancelFish, so it hides and reshows itself through this listener.
            Messenger<bool>.AddListener("IsShowFishUI", RefresnFishStatus);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener(ClientRoom.QuitRoomFun, QuitJapanRoom);
            Messenger<Item_t_animation_card, uint>.RemoveListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger<RoomPlayerData>.RemoveListener(ClientRoom.str_NotifyEnterPlayer, OnRoomEnterPlayer);
            Messenger<uint>.RemoveListener(ClientRoom.str_NotifyQuitPlayerSuc, OnRoomQuitPlayer);

            Messenger<GameMsg_S2C_QuitRoomSuc>.RemoveListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<EQuitRoomRes>.RemoveListener(ClientRoom.str_CallbackQuitRoomFail, QuitRoomFailed);

            Messenger<uint>.RemoveListener("RefreshOtherPlayerTopUI", OnRefreshPlayerInfo);
            Messenger<bool>.RemoveListener("changeDancingAreaState", OnRefreshDancingBtn);

            Messenger<bool>.RemoveListener("ChangeUnderwaterState", OnChangeUnderwaterState);
            Messenger.RemoveListener("LocalPlayerGoToFishSuc", PlayerGoToFishSuc);
            Messenger.RemoveListener("LocalPlayerCancelFish", PlayerCancelFish);
            Messenger<bool>.RemoveListener("IsShowFishUI", RefresnFishStatus);
        }

        /// <summary>
        /// Cascades the active state to each of the five companion windows that currently exists,
        /// skipping any that return null. It also sets the billboard root, so the whole scene HUD
        /// hides and shows as one.
        /// </summary>
        public override void SetActiveByRoot(bool state)
        {
            base.SetActiveByRoot(state);
            UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_world_up_button);
            if (wnd != null)
            {
                wnd.SetActiveByRoot(state);
            }
            wnd = UIManager.GetUIWnd(UIFlag.ui_world_chat_ctrl);
            if (wnd != null)
            {
                wnd.SetActiveByRoot(state);
            }
            wnd = UIManager.GetUIWnd(UIFlag.ui_joy_stick);
            if (wnd != null)
            {
                wnd.SetActiveByRoot(state);
            }
            wnd = UIManager.GetUIWnd(UIFlag.ui_room_common);
            if (wnd != null)
            {
                wnd.SetActiveByRoot(state);
            }
            wnd = UIManager.GetUIWnd(UIFlag.ui_wishingwell);
            if (wnd != null)
            {
                wnd.SetActiveByRoot(state);
            }
            Common.AppInterface.GUIModule.BillboardUI.SetParentRootActive(state);
        }
        
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Creates the up-button and chat control windows before filling this window's lists.
            UI_WorldUpButtonWnd.CreateUI(new WorldUpButtomCreateParam { isWorld = false, absolute = 0 }, UIFlag.ui_world);
            ChatCtrlExtend ext = new ChatCtrlExtend();
            ext.isOpenVoice = true;
            ext.isOpenOptimize = true;
            ext.isOpenHideBtn = true;
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_world_chat_ctrl, UIFlag.ui_world, false, ext);
            // "D2" pads the room number to two digits, so room 7 shows as "07".
            lblRoomID.text = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomNum.ToString("D2");

            // WasInitPrefab guards against creating and listing pooled cells a second time when
            // the window is shown again.
            if (!m_CellContent.WasInitPrefab)
            {
                List<GameObject> assetList = m_CellContent.PrepareCell(cellPlayerPrefab);
                for (int i = 0, cnt = assetList.Count; i < cnt; i++)
                {
                    UI_Cell_RoomPlayerInfo cell = assetList[i].GetComponent<UI_Cell_RoomPlayerInfo>();
                    m_ListCell.Add(cell);
                }
            }
            
            // Snaps the panel to the tween's start and disables the tween, so it stays still until
            // the toggle plays it.
            tp_PlayerPanel.cachedTransform.localPosition = tp_PlayerPanel.from;
            tp_PlayerPanel.enabled = false;
            // Passing true resets the scroll panel as well as the child positions.
            RefreshPlayerPanel(true);

            if (!m_ShopCellContent.WasInitPrefab)
            {
                List<GameObject> assetList = m_ShopCellContent.PrepareCell(cellShopPrefab);
                for (int i = 0; i < assetList.Count; i++)
                {
                    UI_Cell_NPCInfo cell = assetList[i].GetComponent<UI_Cell_NPCInfo>();
                    m_ListCellNpc.Add(cell);
                }
            }

            uint sceneId = Common.AppInterface.RoomModule.GetRoom().RoomParam.m_StageID;
            // Keeps only the guide rows for the stage the room was opened with.
            for (int i = 0; i < Config_t_world_guide.Singleton.Array.Length; i++)
            {
                if(Config_t_world_guide.Singleton.Array[i].f_SceneID == sceneId)
                {
                    npcConfigList.Add(Config_t_world_guide.Singleton.Array[i]);
                }
            }

            m_ShopCellContent.SetItemRange(npcConfigList.Count);
            m_ShopCellContent.ResetPanelAndClildPos();

            // Computes the countdown before the repeating tick starts. The zero delay makes the
            // first tick run at once: with 00:10:00 left, Init stores 00:10:01 and the first tick
            // displays 00:10:00.
            InitNextRefreshTips();
            InvokeRepeating("RefreshRefreshTipsLabel", 0, 1f);

            // Toggles isOpenPanel; on the first show it goes from false to true and plays both
            // tweens forward.
            OnClickBtnOpenPlayerPanel(btnOpenPlayerPanelSpr.gameObject);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
           
        }
        #endregion
        

        #region logic
        /// <summary>
        /// true also resets the scroll panel, which OnShowWnd uses. false only repositions
        /// children, so enter and quit events keep the current scroll.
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
        /// Slots whose data index falls past the list are hidden. For example, with 3 players and a
        /// pool of 5, slots given minIndex 3 and 4 hide.
        /// </summary>
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (minIndex >= playerCount)
            {
                m_ListCell[wrapIndex].Hide();
                return;
            }
            
            m_ListCell[wrapIndex].Show(listPlayer[minIndex]);
        }

        /// <summary>
        /// Same bound check as the player list, using the Show property and the current firework
        /// state.
        /// </summary>
        void OnShopInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            UI_Cell_NPCInfo cell = m_ListCellNpc[wrapIndex];
            if (minIndex >= npcConfigList.Count)
            {
                cell.Show = false;
                return;
            }
            cell.Show = true;
            cell.Reset(npcConfigList[minIndex],isInFireworkTime);
        }
        /// <summary>
        /// Only rows with f_type 2 are touched. Config index i maps straight to the pooled cell at
        /// index i, and the count and null checks skip rows with no matching cell.
        /// </summary>
        public void RefreshTimeTaskButton(bool show) 
        {
            for (int i = 0, cnt = npcConfigList.Count; i < cnt; ++i )
            {
                if (npcConfigList[i].f_type == 2)
                {
                    if (m_ListCellNpc.Count>i && m_ListCellNpc[i]!=null)
                    {
                        m_ListCellNpc[i].RefreshTimeTaskButton(show);
                    }
                }
            }
        }
        #endregion

        #region click
        void OnClickBtnClose(GameObject go)
        {
            // OK only sends the quit request; the scene change happens later in QuitRoom once the
            // server confirms.
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确定退出场景吗？"), QuitJapanRoom);
        }

        void OnClickQuickEnterCtrl(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_quick_enter, new Vector3(120, 0, 0));
            
        }
        void OpenInviteWnd(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_travel_world, UIFlag.ui_world_invite);
        }

        

        void QuitJapanRoom()
        {
            CSingleton<ClientRoom>.Singleton.SendMsgQuitRoom();
        }

        void OnClickBtnOpenPlayerPanel(GameObject go)
        {
            // The arrow sprite name and both tweens switch together, so the arrow and panel stay
            // in step in either direction.
            isOpenPanel = !isOpenPanel;
            if (isOpenPanel)
            {
                btnOpenPlayerPanelSpr.spriteName = "s_jiantou1";
                tp_PlayerPanel.PlayForward();
                btnOpenPlayerPanelSpr.GetComponent<TweenPosition>().PlayForward();
            }
            else
            {
                btnOpenPlayerPanelSpr.spriteName = "s_jiantou2";
                tp_PlayerPanel.PlayReverse();
                btnOpenPlayerPanelSpr.GetComponent<TweenPosition>().PlayReverse();
            }

        }

        void OnClickChangeRoom(GameObject go)
        {
            UI_ChangeRoomWnd.Create();
        }
        #endregion

        #region listener
        void OnRoomEnterPlayer(RoomPlayerData player)
        {
            RefreshPlayerPanel(false);
        }
        /// <summary>
        /// Every pooled cell receives the role ID, and each cell handles the update itself.
        /// </summary>
        void OnRefreshPlayerInfo(uint roleID)
        {
            for (int i = 0; i < m_ListCell.Count; i++)
            {
                m_ListCell[i].RefreshPlayerInfo(roleID);
            }
        }
        /// <summary>
        /// Besides refreshing the list, tells the quick action window which role left so it can
        /// react.
        /// </summary>
        void OnRoomQuitPlayer(uint roleID)
        {
            RefreshPlayerPanel(false);
            UI_QucikActionWnd wnd = UIManager.GetUIWnd(UIFlag.ui_quick_action) as UI_QucikActionWnd;
            if(null != wnd)
            {
                wnd.QuitPlayerIsHideQuickWndByPos(roleID);
            }

        }
        void QuitRoomSuc(GameMsg_S2C_QuitRoomSuc msg)
        {
            QuitRoom(msg);
        }
        /// <summary>
        /// A quit of type ERoomQuitType_Active shows no message. Any other type shows a localized
        /// text keyed by the enum name, and in every case the client leaves the room and reloads
        /// the world UI.
        /// </summary>
        void QuitRoom(GameMsg_S2C_QuitRoomSuc msg)
        {
            if (msg.m_nQuitType != JallaRa.ERoomQuitType.ERoomQuitType_Active)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nQuitType.ToString()));
            }
            Common.AppInterface.RoomModule.QuitRoom();
            CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
        }
        void QuitRoomFailed(EQuitRoomRes res)
        {
            // Hides the wait indicator before showing the failure text, which is keyed by the enum
            // name.
            UIMessageMgr.ShowMsgWait(false, "");
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()));
        }

        void ReveciveDoAcion(Item_t_animation_card config, uint inviteRoleId)
        {
            // 游泳中或者飞行中不能进行交互动作
            if (Common.AppInterface.RoomModule.RoomPlayer.IsSwimming || Common.AppInterface.RoomModule.RoomPlayer.player.IsInFlight) return;
            // Checks both sides: the local player above and the inviter here, and drops the invite
            // if either is swimming or in flight.
            RoomPlayer player = Common.AppInterface.RoomModule.GetRoom().GetRoomPlayer(inviteRoleId);
            if (player == null) return;
            if (player.IsSwimming || player.player.IsInFlight) return;

            ActionAskTipStruct data = new ActionAskTipStruct();
            data.config = config;
            data.inviteRoleId = inviteRoleId;
            askQueue.Enqueue(data);
            
            // Each new invite restarts the countdown and re-shows the invite at the front of the
            // queue.
            currDue = timeDue;
            ShowAskPanel(askQueue.Peek());
        }
        #endregion

        #region Breathe

        void Update()
        {
            // The countdown runs only while invites are pending; reaching zero declines the front
            // one.
            if (askQueue.Count != 0)
            {
                currDue -= Time.deltaTime;
                if (currDue <= 0)
                {
                    CancelHandle();
                }
            }

            if (isUnderwater)
            {
                // Clamping to exactly 0 is what lets the == 0 test below match.
                if (breatheValue > 0)
                {
                    breatheValue -= (Time.deltaTime * breatheSubValue);

                    if (breatheValue < 0)
                    {
                        breatheValue = 0;
                    }
                }

                // While breath stays at 0 and isRenYu is false, this broadcasts Up on every frame.
                if (breatheValue == 0 && !isRenYu)
                {
                    Messenger<Room.RoomBase.eVerticalMoveType>.Broadcast("ChangePlayerVerticalMoveType", Room.RoomBase.eVerticalMoveType.Up);
                }

                if (!sliderBreathe.gameObject.activeSelf)
                {
                    sliderBreathe.gameObject.SetActive(true);
                }

                RefreshBreatheUI();
            }
            else
            {
                // Refill runs only below the maximum, and the slider hides on the frame the value
                // reaches the cap.
                if (breatheValue < maxBreatheValue)
                {
                    breatheValue += (Time.deltaTime * breatheSubValue*50);

                    if (breatheValue > maxBreatheValue)
                    {
                        breatheValue = maxBreatheValue;
                        sliderBreathe.gameObject.SetActive(false);
                    }
                }
                RefreshBreatheUI();
            }
        }

        private void RefreshBreatheUI()
        {
            sliderBreathe.value = breatheValue / maxBreatheValue;
        }
        /// <summary>
        /// Serves both as the timeout and as the message box's Cancel callback. It declines the
        /// front invite, then hides the box when the queue is empty or shows the next invite.
        /// </summary>
        private void CancelHandle()
        {
            currDue = timeDue;
            ActionAskTipStruct info = askQueue.Dequeue();
            CSingleton<ClientRoom>.Singleton.RespAniCardInvite(info.config.f_id, info.inviteRoleId, false);
            //检查是否处理完
            if (askQueue.Count <= 0)
            {
                UIMessageMgr.HideMessageBoxImmediate();
                return;
            }
            ShowAskPanel(askQueue.Peek());
        }
        /// <summary>
        /// If the inviter is not found in the room info, nothing is shown; the invite stays queued,
        /// and the Update timeout later declines it.
        /// </summary>
        private void ShowAskPanel(ClientData.ActionAskTipStruct data)
        {
            if (data == null)
            {
                return;
            }

            RoomPlayerData player = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(data.inviteRoleId);
            if (player != null)
            {
                // The inviter's name goes through a localized format chosen by sex, using NGUI
                // color tag markup.
                string colorText =  string.Format(Localization.Get(player.sextype == Sex_Type.Boy ? "[0071e4]{0}[-]" : "[ff28c5]{0}[-]"),player.roleName);
                
                Item_t_item item = Config_t_item.Singleton.GetConfig(data.config.f_item);
                string content = null;
                // f_type 1 uses the plain invite text; any other type uses the vehicle text.
                if (data.config.f_type != 1)
                {
                    content = string.Format(Localization.Get("IsAchieveInviteActionByVehicle"), colorText, item.f_Name);
                }
                else
                {
                    content = string.Format(Localization.Get("IsAchieveInviteAction"),colorText, item.f_Name);
                }

                // The OK callback checks swimming and flight again at click time, because either
                // player may have changed state since the box opened. On accept it clears the
                // queue, which also stops the Update countdown.
                UIMessageMgr.ShowMessageBoxOKCancel(content, () =>
                {
                    // 游泳中或者飞行中不能进行交互动作
                    if (Common.AppInterface.RoomModule.RoomPlayer.IsSwimming || Common.AppInterface.RoomModule.RoomPlayer.player.IsInFlight)
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("游泳中无法使用交互动作!"));
                        return;
                    }
                    RoomPlayer roomPlayer = Common.AppInterface.RoomModule.GetRoom().GetRoomPlayer(data.inviteRoleId);
                    if (roomPlayer == null) return;
                    if (roomPlayer.IsSwimming || roomPlayer.player.IsInFlight)
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("游泳中无法使用交互动作!"));
                        return;
                    }
                    CSingleton<ClientRoom>.Singleton.RespAniCardInvite(data.config.f_id, data.inviteRoleId, true);
                    askQueue.Clear();
                }, CancelHandle);
            }
        }
       
        #endregion
        
        #region 刷新时间
        /// <summary>
        /// Reads config row 1 and parses its start and end strings as TimeSpan, comparing them to
        /// the server time of day. Inside the window, the countdown is to the end. Before it, the
        /// countdown is to the start. After the end, it counts to the next day's start: with start
        /// 20:00 and now 21:30, 20:00 + 24h − 21:30 = 22:30.
        /// </summary>
        public void InitNextRefreshTips()
        {
            TimeSpan startTime = TimeSpan.Parse(Config_t_world_firework_refresh.Singleton.Array[1].f_RefreshStartTime);
            TimeSpan endTime = TimeSpan.Parse(Config_t_world_firework_refresh.Singleton.Array[1].f_RefreshEndTime);
            TimeSpan currTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime.TimeOfDay;

            if (currTime >= startTime && currTime < endTime)
            {
                nextRefreshTs = endTime - currTime;
                isInFireworkTime = true;
            }
            else
            {
                isInFireworkTime = false;
                if (currTime < startTime)
                {
                    nextRefreshTs = startTime - currTime;

                }
                else
                {
                    nextRefreshTs = startTime.Add(new TimeSpan(1, 0, 0, 0)) - currTime;
                }
            }
            // Updates the guide cells' time task buttons whenever the window state is recomputed,
            // including each time the countdown runs out.
            RefreshTimeTaskButton(isInFireworkTime);
            //因为首次执行InvokeRepeating会立即执行
            nextRefreshTs = nextRefreshTs.Add(oneSecondTs);
        }

        private void RefreshRefreshTipsLabel()
        {
            nextRefreshTs = nextRefreshTs.Subtract(oneSecondTs);
            // Clears the shared builder because AppendFormat appends to whatever it already holds.
            sbTime.Remove(0, sbTime.Length);
            if (isInFireworkTime)
            {
                lblNextRfTime.text = sbTime.AppendFormat(Localization.Get("海底寻宝将于[ff0000]{0}:{1}:{2}[-]后结束"), nextRefreshTs.Hours.ToString("D2"), nextRefreshTs.Minutes.ToString("D2"), nextRefreshTs.Seconds.ToString("D2")).ToString();
            }
            else
            {
                lblNextRfTime.text = sbTime.AppendFormat(Localization.Get("海底寻宝将于[ff0000]{0}:{1}:{2}[-]后开始"), nextRefreshTs.Hours.ToString("D2"), nextRefreshTs.Minutes.ToString("D2"), nextRefreshTs.Seconds.ToString("D2")).ToString();
            }

            // Ticks < 1 covers zero and negative values. Recomputing then flips isInFireworkTime
            // according to server time and starts a fresh countdown.
            if (nextRefreshTs.Ticks < 1)
            {
                InitNextRefreshTips();
            }
        }
        #endregion

		/// <summary>
		/// Acts only when this toggle becomes checked; the handler of the newly checked toggle sets
		/// both roots.
		/// </summary>
		void OnTogglePlayerList()
		{
			if (m_CheckPlayer.value) {
				m_PlayerRoot.SetActive (true);
				m_MapRoot.SetActive (false);
			}
		}
		void OnToggleMapList()
		{
			if (m_CheckMap.value) {
				m_PlayerRoot.SetActive (false);
				m_MapRoot.SetActive (true);
			}
		}

        void OnRefreshDancingBtn(bool inArea)
        {
            btnDancing.SetActive(inArea);
        }
        /// <summary>
        /// Checks run in order, and only the first failing check shows its tip before returning.
        /// Only when all pass does the stage setting window open.
        /// </summary>
        void OnClickBtnDancing(GameObject go)
        {
            RoomPlayer role = Common.AppInterface.RoomModule.RoomPlayer;
            if (role.roomPlayer.moveType == RoomRoleMoveType.DriveCar || CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.SpiritMount))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除坐骑状态再执行此操作。"));
                return;
            }
            if (role.player.IsPlayingAnimCard)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除当前动作再执行此操作。"));
                return;
            }
            if (role.player.IsSpiritAvatar)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除化身技能再执行此操作。"));
                return;
            }
            if (role.IsSitDownIng)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先站立再执行此操作。"));
                return;
            }
            UI_StageSetting.CreateUI();
        }

        private void OnChangeUnderwaterState(bool underwater)
        {
            if (isUnderwater != underwater)
            {
                isUnderwater = underwater;
                if (!isUnderwater)
                {
                    // Leaving the water broadcasts None, ending any Up move forced when breath ran
                    // out.
                    Messenger<Room.RoomBase.eVerticalMoveType>.Broadcast("ChangePlayerVerticalMoveType", Room.RoomBase.eVerticalMoveType.None);
                }
                else
                {
                    // isRenYu is recomputed on each dive from the clothes equipped now. When it is
                    // set, the breath widget is hidden and breath running out no longer forces the
                    // player up; otherwise the widget is shown again.
                    isRenYu = false;
                    widgetBreathe.cachedGameObject.SetActive(true);
                    if (ClientData.ItemCommonDef.CheckIsRenyu(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedClothByID(), CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex))
                    {
                        isRenYu = true;
                        widgetBreathe.cachedGameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// The broadcast hides this window through RefresnFishStatus before the fishing window is
        /// created with this window's UIID.
        /// </summary>
        public void PlayerGoToFishSuc()
        {
            Messenger<bool>.Broadcast("IsShowFishUI", true);
            UI_FishingCommonWnd.Create(this.UIID);
        }
        public void PlayerCancelFish()
        {
            Messenger<bool>.Broadcast("IsShowFishUI", false);
        }
        private void RefresnFishStatus(bool isShowFishUI)
        {
            // Inverse mapping: the HUD is hidden while the fishing UI is shown and shown again
            // when it is not.
            NGUITools.SetActive(gameObject, !isShowFishUI);
        }

    }
}
