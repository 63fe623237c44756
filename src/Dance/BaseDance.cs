/*
 * Runs the client side of one dance session, from loading to settlement and exit. Start stores the
 * parameters, subscribes to room messages and starts the LoadAsset coroutine. LoadAsset loads
 * music data, audio, dance animation data, clips, stage, effects, characters, boss effect and UI
 * in a fixed order; each step waits on a flag that its completion callback sets and reports
 * progress to the loading window and the server. Once the server signals entry and the opening
 * show finishes, BeginGame places the dancers and starts the BGM track. Message handlers then move
 * dancers by rank, remove players who left and build settlement data, and Dispose releases assets
 * and sends the client back to a waiting room, the world UI or a mode screen.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.Messenger;
using Modules.UI;
using ClientData;
using UYooAsset;
using JallaRa;
using DG.Tweening;
using JallaRa.Network.Utility;
using Cinemachine;
using NewPlayer;
using Dance.DanceAnim;
using Dance.MusicTool;
using Room;

namespace Dance
{

    /// <summary>
    /// Base for the dance modes. Almost every load step, finish callback and result handler is
    /// virtual, so a subclass can replace one step; LoadAsset still waits on the same flag for that
    /// step. Update is public and must be driven from outside each frame; it ticks the dancers, the
    /// boss and the face-emotion controllers.
    /// </summary>
    public class BaseDance
    {
        /// <summary>
        /// 玩家当前舞段结果(只有玩家，NPC默认AP)
        /// </summary>
        public eDanceResult mineDanceResult = eDanceResult.AP;
        /// <summary>
        /// Set only by the constructor. LoadDanceAnimData reads it to decide whether couple dances
        /// pick random showtime pairs (Audition, Dynamic, BurstAu), and it is passed on to the foot
        /// effects and to every DanceAnimController.
        /// </summary>
        protected eDanceGameMode danceModel;
        /// <summary>
        /// 玩家正常舞曲
        /// </summary>
        protected eDanceGameType danceType = eDanceGameType.Common;

        /// <summary>
        /// Assigned in Start. Difficulty, ReverseKey, DanceCount, DanceMusicID and IsAudience all
        /// read it, so they give meaningful values only after Start has run.
        /// </summary>
        protected DanceParameter danceParam;
        /// <summary>
        /// 主摄像机
        /// </summary>
        protected Camera danceCamera;
        /// <summary>
        /// 秀场控制
        /// </summary>
        protected ShowTimeController showTimeCtrl;
        /// <summary>
        /// 相机移动控制
        /// </summary>
        protected DanceCameraControl CameraCtrl;
        /// <summary>
        /// 足迹控制
        /// </summary>
        protected FootEffectController FootEffCtrl;
        /// <summary>
        /// 明星祭祀Boss
        /// </summary>
        protected StarBossController starBossCtrl;
        /// <summary>
        /// 入场动画
        /// </summary>
        protected OpeningShowController openingShowCtrl;
        /// <summary>
        /// 舞者1控制
        /// </summary>
        protected DancerController firstPlayer;
        /// <summary>
        /// 是否仅存在本人 
        /// </summary>
        protected bool isDanceOnlyMine;
        /// <summary>
        /// 是否全部舞者的得分为0
        /// </summary>
        public bool isAllScoreZero;

        /// <summary>
        /// Read from the current room in Start. The Couple value makes IsCoupleDance true, which
        /// turns off baby dances, uses couple stage positions, skips rank repositioning and leaves
        /// quitting players in place.
        /// </summary>
        protected JallaRa.ERoomTeamType teamType;
        /// <summary>
        /// Neither this field nor renderTextureCamera is assigned in this class. When they are set,
        /// Dispose destroys the asset and detaches the camera's target texture.
        /// </summary>
        protected NormalAssetItem renderTextureAsset;
        protected Camera renderTextureCamera;
        /// <summary>
        /// Starts as Active. QuitRoomSuc stores the quit type sent by the server, and QuitRoom
        /// shows a localized message box for any other value unless the dance is an idol dance.
        /// </summary>
        private JallaRa.ERoomQuitType m_roomQuitType = JallaRa.ERoomQuitType.ERoomQuitType_Active;

        /// <summary>
        /// Each isLoad flag is cleared by LoadAsset just before its step and set true by that
        /// step's finish callback. LoadAsset polls the flag once per frame, so a callback that
        /// never fires stalls loading at that progress value.
        /// </summary>
        private bool isLoadMusicData = false;
        private bool isLoadAudio = false;
        private bool isLoadDanceAnimData = false;
        private bool isLoadAnimation = false;
        private bool isLoadStage = false;
        protected bool isLoadShowTimeEffect = false;
        protected bool isLoadFootEffect = false;
        protected bool isLoadCharacter = false;
        /// <summary>
        /// Stays true for every mode except StarBoss. In StarBoss mode it becomes true only when
        /// the boss effect callback fires.
        /// </summary>
        protected bool isLoadBossEffect = false;
        /// <summary>
        /// The base LoadUI never sets this flag. A subclass must set it, or LoadAsset waits forever
        /// after reporting 90%.
        /// </summary>
        protected bool isLoadUI = false;
        /// <summary>
        /// isFinishLoading and isFullLoading are set by the one-shot "FinishLoading" and
        /// "FullLoading" listeners that LoadUI registers. LoadAsset waits on FullLoading before it
        /// asks the server to start, and on FinishLoading after the opening show has been created.
        /// </summary>
        protected bool isFinishLoading = false;
        protected bool isFullLoading = false;
        // The running loadUIAssets of a dance that loads its UI so; stopped at Dispose.
        protected Coroutine loadUICoroutine;
        /// <summary>
        /// Set by OnLoadOpeningShowFinish. LoadAsset resets it to false before waiting for entry
        /// and calls BeginGame only after it turns true again.
        /// </summary>
        protected bool isOpeningShow = false;
        /// <summary>
        /// Set in BeginGame. From then on, quit and kick notices remove dancers at once; before
        /// that they are only queued in delPlayerIDs.
        /// </summary>
        protected bool isBeginDancing = false;
        /// <summary>
        /// Latch for isTimeExpires, so the method reports expiry only once per round. BeginGame
        /// clears it for the next round.
        /// </summary>
        protected bool isTimeExpiresBool = false;
        protected bool isDanceEnd = false;
        protected bool m_isSongEnd; //音乐是否结束
        protected bool isEndGuideDance_New = false;
        /// <summary>
        /// Set by QuitRoomSuc when the server confirms a quit after an idol song has ended. Dispose
        /// then runs QuitRoom and skips its own cleanup.
        /// </summary>
        protected bool m_isDestroyWaitRoom = false;// 离开房间后销毁舞台
        /// <summary>
        /// True by default. QuitRoom clears it, which makes GoBack and the idol branches in Dispose
        /// go to the world UI instead of the waiting room.
        /// </summary>
        protected bool isGoBackWaitRoom = true;

        float loadTime = 0f; //测试加载时间

        /// <summary>
        /// Looked up by name in Start. The stage, the room light, the dancers and the effect
        /// controllers are all placed under it, and without such an object Start throws when it
        /// reads .transform.
        /// </summary>
        protected Transform DanceRoot;
        /// <summary>
        /// musicDataAsset keeps the loaded asset, which is destroyed in Dispose. musicData is the
        /// clone that the anim controllers and settlement receive. emotionDataList stays null when
        /// the emotion asset has no data, and IsUseEmotionAnim depends on that.
        /// </summary>
        protected MusicDataAssetItem musicDataAsset;
        protected MusicData musicData;
        protected MusicEmotionAssetItem emotionAsset;
        protected List<DanceEmotionData> emotionDataList;
        /// <summary>
        /// animDataAssetDic maps each dance anim name to its loader. Once every loader has
        /// reported, animDataDic holds a clone of each loader's data under the same key.
        /// </summary>
        private Dictionary<string, DanceAnimAssetItem> animDataAssetDic = new Dictionary<string, DanceAnimAssetItem>();
        protected Dictionary<string, DanceAnimData> animDataDic = new Dictionary<string, DanceAnimData>();

        /// <summary>
        /// 动作数据数量
        /// </summary>
        private int animDataCount = 0;
        /// <summary>
        /// Counts completion callbacks against animDataCount. That total is one per dance anim data
        /// asset, one per player item asset, one per baby item asset, plus one for the emotion
        /// asset.
        /// </summary>
        private int animLoadCount = 0;

        /// <summary>
        /// Both dictionaries are keyed by item name, and baby entries carry the "_baby" suffix.
        /// Entries are filled in LoadDanceAnimData and passed to DanceAnimController; babies get
        /// the baby set and everyone else gets the player set.
        /// </summary>
        protected Dictionary<string, Common.ModelAssetItem> playerAnimItemAssetDic = new Dictionary<string, ModelAssetItem>();
        protected Dictionary<string, Common.ModelAssetItem> babyAnimItemAssetDic = new Dictionary<string, ModelAssetItem>();

        /// <summary>
        /// Filled only for couple dances in Audition, Dynamic or BurstAu mode. It holds at most
        /// five randomly chosen left/right anim pairs from the classification config.
        /// </summary>
        protected List<DanceBeatAnim> showTimeCoupleAnimList = new List<DanceBeatAnim>();

        /// <summary>
        /// Clip loaders and loaded clips keyed by AnimName. The baby dictionaries are filled only
        /// when HasBabyDancer was already true when anim data finished loading.
        /// </summary>
        private Dictionary<string, AnimAssetItem> animClipAssetDic = new Dictionary<string, AnimAssetItem>();
        protected Dictionary<string, AnimationClip> animClipDic = new Dictionary<string, AnimationClip>();

        private Dictionary<string, AnimAssetItem> babyAnimClipAssetDic = new Dictionary<string, AnimAssetItem>();
        protected Dictionary<string, AnimationClip> babyAnimClipDic = new Dictionary<string, AnimationClip>();

        /// <summary>
        /// animClipCount is the number of clip callbacks to expect: one per anim data entry,
        /// doubled for baby dancers. For example, 6 entries with a baby dancer give 12.
        /// clipLoadCount counts the callbacks as they arrive.
        /// </summary>
        private int animClipCount = 0;
        private int clipLoadCount = 0;

        /// <summary>
        /// stageAsset is the loaded prefab and stageObj is its instance under DanceRoot.
        /// lightObject comes from the room module and is destroyed immediately in Dispose.
        /// </summary>
        protected ModelAssetItem stageAsset;
        private GameObject stageObj;
        private GameObject lightObject;

        /// <summary>
        /// Order follows DancePlayerDataList, with any NPCs appended after it. The index picks the
        /// stage position, the team slot, the left/right side (i % 2) and the model name, and
        /// removing a dancer shifts every later index.
        /// </summary>
        protected List<DancerController> dancers = new List<DancerController>();

        /// <summary>
        /// Set by setStageLight for some stages. LoadStage runs before LoadCharacter, so the flag
        /// is known when LoadCharacterFinish decides whether to load shadows.
        /// </summary>
        protected bool isLoadCharShadow = false;

        /// <summary>
        /// One controller per dancer whose face can show emotions. Update ticks them, and
        /// DeleteQuitHalfwayPlayer removes the controller of a departing dancer.
        /// </summary>
        private List<DanceEmotionController> listEmotionCtrl = new List<DanceEmotionController>();
        /// <summary>
        /// 2V2 需要换位的模型，红蓝位置
        /// </summary>
        private int[] blueTeamIndex = new int[2];
        /// <summary>
        /// Only the first two dancers of each color are recorded, and later ones are only counted.
        /// The couple team moves and GetTeamCenterPos read both slots of both arrays.
        /// </summary>
        private int[] redTeamIndex = new int[2];

        /// <summary>
        /// Created only in StarBoss mode and kept outside dancers. It gets its own position, anim
        /// set and end animation, and Update ticks it separately.
        /// </summary>
        protected DancerController bossCtrl;
        /// <summary>
        /// Number of InitModel callbacks LoadCharacterFinish waits for: one per dancer, plus one
        /// for the boss in StarBoss mode.
        /// </summary>
        protected int otherCount = 0;
        protected int otherLoadCount = 0;

        /// <summary>
        /// Role IDs waiting for removal, with no duplicates. DeleteQuitHalfwayPlayer processes the
        /// list and then clears it, except in couple dances, where it returns early and leaves the
        /// list as it is.
        /// </summary>
        private List<uint> delPlayerIDs = new List<uint>();
        /// <summary>
        /// Rewards pushed by the room and merged by item ID in refreshRoomReward. The list is
        /// handed to SettlementInfo when the dance ends.
        /// </summary>
        protected List<RewardItemElem> RewardList = new List<RewardItemElem>();

        /// <summary>
        /// Index of the local player in dancers, or -1 when that player is not among them.
        /// DeleteQuitHalfwayPlayer recomputes it after removals.
        /// </summary>
        protected int selfIndex;

        /// <summary>
        /// 2V2 胜利队伍颜色
        /// </summary>
        private JallaRa.ERoomTeamColor winTeamColor;

        /// <summary>
        /// Set by the server push and never cleared in this class. It decides StarBoss and
        /// road-dance wins and which side plays the victory animation in StarBoss.
        /// </summary>
        private bool isBeatTarget;

        //舞曲开始前进来了 开启动画投票开始
        private bool isOpenVote;

        public int TotalDanceRound
        {
            get; set;
        }
        /// <summary>
        /// isEnterDancing is set by the enter notice, and LoadAsset waits on it. isStartDancing is
        /// set only by the first start notice and is passed to the opening show when it is created.
        /// </summary>
        private bool isEnterDancing;
        private bool isStartDancing;


        /// <summary>
        /// Stores only the mode. All per-session state is set up in Start and LoadAsset.
        /// </summary>
        public BaseDance(eDanceGameMode _danceMode)
        {
            this.danceModel = _danceMode;
        }

        #region 属性

        public eDanceGameMode Mode
        {
            get
            {
                return danceModel;
            }
        }

        public eDanceGameType Type
        {
            get
            {
                return danceType;
            }
        }

        public int Difficulty
        {
            get
            {
                return danceParam.difficulty;
            }
        }

        public byte ReverseKey
        {
            get
            {
                return danceParam.reverseKey;
            }
        }

        /// <summary>
        /// 舞者数量
        /// </summary>
        public int DanceCount
        {
            get
            {
                return danceParam.DancePlayerDataList.Count;
            }

        }

        public uint DanceMusicID
        {
            get
            {
                return danceParam.MusicID;
            }
        }

        public bool IsAudience
        {
            get
            {
                return danceParam.RoleType == RoleRoomType.Audience;
            }
        }

        public List<DancerController> DancersCtrl
        {
            get
            {
                return dancers;
            }
        }

        /// <summary>
        /// Returns the local dancer while selfIndex is in range. Otherwise it returns firstPlayer,
        /// which may be the top-ranked dancer, the boss, dancers[0], or null after that dancer was
        /// removed.
        /// </summary>
        public DancerController Player
        {
            get
            {
                if (selfIndex >= 0 && selfIndex < dancers.Count)
                {
                    return dancers[selfIndex];
                }
                else
                {
                    //添加保护，防止未找到场景角色崩溃  20140904
                    return firstPlayer;
                }
            }
        }
        public Camera DanceCamera
        {
            get
            {
                return danceCamera;
            }
        }

        public bool IsCoupleDance
        {
            get
            {
                return teamType == JallaRa.ERoomTeamType.ERoomTeamType_Couple;
            }
        }

        /// <summary>
        /// 能否编舞
        /// </summary>
        protected bool CanBabyDance
        {
            get;
            set;
        }
        /// <summary>
        /// 是否存在品牌舞
        /// </summary>
        public bool HasBabyDancer
        {
            get;
            protected set;
        }

        public bool IsDanceCompanyFight
        {
            get
            {
                // Reads the current room every time instead of caching, so the value follows the
                // room info held by the ClientRoom singleton.
                return CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.DanceCompanyWar;
            }
        }

        #endregion

        /// <summary>
        /// Reports that time ran out only once, and only after the BGM source has stopped. PvP team
        /// info must exist and be in the Gameing state. For example, with the music stopped and the
        /// state Gameing, the first call latches isTimeExpiresBool and returns true, and later
        /// calls return false until BeginGame clears the latch.
        /// </summary>
        protected bool isTimeExpires()
        {
            if (AudioManager.GetAudioSource(eAudioChannel.BGM).isPlaying || isTimeExpiresBool)
            {
                return false;
            }

            if (CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo == null)
            {
                return false;
            }
            if (CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo.state != EPVPState.EPVPState_Gameing)
            {
                return false;
            }
            isTimeExpiresBool = true;
            return true;
        }

        /// <summary>
        /// Entry point of a session. It resets the per-session flags, reads the team type and
        /// baby-dance eligibility, and hands off to LoadAsset. Dispose undoes the marquee, BGM and
        /// messenger changes made here.
        /// </summary>
        public virtual void Start(DanceParameter param)
        {
            //返回前的UI界面关掉
            UIManager.SingleUIMgr.CleanLuaWnd();


            // Hides the marquee for the dance. Dispose broadcasts true to show it again.
            Messenger<bool>.Broadcast("IsOpenMarqueeUI", false);

            // Dispose switches this back to true only when the client is not disconnected.
            AppInterface.BGMModule.GetBGM().SetDataState(false);


            // Listeners are added before danceParam is set. Every listener added here is removed
            // in RemoveMessenger, so a subclass that overrides one method should keep the other
            // matching.
            this.RegisterMessenger();

            danceParam = param;
            isDanceEnd = false;
            m_isSongEnd = false;
            m_isDestroyWaitRoom = false;
            m_roomQuitType = ERoomQuitType.ERoomQuitType_Active;

            // The main camera is looked up as a child of DanceRoot. LoadAsset later sets its local
            // position and rotation.
            DanceRoot = GameObject.Find("DanceRoot").transform;
            danceCamera = DanceRoot.Find("Main Camera").gameObject.GetComponent<Camera>();

            danceType = param.gameType;
            // The StarBoss controller exists only in this mode. LoadBossEffect and BeginGame use
            // it without a null check when the type is StarBoss.
            if (param.gameType == eDanceGameType.StarBoss)
            {
                starBossCtrl = new StarBossController(param.BossId);
            }

            // UpdatePlayerPos ignores rank updates while this is true.
            isAllScoreZero = true;
            teamType = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.teamType;

            HasBabyDancer = false; //先初始化，下面再赋值
            CanBabyDance = false;
            // Baby dances are possible only outside couple and idol dances. HasBabyDancer becomes
            // true here if any player data has IsBabyView, and LoadCharacter can also set it once
            // a loaded model turns out to be a baby model.
            if (teamType != JallaRa.ERoomTeamType.ERoomTeamType_Couple && !IsIdolDance())
            {
                //四人，以及双人都有概率产生品牌舞
                CanBabyDance = true;
                for (int i = 0; i < danceParam.DancePlayerDataList.Count; ++i)
                {
                    if (danceParam.DancePlayerDataList[i].IsBabyView)
                    {
                        HasBabyDancer = true;
                    }
                }
            }
            if (IsIdolDance())
            {
                //通告和路演半途退出 
                CSingleton<ClientRoom>.Singleton.CanQuitHalfwayInDance = false;
            }
            // LoadAsset runs on the shared UI coroutine host. QuitRoom stops every coroutine on
            // that host, and that includes LoadAsset.
            UICoroutine.uiCoroutine.StartCoroutine(LoadAsset());
        }

        /// <summary>
        /// Subscribes the room, reward, NPC, position and guide-music handlers. RemoveMessenger
        /// removes the same set in the same pairing and is called from Dispose.
        /// </summary>
        public virtual void RegisterMessenger()
        {
            Messenger<List<RewardItemElem>>.AddListener("PushRoomReward", refreshRoomReward);
            Messenger.AddListener(ClientRoom.str_PushDancingBeatTheTarget, OnPushDancingBeatTheTarget);
            Messenger<bool>.AddListener(ClientRoom.str_NotifyEnterDancingScene, OnEnterDancingScene);
            Messenger.AddListener(ClientRoom.str_NotifyStartDancing, OnStartDancing);
            Messenger<List<JallaRa.DancingResult>>.AddListener(ClientRoom.str_NotifyEndDancing, OnEndDancing);
            Messenger<uint>.AddListener(ClientRoom.str_NotifyQuitHalfwayPlayer, OnQuitHalfwayPlayer);
            Messenger<List<uint>>.AddListener(ClientRoom.str_NotifyDancingKickPlayer, OnDancingKickPlayer);
            Messenger<GameMsg_S2C_QuitRoomSuc>.AddListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<uint[]>.AddListener(ClientRoom.str_UpdatePlayerPos, UpdatePlayerPos);
            Messenger.AddListener(ClientRoom.str_NotifyDancingShowNpc, ShowNpc);
            Messenger.AddListener(ClientRoom.str_NotifyDancingHideNpc, HideNpc);
            Messenger<bool>.AddListener("SwitchCharacterClothOptimize", OnChangeCharacterClothOptimize);
            Messenger<UIFlag>.AddListener("QuitRoomNeedOpenModule", QuitRoomNeedOpenModule);
            Messenger<ERequestToStartRes>.AddListener(ClientRoom.str_CallbackRequestToStartRes, RoomStartDanceHandle);

            Messenger<JallaRa.ERoomTeamColor>.AddListener(ClientRoom.str_UpdateCouplePlayerPos, UpdateCouplePlayerPos);
            Messenger<bool>.AddListener(ClientRoom.str_StartGuideBGM, OnShowGuideAudioDacne);
        }

        public virtual void RemoveMessenger()
        {
            Messenger<List<RewardItemElem>>.RemoveListener("PushRoomReward", refreshRoomReward);
            Messenger.RemoveListener(ClientRoom.str_PushDancingBeatTheTarget, OnPushDancingBeatTheTarget);
            Messenger<bool>.RemoveListener(ClientRoom.str_NotifyEnterDancingScene, OnEnterDancingScene);
            Messenger.RemoveListener(ClientRoom.str_NotifyStartDancing, OnStartDancing);
            Messenger<List<JallaRa.DancingResult>>.RemoveListener(ClientRoom.str_NotifyEndDancing, OnEndDancing);
            Messenger<uint>.RemoveListener(ClientRoom.str_NotifyQuitHalfwayPlayer, OnQuitHalfwayPlayer);
            Messenger<List<uint>>.RemoveListener(ClientRoom.str_NotifyDancingKickPlayer, OnDancingKickPlayer);
            Messenger<GameMsg_S2C_QuitRoomSuc>.RemoveListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<uint[]>.RemoveListener(ClientRoom.str_UpdatePlayerPos, UpdatePlayerPos);
            Messenger.RemoveListener(ClientRoom.str_NotifyDancingShowNpc, ShowNpc);
            Messenger.RemoveListener(ClientRoom.str_NotifyDancingHideNpc, HideNpc);
            Messenger<bool>.RemoveListener("SwitchCharacterClothOptimize", OnChangeCharacterClothOptimize);
            Messenger<UIFlag>.RemoveListener("QuitRoomNeedOpenModule", QuitRoomNeedOpenModule);
            Messenger<ERequestToStartRes>.RemoveListener(ClientRoom.str_CallbackRequestToStartRes, RoomStartDanceHandle);
            Messenger<JallaRa.ERoomTeamColor>.RemoveListener(ClientRoom.str_UpdateCouplePlayerPos, UpdateCouplePlayerPos);
            Messenger<bool>.RemoveListener(ClientRoom.str_StartGuideBGM, OnShowGuideAudioDacne);
        }

        /// <summary>
        /// 切换角色描边
        /// </summary>
        /// <param name="isOpen"></param>
        public virtual void OnChangeCharacterClothOptimize(bool isOpen)
        {
            if (dancers != null)
            {
                for (int i = 0; i < dancers.Count; i++)
                {
                    dancers[i].SwitchOptimize(isOpen);
                }
            }
        }

        /// <summary>
        /// Must be called once per frame by the owner. It ticks each non-null dancer, ticks the
        /// boss only in StarBoss mode, and then ticks every emotion controller.
        /// </summary>
        public virtual void Update()
        {
            if (dancers != null)
            {
                for (int i = 0; i < dancers.Count; ++i)
                {
                    if (dancers[i] != null)
                    {
                        dancers[i].Update();
                    }
                }
            }

            if (danceType == eDanceGameType.StarBoss)
            {
                if (bossCtrl != null)
                {
                    bossCtrl.Update();
                }
            }

            for (int i = 0; i < listEmotionCtrl.Count; ++i)
            {
                listEmotionCtrl[i].Update();
            }
        }

        public bool IsDanceEnd
        {
            get
            {
                return isDanceEnd;
            }
        }

        /// <summary>
        /// 当前音乐播放时间
        /// </summary>
        public float DanceMusicTime
        {
            get
            {
                // Read from the BGM channel, so it follows the audio source's playback position
                // rather than elapsed time.
                return AudioManager.GetAudioTime(eAudioChannel.BGM);
            }
        }
        /// <summary>
        /// Does nothing until LoadAsset has created CameraCtrl.
        /// </summary>
        public virtual void ShowStage(bool state)
        {
            if(CameraCtrl != null)
                CameraCtrl.ShowStage(state);
        }

        /// <summary>
        /// For couple dances, camera movement can be switched only while the camera is in ShowTime.
        /// For baby dances it cannot be switched at all.
        /// </summary>
        public virtual void EnableCameraMove(bool enable)
        {
            //双人舞无法打开相机移动
            if (IsCoupleDance)
            {
                if (CameraCtrl.State != DanceCameraControl.eDanceCameraState.ShowTime)
                {
                    return;
                }
            }
            //品牌舞无法打开相机移动
            if (HasBabyDancer)
            {
                return;
            }
            if (CameraCtrl != null)
            {
                CameraCtrl.EnableCameraMove(enable);
            }
        }

        /// <summary>
        /// Broadcasts the rank check and points the showtime camera at firstPlayer's model. For
        /// couple dances it also applies the user's camera-move setting, which QuitShowTime turns
        /// off again.
        /// </summary>
        public virtual void BeginShowTime()
        {
            Common.Messenger.Messenger.Broadcast(ClientRoom.str_NotifyCheckScoreRank);
            Common.Messenger.Messenger<Transform>.Broadcast("DanceCameraShowtime", firstPlayer.ModelTrans);
            Common.Messenger.Messenger.Broadcast("DanceBeginShowTime");
            if (CameraCtrl != null && IsCoupleDance)
            {
                CameraCtrl.EnableCameraMove(CSingleton<ClientSetting>.Singleton.IsOpenCameraMove);
            }
        }

        public virtual void QuitShowTime()
        {
            Common.Messenger.Messenger.Broadcast("DanceCameraQuitShowtime");
            Common.Messenger.Messenger.Broadcast("DanceEndShowTime");
            if (CameraCtrl != null && IsCoupleDance)
            {
                CameraCtrl.EnableCameraMove(false);
            }
        }

        /// <summary>
        /// The order matters. Music data supplies the audio name and the anim lists, anim data
        /// decides which clips to load, setStageLight sets the shadow flag before characters are
        /// built, and the boss effect needs the dancers' foot transforms. Progress is reported in
        /// steps of ten from 0 to 90 and then 100.
        /// </summary>
        private IEnumerator LoadAsset()
        {
            loadTime = Time.time;
            SendPreparingProgress(0f);//加载前发2服加载为0%

            // Closes all windows, drops the world map and unloads the previous dance package
            // before anything new is loaded.
            UIManager.CleanAllWnd();
            AppInterface.GUIModule.DestroyWorldMap();
            YooAssetLoadAot.Single.UnloadAllAssets(PackageType.Dance);
            Resources.UnloadUnusedAssets();

            AppInterface.GUIModule.BillboardUI.SetParentRootActive(true);

            isLoadMusicData = false;
            LoadMusicData();
            while (!isLoadMusicData)
            {
                yield return null;
            }
            SendPreparingProgress(10f);

            isLoadAudio = false;
            LoadAudio();
            while (!isLoadAudio)
            {
                yield return null;
            }
            SendPreparingProgress(20f);

            isLoadDanceAnimData = false;
            LoadDanceAnimData();
            while (!isLoadDanceAnimData)
            {
                yield return null;
            }
            SendPreparingProgress(30f);

            isLoadAnimation = false;
            LoadAnimation();
            while (!isLoadAnimation)
            {
                yield return null;
            }
            SendPreparingProgress(40f);

            isLoadStage = false;
            LoadStage();
            while (!isLoadStage)
            {
                yield return null;
            }
            SendPreparingProgress(50f);

            isLoadShowTimeEffect = false;
            LoadShowTimeEff();
            while (!isLoadShowTimeEffect)
            {
                yield return null;
            }
            SendPreparingProgress(60f);

            isLoadFootEffect = false;
            LoadFootEff();
            while (!isLoadFootEffect)
            {
                yield return null;
            }
            SendPreparingProgress(70f);

            isLoadCharacter = false;
            LoadCharacter();
            while (!isLoadCharacter)
            {
                yield return null;
            }
            SendPreparingProgress(80f);

            isLoadBossEffect = false;
            LoadBossEffect();
            while (!isLoadBossEffect)
            {
                yield return null;
            }
            SendPreparingProgress(90f);

            isLoadUI = false;
            LoadUI();
            while (!isLoadUI)
            {
                yield return null;
            }

            // Subclass hook, empty here. It runs after UI loading and before the camera is placed
            // and CameraCtrl is created.
            LoadExtra();
            //相机位置调整
            //发送进度100，C++端会切到黑，直接调整镜头，这样黑屏不会有镜头抖动
            if (HasBabyDancer == true)
            {
                //品牌舞相机调整
                danceCamera.transform.localPosition = new Vector3(0.0f, 1.38f, 4.6f);
                danceCamera.transform.localRotation = Quaternion.Euler(new Vector3(4.0f, 180.0f, 0.0f));
            }
            else
            {
                danceCamera.transform.localPosition = new Vector3(0.0f, 1.38f, 5.8f);
                danceCamera.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
            }

            // CameraCtrl follows the boss in StarBoss mode and Player in every other mode. Player
            // can be read here because LoadCharacter has already set selfIndex and firstPlayer.
            CameraCtrl = new DanceCameraControl();
            if (danceType == eDanceGameType.StarBoss)
            {
                CameraCtrl.Init(DanceRoot, bossCtrl.ModelTrans, musicDataAsset);
            }
            else
            {
                CameraCtrl.Init(DanceRoot, Player.ModelTrans, musicDataAsset);
            }

            //品牌舞需要调整相机
            if (danceParam.StageName.Equals("UnityChan_Test") && HasBabyDancer == true)
            {
                // Adjusts only the camera inside the stage prefab instance, moving it to z 4.1 for
                // this stage when a baby dancer is present.
                Camera camera = stageObj.GetComponentInChildren<Camera>();
                if (camera != null)
                {
                    Vector3 pos = camera.transform.localPosition;
                    pos.z = 4.1f;
                    camera.transform.localPosition = pos;
                }
            }


            // Waits on a static flag of DanceTimelineLoader. 100% is then reported with autoClose
            // false, so the loading window stays open until HideLoadingWnd.
            while (!DanceTimelineLoader.isLoadOver)
            {
                yield return null;
            }
            SendPreparingProgress(100f, false);

            // FullLoading comes from the listener registered in LoadUI. Only after it arrives does
            // the client tell the server it is ready to start.
            while (!isFullLoading)
            {
                yield return null;
            }
            isOpeningShow = false;

            //注意,这里需要等界面提升后才可以返回
            SendMsgWaitToStart();

            // The server's enter notice sets isEnterDancing and records isOpenVote, which
            // LoadOpeningShow passes on.
            while (!isEnterDancing)
            {
                yield return null;
            }

            //这里如果有人退出 就要删除相应的人
            DeleteQuitHalfwayPlayer();
            // Closes the loading window that was left open at 100%.
            UIMessageMgr.HideLoadingWnd();

            // The opening show is created first, and then the coroutine waits for FinishLoading
            // and for the show's finish callback before BeginGame.
            LoadOpeningShow();
            while (!isFinishLoading)
            {
                yield return null;
            }

            while (!isOpeningShow)
            {
                yield return null;
            }
            BeginGame();
        }

        /// <summary>
        /// 结束新手教学阶段
        /// </summary>
        private void OnEndGuideDance_New()
        {
            // Nothing in this class reads this flag.
            isEndGuideDance_New = true;
        }

        /// <summary>
        /// PvP matches report readiness through the casual battle singleton; every other room uses
        /// ClientRoom.
        /// </summary>
        protected virtual void SendMsgWaitToStart()
        {
            if (CSingleton<ClientCasualBattle>.Singleton.IsPvP())
            {
                CSingleton<ClientCasualBattle>.Singleton.SendPVPWaitToStart();
            }
            else
            {
                CSingleton<ClientRoom>.Singleton.SendMsgWaitToStart();
            }
        }
        /// <summary>
        /// Progress goes to the loading window as a float and to the server as a byte. Values from
        /// 0 to 100 fit, and fractions are dropped, so 10.7 becomes 10.
        /// </summary>
        protected virtual void SendPreparingProgress(float rate, bool autoClose = true)
        {
            UIMessageMgr.ShowLoadingWnd(rate, autoClose);
            CSingleton<ClientRoom>.Singleton.SendMsgDancePreparingProgress((byte)rate);
        }

        /// <summary>
        /// Loads the configured music and stores it through OnLoadMusicDataFinish, which sets
        /// isLoadMusicData.
        /// </summary>
        protected virtual void LoadMusicData()
        {
            LoadMusicData(danceParam.MusicID, OnLoadMusicDataFinish);
        }

        protected virtual void OnLoadMusicDataFinish(MusicDataAssetItem asset, MusicData data)
        {
            musicDataAsset = asset;
            musicData = data;
            isLoadMusicData = true;
        }

        /// <summary>
        /// Builds the asset name from the config's node file with its last four characters removed;
        /// a 12-character name gives an 8-character asset name. The callback receives the asset and
        /// the result of Clone, not AssetData itself. A null callback is logged and nothing is
        /// loaded.
        /// </summary>
        public static void LoadMusicData(uint musicID, Action<MusicDataAssetItem, MusicData> onLoaded)
        {
            if (onLoaded == null)
            {
                Debug.LogError("onLoaded == null");
                return;
            }

            Item_t_music configItem = Config_t_music.Singleton.GetConfigById(musicID);
            MusicDataAssetItem muDataAsset = new MusicDataAssetItem(configItem.f_NodeFile.Substring(0, configItem.f_NodeFile.Length - 4));
            muDataAsset.Load(() =>
            {
                MusicData musicData = muDataAsset.AssetData.Clone();
                onLoaded(muDataAsset, musicData);
            });
        }

        /// <summary>
        /// Disposing the AudioManager first drops audio from earlier sessions. The track is then
        /// preloaded by musicData.Name, which is why music data must finish loading first.
        /// </summary>
        protected virtual void LoadAudio()
        {
            AudioManager.Dispose();
            AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Music, musicData.Name, OnLoadAudioFinish);
        }

        protected virtual void OnLoadAudioFinish()
        {
            isLoadAudio = true;
        }

        /// <summary>
        /// True once emotion data was loaded. OnLoadDanceAnimDataFinish destroys an empty emotion
        /// asset and leaves the list null, which makes this false.
        /// </summary>
        public bool IsUseEmotionAnim
        {
            get
            {
                if (emotionDataList != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 加载舞蹈动画数据
        /// </summary>
        protected virtual void LoadDanceAnimData()
        {
            // Collects every dance anim this session may play, together with its player and baby
            // item assets, and starts all their loads. OnLoadDanceAnimDataFinish runs the next
            // phase once animDataCount callbacks have arrived.
            animDataAssetDic.Clear();

            // In couple dances outside the random-pair modes, this switches the main list to the
            // music's DueDanceAnimList when that list is not empty.
            bool isDue = false;

            if (IsCoupleDance)
            {
                // Config f_Dance is a '|'-separated list of classification IDs. For example, "3|7"
                // merges the items of classes 3 and 7. IDs that do not parse or are not in the
                // config are skipped.
                if (danceModel == eDanceGameMode.Audition || danceModel == eDanceGameMode.Dynamic || danceModel == eDanceGameMode.BurstAu)
                {
                    string[] tempStrArray = Config_t_music.Singleton.GetConfigById(danceParam.MusicID).f_Dance.Split('|');

                    List<Item_t_dance_classification> tempItemList = new List<Item_t_dance_classification>();

                    showTimeCoupleAnimList.Clear();
                    for (int i = 0; i < tempStrArray.Length; i++)
                    {
                        ushort tempI;
                        if (UInt16.TryParse(tempStrArray[i], out tempI) && Config_t_dance_classification.Singleton.configDic.ContainsKey(tempI))
                        {
                            tempItemList.AddRange(Config_t_dance_classification.Singleton.configDic[tempI]);
                        }
                    }
                    if (tempItemList.Count != 0)
                    {
                        // The random order decides which items become the pairs, and the loop
                        // keeps at most the first five, numbered 0 to 4.
                        int[] tempRandomIndexList = CommonFunc.GetRandomSequence(tempItemList.Count);
                        for (int i = 0; i < tempRandomIndexList.Length; i++)
                        {
                            if (i >= 5)
                                break;
                            DanceBeatAnim beatItem = new DanceBeatAnim(i, tempItemList[tempRandomIndexList[i]].f_Leftname,
                                                                    tempItemList[tempRandomIndexList[i]].f_Rightname);
                            showTimeCoupleAnimList.Add(beatItem);
                        }
                    }

                    // Both the left and the right anim of each pair get a data loader, and keys
                    // already present are not added twice.
                    for (int i = 0; i < showTimeCoupleAnimList.Count; i++)
                    {
                        if (!animDataAssetDic.ContainsKey(showTimeCoupleAnimList[i].DanceAnim))
                        {
                            DanceAnimAssetItem danceAnimDataItem = new DanceAnimAssetItem(showTimeCoupleAnimList[i].DanceAnim);
                            animDataAssetDic.Add(showTimeCoupleAnimList[i].DanceAnim, danceAnimDataItem);
                        }
                        if (!animDataAssetDic.ContainsKey(showTimeCoupleAnimList[i].DueDanceAnim))
                        {
                            DanceAnimAssetItem danceAnimDataItem = new DanceAnimAssetItem(showTimeCoupleAnimList[i].DueDanceAnim);
                            animDataAssetDic.Add(showTimeCoupleAnimList[i].DueDanceAnim, danceAnimDataItem);
                        }
                    }
                }
                else
                {
                    if (musicData.DueDanceAnimList != null && musicData.DueDanceAnimList.Count != 0)
                    {
                        isDue = true;
                    }
                }

            }

            // The main list is used by every mode. Only new names create a data loader and, when
            // the music anim item config has an entry, a player item and a "_baby" item asset.
            List<DanceBeatAnim> animList = (isDue ? musicData.DueDanceAnimList : musicData.DanceAnimList);
            for (int i = 0; i < animList.Count; i++)
            {

                if (!animDataAssetDic.ContainsKey(animList[i].DanceAnim))
                {
                    DanceAnimAssetItem danceAnimDataItem = new DanceAnimAssetItem(animList[i].DanceAnim);
                    animDataAssetDic.Add(animList[i].DanceAnim, danceAnimDataItem);
                    Item_t_music_anim_item item = Config_t_music_anim_item.Singleton.GetConfig(animList[i].DanceAnim);
                    if (item != null)
                    {
                        ModelAssetItem playerAnimItem = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, item.f_ItemName);
                        playerAnimItemAssetDic[item.f_ItemName] = playerAnimItem;

                        string babyItemName = item.f_ItemName + "_baby";
                        ModelAssetItem babyAnimItem = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, babyItemName);
                        babyAnimItemAssetDic[babyItemName] = babyAnimItem;
                    }
                }

                // In couple dances, each entry's partner anim also needs data, as long as its name
                // is not empty.
                if (IsCoupleDance == true && string.IsNullOrEmpty(animList[i].DueDanceAnim) == false)
                {
                    if (!animDataAssetDic.ContainsKey(animList[i].DueDanceAnim))
                    {
                        DanceAnimAssetItem danceAnimDataItem = new DanceAnimAssetItem(animList[i].DueDanceAnim);
                        animDataAssetDic.Add(animList[i].DueDanceAnim, danceAnimDataItem);
                    }
                }
            }

            // The +1 is the emotion asset loaded at the end of this method. For example, 4 data
            // loaders, 2 player items and 2 baby items give 4 + 1 + 2 + 2 = 9 callbacks.
            animDataCount = animDataAssetDic.Count + 1 + playerAnimItemAssetDic.Count + babyAnimItemAssetDic.Count;
            animLoadCount = 0;
            var enumerator = animDataAssetDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.Load(OnLoadDanceAnimDataFinish);
            }
            var enumerator_1 = playerAnimItemAssetDic.GetEnumerator();
            while (enumerator_1.MoveNext())
            {
                enumerator_1.Current.Value.Load(OnLoadDanceAnimDataFinish);
            }
            var enumerator_2 = babyAnimItemAssetDic.GetEnumerator();
            while (enumerator_2.MoveNext())
            {
                enumerator_2.Current.Value.Load(OnLoadDanceAnimDataFinish);
            }
            // The emotion asset is named after the loaded music data, and its callback goes to the
            // same counter as the other loaders.
            emotionAsset = new MusicEmotionAssetItem(musicDataAsset.AssetData.Name);
            emotionAsset.Load(OnLoadDanceAnimDataFinish);
        }

        /// <summary>
        /// Acts only on the last expected callback. It sizes the clip count, clones every anim data
        /// entry and creates one clip loader per AnimName, plus a baby loader per name when
        /// HasBabyDancer is true. Because Add is used, two data entries with the same AnimName
        /// would throw.
        /// </summary>
        protected virtual void OnLoadDanceAnimDataFinish()
        {
            animLoadCount++;
            if (animDataCount == animLoadCount)
            {
                animClipCount = animDataAssetDic.Count;
                if (HasBabyDancer)
                {
                    animClipCount += animDataAssetDic.Count;
                }

                animClipAssetDic.Clear();

                babyAnimClipAssetDic.Clear();

                animDataDic.Clear();

                var enumerator = animDataAssetDic.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    DanceAnimData animData = enumerator.Current.Value.AssetData.Clone();
                    animDataDic.Add(enumerator.Current.Key, animData);

                    AnimAssetItem tempAnimAsset = new AnimAssetItem(AnimAssetHelp.SubFolder_Dance, animData.AnimName, true);
                    animClipAssetDic.Add(animData.AnimName, tempAnimAsset);
                    if(HasBabyDancer)
                    {
                        AnimAssetItem tempBabyAnimAsset = new AnimAssetItem(AnimAssetHelp.SubFolder_BabyDance, animData.AnimName, true);
                        babyAnimClipAssetDic.Add(animData.AnimName, tempBabyAnimAsset);
                    }
                }


                // Keeps a cloned emotion list when the asset has data. Otherwise it releases the
                // asset at once so IsUseEmotionAnim reports false.
                if (emotionAsset.AssetData != null)
                {
                    emotionDataList = emotionAsset.AssetData.ListDataClone();
                }
                else
                {
                    emotionAsset.Destroy();
                    emotionAsset = null;
                }
                isLoadDanceAnimData = true;
            }
        }


        /// <summary>
        /// Starts every clip loader created in OnLoadDanceAnimDataFinish. Baby loaders exist only
        /// when a baby dancer was known at that point.
        /// </summary>
        protected virtual void LoadAnimation()
        {
            var enumerator = animClipAssetDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.Load(LoadAnimationFinish);
            }

            var enumerator1 = babyAnimClipAssetDic.GetEnumerator();
            while (enumerator1.MoveNext())
            {
                enumerator1.Current.Value.Load(LoadAnimationFinish);
            }
        }

        /// <summary>
        /// Once the count reaches animClipCount, copies each loader's clip into animClipDic and
        /// babyAnimClipDic under the same names, so LoadCharacterFinish can add them to the models.
        /// </summary>
        protected virtual void LoadAnimationFinish()
        {
            clipLoadCount++;
            if (animClipCount == clipLoadCount)
            {
                animClipDic.Clear();
                var enumerator = animClipAssetDic.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    AnimationClip animClip = enumerator.Current.Value.AnimClip;
                    animClipDic.Add(enumerator.Current.Key, animClip);
                }

                babyAnimClipDic.Clear();
                var enumerator1 = babyAnimClipAssetDic.GetEnumerator();
                while (enumerator1.MoveNext())
                {
                    AnimationClip animClip = enumerator1.Current.Value.AnimClip;
                    babyAnimClipDic.Add(enumerator1.Current.Key, animClip);
                }

                isLoadAnimation = true;
            }
        }

        /// <summary>
        /// The stage prefab is loaded by stage name from the stage subfolder, and LoadStageFinish
        /// instantiates it.
        /// </summary>
        protected virtual void LoadStage()
        {
            stageAsset = new Common.ModelAssetItem(ModelAssetHelp.SubFolder_Stage, danceParam.StageName);
            stageAsset.Load(LoadStageFinish);
        }

        /// <summary>
        /// The room light starts at 0.8 and drops to 0.75 when camera effects are off, on low-grade
        /// devices or in idol playoffs. setStageLight runs afterwards, so a stage it knows
        /// overrides these values.
        /// </summary>
        protected virtual void LoadStageFinish()
        {
            lightObject = AppInterface.RoomModule.GetRoomLight(DanceRoot, 0.8f);
            Light light = lightObject.GetComponent<Light>();

            if (danceParam.CameraEffects == 0 || DeviceGradeJudge.GetDeviceGrade() == DeviceGrade.Low || danceType == eDanceGameType.IdolPlayoff)
            {
                light.intensity = 0.75f;
            }
            setStageLight(light);
            
            // The stage instance sits at DanceRoot's local origin with unit scale. LoadAsset later
            // reads its child camera for one stage.
            stageObj = UnityEngine.Object.Instantiate(stageAsset.Prefab, Vector3.zero, Quaternion.identity) as GameObject;
            stageObj.transform.parent = DanceRoot;
            stageObj.transform.localScale = Vector3.one;
            stageObj.transform.localPosition = Vector3.zero;

            isLoadStage = true;
        }

        /// <summary>
        /// 设置灯光光照属性
        /// </summary>
        private void setStageLight(Light light)
        {
            // Each stage named here gets its own light angle, intensity and tint, and some also
            // turn on character shadows. Any other stage keeps the light values from
            // LoadStageFinish and leaves isLoadCharShadow unchanged.
            if (danceParam.StageName.Equals("BaBanHua"))
            {
                light.transform.localEulerAngles = new Vector3(20, 148, 0);
                light.intensity = 0.8f;
                light.color = new Color32(232, 232, 255, 255); 
            }
            else if (danceParam.StageName.Equals("FengShuYeXia"))
            {
                light.transform.localEulerAngles = new Vector3(0, 155, 0);
                light.intensity = 0.75f;
                light.color = new Color32(208, 208, 255, 255);
                isLoadCharShadow = true;
            }
            else if (danceParam.StageName.Equals("HeFengHongSan"))
            {
                light.transform.localEulerAngles = new Vector3(0, 155, 0);
                light.intensity = 0.8f;
                light.color = new Color32(250, 210, 255, 255);
                isLoadCharShadow = true;
            }
            else if (danceParam.StageName.Equals("htys"))
            {
                light.transform.localEulerAngles = new Vector3(0, 155, 0);
                light.intensity = 0.8f;
                light.color = new Color32(208, 214, 255, 255);
            }
            else if (danceParam.StageName.Equals("kejiyinyue"))
            {
                light.transform.localEulerAngles = new Vector3(0, 155, 0);
                light.intensity = 0.8f;
                light.color = new Color32(240, 240, 255, 255);
                isLoadCharShadow = true;
            }
            else if (danceParam.StageName.Equals("LaoHuJi"))
            {
                light.transform.localEulerAngles = new Vector3(0, 155, 0);
                light.intensity = 0.8f;
                light.color = new Color32(255, 255, 240, 255);
            }
            else if (danceParam.StageName.Equals("XiaoYuanLanQiu"))
            {
                light.transform.localEulerAngles = new Vector3(0, 145, 0);
                light.intensity = 0.8f;
                light.color = new Color32(255, 255, 255, 255);
                isLoadCharShadow = true;
            }
        }
        /// <summary>
        /// 加载秀场时特效
        /// </summary>
        protected virtual void LoadShowTimeEff()
        {
            // The controller builds the showtime effects under DanceRoot and reports back through
            // LoadShowTimeEffectFinish.
            showTimeCtrl = new ShowTimeController();
            showTimeCtrl.Init(DanceRoot, LoadShowTimeEffectFinish);
        }

        protected virtual void LoadShowTimeEffectFinish()
        {
            isLoadShowTimeEffect = true;
        }
        /// <summary>
        /// 加载足迹
        /// </summary>
        protected virtual void LoadFootEff()
        {
            // The foot effects are created for the current mode. DeleteQuitHalfwayPlayer later
            // hides them by role ID.
            FootEffCtrl = new FootEffectController();
            FootEffCtrl.Init(DanceRoot, danceModel, LoadFootEffectFinish);
        }

        protected virtual void LoadFootEffectFinish()
        {
            isLoadFootEffect = true;
        }

        /// <summary>
        /// 加载角色
        /// </summary>
        protected virtual void LoadCharacter()
        {
            // Builds a DancerController for every player, fills the team slots, adds NPCs to solo
            // dances and starts every model load. The names list holds the shared animation names
            // each model loads, and the last two or four depend on whether this is an idol
            // playoff.
            selfIndex = -1;
            List<string> names = new List<string>();
            names.Add("daiji");
            names.Add("xiuxian_02");
            if (danceType == eDanceGameType.IdolPlayoff)
            {
                names.Add("guanjun_ouxiang_01");
                names.Add("guanjun_ouxiang_02");
                names.Add("guanjun_ouxiang_03");
                names.Add("guanjun_ouxiang_04");
            }
            else
            {
                names.Add("xm_shengli");
                names.Add("zhuhe");
            }


            int blueCount = 0;
            int redCount = 0;
            // While building dancers, it records up to two indexes per team and takes winTeamColor
            // from the local player's own team.
            for (int i = 0; i < danceParam.DancePlayerDataList.Count; i++)
            {
                dancers.Add(new DancerController(danceParam.DancePlayerDataList[i]));
                if (danceParam.DancePlayerDataList[i].TeamColor == JallaRa.ERoomTeamColor.ERoomTeamColor_Blue)
                {
                    if (blueTeamIndex.Length > blueCount)
                    {
                        blueTeamIndex[blueCount] = i;
                    }
                    blueCount++;
                }
                if (danceParam.DancePlayerDataList[i].TeamColor == JallaRa.ERoomTeamColor.ERoomTeamColor_Red)
                {
                    if (redTeamIndex.Length > redCount)
                    {
                        redTeamIndex[redCount] = i;
                    }
                    redCount++;
                }
                if (danceParam.DancePlayerDataList[i].roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    winTeamColor = danceParam.DancePlayerDataList[i].TeamColor;

                }
            }
            isDanceOnlyMine = false;
            // A solo dance outside StarBoss and the new-player guide is filled with three NPCs.
            // Random.Range(0, 2) returns 0 or 1, so each NPC is a girl with model 3 or a boy with
            // model 1 at even odds.
            if (danceParam.gameType != eDanceGameType.StarBoss && dancers.Count == 1 && !CSingleton<ClientRoom>.Singleton.IsNewGuid)
            {
                isDanceOnlyMine = true;
                for (int i = 0; i < 3; ++i)
                {
                    ClientData.RoomPlayerData roomPlayerData = new ClientData.RoomPlayerData();
                    roomPlayerData.isNpc = true;
                    if (UnityEngine.Random.Range(0, 2) == 1)
                    {
                        roomPlayerData.sextype = ClientData.Sex_Type.Girl;
                        roomPlayerData.modelIndex = 3;
                    }
                    else
                    {
                        roomPlayerData.sextype = ClientData.Sex_Type.Boy;
                        roomPlayerData.modelIndex = 1;
                    }
                    dancers.Add(new DancerController(roomPlayerData));
                }
            }
            // Runs after the NPCs are added, because any NPC in the list changes how rank indexes
            // are assigned.
            ResetDanceRoleIndex();

            // Every dancer model plus the boss must report before LoadCharacterFinish places
            // anyone.
            otherCount = dancers.Count;
            if (danceParam.gameType == eDanceGameType.StarBoss)
            {
                otherCount++;
            }

            otherLoadCount = 0;
            for (int i = 0; i < dancers.Count; i++)
            {
                dancers[i].InitModel(names, LoadCharacterFinish, CanBabyDance);

                // IsBabyModel is read right after InitModel, which can turn HasBabyDancer on even
                // when no player had IsBabyView.
                if (dancers[i].IsBabyModel)
                {
                    HasBabyDancer = true;
                }

                if (dancers[i].playerData.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    selfIndex = i;
                    firstPlayer = dancers[i];
                }
            }


            // When the local player is not among the dancers, the first dancer becomes
            // firstPlayer.
            if (firstPlayer == null)
            {
                firstPlayer = dancers[0];
            }

            // The boss is dressed from a '|'-separated list of equipment IDs chosen by the local
            // player's sex, and uint.Parse throws if an entry is not a number. The boss then
            // replaces firstPlayer, and it uses the local player's model ID.
            if (danceParam.gameType == eDanceGameType.StarBoss)
            {
                ClientData.RoomPlayerData roomPlayerData = new ClientData.RoomPlayerData();
                Item_t_star_sign_boss bossCfg = Config_t_star_sign_boss.Singleton.GetConfig(danceParam.BossId);
                roomPlayerData.roleName = bossCfg.f_BossName;
                string equipIds = (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? bossCfg.f_BossEquipM : bossCfg.f_f_BossEquipF);
                List<uint> tmpList = new List<uint>();
                string[] strArr = equipIds.Split('|');
                int tmpIndex = 0;
                int loopCount = strArr.Length;
                for (; tmpIndex < loopCount; ++tmpIndex)
                {
                    tmpList.Add(uint.Parse(strArr[tmpIndex]));
                }

                roomPlayerData.equipIdList = tmpList;
                roomPlayerData.modelIndex = CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;

                bossCtrl = new DancerController(roomPlayerData);
                bossCtrl.InitModel(names, LoadCharacterFinish, false);
                firstPlayer = bossCtrl;

            }
        }

        /// <summary>
        /// Acts only when the last model has reported. It parents and places every dancer for the
        /// mode, names each model by its index, gives it clips and an anim controller, and adds
        /// shadows and face emotions where they apply. The boss is set up last.
        /// </summary>
        protected virtual void LoadCharacterFinish()
        {
            if (otherCount > 0)
            {
                otherLoadCount++;
                if (otherLoadCount == otherCount)
                {
                    for (int i = 0, count = dancers.Count; i < count; i++)
                    {
                        dancers[i].ModelTrans.parent = DanceRoot;
                        
                        if (danceType == eDanceGameType.StarBoss)
                        {
                            dancers[i].ModelTrans.localPosition = GetDancerPosByStarBoss(i, count);
                        }
                        else if (IsCoupleDance)
                        {
                            dancers[i].ModelTrans.localPosition = getDueDancerPos(i, count);
                        }
                        else
                        {
                            dancers[i].ModelTrans.localPosition = getDancerPos(i, count);
                        }
                    

                        // With a boss present, dancers move a further 1.5 back, so StarBoss
                        // dancers end up at z -3.
                        if (bossCtrl != null)
                        {
                            dancers[i].ModelTrans.localPosition += new Vector3(0, 0, -1.5f);
                        }
                        dancers[i].ModelTrans.name = i.ToString();

                        if (dancers[i].IsBabyModel)
                        {
                            var enumerator = babyAnimClipDic.GetEnumerator();
                            while (enumerator.MoveNext())
                            {
                                dancers[i].ModelAnim.AddClip(enumerator.Current.Value, enumerator.Current.Key);
                            }

                            // The odd-index flag selects the right-hand role, so in couples
                            // dancers 1 and 3 take the second part of each pair.
                            dancers[i].playerDanceCtrl = new DanceAnimController(teamType, i % 2 == 1, danceModel);
                            dancers[i].playerDanceCtrl.InitController(dancers[i].DancerCtrl, musicData, AudioManager.GetAudioSource(eAudioChannel.BGM), animDataDic, babyAnimItemAssetDic);

                            if (isLoadCharShadow)
                            {
                                dancers[i].DancerCtrl.LoadShadow();
                            }
                        }
                        else
                        {
                            //NPC隐藏 begin
                            if (dancers[i].playerData.isNpc && CSingleton<ClientSetting>.Singleton.IsOpenNpc == false)
                            {
                                // NPCs are hidden by dropping them 5 units. ShowNpc and HideNpc
                                // treat a y below -1 as hidden.
                                dancers[i].ModelTrans.localPosition = dancers[i].ModelTrans.localPosition + Vector3.down * 5;
                            }
                            //NPC 隐藏 end

                            var enumerator = animClipDic.GetEnumerator();
                            while (enumerator.MoveNext())
                            {
                                dancers[i].ModelAnim.AddClip(enumerator.Current.Value, enumerator.Current.Key);

                            }

                            dancers[i].playerDanceCtrl = new DanceAnimController(teamType, i % 2 == 1, danceModel);
                            dancers[i].playerDanceCtrl.InitController(dancers[i].DancerCtrl, musicData, AudioManager.GetAudioSource(eAudioChannel.BGM), animDataDic, playerAnimItemAssetDic);

                            if (isLoadCharShadow)
                            {
                                dancers[i].DancerCtrl.LoadShadow();
                            }

                            CreateCharacterEmotionCtrl(dancers[i].player);

                            // Playoff dancers are set at the center in x and z and start the
                            // animation that the idol singleton gives for the dancer count and the
                            // 1-based slot.
                            if (danceType == eDanceGameType.IdolPlayoff)
                            {
                                dancers[i].ModelTrans.localPosition = new Vector3(0, dancers[i].ModelTrans.localPosition.y, 0);
                                dancers[i].player.PlayCommonAnim(CSingleton<ClientIdol>.Singleton.GetPlayoffDanceStartAnimationName(dancers.Count, i + 1));
                            }
                        }
                    }

                    // The boss stands at the origin with the full clip set. Its controller is
                    // built with the default constructor, and it gets a face-emotion controller
                    // like any dancer.
                    if (danceType == eDanceGameType.StarBoss)
                    {
                        bossCtrl.ModelTrans.parent = DanceRoot;
                        bossCtrl.ModelTrans.localPosition = Vector3.zero;

                        var enumerator = animClipDic.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            bossCtrl.ModelAnim.AddClip(enumerator.Current.Value, enumerator.Current.Key);
                        }

                        bossCtrl.playerDanceCtrl = new DanceAnimController();
                        bossCtrl.playerDanceCtrl.InitController(bossCtrl.DancerCtrl, musicData, AudioManager.GetAudioSource(eAudioChannel.BGM), animDataDic, playerAnimItemAssetDic);
                        if (isLoadCharShadow)
                        {
                            bossCtrl.DancerCtrl.LoadShadow();
                        }
                        CreateCharacterEmotionCtrl(bossCtrl.player);
                    }
                    isLoadCharacter = true;
                }
            }
         
        }

        /// <summary>
        /// Adds a face-emotion controller only when emotion data exists and the character has a
        /// face mesh with at least 16 blend shapes and no static face. Otherwise the character
        /// keeps its own expressions.
        /// </summary>
        protected void CreateCharacterEmotionCtrl(NewPlayer.Player character)
        {
            if (character == null || IsUseEmotionAnim == false || character.smr_face == null ||
                character.smr_face.sharedMesh == null ||
                character.smr_face.sharedMesh.blendShapeCount < 16 ||
                character.IsStaticFace)
            {//无表情
                return;
            }

            DanceEmotionController ctrl = new DanceEmotionController();
            ctrl.Init(character, character.smr_face, AudioManager.GetAudioSource(eAudioChannel.BGM));
            ctrl.BeginEmotion(emotionDataList);
            listEmotionCtrl.Add(ctrl);
        }

        /// <summary>
        /// The flag is inverted on purpose: true switches the character's own emotions off so the
        /// dance emotion data drives the face. BeginGame passes true and OnEndDancing passes false.
        /// </summary>
        protected void SetIsUseDanceEmotion(bool isUse)
        {
            for (int i = 0; i < listEmotionCtrl.Count; ++i)
            {
                listEmotionCtrl[i].character.IsUseCharacterEmotion = (isUse == false);
            }
        }

        /// <summary>
        /// If any dancer is an NPC, every dancer gets rank index 0. Otherwise the local player gets
        /// 0 and the others get 1, 2 and so on in list order; for example [A, self, B] gives A = 1,
        /// self = 0 and B = 2.
        /// </summary>
        protected void ResetDanceRoleIndex()
        {
            //是否含有npc
            bool containNpc = false;
            for (int i = 0, count = dancers.Count; i < count; i++)
            {
                if (dancers[i].playerData.isNpc)
                {
                    containNpc = true;
                    break;
                }
            }

            int tmpIndex = 0;
            int totalCount = dancers.Count;
            int tmpSetIndex = 1;
            for (; tmpIndex < totalCount; ++tmpIndex)
            {
                if ((dancers[tmpIndex].playerData.isNpc == false && dancers[tmpIndex].playerData.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID) || containNpc)
                {
                    dancers[tmpIndex].playerData.danceRoleRankIndex = 0;
                }
                else
                {
                    dancers[tmpIndex].playerData.danceRoleRankIndex = tmpSetIndex;
                    tmpSetIndex++;
                }
            }
        }

        /// <summary>
        /// Fixed x offsets for the first four slots: 1 is 1.5, 2 is -1.5, 3 is 3.0, and any other
        /// index is the origin.
        /// </summary>
        protected Vector3 getDancerPos(int index)
        {
            if (index == 1)
            {
                return new Vector3(1.5f, 0, 0);
            }
            else if (index == 2)
            {
                return new Vector3(-1.5f, 0, 0);
            }
            else if (index == 3)
            {
                return new Vector3(3.0f, 0, 0);
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Even indexes go to the right and odd ones to the left, with the center shifted by 0.75
        /// when the count is even. With 4 dancers this gives 0.75, -0.75, 2.25 and -2.25; with 3 it
        /// gives 0, -1.5 and 1.5.
        /// </summary>
        protected Vector3 getDancerPos(int index, int count)
        {
            int temp = count % 2; //count 总人数
            int temp1 = index % 2; //index 当前人索引
            Vector3 centerVec = temp == 0 ? new Vector3(0.75f, 0, 0) : Vector3.zero;

            if (temp1 == 0)
            {
                return centerVec + new Vector3(index * 0.75f, 0, 0);
            }
            else
            {
                return centerVec + new Vector3((index + 1) * -0.75f, 0, 0);
            }
        }

        /// <summary>
        /// Couples stand as pairs with the even index on the right. In a four-player couple dance,
        /// indexes 0 and 1 are shifted by +1.3 and 2 and 3 by -1.3, which gives x = 1.843, 0.734,
        /// -0.757 and -1.866.
        /// </summary>
        protected Vector3 getDueDancerPos(int index, int count)
        {
            Vector3 tempCenter = Vector3.zero;
            int index1 = index % 2;
            if (count > 2) //如果是4人通告（二对二）
            {
                if (index < 2)//红方
                {
                    tempCenter = new Vector3(1.3f, 0, 0);
                }
                else
                {
                    tempCenter = new Vector3(-1.3f, 0, 0);
                }
            }

            if (index1 == 0)
            {
                return tempCenter + new Vector3(0.5430f, 0, 0);
            }
            else
            {
                return tempCenter + new Vector3(-0.5660f, 0, 0);
            }
        }

        /// <summary>
        /// The rank array holds role IDs, best first. Updates are ignored for couples, while all
        /// scores are zero, in solo dances with NPCs, during showtime, and in idol dances after the
        /// song has ended. The array must have at least as many entries as there are dancers.
        /// </summary>
        private void UpdatePlayerPos(uint[] rank)
        {
            if (IsCoupleDance)
            {
                return;
            }

            if (isAllScoreZero)
            {
                return;
            }
            if (isDanceOnlyMine)
            {
                return;
            }
            if (CameraCtrl.State == DanceCameraControl.eDanceCameraState.ShowTime)
            {
                return;
            }

            if (IsIdolDance())
            {
                if (m_isSongEnd)//偶像舞在这里限制一下 不让刷新位置 因为这些服给的是乱序排名
                {
                    return;
                }
            }


            int playerCount = dancers.Count;
            int i, j;
            if (danceType == eDanceGameType.StarBoss)
            {
                if (Modules.UI.UI_StarBossDanceCtrl.isBeatBoss)
                {
                    // When players lead in StarBoss, the new leader moves to the front slot and
                    // the previous leader takes the new leader's old spot. Otherwise the boss is
                    // moved back to the front in the same way. The camera then follows the new
                    // front figure.
                    if (firstPlayer == null || firstPlayer.playerData.roleId != rank[0])
                    {
                        int temp = 0;
                        for (i = 0; i < playerCount; i++)
                        {
                            if (rank[0] == dancers[i].playerData.roleId)
                            {
                                temp = i;
                                break;
                            }
                        }

                        Vector3 preFirstPlayerPos = dancers[temp].ModelTrans.localPosition;
                        UICoroutine.uiCoroutine.StartCoroutine(PlayerMoveToNewPos(dancers[temp].ModelTrans, GetRankPos(0, playerCount + 1)));
                        //原来的第一名跑到倒数，若不存在则不跑了
                        if (firstPlayer != null)
                        {
                            UICoroutine.uiCoroutine.StartCoroutine(PlayerMoveToNewPos(firstPlayer.ModelTrans, preFirstPlayerPos));
                        }

                        firstPlayer = dancers[temp];
                        CameraCtrl.ChangeTarget(firstPlayer.ModelTrans);
                    }
                }
                else if (firstPlayer != bossCtrl)
                {
                    Vector3 preFirstPlayerPos = bossCtrl.ModelTrans.localPosition;
                    UICoroutine.uiCoroutine.StartCoroutine(PlayerMoveToNewPos(bossCtrl.ModelTrans, GetRankPos(0, playerCount + 1)));
                    //原来的第一名跑到倒数，若不存在则不跑了
                    if (firstPlayer != null)
                    {
                        UICoroutine.uiCoroutine.StartCoroutine(PlayerMoveToNewPos(firstPlayer.ModelTrans, preFirstPlayerPos));
                    }

                    firstPlayer = bossCtrl;
                    CameraCtrl.ChangeTarget(firstPlayer.ModelTrans);
                }
            }
            else
            {
                // Each ranked ID moves its dancer to the slot for that rank. The dancer at rank 0
                // becomes firstPlayer, and the camera follows that dancer.
                for (i = 0; i < playerCount; i++)
                {
                    for (j = 0; j < playerCount; j++)
                    {
                        if (rank[i] == dancers[j].playerData.roleId)
                        {
                            UICoroutine.uiCoroutine.StartCoroutine(PlayerMoveToNewPos(dancers[j].ModelTrans, GetRankPos(i, playerCount)));

                            if (i == 0)
                            {
                                firstPlayer = dancers[j];
                            }
                            break;
                        }
                    }
                }
                if (firstPlayer != null)
                    CameraCtrl.ChangeTarget(firstPlayer.ModelTrans);
            }
        }

        /// <summary>
        /// Moves the model over 15 frames, each step covering 6.6% of the distance, which adds up
        /// to 99%, and then snaps to the target. For a distance of 3 the step is 0.198 per frame.
        /// </summary>
        private IEnumerator PlayerMoveToNewPos(Transform trans, Vector3 newPos)
        {
            if (trans == null || trans.localPosition == newPos)
            {
                yield break;
            }
            Vector3 Direction = (newPos - trans.localPosition).normalized;
            float step = Vector3.Distance(newPos, trans.localPosition) * 0.066f;//15
            for (int i = 0; i < 15; i++)
            {
                trans.Translate(Direction * step);
                yield return null;
            }
            trans.localPosition = newPos;
        }

        /// <summary>
        /// Swaps which couple team stands in front. It ignores showtime, a finished song, a color
        /// that already leads, and dances with fewer than three dancers, since the move reads both
        /// slots of each team.
        /// </summary>
        private void UpdateCouplePlayerPos(JallaRa.ERoomTeamColor teamColor)
        {
            if (CameraCtrl.State == DanceCameraControl.eDanceCameraState.ShowTime || m_isSongEnd || teamColor == winTeamColor || dancers.Count < 3)
            {
                return;
            }
            winTeamColor = teamColor;
            //调换两队位置  
            UICoroutine.uiCoroutine.StartCoroutine(StartChangeWinTeamPos(winTeamColor));
        }

        /// <summary>
        /// Over 15 frames the leading team moves 0.12 forward and the other team 0.12 back, 1.8
        /// units in total. Each frame reads the winTeamColor field, not the parameter.
        /// </summary>
        private IEnumerator StartChangeWinTeamPos(JallaRa.ERoomTeamColor teamColor)
        {
            for (int i = 0; i < 15; ++i)
            {
                if (winTeamColor == ERoomTeamColor.ERoomTeamColor_Red)
                {
                    dancers[redTeamIndex[0]].ModelTrans.localPosition += Vector3.forward * 0.12f;
                    dancers[redTeamIndex[1]].ModelTrans.localPosition += Vector3.forward * 0.12f;
                    dancers[blueTeamIndex[0]].ModelTrans.localPosition += Vector3.back * 0.12f;
                    dancers[blueTeamIndex[1]].ModelTrans.localPosition += Vector3.back * 0.12f;
                }
                else
                {
                    dancers[redTeamIndex[0]].ModelTrans.localPosition += Vector3.back * 0.12f;
                    dancers[redTeamIndex[1]].ModelTrans.localPosition += Vector3.back * 0.12f;
                    dancers[blueTeamIndex[0]].ModelTrans.localPosition += Vector3.forward * 0.12f;
                    dancers[blueTeamIndex[1]].ModelTrans.localPosition += Vector3.forward * 0.12f;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Index 0 and counts below 2 stand at the origin. There are fixed tables for 2 or 3, 4 and
        /// 5 dancers, and any other case falls through to (-0.8, 0, -2). For example, count 4 with
        /// index 3 gives (0.8, 0, -2), and count 6 with index 1 gives (-0.8, 0, -2).
        /// </summary>
        private Vector3 GetRankPos(int index, int count)
        {
            if (index == 0 || count < 2)
            {
                return Vector3.zero;
            }
            if (count == 3 || count == 2)
            {
                if (index == 1)
                {
                    return new Vector3(1.7f, 0, -1);
                }
                else if (index == 2)
                {
                    return new Vector3(-1.7f, 0, -1);
                }
            }
            else if (count == 4)
            {
                if (index == 1)
                {
                    return new Vector3(2, 0, -1);
                }
                else if (index == 2)
                {
                    return new Vector3(-1.2f, 0, -1);
                }
                else if (index == 3)
                {
                    return new Vector3(0.8f, 0, -2);
                }
            }
            else if (count == 5)
            {
                if (index == 1)
                {
                    return new Vector3(1.7f, 0, -1);
                }
                else if (index == 2)
                {
                    return new Vector3(-1.7f, 0, -1);
                }
                else if (index == 3)
                {
                    return new Vector3(0.8f, 0, -2);
                }
                else if (index == 4)
                {
                    return new Vector3(-0.8f, 0, -2);
                }
            }
            return new Vector3(-0.8f, 0, -2);
        }

        /// <summary>
        /// Every StarBoss slot sits at z -1.5, in front of which the boss stands at the origin. A
        /// single dancer goes to x 1.5, three dancers to 0.5, 2 and -1, and four or more to ±0.75
        /// and ±2.25, with index 3 and above sharing -2.25.
        /// </summary>
        private Vector3 GetDancerPosByStarBoss(int index, int dancerCount)
        {
            if (dancerCount == 1)
            {
                return new Vector3(1.5f, 0, 0);
            }
            else if (dancerCount == 2)
            {
                if (index == 0)
                {
                    return new Vector3(0.75f, 0, -1.5f);
                }
                else
                {
                    return new Vector3(-0.75f, 0, -1.5f);
                }
            }
            else if (dancerCount == 3)
            {
                if (index == 0)
                {
                    return new Vector3(0.5f, 0, -1.5f);
                }
                else if (index == 1)
                {
                    return new Vector3(2f, 0, -1.5f);
                }
                else
                {
                    return new Vector3(-1f, 0, -1.5f);
                }
            }
            if (index == 0)
            {
                return new Vector3(0.75f, 0, -1.5f);
            }
            else if (index == 1)
            {
                return new Vector3(-0.75f, 0, -1.5f);
            }
            else if (index == 2)
            {
                return new Vector3(2.25f, 0, -1.5f);
            }
            else
            {
                return new Vector3(-2.25f, 0, -1.5f);
            }
        }

        /// <summary>
        /// In StarBoss mode it collects one foot transform per dancer, the baby's foot bone or the
        /// player's FootTrans, and waits for the boss effect callback. Every other mode finishes
        /// this step at once.
        /// </summary>
        protected virtual void LoadBossEffect()
        {
            if (danceType == eDanceGameType.StarBoss)
            {
                starBossCtrl.InitData();
                isLoadBossEffect = false;
                List<Transform> footList = new List<Transform>();
                for (int i = 0; i < dancers.Count; i++)
                {
                    if (dancers[i].IsBabyModel)
                    {
                        footList.Add(dancers[i].baby.GetFootBone());
                    }
                    else
                    {
                        footList.Add(dancers[i].player.FootTrans);
                    }
                }

                starBossCtrl.InitBossEffect(bossCtrl.player, footList , OnLoadBossEffFinish);
            }
            else
            {
                isLoadBossEffect = true;
            }
        }

        /// <summary>
        /// 加载boss结束
        /// </summary>
        protected virtual void OnLoadBossEffFinish()
        {
            isLoadBossEffect = true;
        }

        /// <summary>
        /// Registers the two loading listeners that LoadAsset waits on later. It does not set
        /// isLoadUI, which is left to the subclass.
        /// </summary>
        protected virtual void LoadUI()
        {
            isFinishLoading = false;
            isFullLoading = false;
            Messenger.AddListener("FinishLoading", OnFinishLoading);
            Messenger.AddListener("FullLoading", OnFullLoading);
        }

        protected virtual void LoadExtra()
        {

        }

        /// <summary>
        /// Each of these listeners removes itself on its first call, so a repeated message does not
        /// reach it again.
        /// </summary>
        private void OnFinishLoading()
        {
            Messenger.RemoveListener("FinishLoading", OnFinishLoading);
            isFinishLoading = true;
        }

        private void OnFullLoading()
        {
            Messenger.RemoveListener("FullLoading", OnFullLoading);
            isFullLoading = true;
        }

        /// <summary>
        /// The guide toggles the track: on plays the BGM and starts every dancer, off stops it and
        /// returns the dancers to idle.
        /// </summary>
        private void OnShowGuideAudioDacne(bool isOpen)
        {
            if (isOpen)
            {
                AudioManager.PlayAudio(musicData.Name, eAudioChannel.BGM);
                for (int i = 0; i < dancers.Count; ++i)
                {
                    dancers[i].BeginDance();
                }
            }
            else
            {
                AudioManager.Stop(eAudioChannel.BGM);
                for (int i = 0; i < dancers.Count; ++i)
                {
                    dancers[i].playerDanceCtrl.SetIdleState();
                }
            }
        }

        /// <summary>
        /// isOpenVote and isStartDancing are passed by value when the show is created. A start
        /// notice that arrives later reaches the show through OnStartDancing.
        /// </summary>
        protected virtual void LoadOpeningShow()
        {
            openingShowCtrl = new OpeningShowController();
            openingShowCtrl.Init(isOpenVote, DanceRoot, dancers, isStartDancing, OnLoadOpeningShowFinish);
        }

        protected virtual void OnLoadOpeningShowFinish()
        {
            isOpeningShow = true;
        }

        /// <summary>
        /// Resets the round's result and time-expiry latch, switches faces to dance emotions,
        /// closes the opening show and removes players who left during loading. It then places the
        /// dancers by mode and starts the camera and the BGM.
        /// </summary>
        protected virtual void BeginGame()
        {
            isTimeExpiresBool = false;
            mineDanceResult = eDanceResult.AP;
            SetIsUseDanceEmotion(true);
            isBeginDancing = true;

            if (openingShowCtrl != null)
            {
                openingShowCtrl.Close();
                openingShowCtrl = null;
            }

            //这里先删除没来的人
            DeleteQuitHalfwayPlayer();

            //放烟花之类
            if (danceType == eDanceGameType.StarBoss)
            {
                // StarBoss dancers take rank slots 1 to count out of count + 1, which leaves slot
                // 0 for the boss. With two dancers, they stand at (1.7, 0, -1) and (-1.7, 0, -1).
                starBossCtrl.ShowBossEnterEffect();
                for (int i = 0, count = dancers.Count; i < count; i++)
                {
                    dancers[i].ModelTrans.localPosition = GetRankPos(i + 1, count + 1);
                    dancers[i].BeginDance();
                }
            }
            else
            {
                Messenger.Broadcast("DanceShowLight");
                // Outside StarBoss, placing the dancers and starting them happens 0.4 s later in
                // StartUpdatePlayerPos.
                UICoroutine.uiCoroutine.StartCoroutine(StartUpdatePlayerPos());
                if (isDanceOnlyMine)
                {
                    Messenger.Broadcast("DanceShowNPCToggle");
                }
            }
            CameraBeginMove();

            // Music starts last, after positions and camera are set up.
            AudioManager.PlayAudio(musicData.Name, eAudioChannel.BGM);//开始播放主音轨
        }

        /// <summary>
        /// 延时更新玩家位置
        /// </summary>
        /// <returns></returns>
        private IEnumerator StartUpdatePlayerPos()
        {
            // After the delay, non-couple dancers move to the slot of their rank index. In
            // four-player couple dances the leading team steps 0.5 forward and the other team 1.3
            // back.
            yield return new WaitForSeconds(0.4f);
            for (int i = 0, count = dancers.Count; i < count; i++)
            {
                if (!IsCoupleDance)
                {
                    dancers[i].ModelTrans.localPosition = GetRankPos(dancers[i].playerData.danceRoleRankIndex, count);
                }
                dancers[i].BeginDance();
            }
            if (IsCoupleDance && dancers.Count > 2)
            {
                if (winTeamColor == JallaRa.ERoomTeamColor.ERoomTeamColor_Blue)
                {
                    dancers[blueTeamIndex[0]].ModelTrans.localPosition += Vector3.forward * 0.5f;
                    dancers[blueTeamIndex[1]].ModelTrans.localPosition += Vector3.forward * 0.5f;
                    dancers[redTeamIndex[0]].ModelTrans.localPosition += Vector3.back * 1.3f;
                    dancers[redTeamIndex[1]].ModelTrans.localPosition += Vector3.back * 1.3f;
                }
                else
                {
                    dancers[redTeamIndex[0]].ModelTrans.localPosition += Vector3.forward * 0.5f;
                    dancers[redTeamIndex[1]].ModelTrans.localPosition += Vector3.forward * 0.5f;
                    dancers[blueTeamIndex[0]].ModelTrans.localPosition += Vector3.back * 1.3f;
                    dancers[blueTeamIndex[1]].ModelTrans.localPosition += Vector3.back * 1.3f;
                }
            }

            // NPCs added to a solo dance go below the stage when the NPC setting is off.
            if (isDanceOnlyMine && CSingleton<ClientSetting>.Singleton.IsOpenNpc == false)
            {
                HideNpc();
            }
        }

        /// <summary>
        /// Free camera movement starts, and then camera control is turned off for couple and baby
        /// dances.
        /// </summary>
        protected virtual void CameraBeginMove()
        {
            CameraCtrl.BeginFreeMove();
            if (IsCoupleDance == true || HasBabyDancer )   //品牌舞
            {
                CameraCtrl.EnableCameraMove(false);
            }
        }

        /// <summary>
        /// The local player's own ID is never queued. Before BeginGame the ID only waits in the
        /// queue; LoadAsset and BeginGame remove it later.
        /// </summary>
        protected virtual void OnQuitHalfwayPlayer(uint quitPlayerID)
        {
            if (!delPlayerIDs.Contains(quitPlayerID) && quitPlayerID != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                delPlayerIDs.Add(quitPlayerID);
            }

            if (isBeginDancing)
            {
                DeleteQuitHalfwayPlayer();
            }
        }

        /// <summary>
        /// Same queueing as a quit, but the kick list is taken as given, including the local
        /// player's ID.
        /// </summary>
        protected virtual void OnDancingKickPlayer(List<uint> delList)
        {
            for (int i = 0; i < delList.Count; i++)
            {
                if (!delPlayerIDs.Contains(delList[i]))
                {
                    delPlayerIDs.Add(delList[i]);
                }
            }

            if (isBeginDancing)
            {
                DeleteQuitHalfwayPlayer();
            }
        }

        /// <summary>
        /// Couple dances skip removal entirely. For each queued ID found among the dancers, it
        /// records the name, hides the foot effect, drops the emotion controller and destroys and
        /// removes the dancer. Then it finds selfIndex again, shows one tip listing the names, and
        /// ends the dance if only NPCs remain.
        /// </summary>
        protected virtual void DeleteQuitHalfwayPlayer()
        {
            //不删除双人舞的token
            if (IsCoupleDance == true)
            {
                return;
            }

            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < delPlayerIDs.Count; i++)
            {
                int index = dancers.FindIndex((DancerController data) =>
                {
                    return data.playerData.roleId == delPlayerIDs[i];
                });

                if (index < 0)
                {
                    Debug.LogError("DeleteQuitHalfwayPlayer Not Find RoleID:" + delPlayerIDs[i]);
                    continue;
                }
                stringBuilder.Append(dancers[index].playerData.roleName);
                stringBuilder.Append(",");

                //删除足迹
                FootEffCtrl.OnHideFootEff(delPlayerIDs[i]);

                for (int j = 0; j < listEmotionCtrl.Count; ++j)
                {
                    if (listEmotionCtrl[j].character.Equals(dancers[index].player))
                    {
                        listEmotionCtrl.RemoveAt(j);
                        break;
                    }
                }

                if (firstPlayer == dancers[index])
                {
                    firstPlayer = null;
                }

                dancers[index].Destroy();
                dancers.RemoveAt(index);
                //排名后移
                for (int j = index; j < dancers.Count; j++)
                {
                    if (dancers[j].playerData.danceRoleRankIndex != 0)
                    {
                        dancers[j].playerData.danceRoleRankIndex--;
                    }
                }
            }
            // selfIndex becomes -1 if the local player was removed, and Player then falls back to
            // firstPlayer.
            selfIndex = dancers.FindIndex((DancerController data) =>
            {
                return data.playerData.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            });
            delPlayerIDs.Clear();
            if (stringBuilder.Length > 0)
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("玩家 {0}退出房间！"), stringBuilder.ToString()));
            }

            //如果已经没有玩家了 那么需要做退出房间
            bool isFinishDance = true;
            for (int i = 0; i < dancers.Count; ++i)
            {
                if (dancers[i].playerData.isNpc == false)
                {
                    isFinishDance = false;
                    break;
                }
            }
            // With no human dancer left, the dance module is asked to finish.
            if (isFinishDance)
            {
                AppInterface.DanceModule.FinishDance();
                return;
            }
        }

        /// <summary>
        /// When the song of an idol dance has ended, the quit is deferred until Dispose. Any other
        /// case quits at once.
        /// </summary>
        protected virtual void QuitRoomSuc(GameMsg_S2C_QuitRoomSuc res)
        {
            m_roomQuitType = res.m_nQuitType;
            if (m_isSongEnd && IsIdolDance())
            {
                m_isDestroyWaitRoom = true;
                return;
            }
            QuitRoom();
        }
        /// <summary>
        /// Stops every coroutine on the shared UI host, including loading, dancer moves and the
        /// settlement wait. It then finishes the dance, and outside idol dances it loads the world
        /// UI.
        /// </summary>
        private void QuitRoom()
        {
            m_isDestroyWaitRoom = false;
            if (m_roomQuitType != ERoomQuitType.ERoomQuitType_Active && IsIdolDance() == false)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(m_roomQuitType.ToString()));
            }

            // With this cleared, GoBack and the idol branches of Dispose do not return to the
            // waiting room.
            isGoBackWaitRoom = false;

            //销毁协程
            UICoroutine.uiCoroutine.StopAllCoroutines();
            AppInterface.DanceModule.FinishDance();
            if (IsIdolDance() == false)
            {
                //从舞蹈房间出来，都要直接回到世界地图
                CSingleton<GameLogic>.Singleton.LoadWorldUI();
            }
        }

        /// <summary>
        /// Matches the dancer by room position and projects its model into screen space with the
        /// dance camera. If no dancer has that position, it returns the zero vector.
        /// </summary>
        public virtual Vector3 GetPlayerPosByScreenPoint(int pos)
        {
            for (int i = 0, count = dancers.Count; i < count; i++)
            {
                if (dancers[i].playerData.rolePos == pos)
                {
                    return danceCamera.WorldToScreenPoint
                    (
                        dancers[i].ModelTrans.position
                    );
                }
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Merges entries by item ID by adding counts to the first entry seen for each ID; that
        /// entry belongs to the caller's list and is changed in place. For example, (5 ×2), (7 ×1),
        /// (5 ×3) become (5 ×5) and (7 ×1), in the dictionary's enumeration order.
        /// </summary>
        protected virtual void refreshRoomReward(List<RewardItemElem> _rewardList)
        {
            RewardList.Clear();
            Dictionary<uint, RewardItemElem> dic = new Dictionary<uint, RewardItemElem>();
            for (int i = 0; i < _rewardList.Count; i++)
            {
                if (dic.ContainsKey(_rewardList[i].m_nItemID))
                {
                    dic[_rewardList[i].m_nItemID].m_nCount += _rewardList[i].m_nCount;
                }
                else
                {
                    dic[_rewardList[i].m_nItemID] = _rewardList[i];
                }
            }

            RewardList.AddRange(dic.Values);
        }

        public bool IsBeatTarget
        {
            get
            {
                return isBeatTarget;
            }
        }
        /// <summary>
        /// Set once per session by the server push. It is not cleared in this class.
        /// </summary>
        private void OnPushDancingBeatTheTarget()
        {
            isBeatTarget = true;
        }

        /// <summary>
        /// Records entry so LoadAsset can continue, and keeps the vote flag for the opening show.
        /// </summary>
        protected void OnEnterDancingScene(bool isOpenVote)
        {
            isEnterDancing = true;
            this.isOpenVote = isOpenVote;
        }

        /// <summary>
        /// Only the first start notice counts, and it reaches the opening show if the show already
        /// exists.
        /// </summary>
        private void OnStartDancing()
        {
            if (isStartDancing == false)
            {
                isStartDancing = true;

                if (openingShowCtrl != null)
                {
                    //开启投票开启开始统计
                    openingShowCtrl.StartDancing();
                }
            }
        }

        /// <summary>
        /// Ends the showtime controller, hands face control back to the characters, works out the
        /// win, grade and rewards for the local player, plays the end animations and opens
        /// settlement after a delay.
        /// </summary>
        protected virtual void OnEndDancing(List<DancingResult> list)
        {
            if (showTimeCtrl != null)
            {
                showTimeCtrl.Destroy();
                showTimeCtrl = null;
            }
            m_isSongEnd = true;
            SetIsUseDanceEmotion(false); //通知表情结束

            bool isWin = false;
            uint gold = 0;
            uint exp = 0;
            uint oldFightScore = 0;
            uint newFightScore = 0;
            uint dailyGold = 0;
            uint dailyExp = 0;
            uint dailyCouple = 0;
            int score = 0;
            eSettlementLevel grade = eSettlementLevel.None;

            if (danceType == eDanceGameType.StarBoss)
            {
                if (IsBeatTarget)
                {
                    isWin = true;
                }
            }
            //偶像打擂、通告  如果打分obj达标也给赢 
            if (danceType == eDanceGameType.IdolNotice)
            {
                if (CSingleton<ClientIdol>.Singleton.noticeScore / list.Count >= CSingleton<ClientIdol>.Singleton.targetScore)
                {
                    isWin = true;
                }
            }
            else if (danceType == eDanceGameType.IdolRoadDance)
            {
                if (IsBeatTarget)
                {
                    isWin = true;
                }
            }

            List<SettlementPlayer> settlementPlayers = new List<SettlementPlayer>();

            Messenger.Broadcast("DanceEndResult");
            bool isBlueWin = false;
            ExpAdditionInfo m_ExpAdditionInfo = null;
            SettlementInfo info;
            // Outside PvP, the local player's row supplies gold, experience, fight score, grade
            // and daily gains, and first place wins only in Common mode. Rows whose role is not in
            // DancePlayerDataList are logged and left out of settlement.
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType != ClientData.CreateRoomType.PVP)
            {
                for (int i = 0, count = list.Count; i < count; i++)
                {
                    DancingResult data = list[i];
                    if (data.m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                    {
                        m_ExpAdditionInfo = data.m_ExpAdditionInfo;
                        if (data.m_nPlace == 1 && danceType == eDanceGameType.Common)
                        {
                            isWin = true;
                        }
                        gold = (uint)data.m_nGold;
                        exp = data.m_nExp;
                        oldFightScore = data.m_nOldFightscore;
                        newFightScore = data.m_nNewFightscore;
                        score = data.m_nMark;
                        grade = (eSettlementLevel)data.m_nGrade;
                        dailyGold = data.m_nDailyGold;
                        dailyExp = data.m_nDailyExp;
                        dailyCouple = data.m_nDailyIntimacy;
                    }
                    int tempIndex = danceParam.DancePlayerDataList.FindIndex(p => { return p.roleId == data.m_nRoleID; });
                    if (tempIndex < 0)
                    {
                        Debug.Log("result not find roleID: " + data.m_nRoleID);
                        continue;
                    }
                    SettlementPlayer item = new SettlementPlayer(data, danceParam.DancePlayerDataList[tempIndex].sextype, danceParam.DancePlayerDataList[tempIndex].roleName);
                    item.playerData = danceParam.DancePlayerDataList[tempIndex];
                    settlementPlayers.Add(item);

                    // The team color of the first-place row decides isBlueWin, which drives the
                    // couple end animations.
                    if (data.m_nPlace == 1)
                    {
                        isBlueWin = (danceParam.DancePlayerDataList[tempIndex].TeamColor == ERoomTeamColor.ERoomTeamColor_Blue);
                    }
                }
            }
            else
            {
                // PvP builds the same settlement rows, but leaves gold, experience and daily
                // values at zero.
                PVPResult(list, out list, out isWin, out grade, out score, out isBlueWin, out settlementPlayers);
            }

            //巅峰赛只有S和ss算赢
            if (danceType == eDanceGameType.PeakMatch)
            {
                // In peak matches the result depends only on the grade, which wins when it is at
                // or below S in the enum's order.
                isWin = (grade <= eSettlementLevel.S);
            }
            // PlayEndAnim sorts the list in place, so after this call the list is in place order.
            PlayEndAnim(list, isBlueWin);

            info = new SettlementInfo(isWin, grade, gold, exp, oldFightScore, newFightScore, RewardList, settlementPlayers);
            info.dailyExp = dailyExp;
            info.dailyGold = dailyGold;
            info.dailyCouple = dailyCouple;
            info.musicData = musicData;
            info.isCoupleDance = IsCoupleDance;
            info.m_ExpAdditionInfo = m_ExpAdditionInfo;
            OpenSettlementWnd(info);
        }

        /// <summary>
        /// Same row building as the non-PvP path, without rewards. The output list is the same list
        /// that was passed in.
        /// </summary>
        private void PVPResult(List<DancingResult> list, out List<DancingResult> _outlist, out bool isWin, out eSettlementLevel selfLevel, out int selfscore, out bool isBlueWin, out List<SettlementPlayer> otherSettlementPlayers)
        {
            isWin = false;
            selfLevel = eSettlementLevel.None;
            selfscore = 0;
            isBlueWin = false;
            otherSettlementPlayers = new List<SettlementPlayer>();


            List<DancingResult> otherlist = new List<DancingResult>();
            var dancingPlayerList = CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo.listPlayer;
            for (int i = 0, b = list.Count; i < b; i++)
            {
                DancingResult data = list[i];
                if (data.m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                {

                    if (data.m_nPlace == 1 && danceType == eDanceGameType.Common)
                    {
                        isWin = true;
                    }
                    selfLevel = (eSettlementLevel)data.m_nGrade;
                    selfscore = data.m_nMark;
                }
                int tempIndex = danceParam.DancePlayerDataList.FindIndex(p => { return p.roleId == data.m_nRoleID; });
                if (tempIndex < 0)
                {
                    Debug.Log("result not find roleID: " + data.m_nRoleID);
                    continue;
                }
                SettlementPlayer item = new SettlementPlayer(data, danceParam.DancePlayerDataList[tempIndex].sextype, danceParam.DancePlayerDataList[tempIndex].roleName);
                item.playerData = danceParam.DancePlayerDataList[tempIndex];
                otherSettlementPlayers.Add(item);

                if (data.m_nPlace == 1)
                {
                    isBlueWin = (danceParam.DancePlayerDataList[tempIndex].TeamColor == ERoomTeamColor.ERoomTeamColor_Blue);
                }
            }
            _outlist = list;
        }

        protected virtual void OpenSettlementWnd(SettlementInfo info)
        {
            UICoroutine.uiCoroutine.StartCoroutine(OpenSettlementWndWait(info));
        }


        /// <summary>
        /// The settlement window opens 3 s after the result. PvP rooms use the casual battle
        /// settlement layout.
        /// </summary>
        private IEnumerator OpenSettlementWndWait(SettlementInfo info)
        {
            yield return new WaitForSeconds(3);
           
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.PVP)
            {
                UIManager.ShowUISync(UIFlag.ui_settlement, UIFlag.ui_casual_battle_settlement, UIFlag.none, false, info, UIFlag.none);
            }
            else
            {
                UIManager.ShowUISync(UIFlag.ui_settlement, UIFlag.none, info, UIFlag.ui_dance);
            }
        }

        /// <summary>
        /// Sorts results by place and plays one end animation per figure. In StarBoss the winning
        /// side celebrates and the other congratulates. In couple dances each dancer's team color
        /// is compared with isBlueWin and even or odd indexes pick the left or right clip. In every
        /// other mode only the top-placed role celebrates.
        /// </summary>
        protected virtual void PlayEndAnim(List<DancingResult> list, bool isBlueWin = false)
        {
            list.Sort((DancingResult a, DancingResult b) =>
            {
                return a.m_nPlace.CompareTo(b.m_nPlace);
            } );
            if (danceType == eDanceGameType.StarBoss)
            {
                if (IsBeatTarget)
                {
                    for (int i = 0, count = dancers.Count; i < count; i++)
                    {
                        if (dancers[i].playerData.roleId == list[0].m_nRoleID)
                        {
                            dancers[i].PlayDanceOnceAnim("xm_shengli");
                        }
                        else
                        {
                            dancers[i].PlayDanceOnceAnim("zhuhe");
                        }
                    }

                    bossCtrl.PlayDanceOnceAnim("zhuhe");
                }
                else
                {
                    bossCtrl.PlayDanceOnceAnim("xm_shengli");
                    for (int i = 0, count = dancers.Count; i < count; i++)
                    {
                        dancers[i].PlayDanceOnceAnim("zhuhe");
                    }
                }
            }
            else if (IsCoupleDance)
            {
                for (int i = 0, count = dancers.Count; i < count; i++)
                {
                    if ((dancers[i].playerData.TeamColor == ERoomTeamColor.ERoomTeamColor_Blue && isBlueWin) || (dancers[i].playerData.TeamColor == ERoomTeamColor.ERoomTeamColor_Red && isBlueWin == false))
                    {
                        if (i % 2 == 0)
                        {
                            dancers[i].PlayDanceOnceAnim("qinglv_shengli_L");
                        }
                        else
                        {
                            dancers[i].PlayDanceOnceAnim("qinglv_shengli_R");
                        }
                    }
                    else
                    {
                        if (i % 2 == 0)
                        {
                            dancers[i].PlayDanceOnceAnim("qinglv_shibai_L");
                        }
                        else
                        {
                            dancers[i].PlayDanceOnceAnim("qinglv_shibai_R");
                        }
                    }
                }
            }
            else
            {
                for (int i = 0, count = dancers.Count; i < count; i++)
                {
                    if (dancers[i].playerData.roleId == list[0].m_nRoleID)
                    {
                        dancers[i].PlayDanceOnceAnim("xm_shengli");
                    }
                    else
                    {
                        dancers[i].PlayDanceOnceAnim("zhuhe");
                    }
                }
            }
        }

        /// <summary>
        /// Moves hidden NPCs 500 up and HideNpc moves them 500 down. The y -1 threshold means a
        /// repeated call does not move the same NPC twice.
        /// </summary>
        private void ShowNpc()
        {
            for (int i = 0, count = dancers.Count; i < count; i++)
            {
                if (dancers[i].playerData.isNpc && dancers[i].ModelTrans.localPosition.y < -1f)
                {
                    dancers[i].ModelTrans.localPosition = dancers[i].ModelTrans.localPosition + Vector3.up * 500;
                }
            }
        }

        private void HideNpc()
        {
            for (int i = 0, count = dancers.Count; i < count; i++)
            {
                if (dancers[i].playerData.isNpc && dancers[i].ModelTrans.localPosition.y > -1f)
                {
                    dancers[i].ModelTrans.localPosition = dancers[i].ModelTrans.localPosition + Vector3.down * 500;
                }
            }
        }

        /// <summary>
        /// Stores which UI the world window should open after leaving the room.
        /// </summary>
        private void QuitRoomNeedOpenModule(UIFlag flag)
        {
            UI_WorldWnd.SetNeedOpenUI(flag);
        }

        /// <summary>
        /// Tears the session down. When an idol quit was deferred, it only runs QuitRoom and
        /// returns. QuitRoom clears m_isDestroyWaitRoom first, so a later call does the full
        /// release below.
        /// </summary>
        public virtual void Dispose()
        {
            if (loadUICoroutine != null)
            {
                // loadUICoroutine is stopped on GameDefine.Mono, so a subclass has to start it on
                // that host for this to take effect.
                GameDefine.Mono.StopCoroutine(loadUICoroutine);
                loadUICoroutine = null;
            }

            if (m_isDestroyWaitRoom)
            {
                QuitRoom();
                return;
            }
            Messenger<bool>.Broadcast("IsOpenMarqueeUI", true);
            AudioManager.Dispose();
            isDanceEnd = true;
            if (starBossCtrl != null)
            {
                starBossCtrl.Dispose();
            }
            RemoveMessenger();
            if (showTimeCtrl != null)
            {
                showTimeCtrl.Destroy();
            }
            showTimeCtrl = null;
            if (FootEffCtrl != null)
            {
                FootEffCtrl.Destroy();
            }
            FootEffCtrl = null;
            if (CameraCtrl != null)
            {
                CameraCtrl.Destroy();
            }
            if (null != lightObject)
            {
                UnityEngine.Object.DestroyImmediate(lightObject);
            }

            // Destroys every dancer model and then the boss. The boss exists only in StarBoss
            // mode.
            for (int i = 0; i < dancers.Count; ++i)
            {
                dancers[i].Destroy();
            }
            dancers.Clear();

            if (danceType == eDanceGameType.StarBoss)
            {
                bossCtrl.Destroy();
            }
            bossCtrl = null;

            if (renderTextureAsset != null)
            {
                renderTextureAsset.Destroy();
                renderTextureAsset = null;
            }
            if (renderTextureCamera != null)
            {
                renderTextureCamera.targetTexture = null;
            }
            
            if (stageObj != null)
            {
                UnityEngine.Object.Destroy(stageObj);
            }
            // Detaches the render targets of the cameras in the stage prefab before the asset is
            // released.
            if (stageAsset != null)
            {
                if (stageAsset.Prefab != null)
                {
                    Camera[] cameras = ((GameObject)(stageAsset.Prefab)).transform.GetComponentsInChildren<Camera>();
                    for (int i = 0; i < cameras.Length; i++)
                    {
                        if (cameras[i].targetTexture != null)
                        {
                            cameras[i].targetTexture = null;
                        }
                    }
                }

                stageAsset.Destroy();
            }

            animClipDic.Clear();
            foreach (AnimAssetItem item in animClipAssetDic.Values)
            {
                item.Destroy();
            }
            animClipAssetDic.Clear();

            animDataDic.Clear();
            foreach (DanceAnimAssetItem item in animDataAssetDic.Values)
            {
                item.Destroy();
            }

            if (emotionAsset != null)
            {
                emotionDataList.Clear();
                emotionAsset.Destroy();
                emotionAsset = null;
            }

            var enumerator6 = playerAnimItemAssetDic.GetEnumerator();
            while (enumerator6.MoveNext())
            {
                enumerator6.Current.Value.Destroy();
            }

            playerAnimItemAssetDic.Clear();

            var enumerator7 = babyAnimItemAssetDic.GetEnumerator();
            while (enumerator7.MoveNext())
            {
                enumerator7.Current.Value.Destroy();
            }

            babyAnimItemAssetDic.Clear();

            // The BGM is stopped and the track removed by name before musicData is cleared,
            // because the name comes from it.
            AudioManager.Stop(eAudioChannel.BGM);
            AudioManager.DeleteAudio(musicData.Name);
            musicData = null;
            if (musicDataAsset != null)
            {
                musicDataAsset.Destroy();
            }

            // Navigation happens only when the client is still connected. GoBack runs first, and
            // then idol dances choose their own destination.
            if (CSingleton<ReStartGame>.Singleton.IsDisconnection == false)
            {
                GoBack();
                AppInterface.BGMModule.GetBGM().SetDataState(true);
                //从偶像房间回到偶像场景
                if (IsIdolDance())
                {
                    // If the idol group was dismissed or the player removed, the client goes
                    // straight to the world UI. Notice and road dances return to the waiting room
                    // unless a quit cleared isGoBackWaitRoom, and other idol dances reopen the
                    // compete or playoff window by compete state.
                    if (CSingleton<ClientIdol>.Singleton.isGroupDismiss || CSingleton<ClientIdol>.Singleton.isBeRemovedGroup)
                    {
                        UI_WorldWnd.SetNeedOpenUI(UIFlag.none);
                        CSingleton<GameLogic>.Singleton.LoadWorldUI();
                        return;
                    }
                    else if (danceType == eDanceGameType.IdolNotice)
                    {
                        if (isGoBackWaitRoom == false)
                        {
                            CSingleton<ClientIdol>.Singleton.isOtherSceneToIdolScene = true;
                            //从偶像房间出来是要进偶像场的
                            CSingleton<GameLogic>.Singleton.LoadWorldUI();
                        }
                        else
                        {
                            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GoBackWaiRoom();
                        }
                    }
                    else if (danceType == eDanceGameType.IdolRoadDance)
                    {
                        if (isGoBackWaitRoom == false)
                        {
                            CSingleton<ClientIdol>.Singleton.isOtherSceneToIdolRoad = true;
                            CSingleton<GameLogic>.Singleton.LoadWorldUI();

                        }
                        else
                        {
                            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GoBackWaiRoom();
                        }
                    }
                    else//偶像打擂、偶像活动回到当前的界面
                    {
                        if (CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.SignUp || CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.Compete || CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.CompeteEnd)
                        {

                            UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_idol_compete);
                            CSingleton<GameLogic>.Singleton.LoadWorldUI();
                        }
                        else
                        {
                            UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_idol_playoff);
                            CSingleton<GameLogic>.Singleton.LoadWorldUI();
                        }

                    }
                }
            }
           
            // Unloading the dance package here mirrors the unload at the start of LoadAsset.
            YooAssetLoadAot.Single.UnloadAllAssets(PackageType.Dance);
            Resources.UnloadUnusedAssets();
        }
        /// <summary>
        /// For the listed room types, the client returns to the waiting room unless a quit cleared
        /// isGoBackWaitRoom or the dance is an idol dance. PvP reloads the world UI and requests a
        /// new team of the same type, and dance group rooms go to the regiment start window.
        /// </summary>
        protected virtual void GoBack()
        {
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.Normal ||
                CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.Meet ||
                 CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.StarSignRoom ||
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.DanceCompanyWar ||
             CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.Hoom_Room ||
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.HomeCourtyard)
            {
                if (isGoBackWaitRoom && !IsIdolDance())
                {
                    CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GoBackWaiRoom();
                    return;
                }
            }

            switch (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType)
            {
                case ClientData.CreateRoomType.PVP:
                    // The PvP type is read before the asynchronous world load, so the callback
                    // uses the value from this moment.
                    EPVPType pvpType = CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo.pvpTpye;
                    CSingleton<GameLogic>.Singleton.LoadWorldUIFromDance(true, delegate
                    {
                        UI_CasualBattleWnd.CreateView();
                        CSingleton<ClientCasualBattle>.Singleton.SendMsgPVPCreateTeam(pvpType);
                    });
                    break;
                case ClientData.CreateRoomType.DanceGroupRoom:
                    FetaBackToFetaStartWnd();
                    break;
            }

        }

        /// <summary>
        /// 战团舞81成绩后要返回战团界面
        /// </summary>
        private void FetaBackToFetaStartWnd()
        {
            //没有创建战团 退出到大厅
            if (CSingleton<ClientDanceRegiment>.Singleton.IsJoinDanceGroup == false)
            {
                return;
            }
            // Enters the regiment room with the regiment stage name, a fixed stage ID and the
            // extend string "OpenFetaStartWnd". Players not in a group return above and stay where
            // they are.
            RoomParam param = new RoomParam();
            param.m_StageName = ClientDanceRegiment.DanceGroupStageName;
            param.m_StageID = 60001;
            param.extend = new RoomParamExtend();
            param.extend.extend = "OpenFetaStartWnd";
            AppInterface.RoomModule.EnterRoom(Room.eRoomModel.DanceGroup, param);
        }

        /// <summary>
        /// True for the four idol types: compete, notice, playoff and road dance.
        /// </summary>
        public bool IsIdolDance()
        {
            if (danceType == eDanceGameType.IdolCompete || danceType == eDanceGameType.IdolNotice || danceType == eDanceGameType.IdolPlayoff || danceType == eDanceGameType.IdolRoadDance)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A successful start in a normal room while this client is in it ends the current dance
        /// and enters the next dance room at once.
        /// </summary>
        private void RoomStartDanceHandle(JallaRa.ERequestToStartRes res)
        {
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
            {
                if (res == JallaRa.ERequestToStartRes.ERequestToStartRes_Success && CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.Normal)  //房间舞
                {
                    AppInterface.DanceModule.FinishDance();
                    UI_WaiteRoomWnd.EnterDanceRoom();
                }
            }
        }

        /// <summary>
        /// 获取队伍的中心点
        /// </summary>
        public Vector3 GetTeamCenterPos(JallaRa.ERoomTeamColor teamColor)
        {
            // Midpoint of the first two recorded members of the team, in world space.
            if (teamColor == ERoomTeamColor.ERoomTeamColor_Blue)
            {
                return Vector3.Lerp(dancers[blueTeamIndex[0]].ModelTrans.position, dancers[blueTeamIndex[1]].ModelTrans.position, 0.5f);
            }
            return Vector3.Lerp(dancers[redTeamIndex[0]].ModelTrans.position, dancers[redTeamIndex[1]].ModelTrans.position, 0.5f);

        }
    }
}
