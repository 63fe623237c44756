/*
 * Runs the party-island room window: it wires the buttons, follows server and client events, and
 * drives range voice chat, the player and task lists, invites, the piano, the kowtow and gift
 * state, mini-game entries and the experience readout. InitWndOnAwake binds clicks once and caches
 * the local player and the room. RegisterMessage attaches Messenger and ClientDreamIsLand
 * handlers, and RemoveMessage detaches the same ones. OnShowWnd restores the saved microphone and
 * speaker choices, enters the voice room and fills the lists. Update then uses once-per-second
 * timers to send the local position and refresh speaking effects, and also counts down the piano
 * and invite prompts. OnHideWnd leaves the voice room, stops the camera coroutine and unloads the
 * bet models from the other part of this partial class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using System;
using Common.Messenger;
using Vectrosity;
using ZEGO;
using JallaRa;
using JallaRa.Network.Utility;
using System.Linq;
using Dance;
using ClientData; using Room;

namespace Modules.UI
{
	public sealed partial class UI_DreamIsLandWnd : UIWndBase
	{
		/// <summary>
		/// Expected in UIWndData.ExData when the window is shown. OnShowWnd and OnHideWnd both call
		/// CameraAniDone, which reads dataPack without a null check, so every show needs a
		/// DataPack.
		/// </summary>
		public class DataPack
		{
			/// <summary>
			/// Clip that PlayCameraAni adds to the main camera. CameraAniDone passes it to aniDone
			/// and then sets it to null, so the handoff happens at most once per show.
			/// </summary>
			public AnimAssetItem aniAsset;
			/// <summary>
			/// Called by CameraAniDone with the finished clip asset; it must be set whenever
			/// aniAsset is non-null.
			/// </summary>
			public Action<AnimAssetItem> aniDone;
		}

		#region mod_创建音乐
		/// <summary>
		/// Bet entry: a click opens the bet window and stops the model loop.
		/// CheckBetAndFireworkBothShow shows the button only inside a configured bet period.
		/// </summary>
		[Header("Bet")]
		/// <summary>
		/// 下注按钮
		/// </summary>
		[SerializeField] private GameObject btn_Bet;
		/// <summary>
		/// 烟花相关按钮列表grid
		/// </summary>
		[SerializeField] private UIGrid btnListGrid;

		/// <summary>
		/// 创建模型
		/// </summary>
		private Transform m_ModelRoot;
		//大白
		private ModelAssetItem m_dabai_shuAsset;
		private ModelAssetItem m_dabai_yingAsset;
		/// <summary>
		/// Group root built by OnLoadDabaiModel. It holds m_dabai_yingModel and
		/// m_xiaohuli_shuModel, so PlayHuliWinAnim shows it for any result except 3.
		/// </summary>
		private GameObject m_dabai;
		private GameObject m_dabai_shuModel;
		private GameObject m_dabai_yingModel;
		private Animation m_dabai_shuAnim;
		private Animation m_dabai_yingAnim;
		//小狐狸
		private ModelAssetItem m_xiaohuli_shuAsset;
		private ModelAssetItem m_xiaohuli_yingAsset;
		/// <summary>
		/// Group root built by OnLoadXiaohuliModel. It holds m_xiaohuli_yingModel and
		/// m_dabai_shuModel, so PlayHuliWinAnim shows it for result 3 and for a draw.
		/// </summary>
		private GameObject m_xiaohuli;
		private GameObject m_xiaohuli_shuModel;
		private GameObject m_xiaohuli_yingModel;
		private Animation m_xiaohuli_shuAnim;
		private Animation m_xiaohuli_yingAnim;
		//大家
		private ModelAssetItem m_dabai_dajiaAsset;
		private ModelAssetItem m_xiaohuli_dajiaAsset;
		/// <summary>
		/// Group for the two opening models that PlayCuteAnim shows for 3.2 seconds before each
		/// result.
		/// </summary>
		private GameObject m_dajia;
		private GameObject m_dabai_dajiaModel;
		private GameObject m_xiaohuli_dajiaModel;
		private Animation m_dabai_dajiaAnim;
		private Animation m_xiaohuli_dajiaAnim;
		#endregion


        protected override void SetWndFlag()
        {
            // Other windows opened from here pass this same flag as their parent, for example the
            // fireworks, shark and bet windows.
            m_UIID = UIFlag.ui_dream_is_land;    
        }

        #region mod_speak

        /// <summary>
        /// PlayerPrefs key for the microphone choice: 1 is on, 0 is off, and a missing key reads as
        /// 1. SetEnableMicrophone rewrites it on every change.
        /// </summary>
        private const string SAVEMICROPHONESHOW = "SaveMicrophoneShow";
        /// <summary>
        /// PlayerPrefs key for the speaker choice, with the same encoding. It is written by
        /// SetEnableSpeaker but not by SetSpekerShowStatus.
        /// </summary>
        private const string SAVESPEAKERSHOW = "SaveSpeakerShow";

        // Main   
        [HeaderAttribute("Main")]
        [SerializeField]
        private GameObject m_BtnClose;
        [SerializeField]
        private GameObject m_BtnEnableMicrophone;
        [SerializeField]
        private UISprite m_SprEnableMicrophone;
        [SerializeField]
        private GameObject m_BtnEnableSpeaker;
        [SerializeField]
        private UISprite m_SprEnableSpeaker;
        /// <summary>
        /// Slides the player list in and out. OnShowWnd snaps it back to its from position and
        /// disables it, so each show starts with the panel closed.
        /// </summary>
        [SerializeField]
        private TweenPosition m_TpPlayerPanel;
        [SerializeField]
        private UISprite m_SprOpenPlayerPanel;
        [SerializeField]
        private GameObject m_PlayerPanelCollider;
        /// <summary>
        /// Recycles a small set of cells over listPlayer. Its onInitItem callback receives the data
        /// index as minIndex.
        /// </summary>
        [SerializeField]
        private UIWrapContentHelper m_PlayerContentHelper;
        [SerializeField]
        private GameObject m_PlayerCellPrefab;

        [SerializeField]
        private GameObject m_BtnEnterTask;
        [SerializeField]
        private GameObject m_TaskRoot;
        [SerializeField]
        private UI_TagManager m_TagManager;
        [SerializeField]
        private UIWrapContentHelper m_TaskContentHelper;
        [SerializeField]
        private GameObject m_TaskCellPrefab;
        [SerializeField]
        private GameObject m_TaskPanelCollider;
        /// <summary>
        /// Grid that holds both invite pools. RemoveInviteHand repositions it after hiding a cell.
        /// </summary>
        [SerializeField]
        private UIGrid gridInvite;
        /// <summary>
        /// Fixed pool of invite cells for every type except TeasePlayer. A cell with roleID 0 is
        /// free, and AddInviteHand drops an invite when no free cell is left.
        /// </summary>
        [SerializeField]
        private List<UI_Cell_DreamIsLand_InviteAction> listInviteHand;
        /// <summary>
        /// Separate pool for TeasePlayer invites. AddInviteHand hides the other pool whenever it
        /// fills this one, and the reverse.
        /// </summary>
        [SerializeField]
        private List<UI_Cell_DreamIsLand_InviteAction> listTeasePlayer;


        [SerializeField]
        private GameObject m_BtnHelp;
        [SerializeField]
        private GameObject m_BtnScreenShot;

        /// <summary>
        /// Shown only while the local player is in an active pull-hands pair; NotifyPullHands and
        /// CancelPullHandsRes toggle it.
        /// </summary>
        [SerializeField]
        private GameObject btnCancelHand;
        [SerializeField]
        private GameObject btnInvite;//邀请
        [SerializeField]
        private UILabel lblRoomID;
        [SerializeField]
        private GameObject btnChangeRoom;
        [SerializeField]
        private UISprite btnGreet;
        [SerializeField]
        private UISprite spriteGreet;

        /// <summary>
        /// Panel that OnClickGreet opens when the player is in one of the listed invite states and
        /// is not kowtowing.
        /// </summary>
        [SerializeField]
        private UI_DreamIsLand_State statePanel;

        [SerializeField]
        private GameObject btnGetGift;
        [SerializeField]
        private UISprite spriteGift;

        /// <summary>
        /// Shows the piece being played, or an empty text when no piano performance is known.
        /// </summary>
        [SerializeField]
        private UILabel labelPainoName;
        [SerializeField]
        private GameObject btnPlayPaino;

        /// <summary>
        /// Fading "entered" banner fed from the playerName queue; ShowPlayerEnterTips starts it and
        /// dec continues it.
        /// </summary>
        [SerializeField]
        private UILabel labelPlayerEnterTip;
        [SerializeField]
        private GameObject PlayerEnterTipMask;

        [SerializeField]
        private GameObject btnHello;

        /// <summary>
        /// Voice room id packed from the room number. It is set on enter and replaced by
        /// SwitchVoiceRoom, and it is the room that logout and position broadcasts use.
        /// </summary>
        private string roomId;
        /// <summary>
        /// Team id used only by OnClickBtnEnterTeam. Private seat zones use the config's
        /// f_PrivacyVoiceID instead.
        /// </summary>
        private const string teamId = "123";          // 区域语音队伍

        /// <summary>
        /// Player's microphone choice. It can be forced off by Update outside open hours and forced
        /// on by OnUnLockChatRes.
        /// </summary>
        private bool m_EnableMicrophone;        // 麦克风开启状态
        private bool m_EnableSpeaker;           // 扬声器开启状态
        private bool m_EnableSpatializer;       // 3D音效开启状态

        /// <summary>
        /// Update adds frame time here and, once it reaches m_CountTime, resets it to 0 rather than
        /// subtracting, so any overshoot is dropped.
        /// </summary>
        private float m_Time = 0;               // 计时器
        private float m_CountTime = 1;          // 循环执行间隔
        /// <summary>
        /// Separate timer for RefreshPlayer. Unlike m_Time it also runs while
        /// m_IsUpdateSelfPosition is false.
        /// </summary>
        private float m_MicTime = 0;            // 计时器
        private float m_MicCountTime = 1;       // 循环执行间隔
        /// <summary>
        /// Lower clamp for m_ReciveRangeMax; reducing from 3 gives 2, and reducing again is held at
        /// 2.
        /// </summary>
        private float m_ReciveRangeMin = 2;     // 收音范围 最小值
        /// <summary>
        /// Receive range passed to ZegoManager on show and changed by the add and reduce handlers;
        /// it starts at 4.
        /// </summary>
        private float m_ReciveRangeMax = 4;     // 收音范围 最大值
        /// <summary>
        /// A level must be strictly greater than 5 to count as speaking, both for the local capture
        /// and for remote streams.
        /// </summary>
        private float m_MinSoundLevel = 5;      // 最小收音大小
        /// <summary>
        /// Keyed by ZEGO user id. OnRangeRoomUserUpdate adds and removes users,
        /// OnIMRecvBroadcastMessage writes their positions, and OnHideWnd clears it.
        /// </summary>
        private Dictionary<string, ZegoPosition> userInfo = new Dictionary<string, ZegoPosition>();

        /// <summary>
        /// True from OnClickBtnEnterRoom to OnClickBtnExitRoom. It gates the once-per-second
        /// position, volume, microphone and experience work in Update.
        /// </summary>
        private bool m_IsUpdateSelfPosition = false;

        /// <summary>
        /// Cached once in InitWndOnAwake. UpdateSelfPosition reads its position and axes each
        /// second.
        /// </summary>
        private Transform m_LocalPlayer;
        /// <summary>
        /// Display order for the player panel: the local player first, then the others by ascending
        /// vipLevel. It is rebuilt by RefreshPlayerPanel.
        /// </summary>
        private List<RoomPlayerData> listPlayer = new List<RoomPlayerData>();
        private int playerCount;
        /// <summary>
        /// Filled in the order PrepareCell returns the cells, so a wrapIndex indexes the matching
        /// cell directly.
        /// </summary>
        private List<UI_Cell_IslandPlayerInfo> m_PlayerCellList = new List<UI_Cell_IslandPlayerInfo>();
        private DataPack dataPack;
        /// <summary>
        /// True only when PlayCameraAni had to add the Animation component. It lets CameraAniDone
        /// remove just the component it added and leave an existing one in place.
        /// </summary>
        private bool cameraAddAnimation;
        /// <summary>
        /// Current room cast to DreamIsLandRoom in InitWndOnAwake. Calls such as SetBgmState,
        /// LocalPlayer and RemotePlayers go through it.
        /// </summary>
        private DreamIsLandRoom room;


        #region mod_exp
        [HeaderAttribute("Exp")]
        [SerializeField]
        private GameObject dreamIslandExpRoot;

        [SerializeField]
        private UILabel reamIslandExpLbl;
        [SerializeField]
        private UILabel reamIslandAddExpLbl;
        [SerializeField]
        private UILabel reamIslandMaxExpLbl;
        [SerializeField]
        private GameObject m_btnExpHelp;//经验帮助
        #endregion


        /// <summary>
        /// Set when the gift button is clicked while seated. OnEndSitDownState clears it and sends
        /// the kowtow request once the stand-up ends.
        /// </summary>
        private bool isSitDownGetGift;
        /// <summary>
        /// Last value reported by SwitchKowtowStateRes. While true, OnClickGreet and OnClickHello
        /// do nothing and ChangeBegState resends the state request.
        /// </summary>
        private bool isKowtow; //拜托状态

        /// <summary>
        /// Task tab: 0 is the daily list and 1 the double list. Any other value keeps the previous
        /// list.
        /// </summary>
        private int taskTagIndex;

        /// <summary>
        /// True while this client is the piano performer. Update then counts down and sends the
        /// stop request once server time passes paninaEndTime.
        /// </summary>
        private bool isPlayPaina;
        /// <summary>
        /// Client-side countdown in seconds. It starts at the config's f_Time and is resynced from
        /// server time whenever it runs out early.
        /// </summary>
        private float paninaLeftTime;
        /// <summary>
        /// Server timestamp at which the performance ends, compared against SavedServerTime.
        /// </summary>
        private uint paninaEndTime;

        /// <summary>
        /// True while seated at the seat index given by the constant config's f_PianoIndex.
        /// WaitShowBtn then shows the play button and hides hello.
        /// </summary>
        private bool isSitDownPaina;
        /// <summary>
        /// True while seated on furniture whose name contains "KTV". The hello button stays hidden
        /// then.
        /// </summary>
        private bool isSitDownKtv;

        /// <summary>
        /// Whether the microphone function switch is on. When it is, the microphone is limited to
        /// ClientDreamIsLand's open time.
        /// </summary>
        private bool microphoneOpen;//麦克风

        /// <summary>
        /// Seconds left before the queued invite at the head is declined automatically. Each new
        /// invite and each cancel resets it to timeDue.
        /// </summary>
        private float currDue = 0;//后台动作操作倒计时参数
        private float timeDue = 10f;
        /// <summary>
        /// Pending action-card invites. Only the head is shown, and accepting it clears the whole
        /// queue.
        /// </summary>
        private Queue<ActionAskTipStruct> askQueue = new Queue<ActionAskTipStruct>();//队列的数据结构。

        /// <summary>
        /// Last seen state of the system stream volume (above 0 or not). CheckStreamVolume acts
        /// only when it changes.
        /// </summary>
        private bool m_CurrentSpeakerStatus;

        private float m_soundLevelTime = 0;

        /// <summary>
        /// Set by the captured sound callback when the local level passes the threshold.
        /// RefreshPlayer shows the effect and clears it.
        /// </summary>
        private bool m_needShowLocalPlayer;


        /// <summary>
        /// Maps a role id to its stream key in m_soundLevels. It is rebuilt on each remote level
        /// update and entries are removed once shown; both sides lock on it.
        /// </summary>
        private Dictionary<uint, string> mSpeakerDictionary = new Dictionary<uint, string>();

        private bool isOpenSound;
        private bool isOpenPlayerPanel;
        /// <summary>
        /// 0 means no known performer. NotifyPlayerQuit clears the piano label only when the
        /// leaving role equals this value.
        /// </summary>
        private uint curMusicRoleId = 0;// 客户端记录播放音乐者  lost 观察者需要用

        /// <summary>
        /// Server date last accepted by IsNextDay. MinValue makes the first check report a new day.
        /// </summary>
        private DateTime serverTime = DateTime.MinValue;

        /// <summary>
        /// Holds the dictionary passed to the last remote update, not a copy, so the Clear at the
        /// start of the next update empties that same object.
        /// </summary>
        private Dictionary<string, float> m_soundLevels = new Dictionary<string, float>();//音量检测字典

        /// <summary>
        /// Task cells in PrepareCell order, indexed by wrapIndex like m_PlayerCellList.
        /// </summary>
        private List<UI_DreamIsLandTaskCell> m_TaskCellList = new List<UI_DreamIsLandTaskCell>();
        /// <summary>
        /// Points directly at one of ClientTask's quest lists, chosen by OnTaskChangeManager.
        /// </summary>
        private List<ClientQuestData> m_CurTaskInfo = new List<ClientQuestData>();

        //快速加入
        [SerializeField]
        private GameObject btnQuickEnterCtrl; //点击打开快捷加入

        /// <summary>
        /// Runs once per window instance. It caches the local player and room, so the window must
        /// be created while already in the island room.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Range audio must be set up before OnShowWnd enters the voice room; OnHideWnd
            // destroys it.
            ZegoManager.instance.InitRangeAudio();
            // Turns the world BGM data state off here. OnHideWnd turns it back on unless a line
            // change is in progress.
            AppInterface.BGMModule.GetBGM().SetDataState(false);
            m_LocalPlayer = AppInterface.RoomModule.GetRoom().LocalPlayer.player.transform;
            // The as-cast gives null for any other room type, and later calls such as
            // room.SetBgmState assume it succeeded.
            room = AppInterface.RoomModule.GetRoom() as DreamIsLandRoom;
            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
            UIEventListener.Get(m_BtnEnableMicrophone).onClick = OnClickBtnEnableMicrophone;
            UIEventListener.Get(m_BtnEnableSpeaker).onClick = OnClickBtnEnableSpeaker;
            UIEventListener.Get(btnQuickEnterCtrl).onClick = OnClickQuickEnterCtrl; //点击打开

            UIEventListener.Get(m_BtnEnterTask).onClick = OnClickEnterTask;
            UIEventListener.Get(m_SprOpenPlayerPanel.cachedGameObject).onClick = OnClickBtnOpenPlayerPanel;
            UIEventListener.Get(m_PlayerPanelCollider).onClick = OnClickBtnOpenPlayerPanel;
            UIEventListener.Get(m_TaskPanelCollider).onClick = OnClickTaskPanelCollider;

            UIEventListener.Get(m_BtnHelp).onClick = OnClickHelp;
            UIEventListener.Get(m_btnExpHelp).onClick = OnClickExpHelp;
            UIEventListener.Get(m_BtnScreenShot).onClick = OnClickScreenShot;
            // Opens the invite window with no preset type.
            UIEventListener.Get(btnInvite).onClick = (e) =>
            {
                UI_DreamIsLand_Invite.Create(EDreamIslandInviteType.EDreamIslandInviteType_None);
            };
            UIEventListener.Get(btnChangeRoom).onClick = OnClickChangeRoom;
            UIEventListener.Get(btnCancelHand).onClick = OnClickCancelHand;
            UIEventListener.Get(btnGreet.gameObject).onClick = OnClickGreet;
            UIEventListener.Get(btnGetGift).onClick = OnClickGetGift;
            UIEventListener.Get(btnPlayPaino).onClick = OnClickPlayPaino;
            UIEventListener.Get(btnHello).onClick = OnClickHello;

            //小游戏入口
            UIEventListener.Get(btnLuckyFireworks).onClick = OnClickLuckyFireworks;
            UIEventListener.Get(btn_Bet).onClick = OnClickBet;

            // Both wrap helpers call back with the data index as minIndex; cells past the list's
            // end are hidden.
            m_PlayerContentHelper.onInitItem = OnInitializePlayerListItem;
            m_TagManager.onChooseHandle += OnTaskChangeManager;
            m_TaskContentHelper.onInitItem = OnInitializeTaskItem;
            m_TagManager.SetSelectedIndex(0);
            // Calling the handler directly sets m_CurTaskInfo to the daily list whether or not
            // SetSelectedIndex fires onChooseHandle.
            OnTaskChangeManager(0);
            ResetTaskData(true);
            // Builds the mini-game menu and starts the repeating firework availability check.
            UIGameInitEvent();
            SafeAreaShow();
            //针对iphone x的右边聊天位置调整
            var chatwnd = UIManager.GetUIWnd(UIFlag.ui_world_chat_ctrl);
            if (chatwnd != null)
            {
                // The world chat window is found by a fixed child path; if either it or the child
                // is missing, nothing moves.
                var chatWnd = chatwnd.transform.Find("Panel_2/Anchor_TR");
                if (chatWnd != null)
                {
                    // Raises the chat window's top-right anchor by 90 units. This happens once,
                    // since InitWndOnAwake runs once per instance.
                    chatWnd.localPosition += new Vector3(0, 90, 0);
                }
            }
        }
        /// <summary>
        /// Pins each anchor to one side of the device safe area; the paths must match the window
        /// prefab.
        /// </summary>
        private void SafeAreaShow()
        {
            SafeArea.AddComponent(base.transform.Find("Panel/Anchor_R"), ESafeArea.Right);
            SafeArea.AddComponent(base.transform.Find("Panel100/InviteRoot"), ESafeArea.Right);
            SafeArea.AddComponent(base.transform.Find("Panel/Anchor_L"), ESafeArea.Left);//左聊天区
            SafeArea.AddComponent(base.transform.Find("Panel/Anchor_TL"), ESafeArea.Left);//区服经验
            SafeArea.AddComponent(base.transform.Find("Panel/DreamIslandExpRoot"), ESafeArea.Right);//经验
        }

        /// <summary>
        /// String event names must match the broadcasters exactly. RemoveMessage must pass the same
        /// method groups, or the handlers stay attached.
        /// </summary>
        public override void RegisterMessage()
        {
            Messenger<string, ZegoUpdateType, List<ZegoUser>, uint>.AddListener(ZegoManager.Event_Chatroom_onRangeRoomUserUpdate, OnRangeRoomUserUpdate);
            Messenger<string, List<ZegoBroadcastMessageInfo>>.AddListener(ZegoManager.Event_Chatroom_onIMRecvBroadcastMessage, OnIMRecvBroadcastMessage);
            Messenger<float>.AddListener(ZegoManager.Event_Chatroom_onCapturedSoundLevelUpdate, OnCapturedSoundLevelUpdate);
            Messenger<Dictionary<string, float>>.AddListener(ZegoManager.Event_Chatroom_onRemoteSoundLevelUpdate, OnRemoteSoundLevelUpdate);
            Messenger<ObjectInterectionData>.AddListener("ResObjectInterection", ResObjectInterection);
            Messenger<uint>.AddListener("EndSitDownState", OnEndSitDownState);
            Messenger<RoomPlayerData>.AddListener(ClientRoom.str_NotifyEnterPlayer, OnRoomEnterPlayer);
            Messenger<uint>.AddListener(ClientRoom.str_NotifyQuitPlayerSuc, OnRoomQuitPlayer);
            Messenger.AddListener("RefreshTaskInfo", RefreshTaskInfo);
            Messenger<GameMsg_S2C_QuitRoomSuc>.AddListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<uint>.AddListener(ClientRoom.str_PlayerQuit, NotifyPlayerQuit);
            Messenger<bool>.AddListener("OnLandInKTV", InKTVSetHelloBtn);
            Messenger<uint, bool>.AddListener(ClientRoom.str_ChangeCarriedBabyView, ChangeCarriedBabyView);

            // ClientDreamIsLand is a singleton that outlives this window, so every += here is
            // paired with a -= in RemoveMessage.
            CSingleton<ClientDreamIsLand>.Singleton.NotifyInvited += NotifyInvited;
            CSingleton<ClientDreamIsLand>.Singleton.NotifyPullHands += NotifyPullHands;
            CSingleton<ClientDreamIsLand>.Singleton.StateChangeRes += StateChangeRes;
            CSingleton<ClientDreamIsLand>.Singleton.RespondInviteRes += RespondInviteRes;
            CSingleton<ClientDreamIsLand>.Singleton.CancelPullHandsRes += CancelPullHandsRes;
            CSingleton<ClientDreamIsLand>.Singleton.SwitchKowtowStateRes += SwitchKowtowStateRes;
            CSingleton<ClientDreamIsLand>.Singleton.NotifyRoomPlayerInfo += NotifyRoomPlayerInfo;
            CSingleton<ClientDreamIsLand>.Singleton.NotifyPerformMusic += NotifyPerformMusic;
            CSingleton<ClientDreamIsLand>.Singleton.PerformMusicRes += PerformMusicRes;
            // Fires when the room number changes, so the voice room follows a change of room line
            // without leaving the window.
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.RoomNumEvent += SwitchVoiceRoom;

            CSingleton<ClientDreamIsLand>.Singleton.OpenGameBtn += OpenGameMenuBtn;
            CSingleton<ClientDreamIsLand>.Singleton.CloseGameBtn += CloseGameMenuBtn;
            CSingleton<ClientDreamIsLand>.Singleton.BiteStartRes += GameSharkPlayRes;
            CSingleton<ClientDreamIsLand>.Singleton.SwitchBeg += ChangeBegState;

            Messenger<Item_t_animation_card, uint>.AddListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger<bool>.AddListener("OnEnableSpeaker", SetEnableSpeaker);
            Messenger<bool>.AddListener("OnEnableMicrophone", SetEnableMicrophone);
            Messenger.AddListener("OnSetLuckFireWorksCamere", SetLuckFireWorksCamere);
            Messenger.AddListener("OnResetLuckFireWorksCamere", ResetLuckFireWorksCamere);
            Messenger<bool>.AddListener("IsOpenFirework", OnOpenFirework);
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkTeamChange += OnShowFireworkIcon;
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkHide += OnFireworkHide;
            CSingleton<ClientDreamIsLand>.Singleton.NotifyFireWorkTeam += OnFireworkTeamChange;
            CSingleton<ClientDreamIsLand>.Singleton.OnGamesTeamChange += OnGameInviteChange;
            CSingleton<ClientDreamIsLand>.Singleton.OnAnimationPlay += OnAnimPlay;
            // Lets a server-side trigger run the same path as the bet button.
            CSingleton<ClientDreamIsLand>.Singleton.OnClickEnterBet += OnClickBet;

            CSingleton<ClientDreamIsLand>.Singleton.UnlockChatRes += OnUnLockChatRes;

            //钓鱼
            Messenger.AddListener("LocalPlayerGoToFishSuc",PlayerGoToFishSuc);
            Messenger.AddListener("LocalPlayerCancelFish",PlayerCancelFish);
            Messenger<bool>.AddListener("IsShowFishUI",RefresnFishStatus);

            CSingleton<ClientDreamIsLand>.Singleton.DreamAddTodayExp += OnDreamAddTodayExp;
            Messenger.AddListener(ClientRoom.QuitRoomFun, QuitDreamIsland);//挂机离开DI
        }

        /// <summary>
        /// Detaches the handlers attached in RegisterMessage.
        /// </summary>
        public override void RemoveMessage()
        {
            Messenger<string, ZegoUpdateType, List<ZegoUser>, uint>.RemoveListener(ZegoManager.Event_Chatroom_onRangeRoomUserUpdate, OnRangeRoomUserUpdate);
            Messenger<string, List<ZegoBroadcastMessageInfo>>.RemoveListener(ZegoManager.Event_Chatroom_onIMRecvBroadcastMessage, OnIMRecvBroadcastMessage);
            Messenger<float>.RemoveListener(ZegoManager.Event_Chatroom_onCapturedSoundLevelUpdate, OnCapturedSoundLevelUpdate);
            Messenger<Dictionary<string, float>>.RemoveListener(ZegoManager.Event_Chatroom_onRemoteSoundLevelUpdate, OnRemoteSoundLevelUpdate);
            Messenger<ObjectInterectionData>.RemoveListener("ResObjectInterection", ResObjectInterection);
            Messenger<uint>.RemoveListener("EndSitDownState", OnEndSitDownState);
            Messenger<RoomPlayerData>.RemoveListener(ClientRoom.str_NotifyEnterPlayer, OnRoomEnterPlayer);
            Messenger<uint>.RemoveListener(ClientRoom.str_NotifyQuitPlayerSuc, OnRoomQuitPlayer);
            Messenger.RemoveListener("RefreshTaskInfo", RefreshTaskInfo);
            Messenger<GameMsg_S2C_QuitRoomSuc>.RemoveListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<uint>.RemoveListener(ClientRoom.str_PlayerQuit, NotifyPlayerQuit);
            Messenger<bool>.RemoveListener("OnLandInKTV", InKTVSetHelloBtn);
            Messenger<uint, bool>.RemoveListener(ClientRoom.str_ChangeCarriedBabyView, ChangeCarriedBabyView);

            CSingleton<ClientDreamIsLand>.Singleton.NotifyInvited -= NotifyInvited;
            CSingleton<ClientDreamIsLand>.Singleton.NotifyPullHands -= NotifyPullHands;
            CSingleton<ClientDreamIsLand>.Singleton.StateChangeRes -= StateChangeRes;
            CSingleton<ClientDreamIsLand>.Singleton.RespondInviteRes -= RespondInviteRes;
            CSingleton<ClientDreamIsLand>.Singleton.CancelPullHandsRes -= CancelPullHandsRes;
            CSingleton<ClientDreamIsLand>.Singleton.SwitchKowtowStateRes -= SwitchKowtowStateRes;
            CSingleton<ClientDreamIsLand>.Singleton.NotifyRoomPlayerInfo -= NotifyRoomPlayerInfo;
            CSingleton<ClientDreamIsLand>.Singleton.NotifyPerformMusic -= NotifyPerformMusic;
            CSingleton<ClientDreamIsLand>.Singleton.PerformMusicRes -= PerformMusicRes;
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.RoomNumEvent -= SwitchVoiceRoom;

            CSingleton<ClientDreamIsLand>.Singleton.BiteStartRes -= GameSharkPlayRes;
            CSingleton<ClientDreamIsLand>.Singleton.OpenGameBtn -= OpenGameMenuBtn;
            CSingleton<ClientDreamIsLand>.Singleton.CloseGameBtn -= CloseGameMenuBtn;
            CSingleton<ClientDreamIsLand>.Singleton.SwitchBeg -= ChangeBegState;

            Messenger<Item_t_animation_card, uint>.RemoveListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger<bool>.RemoveListener("OnEnableSpeaker", SetEnableSpeaker);
            Messenger<bool>.RemoveListener("OnEnableMicrophone", SetEnableMicrophone);
            Messenger.RemoveListener("OnSetLuckFireWorksCamere", SetLuckFireWorksCamere);
            Messenger.RemoveListener("OnResetLuckFireWorksCamere", ResetLuckFireWorksCamere);
            Messenger<bool>.RemoveListener("IsOpenFirework", OnOpenFirework);
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkTeamChange -= OnShowFireworkIcon;
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkHide -= OnFireworkHide;
            CSingleton<ClientDreamIsLand>.Singleton.NotifyFireWorkTeam -= OnFireworkTeamChange;
            CSingleton<ClientDreamIsLand>.Singleton.OnGamesTeamChange -= OnGameInviteChange;
            CSingleton<ClientDreamIsLand>.Singleton.OnAnimationPlay -= OnAnimPlay;
            CSingleton<ClientDreamIsLand>.Singleton.OnClickEnterBet -= OnClickBet;
            CSingleton<ClientDreamIsLand>.Singleton.UnlockChatRes -= OnUnLockChatRes;


            //钓鱼
            Messenger.RemoveListener("LocalPlayerGoToFishSuc",PlayerGoToFishSuc);
            Messenger.RemoveListener("LocalPlayerCancelFish",PlayerCancelFish);
            Messenger<bool>.RemoveListener("IsShowFishUI",RefresnFishStatus);
            
            CSingleton<ClientDreamIsLand>.Singleton.DreamAddTodayExp -= OnDreamAddTodayExp;
            Messenger.RemoveListener(ClientRoom.QuitRoomFun, QuitDreamIsland);//挂机离开DI


        }

        public override void ShowPreUI()
        {
            base.ShowPreUI();
        }

        /// <summary>
        /// The broadcast also reaches RefresnFishStatus here, which hides this window before the
        /// fishing window opens with this window's UIID.
        /// </summary>
        public void PlayerGoToFishSuc()
        {
            //角色进入钓鱼状态
            Messenger<bool>.Broadcast("IsShowFishUI",true);
            UI_FishingCommonWnd.Create(UIID);
        }
        /// <summary>
        /// Broadcasting false shows this window again through RefresnFishStatus, then the fishing
        /// data is cleared.
        /// </summary>
        public void PlayerCancelFish()
        {
            //退出钓鱼状态
           Messenger<bool>.Broadcast("IsShowFishUI",false);
		   CSingleton<ClientFish>.Singleton.ClearFishingData();
        }

        void RefresnFishStatus(bool isShowFishUI)
        {
             // Deactivating the window's GameObject also stops its Update, so voice position
             // sends, the piano countdown and the invite timer pause while fishing.
             NGUITools.SetActive(this.gameObject, !isShowFishUI); 
        }

        /*这个方法是被坐的玩家监听到自己被坐的事件后，调用并改变DI界面里的拜托按钮状态，*/
        private void ChangeCarriedBabyView(uint roleId, bool isUsing)
        {
            //存在被坐玩家被下线后服务器看顾娃娃组件还存在的情况。
            if (roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                // Acts only for the local role. While the player is being used as a seat, the
                // greet click handler is removed and the sprite is drawn black; on release both
                // are restored.
                if (isUsing)//被坐玩家被坐中
                {
                    UIEventListener.Get(btnGreet.gameObject).onClick = null;
                    btnGreet.transform.GetComponent<UISprite>().color = Color.black;
                }
                else //被坐解除
                {
                    UIEventListener.Get(btnGreet.gameObject).onClick = OnClickGreet;
                    btnGreet.transform.GetComponent<UISprite>().color = Color.white;
                }
            }
        }


        /// <summary>
        /// Returns true when the saved play time for this role is later than the start of the
        /// current server day, which means the camera animation already ran today. A missing key
        /// reads as "0", which gives false.
        /// </summary>
        private bool CheckHasPlayCamraAni()
        {
            string lasttime = PlayerPrefs.GetString("LastPlayCamraAniTime" + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.ToString(), "0");
            // double.Parse throws if the saved text is not a number. PlayCameraAni writes
            // SavedServerTime's text here, and it is compared as seconds.
            double lastPlayTime = double.Parse(lasttime);

            long servertime = CSingleton<ClientPlayer>.Singleton.SavedServerTime;
            DateTime dt = CSingleton<ClientPlayer>.Singleton.CurDtServerTime.Date;
            DateTime nowDayTime = new DateTime(dt.Year, dt.Month, dt.Day);
            // The epoch is converted to local time, so y is the Unix time of the start of the
            // server date in the device's zone. At UTC+8 the epoch becomes 08:00, so y comes out
            // eight hours lower than a plain tick difference.
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            TimeSpan toNow = new TimeSpan(nowDayTime.Ticks - dtStart.Ticks);
            double y = toNow.TotalSeconds;
            return (lastPlayTime > y);
        }

        /// <summary>
        /// 每次显示UI状态，自动触发载入自身数据
        /// </summary>
        /// <param name="wndData"></param>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // The as-cast gives null for any other ExData type, which CameraAniDone would then
            // dereference.
            dataPack = wndData.ExData as DataPack;

            SetActiveByRoot(true);
            // Any clip in dataPack is handed back through aniDone right away, and camera focus and
            // the BGM state are restored.
            CameraAniDone();
            // Starts from the saved choice, which defaults to on.
            bool microphoneShow = (PlayerPrefs.GetInt(SAVEMICROPHONESHOW, 1) == 1);
            microphoneOpen = CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_Mike);
            // With the microphone switch on, the saved choice also needs open time: saved 1
            // outside open time gives false. With the switch off, the saved value is used as is.
            microphoneShow = microphoneOpen ? CSingleton<ClientDreamIsLand>.Singleton.CheckIsInOpenTime() && microphoneShow : microphoneShow;
            MicrophoneShow(microphoneShow);
            bool speakerShow = (PlayerPrefs.GetInt(SAVESPEAKERSHOW, 1) == 1);
            SpeakerShow(speakerShow);
            // When the system volume is 0, the speaker is turned off in ZEGO and the icon shows
            // closed, while the saved choice in m_EnableSpeaker is kept.
            m_CurrentSpeakerStatus = DraritoSDKManager.Singleton.GetStreamVolume() > 0;
            SetSpekerShowStatus(m_CurrentSpeakerStatus && m_EnableSpeaker);

            ZegoManager.instance.SetAudioReceiveRange(m_ReciveRangeMax);
            // Starts the level callbacks that feed OnCapturedSoundLevelUpdate and
            // OnRemoteSoundLevelUpdate.
            ZegoManager.instance.StartSoundLevelMonitor(100);
            // Called with null because the handler ignores its argument. It enters the voice room
            // and enables position updates.
            OnClickBtnEnterRoom(null);
            InitPlayerItemPrefab();
            // Puts the player panel at its closed position without playing the tween;
            // isOpenPlayerPanel is not reset here.
            m_TpPlayerPanel.cachedTransform.localPosition = m_TpPlayerPanel.from;
            m_TpPlayerPanel.enabled = false;
            m_PlayerPanelCollider.SetActive(false);
            m_TaskRoot.SetActive(false);
            InitTaskItemPrefab();
            ResetTaskData(true);
            // Two-digit room number, so room 5 shows as "05".
            lblRoomID.text = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomNum.ToString("D2");
            RefreshBtnState();
            RefreshPlayerPanel(true);
            // Refreshes the piano label from cached data before any new server notice arrives.
            NotifyRoomPlayerInfo();            //梦幻岛界面，第一时间刷新数据

            if (GameDefine.IsShowDreamIsLandCameraAnim)
            {
                CameraOperationController.CanUsed = false;
            }
            labelPlayerEnterTip.gameObject.SetActive(false);

            // Adds a fresh model root under the scene's DanceRoot each time the window is shown.
            CreateCuteModelsRoot();        //mod_创建贝和狐动画
            // When entered from a marquee, the bet window opens straight away.
            isMarqueeEnterBet();

            CSingleton<ClientDreamIsLand>.Singleton.InitClapOpenState();

            InitExp(CSingleton<ClientDreamIsLand>.Singleton.m_nTodayAddExp);
            // Hides both audio buttons when ZegoManager reports that voice must be closed.
            HideMicrophoe();
        }


        /// <summary>
        /// Records today's play for CheckHasPlayCamraAni, hides the panel and joystick, plays the
        /// dataPack clip on the main camera until it ends, then calls CameraAniDone and restores
        /// them. It needs dataPack.aniAsset to be non-null.
        /// </summary>
        private IEnumerator PlayCameraAni()
        {
            PlayerPrefs.SetString("LastPlayCamraAniTime" + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.ToString(),
                CSingleton<ClientPlayer>.Singleton.SavedServerTime.ToString());
            // BGM state goes off for the clip; CameraAniDone turns it back on afterwards.
            room.SetBgmState(false);
            room.PlayBgmAudio(room.GetAudioName(0));
            Transform panelGo = transform.Find("Panel");
            panelGo.gameObject.SetActive(false);
            UIWndBase joy_stick = UIManager.GetUIWnd(UIFlag.ui_joy_stick);
            if (joy_stick != null)
            {
                joy_stick.gameObject.SetActive(false);
            }
            string aniName = "cameraAni";
            Animation ani = CameraOperationController.MainCamera.gameObject.GetComponent<Animation>();
            if (ani == null)
            {
                ani = CameraOperationController.MainCamera.gameObject.AddComponent<Animation>();
                cameraAddAnimation = true;
            }

            // The clip is registered under a fixed name so that it can be played and polled by
            // that name.
            ani.AddClip(dataPack.aniAsset.AnimClip, aniName);
            ani.Play(aniName);
            // Polled once per frame; the loop ends as soon as the clip stops playing.
            while (ani.IsPlaying(aniName))
            {
                yield return null;
            }
            CameraAniDone();
            if (joy_stick != null)
            {
                joy_stick.gameObject.SetActive(true);
            }
            panelGo.gameObject.SetActive(true);
        }

        private void OnClickQuickEnterCtrl(GameObject go)
        {
            // Opens the quick-join window at an x offset of 65.
            UIManager.ShowUISync(UIFlag.ui_quick_enter, new Vector3(65, 0, 0));
        }

        /// <summary>
        /// Safe to call repeatedly: the clip handoff and the component removal each happen only
        /// once, but focus and BGM are set on every call.
        /// </summary>
        private void CameraAniDone()
        {
            CameraOperationController.MoveToFocus = true;
            if (dataPack.aniAsset != null)
            {
                dataPack.aniDone(dataPack.aniAsset);
                dataPack.aniAsset = null;
            }
            if (cameraAddAnimation)
            {
                // Removes only a component that PlayCameraAni added, so a camera that already had
                // Animation keeps it.
                GameObject.Destroy(CameraOperationController.MainCamera.gameObject.GetComponent<Animation>());
                cameraAddAnimation = false;
            }
            room.SetBgmState(true);
        }

        /// <summary>
        /// Tears down in order: the tab handler, the camera clip, the firework timer and menu
        /// image, range audio and peer positions, the voice room, the camera coroutine, the BGM
        /// flag, and finally the bet models.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // This handler was added once in InitWndOnAwake.
            m_TagManager.onChooseHandle -= OnTaskChangeManager;
            CameraAniDone();
            OnExit();
            ZegoManager.instance.DestroyRangeAudio();
            userInfo.Clear();
            OnClickBtnExitRoom(null);

            // The coroutine runs on the UICoroutine host rather than on this window, so hiding the
            // window does not stop it on its own.
            if (m_currentCoro != null)
            {
                UICoroutine.uiCoroutine.StopCoroutine(m_currentCoro);
                m_currentCoro = null;
            }

            // isChangeLine is read once and then cleared, so only the hide during a line change
            // skips restoring the BGM flag.
            if (!CSingleton<ClientDreamIsLand>.Singleton.isChangeLine)
            {
                AppInterface.BGMModule.GetBGM().SetDataState(true);
            }
            CSingleton<ClientDreamIsLand>.Singleton.isChangeLine = false;
            CloseBet();
        }

        /// <summary>
        /// Prepares the cells only once per helper. The cells are stored in return order so that a
        /// wrapIndex matches its list position.
        /// </summary>
        private void InitPlayerItemPrefab()
        {
            if (!m_PlayerContentHelper.WasInitPrefab)
            {
                var cells = m_PlayerContentHelper.PrepareCell(m_PlayerCellPrefab);
                for (int i = 0, n = cells.Count; i < n; i++)
                {
                    UI_Cell_IslandPlayerInfo cell = cells[i].GetComponent<UI_Cell_IslandPlayerInfo>();
                    m_PlayerCellList.Add(cell);
                }
            }
        }
        private void OnInitializePlayerListItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Cells whose data index is past the list end are hidden; with 3 players, the cell
            // given minIndex 3 hides.
            if (minIndex >= playerCount)
            {
                m_PlayerCellList[wrapIndex].Hide();
                return;
            }
            m_PlayerCellList[wrapIndex].ShowUI(listPlayer[minIndex], this);
        }
        /// <summary>
        /// Rebuilds listPlayer from the room: the other players sorted by ascending vipLevel, then
        /// the local player in front. Players at VIP 5, 2 and 7 give [self, 2, 5, 7].
        /// </summary>
        private void RefreshPlayerPanel(bool isResetPanel)
        {
            uint roleId = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            listPlayer = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer.FindAll(s => s.roleId != roleId);
            listPlayer.Sort((s1, s2) => s1.vipLevel.CompareTo(s2.vipLevel));
            // Find returns null if the local role is missing from AllPlayer, and that null would
            // be inserted at index 0 and passed to ShowUI.
            listPlayer.Insert(0, CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer.Find(s => s.roleId == roleId));
            playerCount = listPlayer.Count;
            m_PlayerContentHelper.SetItemRange(playerCount);
            // true scrolls back to the top; false keeps the scroll position and only lays the
            // children out again.
            if (isResetPanel)
            {
                m_PlayerContentHelper.ResetPanelAndClildPos();
                return;
            }
            m_PlayerContentHelper.ResetChildPositions();
        }
        /// <summary>
        /// true resets the scroll; false only redraws the visible cells with their current data.
        /// </summary>
        private void RefreshPlayerWrapContent(bool isRefresh)
        {
            if (isRefresh)
            {
                m_PlayerContentHelper.ResetPanelAndClildPos();
                return;
            }
            m_PlayerContentHelper.UpdateAllItem();
        }

        /// <summary>
        /// Switches to the list for the tab and always resets its range and scroll. An index other
        /// than 0 or 1 keeps the current list.
        /// </summary>
        private void OnTaskChangeManager(int index)
        {
            taskTagIndex = index;
            if (index == 0)
            {
                m_CurTaskInfo = CSingleton<ClientTask>.Singleton.DreamIsLandDayQuest;
            }
            else if (index == 1)
            {
                m_CurTaskInfo = CSingleton<ClientTask>.Singleton.DreamIsLandDoubleQuest;
            }
            ResetTaskData(true);
        }

        private void OnInitializeTaskItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Data indexes at or past the quest count hide their cell.
            if (minIndex >= m_CurTaskInfo.Count)
            {
                m_TaskCellList[wrapIndex].Hide();
                return;
            }
            m_TaskCellList[wrapIndex].ShowUI(m_CurTaskInfo[minIndex]);
        }

        /// <summary>
        /// Same one-time cell preparation as the player list, but with task cells.
        /// </summary>
        private void InitTaskItemPrefab()
        {
            if (!m_TaskContentHelper.WasInitPrefab)
            {
                var cells = m_TaskContentHelper.PrepareCell(m_TaskCellPrefab);
                for (int i = 0, n = cells.Count; i < n; i++)
                {
                    m_TaskCellList.Add(cells[i].GetComponent<UI_DreamIsLandTaskCell>());
                }
            }
        }
        /// <summary>
        /// true sets the item range to the current quest count and scrolls to the top. false only
        /// redraws the items, so it assumes the count has not changed.
        /// </summary>
        private void ResetTaskData(bool refreshPanel)
        {
            if (refreshPanel)
            {
                m_TaskContentHelper.SetItemRange(m_CurTaskInfo.Count);
                m_TaskContentHelper.ResetPanelAndClildPos();
                return;
            }
            m_TaskContentHelper.UpdateAllItem();
        }

        private void Update()
        {
            // The once-per-second block runs only while in the voice room: position send, system
            // volume check, microphone open-time check, and the experience rate label.
            if (m_IsUpdateSelfPosition)
            {
                m_Time += Time.deltaTime;
                if (m_Time >= m_CountTime)
                {
                    m_Time = 0;
                    UpdateSelfPosition();
                    CheckStreamVolume();
                    // With the microphone switch on, reaching the end of open time switches the
                    // microphone off and saves that choice.
                    if (microphoneOpen && m_EnableMicrophone)
                    {
                        if (!CSingleton<ClientDreamIsLand>.Singleton.CheckIsInOpenTime())
                        {
                            m_EnableMicrophone = false;
                            MicrophoneShow(m_EnableMicrophone);
                        }
                    }

                    RefreshAddExp();
                }
            }
            // Speaking effects refresh every second even outside the voice room.
            m_MicTime += Time.deltaTime;
            if (m_MicTime >= m_MicCountTime)
            {
                m_MicTime = 0;
                RefreshPlayer();
            }

            if (isPlayPaina)
            {
                paninaLeftTime -= Time.deltaTime;
                // When the countdown runs out, server time decides. Example: end 1000 and server
                // 990 gives a new countdown of 10; server 1001 stops the performance and sends the
                // stop request.
                if (paninaLeftTime < 0)
                {
                    if (CSingleton<ClientPlayer>.Singleton.SavedServerTime > paninaEndTime)
                    {
                        isPlayPaina = false;
                        CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIslandPerformMusic(false);
                    }
                    else
                    {
                        paninaLeftTime = paninaEndTime - CSingleton<ClientPlayer>.Singleton.SavedServerTime;
                    }
                }
            }
            // The countdown runs only while an invite is queued. When it reaches zero,
            // CancelHandle declines the head and moves to the next invite.
            if (askQueue.Count <= 0) return;
            currDue -= Time.deltaTime;
            if (currDue <= 0) CancelHandle();
        }

        /// <summary>
        /// 检测系统音是否开启
        /// </summary>
        private void CheckStreamVolume()
        {
            // Acts only when the system volume crosses zero. Turning it on restores the player's
            // speaker choice, and turning it off forces the speaker off; m_EnableSpeaker itself is
            // never changed here.
            bool show = DraritoSDKManager.Singleton.GetStreamVolume() > 0;
            if (show)
            {
                if (!m_CurrentSpeakerStatus)
                {
                    m_CurrentSpeakerStatus = show;
                    SetSpekerShowStatus(m_EnableSpeaker);
                }
            }
            else
            {
                if (m_CurrentSpeakerStatus)
                {
                    m_CurrentSpeakerStatus = show;
                    SetSpekerShowStatus(false);
                }
            }
        }

        /// <summary>
        /// Changes only the icon and the ZEGO speaker. Unlike SetEnableSpeaker, it leaves
        /// m_EnableSpeaker and PlayerPrefs untouched, so it can show a temporary system-volume
        /// state.
        /// </summary>
        private void SetSpekerShowStatus(bool show)
        {
            if (show)
            {
                m_SprEnableSpeaker.spriteName = "Open_Speaker";
            }
            else
            {
                m_SprEnableSpeaker.spriteName = "Close_Speaker";
            }
            m_SprEnableSpeaker.MakePixelPerfect();
            ZegoManager.instance.EnableSpeaker(show);
        }

        /// <summary>
        /// Handles the local player sitting or standing at a scene object. Zone voice, BGM, invite
        /// state and the seat flags change, and the gift, piano and hello buttons are hidden, then
        /// shown again 1.5 seconds later by WaitShowBtn.
        /// </summary>
        private void ResObjectInterection(ObjectInterectionData data)
        {
            if (data.m_RoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                // The config is looked up by the room's scene id and the object index; with no
                // config, only the button refresh runs.
                var config = Config_t_scene_interaction.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, data.m_Index);
                if (config != null)
                {
                    // Only objects with a private voice id change the voice mode: team mode with
                    // that id while seated, and world mode with an empty id after standing.
                    if (!string.IsNullOrEmpty(config.f_PrivacyVoiceID))
                    {
                        if (data.m_IsSetting)
                        {
                            ZegoManager.instance.SetTeamID(config.f_PrivacyVoiceID);
                            ZegoManager.instance.SetRangeAudioMode(ZegoRangeAudioMode.Team);
                            if (!ZegoManager.instance.CheckNeedCloseZego())
                            {
                                UIMessageMgr.ShowMessageTips(Localization.Get("你已进入私密语音区域"));
                            }
                            room.SetBgmState(false);
                        }
                        else
                        {
                            ZegoManager.instance.SetTeamID("");
                            ZegoManager.instance.SetRangeAudioMode(ZegoRangeAudioMode.World);
                            if (ZegoManager.instance.CheckNeedCloseZego())
                            {
                                UIMessageMgr.ShowMessageTips(Localization.Get("你已离开私密语音区域"));
                            }
                            room.SetBgmState(true);
                        }
                    }

                    // Seating sets the invite state to SitDown, and any other interaction result
                    // sets it to None.
                    if (data.m_IsSetting)
                    {
                        CSingleton<ClientDreamIsLand>.Singleton.SetInviteState(EDreamIslandInviteType.EDreamIslandInviteType_SitDown);
                    }
                    else
                    {
                        CSingleton<ClientDreamIsLand>.Singleton.SetInviteState(EDreamIslandInviteType.EDreamIslandInviteType_None);
                    }
                    btnGetGift.SetActive(false);
                    btnPlayPaino.SetActive(false);
                    // The piano seat is the object index given by the first row of the constant
                    // config.
                    isSitDownPaina = data.m_IsSetting && data.m_Index == Config_t_partyisland_constant.Singleton.Array[0].f_PianoIndex;
                    isSitDownKtv = data.m_IsSetting && config.f_FurnitureName.Contains("KTV");
                    // Runs on this window, so hiding the window before 1.5 seconds pass cancels
                    // the button restore.
                    StartCoroutine(WaitShowBtn());
                }
                RefreshBtnState();
            }
        }

        /// <summary>
        /// Second half of collecting the gift while seated. OnClickGetGift sends the stand-up and
        /// sets isSitDownGetGift, and the kowtow request goes out here once the stand-up ends.
        /// </summary>
        private void OnEndSitDownState(uint roleId)
        {
            if (roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                if (isSitDownGetGift)//坐下姿势正确
                {
                    isSitDownGetGift = false;
                    SendSwitchKowtowState();
                }
            }
        }

        private void OnRangeRoomUserUpdate(string roomID, ZegoUpdateType updateType, List<ZegoUser> userList, uint userCount)
        {
            // Add replaces any existing entry with a fresh position; every other update type
            // removes the listed users.
            if (updateType == ZegoUpdateType.Add)
            {
                userList.ForEach((user) =>
                {
                    Debug.Log(string.Format("user {0} enter room {1}", user.userID, roomID));

                    ZegoPosition position = new ZegoPosition();
                    if (userInfo.ContainsKey(user.userID))
                    {
                        userInfo[user.userID] = position;
                    }
                    else
                    {
                        userInfo.Add(user.userID, position);
                    }
                });
            }
            else
            {
                userList.ForEach((user) =>
                {
                    Debug.Log(string.Format("user {0} exit room {1}", user.userID, roomID));
                    if (userInfo.ContainsKey(user.userID))
                    {
                        userInfo.Remove(user.userID);
                    }
                });
            }
        }
        /// <summary>
        /// Each message text is "x,y,z" as written by UpdateSelfPosition. Only senders already in
        /// userInfo are updated, so positions from unregistered users are ignored.
        /// </summary>
        private void OnIMRecvBroadcastMessage(string roomID, List<ZegoBroadcastMessageInfo> messageList)
        {
            messageList.ForEach((message) =>
            {
                foreach (var item in userInfo)
                {
                    if (item.Key == message.fromUser.userID)
                    {
                        // Parsing expects at least three fields in invariant culture: "1.5,2,0.3"
                        // gives pos [1.5, 2, 0.3]. Fewer fields or a non-number throws here.
                        string[] posArray = message.message.Split(',');
                        // Writes into the entry's existing pos array, not into the dictionary, so
                        // changing it during the foreach does not break the enumeration.
                        userInfo[message.fromUser.userID].pos[0] = float.Parse(posArray[0], System.Globalization.CultureInfo.InvariantCulture);
                        userInfo[message.fromUser.userID].pos[1] = float.Parse(posArray[1], System.Globalization.CultureInfo.InvariantCulture);
                        userInfo[message.fromUser.userID].pos[2] = float.Parse(posArray[2], System.Globalization.CultureInfo.InvariantCulture);
                        UpdateAudioSource(message.fromUser.userID, userInfo[message.fromUser.userID].pos);
                    }
                }
            });
        }
        private void OnCapturedSoundLevelUpdate(float soundLevel)
        {
            // Only sets a flag; RefreshPlayer turns it into an effect on its next one-second tick.
            if (soundLevel > m_MinSoundLevel)
            {
                m_needShowLocalPlayer = true;
            }
        }
        /// <summary>
        /// Rebuilds the role-to-stream map from this update. Any exception is logged and dropped,
        /// leaving the map partly filled.
        /// </summary>
        private void OnRemoteSoundLevelUpdate(Dictionary<string, float> soundLevels)
        {
            try
            {
                // RefreshPlayer locks the same object, so it never sees a half-built map.
                lock (mSpeakerDictionary)
                {
                    mSpeakerDictionary.Clear();
                    if (m_soundLevels != null) { m_soundLevels.Clear(); }
                    if (soundLevels != null)
                    {
                        m_soundLevels = soundLevels;

                        foreach (KeyValuePair<string, float> item in soundLevels)
                        {
                            //7777_173_0
                            //roleID_streamIndex

                            string[] split = item.Key.Split('_');
                            if (split != null && split.Length >= 1)
                            {
                                uint roleId = 0;
                                // The text before the first underscore is parsed as a role id;
                                // "7777_173_0" maps role 7777 to that key. Keys whose prefix does
                                // not parse, or parses to 0, are skipped, and for a repeated role
                                // only the first key is kept.
                                uint.TryParse(split[0], out roleId);
                                if (roleId > 0 && !mSpeakerDictionary.ContainsKey(roleId))
                                {
                                    mSpeakerDictionary.Add(roleId, item.Key);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
            }
        }

        /// <summary>
        /// Shows the local speaking effect once when flagged, then updates every remote player from
        /// the latest level map.
        /// </summary>
        private void RefreshPlayer()
        {
            if (m_needShowLocalPlayer)
            {
                room.LocalPlayer.ShowSpeakEffect(true, true);
                m_needShowLocalPlayer = false;
            }

            lock (mSpeakerDictionary)
            {
                Room.RoomPlayer player = null;
                uint sceneId = 0;
                if (room.RemotePlayers != null)
                {
                    foreach (KeyValuePair<uint, Room.RoomPlayer> item in room.RemotePlayers)
                    {
                        sceneId = item.Key;
                        player = item.Value;

                        // Each RemotePlayers key is treated as the role id parsed from a stream
                        // key. Unmatched players, or any player while the speaker is off, get the
                        // effect cleared.
                        if (mSpeakerDictionary.ContainsKey(sceneId) && m_EnableSpeaker)
                        {
                            if (m_soundLevels.Count > 0 && m_soundLevels.ContainsKey(mSpeakerDictionary[sceneId]))
                            {
                                // The second argument is true only above the threshold: level 3
                                // gives (true, false) and level 8 gives (true, true). The entry is
                                // removed, so the next tick needs a fresh level update.
                                player.ShowSpeakEffect(true, m_MinSoundLevel < m_soundLevels[mSpeakerDictionary[sceneId]]);
                                mSpeakerDictionary.Remove(sceneId);
                            }
                        }
                        else
                        {
                            if (room.LocalPlayer.roleId != player.roleId)
                            {
                                player.ShowSpeakEffect(false, false);
                            }
                        }
                    }
                }
            }
        }

        private void UpdateAudioSource(string userID, float[] position)
        {
            ZegoManager.instance.UpdateAudioSource(userID, position);
        }

        /// <summary>
        /// x,z,y
        /// </summary>
        private Vector3 m_oldPlayerPos = Vector3.zero;
        /// <summary>
        /// Sends the local position to ZEGO and broadcasts it to peers, skipping unchanged
        /// positions. Unity's == on Vector3 treats very small differences as equal.
        /// </summary>
        private void UpdateSelfPosition()
        {
            // Reorders the axes from Unity's (x, y, z) to (z, x, y), so a position of (1, 2, 3) is
            // sent as (3, 1, 2). The forward, right and up vectors below are sent without
            // reordering.
            Vector3 playerPos = new Vector3(m_LocalPlayer.position.z, m_LocalPlayer.position.x, m_LocalPlayer.position.y);//玩家所在的位置
            if (playerPos == m_oldPlayerPos)  //没有移动
            {
                return;
            }
            m_oldPlayerPos = playerPos;

            ZegoManager.instance.UpdateSelfPosition(Vector3ToFloatArray(playerPos),//玩家中心点
                                                   Vector3ToFloatArray(m_LocalPlayer.forward),//玩家前方
                                                 Vector3ToFloatArray(m_LocalPlayer.right),//玩家右方
                                                    Vector3ToFloatArray(m_LocalPlayer.up));
            //发送语音到服务器上
            float[] pos = Vector3ToFloatArray(playerPos);
            // Invariant culture keeps '.' as the decimal mark, so the commas only separate fields
            // and OnIMRecvBroadcastMessage can split on them.
            string info = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", pos[0], pos[1], pos[2]);
            ZegoManager.instance.SendBroadcastMessage(roomId, info);
        }

        private float[] Vector3ToFloatArray(Vector3 vec)
        {
            float[] value = new float[3];
            value[0] = vec.x;
            value[1] = vec.y;
            value[2] = vec.z;
            return value;
        }

        /// <summary>
        /// The argument is unused; OnShowWnd passes null.
        /// </summary>
        private void OnClickBtnEnterRoom(GameObject go)
        {
            m_IsUpdateSelfPosition = true;

            roomId = ZegoManager.instance.PackRoomId(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomNum);
            ZegoManager.instance.EnterVoiceRoom(roomId);
        }

        /// <summary>
        /// Does nothing when the new number packs to the current id, so repeated room-number events
        /// do not re-enter the voice room.
        /// </summary>
        private void SwitchVoiceRoom(uint id)
        {
            string newRoomId = ZegoManager.instance.PackRoomId(id);
            if (roomId != newRoomId)
            {
                ZegoManager.instance.SwitchRoom(roomId, newRoomId);
                roomId = newRoomId;
            }
        }
        /// <summary>
        /// Also stops the position updates in Update before logging out of the current roomId.
        /// </summary>
        private void OnClickBtnExitRoom(GameObject go)
        {
            m_IsUpdateSelfPosition = false;
            ZegoManager.instance.LogoutRoom(roomId);
        }

        /// <summary>
        /// With the microphone switch on and outside open time, opens the unlock window instead of
        /// toggling; OnUnLockChatRes later turns the microphone on.
        /// </summary>
        private void OnClickBtnEnableMicrophone(GameObject go)
        {
            if (microphoneOpen)
            {
                if (!CSingleton<ClientDreamIsLand>.Singleton.CheckIsInOpenTime())
                {
                    UI_DreamIsLandUnLockMikeWnd.Create();
                    return;
                }
            }
            m_EnableMicrophone = !m_EnableMicrophone;
            MicrophoneShow(m_EnableMicrophone);
        }

        /// <summary>
        /// Saves the choice and changes the icon, then applies it to ZEGO.
        /// </summary>
        private void MicrophoneShow(bool show)
        {
            SetEnableMicrophone(show);
            ZegoManager.instance.EnableMicrophone(show);
        }

        private void OnClickBtnEnableSpeaker(GameObject go)
        {
            // With the system volume at 0, setting the status to true makes the next
            // CheckStreamVolume see a drop and force the speaker off again.
            if (DraritoSDKManager.Singleton.GetStreamVolume() == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("系统音未开启"));
                m_CurrentSpeakerStatus = true;
                return;
            }
            m_EnableSpeaker = !m_EnableSpeaker;
            SpeakerShow(m_EnableSpeaker);
        }

        /// <summary>
        /// Saves the choice and changes the icon, then applies it to ZEGO.
        /// </summary>
        private void SpeakerShow(bool show)
        {
            SetEnableSpeaker(show);
            ZegoManager.instance.EnableSpeaker(show);
        }

        private void OnClickBtnAddAudioReceiveRange(GameObject go)
        {
            m_ReciveRangeMax++;
            ZegoManager.instance.SetAudioReceiveRange(m_ReciveRangeMax);
        }
        private void OnClickBtnReduceAudioReceiveRange(GameObject go)
        {
            // Reducing from 3 gives 2, and reducing from 2 is held at m_ReciveRangeMin.
            m_ReciveRangeMax--;
            if (m_ReciveRangeMax <= m_ReciveRangeMin)
            {
                m_ReciveRangeMax = m_ReciveRangeMin;
            }
            ZegoManager.instance.SetAudioReceiveRange(m_ReciveRangeMax);
        }
        private void OnClickBtnEnableSpatializer(GameObject go)
        {
            // Flips 3D spatial audio in ZEGO; the new state is not saved.
            m_EnableSpatializer = !m_EnableSpatializer;
            ZegoManager.instance.EnableSpatializer(m_EnableSpatializer);
        }

        /// <summary>
        /// Joins the fixed voice team; OnClickBtnExitTeam returns to world mode with an empty team
        /// id.
        /// </summary>
        private void OnClickBtnEnterTeam(GameObject go)
        {
            ZegoManager.instance.SetTeamID(teamId);
            ZegoManager.instance.SetRangeAudioMode(ZegoRangeAudioMode.Team);
        }

        private void OnClickBtnExitTeam(GameObject go)
        {
            ZegoManager.instance.SetTeamID("");
            ZegoManager.instance.SetRangeAudioMode(ZegoRangeAudioMode.World);
        }

        private void OnClickSoundObjOpen(GameObject go)
        {
            isOpenSound = !isOpenSound;
        }

        /// <summary>
        /// The arrow and the background collider share this handler, so a tap outside the open
        /// panel closes it.
        /// </summary>
        private void OnClickBtnOpenPlayerPanel(GameObject go)
        {
            isOpenPlayerPanel = !isOpenPlayerPanel;
            if (isOpenPlayerPanel)
            {
                m_SprOpenPlayerPanel.spriteName = "p_arrow";
                m_TpPlayerPanel.PlayForward();
                m_SprOpenPlayerPanel.GetComponent<TweenPosition>().PlayForward();
                m_PlayerPanelCollider.SetActive(true);
                return;
            }
            m_SprOpenPlayerPanel.spriteName = "p_btn_open";
            m_TpPlayerPanel.PlayReverse();
            m_SprOpenPlayerPanel.GetComponent<TweenPosition>().PlayReverse();
            m_PlayerPanelCollider.SetActive(false);
        }

        private void OnClickTaskPanelCollider(GameObject go)
        {
            m_TaskRoot.SetActive(false);
        }
        private void OnClickEnterTask(GameObject go)
        {
            // Re-applying the current tab resets its list; a new server day then resets the panel
            // once more.
            m_TaskRoot.SetActive(true);
            OnTaskChangeManager(taskTagIndex);
            ResetTaskData(IsNextDay());
        }

        /// <summary>
        /// True when the server date's day-of-year or year is past the stored one, and the stored
        /// date then moves forward. Day 1 after day 365 of the previous year counts as new because
        /// the year is greater.
        /// </summary>
        private bool IsNextDay()
        {
            DateTime now = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;

            bool isNext = now.DayOfYear > serverTime.DayOfYear || now.Year > serverTime.Year;
            if (isNext) serverTime = now;
            return isNext;
        }
        /// <summary>
        /// After confirmation, turns off the microphone and speaker, sends the quit request and
        /// broadcasts the leave and camera-reset events. QuitDreamIsland runs the same steps
        /// without asking.
        /// </summary>
        private void OnClickClose(GameObject go)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确认离开派对岛吗？"), () =>
             {
                 ZegoManager.instance.EnableMicrophone(false);
                 ZegoManager.instance.EnableSpeaker(false);
                 CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandQuitRoom();
                 Messenger.Broadcast("QuitGameOnLeaveDILand");
                 Messenger.Broadcast("ResetCamState");
                 GameHelper.UnLoadEffect_DynamicFrame(520);
             });
        }

        /// <summary>
        /// Idle-leave path with the same steps as the confirmed close.
        /// </summary>
        private void QuitDreamIsland()
        {
            ZegoManager.instance.EnableMicrophone(false);
            ZegoManager.instance.EnableSpeaker(false);
            CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandQuitRoom();
            Messenger.Broadcast("QuitGameOnLeaveDILand");
            Messenger.Broadcast("ResetCamState");
            GameHelper.UnLoadEffect_DynamicFrame(520);
        }

        private void OnClickHelp(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.DreamIsLand);
        }

        /// <summary>
        /// 点击截图分享
        /// </summary>
        /// <param name="go"></param>
        private void OnClickScreenShot(GameObject go)
        {
            // The first two callbacks broadcast OnChangeUIDisplayState false and then true; the
            // last forwards a show flag to RefreshUIShow.
            UI_CommonShareWnd.CreateUI(UIID, () =>
            {
                // 截图分享 隐藏UI
                Messenger<bool>.Broadcast("OnChangeUIDisplayState", false);
            },
            () =>
            {
                // 退出分享 显示UI
                Messenger<bool>.Broadcast("OnChangeUIDisplayState", true);
            }, true, null, false, show =>
            {
                // 控制面板本身UI界面的显示隐藏
                RefreshUIShow(show);

            });
        }

        /// <summary>
        /// Hides or shows the joystick, chat, quick-action and this window together, along with the
        /// players' head UI and the chair UI.
        /// </summary>
        private void RefreshUIShow(bool show)
        {
            // 摇杆控制面板
            UIWndBase joystick = UIManager.GetUIWnd(UIFlag.ui_joy_stick);
            // 聊天常驻面板
            UIWndBase chatctr = UIManager.GetUIWnd(UIFlag.ui_world_chat_ctrl);
            // 快捷操作面板
            UIWndBase roomcommon = UIManager.GetUIWnd(UIFlag.ui_room_common);

            if (joystick != null) { joystick.SetActiveByRoot(show); }
            if (chatctr != null) { chatctr.SetActiveByRoot(show); }
            if (roomcommon != null) { roomcommon.SetActiveByRoot(show); }

            SetActiveByRoot(show);

            // 控制头顶UI界面的显示隐藏
            room.CloseTopUIOnScreenShot = !show;
            room.SetDILPlayerTopUI(show);
            room.ChangeAllChairTopUI(show);
        }

        private void OnClickChangeRoom(GameObject go)
        {
            UI_ChangeRoomWnd.Create();
        }

        private void OnClickCancelHand(GameObject go)
        {
            CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandCancelPullHands();
        }

        /// <summary>
        /// For the listed invite states, the state panel opens unless the player is kowtowing; any
        /// other state ignores the click.
        /// </summary>
        private void OnClickGreet(GameObject go)
        {
            switch (CSingleton<ClientDreamIsLand>.Singleton.SelfInviteState)
            {
                case EDreamIslandInviteType.EDreamIslandInviteType_None:
                case EDreamIslandInviteType.EDreamIslandInviteType_PullHands:
                case EDreamIslandInviteType.EDreamIslandInviteType_GameBite:
                case EDreamIslandInviteType.EDreamIslandInviteType_GameLink:
                case EDreamIslandInviteType.EDreamIslandInviteType_SitDown:
                    if (!isKowtow)
                    {
                        statePanel.ShowUI();
                    }
                    break;
            }
        }

        /// <summary>
        /// Only in None or SitDown. Riding together, or playing a card with a partner or a card
        /// that is not once-only, shows a message instead; otherwise, if not kowtowing, the clap is
        /// sent.
        /// </summary>
        private void OnClickHello(GameObject go)
        {
            switch (CSingleton<ClientDreamIsLand>.Singleton.SelfInviteState)
            {
                case EDreamIslandInviteType.EDreamIslandInviteType_None:
                case EDreamIslandInviteType.EDreamIslandInviteType_SitDown:
                    {
                        Room.RoomPlayer roomPlayer = AppInterface.RoomModule.RoomPlayer;

                        if (roomPlayer.player.IsRideVehicle)
                        {
                            if (roomPlayer.player.HasPassenger)
                            {
                                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("请先停止共同骑乘!"), null);
                                // break leaves the switch, so no clap is sent.
                                break;
                            }
                            if (roomPlayer.player.IsPassenger)
                            {
                                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("请先停止共同骑乘!"), null);
                                break;
                            }
                        }
                        else
                        {
                            if (AppInterface.RoomModule.RoomPlayer.player.IsPlayingAnimCard && AppInterface.RoomModule.RoomPlayer.player.HasCardPartner)
                            {
                                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnAction"), null);
                                break;
                            }
                            if (AppInterface.RoomModule.RoomPlayer.player.IsPlayingAnimCard)
                            {
                                if (AppInterface.RoomModule.RoomPlayer.player.PlayingCard.AnimType != eCardAnimType.Once)
                                {
                                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnAction"), null);
                                    break;
                                }
                            }
                        }
                        if (!isKowtow)
                        {
                            // Movement is stopped first unless the player is idle, riding idle or
                            // sitting.
                            if (room.LocalPlayer.player.stateController.CurrState.State != Dance.Behavior.eCharState.Idle
                                && room.LocalPlayer.player.stateController.CurrState.State != Dance.Behavior.eCharState.RideIdle
                                && room.LocalPlayer.player.stateController.CurrState.State != Dance.Behavior.eCharState.SitDownIng)
                            {
                                Messenger.Broadcast("RoomSelfPlayerStopMove");//打招呼停止移动
                            }
                            CSingleton<ClientDreamIsLand>.Singleton.SendClapToFriend();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// A TeasePlayer invite is answered by sending a new invite back to that role; other types
        /// send an accept response.
        /// </summary>
        public void AcceptInvite(EDreamIslandInviteType type, uint roleId)
        {
            if (type == EDreamIslandInviteType.EDreamIslandInviteType_TeasePlayer)
            {
                CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIslandInvitePlayer(type, roleId);
            }
            else
            {
                CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandRespondInvite(type, roleId, true);
            }
        }

        /// <summary>
        /// The decline is sent only while still in a room.
        /// </summary>
        public void ReduceInvite(EDreamIslandInviteType type, uint roleId)
        {
            if (Room.RoomBase.IsInRoom)
                CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandRespondInvite(type, roleId, false);
        }

        /// <summary>
        /// Hello shows in None or SitDown unless seated at KTV, and hides during pull-hands or
        /// games; other states keep its current visibility.
        /// </summary>
        private void RefreshBtnState()
        {
            switch (CSingleton<ClientDreamIsLand>.Singleton.SelfInviteState)
            {
                case EDreamIslandInviteType.EDreamIslandInviteType_None:
                case EDreamIslandInviteType.EDreamIslandInviteType_SitDown:
                    btnHello.SetActive(!isSitDownKtv);
                    break;
                case EDreamIslandInviteType.EDreamIslandInviteType_PullHands:
                case EDreamIslandInviteType.EDreamIslandInviteType_GameBite:
                case EDreamIslandInviteType.EDreamIslandInviteType_GameLink:
                    btnHello.SetActive(false);
                    break;
                default:
                    break;
            }
            spriteGreet.MakePixelPerfect();
        }

        /// <summary>
        /// When seated, stands up first and lets OnEndSitDownState send the request later.
        /// Otherwise it checks the spirit skills and card state, and a rider stops the shared ride
        /// and walks before the request is sent.
        /// </summary>
        private void OnClickGetGift(GameObject go)
        {
            if (room.LocalPlayer.player.IsSitDownIng)
            {
                isSitDownGetGift = true;
                room.LocalPlayer.SendMsgStandUp();
            }
            else
            {
                if (CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.SpiritMount))
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("玩家当前处于灵骑状态，无法执行动作。"), null);
                }
                else if (CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.Avatar))
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("玩家当前处于化身状态，无法执行动作。"), null);
                }
                else
                {
                    if (AppInterface.RoomModule.RoomPlayer.player.IsPlayingAnimCard && AppInterface.RoomModule.RoomPlayer.player.HasCardPartner)
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnAction"), null);
                        return;
                    }
                    // Only a card playing once can go on; with any card playing, the ride branch
                    // below is skipped.
                    if (AppInterface.RoomModule.RoomPlayer.player.IsPlayingAnimCard)
                    {
                        if (AppInterface.RoomModule.RoomPlayer.player.PlayingCard.AnimType != eCardAnimType.Once)
                        {
                            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnAction"), null);
                            return;
                        }
                    }
                    else if (room.LocalPlayer.player.IsRideVehicle)
                    {
                        if (room.LocalPlayer.player.HasPassenger)
                        {
                            CSingleton<ClientRoom>.Singleton.ReqStopAniCard();
                        }
                        else if (room.LocalPlayer.player.IsPassenger)
                        {
                            CSingleton<ClientRoom>.Singleton.ReqStopAniCard();
                        }
                        // After a ride, the kowtow request is not deferred; SendSwitchKowtowState
                        // runs below straight away.
                        isSitDownGetGift = false;
                        room.LocalPlayer.ChangeMoveType(RoomRoleMoveType.Walk);
                        room.LocalPlayer.SetPlayerRun(false);

                    }
                    SendSwitchKowtowState();
                }

            }
        }

        private void OnClickPlayPaino(GameObject go)
        {
            CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIslandPerformMusic(true);
        }

        /// <summary>
        /// When SelfIsTitle() is true it sends (false, 0). Otherwise it records a statistic entry
        /// and sends (true, a random id from the BGift beg config).
        /// </summary>
        private void SendSwitchKowtowState()
        {
            bool flag = CSingleton<ClientDreamIsLand>.Singleton.SelfIsTitle();
            byte status = 0;
            if (!flag)
            {
                CSingleton<WebQueue>.Singleton.Add("1010", WebQueue.SendType.Statistic);
                status = Config_t_partyisland_state_beg.Singleton.RandomId(PartyislandStateBeg.BGift);
            }
            CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandSwitchKowtowState(!flag, status);
        }

        /// <summary>
        /// Reads the cached piano tuple and routes it through NotifyPerformMusic so that the label
        /// matches; that handler does not use endTime.
        /// </summary>
        private void NotifyRoomPlayerInfo()
        {
            var result = CSingleton<ClientDreamIsLand>.Singleton.GetPainoInfo();
            uint roleId = result.Item1, musicId = result.Item2, endTime = result.Item3;
            NotifyPerformMusic(roleId, musicId, endTime);
        }
        //发送进入房间消息后服务器回调
        private void OnRoomEnterPlayer(RoomPlayerData player)
        {
            // Keeps the scroll position so the list does not jump when someone enters, then queues
            // their banner.
            RefreshPlayerPanel(false);
            ShowPlayerEnterTips(player);
        }

        private void OnRoomQuitPlayer(uint roleID)
        {
            // Resets the scroll because the list shrank, and closes any quick-action popup that
            // belonged to the leaving role.
            RefreshPlayerPanel(true);


            //看自己拜托手势里面是否有退出的拜托手势玩家，如果有，关闭弹出框  
            UI_QucikActionWnd _quickActionUI = UIManager.GetUIWnd(UIFlag.ui_quick_action) as UI_QucikActionWnd;
            if (null != _quickActionUI)
                _quickActionUI.QuitPlayerIsHideQuickWndByPos(roleID);

        }
        private void RefreshTaskInfo()
        {
            ResetTaskData(IsNextDay());
        }

        private void NotifyInvited(GameMsg_S2C_DreamIsland_NotifyInvited msg)
        {
            AddInviteHand(msg.m_nRoleID, msg.m_strName, (EDreamIslandInviteType)msg.m_nType, msg.m_nParam);
        }

        private void RespondInviteRes(GameMsg_S2C_DreamIsland_RespondInviteRes res)
        {
            RemoveInviteHand(res.m_nRoleId, (EDreamIslandInviteType)res.m_nType);
        }

        /// <summary>
        /// Reuses the cell already showing this role, or else takes the first free one; a full pool
        /// drops the invite. The other pool is then hidden, so only one kind shows at a time.
        /// </summary>
        private void AddInviteHand(uint roleID, string strNickName, EDreamIslandInviteType type, byte param)
        {
            // The inviter must be in the room list, since data.sextype is read without a null
            // check.
            RoomPlayerData data = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer.Find(s => s.roleId == roleID);
            List<UI_Cell_DreamIsLand_InviteAction> list = (type == EDreamIslandInviteType.EDreamIslandInviteType_TeasePlayer) ? listTeasePlayer : listInviteHand;
            var cell = list.Find(s => s.roleID == roleID);
            if (cell != null)
            {
                cell.InitInfo(roleID, strNickName, data.sextype, data.FrameID, this, false, type, param);
            }
            else
            {
                for (int i = 0, n = list.Count; i < n; i++)
                {
                    if (list[i].roleID == 0)
                    {
                        list[i].InitInfo(roleID, strNickName, data.sextype, data.FrameID, this, false, type, param);
                        break;
                    }
                }
            }
            List<UI_Cell_DreamIsLand_InviteAction> listHide = (type == EDreamIslandInviteType.EDreamIslandInviteType_TeasePlayer) ? listInviteHand : listTeasePlayer;
            for (int i = 0; i < listHide.Count; i++)
            {
                listHide[i].Hide();//第一个cell 的=集合清除时 界面还未生成
            }
        }



        /// <summary>
        /// Hides the pending invite cells of every role in the new firework team, using the team's
        /// type.
        /// </summary>
        private void OnFireworkTeamChange(GameMsg_S2C_DreamIsland_NotifyFireWorkTeam team)
        {
            EDreamIslandInviteType type = (EDreamIslandInviteType)team.m_fireWork.m_nType;
            foreach (var item in team.m_fireWork.m_mapRoleScore)
            {
                HideInviteCell(item.Key, type);
            }
        }


        private void OnGameInviteChange(List<uint> array, EDreamIslandInviteType type)
        {
            for (int i = 0; i < array.Count; ++i)
            {
                HideInviteCell(array[i], type);
            }
        }

        /// <summary>
        /// Responses to firework invites leave the cells alone; for other types the cell is hidden
        /// and the grid repositioned.
        /// </summary>
        private void RemoveInviteHand(uint roleID, EDreamIslandInviteType type)
        {
            if (type == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkLuxury || type == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal) return;
            HideInviteCell(roleID, type);
            gridInvite.Reposition();
        }
        private void HideInviteCell(uint roleID, EDreamIslandInviteType type)
        {
            List<UI_Cell_DreamIsLand_InviteAction> list = (type == EDreamIslandInviteType.EDreamIslandInviteType_TeasePlayer) ? listTeasePlayer : listInviteHand;
            var cell = list.Find(s => s.roleID == roleID);
            // Hides the cell only when its type matches, so a response to one kind does not clear
            // a different pending invite from the same role.
            if (cell != null && cell.inviteType == type)
            {
                cell.Hide();//第一个cell 的=集合清除时 界面还未生成
            }
        }
        private void CancelPullHandsRes()
        {
            btnCancelHand.SetActive(false);
        }

        /// <summary>
        /// 回调当前拜托玩家和被拜托玩家显示头部手势
        /// </summary>
        /// <param name="res"></param>
        private void NotifyPullHands(GameMsg_S2C_DreamIsland_NotifyPullHands res)
        {
            // Involved players get the cancel button while the pull is active. When it ends, the
            // gift button shows if SelfState() is 1 and kowtow resets.
            bool isEnd = res.m_bEnd;
            uint inviterID = res.m_nInviterID;
            uint reveiverID = res.m_nReceiverID;
            uint selfID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            if (selfID == inviterID || selfID == reveiverID)
            {
                btnCancelHand.SetActive(!isEnd);
                btnGetGift.SetActive(isEnd && CSingleton<ClientDreamIsLand>.Singleton.SelfState() == 1);
                if (isEnd)
                {
                    SwitchKowtowStateRes(false);//拜托结束恢复手势
                }
                RefreshBtnState();
                var cell = listInviteHand.Find(s => s.roleID == reveiverID);
                if (cell != null)
                {
                    cell.Hide();
                }
            }
            uint changeRoleID = selfID;
            // An uninvolved local player gets inviterID here. For self 1, inviter 2 and receiver
            // 3, hands are set for 1 and 2, and the last block covers 3.
            uint playerID = selfID != inviterID ? inviterID : reveiverID;//非自己玩家ID
            room.LocalPlayer.ShowHeadHand(CSingleton<ClientDreamIsLand>.Singleton.RoleHand(changeRoleID));
            if (room.RemotePlayers.ContainsKey(playerID))
            {
                room.RemotePlayers[playerID].ShowHeadHand(CSingleton<ClientDreamIsLand>.Singleton.RoleHand(playerID));
            }
            if (selfID != inviterID && selfID != reveiverID && room.RemotePlayers.ContainsKey(reveiverID))
            {
                room.RemotePlayers[reveiverID].ShowHeadHand(CSingleton<ClientDreamIsLand>.Singleton.RoleHand(reveiverID));
            }
            RefreshPlayerWrapContent(false);
        }

        private IEnumerator WaitShowBtn()
        {
            // Waits 1.5 seconds, then shows the gift button for state 1, the piano button at the
            // piano seat, and hello everywhere except the piano and KTV seats.
            yield return new WaitForSeconds(1.5f);
            btnGetGift.SetActive(CSingleton<ClientDreamIsLand>.Singleton.SelfState() == 1);
            btnPlayPaino.SetActive(isSitDownPaina);
            btnHello.SetActive(!isSitDownPaina && !isSitDownKtv);
        }



        private void StateChangeRes(byte state)
        {
            // State 1 shows the gift button unless pull-hands is active; it also resets kowtow.
            // Any other state hides the button.
            bool flag = state == 1 && CSingleton<ClientDreamIsLand>.Singleton.SelfInviteState != EDreamIslandInviteType.EDreamIslandInviteType_PullHands;
            btnGetGift.SetActive(flag);
            if (flag)
            {
                SwitchKowtowStateRes(false);//站起恢复手势
            }
        }

        /// <summary>
        /// 点击拜托玩家回调
        /// </summary>
        private void SwitchKowtowStateRes(bool isKowtow)
        {
            // Kowtowing sets the invite state to GetGift, darkens greet and hides hello. Ending it
            // sets None, and hello reappears only if the state really reads None.
            this.isKowtow = isKowtow;
            if (isKowtow)
            {
                CSingleton<ClientDreamIsLand>.Singleton.SetInviteState(EDreamIslandInviteType.EDreamIslandInviteType_GetGift);
            }
            else
            {
                CSingleton<ClientDreamIsLand>.Singleton.SetInviteState(EDreamIslandInviteType.EDreamIslandInviteType_None);
            }
            btnGreet.color = isKowtow ? Color.black : Color.white;
            if (CSingleton<ClientDreamIsLand>.Singleton.SelfInviteState != EDreamIslandInviteType.EDreamIslandInviteType_None)
                btnHello.SetActive(false);
            else
                btnHello.SetActive(!isKowtow);
            spriteGift.spriteName = isKowtow ? "btn_get_gift1" : "btn_get_gift";
            spriteGift.MakePixelPerfect();

        }

        /// <summary>
        /// On start, the client countdown is taken from the piano config for musicId. The id must
        /// exist there, or Find returns null and f_Time throws.
        /// </summary>
        private void PerformMusicRes(bool isStart, uint musicId, uint endTime)
        {
            isPlayPaina = isStart;
            if (isPlayPaina)
            {
                Item_t_partyisland_piano config = System.Array.Find(Config_t_partyisland_piano.Singleton.Array, s => s.f_MusicID == musicId);
                paninaLeftTime = config.f_Time;
                paninaEndTime = endTime;
            }
        }

        private void NotifyPlayerQuit(uint roleId)
        {
            // Clears the piano label and stops the performance audio only when the leaving role is
            // the recorded performer.
            if (curMusicRoleId!=0&& curMusicRoleId == roleId)
            {
                if (isPlayPaina) { isPlayPaina = false; }
                labelPainoName.text = "";
                Messenger.Broadcast(ClientRoom.str_PlayerQuit_StopAudio); // 有人离开房间 -- 停止撒花音效
            }
        }

        /// <summary>
        /// Music id 0 means nothing is playing: the label is cleared and the local performer flag
        /// dropped. Otherwise the performer is recorded and the piece name looked up in the config.
        /// </summary>
        private void NotifyPerformMusic(uint roleId, uint musicId, uint endTime)
        {
            if (musicId == 0)
            {
                if (isPlayPaina) { isPlayPaina = false; }
                labelPainoName.text = "";
            }
            else
            {
                curMusicRoleId = roleId;
                Item_t_partyisland_piano config = System.Array.Find(Config_t_partyisland_piano.Singleton.Array, s => s.f_MusicID == musicId);
                labelPainoName.text = string.Format(Localization.Get("正在演奏：{0}"), config.f_MusicName);
              
            }
         }
        //退出DIL监听
        private void QuitRoomSuc(GameMsg_S2C_QuitRoomSuc msg)
        {
            // Island data is cleared before leaving the room, then the world UI loads.
            CSingleton<ClientDreamIsLand>.Singleton.ClearData();
            AppInterface.RoomModule.QuitRoom();
            CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
        }
        /// <summary>
        /// Queues the new player sorted by VIP descending, then level descending; for VIP 5, VIP 3
        /// level 20 and VIP 3 level 10 that is the order shown. A banner starts only if none is
        /// showing.
        /// </summary>
        private void ShowPlayerEnterTips(RoomPlayerData playerdata)
        {
            playerName.Add(playerdata);
            playerName.Sort((a, b) => { return a.vipLevel > b.vipLevel ? -1 :( a.vipLevel < b.vipLevel ? 1: (a.roleLevel < b.roleLevel ? 1 : -1)); });
            if (!labelPlayerEnterTip.gameObject.activeSelf)
            {
                RoomPlayerData name = playerName[0];
                labelPlayerEnterTip.text = string.Format(Localization.Get("[fcfc0b]{0}[-][ffffff]来到了派对岛[-]"), name.roleName);
                playerName.Remove(name);
                labelPlayerEnterTip.gameObject.SetActive(true);
                labelPlayerEnterTip.alpha = 1;
                // Fades from 1 to 0 over one second after a two-second delay; dec then shows the
                // next name or hides the banner.
                TweenAlpha alpha = TweenAlpha.Begin(labelPlayerEnterTip.gameObject, 1, 0);
                alpha.from = 1;
                alpha.delay = 2;
                alpha.SetOnFinished(dec);
            }
        }
        /// <summary>
        /// Pending enter banners; each one shown is removed from the front.
        /// </summary>
        List<RoomPlayerData> playerName = new List<RoomPlayerData>();
        /// <summary>
        /// 切换拜托手势状态回调
        /// </summary>
        private void ChangeBegState()
        {
            // Resends the state request only while kowtowing, so the pose picks a new beg id.
            if (isKowtow)
            {
                SendSwitchKowtowState();//切换手势回调，发送站起拜托状态请求
            }
        }
        /// <summary>
        /// ktv播放动作完成后恢复打招呼按钮显示
        /// </summary>
        /// <param name="isShow"></param>
        private void InKTVSetHelloBtn(bool isShow)
        {
            btnHello.SetActive(isShow);
        }

        /// <summary>
        /// Shows the next queued name with the same fade, or hides the banner once the queue is
        /// empty.
        /// </summary>
        private void dec()
        {
            if (playerName.Count > 0)
            {
                RoomPlayerData name = playerName[0];
                labelPlayerEnterTip.text = string.Format(Localization.Get("[fcfc0b]{0}[-][ffffff]来到了派对岛[-]"), name.roleName);
                playerName.Remove(name);
                labelPlayerEnterTip.alpha = 1;
                TweenAlpha alpha = TweenAlpha.Begin(labelPlayerEnterTip.gameObject, 1, 0);
                alpha.from = 1;
                alpha.delay = 2;
            }
            else
            {
                labelPlayerEnterTip.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Queues the invite and resets the 10-second timer. The head is shown again, so with a
        /// queue already waiting the new invite stays hidden until earlier ones end.
        /// </summary>
        private void ReveciveDoAcion(Item_t_animation_card config, uint inviteRoleId)
        {
            ActionAskTipStruct ok = new ActionAskTipStruct();
            ok.config = config;
            ok.inviteRoleId = inviteRoleId;
            askQueue.Enqueue(ok);
            currDue = timeDue;
            ShowAskPanel(askQueue.Peek());
        }

        /// <summary>
        /// Colors the inviter name by sex and picks the message by card type: type 1 uses one text
        /// and every other type the vehicle text. Accepting clears the whole queue, and cancel
        /// declines only the head.
        /// </summary>
        private void ShowAskPanel(ActionAskTipStruct data)
        {
            if (data == null) return;
            RoomPlayerData roomPlayerData = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(data.inviteRoleId);
            if (roomPlayerData != null)
            {
                string sex = string.Format(Localization.Get(roomPlayerData.sextype == Sex_Type.Boy ? "[0071e4]{0}[-]" : "[ff28c5]{0}[-]"), roomPlayerData.roleName);
                Item_t_item arch = Config_t_item.Singleton.GetConfig(data.config.f_item);
                string msg = null;
                if (data.config.f_type != 1)
                {
                    msg = string.Format(Localization.Get("IsAchieveInviteActionByVehicle"), sex, arch.f_Name);
                }
                else
                {
                    msg = string.Format(Localization.Get("IsAchieveInviteAction"), sex, arch.f_Name);
                }
                UIMessageMgr.ShowMessageBoxOKCancel(msg, () =>
                {
                    CSingleton<ClientRoom>.Singleton.RespAniCardInvite(data.config.f_id, data.inviteRoleId, true);
                    askQueue.Clear();
                }, () =>
                {
                    CancelHandle();
                }, null);

            }
        }
        /// <summary>
        /// 处理取消事件
        /// </summary>
        private void CancelHandle()
        {
            // The queue must not be empty, or Dequeue throws. It declines the head, then shows the
            // next invite or closes the box.
            currDue = timeDue;
            ActionAskTipStruct invalid = askQueue.Dequeue();
            CSingleton<ClientRoom>.Singleton.RespAniCardInvite(invalid.config.f_id, invalid.inviteRoleId, false);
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
        /// While firework matching is running, the click ends it through OnFireworkHide(true).
        /// Outside the firework period it opens the lottery, and inside it opens the fireworks
        /// window.
        /// </summary>
        private void OnClickLuckyFireworks(GameObject go)
        {
            CSingleton<WebQueue>.Singleton.Add("1003", WebQueue.SendType.Statistic);
            if (fireWorksUI != null)
            {
                CSingleton<ClientDreamIsLand>.Singleton.OnFireworkHide?.Invoke(true);
                return;
            }
            if (!isDuringConfig)
            {
                UIManager.ShowUISync(UIFlag.ui_luckylottery, UIFlag.ui_luckylottery, UIFlag.none, false, true);
                return;
            }
            UIManager.ShowUISync(UIFlag.ui_dream_is_land, UIFlag.ui_dreamisland_fireworks);//派对岛小游戏烟花UI
        }
        /// <summary>
        /// 是否开启麦克风
        /// </summary>
        public bool GetEnableMicrophone()
        {
            return m_EnableMicrophone;
        }
        /// <summary>
        /// 是否开启扬声器
        /// </summary>
        public bool GetEnableSpeaker()
        {
            return m_EnableSpeaker;
        }

        /// <summary>
        /// Updates the flag, icon and saved choice. The "OnEnableMicrophone" message also reaches
        /// this method, and that path does not touch ZEGO.
        /// </summary>
        private void SetEnableMicrophone(bool value)
        {
            m_EnableMicrophone = value;
            if (m_EnableMicrophone)
            {
                m_SprEnableMicrophone.spriteName = "Open_Microphone";
            }
            else
            {
                m_SprEnableMicrophone.spriteName = "Close_Microphone";
            }
            m_SprEnableMicrophone.MakePixelPerfect();
            PlayerPrefs.SetInt(SAVEMICROPHONESHOW,m_EnableMicrophone?1:0);
        }

        /// <summary>
        /// Same as SetEnableMicrophone but for the speaker; messages through "OnEnableSpeaker" also
        /// skip ZEGO.
        /// </summary>
        private void SetEnableSpeaker(bool value)
        {
            m_EnableSpeaker = value;
            if (m_EnableSpeaker)
            {
                m_SprEnableSpeaker.spriteName = "Open_Speaker";
            }
            else
            {
                m_SprEnableSpeaker.spriteName = "Close_Speaker";
            }
            m_SprEnableSpeaker.MakePixelPerfect();
            PlayerPrefs.SetInt(SAVESPEAKERSHOW,m_EnableSpeaker?1:0);
        }


        /// <summary>
        /// Captured at the start of each SetCamerValue run and restored by
        /// ResetLuckFireWorksCamere.
        /// </summary>
        private float m_defaultOffsetY;//记录当前摄像机偏移高度
        private float m_defaultMouseY;//记录当前摄像机角度
        /// <summary>
        /// Handle for the camera move running on the UICoroutine host; it is stopped on reset, on
        /// restart and in OnHideWnd.
        /// </summary>
        private Coroutine m_currentCoro = null;//协程记录
        /// <summary>
        /// 设置摄像机看向天空的镜头
        /// </summary>
        public void SetLuckFireWorksCamere()
        {
            // Hides the UI, sets the camera play flag and restarts the move, stopping any run
            // still in progress.
            Messenger<bool>.Broadcast("OnChangeUIDisplayState", false);
            CameraOperationController.PlayAnim = true;
            if (m_currentCoro != null)
            {
                UICoroutine.uiCoroutine.StopCoroutine(m_currentCoro);
            }
            m_currentCoro = UICoroutine.uiCoroutine.StartCoroutine(SetCamerValue());          
        }

        /// <summary>
        /// 渐变修改摄像机状态
        /// </summary>
        /// <returns></returns>
        private IEnumerator SetCamerValue()
        {
            // A restart in the middle of a move captures the partly moved values, and those become
            // the values that reset restores.
            m_defaultOffsetY = cameraOperationController.GetOffsetYValue();
            m_defaultMouseY = cameraOperationController.GetMouseY();

            float endOffsetValue = 17f;//最终值
            float endMouseYValue = -2f;//最终值
            // Lerp clamps t at 1, so the camera reaches 17 and -2 after one second and stays there
            // for the remaining second; at 0.5 seconds it is halfway.
            for (float time = 0; time < 2f; time += Time.deltaTime)
            {
                cameraOperationController.SetOffsetYValue(Mathf.Lerp(m_defaultOffsetY, endOffsetValue, time));
                cameraOperationController.SetMouseY(Mathf.Lerp(m_defaultMouseY, endMouseYValue, time));
                yield return null;
            }
        }
        /// <summary>
        /// 恢复镜头状态
        /// </summary>
        public void ResetLuckFireWorksCamere()
        {
            // Stops the move, brings the UI back and puts back the offset and angle captured when
            // the move started.
            if (m_currentCoro != null)
            {
                UICoroutine.uiCoroutine.StopCoroutine(m_currentCoro);
                m_currentCoro = null;
            }
            Messenger<bool>.Broadcast("OnChangeUIDisplayState", true);
            CameraOperationController.PlayAnim = false;
            cameraOperationController.SetOffsetYValue(m_defaultOffsetY);
            cameraOperationController.SetMouseY(m_defaultMouseY);
        }

        [SerializeField]
        private GameObject btnLuckyFireworks;//小游戏-烟花

        /// <summary>
        /// Instance reference used for offset and angle; the static CameraOperationController type
        /// holds the global flags and MainCamera.
        /// </summary>
        [SerializeField]
        private CameraOperationController cameraOperationController;
        /// <summary>
        /// While fireworks are open, help, close and currency are hidden. The game menu is closed
        /// either way, and any open game invite window is closed.
        /// </summary>
        private void OnOpenFirework(bool isOpen)
        {
            m_BtnHelp.SetActive(!isOpen);//帮助
            m_closeRoot.SetActive(!isOpen); //退出
            m_CommonCurrency.SetActive(!isOpen);
            m_gameMenu.SetActive(false);
            UIWndBase inviteui = UIManager.GetUIWnd(UIFlag.ui_dreamisland_gameinvite);
            if (inviteui != null)
            {
                inviteui.Close();
            }
        }

        [SerializeField]
        private GameObject m_closeRoot;
        [SerializeField]
        private GameObject m_CommonCurrency;

        //麦克风解除验证
        private void OnUnLockChatRes()
        {
            // After the unlock succeeds, the microphone is forced on and saved without the
            // open-time check.
            m_EnableMicrophone = true;
            MicrophoneShow(m_EnableMicrophone);
        }

        private void OnDreamAddTodayExp(uint addExp, uint todayAddExp)
        {
            RefreshDreamExp(addExp, todayAddExp);
        }

        /// <summary>
        /// Hides both audio buttons only when voice must be closed; nothing here shows them again.
        /// </summary>
        private void HideMicrophoe()
        {
            if (ZegoManager.instance.CheckNeedCloseZego())
            {
                m_BtnEnableMicrophone.gameObject.SetActive(false);
                m_BtnEnableSpeaker.gameObject.SetActive(false);
            }
        }

        #region 梦幻岛_劳动经验Extra_动态获取点赞邀请状态

        /// <summary>
        /// The daily cap comes from the first row of the constant config.
        /// </summary>
        public void InitExp(uint addTodayExp)
        {
            RefreshDreamExp(0, addTodayExp);
            reamIslandMaxExpLbl.text = Config_t_partyisland_constant.Singleton.Array[0].f_UpperLimitExp.ToString();
        }

        public void RefreshDreamExp(uint addExp, uint addTodayExp)
        {
            // Only today's total is shown; addExp is not displayed here.
            reamIslandExpLbl.text = addTodayExp.ToString();

        }

        public void RefreshAddExp()
        {
            // Called each second from Update with the per-minute rate.
            reamIslandAddExpLbl.text = string.Format(Localization.Get("{0}/分钟"), GetExpHelpTips(false));
        }


        public void OnClickExpHelp(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_function_help, GetExpHelpTips(true));
        }
        /// <summary>
        /// Per-minute gain = base + vehicles × ride coefficient + current magnificence × current
        /// coefficient + total magnificence × total coefficient, each part rounded. Base 10, 3
        /// vehicles × 0.5, 1000 × 0.01 and 5000 × 0.002 give 10 + 2 + 10 + 10 = 32.
        /// </summary>
        private string GetExpHelpTips(bool showTips = true)
        {
            RoleInfoData data = CSingleton<ClientPlayer>.Singleton.RoleInfo;
            Item_t_common config = Config_t_common.Singleton.Array[0];
            uint baseExp = Config_t_partyisland_constant.Singleton.Array[0].f_PartyIslandExp;
            // Math.Round rounds halves to even, so 1.5 becomes 2 and 2.5 also becomes 2.
            uint mountExp = (uint)Math.Round((float)(config.f_RideCoefficient * CSingleton<ClientItem>.Singleton.GetItemCountBy3rdType(ItemCloth_3rdType.Vehicle)));

            float curScoreCoefficient = config.f_CurScoreCoefficient;//有时候有小数
            uint curscoreExp = (uint)Math.Round((float)(data.CurClothMagnificence * curScoreCoefficient));
            float allScoreCoefficient = config.f_AllScoreCoefficient;
            uint allscoreExp = (uint)Math.Round((float)(data.TotalClothMagnificence * allScoreCoefficient));

            uint totalAddExp = baseExp + mountExp + curscoreExp + allscoreExp;
            if (showTips)
            {
                return string.Format(Localization.Get("基础经验：{0}/分钟\n总华丽值加成：{1}/分钟\n华丽值加成：{2}/分钟\n坐骑加成：{3}/分钟\n总经验产出：{4}/分钟"),
                                                        baseExp, allscoreExp, curscoreExp, mountExp, totalAddExp);
            }
            else
            {
                return totalAddExp.ToString();
            }
        }
        #endregion


        #region 小游戏合并相关

        [HeaderAttribute("MiniGames")]
        [SerializeField]
        private GameObject m_btnOpenGameMenu;
        [SerializeField]
        private GameObject m_btnGameMenuClose;
        [SerializeField]
        private GameObject m_gameMenu;
        [SerializeField]
        private UIGrid m_gameMenuGrid;
        [SerializeField]
        private GameObject m_gameMenuCell;
        [SerializeField]
        private UITexture m_gameMenuBG;
        [SerializeField]
        private UILabel m_labFireworkMatching;
        [SerializeField]
        private UILabel m_labFireworkMatchingCount;
        [SerializeField]
        private UISprite m_sprMatchingIcon;
        /// <summary>
        /// Non-null only while firework matching continues with its window hidden.
        /// OnFireworkHide(false) sets it and CloseFireworkInfo clears it.
        /// </summary>
        UI_DreamIsLandFireworks fireWorksUI;
        #region MessageBox回调事件
        /// <summary>
        /// false keeps the hidden fireworks window and shows the matching icon; true clears the
        /// matching state. The same flag is broadcast as IsOpenFirework to OnOpenFirework.
        /// </summary>
        private void OnFireworkHide(bool isShow)
        {
            if (isShow == false)
            {
                fireWorksUI = UIManager.GetUIWnd(UIFlag.ui_dreamisland_fireworks) as UI_DreamIsLandFireworks;
                m_sprMatchingIcon.gameObject.SetActive(true);
            }
            else
            {
                CloseFireworkInfo();
            }
            Messenger<bool>.Broadcast("IsOpenFirework", isShow);
        }
        private void OnShowFireworkIcon(uint count)
        {
            // Ignored unless matching is in progress.
            if (fireWorksUI == null)
            {
                return;
            }
            // Team size 2 and 3 each have their own icon; other counts keep the previous sprite.
            switch (count)
            {
                case 2:
                    m_sprMatchingIcon.spriteName = "fire_OnePerson";
                    m_sprMatchingIcon.MakePixelPerfect();
                    break;
                case 3:
                    m_sprMatchingIcon.spriteName = "fire_TwoPerson";
                    m_sprMatchingIcon.MakePixelPerfect();
                    break;
            }
            m_labFireworkMatching.gameObject.SetActive(count != 0);
            m_sprMatchingIcon.gameObject.SetActive(count > 1);
            // Shows the number of other members, so 3 shows "+2". With count 0 the uint
            // subtraction wraps, but that label is hidden then.
            m_labFireworkMatchingCount.text = "+" + (count - 1).ToString();
            m_labFireworkMatchingCount.gameObject.SetActive(count > 1);
        }

        /// <summary>
        /// Leaves matching on the server, closes the fireworks window and brings the game menu
        /// back.
        /// </summary>
        private void OnQuitFirework()
        {
            CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandFireWorkExit();
            fireWorksUI.InFireworksTeam = false;
            fireWorksUI.Close();
            m_gameMenu.SetActive(true);
            CloseFireworkInfo();
        }

        private void CloseFireworkInfo()
        {
            m_sprMatchingIcon.gameObject.SetActive(false);
            m_labFireworkMatching.gameObject.SetActive(false);
            m_labFireworkMatchingCount.gameObject.SetActive(false);
            fireWorksUI = null;
        }
        #endregion

        #region 挂机狼狐相关
        /// <summary>
        /// Hides the other UI and re-shows the shark window, so an already open one opens again.
        /// </summary>
        private void GameSharkPlayRes()
        {
            Messenger<bool>.Broadcast("OnChangeUIDisplayState", false);
            UIManager.HideUIWnd(UIFlag.ui_dreamisland_shark);
            UIManager.ShowUISync(UIFlag.ui_dream_is_land, UIFlag.ui_dreamisland_shark);//派对岛鲨鱼挂机UI
        }
        #endregion

        #endregion

        #region 小游戏初始化
        /// 小游戏初始化
        private void UIGameInitEvent()
        {
            // Runs once from InitWndOnAwake: it binds the menu buttons, builds the menu and starts
            // the firework check timer.
            UIEventListener.Get(m_btnOpenGameMenu).onClick = OnClickOpenGameMenu;
            UIEventListener.Get(m_btnGameMenuClose).onClick = OnClickCloseMenu;
            ShowGameMenu();
            //烟花系统初始化
            RefreshFireworkOpen();
        }

        private void OnClickOpenGameMenu(GameObject btn)
        {
            // While firework matching is running, opening another game first asks for confirmation
            // and then quits matching.
            if (fireWorksUI != null)
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("参与其他小游戏将会中断匹配，是否继续？"), () =>
                 {
                     OnQuitFirework();
                 });
                return;
            }
            m_gameMenu.SetActive(true);
        }
        private void OnClickCloseMenu(GameObject btn)
        {
            m_gameMenu.SetActive(false);
        }

        /// <summary>
        /// Hides every mini-game entry; OpenGameMenuBtn brings the menu and invite buttons back.
        /// </summary>
        private void CloseGameMenuBtn()
        {
            m_btnOpenGameMenu.SetActive(false);
            btnInvite.SetActive(false);//邀请
            m_gameMenu.SetActive(false);
            btnLuckyFireworks.SetActive(false);
        }

        private void OpenGameMenuBtn()
        {
            Messenger<bool>.Broadcast("OnChangeUIDisplayState", true);
            // Unity's bool check also skips objects that were already destroyed.
            if (m_btnOpenGameMenu)
            {
                m_btnOpenGameMenu.SetActive(true);
            }
            if (btnInvite)
            {
                btnInvite.SetActive(true);//邀请
            }
            RefreshFireworkOpen();
        }

        /// <summary>
        /// Loads the menu background once and adds one cell per game config. With 3 games the
        /// background is 960 wide; calling this again would add a second set of cells.
        /// </summary>
        private void ShowGameMenu()
        {
            //加载图片
            if (this.imageAssetItem == null)
            {
                imageAssetItem = new MainImageAssetItem("UI_BG/", "BG_dreamisland_game_menu", false, false);
                if (imageAssetItem != null)
                {
                    imageAssetItem.Load(() =>
                    {
                        m_gameMenuBG.mainTexture = imageAssetItem.TexObject;
                    });
                }
            }

            //生成菜单
            foreach (var gameCfg in Config_t_partyisland_game.Singleton.configDic)
            {
                GameObject cell = GameObject.Instantiate(m_gameMenuCell, m_gameMenuGrid.transform);
                cell.name = gameCfg.Value.f_GameId.ToString();
                cell.GetComponent<UI_Cell_DILandGameMenu>().InitInfo(gameCfg.Value);
                cell.SetActive(true);
            }
            m_gameMenuBG.width = Config_t_partyisland_game.Singleton.configDic.Count * 320;
            m_gameMenuGrid.Reposition();
        }

        /// <summary>
        /// Shows the firework button while playable or within the configured period. Otherwise it
        /// stays visible until two days after the config end date. Then it updates the bet entry
        /// and schedules the next check.
        /// </summary>
        private void RefreshFireworkOpen()
        {
            Item_t_partyisland_firework_opentime time;
            canPlay = CSingleton<ClientDreamIsLand>.Singleton.CheckFireworkOpen(out time, out isDuringConfig);
            if (canPlay)
            {
                isOnlylast = false;
                btnLuckyFireworks.SetActive(true);
            }
            else if (isDuringConfig)
            {
                btnLuckyFireworks.SetActive(true);
            }
            else if (time != null)
            {
                DateTime now = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
                // f_EndDate is parsed with the current culture; for an end date of day D, the
                // button hides once the server time is past D plus two days.
                if (Convert.ToDateTime(time.f_EndDate).AddDays(2) < now)
                {
                    btnLuckyFireworks.SetActive(false);
                }
                else
                {
                    btnLuckyFireworks.SetActive(true);
                }
            }
            CheckBetAndFireworkBothShow(canPlay || isOnlylast);
            Debug.Log(string.Format("FireWorkRepeatTime is {0}", CSingleton<ClientDreamIsLand>.Singleton.FireWorkRepeatTime));
            InvokeFirework();
        }

        /// <summary>
        /// RefreshFireworkOpen calls this method, so each run cancels the repeat and schedules it
        /// again. In effect the check runs every FireWorkRepeatTime seconds.
        /// </summary>
        private void InvokeFirework()
        {
            if (IsInvoking("RefreshFireworkOpen")) { CancelInvoke("RefreshFireworkOpen"); }
            InvokeRepeating("RefreshFireworkOpen", (float)CSingleton<ClientDreamIsLand>.Singleton.FireWorkRepeatTime, (float)CSingleton<ClientDreamIsLand>.Singleton.FireWorkRepeatTime);
        }
        /// <summary>
        /// Frees the menu background and stops the firework check; called from OnHideWnd.
        /// </summary>
        public void OnExit()
        {
            if (imageAssetItem != null)
                imageAssetItem.Destroy();
            CancelInvoke("RefreshFireworkOpen");
        }

        #endregion

        MainImageAssetItem imageAssetItem;
        bool isOnlylast;
        bool canPlay;
        /// <summary>
        /// Set by CheckFireworkOpen as an out value; true sends the firework button to the
        /// fireworks window instead of the lottery.
        /// </summary>
        private bool isDuringConfig;//配置时间
        #endregion

    }

}
