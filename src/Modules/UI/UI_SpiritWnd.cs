/*
 * Drives the main window of the spirit city room. It wires buttons to sub-windows, keeps a
 * scrolling list of room players and a list of NPC guide entries for the current stage, and shows
 * a countdown to the next spirit refresh. OnShowWnd prepares the pooled cells, fills the NPC list
 * from the world guide table and starts a once-per-second countdown. Room messages registered in
 * RegisterMessage then refresh the player list or route quit results. Incoming animation-card
 * invites are queued, answered one at a time, and each is declined automatically after ten
 * seconds. Leaving the room always goes through a quit request, and the success reply either runs
 * a pending battle callback or returns to the world UI.
 */
using System;
using Device;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine;
using Common.Messenger;
using System.Collections.Generic;
using ClientData;
using Room;
using System.Text;

namespace Modules.UI
{
    /// <summary>
    /// Window registered as ui_spirit; it also supplies red-point definitions for its buttons
    /// through ILittleRedPointable.
    /// </summary>
    public sealed class UI_SpiritWnd : UIWndBase, ILittleRedPointable
    {
        [SerializeField]
        private GameObject btnClose;
        [SerializeField]
        private GameObject btnFeed;
        [SerializeField]
        private GameObject btnIncubate;
        [SerializeField]
        private GameObject btnArrayDeployment;
        [SerializeField]
        private GameObject m_Btn_Exchange;
        [SerializeField]
        private GameObject m_Btn_Trainer;
        [SerializeField]
        private GameObject btnQuickEnterCtrl;
        [SerializeField]
        private GameObject btnRightCtrl;
        [SerializeField]
        private TweenAlpha ta_RightCtrl;
        [SerializeField]
        private TweenPosition tp_RightCtrl;

        [SerializeField]
        private UIWrapContentHelper m_CellContent;
        [SerializeField]
        private GameObject cellPlayerPrefab;
        /// <summary>
        /// Pooled player cells created once by PrepareCell, in the order PrepareCell returns them;
        /// OnInitializeItem indexes this list by wrapIndex.
        /// </summary>
        private List<UI_Cell_RoomPlayerInfo> m_ListCell = new List<UI_Cell_RoomPlayerInfo>();

        [SerializeField]
        private UIWrapContentHelper m_ShopCellContent;
        [SerializeField]
        private GameObject cellShopPrefab;
        /// <summary>
        /// Pooled NPC cells, filled the same way as m_ListCell and indexed by wrapIndex in
        /// OnShopInitializeItem.
        /// </summary>
        private List<UI_Cell_NPCInfo> m_ListCellNpc = new List<UI_Cell_NPCInfo>();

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
        private UILabel lblNextRfContent;

        [SerializeField]
        private GameObject BtnHelp;

        [SerializeField]
        private GameObject BtnShowTips;

        [SerializeField]
        private GameObject m_ObjEffect;

        [SerializeField]
        private GameObject m_Obj_Panel;
        [SerializeField]
        private GameObject m_Obj_Currency;

        [SerializeField]
        private UIToggle m_CheckPlayer;
        [SerializeField]
        private UIToggle m_CheckMap;
        [SerializeField]
        private UISprite m_SpritePlayer;
        [SerializeField]
        private GameObject m_PlayerRoot;
        [SerializeField]
        private GameObject m_MapRoot;
        [SerializeField]
        private GameObject m_Btn_Map;

        [SerializeField]
        private GameObject m_Btn_SpiritTask;
        /// <summary>
        /// Player count captured at the last RefreshPlayerPanel; OnInitializeItem hides any cell
        /// whose data row is at or beyond it.
        /// </summary>
        private int playerCount;
        private List<RoomPlayerData> listPlayer = new List<RoomPlayerData>();
        /// <summary>
        /// World guide rows for the current stage whose f_open is 1; cleared and rebuilt on every
        /// show.
        /// </summary>
        private List<Item_t_world_guide> npcConfigList = new List<Item_t_world_guide>();

        /// <summary>
        /// Pending animation-card invites; the head of the queue is the one shown in the OK/Cancel
        /// box.
        /// </summary>
        private Queue<ActionAskTipStruct> askQueue = new Queue<ActionAskTipStruct>();
        private float timeDue = 10f; //10秒
        /// <summary>
        /// Counts down from timeDue while askQueue is non-empty; reaching zero declines the head
        /// invite.
        /// </summary>
        private float currDue;

        [SerializeField]
        private GameObject m_Root_JumpPoint;
        [SerializeField]
        private UILabel m_Label_JumpTopUIPre;
        /// <summary>
        /// Labels created lazily, one per jump point, keyed by the same byte keys as jumpObjs.
        /// </summary>
        private Dictionary<byte, UnityEngine.GameObject> jumpTopUI = new Dictionary<byte, GameObject>();
        /// <summary>
        /// Taken from the room in OnShowWnd; while it is null, Update places no jump point labels.
        /// </summary>
        private Dictionary<byte, UnityEngine.GameObject> jumpObjs;
        private SpiritCityRoom spiritCityRoom;
        /// <summary>
        /// Time left until the next refresh point; RefreshRefreshTipsLabel reduces it by one second
        /// per tick.
        /// </summary>
        private System.TimeSpan nextRefreshTs;
        private System.TimeSpan oneSecondTs = new System.TimeSpan(0, 0, 1);
        /// <summary>
        /// Reused builder and format for the per-second label, with each part padded to two digits;
        /// e.g. a span of 1h 5m 9s shows as 01:05:09.
        /// </summary>
        private System.Text.StringBuilder sbTime = new StringBuilder();
        private string formatTime = "{0}:{1}:{2}";

        [SerializeField]
        private GameObject m_BtnBattle;

        #region redPoint
        [SerializeField]
        private GameObject redPoint_SpiritBag;
        #endregion

        /// <summary>
        /// Set only by GoToBattle; when non-null, the next quit-success reply runs it instead of
        /// returning to the world UI.
        /// </summary>
        private        System.Action goToBattleAct;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit;
        }

        /// <summary>
        /// Binds every button and toggle once on awake. Click handlers are assigned with = rather
        /// than +=, so a second binding replaces the first instead of stacking.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(btnFeed).onClick = OnClickBtnFeed;
            UIEventListener.Get(btnIncubate).onClick = OnClickBtnIncubate;
            UIEventListener.Get(btnArrayDeployment).onClick = OnClickBtnMagicArray;
            UIEventListener.Get(btnRightCtrl).onClick = OnClickRightCtrl;
            UIEventListener.Get(btnQuickEnterCtrl).onClick = OnClickQuickEnterCtrl;

            m_CellContent.onInitItem = OnInitializeItem;
            m_ShopCellContent.onInitItem = OnShopInitializeItem;

            UIEventListener.Get(btnOpenPlayerPanelSpr.cachedGameObject).onClick = OnClickBtnOpenPlayerPanel;
            UIEventListener.Get(playerPanelCollider).onClick = OnClickBtnOpenPlayerPanel;
            UIEventListener.Get(btnChangeRoom).onClick = OnClickChangeRoom;
            UIEventListener.Get(BtnHelp).onClick = OnHelpClick;
            UIEventListener.Get(BtnShowTips).onClick = OnClickBtnShowTips;
            UIEventListener.Get(m_Btn_Map).onClick = OnClickMap;
            UIEventListener.Get(m_Btn_SpiritTask).onClick = OnClickSpiritTask;
            UIEventListener.Get(m_Btn_Exchange).onClick = ((GameObject x) =>
            {
                UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_exchange, UIFlag.none, false, null, UIFlag.none);
            });
            UIEventListener.Get(m_Btn_Trainer).onClick = OnClickTrainer;

            EventDelegate.Set(m_CheckPlayer.onChange, OnTogglePlayerList);
            EventDelegate.Set(m_CheckMap.onChange, OnToggleMapList);


            UIEventListener.Get(m_BtnBattle).onClick = ((GameObject o) => 
             { 
                 UI_Spirit_Fight_AreaWnd.Create();
             });


			// Attaches safe-area adjustment to the left and right anchors; for the top-right
			// currency anchor, one child path is passed as an extra argument.
			SafeArea.AddComponent(transform.Find("Panel_2/Anchor_CL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_2/Anchor_BR"), ESafeArea.Right);

            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_1/Anchor_TR"), ESafeArea.Right, new List<string>()
            {
                "CurrencyRoot/Sprite_TopCurrencyBG",
            });
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_1/Anchor_TL"), ESafeArea.Left);
        }

        /// <summary>
        /// Each listener added here has a matching RemoveListener in RemoveMessage with the same
        /// key and handler; keep the two lists in step when adding or removing a message.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<Item_t_animation_card, uint>.AddListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger<RoomPlayerData>.AddListener(ClientRoom.str_NotifyEnterPlayer, OnRoomEnterPlayer);
            Messenger<uint>.AddListener(ClientRoom.str_NotifyQuitPlayerSuc, OnRoomQuitPlayer);
            Messenger.AddListener(ClientRoom.QuitRoomFun, QuitSpritCityRoom);
            Messenger<GameMsg_S2C_QuitRoomSuc>.AddListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<EQuitRoomRes>.AddListener(ClientRoom.str_CallbackQuitRoomFail, QuitRoomFailed);
            Messenger<uint>.AddListener("RefreshOtherPlayerTopUI", OnRefreshPlayerInfo);
            Messenger<GameObject>.AddListener("OnSpeakToJapanNPC", OnSpeakToNPC);
            Messenger.AddListener("LocalPlayerGoToFishSuc", PlayerGoToFishSuc);
            Messenger.AddListener("LocalPlayerCancelFish", PlayerCancelFish);
            Messenger<bool>.AddListener("IsShowFishUI", RefresnFishStatus);
            Messenger<bool, bool>.AddListener("Str_SetSpriteMainUIShow", SetMainUIShow);
            Messenger.AddListener("Str_CheckSpiritBagRedPointState", CheckSpiritBagRedPointState);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<Item_t_animation_card, uint>.RemoveListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger<RoomPlayerData>.RemoveListener(ClientRoom.str_NotifyEnterPlayer, OnRoomEnterPlayer);
            Messenger<uint>.RemoveListener(ClientRoom.str_NotifyQuitPlayerSuc, OnRoomQuitPlayer);
            Messenger.RemoveListener(ClientRoom.QuitRoomFun, QuitSpritCityRoom);
            Messenger<GameMsg_S2C_QuitRoomSuc>.RemoveListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<EQuitRoomRes>.RemoveListener(ClientRoom.str_CallbackQuitRoomFail, QuitRoomFailed);
            Messenger<uint>.RemoveListener("RefreshOtherPlayerTopUI", OnRefreshPlayerInfo);
            Messenger<GameObject>.RemoveListener("OnSpeakToJapanNPC", OnSpeakToNPC);
            Messenger.RemoveListener("LocalPlayerGoToFishSuc", PlayerGoToFishSuc);
            Messenger.RemoveListener("LocalPlayerCancelFish", PlayerCancelFish);
            Messenger<bool>.RemoveListener("IsShowFishUI", RefresnFishStatus);
            Messenger<bool, bool>.RemoveListener("Str_SetSpriteMainUIShow", SetMainUIShow);
            Messenger.RemoveListener("Str_CheckSpiritBagRedPointState", CheckSpiritBagRedPointState);
        }

        private void OnSpeakToNPC(GameObject arg1)
        {
        }

        /// <summary>
        /// Propagates a visibility change to the companion windows (chat control, up buttons,
        /// joystick, common room UI) and to the billboard UI, but only once ReadyShow is true. Each
        /// window is looked up fresh and skipped if it is not open.
        /// </summary>
        public override void SetActiveByRoot(bool state)
        {
            base.SetActiveByRoot(state);
            if (ReadyShow)
            {
                UIWndBase worldChatCtrl = UIManager.GetUIWnd(UIFlag.ui_world_chat_ctrl);
                if (worldChatCtrl != null)
                {
                    worldChatCtrl.SetActiveByRoot(state);
                }
                UIWndBase worldUpBtn = UIManager.GetUIWnd(UIFlag.ui_world_up_button);
                if (worldUpBtn != null)
                {
                    worldUpBtn.SetActiveByRoot(state);
                }
                UIWndBase joyStick = UIManager.GetUIWnd(UIFlag.ui_joy_stick);
                if (joyStick != null)
                {
                    joyStick.SetActiveByRoot(state);
                }
                UIWndBase ltr = UIManager.GetUIWnd(UIFlag.ui_room_common);
                if (ltr != null)
                {
                    ltr.SetActiveByRoot(state);
                }
                Common.AppInterface.GUIModule.BillboardUI.SetParentRootActive(state);
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Subscribed here and unsubscribed in OnHideWnd; each show must be paired with a hide,
            // or the handler would be attached more than once.
            CSingleton<ClientTask>.Singleton.TaskChangeEvent += OnSpiritTaskChange;

            CheckSpiritBagRedPointState();
            CSingleton<ClientActivity>.Singleton.GetActivitySpriteHatchPool();
            // The room number is shown zero-padded to two digits; e.g. 7 shows as 07.
            lblRoomID.text = CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomNum.ToString("D2");
            // Reset both right-side tweens and the player panel to their from state, so every show
            // starts at factor 0; OnClickRightCtrl and the red-point predicates read that factor.
            playerPanelCollider.SetActive(false);
            ta_RightCtrl.enabled = false;
            ta_RightCtrl.value = ta_RightCtrl.from;
            ta_RightCtrl.tweenFactor = 0f;
            tp_RightCtrl.enabled = false;
            tp_RightCtrl.value = tp_RightCtrl.from;
            tp_RightCtrl.tweenFactor = 0f;
            tp_PlayerPanel.cachedTransform.localPosition = tp_PlayerPanel.from;
            tp_PlayerPanel.enabled = false;

            UI_WorldUpButtonWnd.CreateUI(new WorldUpButtomCreateParam { isWorld = false, absolute = 0 }, UIFlag.ui_world);
            ChatCtrlExtend ext = new ChatCtrlExtend()
            {
                isOpenVoice = true,
                isOpenOptimize = true,
                isOpenHideBtn = true,
            };
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_world_chat_ctrl, UIFlag.ui_world, false, ext);
            UInt32 sceneID;
            // WasInitPrefab guards PrepareCell, so repeated shows reuse the cells already
            // collected in m_ListCell instead of preparing a second set.
            if (m_CellContent.WasInitPrefab == false)
            {
                List<GameObject> objs = m_CellContent.PrepareCell(cellPlayerPrefab);
                for (int i = 0, count = objs.Count; i < count; i++)
                {
                    UI_Cell_RoomPlayerInfo item = objs[i].GetComponent<UI_Cell_RoomPlayerInfo>();
                    m_ListCell.Add(item);
                }
            }
            tp_PlayerPanel.cachedTransform.localPosition = tp_PlayerPanel.from;
            tp_PlayerPanel.enabled = false;

            // A full reset is used on show; later join and leave events pass false and only reset
            // the child positions.
            RefreshPlayerPanel(true);

            if (m_ShopCellContent.WasInitPrefab == false)
            {
                List<GameObject> objs = m_ShopCellContent.PrepareCell(cellShopPrefab);
                for (int i = 0, count = objs.Count; i < count; i++)
                {
                    UI_Cell_NPCInfo item = objs[i].GetComponent<UI_Cell_NPCInfo>();
                    m_ListCellNpc.Add(item);
                }
            }

            // The stage id of the current room selects which world guide rows appear; e.g. three
            // open rows for this stage give the shop list an item range of 3.
            sceneID = Common.AppInterface.RoomModule.GetRoom().RoomParam.m_StageID;
            npcConfigList.Clear();
            for (int i = 0; i < Config_t_world_guide.Singleton.Array.Length; i++)
            {
                if (Config_t_world_guide.Singleton.Array[i].f_SceneID == sceneID && Config_t_world_guide.Singleton.Array[i].f_open == 1)
                {
                    npcConfigList.Add(Config_t_world_guide.Singleton.Array[i]);
                }
            }
            m_ShopCellContent.SetItemRange(npcConfigList.Count);
            m_ShopCellContent.ResetPanelAndClildPos();
            InitNextRefreshTips();
            // Starts the countdown; the first tick fires at zero delay and already subtracts a
            // second, which InitNextRefreshTips offsets by adding one.
            InvokeRepeating("RefreshRefreshTipsLabel", 0.0f, 1.0f);

            // The room is cast to SpiritCityRoom and its JumpingPointObj is read right after, so
            // this window relies on the current room being of that type.
            spiritCityRoom = Common.AppInterface.RoomModule.GetRoom() as SpiritCityRoom;
            jumpObjs = spiritCityRoom.JumpingPointObj;

            // Lower system levels get a narrower camera field of view: 28 for middle and 26 for
            // low. Other levels leave the camera unchanged.
            if (SystemLevel.Level() == SystemLevel.SysLevel.Midding)
            {
                Common.AppInterface.RoomModule.RoomCamera.fieldOfView = 28;
            }
            else if (SystemLevel.Level() == SystemLevel.SysLevel.Low)
            {
                Common.AppInterface.RoomModule.RoomCamera.fieldOfView = 26;
            }
        }

        /// <summary>
        /// Re-reads the room's player list and resizes the wrap content to its count. Visible cells
        /// are then filled through OnInitializeItem, which reads the listPlayer and playerCount set
        /// here.
        /// </summary>
        void RefreshPlayerPanel(bool isResetPanel)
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
        /// Hides every pooled player cell, detaches the task event, and removes the task-button red
        /// point keyed by that button's hash string, undoing what OnShowWnd and GetLittleRedPoint
        /// set up.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            for (int i = 0; i < m_ListCell.Count; i++)
            {
                m_ListCell[i].Hide();
            }

            CSingleton<ClientTask>.Singleton.TaskChangeEvent -= OnSpiritTaskChange;
            LittleRedPointManager.Singleton.RemoveEventDrive(m_Btn_SpiritTask.GetHashCode().ToString());
        }

        public override void ShowPreUI()
        {
            base.ShowPreUI();
        }

        /// <summary>
        /// Acts only when the alpha tween rests exactly at one end. At a factor strictly between 0
        /// and 1 the click is ignored. The alpha and position tweens are started together so they
        /// stay in step.
        /// </summary>
        private void OnClickRightCtrl(GameObject go)
        {
            if (ta_RightCtrl.tweenFactor == 0.0f)
            {
                ta_RightCtrl.tweenFactor = 0.0f;
                ta_RightCtrl.PlayForward();
                tp_RightCtrl.tweenFactor = 0.0f;
                tp_RightCtrl.PlayForward();
            }
            else if (ta_RightCtrl.tweenFactor == 1.0f)
            {
                ta_RightCtrl.tweenFactor = 1.0f;
                ta_RightCtrl.PlayReverse();
                tp_RightCtrl.tweenFactor = 1.0f;
                tp_RightCtrl.PlayReverse();
            }
        }


        /// <summary>
        /// Stores the callback and requests leaving the room; the callback runs only after the
        /// server confirms the quit in QuitRoomSuc.
        /// </summary>
        public void GoToBattle(Action goToBattleAct = null)
        {
            this.goToBattleAct = goToBattleAct;

            this.QuitSpritCityRoom();
        }

        void QuitSpritCityRoom()
        {
            CSingleton<ClientRoom>.Singleton.SendMsgQuitRoom();
        }

        private void QuitRoomSuc(GameMsg_S2C_QuitRoomSuc msg)
        {
            if (this.goToBattleAct != null)
            {
                // The field is cleared before the call, so any later quit, including one started
                // inside the callback, takes the normal QuitRoom path.
                System.Action act = this.goToBattleAct;
                this.goToBattleAct = null;
                act();
                
                return;
            }

            QuitRoom(msg);
        }

        /// <summary>
        /// For any quit type other than ERoomQuitType_Active, a message box shows the localized
        /// name of the quit type. Either way, the room is torn down and the world UI is loaded.
        /// </summary>
        void QuitRoom(GameMsg_S2C_QuitRoomSuc msg)
        {
            if (msg.m_nQuitType != ERoomQuitType.ERoomQuitType_Active)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nQuitType.ToString()), null);
            }
            Common.AppInterface.RoomModule.QuitRoom();
            CSingleton<GameLogic>.Singleton.LoadWorldUI();
        }

        /// <summary>
        /// Hides the wait indicator and shows the localized failure reason; the room is not left
        /// here.
        /// </summary>
        void QuitRoomFailed(EQuitRoomRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()), null);
        }

        void OnClickBtnClose(GameObject go)
        {
            QuitSpritCityRoom();
        }


        void OnClickBtnFeed(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_cultivate, UIFlag.ui_spirit);
        }

        void OnClickBtnIncubate(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_hatch_eggs, UIFlag.ui_spirit);
        }

        void OnClickBtnMagicArray(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_magic_array, UIFlag.ui_spirit);
        }

        /// <summary>
        /// Opens the quick-enter window with a fixed offset vector of 120 on x.
        /// </summary>
        void OnClickQuickEnterCtrl(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_quick_enter, new Vector3(120f, 0, 0));
        }

        /// <summary>
        /// Open state of the player panel, starting false; each click flips it and plays the panel
        /// and arrow tweens forward or in reverse.
        /// </summary>
        private bool isOpenPanel = false;
        void OnClickBtnOpenPlayerPanel(GameObject go)
        {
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

        void OnHelpClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.ElvesCity);
        }

        void OnClickMap(GameObject go)
        {
            UI_SpiritCityMapWnd.Create();
        }

        void OnClickSpiritTask(GameObject go)
        {
            Modules.UI.UI_Spirit_Task.Create();
        }

        void OnClickTrainer(GameObject go)
        {
            Modules.UI.UI_Spirit_Trainer.Create();
        }

        void OnClickBtnShowTips(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.ElvesCity);
        }

        /// <summary>
        /// Queues the invite and restarts the timer. The box always shows the head of the queue, so
        /// an invite arriving while another is pending re-displays the earlier one.
        /// </summary>
        void ReveciveDoAcion(Item_t_animation_card config, uint inviteRoleId)
        {
            var struc = new ActionAskTipStruct();
            struc.config = config;
            struc.inviteRoleId = inviteRoleId;
            askQueue.Enqueue(struc);
            currDue = timeDue;
            ShowAskPanel(askQueue.Peek());
        }

        /// <summary>
        /// Every frame, repositions the jump point labels and, while invites are pending, counts
        /// down currDue; e.g. at 60 frames per second, about 600 frames pass before the head invite
        /// is declined.
        /// </summary>
        void Update()
        {
            ShowJumpPointTopUI();
            if (askQueue.Count > 0)
            {
                currDue -= Time.deltaTime;
                if (currDue <= 0f)
                {
                    CancelHandle();
                };
            }
        }

        /// <summary>
        /// Creates any missing label the first time its key is seen, then places it 2.5 units above
        /// the jump object. The position is projected to screen through the main camera and back
        /// through the UI camera, and the Vector2 cast drops z.
        /// </summary>
        void ShowJumpPointTopUI()
        {
            if (spiritCityRoom != null&& jumpObjs != null)
            {
                foreach (var item in jumpObjs)
                {
                    if(!jumpTopUI.ContainsKey(item.Key))
                    {
                        CreateJumpPointTopUI(item.Key);
                    }
                    var pos = Camera.main.WorldToScreenPoint(item.Value.transform.position + Vector3.up*2.5f);
                    if (UICamera.currentCamera != null)
                    {
                        jumpTopUI[item.Key].transform.position = (Vector2)UICamera.currentCamera.ScreenToWorldPoint(pos);
                    }
                }
            }
        }

        /// <summary>
        /// Clones the template label under the jump point root and sets its text from ClientSpirit,
        /// casting the byte key to eSpiritCityJumpArea.
        /// </summary>
        void CreateJumpPointTopUI(byte id)
        {
            GameObject go = GameObject.Instantiate<GameObject>(m_Label_JumpTopUIPre.gameObject, m_Root_JumpPoint.transform);
            go.transform.GetComponent<UILabel>().text = CSingleton<ClientSpirit>.Singleton.GetSpiritAreaNameByArea((ClientSpirit.eSpiritCityJumpArea)id);
            go.SetActive(true);
            jumpTopUI[id] = go;
        }

        /// <summary>
        /// Sends a decline for the head invite, resets the timer for the next one, and then closes
        /// the box or shows the next invite. It serves both the Cancel button and the timeout in
        /// Update, and Dequeue needs the queue to be non-empty.
        /// </summary>
        void CancelHandle()
        {
            currDue = timeDue;
            var struc = askQueue.Dequeue();
            CSingleton<ClientRoom>.Singleton.RespAniCardInvite(struc.config.f_id, struc.inviteRoleId, false);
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
        /// Builds the prompt from the inviter's name, coloured by sex, and the card's item name,
        /// using the plain text key when f_type is 1 and the vehicle key otherwise. If the inviter
        /// is not found in the room, nothing is shown, but the invite stays queued and the timer
        /// still declines it.
        /// </summary>
        void ShowAskPanel(ActionAskTipStruct data)
        {
            if (data == null) return;
            var player = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(data.inviteRoleId);
            if (player != null)
            {
                string name = string.Format(Localization.Get(player.sextype == Sex_Type.Boy ? "[0071e4]{0}[-]" : "[ff28c5]{0}[-]"), player.roleName);
                Item_t_item itemConfig = Config_t_item.Singleton.GetConfig(data.config.f_item);
                string str = null;
                if (data.config.f_type != 1)
                {
                    str = string.Format(Localization.Get("IsAchieveInviteActionByVehicle"), name, itemConfig.f_Name);
                }
                else
                {
                    str = string.Format(Localization.Get("IsAchieveInviteAction"), name, itemConfig.f_Name);
                }

                // Accepting sends a positive response for this invite only, then empties the whole
                // queue; no response is sent from here for the other invites that were waiting.
                UIMessageMgr.ShowMessageBoxOKCancel(str, () =>
                {
                    CSingleton<ClientRoom>.Singleton.RespAniCardInvite(data.config.f_id, data.inviteRoleId, true);
                    askQueue.Clear();
                }, CancelHandle);
            }
        }

        /// <summary>
        /// wrapIndex picks the pooled cell and minIndex the data row; a row at or past playerCount
        /// hides the cell, e.g. with 3 players, a cell asked for row 3 is hidden.
        /// </summary>
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            UI_Cell_RoomPlayerInfo item = m_ListCell[wrapIndex];
            if (minIndex >= playerCount)
            {
                item.Hide();
                return;
            }
            item.Show(listPlayer[minIndex]);

        }

        /// <summary>
        /// Same mapping as OnInitializeItem, for NPC cells: visibility is set through the Show
        /// property and content through Reset.
        /// </summary>
        void OnShopInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            UI_Cell_NPCInfo item = m_ListCellNpc[wrapIndex];
            if (minIndex >= npcConfigList.Count)
            {
                item.Show = false;
                return;
            }
            item.Show = true;
            item.Reset(npcConfigList[minIndex]);

        }

        void OnRoomEnterPlayer(RoomPlayerData player)
        {
            RefreshPlayerPanel(false);
        }

        /// <summary>
        /// Passes the role id to every pooled cell rather than looking up the one cell that shows
        /// it.
        /// </summary>
        private void OnRefreshPlayerInfo(uint roleID)
        {
            for (int i = 0; i < m_ListCell.Count; i++)
            {
                m_ListCell[i].RefreshPlayerInfo(roleID);
            }
        }

        /// <summary>
        /// Refreshes the list without a full reset and tells an open quick-action window which role
        /// left.
        /// </summary>
        void OnRoomQuitPlayer(uint roleID)
        {
            RefreshPlayerPanel(false);

            UI_QucikActionWnd quickWnd = UIManager.GetUIWnd(UIFlag.ui_quick_action) as UI_QucikActionWnd;
            if (null != quickWnd)
            {
                quickWnd.QuitPlayerIsHideQuickWndByPos(roleID);
            }
        }

        /// <summary>
        /// Acts only when this toggle becomes checked; its off event does nothing, so each switch
        /// between roots is done once by the toggle that turned on.
        /// </summary>
        void OnTogglePlayerList()
        {
            if (m_CheckPlayer.value == true)
            {
                m_PlayerRoot.SetActive(true);
                m_MapRoot.SetActive(false);
            }
        }

        void OnToggleMapList()
        {
            if (m_CheckMap.value == true)
            {
                m_PlayerRoot.SetActive(false);
                m_MapRoot.SetActive(true);
            }
        }

        /// <summary>
        /// Yields one red-point definition per button, each with a predicate or key. The array
        /// point needs the right tween at factor 0 and the right-control point needs factor 1. The
        /// task point is keyed by the button's hash string; OnSpiritTaskChange sets its first state
        /// after the last yield, so that call runs only if the caller enumerates to the end.
        /// </summary>
        System.Collections.Generic.IEnumerable<global::LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            yield return new LittleRedPoint(global::eFuncOpenKey.Spirit, btnArrayDeployment.GetComponent<UIWidget>(), new Vector3(18f, 18f), delegate
            {
                return ta_RightCtrl.tweenFactor == 0f && CSingleton<ClientSpirit>.Singleton.AnyArrayDeploymentCanStart();
            });
            yield return new LittleRedPoint(global::eFuncOpenKey.Spirit, btnIncubate.GetComponent<UIWidget>(), new Vector3(18f, 18f), delegate
            {
                return CSingleton<ClientActivity>.Singleton.CheckIsHatchRewardCanReceive();
            });
            yield return new LittleRedPoint(global::eFuncOpenKey.Spirit, btnRightCtrl.GetComponent<UIWidget>(), new Vector3(32f, 32f), delegate
            {
                return ta_RightCtrl.tweenFactor == 1f && CSingleton<ClientSpirit>.Singleton.ShowRedPoint_Spirit();
            });
            yield return new LittleRedPoint(global::eFuncOpenKey.Spirit, btnQuickEnterCtrl.GetComponent<UIWidget>(), new Vector3(32f, 32f), delegate
            {
                return global::LittleRedPointHelper.ShowRedPoint_QuickEnterButton_ExpectSpirit();
            });
            yield return new LittleRedPoint(global::eFuncOpenKey.Spirit, m_Btn_SpiritTask.GetComponent<UIWidget>(), new Vector3(20, 25), m_Btn_SpiritTask.GetHashCode().ToString());
            OnSpiritTaskChange(true);
        }

        /// <summary>
        /// The incoming flag is overwritten by the completion check, so any task change
        /// re-evaluates the red point from scratch.
        /// </summary>
        private void OnSpiritTaskChange(bool add)
        {
            add = LittleRedPointHelper.SpiritCityTaskHaskComplete();
            LittleRedPointManager.Singleton.Show(m_Btn_SpiritTask.GetHashCode().ToString(), add);
        }

        /// <summary>
        /// CheckRefreshTimePoint fills nextRefreshTs by ref and reports whether a refresh period is
        /// active now, which picks the label text. The added second covers the immediate first
        /// tick; e.g. 00:05:00 becomes 00:05:01 and first displays 00:05:00.
        /// </summary>
        public void InitNextRefreshTips()
        {
            bool isInPoint = CSingleton<ClientSpirit>.Singleton.CheckRefreshTimePoint(ref nextRefreshTs);
            nextRefreshTs = nextRefreshTs.Add(oneSecondTs);
            if (isInPoint)
            {
                lblNextRfContent.text = Localization.Get("现在是精灵狂欢时间");
            }
            else
            {
                lblNextRfContent.text = Localization.Get("后将迎来一大波精灵");
            }
        }
        
        /// <summary>
        /// Runs once per second through InvokeRepeating. When the span reaches zero or below, it
        /// queries the next point, so 00:00:00 is shown for one tick before the countdown restarts.
        /// </summary>
        void RefreshRefreshTipsLabel()
        {
            nextRefreshTs = nextRefreshTs.Subtract(oneSecondTs);
            sbTime.Remove(0, sbTime.Length);
            lblNextRfTime.text = sbTime.AppendFormat(formatTime, nextRefreshTs.Hours.ToString("D2"), nextRefreshTs.Minutes.ToString("D2"), nextRefreshTs.Seconds.ToString("D2")).ToString();
            if (nextRefreshTs.Ticks <= 0)
            {
                InitNextRefreshTips();
            }
        }
        /// <summary>
        /// This window also listens for IsShowFishUI in RefresnFishStatus, so broadcasting true
        /// hides it before the fishing window is created.
        /// </summary>
        public void PlayerGoToFishSuc()
        {
            Messenger<bool>.Broadcast("IsShowFishUI", true);
            UI_FishingCommonWnd.Create(UIID);
        }

        public void PlayerCancelFish()
        {
            // Broadcasting false makes this window visible again through RefresnFishStatus before
            // the fishing data is cleared.
            Messenger<bool>.Broadcast("IsShowFishUI", false);
            CSingleton<ClientFish>.Singleton.ClearFishingData();
        }

        private void RefresnFishStatus(bool isShowFishUI)
        {
            NGUITools.SetActive(this.gameObject, !isShowFishUI);
        }

        /// <summary>
        /// Lets other code show or hide the main panel and the currency block independently through
        /// the Str_SetSpriteMainUIShow message.
        /// </summary>
        private void SetMainUIShow(bool panel, bool curr)
        {
            m_Obj_Panel.SetActive(panel);
            m_Obj_Currency.SetActive(curr);
        }

        private void ShowSpiritCatchHead()
        {
        }


        void CheckSpiritBagRedPointState()
        {
            // The bag red point shows when either spirit check is true; this runs on show and
            // whenever Str_CheckSpiritBagRedPointState is broadcast.
            bool ifShowRedPoint = CSingleton<ClientData.ClientSpirit>.Singleton.IsBtnShowSpiritClipRedPoint() || CSingleton<ClientData.ClientSpirit>.Singleton.IsBtnShowSpiritRedPoint();
            redPoint_SpiritBag.SetActive(ifShowRedPoint);
        }
    }
}
