/*
 * Runs a party-island room on top of RoomBase. It subscribes to server notifications from the
 * ClientDreamIsLand singleton and to string-keyed Messenger events, and turns them into
 * animations, head-top icons, chair billboards, background and piano audio, seat rotation and gift
 * boxes on the local and remote RoomPlayer objects. Loading follows the base stages: the scene is
 * loaded, the stage object is taken from it and chair UI, audio and a fishing/NPC coroutine are
 * set up, five extra assets are counted down, then the windows open and current island state is
 * replayed. Update drives several timers for invite arrows, background-music restart, fishing
 * effects and fishing-area detection. Seat pivots, gift boxes, fishing colliders and a saved move
 * type for a deferred chair click are shared between handlers, and Dispose tears them all down.
 */
using Common;
using ClientData;
using Dance;
using Modules.UI; using UI = Modules.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using JallaRa;
using JallaRa.Network.Utility;
using Common.Messenger;
using static Common.CommonFunc;

namespace Room
{

    /// <summary>
    /// 双节狂欢派对
    /// </summary>
    public class DreamIsLandRoom : RoomBase, IWorldWideRoom
    {
        #region 动作和音效
        /// <summary>
        /// Animation name for the piano-playing pose; NotifyPerformMusic prepares and crossfades to
        /// it on whichever player the server reports as the pianist.
        /// </summary>
        public const string Anim_TanGangQin = "mhd_tangangqin";

        /// <summary>
        /// Both helpers are built in the constructor with a back-reference to this room; dlAssist
        /// is ticked from Update and receives the decoration light in LoadOtherComplete, while
        /// dlAudio owns the scene AudioSource and the table of audio names.
        /// </summary>
        private DreamIsLandAssist dlAssist;
        private DreamIsAudio dlAudio;
        /// <summary>
        /// While true, Update restarts the regular background track once the current clip runs out;
        /// piano, shark and link events set it false so their own tracks are not replaced.
        /// </summary>
        private bool dlIsShowBgm = false;

        /// <summary>
        /// Returns an entry of dlAudio's name list by position: Update uses 9 for the regular
        /// background track, OnBiteStart uses 10 and OnLinkStart uses 11.
        /// </summary>
        public string GetAudioName(int index)
        {
            return dlAudio.AudioSource[index];
        }

        public void PlayBgmAudio(string audio)
        {
            dlAudio.PlayBgmAudio(audio);
        }

        public void PlayEffectAudio(string audio)
        {
            dlAudio.PlayEffectAudio(audio);
        }

        /// <summary>
        /// Turning the background off clears the clip, which stops it; because the clip stays null,
        /// the next Update check after turning it back on sees clip == null and restarts track 9 at
        /// once.
        /// </summary>
        public void SetBgmState(bool isShowBgm)
        {
            dlIsShowBgm = isShowBgm;
            if (isShowBgm == false && dlAudio.SceneAudio != null)
            {
                //暂时停止播放
                dlAudio.SceneAudio.clip = null;
            }
        }
        #endregion
        /// <summary>
        /// Created in LoadStageComplete under RoomRoot; the stage object and the scene effect are
        /// parented here, and Dispose destroys it.
        /// </summary>
        public GameObject sceneRoot;
        /// <summary>
        /// Static so other code can tell the island is active without a room reference; Start sets
        /// it and Dispose clears it.
        /// </summary>
        public static bool InDreamIsLand;
        /// <summary>
        /// Seconds accumulated toward the 0.3 s refresh of invite icons and chair arrows in Update.
        /// </summary>
        private float cutDownTime = 0;
        /// <summary>
        /// Scene decoration effect: loaded in LoadOther, instantiated under sceneRoot in
        /// LoadOtherComplete and destroyed in Dispose.
        /// </summary>
        private Common.EffectAssetItem sceneEffectAsset;
        /// <summary>
        /// Parent for all gift box models, created on the first RefreshGift call and destroyed in
        /// Dispose.
        /// </summary>
        private GameObject m_giftRoot;
        /// <summary>
        /// The base receives the DreamIsLand model, and the two helpers are created before any
        /// lifecycle method can reach them.
        /// </summary>
        public DreamIsLandRoom()
            : base(eRoomModel.DreamIsLand)
        {
            dlAssist = new DreamIsLandAssist(this);
            dlAudio = new DreamIsAudio(this);
        }
        /// <summary>
        /// Gift box models keyed by the box index the server uses; entries are added in the
        /// asset-load callback of RefreshGift and removed when a box is opened.
        /// </summary>
        Dictionary<byte, GameObject> m_GiftBoxDic = new Dictionary<byte, GameObject>();
        /// <summary>
        /// Name billboard per gift box index; entries stay after a box opens and are overwritten
        /// when a new model is loaded for that index.
        /// </summary>
        Dictionary<byte, UI.UI_Billboard_ModelName> m_giftBoxUI = new Dictionary<byte, UI.UI_Billboard_ModelName>();
        /// <summary>
        /// Last gift id reported for each box index, where 0 means empty; CheckGiftBox sends this
        /// id back with the pick request.
        /// </summary>
        Dictionary<byte, uint> m_GiftBoxIDDic = new Dictionary<byte, uint>();
        /// <summary>
        /// One billboard per active chair, created in SetChairTopUI and handed back to the
        /// billboard pool in Dispose.
        /// </summary>
        List<Modules.UI.UI_Billboard_ChairTopUI> m_ChairTopUI = new List<UI.UI_Billboard_ChairTopUI>();
        /// <summary>
        /// Frame counter so the background end check runs only on every fifth frame.
        /// </summary>
        private int _counter = 0;
        /// <summary>
        /// Seconds accumulated toward the one-second fishing-area check.
        /// </summary>
        private float m_Time;
        /// <summary>
        /// Key of the fishing area the local player was last found in.
        /// </summary>
        private byte index;
        /// <summary>
        /// Seconds accumulated toward the ten-second replay of fishing-point effects.
        /// </summary>
        private float effecttimer;
        /// <summary>
        /// 区域字典
        /// </summary>
        Dictionary<byte, Collider> m_DicFishingArea = new Dictionary<byte, Collider>();

        /// <summary>
        /// 正在爬坐骑的玩家列表
        /// </summary>
        List<uint> IsRideVehiclePlayer = new List<uint>();

        #region 注册消息
        /// <summary>
        /// 屏幕截图打开，关闭相关
        /// </summary>
        public bool CloseTopUIOnScreenShot;
        /// <summary>
        /// Every subscription here needs a matching removal in RemoveMessage using the same method
        /// group, otherwise the singleton and Messenger keep calling into a disposed room.
        /// </summary>
        protected override void RegisterMessage()
        {
            base.RegisterMessage();
            //响亮回答
            CSingleton<ClientDreamIsLand>.Singleton.NotifyPullHands += NotifyPullHands;
            //开口吆喝
            CSingleton<ClientDreamIsLand>.Singleton.NotifySayHello += NotifySayHello;
            //互击掌
            CSingleton<ClientDreamIsLand>.Singleton.NotifyClapChoice += NotifyClapChoice;
            //通知状态改变
            CSingleton<ClientDreamIsLand>.Singleton.NotifyStateChange += NotifyStateChange;
            //点击主舞台 或玩家祈福
            Messenger<uint>.AddListener("OnClickDreamIslandStage", OnClickTopStage);
            //通知切换祈福状态
            CSingleton<ClientDreamIsLand>.Singleton.NotifySwitchKowtowState += NotifySwitchKowtowState;
            //进入房间刷新玩家状态称号
            CSingleton<ClientDreamIsLand>.Singleton.NotifyRoomPlayerInfo += NotifyRoomPlayerInfo;
            //主动祈福
            CSingleton<ClientDreamIsLand>.Singleton.BegRewardRes += OnBegRewardRes;
            //被动祈福
            CSingleton<ClientDreamIsLand>.Singleton.NotifyBegRewardRes += OnNotifyBegRewardRes;
            //闻风而至
            CSingleton<ClientDreamIsLand>.Singleton.NotifyBegRewardToAllRes += OnNotifyBegRewardToAllRes;
            //弹奏钢琴
            CSingleton<ClientDreamIsLand>.Singleton.NotifyPerformMusic += NotifyPerformMusic;
            //点击椅子
            Messenger<uint>.AddListener("OnClickDreamIslandChairUI", OnClickChairUI);
            //关停音效
            Messenger.AddListener(ClientData.ClientRoom.str_PlayerQuit_StopAudio, StopAudio);
            //椅子角度改变
            CSingleton<ClientDreamIsLand>.Singleton.NotifyInteractionAngleChange += OnNotifyInteractionAngleChange;
            // Resumes a chair click that CheckClickChair deferred while the move type changed to
            // walking.
            Messenger.AddListener("RefreshPlayerActionState", RefreshPlayerActionState);
            //鲨鱼
            CSingleton<ClientDreamIsLand>.Singleton.BiteStartRes += OnBiteStart;
            // The timeout path also ends the shark track by going through OnBiteEnd.
            CSingleton<ClientDreamIsLand>.Singleton.BiteExit += OnBiteExit;
            //终点连线
            CSingleton<ClientDreamIsLand>.Singleton.LandLinkStartRes += OnLinkStart;
            // Unlike the other link events, exit and speed changes arrive through Messenger rather
            // than the singleton.
            Messenger.AddListener("OnLandLinkExit", OnLinkExit);
            Messenger<float>.AddListener("OnLandLinkBgmSpeedChange", OnLinkSpeedChange);
            //调羹敲酒杯
            CSingleton<ClientDreamIsLand>.Singleton.SwitchBeg += OnSwitchBeg;
            //喝水相关
            CSingleton<ClientDreamIsLand>.Singleton.DrinkRes += OnDrinkRes;
            // DrinkRes answers the local player's own drink request; NotifyDrink reports a drink
            // at a furniture index and is resolved to a remote player.
            CSingleton<ClientDreamIsLand>.Singleton.NotifyDrink += OnNotifyDrink;
            //钓鱼
            Messenger<byte>.AddListener("LocalPlayerGoToFish", LocalPlayerMoveToFish);
            // Both fishing events come from UI through Messenger.
            Messenger.AddListener("LocalPlayerCancelFish", LocalPlayerCancelFish);
            //礼物
            CSingleton<ClientDreamIsLand>.Singleton.PickGiftRes += ShowGiftAnim;
            // GetGiftInfoRes delivers the whole box map after entering, while NotifyGiftInfo
            // updates one box.
            CSingleton<ClientDreamIsLand>.Singleton.GetGiftInfoRes += InitGift;
            // PickGiftRes above plays the opening animation for a picked box.
            CSingleton<ClientDreamIsLand>.Singleton.NotifyGiftInfo += RefreshGift;
        }

        /// <summary>
        /// Undoes each subscription made in RegisterMessage with the identical delegate so no
        /// handler outlives the room.
        /// </summary>
        protected override void RemoveMessage()
        {
            base.RemoveMessage();
            CSingleton<ClientDreamIsLand>.Singleton.NotifyPullHands -= NotifyPullHands;
            CSingleton<ClientDreamIsLand>.Singleton.NotifySayHello -= NotifySayHello;
            CSingleton<ClientDreamIsLand>.Singleton.NotifyClapChoice -= NotifyClapChoice;
            CSingleton<ClientDreamIsLand>.Singleton.NotifyStateChange -= NotifyStateChange;
            Messenger<uint>.RemoveListener("OnClickDreamIslandStage", OnClickTopStage);
            CSingleton<ClientDreamIsLand>.Singleton.NotifySwitchKowtowState -= NotifySwitchKowtowState;
            CSingleton<ClientDreamIsLand>.Singleton.NotifyRoomPlayerInfo -= NotifyRoomPlayerInfo;
            //主动祈福
            CSingleton<ClientDreamIsLand>.Singleton.BegRewardRes -= OnBegRewardRes;
            //被动祈福
            CSingleton<ClientDreamIsLand>.Singleton.NotifyBegRewardRes -= OnNotifyBegRewardRes;
            //闻风而至
            CSingleton<ClientDreamIsLand>.Singleton.NotifyBegRewardToAllRes -= OnNotifyBegRewardToAllRes;
            CSingleton<ClientDreamIsLand>.Singleton.NotifyPerformMusic -= NotifyPerformMusic;
            Messenger<uint>.RemoveListener("OnClickDreamIslandChairUI", OnClickChairUI);
            Messenger.RemoveListener(ClientData.ClientRoom.str_PlayerQuit_StopAudio, StopAudio);
            //椅子角度改变
            CSingleton<ClientDreamIsLand>.Singleton.NotifyInteractionAngleChange -= OnNotifyInteractionAngleChange;
            Messenger.RemoveListener("RefreshPlayerActionState", RefreshPlayerActionState);
            //鲨鱼
            CSingleton<ClientDreamIsLand>.Singleton.BiteStartRes -= OnBiteStart;
            CSingleton<ClientDreamIsLand>.Singleton.BiteExit -= OnBiteExit;
            //终点连线
            CSingleton<ClientDreamIsLand>.Singleton.LandLinkStartRes -= OnLinkStart;
            Messenger.RemoveListener("OnLandLinkExit", OnLinkExit);
            Messenger<float>.RemoveListener("OnLandLinkBgmSpeedChange", OnLinkSpeedChange);
            //调羹敲酒杯
            CSingleton<ClientDreamIsLand>.Singleton.SwitchBeg -= OnSwitchBeg;
            //喝水相关
            CSingleton<ClientDreamIsLand>.Singleton.DrinkRes -= OnDrinkRes;
            CSingleton<ClientDreamIsLand>.Singleton.NotifyDrink -= OnNotifyDrink;
            //钓鱼
            Messenger<byte>.RemoveListener("LocalPlayerGoToFish", LocalPlayerMoveToFish);
            Messenger.RemoveListener("LocalPlayerCancelFish", LocalPlayerCancelFish);
            //礼物
            CSingleton<ClientDreamIsLand>.Singleton.PickGiftRes -= ShowGiftAnim;
            CSingleton<ClientDreamIsLand>.Singleton.GetGiftInfoRes -= InitGift;
            CSingleton<ClientDreamIsLand>.Singleton.NotifyGiftInfo -= RefreshGift;
        }
        #endregion

        #region 功能相关函数
        /// <summary>
        /// RoomParam is assigned before base.Start, so anything reached from base.Start already
        /// sees the stage name and id.
        /// </summary>
        public override void Start(RoomParam param)
        {
            // Static flag read elsewhere; cleared again in Dispose.
            InDreamIsLand = true;
            RoomParam = param;
            base.Start(param);
            //击掌等待时间
            m_handWaitTime = Config_t_partyisland_constant.Singleton.Array[0].f_HandClapTime;
        }

        /// <summary>
        /// Each timer below only accumulates Time.deltaTime, so its period is in real seconds
        /// regardless of frame rate.
        /// </summary>
        public override void Update()
        {
            base.Update();
            dlAssist.Update();
            cutDownTime += Time.deltaTime;
            // Invite icons and chair arrows compare distances over every player and chair, so they
            // refresh every 0.3 s rather than every frame.
            if (cutDownTime > 0.3f)
            {
                cutDownTime = 0;
                CheckPlayerHeadInvite();
                CheckChairTopUIInvite();
            }
            //背景音乐播放完后重新播放
            if (dlIsShowBgm && dlAudio != null && dlAudio.SceneAudio != null)
            {
                _counter++;
                if (_counter.Equals(5))
                {
                    _counter = 0;
                    // Restarts when there is no clip or less than half a second remains; for a 120
                    // s clip at time 119.6, 119.6 + 0.5 = 120.1 exceeds 120, so track 9 starts
                    // again.
                    if (dlAudio.SceneAudio.clip == null || dlAudio.SceneAudio.time + 0.5f > dlAudio.SceneAudio.clip.length)
                    {
                        PlayBgmAudio(GetAudioName(9));
                    }
                }
            }
            //钓鱼点特效
            effecttimer += Time.deltaTime;
            // Fishing-point particles are replayed every ten seconds.
            if (effecttimer > 10)
            {
                effecttimer = 0;
                SetFishPosEffectShow();
            }
            //检查是否在钓鱼区域
            m_Time += Time.deltaTime;
            if (m_Time > 1)
            {
                // Without a visible joystick window the fishing prompt is hidden and the method
                // returns before resetting m_Time, so this check repeats each frame until the
                // joystick shows again.
                if (!UIManager.IsUIShowing(UIFlag.ui_joy_stick) || !UIManager.GetUIWnd(UIFlag.ui_joy_stick).CachedGameObject.activeSelf)
                {
                    UI_FishingEnterWnd.Hide();
                    return;
                }
                m_Time = 0;
                bool isInArea = false;
                // The first collider whose bounds hold the player's position wins; its key is
                // stored and, if a fishing session already exists, copied into it.
                foreach (var item in m_DicFishingArea)
                {
                    if (item.Value.bounds.Contains(LocalPlayer.player.transform.position))
                    {
                        isInArea = true;
                        index = item.Key;
                        if (CSingleton<ClientFish>.Singleton.CurFishParame != null)
                        {
                            CSingleton<ClientFish>.Singleton.CurFishParame.index = index;
                        }
                        break;
                    }
                }
                // While inside an area, a fresh FishingParameter is built every second and passed
                // to the prompt window, except in the waiting-room model.
                if (isInArea)
                {
                    Room.RoomBase rom = AppInterface.RoomModule.GetRoom();
                    if (rom != null && rom.EModel != eRoomModel.Waite)
                    {
                        FishingParameter fishParam = new FishingParameter();
                        fishParam.room = rom;
                        fishParam.index = index;
                        fishParam.m_FishingCollider = m_DicFishingArea;
                        CSingleton<ClientFish>.Singleton.CurFishParame = fishParam;
                        UI_FishingEnterWnd.Create(UIFlag.ui_spirit, fishParam);
                    }
                }
                else
                {
                    UI_FishingEnterWnd.Hide();
                }
            }
        }

        /// <summary>
        /// Nothing happens while the joystick is in use or when the 500-unit ray hits nothing on
        /// HitLayerMask.
        /// </summary>
        protected override void OnClickRay(Ray ray)
        {
            RaycastHit hit;
            if (JoyStick.isUsingJoyStick || !Physics.Raycast(ray.origin, ray.direction, out hit, 500f, HitLayerMask))
            {
                return;
            }
            GameObject hitObj = hit.transform.gameObject;
            // Feedback-layer hits are sorted by tag and parent: teeth of the shark (ignored while
            // IsFIrstStart is true), parents whose name contains mhdBet, and firework-tagged gift
            // boxes within 2 m, since a squared distance of 4 equals 2 m.
            if (hitObj.layer == (int)CameraLayer.Feedback)
            {
                if (hitObj.CompareTag(TagName.ChairName) && hitObj.transform.parent.name == "teeth" && !CSingleton<ClientDreamIsLand>.Singleton.IsFIrstStart)
                {
                    //点击鲨鱼牙齿
                    CSingleton<ClientDreamIsLand>.Singleton.ClickShark?.Invoke(hitObj.name);
                }
                else if (hitObj.CompareTag(TagName.ChairName) && hitObj.transform.parent.name.Contains("mhdBet"))
                {
                    CSingleton<ClientDreamIsLand>.Singleton.OnClickEnterBet?.Invoke(hitObj);
                }
                else if (hitObj.CompareTag(TagName.Firework) && Vector3.SqrMagnitude(LocalPlayer.player.transform.position - hitObj.transform.position) <= 4)
                {
                    //拾取礼物
                    CheckGiftBox(hitObj.name);
                }
            }
            // While a pull-hands request is received or the local player is begging, the base
            // click handling is skipped, so a click cannot move or otherwise act on the player.
            if (CSingleton<ClientDreamIsLand>.Singleton.IsRecivePullHands || LocalPlayer.player.IsBeggingAction)
            {
                return;
            }
            base.OnClickRay(ray);
        }

        /// <summary>
        /// Reports the player as in the room for every call.
        /// </summary>
        protected override bool CheckIsInRoom()
        {
            return true;
        }

        /// <summary>
        /// Teardown order: the static flag drops first, audio is kept alive only while changing
        /// line, player optimisation is reset while players still exist, then the base room,
        /// helper, nav mesh data, scene effect, loaded scene, root objects, billboards and gift
        /// boxes are released.
        /// </summary>
        public override void Dispose()
        {
            InDreamIsLand = false;
            // When isChangeLine is set the audio helper is not disposed, so music is not torn down
            // by a line change.
            if (!CSingleton<ClientDreamIsLand>.Singleton.isChangeLine)
            {
                dlAudio.Dispose();
            }
            ResetAppAllPlayerShow();
            base.Dispose();
            dlAssist.Dispose();
            // Removes the nav mesh added in RefreshNav.
            m_Instance.Remove();
            m_savePlayerDriveCarStatus = false;
            if (sceneEffectAsset != null)
            {
                sceneEffectAsset.Destroy();
                sceneEffectAsset = null;
            }
            // Unloads the scene that LoadStage loaded by the same stage name.
            Scene scene = SceneManager.GetSceneByName(RoomParam.m_StageName);
            SceneManager.UnloadSceneAsync(scene);
            if (sceneRoot != null)
            {
                UnityEngine.Object.Destroy(sceneRoot);
            }
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom = false;
            foreach (UI.UI_Billboard_ChairTopUI item in m_ChairTopUI)
            {
                AppInterface.GUIModule.BillboardUI.RecycleChairUI(item);
            }
            AppInterface.GUIModule.BillboardUI.HideSpiritBubble();
            // Destroys each gift box model still held; boxes already opened were removed from the
            // dictionary earlier and remain under m_giftRoot, destroyed with it below.
            foreach (var item in m_GiftBoxDic)
            {
                UnityEngine.Object.Destroy(item.Value);
            }
            m_GiftBoxDic.Clear();
            if (m_giftRoot != null)
            {
                UnityEngine.Object.Destroy(m_giftRoot);
            }
            m_GiftBoxIDDic.Clear();
        }

        /// <summary>
        /// 玩家头顶是否显示邀请图片
        /// </summary>
        void CheckPlayerHeadInvite()
        {
            // A remote player's invite icon can show only when neither side is sitting, neither
            // has a title, the remote has no hand pulled, no pull-hands invite to them is pending
            // and screenshot mode is off; it then shows only within 2 m (squared distance 4), and
            // otherwise is hidden.
            if (LocalPlayer != null)
            {

                foreach (var item in remotePlayers)
                {
                    if (LocalPlayer.IsSitDownIng == false && item.Value.IsSitDownIng == false
                        && CSingleton<ClientDreamIsLand>.Singleton.SelfIsTitle() == false
                        && CSingleton<ClientDreamIsLand>.Singleton.IsTitle(item.Key) == false
                        && CSingleton<ClientDreamIsLand>.Singleton.RoleHand(item.Key) == false
                        && CSingleton<ClientDreamIsLand>.Singleton.IsInviting(EDreamIslandInviteType.EDreamIslandInviteType_PullHands, item.Key) == false
                        && !CloseTopUIOnScreenShot)
                    {
                        //显示UI
                        var closeToTarget = Vector3.SqrMagnitude(LocalPlayer.player.transform.position - item.Value.player.transform.position) <= 4;
                        item.Value.ShowHeadEx(EModel, closeToTarget);
                    }
                    else
                    {
                        item.Value.ShowHeadEx(EModel, false);
                    }
                }
                // The local player's own invite icon is hidden on every refresh.
                LocalPlayer.ShowHeadEx(EModel, false);
            }
        }
        /// <summary>
        /// 设置头顶DIL相关显示
        /// </summary>
        public void SetDILPlayerTopUI(bool isShow)
        {
            // Applies to every remote player and then the local player, so LocalPlayer must
            // already exist when this is called.
            foreach (var item in remotePlayers)
            {
                item.Value.SetDILTopUI(isShow);
            }
            LocalPlayer.SetDILTopUI(isShow);
        }
        /// <summary>
        /// 重设其他人显示优化
        /// </summary>
        void ResetAppAllPlayerShow()
        {
            // Runs from Dispose, where the local player may be gone; in that case the remote
            // players are not reset either.
            if (LocalPlayer == null)
            {
                return;
            }
            LocalPlayer.player.SwitchOptimize(false);
            foreach (var item in remotePlayers)
            {
                item.Value.player.SwitchOptimize(false);
            }
        }

        /// <summary>
        /// 复写父类，设置椅子tag
        /// </summary>
        public override void SetChairTag()
        {
            // Only children on the Feedback layer receive the chair tag, which is what OnClickRay
            // tests to recognise shark teeth and bet objects.
            Transform tranChair = StageObject.transform.Find(TagName.ChairName);
            if (tranChair != null)
            {
                int layer = (int)CameraLayer.Feedback;
                foreach (Transform item in tranChair)
                {
                    if (item.gameObject.layer == layer)
                    {
                        item.tag = TagName.ChairName;
                    }
                }
            }
        }
        public override string GetChairPathByIndex(uint index)
        {
            // The config is looked up by the current room scene id and the furniture index; with
            // no config the path is an empty string.
            Item_t_scene_interaction config = Config_t_scene_interaction.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, index);
            if (config != null)
            {
                //如果是动作 是不带Custom后缀的，需要特殊处理后缀
                if (config.f_Animate == 0)
                {
                    // Action entries with f_Animate equal to 0 are returned relative to the room
                    // root, with the stage root name prefixed.
                    return "FB_cj_shatan/" + config.f_FurnitureName;
                }
                return config.f_FurnitureName;
            }
            return "";
        }
        /// <summary>
        /// 设置椅子头顶UI
        /// </summary>
        public void SetChairTopUI()
        {
            //找到所有的坐骑点设置名字
            Transform tranChair = StageObject.transform.Find(TagName.ChairName);
            // Creates one billboard per active Feedback-layer child of the chair root; StageObject
            // must be set first, which is why LoadStageComplete calls this after taking the stage
            // from the scene.
            if (tranChair != null)
            {
                int layer = (int)CameraLayer.Feedback;
                foreach (Transform item in tranChair)
                {
                    if (item.gameObject.activeSelf && item.gameObject.layer == layer)
                    {
                        Modules.UI.UI_Billboard_ChairTopUI chairTopUI = AppInterface.GUIModule.BillboardUI.GetChairTopUI(item, CurrentCamera);
                        // The billboard is renamed after its chair, and its tip stays hidden until
                        // CheckChairTopUIInvite decides otherwise.
                        chairTopUI.transform.name = item.gameObject.name;
                        //设置按钮显示
                        chairTopUI.SetChairTipShow(false);
                        //设置喝水（雪花）
                        Item_t_scene_interaction config = Config_t_scene_interaction.Singleton.GetConfig(RoomParam.m_StageID, chairTopUI.ChairIndex);
                        // Drag, drag-end and drink callbacks wired here are how the seat pivot
                        // rotation and drink request reach this room.
                        chairTopUI.Init(config, OnDragPlayer, OnDragPlayerEnd, OnDrinkBack);
                        m_ChairTopUI.Add(chairTopUI);
                    }
                }
            }
        }
        void CheckChairTopUIInvite()
        {
            // Gathers the furniture index of every seated player, local one included, so arrows
            // over occupied chairs are hidden.
            if (LocalPlayer != null && LocalPlayer.player != null && LocalPlayer.player.transform != null)
            {
                List<uint> isShowBtnChairs = new List<uint>();
                foreach (var item in remotePlayers)
                {
                    if (item.Value.IsSitDownIng && item.Value.CurrInteractedConfig != null)
                    {
                        isShowBtnChairs.Add(item.Value.CurrInteractedConfig.f_FurnitureIndex);
                    }
                }
                if (LocalPlayer.IsSitDownIng && LocalPlayer.CurrInteractedConfig != null)
                {
                    isShowBtnChairs.Add(LocalPlayer.CurrInteractedConfig.f_FurnitureIndex);
                }

                foreach (UI.UI_Billboard_ChairTopUI item in m_ChairTopUI)
                {
                    var isInRemove = isShowBtnChairs.Contains(item.ChairIndex);
                    // While screenshot mode is on, arrows keep whatever state they had.
                    if (CloseTopUIOnScreenShot == false)
                    {
                        if (isInRemove)
                        {
                            item.SetChairTipShow(false);
                        }
                        else
                        {
                            //头上的箭头 靠近2米目标时显示
                            var isShow = Vector3.SqrMagnitude(LocalPlayer.player.transform.position - item.FollowPos.targetTrans.position) <= 4;
                            // Arrows show for free chairs within 2 m (squared distance 4), and
                            // only while IsFIrstStart is true.
                            if (CSingleton<ClientDreamIsLand>.Singleton.IsFIrstStart == false)
                            {
                                isShow = false;
                            }
                            item.SetChairTipShow(isShow);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 改变椅子头顶UI显示、后续可以增加其他形式可用
        /// </summary>
        public void ChangeAllChairTopUI(bool isShow)
        {
            // Shows or hides the whole top UI of every chair billboard at once.
            foreach (UI.UI_Billboard_ChairTopUI item in m_ChairTopUI)
            {
                item.SetTopUIShow(isShow);
            }
        }
        #endregion

        #region 场景加载
        protected override void LoadStage()
        {
            // The load result passed to the callback is not used; completion only continues the
            // load chain.
            Common.SceneAssetHelp.LoadSceneSync(RoomParam.m_StageName, (ar) =>
            {
                LoadStageComplete();
            });
        }

        protected override void LoadStageComplete()
        {
            // The room light is restricted by cullingMask to the Character layer, which is why
            // LoadCharacterComplete moves spirit effects onto that layer.
            LightObject = AppInterface.RoomModule.GetRoomLight(RoomRoot, 0.8f);
            LightObject.GetComponent<Light>().cullingMask = 1 << (int)CameraLayer.Character;

            #region Yooasset Assetbundle
            sceneRoot = new GameObject("SceneRoot");
            sceneRoot.transform.parent = RoomRoot;
            sceneRoot.transform.localPosition = Vector3.zero;

            Scene scene = SceneManager.GetSceneByName(RoomParam.m_StageName);

            GameObject[] goAll = scene.GetRootGameObjects();
            for (int i = 0; i < goAll.Length; ++i)
            {
                // The stage root becomes StageObject, the object chair, NPC, fishing and gift code
                // all search from.
                if (goAll[i].name.Equals("FB_cj_shatan"))
                {
                    //移动至GameMain场景里面，这样才能被root目录下的light影响到
                    SceneManager.MoveGameObjectToScene(goAll[i], SceneManager.GetSceneByName("GameMain"));
                    goAll[i].transform.parent = sceneRoot.transform;
                    StageObject = goAll[i];
                }
                else if (goAll[i].name.Equals("Light"))
                {
                    // The scene's own light root is switched off, leaving the room light for
                    // characters.
                    goAll[i].SetActive(false);
                }
                else if (goAll[i].name.Equals("NavMeshBuilder"))
                {
                    // The nav mesh for walking is built at runtime from this object's settings.
                    RefreshNav(goAll[i]);
                }
            }

            //换了模型之后将这个椅子隐藏
            Transform hideChair = sceneRoot.transform.Find("FB_cj_shatan/Chair/46");
            // Chair 46 is hidden when present; a missing chair is skipped without error.
            if (hideChair != null)
            {
                hideChair.gameObject.SetActive(false);
            }
            #endregion

            // Chair billboards, stage cells and audio are set up only once StageObject exists.
            SetChairTopUI();
            SetStageCell();
            dlAudio.Init();

            #region 动态加载钓鱼点
            // Fishing points and NPCs load in a coroutine; base.LoadStageComplete runs without
            // waiting for it.
            GameDefine.Mono.StartCoroutine(LoadFishingPoint());
            #endregion
            base.LoadStageComplete();
        }
        /// <summary>
        /// Two assets load in sequence, each waited on by polling IsLoadComplete every frame: the
        /// NPC position prefab, which supplies fishing area colliders and the FishingPos helper,
        /// and then an NPC model placed at a fixed local offset under it.
        /// </summary>
        System.Collections.IEnumerator LoadFishingPoint()
        {
            GameObject m_NpcPos = null;
            m_asset = new NGUIAssetItem(UIFlag.ui_dream_is_land, "DreamIsLandNpcPos");
            m_asset.Load(() =>
            {
                m_NpcPos = UnityEngine.Object.Instantiate(m_asset.Prefab as UnityEngine.GameObject, Vector3.zero, Quaternion.identity, StageObject.transform);
                m_NpcPos.name = "NpcPos";
                m_NpcPos.transform.localPosition = Vector3.zero;
                #region 初始化区域
                Transform FisingAreaColliders = m_NpcPos.transform.Find("FishingPos/AreaRoot");
                // Each child of AreaRoot whose name parses as a byte becomes an area keyed by that
                // number, so a child named 3 becomes key 3; names that do not parse, or repeat a
                // key, are skipped.
                for (int i = 0; i < FisingAreaColliders.childCount; i++)
                {
                    byte index = 1;
                    if (byte.TryParse(FisingAreaColliders.GetChild(i).name, out index) && !m_DicFishingArea.ContainsKey(index))
                    {
                        Collider collider = FisingAreaColliders.GetChild(i).transform.GetComponent<Collider>();
                        m_DicFishingArea.Add(index, collider);
                    }
                }
                // FishingPos is only assigned here, so GoToFish relies on this load having
                // finished.
                FishingPos = m_NpcPos.transform.Find("FishingPos/FishingPos").gameObject;
                InitFishPosEffect(FisingAreaColliders);
                #endregion
            });
            // The second load starts only after the first callback has run, so m_NpcPos is set
            // when the model is parented below.
            while (!m_asset.IsLoadComplete)
            {
                yield return null;
            }
            modelAssetItem = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, "NPC_yufu");
            modelAssetItem.Load(() =>
            {
                GameObject go = UnityEngine.Object.Instantiate(modelAssetItem.Prefab) as GameObject;
                go.transform.parent = m_NpcPos.transform;
                go.transform.localPosition = new Vector3(-33.4f, -0.91f, 3.64f);
                go.transform.localEulerAngles = new Vector3(0, -90, 0);
                go.SetActive(true);
                go.name = "201";
            });
            while (!modelAssetItem.IsLoadComplete)
            {
                yield return null;
            }
            // NPC setup runs only after both loads have completed.
            InitNPC(StageObject);
        }

        protected override bool CheckHitFeedback(GameObject hitObj)
        {
            // An NPC-tagged hit is handled here by broadcasting the speak event and returning
            // true; any other hit returns false to the caller.
            if (hitObj.CompareTag(TagName.NPC))
            {
                Messenger<UnityEngine.GameObject>.Broadcast("OnSpeakToJapanNPC", hitObj);
                return true;
            }
            return false;
        }

        NGUIAssetItem m_asset;
        ModelAssetItem modelAssetItem;
        List<JapanNPC> m_listNPC;

        /// <summary>
        /// 按表配置初始化NPC
        /// 最终运行时挂的video路径找不到、只能用这种方式挂脚本了
        /// </summary>
        public void InitNPC(GameObject objStage)
        {
            // The list is rebuilt on each call from every world NPC row whose scene id matches the
            // current stage id.
            m_listNPC = new List<JapanNPC>();
            for (int i = 0; i < Config_t_world_npc.Singleton.Array.Length; i++)
            {
                Item_t_world_npc config = Config_t_world_npc.Singleton.Array[i];

                if (config.f_SceneID == RoomParam.m_StageID)
                {
                    JapanNPC npc = JapanNPC.Init(objStage, config, this);
                    m_listNPC.Add(npc);
                }
            }
        }

        /// <summary>
        /// Handle of the nav mesh data added in RefreshNav, removed in Dispose.
        /// </summary>
        NavMeshDataInstance m_Instance;
        public void TrySpeakToNPC(Item_t_world_npc npcConfig)
        {
            JapanNPC npc = FindNPC(npcConfig);
            // Unity's boolean conversion treats a null or destroyed component as false, so the
            // method returns quietly.
            if (!npc)
            {
                return;
            }
            // Farther than 2 m, the player walks to a point 1.5 m from the NPC on the line toward
            // itself, at its own height; an NPC at (0,0,0) with the player at (10,0,0) gives the
            // target (1.5,0,0), and the speak event fires on arrival.
            if (Vector3.Distance(LocalPlayer.player.transform.position, npc.transform.position) > 2)
            {
                Vector3 pos = npc.transform.position + (LocalPlayer.player.transform.position - npc.transform.position).normalized * 1.5f;
                pos.y = LocalPlayer.player.transform.position.y;
                // Position is synced to other clients only when MoveTo accepts the move.
                if (LocalPlayer.MoveTo(pos, () =>
                {
                    Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", npc.gameObject);
                }))
                {
                    SelfPlayerSyncPosition(pos);
                }

            }
            else
            {
                Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", npc.gameObject);
            }
        }

        /// <summary>
        /// 按指定位置移动到指定点
        /// </summary>
        public void TryMoveToPos(Vector3 vec, Action finished)
        {
            // Same approach as TrySpeakToNPC for an arbitrary point: beyond 2 m the player walks
            // to 1.5 m short of it and finished runs on arrival, otherwise finished runs at once.
            if (Vector3.Distance(LocalPlayer.player.transform.position, vec) > 2)
            {
                Vector3 pos = vec + (LocalPlayer.player.transform.position - vec).normalized * 1.5f;
                pos.y = LocalPlayer.player.transform.position.y;
                if (LocalPlayer.MoveTo(pos, finished))
                {
                    SelfPlayerSyncPosition(pos);
                }
            }
            else
            {
                finished?.Invoke();
            }
        }

        /// <summary>
        /// 按配置查找NPC
        /// </summary>
        /// <returns></returns>
        public JapanNPC FindNPC(Item_t_world_npc npcConfig)
        {
            // Matches by config reference, returning null when no NPC was built for it.
            return m_listNPC.Find(n => n.Config == npcConfig);
        }
        private void RefreshNav(GameObject obj)
        {
            Debug.Log("RefreshNav");
            // Sources come from every NavMeshSourceTag, settings from agent type id 0, and the
            // bounds follow the tracked transform when one is set, otherwise this object.
            var localNavMesh = obj.GetComponent<LocalNavMeshBuilder>();
            var sources = new List<NavMeshBuildSource>();
            NavMeshSourceTag.Collect(ref sources);
            var settings = NavMesh.GetSettingsByID(0);
            var center = localNavMesh.m_Tracked ? localNavMesh.m_Tracked.position : localNavMesh.transform.position;
            // The centre is snapped to a grid of a tenth of the size, so for size (80,20,80) the
            // step is (8,2,8).
            var bounds = new Bounds(Quantize(center, 0.1f * localNavMesh.m_Size), localNavMesh.m_Size);
            var data = new NavMeshData();

            // All existing nav mesh data is removed before the new data is added and filled, so
            // only this mesh remains.
            NavMesh.RemoveAllNavMeshData();
            m_Instance = NavMesh.AddNavMeshData(data);
            NavMeshBuilder.UpdateNavMeshData(data, settings, sources, bounds);
        }
        private Vector3 Quantize(Vector3 v, Vector3 quant)
        {
            // Floors each component to a multiple of the step: with step 8, x = 13 gives 8 ×
            // floor(1.625) = 8, and z = -5 gives 8 × floor(-0.625) = -8.
            float x = quant.x * Mathf.Floor(v.x / quant.x);
            float y = quant.y * Mathf.Floor(v.y / quant.y);
            float z = quant.z * Mathf.Floor(v.z / quant.z);
            return new Vector3(x, y, z);
        }
        #endregion

        protected override void LoadCharacter()
        {
            base.LoadCharacter();
            // Marks the current room info as in-room once characters start loading; Dispose clears
            // it.
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom = true;
        }

        protected override void LoadCharacterComplete()
        {
            base.LoadCharacterComplete();
            // Global background music is paused because the island plays its own through dlAudio.
            AudioManager.PauseBGM();
            // The listener moves from the main camera to the local player, so positional audio is
            // heard from the character.
            AudioListener tempAudio = Camera.main.GetComponent<AudioListener>();
            UnityEngine.Object.Destroy(tempAudio);
            LocalPlayer.player.gameObject.AddComponent<UnityEngine.AudioListener>();

            IsLoadCharacterComplete = true;
            //主角光环显示
            if (LocalPlayer.player.CurrSpirit != null)
            {
                // Spirit effects go onto the Character layer, the only layer the room light
                // affects.
                CommonFunc.SetLayer(LocalPlayer.player.CurrSpirit.SpiritObject, (int)CameraLayer.Character);
            }
            //所有玩家光环显示
            foreach (var item in remotePlayers)
            {
                if (item.Value.player.CurrSpirit != null)
                {
                    CommonFunc.SetLayer(item.Value.player.CurrSpirit.SpiritObject, (int)CameraLayer.Character);
                }
            }
        }

        /// <summary>
        /// Number of LoadOther callbacks still outstanding.
        /// </summary>
        int loadOtherTotalCount;

        /// <summary>
        /// 其他资源加载
        /// </summary>
        protected override void LoadOther()
        {
            // Must equal the number of Load calls below, five in all, otherwise LoadOtherComplete
            // reaches zero too early or never.
            loadOtherTotalCount = 5;
            ClickEffectAsset = new Common.EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "Click_indicator");
            ClickEffectAsset.Load(LoadOtherComplete);

            sceneEffectAsset = new Common.EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "FB_cj_shatan_eff");
            sceneEffectAsset.Load(LoadOtherComplete);

            SmallMaskAsset = new Common.EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Small");
            SmallMaskAsset.Load(LoadOtherComplete);

            BigMaskAsset = new Common.EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Big");
            BigMaskAsset.Load(LoadOtherComplete);
            // The audio helper counts as the fifth load.
            dlAudio.LoadMusicRes(LoadOtherComplete);
        }

        protected override void LoadOtherComplete()
        {
            // Every callback decrements the count; only the one that reaches zero builds the
            // objects and calls the base once.
            loadOtherTotalCount--;
            if (loadOtherTotalCount == 0)
            {
                IndicatorObject = GameObject.Instantiate(ClickEffectAsset.Prefab) as GameObject;
                IndicatorObject.transform.parent = RoomRoot;
                IndicatorObject.transform.localScale = Vector3.one;
                IndicatorObject.SetActive(false);

                // The scene effect is placed at the root origin, turned -90 degrees on X, and its
                // Light child is handed to dlAssist.
                GameObject go = GameObject.Instantiate(sceneEffectAsset.Prefab) as GameObject;
                go.transform.parent = sceneRoot.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = new Vector3(-90, 0, 0);
                go.transform.localScale = Vector3.one;
                Transform decorationLight = go.transform.Find("Light");
                dlAssist.DecorationLight(decorationLight);
                base.LoadOtherComplete();
            }
        }

        protected override void LoadUI()
        {
            // UI loads in a coroutine because each window is awaited in order.
            GameDefine.Mono.StartCoroutine(AsyncLoadUI());
        }

        System.Collections.IEnumerator AsyncLoadUI()
        {
            yield return Modules.UI.UIManager.ShowUIAsync(Modules.UI.UIFlag.ui_joy_stick);
            yield return Modules.UI.UIManager.ShowUIAsync(Modules.UI.UIFlag.ui_world, UIFlag.ui_chat_bubble);
            // The camera animation is loaded before the island window opens and is passed to it,
            // with CameraAniDone to release it when the window is done.
            var animAssetItem = new Common.AnimAssetItem("camera/", "xiangji_menghuandao_01");
            var dataPack = new UI_DreamIsLandWnd.DataPack()
            {
                aniAsset = animAssetItem,
                aniDone = CameraAniDone,
            };

            yield return LoadCameraAni(animAssetItem);

            var chatContent = new ChatCtrlExtend
            {
                isOpenOptimize = true,
                isOpenHideBtn = true,
            };
            yield return Modules.UI.UIManager.ShowUIAsync(Modules.UI.UIFlag.ui_world, UIFlag.ui_world_chat_ctrl, UIFlag.none, false, chatContent);
            yield return Modules.UI.UIManager.ShowUIAsync(UIFlag.ui_room_common);
            yield return Modules.UI.UIManager.ShowUIAsync(Modules.UI.UIFlag.ui_dream_is_land, dataPack);
            // Gift info is requested and current island state replayed only after every window is
            // open.
            IsLoadUIComplete = true;
            //获取当前的彩蛋拾取情况
            CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandGetGiftInfo();
            NotifyRoomPlayerInfo();
        }

        private void NotifyRoomPlayerInfo()
        {
            // Replays cached states, titles, the piano and pull-hands pairs through the same
            // handlers used for live notifications, so a player who enters late sees the current
            // situation.
            CSingleton<ClientDreamIsLand>.Singleton.ForeachState((roleId, state) => { NotifyStateChange(roleId, state); });
            CSingleton<ClientDreamIsLand>.Singleton.ForeachTitle((roleId, title) => { NotifySwitchKowtowState(true, roleId, title); });
            var paino = CSingleton<ClientDreamIsLand>.Singleton.GetPainoInfo();
            uint musicRoleId = paino.Item1;
            uint curMusicID = paino.Item2;
            uint startTime = paino.Item3;
            // A piano id of 0 takes the stop branch, which sets the pianist back to idle.
            NotifyPerformMusic(musicRoleId, curMusicID, startTime);
            foreach (var item in CSingleton<ClientDreamIsLand>.Singleton.mapPullHands)
            {
                PullHands(item.Key, item.Value);
            }
        }

        private void PullHands(uint sendId, uint receiveId)
        {
            // Plays the same action card 4015 that NotifyPullHands uses, from sender to receiver.
            var receive = GetRoomPlayer(receiveId);
            var send = GetRoomPlayer(sendId);
            AnimationCard card = new AnimationCard(4015);
            send.PlayCardAnimation(card, receive);
        }

        private void NotifyPullHands(GameMsg_S2C_DreamIsland_NotifyPullHands res)
        {
            bool isEnd = res.m_bEnd;
            uint InviterID = res.m_nInviterID;
            uint ReceiveID = res.m_nReceiverID;
            // At the end the card is stopped on the room record and on whichever player is still
            // present, and the local player is switched back to sprite movement with a status
            // refresh.
            if (isEnd)
            {
                //动作恢复
                ExecuteActionInfo action = new ExecuteActionInfo
                {
                    m_nActionID = 4015,
                    m_nRoleID = InviterID,
                    m_nTargetRoleID = ReceiveID,
                };
                CSingleton<ClientRoom>.Singleton.CurrRoomInfo.StopAnimCard(action);
                Room.RoomPlayer inviter = GetRoomPlayer(InviterID);
                Room.RoomPlayer receive = GetRoomPlayer(ReceiveID);
                // Either player may have left the room before the end arrives.
                if (inviter != null)
                {
                    inviter.player.StopCardAnimation();
                }
                if (receive != null)
                {
                    receive.player.StopCardAnimation();
                }
                Messenger<RoomRoleMoveType>.Broadcast(MessengerEventDef.RoomLocalPlayerChangeMoveType, RoomRoleMoveType.Sprite);
                Messenger<int>.Broadcast(Common.Messenger.MessengerEventDef.OnRefreshPlayerStatus, (int)RoomRoleMoveType.Sprite);
            }
            else
            {
                // At the start the local player is put into walking without running before the
                // card plays from inviter to receiver.
                LocalPlayer.ChangeMoveType(RoomRoleMoveType.Walk);
                LocalPlayer.SetPlayerRun(false);
                Room.RoomPlayer e = GetRoomPlayer(ReceiveID);
                Room.RoomPlayer s = GetRoomPlayer(InviterID);
                AnimationCard card = new AnimationCard(4015);
                s.PlayCardAnimation(card, e);
            }
        }

        /// <summary>
        /// 延时移除一个周围吆喝的玩家记录
        /// </summary>
        System.Collections.IEnumerator ClearOneRole(float secondes)
        {
            // All entries use the same delay and the queue removes from the front, so each
            // coroutine removes the oldest entry, which is the one queued first.
            yield return new WaitForSeconds(secondes);
            if (CSingleton<ClientDreamIsLand>.Singleton.AroundRoles.Count > 0)
            {
                CSingleton<ClientDreamIsLand>.Singleton.AroundRoles.Dequeue();
            }
        }
        /// <summary>
        /// Delay before a queued greeting is cleared, taken from the first constants row in Start.
        /// </summary>
        uint m_handWaitTime;

        /// <summary>
        /// 通知吆喝
        /// </summary>
        private void NotifySayHello(uint roleId)
        {
            // A greeting from a remote player within about 1.41 m (squared distance 2) is queued
            // in AroundRoles for m_handWaitTime seconds.
            bool isSitDownIng = false;
            Room.RoomPlayer roomPlayer;
            if (roleId != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                foreach (var item in remotePlayers)
                {
                    if (item.Value.roleId == roleId && Vector3.SqrMagnitude(LocalPlayer.player.transform.position - item.Value.player.transform.position) <= 2)
                    {
                        CSingleton<ClientDreamIsLand>.Singleton.AroundRoles.Enqueue(roleId);
                        GameDefine.Mono.StartCoroutine(ClearOneRole(m_handWaitTime));
                    }
                }
            }

            // The local player's sitting state comes from SelfInviteState, a remote player's from
            // its own flag.
            if (roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                isSitDownIng = CSingleton<ClientDreamIsLand>.Singleton.SelfInviteState == EDreamIslandInviteType.EDreamIslandInviteType_SitDown;
                roomPlayer = LocalPlayer;
            }
            else
            {
                isSitDownIng = remotePlayers[roleId].player.IsSitDownIng;
                roomPlayer = remotePlayers[roleId];
            }
            string anim = "mhd_dazhaohu";
            Item_t_scene_interaction config = null;
            if (isSitDownIng)
            {
                config = Config_t_scene_interaction.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, roomPlayer.CurrInteractedConfig.f_FurnitureIndex);
                // The hi action can hold one name or several separated by '|'; with several, the
                // player's sex cast to an int picks one, so "a|b" with sex 1 gives "b".
                string[] anims = config.f_HiAction.Split('|');
                if (anims.Length == 1)
                {
                    anim = config.f_HiAction;
                }
                else
                {
                    anim = anims[(int)roomPlayer.player.PlayerSex];
                }
            }
            //先记录旧的动作状态，再播放新状态
            string oldAnimName = roomPlayer.player.CurrentAnimState.name;
            if (roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                LocalPlayer.player.IsPlaySimpleMotion = true;
                // A mounted player is dismounted for the greeting and listed in
                // IsRideVehiclePlayer so ResetRideVehicle remounts them after the animation
                // length.
                if (LocalPlayer.player.IsRideVehicle)
                {
                    LocalPlayer.player.RideDownVehicle();
                    if (!IsRideVehiclePlayer.Contains(roleId))
                    {
                        IsRideVehiclePlayer.Add(roleId);
                    }
                }

                // For the local player, IsPlaySimpleMotion stays true until WaitPlaydazhaohu
                // clears it after the animation.
                LocalPlayer.player.PrepareAnim(anim, () =>
                {
                    AnimationState anims = LocalPlayer.player.CharacterCrossAnim(anim);
                    GameDefine.Mono.StartCoroutine(WaitPlaydazhaohu(anims.length));
                    GameDefine.Mono.StartCoroutine(ResetRideVehicle(anims.length, roleId));
                    // Returning to the saved animation happens only for chairs whose config has a
                    // close action id.
                    if (config != null && !string.IsNullOrEmpty(config.f_CloseActID))
                    {
                        GameDefine.Mono.StartCoroutine(WaitDaZhaoHu(anims.length, LocalPlayer, oldAnimName));
                    }
                });
            }
            else
            {
                if (remotePlayers[roleId].player.IsRideVehicle)
                {
                    remotePlayers[roleId].player.RideDownVehicle();
                    if (!IsRideVehiclePlayer.Contains(roleId))
                    {
                        IsRideVehiclePlayer.Add(roleId);
                    }
                }

                remotePlayers[roleId].player.PrepareAnim(anim, () =>
                {
                    AnimationState anims = remotePlayers[roleId].player.CharacterCrossAnim(anim);
                    GameDefine.Mono.StartCoroutine(ResetRideVehicle(anims.length, roleId));
                    if (config != null && !string.IsNullOrEmpty(config.f_CloseActID))
                    {
                        GameDefine.Mono.StartCoroutine(WaitDaZhaoHu(anims.length, remotePlayers[roleId], oldAnimName));
                    }
                });

            }

        }
        /// <summary>
        /// 恢复骑载具状态
        /// </summary>
        System.Collections.IEnumerator ResetRideVehicle(float animTime, uint roleId)
        {
            // A player is remounted only if still listed, and the entry is removed so a second
            // coroutine for the same player does nothing.
            yield return new WaitForSeconds(animTime);
            if (IsRideVehiclePlayer.Contains(roleId))
            {
                if (roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    LocalPlayer.player.RideOnVehicle();
                }
                else
                {
                    remotePlayers[roleId].player.RideOnVehicle();
                }
                IsRideVehiclePlayer.Remove(roleId);
            }
        }

        System.Collections.IEnumerator WaitPlaydazhaohu(float animTime)
        {
            yield return new WaitForSeconds(animTime);
            LocalPlayer.player.IsPlaySimpleMotion = false;
        }

        System.Collections.IEnumerator WaitDaZhaoHu(float animTime, Room.RoomPlayer player, string name)
        {
            // After the greeting length, the seated player crossfades back to the animation saved
            // before it.
            yield return new WaitForSeconds(animTime);
            Item_t_scene_interaction config = Config_t_scene_interaction.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, player.CurrInteractedConfig.f_FurnitureIndex);
            Transform chair = StageObject.transform.Find(string.Format(ChairPath_FromStage, config.f_FurnitureIndex));
            player.player.CharacterCrossAnim(name);
        }

        /// <summary>
        ///通知击掌选择
        /// </summary>
        private void NotifyClapChoice(uint roleid_01, uint roleid_02)
        {
            // Either role can be the local player; seated players are told to stand first, then
            // card 94005 plays from the first role toward the second.
            Room.RoomPlayer role_01 = roleid_01 == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID ? LocalPlayer : remotePlayers[roleid_01];
            Room.RoomPlayer role_02 = roleid_02 == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID ? LocalPlayer : remotePlayers[roleid_02];
            if (role_01.IsSitDownIng)
            {
                role_01.SendMsgStandUp();
            }
            if (role_02.IsSitDownIng)
            {
                role_02.SendMsgStandUp();
            }

            AnimationCard card = new AnimationCard(94005);
            role_01.PlayCardAnimation(card, role_02);
        }

        /// <summary>
        /// 通知通知状态改变
        /// </summary>
        private void NotifyStateChange(uint roleId, byte state)
        {
            // Remote players not in the room are ignored.
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID == roleId)
            {
                LocalPlayer.ShowHeadState(state);
            }
            else
            {
                if (RemotePlayers.ContainsKey(roleId))
                {
                    RemotePlayers[roleId].ShowHeadState(state);
                }
            }
        }

        /// <summary>
        ///通知通知切换 祈福状态
        /// </summary>
        private void NotifySwitchKowtowState(bool bKowtow, uint roleId, byte title)
        {
            // For the local player, IsBeggingAction is also set, which OnClickRay checks to block
            // normal click handling while begging.
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID == roleId)
            {
                LocalPlayer.ShowHeadGift(bKowtow, title);
                LocalPlayer.player.IsBeggingAction = bKowtow;
                LocalPlayer.GetBeggingState(bKowtow);
            }
            else
            {
                if (RemotePlayers.ContainsKey(roleId))
                {
                    RemotePlayers[roleId].ShowHeadGift(bKowtow, title);
                    RemotePlayers[roleId].GetBeggingState(bKowtow);
                }
            }
        }

        private void StopAudio()
        {
            // Fired by the player-quit message: the piano stops and the background track is
            // allowed to resume.
            dlAudio.StopPaino();
            SetBgmState(true);
        }

        /// <summary>
        /// 通知弹奏钢琴
        /// </summary>
        private void NotifyPerformMusic(uint roleId, uint musicId, uint startTime)
        {
            bool isSelf = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID == roleId;
            // A non-zero music id means someone plays: the pianist crossfades to the piano pose,
            // background music is turned off and the piano starts at startTime.
            if (musicId != 0)
            {
                Item_t_partyisland_piano config = Config_t_partyisland_piano.Singleton.GetConfig(musicId);
                if (isSelf && LocalPlayer != null && LocalPlayer.player != null)
                {
                    LocalPlayer.player.PrepareAnim(DreamIsLandRoom.Anim_TanGangQin, () => { LocalPlayer.player.CharacterCrossAnim(DreamIsLandRoom.Anim_TanGangQin); });
                }
                else if (RemotePlayers.ContainsKey(roleId))
                {
                    RemotePlayers[roleId].player.PrepareAnim(DreamIsLandRoom.Anim_TanGangQin, () => { RemotePlayers[roleId].player.CharacterCrossAnim(DreamIsLandRoom.Anim_TanGangQin); });
                }
                SetBgmState(false);
                dlAudio.PlayPaino(musicId, startTime);
            }
            else
            {
                // Music id 0 means the piano stopped: background music resumes and the pianist
                // crossfades to the idle action of the piano furniture named by f_PianoIndex in
                // the constants table.
                dlAudio.StopPaino();
                SetBgmState(true);
                Item_t_partyisland_constant constant = Config_t_partyisland_constant.Singleton.Array[0];
                Item_t_scene scene = Config_t_scene.Singleton.GetSceneByType(SceneType.DreamIsLand);
                Item_t_scene_interaction config = Config_t_scene_interaction.Singleton.GetConfig(scene.f_SceneID, constant.f_PianoIndex);
                if (isSelf && LocalPlayer != null && LocalPlayer.player != null)
                {
                    LocalPlayer.player.CharacterCrossAnim(config.f_IdleAction);
                }
                else if (RemotePlayers.ContainsKey(roleId))
                {
                    RemotePlayers[roleId].player.CharacterCrossAnim( config.f_IdleAction);
                }
            }
        }

        System.Collections.IEnumerator LoadCameraAni(AnimAssetItem animAssetItem)
        {
            // Waits frame by frame until the clip is available.
            animAssetItem.Load();
            while (animAssetItem.AnimClip == null)
            {
                yield return null;
            }
        }
        void CameraAniDone(Common.AnimAssetItem aniAsset)
        {
            // Called through the window's data pack once the camera animation is done, releasing
            // the asset.
            aniAsset.Destroy();
        }

        private void OnClickTopStage(uint roleId)
        {
            // Clicking on oneself opens nothing.
            if (roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                return;
            }
            PrayAwardPlayAnim(roleId);
        }

        private void PrayAwardPlayAnim(uint prayRoleId)
        {
            var player = GetRoomPlayer(prayRoleId);
            if (player == null)
            {
                return;
            }
            // Opens the pray window for another player; nothing happens if that player is not in
            // the room.
            UIManager.ShowUISync(UIFlag.ui_dreamislandpray, UIFlag.ui_dreamislandpray, UIFlag.none, false, player);
        }

        /// <summary>
        /// 主动礼物祈福
        /// </summary>
        void OnBegRewardRes(GameMsg_S2C_DreamIsland_BegRewardRes res)
        {
            // Only a zero message code continues; the local player switches to sprite movement and
            // running, then plays as the sender toward the praying player.
            if (res.m_nMsgCode == 0)
            {
                uint prayRoleId = res.m_nRoleID;
                Room.RoomPlayer pray = GetRoomPlayer(prayRoleId);
                if (pray == null)
                {
                    return;
                }
                LocalPlayer.ChangeMoveType(RoomRoleMoveType.Sprite);
                LocalPlayer.SetPlayerRun(true);
                GameDefine.Mono.StartCoroutine(PlayPrayAnim(pray, LocalPlayer, res.m_listItems, res.m_nGiftID, res.m_nCount, true, res.m_nTitle, res.m_nReplyTitle));
            }
        }

        /// <summary>
        /// 被动祈福
        /// </summary>
        void OnNotifyBegRewardRes(GameMsg_S2C_DreamIsland_NotifyBegReward res)
        {
            // Here the local player is the one who prayed and the sender is the other player.
            uint sendId = res.m_nSenderID;
            Room.RoomPlayer sender = GetRoomPlayer(sendId);
            if (sender == null)
            {
                return;
            }

            GameDefine.Mono.StartCoroutine(PlayPrayAnim(LocalPlayer, sender, res.m_listCloth, res.m_nGiftID, res.m_nCount, true, res.m_nTitle, res.m_nReplyTitle));
        }

        /// <summary>
        /// 闻风而至
        /// </summary>
        void OnNotifyBegRewardToAllRes(GameMsg_S2C_DreamIsland_NotifyBegToAll res)
        {
            // Bystanders only: if the local player is either party, the first two handlers already
            // cover it, and this animation plays without a window or items.
            if (res.m_nReceiveID == LocalPlayer.roleId || res.m_nSenderID == LocalPlayer.roleId)
            {
                return;
            }
            uint prayRoleId = res.m_nReceiveID;
            Room.RoomPlayer pray = GetRoomPlayer(prayRoleId);
            if (pray == null)
            {
                return;
            }
            uint sendId = res.m_nSenderID;
            if (sendId == LocalPlayer.roleId)
            {
                return;
            }
            Room.RoomPlayer sender = GetRoomPlayer(sendId);
            if (sender == null)
            {
                return;
            }
            GameDefine.Mono.StartCoroutine(PlayPrayAnim(pray, sender, null, 0, 0, false, res.m_nTitle, res.m_nReplyTitle));
        }

        /// <summary>
        /// Card ids used by PlayPrayAnim: the first for the prayer, the second for the gift giver.
        /// </summary>
        const uint PrayAnimationCardId = 94002;
        const uint MogulGiveGiftCardId = 94004;

        /// <summary>
        /// 动作三个内容 
        /// 1.祈福发起者动作
        /// 2.接受者动作
        /// 3.祈福动作
        /// </summary>
        System.Collections.IEnumerator PlayPrayAnim(Room.RoomPlayer prayPlayer, Room.RoomPlayer sendPlayer, List<RewardItemElem> items, uint giftID, uint count, bool showWnd, byte sendTitle, byte replyTitle)
        {
            // Timeline of about six seconds: the sender turns, 0.5 s, plays the give card and
            // speaks the sendTitle line, 2 s, the prayer turns, 0.5 s, plays the pray card and
            // speaks the replyTitle line, 3 s, then the local prayer ends begging and the done
            // window opens if requested. partner is null so both cards play alone.
            Room.RoomPlayer partner = null;
            sendPlayer.player.transform.LookAt(prayPlayer.player.transform.position);
            yield return new WaitForSeconds(0.5f);
            AnimationCard card = new AnimationCard(MogulGiveGiftCardId);
            sendPlayer.PlayCardAnimation(card, partner);
            prayPlayer.ShowHeadGift(false, sendTitle);
            Item_t_partyisland_state_beg nextConfig = Config_t_partyisland_state_beg.Singleton.GetConfigById(sendTitle);
            Messenger<uint, string>.Broadcast(ClientRoom.str_ShowPlayerWord, sendPlayer.roleId, nextConfig.f_MsgText);
            yield return new WaitForSeconds(2f);
            prayPlayer.player.transform.LookAt(sendPlayer.player.transform.position);
            yield return new WaitForSeconds(0.5f);
            AnimationCard card2 = new AnimationCard(PrayAnimationCardId);
            prayPlayer.PlayCardAnimation(card2, partner);
            nextConfig = Config_t_partyisland_state_beg.Singleton.GetConfigById(replyTitle);
            Messenger<uint, string>.Broadcast(ClientRoom.str_ShowPlayerWord, prayPlayer.roleId, nextConfig.f_MsgText);
            yield return new WaitForSeconds(3f);
            if (prayPlayer.roleId == LocalPlayer.roleId)
            {
                // Only the local prayer tells the server to leave the kowtow state.
                CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandSwitchKowtowState(false, 0);
            }
            if (showWnd)
            {
                var content = new UI_DreamislandPrecentGiftDoneWnd.Content(sendPlayer.roleId, prayPlayer.roleId, giftID, items, count, () =>
                {
                    // Rewards are shown only to the prayer, and only when items were sent.
                    if (prayPlayer.roleId == LocalPlayer.roleId && items != null && items.Count > 0)
                    {
                        UI_ItemRewardWnd.Create(items);
                    }
                });
                UIManager.ShowUISync(UIFlag.ui_dreamislandpray, UIFlag.ui_dreamislandpresent_gift_done, UIFlag.none, false, content);
            }
        }
        public override void ChangeChairShader(GameObject obj, bool isClick)
        {
            base.ChangeChairShader(obj, isClick);
            var instanceId = obj.GetInstanceID();
            // A clicked chair is tinted grey at 200/255, about 0.78 per channel, on its instance
            // material.
            if (isClick && dicChairData.ContainsKey(instanceId))
            {
                Color color = new Color(200 / 255f, 200 / 255f, 200 / 255f);
                dicChairData[instanceId].instanceMat.SetColor("_Color", color);
            }
        }
        /// <summary>
        /// 入场切换移动方式
        /// </summary>
        protected override void BeginEnterRoom()
        {
            base.BeginEnterRoom();
            //因为玩家退出一个舞台时，需要记录他的移动姿态，这里如果是飞行姿态，则跳过这次切换
            if (AppInterface.RoomModule.RoomPlayer.player.IsFly)
            {
                return;
            }
            //如果当前正在使用动作卡,则跳过切换
            if (AppInterface.RoomModule.RoomPlayer.player.IsPlayingAnimCard && AppInterface.RoomModule.RoomPlayer.player.PlayingCard.AnimType != eCardAnimType.Once)
            {
                return;
            }
            // With a vehicle equipped, a player already driving or riding keeps that state.
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.IsEquipCurrTypeEquip(ClientData.ItemCloth_3rdType.Vehicle))
            {
                if (JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.meInfo.moveType == RoomRoleMoveType.DriveCar ||
                AppInterface.RoomModule.GetRoom().LocalPlayer.player.IsRideVehicle)
                {
                    return;
                }
            }
            if (LocalPlayer.player.IsSLevelItem)
            {
                return;
            }
            // Players who can fly enter flying; the rest are switched to sprite walking when room
            // info exists.
            if (AppInterface.RoomModule.RoomPlayer.player.IsCanFly)
            {
                AppInterface.RoomModule.RoomPlayer.ChangeMoveType(RoomRoleMoveType.Fly);
                //移动方式改为飞行姿势后，需要刷新人物状态（人物菜单），否则会显示不一致
                Common.Messenger.Messenger<int>.Broadcast(Common.Messenger.MessengerEventDef.OnRefreshPlayerStatus, (int)RoomRoleMoveType.Fly);
            }
            else
            {
                //切换为精灵行走状态, 收坐骑
                if (JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo != null && JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo != null)
                {
                    Common.Messenger.Messenger<RoomRoleMoveType>.Broadcast(MessengerEventDef.RoomLocalPlayerChangeMoveType, RoomRoleMoveType.Sprite);
                    Messenger<int>.Broadcast(Common.Messenger.MessengerEventDef.OnRefreshPlayerStatus, (int)RoomRoleMoveType.Sprite);
                }
            }
        }

        /// <summary>
        /// 点击椅子UI
        /// </summary>
        void OnClickChairUI(uint chairIndex)
        {
            // Looks up the chair by its child name, the index, and runs the same click path as a
            // ray hit.
            Transform hitTrans = StageObject.transform.Find(TagName.ChairName).Find(chairIndex.ToString());

            CheckClickChair(hitTrans);
        }

        /// <summary>
        /// 调调羹喀咔敲酒杯
        /// </summary>
        void OnSwitchBeg()
        {
            if (LocalPlayer.player.IsSitDownIng)
            {
                LocalPlayer.SendMsgStandUp();
            }
            // Clearing the saved state stops the coming stand-up result from restoring the earlier
            // move type.
            m_savePlayerDriveCarStatus = false;
        }

        /// <summary>
        /// Set when a chair click is deferred to switch to walking; ResObjectInterection clears it
        /// after the local stand-up.
        /// </summary>
        bool m_savePlayerDriveCarStatus;
        /// <summary>
        /// Move type to restore when the deferred seat is left.
        /// </summary>
        RoomRoleMoveType m_saveMoveType;
        /// <summary>
        /// Chair transform of the deferred click, replayed by RefreshPlayerActionState.
        /// </summary>
        Transform m_hitTrans;
        public override void CheckClickChair(Transform hitTrans)
        {
            // Driving or sprite players cannot sit directly: the move type and chair are saved and
            // walking is requested, and RefreshPlayerActionState later replays the base click
            // while the flag is set.
            if (LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.DriveCar || LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.Sprite)
            {
                m_savePlayerDriveCarStatus = true;
                m_saveMoveType = LocalPlayer.roomPlayer.moveType;
                m_hitTrans = hitTrans;
                Messenger<RoomRoleMoveType>.Broadcast(MessengerEventDef.RoomLocalPlayerChangeMoveType, RoomRoleMoveType.Walk);
            }
            else
            {
                base.CheckClickChair(hitTrans);
            }
        }
        void RefreshPlayerActionState()
        {
            // The flag stays set here; it is cleared only when the local player stands up again.
            if (m_savePlayerDriveCarStatus)
            {
                base.CheckClickChair(m_hitTrans);
            }
        }

        /// <summary>
        /// After the sit or stand result, the rotation and drink UI are applied. When a local
        /// stand-up ends a sit that started while driving or in sprite mode, that move type is restored.
        /// </summary>
        protected override void ResObjectInterection(ClientData.ObjectInterectionData data)
        {
            Room.RoomPlayer player = GetRoomPlayer(data.m_RoleID);
            if (player != null)
            {
                Item_t_scene_interaction config = Config_t_scene_interaction.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, data.m_Index);
                // The chair path comes from ChairPath_FromStage filled with the index; the drink
                // button is updated only for the local player.
                Transform chairTran = StageObject.transform.Find(string.Format(ChairPath_FromStage, data.m_Index.ToString()));
                player.ResObjectInterection(chairTran, config);
                SetPlayerSitRotation(config, chairTran, player, data.m_IsSetting);
                if (player.roleId == LocalPlayer.roleId)
                {
                    SetTopUIDrinkShow(config, data.m_IsSetting);
                }
            }
            // Only a local stand-up restores the move type saved by CheckClickChair.
            if (m_savePlayerDriveCarStatus && data.m_IsSetting == false && data.m_RoleID == LocalPlayer.roleId)
            {
                m_savePlayerDriveCarStatus = false;
                Messenger<RoomRoleMoveType>.Broadcast(MessengerEventDef.RoomLocalPlayerChangeMoveType, m_saveMoveType);
            }
        }
        /// <summary>
        /// Parent players return to when they stand up, found by name on first use.
        /// </summary>
        Transform DanceRoot;
        /// <summary>
        /// Per seated role, a pivot object at the chair position whose name is the chair
        /// transform's name, the index; the player is parented under it so rotating the pivot turns
        /// the player, and the drag and angle handlers parse the name back to a uint.
        /// </summary>
        Dictionary<uint, GameObject> m_sitDownPlayerDic = new Dictionary<uint, GameObject>();
        private void SetPlayerSitRotation(Item_t_scene_interaction config, Transform tran, Room.RoomPlayer player, bool isSitdown)
        {
            if (DanceRoot == null)
            {
                DanceRoot = DanceRoot = GameObject.Find("DanceRoot").transform;
            }
            // Only chairs whose config has f_Rotate equal to 1 get a pivot.
            if (config.f_Rotate == 1)
            {
                if (isSitdown)
                {
                    GameObject go = new GameObject();
                    go.transform.position = tran.position;
                    go.name = tran.name;
                    // The player is parented under a new pivot, and the local player's drag
                    // control for that chair is shown.
                    player.player.gameObject.transform.parent = go.transform;
                    m_sitDownPlayerDic.Add(player.roleId, go);
                    if (player.roleId == LocalPlayer.roleId)
                    {
                        ChangeTopUIRotationShow(config, tran, true);
                    }
                }
                else
                {
                    if (m_sitDownPlayerDic.ContainsKey(player.roleId))
                    {
                        // On standing, the player goes back under DanceRoot, its spirit object
                        // under the owner's parent, and the pivot is destroyed; the camera is then
                        // refocused on the local player.
                        player.player.gameObject.transform.parent = DanceRoot;
                        if(player.player.CurrSpirit != null && player.player.CurrSpirit.SpiritObject !=null)
                        {
                            player.player.CurrSpirit.SpiritObject.transform.parent = player.player.CurrSpirit.owner.transform.parent;
                        }

                        UnityEngine.Object.Destroy(m_sitDownPlayerDic[player.roleId]);
                        m_sitDownPlayerDic.Remove(player.roleId);
                        if (player.roleId == LocalPlayer.roleId)
                        {
                            Messenger<bool, GameObject, float>.Broadcast(MessengerEventDef.ChangeRoomCameraState, true, player.player.gameObject, 6);
                        }
                    }
                    if (player.roleId == LocalPlayer.roleId)
                    {
                        ChangeTopUIRotationShow(config, tran, false);
                    }
                }
            }
        }

        private void ChangeTopUIRotationShow(Item_t_scene_interaction config, Transform chairTran, bool show)
        {
            if (config == null)
            {
                return;
            }
            foreach (UI.UI_Billboard_ChairTopUI item in m_ChairTopUI)
            {
                bool showBtn = false;
                // Only the billboard of the given furniture index shows its drag sprite, and the
                // camera state broadcast targets that chair.
                showBtn = show && item.ChairIndex == config.f_FurnitureIndex;
                item.SetDragSpriteShow(showBtn);
                if (showBtn)
                {
                    Messenger<bool, GameObject, float>.Broadcast(MessengerEventDef.ChangeRoomCameraState, true, chairTran.gameObject, 6);
                }
            }
        }
        private void SetTopUIDrinkShow(Item_t_scene_interaction config, bool show)
        {
            if (config == null)
            {
                return;
            }
            foreach (UI.UI_Billboard_ChairTopUI item in m_ChairTopUI)
            {
                // The drink button shows only on the matching chair and only when its config has a
                // drink action.
                item.SetDrinkWaterShow(show && item.ChairIndex == config.f_FurnitureIndex && !string.IsNullOrEmpty(config.f_DrinkAction));
            }
        }

        void OnDragPlayer(uint chairIndex, float deltaX)
        {
            foreach (var item in m_sitDownPlayerDic)
            {
                // Rotates the pivot of the chair being dragged around Y by subtracting deltaX: 30
                // degrees with deltaX 5 gives 25. Only the local view changes until the drag ends.
                if (uint.Parse(item.Value.name) == chairIndex)
                {
                    Transform parentTran = item.Value.transform;
                    float rotationY = parentTran.localRotation.eulerAngles.y;
                    rotationY -= deltaX;
                    parentTran.localRotation = Quaternion.Euler(0, rotationY, 0);
                    break;
                }
            }
        }

        void OnDragPlayerEnd(uint chairIndex)
        {
            
            foreach (var item in m_sitDownPlayerDic)
            {
                if (uint.Parse(item.Value.name) == chairIndex)
                {
                    float rotation = item.Value.transform.localRotation.eulerAngles.y;
                    // The angle is rounded to two decimals through a string, so 123.456 becomes
                    // 123.46, and sent with the config's f_Index rather than the furniture index.
                    rotation = float.Parse(rotation.ToString("0.00"));
                    Item_t_scene_interaction config = Config_t_scene_interaction.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, chairIndex);
                    CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandChangeInteractionAngle(config.f_Index, rotation);
                    break;
                }
            }
        }

        void OnDrinkBack(uint chairIndex)
        {
            Item_t_scene_interaction config = Config_t_scene_interaction.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, chairIndex);
            // A drink button click sends the request with the config's f_Index; the local drink
            // plays only when DrinkRes arrives.
            CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandDrink(config.f_Index);
        }

        void OnDrinkRes()
        {
            PlayerPlayDrink(LocalPlayer.roleId);
        }
        void OnNotifyDrink(GameMsg_S2C_DreamIsland_NotifyDrink res)
        {
            // The first remote player whose interaction config has this f_Index plays the drink.
            uint index = res.m_nIndex;
            foreach (KeyValuePair<uint, Room.RoomPlayer> item in remotePlayers)
            {
                if (item.Value != null && item.Value.CurrInteractedConfig != null && item.Value.CurrInteractedConfig.f_Index == index)
                {
                    if (item.Value.roleId == LocalPlayer.roleId)
                    {
                        return;
                    }
                    PlayerPlayDrink(item.Value.roleId);
                    break;
                }
            }
        }
        private void PlayerPlayDrink(uint roleId)
        {
            Room.RoomPlayer player = null;
            if (roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                player = LocalPlayer;
            }
            else
            {
                player = remotePlayers[roleId];
            }
            if (player == null)
            {
                return;
            }
            // The config is looked up by the player's furniture index, and DrinkBack runs when the
            // drink finishes.
            Item_t_scene_interaction config = Config_t_scene_interaction.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, player.CurrInteractedConfig.f_FurnitureIndex);
            if (config == null)
            {
                return;
            }
            player.player.BeginDrink(config, DrinkBack);
        }
        private void DrinkBack(uint ChairIndex)
        {
            foreach (var item in m_ChairTopUI)
            {
                // Shows the button again for that chair only while the local player still sits on
                // it.
                if (item.ChairIndex == ChairIndex)
                {
                    if (LocalPlayer.CurrInteractedConfig != null && LocalPlayer.CurrInteractedConfig.f_FurnitureIndex == ChairIndex)
                    {
                        item.SetDrinkWaterShow(true);
                    }
                    break;
                }
            }
        }

        public override void KeepSitDownChair(Room.RoomPlayer player)
        {
            // Used for players already seated: the pivot and drink button are rebuilt, then the
            // angle cached by the singleton for that chair is applied, so 90 turns the pivot to Y
            // 90.
            base.KeepSitDownChair(player);
            if (player.roomPlayer.isSitDown)
            {
                Item_t_scene_interaction config = Config_t_scene_interaction.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, player.roomPlayer.chairIndex);
                Transform chairTran = StageObject.transform.Find(string.Format(ChairPath_FromStage, player.roomPlayer.chairIndex.ToString()));
                SetPlayerSitRotation(config, chairTran, player, true);
                if (player.roleId == LocalPlayer.roleId)
                {
                    SetTopUIDrinkShow(config, true);
                }
                if (m_sitDownPlayerDic.ContainsKey(player.roleId))
                {
                    Dictionary<uint, float> cacheAng = CSingleton<ClientDreamIsLand>.Singleton.GetMapFurnitureAngle();
                    if (cacheAng != null && cacheAng.ContainsKey(player.roomPlayer.chairIndex))
                    {
                        float rotationY = cacheAng[player.roomPlayer.chairIndex];
                        m_sitDownPlayerDic[player.roleId].transform.localRotation = Quaternion.Euler(0, rotationY, 0);
                    }
                }
            }
        }
        private void OnNotifyInteractionAngleChange(GameMsg_S2C_DreamIsland_NotifyInteractionAngleChange res)
        {
            foreach (var item in m_sitDownPlayerDic)
            {
                // The server sends an absolute angle, which replaces the pivot's Y rotation rather
                // than adding to it.
                if (uint.Parse(item.Value.name) == res.m_nIndex)
                {
                    Transform parentTran = item.Value.transform;
                    float rotationY = (float)res.m_dAngle;
                    item.Value.transform.localRotation = Quaternion.Euler(0, rotationY, 0);
                    break;
                }
            }
        }
        protected override void OnQuitPlayer(uint roleId)
        {
            base.OnQuitPlayer(roleId);
            // The pivot of a player who leaves is destroyed so it is not left in the scene.
            if (m_sitDownPlayerDic.ContainsKey(roleId))
            {
                UnityEngine.Object.Destroy((m_sitDownPlayerDic[roleId]));
                m_sitDownPlayerDic.Remove(roleId);
            }
        }
        #region 终点连线（设置bgm主要在Room内）

        /// <summary>
        ///鲨鱼活动开始，播放对应背景音乐
        /// </summary>
        private void OnBiteStart()
        {
            // Turning background music off first keeps Update from replacing the looping shark
            // track.
            if (dlAudio != null && dlAudio.SceneAudio != null)
            {
                SetBgmState(false);
                dlAudio.SceneAudio.loop = true;
                PlayBgmAudio(GetAudioName(10));
            }
        }
        /// <summary>
        ///鲨鱼活动结束，恢复背景音乐
        /// </summary>
        private void OnBiteEnd(List<DreamIslandBiteFinish> list)
        {
            if (dlAudio != null && dlAudio.SceneAudio != null)
            {
                // With loop off, clip cleared and background music on, Update restarts the regular
                // track within five frames.
                dlAudio.SceneAudio.loop = false;
                dlAudio.SceneAudio.clip = null;
                SetBgmState(true);
            }
        }
        /// <summary>
        ///被咬超时
        /// </summary>
        private void OnBiteExit(uint id)
        {
            // The timeout path shares the end cleanup.
            OnBiteEnd(null);
        }

        private void OnLinkStart()
        {
            if (dlAudio != null && dlAudio.SceneAudio != null)
            {
                SetBgmState(false);
                dlAudio.SceneAudio.loop = true;
                // Same pattern as the shark start, with the link track at index 11.
                PlayBgmAudio(GetAudioName(11));
            }
        }

        private void OnLinkSpeedChange(float speed)
        {
            if (dlAudio != null && dlAudio.SceneAudio != null)
            {
                // Pitch also scales playback speed, so 1.5 plays the track half again faster and
                // higher.
                dlAudio.SceneAudio.pitch = speed;
            }
        }

        private void OnLinkEnd(string str)
        {
            if (dlAudio != null && dlAudio.SceneAudio != null)
            {
                dlAudio.SceneAudio.loop =false;
                // Pitch is reset to 1 so the regular track does not keep the link speed.
                dlAudio.SceneAudio.pitch = 1f;
                dlAudio.SceneAudio.clip = null;
                SetBgmState(true);
            }
        }

        private void OnLinkExit()
        {
            OnLinkEnd(null);
        }


        #endregion

        #region 钓鱼
        /// <summary>
        /// Helper transform from the NPC position prefab; GoToFish places it at the player and aims
        /// it at the area before moving.
        /// </summary>
        GameObject FishingPos;
        Common.EffectAssetItem fishFXAsset;
        /// <summary>
        /// Particle systems filled by InitFishPosEffect and replayed every ten seconds from Update.
        /// </summary>
        List<UnityEngine.ParticleSystem> fishEffectList = new List<UnityEngine.ParticleSystem>();

        /// <summary>
        /// 播放钓鱼点特效
        /// </summary>
        private void SetFishPosEffectShow()
        {
            // The list stays empty until the effect asset has loaded, so early calls do nothing.
            if (fishEffectList.Count < 1)
            {
                return;
            }
            for (int i = 0; i < fishEffectList.Count; i++)
            {
                fishEffectList[i].Play();
            }
        }

        private void LocalPlayerCancelFish()
        {
            // Hides the fishing UI, clears fishing data, and returns the player to idle without
            // the rod.
            Messenger<bool>.Broadcast("IsShowFishUI", false);
            CSingleton<ClientFish>.Singleton.ClearFishingData();
            LocalPlayer.player.PlayIdleAnim();
            LocalPlayer.player.DestroyFishRod();
        }
        //本地玩家走到钓鱼点钓鱼
        private void LocalPlayerMoveToFish(byte fishPos)
        {
            // Fishing is refused when the player cannot move.
            if (!LocalPlayer.player.CanMove())
            {
                return;
            }
            GoToFish(fishPos);
        }

        /// <summary>
        /// 检查状态
        /// </summary>
        /// <returns></returns>
        protected bool CheckSelfCanFish()
        {
            //如果骑载具状态不可用动作
            if (LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.DriveCar
        || LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.Sprite)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除坐骑状态再执行此操作。"));
                return false;
            }
            //动作卡是否可用
            if (LocalPlayer.player.IsPlayingAnimCard)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除当前动作再执行此操作。"));
                return false;
            }

            //精灵化身是否可用
            if (LocalPlayer.player.IsSpiritAvatar)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除化身技能再执行此操作。"));
                return false;
            }
            //判断是否坐下
            if (LocalPlayer.IsSitDownIng)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先站立再执行此操作。"));
                return false;
            }
            //判断是否飞行 (参考机器人用的飞行姿态判断)
            if (LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.Fly)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除飞行状态再执行此操作。"));
                return false;
            }
            //判断是否飞行 (参考机器人用的飞行姿态判断,以防上面判断不生效)
            if (LocalPlayer.roomPlayer.IsFlight)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除飞行状态再执行此操作。"));
                return false;
            }

            if (LocalPlayer.player.IsInSitDownState)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 开始走去钓鱼
        /// </summary>
        private void GoToFish(byte fishPos)
        {
            if (!CheckSelfCanFish())
            {
                return;
            }
            //判断鱼饵是否足够
            uint curCountItemID = CSingleton<ClientFish>.Singleton.FishingFoodID;
            // Without at least one bait item, a message box appears and its OK button broadcasts
            // the no-food event.
            if (CSingleton<ClientItem>.Singleton.GetItemAllCount(curCountItemID) < 1)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("鱼饵不足！"), () =>
                {
                    Messenger.Broadcast("str_OnFishNoFood");
                });
                return;
            }

            Collider area;
            if (m_DicFishingArea.TryGetValue(fishPos, out area))
            {
                // The helper is placed at the player's current position and turned horizontally
                // toward the area centre, so the player fishes where it stands, facing the water.
                FishingPos.transform.position = LocalPlayer.player.transform.position;
                FishingPos.transform.LookAt(new Vector3(area.transform.position.x, FishingPos.transform.position.y, area.transform.position.z));
                if (LocalPlayer.MoveToAndFish(FishingPos.transform.position, FishingPos))
                {
                    // The position is synced and the start request sent only when MoveToAndFish
                    // accepts; zero bait or scene ids are logged but still sent.
                    SelfPlayerSyncPosition(FishingPos.transform.position);
                    GameMsg_C2S_StartFishing msg = new GameMsg_C2S_StartFishing();
                    msg.m_nBaitType = CSingleton<ClientFish>.Singleton.FishingFoodID;
                    Room.RoomBase rom = AppInterface.RoomModule.GetRoom();
                    msg.m_nSceneID = (int)rom.RoomParam.m_StageID;
                    if (msg.m_nBaitType == 0 || msg.m_nSceneID == 0)
                    {
                        Debug.Log("Error:SceneID:" + msg.m_nSceneID.ToString() + "msg.m_nBaitType" + msg.m_nBaitType.ToString());
                    }
                    //播放钓鱼动作
                    CSingleton<ClientFish>.Singleton.SendStartFish(msg);
                }
            }
            else
            {
                Debug.Log("FishAreaError");
            }
        }
        private void InitFishPosEffect(Transform root)
        {
            // Any previous effect asset is destroyed before a new one is loaded.
            if (fishFXAsset != null)
            {
                fishFXAsset.Destroy();
                fishFXAsset = null;
            }
            fishFXAsset = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_Scene, "FX_diaoyubiaoshi_001");
            fishFXAsset.Load(() =>
            {
                GameObject Obj_Prefab = fishFXAsset.Prefab as GameObject;
                List<Vector3> posList = new List<Vector3>();
                // Four effects are placed at fixed local offsets under the area root, one per
                // entry, and each particle system is appended to fishEffectList.
                posList.Add(new Vector3(-34.97f, -1.86f, -3.24f));
                posList.Add(new Vector3(-38.71f, -1.86f, 1.39f));
                posList.Add(new Vector3(-14.54f, -1.86f, 27.92f));
                posList.Add(new Vector3(-14.54f, -1.86f, 24.07f));
                List<Vector3> posList_1 = posList;
                for (int i = 0; i < 4; i++)
                {
                    GameObject fx = GameObject.Instantiate(Obj_Prefab, root);
                    fx.transform.localPosition = posList_1[i];
                    fx.transform.localRotation = Quaternion.identity;
                    fx.transform.localScale = Vector3.one;
                    UnityEngine.ParticleSystem ps = fx.GetComponent<UnityEngine.ParticleSystem>();
                    fishEffectList.Add(ps);
                }
            });
        }
        #endregion

        #region 礼物
        private void InitGift(Dictionary<byte, uint> gifts)
        {
            // Each entry of the server map goes through the same path as a single update.
            foreach (var gift in gifts)
            {
                RefreshGift(gift.Key, gift.Value);
            }
        }
        protected void RefreshGift(byte index, uint giftID)
        {
            // Created on first use under the stage, so StageObject must already exist.
            if (m_giftRoot == null)
            {
                m_giftRoot = GameObject.Instantiate<GameObject>(new GameObject(), StageObject.transform);
                m_giftRoot.name = "giftBoxRoot";
            }
            GameObject obj = null;
            // The gift id is recorded for every update, including 0 for an emptied box.
            if (m_GiftBoxIDDic.ContainsKey(index))
            {
                m_GiftBoxIDDic[index] = giftID;
            }
            else
            {
                m_GiftBoxIDDic.Add(index, giftID);
            }
            if (giftID != 0)
            {
                // An existing box is reused: it is moved to the configured position with a random
                // yaw, renamed to its index, its billboard shows the gift name, and both are
                // shown.
                if (m_GiftBoxDic.ContainsKey(index))
                {
                    obj = m_GiftBoxDic[index];
                    obj.transform.localPosition = Vector3.zero + Config_t_partyisland_constant.Singleton.GetGiftBoxPos(index);
                    obj.transform.localRotation = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.up);
                    obj.name = index.ToString();

                    UI.UI_Billboard_ModelName ctrl = m_giftBoxUI[index];
                    ctrl.Show(Config_t_gift.Singleton.GetConfig(giftID).f_Name, string.Empty);
                    ctrl.SetActive(true);
                    obj.SetActive(true);
                }
                else
                {
                    // A new box model loads asynchronously; the dictionary entry, Firework tag and
                    // billboard appear only in the callback, so clicks and opening find the box
                    // only after loading.
                    ModelAssetItem modelAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, "GiftBox");
                    modelAsset.Load(() =>
                    {
                        obj = UnityEngine.Object.Instantiate(modelAsset.Prefab, m_giftRoot.transform) as GameObject;
                        obj.transform.localPosition = Config_t_partyisland_constant.Singleton.GetGiftBoxPos(index);
                        obj.transform.localRotation = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.up);
                        obj.name = index.ToString();
                        // The Firework tag and the index name let OnClickRay and CheckGiftBox
                        // identify the box.
                        obj.tag = TagName.Firework;

                        m_GiftBoxDic.Add(index, obj);
                        var ctrl = AppInterface.GUIModule.BillboardUI.GetModelTopUI(obj.transform.Find("TopPos"), CurrentCamera);
                        ctrl.Show(Config_t_gift.Singleton.GetConfig(giftID).f_Name, string.Empty);
                        m_giftBoxUI[index] = ctrl;

                    });
                }
            }
            else
            {
                // A gift id of 0 opens the box if one is present.
                if (giftID == 0 && m_GiftBoxDic.ContainsKey(index) && m_GiftBoxDic[index] != null)
                {
                    ShowGiftAnim(index);
                }
            }
        }

        private void CheckGiftBox(string index)
        {
            // The box name is its index, set in RefreshGift, so it parses back to the byte key
            // used in both dictionaries.
            byte i = byte.Parse(index);
            CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandPickGift(i, m_GiftBoxIDDic[i]);
        }
        private void ShowGiftAnim(byte index)
        {
            // Boxes not in the dictionary, never loaded or already opening, are ignored.
            if (m_GiftBoxDic.ContainsKey(index))
            {
                GameDefine.Mono.StartCoroutine(PlayOpenBoxAnimAndDestroy(index));
            }
        }
        System.Collections.IEnumerator PlayOpenBoxAnimAndDestroy(byte index)
        {
            GameObject obj = m_GiftBoxDic[index];
            // Removed before the animation so a second pick or update for the same index finds no
            // box.
            m_GiftBoxDic.Remove(index);
            if (obj != null)
            {
                // The collider is off during the animation so the box cannot be clicked again.
                obj.GetComponent<BoxCollider>().enabled = false;
                Animation ani = obj.GetComponent<Animation>();
                ani.CrossFade("open_1");

                Transform effect = obj.transform.Find("OpenEffect");
                if (effect != null)
                {
                    effect.gameObject.SetActive(true);
                }

                // After 1.7 s the billboard and effect are hidden.
                yield return new WaitForSeconds(1.7f);
                if (obj != null)
                {
                    m_giftBoxUI[index].gameObject.SetActive(false);
                    if (effect != null)
                    {
                        effect.gameObject.SetActive(false);
                    }
                    // The open animation is rewound to its first frame by playing it, setting time
                    // 0, sampling and disabling the state, then the collider is turned back on and
                    // the box deactivated; it is not destroyed and stays under m_giftRoot.
                    AnimationState anistate = ani["open_1"];
                    ani.Play("open_1");
                    anistate.time = 0;
                    ani.Sample();
                    anistate.enabled = false;
                    obj.GetComponent<BoxCollider>().enabled = true;
                    obj.SetActive(false);
                }
            }
        }
        #endregion
    }
}
