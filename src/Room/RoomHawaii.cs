/*
 * Runs a Hawaii world-room scene on top of RoomBase. It joins or creates the server room, loads
 * the stage, fishing points, NPCs, effects and UI in chained asynchronous steps, then runs
 * per-frame checks for the dancing area, the swimming volume and the fishing zones. Server events
 * arrive through Messenger listeners that are registered in RegisterMessage and removed in
 * RemoveMessage, and they drive the stage-dance controller and the firework box objects. Box
 * GameObjects and their overhead billboards are kept in two dictionaries keyed by the same
 * position id, so each path that removes a box also recycles its billboard. Swimming is decided
 * from plane transforms under SwimArea, and entering or leaving it swaps movement, spirit, baby,
 * shadow and costume state for each player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using DG.Tweening;
using Dance;
using static GameDefine;
using Modules.UI;
using UnityEngine;
using JallaRa.Network.Utility;
using JallaRa;

namespace Room
{
    public class RoomHawaii : RoomBase, IWorldWideRoom
    {
        /// <summary>
        /// NPCs built by InitNPC for the configs whose scene id matches the stage; Dispose destroys
        /// them and clears the list.
        /// </summary>
        private List<JapanNPC> m_listNPC;
        /// <summary>
        /// Plane transforms under the stage's SwimArea. CheckIsInSwimArea treats a point as inside
        /// only when it lies on the forward side of every plane, and element 0 also serves as the
        /// water-surface height in CheckMoveTargetPos.
        /// </summary>
        private List<Transform> swimAreaList = new List<Transform>();
        /// <summary>
        /// Live box objects keyed by position id, which is also the index into boxPosArray and the
        /// object's name. An entry is removed as soon as an open is processed, so later events for
        /// the same id are ignored.
        /// </summary>
        private Dictionary<ushort, GameObject> dicBoxObj = new Dictionary<ushort, GameObject>();
        /// <summary>
        /// Overhead name billboards keyed by the same id as dicBoxObj; each one is handed back
        /// through RecycleModelUI when its box goes away.
        /// </summary>
        private Dictionary<ushort, UI_Billboard_ModelName> dicBoxsTop = new Dictionary<ushort, UI_Billboard_ModelName>();
        /// <summary>
        /// Fishing trigger colliders keyed by the byte parsed from each PosRoot child's name.
        /// LoadFishingPoint fills this once, and Update shares it with ClientFish through
        /// FishingParameter.
        /// </summary>
        private Dictionary<byte, Collider> m_DicFishingArea = new Dictionary<byte, Collider>();
        private ModelAssetItem modelAssetItem;
        private float m_Time;
        /// <summary>
        /// Key of the fishing collider the local player was last found in; it is copied into the
        /// current FishingParameter.
        /// </summary>
        private byte index;
        /// <summary>
        /// Seconds since the fishing-spot particles were last replayed; it resets each time it
        /// passes 10.
        /// </summary>
        private float effecttimer;

        private List<ParticleSystem> fishEffectList = new List<ParticleSystem>();
        private Vector3 m_OriginalPos;
        private Vector3 m_OriginalAngle;
        /// <summary>
        /// Downward shift applied to a swimming player's position before the swim-area test;
        /// underwaterHeight is the upward shift used for the submerged test.
        /// </summary>
        private Vector3 offsetHeight = new Vector3(0, 0.4f, 0);
        private Vector3 underwaterHeight = new Vector3(0, 0.3f, 0);
        private GameObject objBubbleEffect;
        private GameObject objBloomEffect;
        private Transform dancePosRoot;
        private NGUIAssetItem m_assetFish;
        private EffectAssetItem fishFXAsset;
        /// <summary>
        /// Counts the finished loads started by LoadOther; the third completion finishes the step.
        /// </summary>
        private int loadOtherCount;
        /// <summary>
        /// Time.time of the last move-blocking tip in CheckMoveTargetPos, used to show that tip at
        /// most once every 3 seconds.
        /// </summary>
        private float displayTipsTime;
        private Bounds danceArea;
        private bool isInDancingArea;
        /// <summary>
        /// Frame counter for CheckIsInDancingArea, which only tests the area on every 20th call.
        /// </summary>
        private int checkTimer;
        private List<Transform> dancePosList = new List<Transform>();
        private RoomDancerController dancerCtrl;
        private bool isOnHook;
        /// <summary>
        /// Set once the current dancer positions have been applied; dance begin and end events are
        /// ignored until then.
        /// </summary>
        private bool isInitTaikoInfo;
        private bool isIn;
        /// <summary>
        /// Frame counter for UpdateCheckSwimArea, which runs its checks on every 5th call.
        /// </summary>
        private int checkCount;
        /// <summary>
        /// True after a swim-blocking tip was shown, so the tip isn't repeated until the local
        /// player is found outside the swim area.
        /// </summary>
        private bool isDisplayTips;

        private GameObject smallBoxPrefab;
        private GameObject bigBoxPrefab;
        /// <summary>
        /// Spawn points for boxes; a box with position id n is placed at boxPosArray[n].
        /// </summary>
        private Transform[] boxPosArray;
        private GameObject boxParent;
        private GameObject FishingPos;

        /// <summary>
        /// Creates the dance controller up front, so IsRoomDancer and OnClickRay can query it
        /// before the stage finishes loading.
        /// </summary>
        public RoomHawaii() : base(eRoomModel.Hawaii)
        {
            dancerCtrl = new RoomDancerController();
        }

        /// <summary>
        /// A role counts as a room dancer when the dance controller holds an entry for it, whether
        /// that entry was built from the player or from their baby.
        /// </summary>
        public override bool IsRoomDancer(uint roleID)
        {
            if (dancerCtrl != null && dancerCtrl.GetDancer(roleID) != null)
            {
                return true;
            }
            return false;
        }

        #region Message


        /// <summary>
        /// Every listener added here has a matching removal in RemoveMessage with the same name and
        /// handler. Adding one without the other would leave a handler on the static Messenger
        /// after this room is disposed.
        /// </summary>
        protected override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<byte, bool>.AddListener("Str_BeginRoomDance", OnBeginRoomDance);
            Messenger<uint, byte>.AddListener("Str_EndRoomDance", OnEndRoomDance);
            Messenger<List<ushort>>.AddListener("Str_RefreshFireworkPoint", OnRefreshBoxPos);
            Messenger<ushort, byte>.AddListener("Str_NotifyLightFirework", OnNotifyBox);
            Messenger<ushort, byte, int>.AddListener("Str_OpenHawaiiBoxRes", OnSelfOpenBox);
            Messenger<byte>.AddListener("str_MoveToStagePos", GoToRoomDancePos);
            Messenger.AddListener("Str_SyncTaikoInfo", OnSyncTaikoInfo);
            Messenger<byte>.AddListener("LocalPlayerGoToFish", LocalPlayerMoveToFish);
            Messenger.AddListener("LocalPlayerCancelFish", LocalPlayerCancelFish);
        }

        protected override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<byte, bool>.RemoveListener("Str_BeginRoomDance", OnBeginRoomDance);
            Messenger<uint, byte>.RemoveListener("Str_EndRoomDance", OnEndRoomDance);
            Messenger<List<ushort>>.RemoveListener("Str_RefreshFireworkPoint", OnRefreshBoxPos);
            Messenger<ushort, byte>.RemoveListener("Str_NotifyLightFirework", OnNotifyBox);
            Messenger<ushort, byte, int>.RemoveListener("Str_OpenHawaiiBoxRes", OnSelfOpenBox);
            Messenger<byte>.RemoveListener("str_MoveToStagePos", GoToRoomDancePos);
            Messenger.RemoveListener("Str_SyncTaikoInfo", OnSyncTaikoInfo);
            Messenger<byte>.RemoveListener("LocalPlayerGoToFish", LocalPlayerMoveToFish);
            Messenger.RemoveListener("LocalPlayerCancelFish", LocalPlayerCancelFish);
        }

        #endregion

        /// <summary>
        /// When the client isn't yet in a server room, the base start is deferred: the method
        /// listens for the quick-enter result, asks to enter the Hawaii lobby and quick-join, and
        /// shows a loading window, and OnCreateRoomSuc later calls base.Start. Otherwise base.Start
        /// runs at once.
        /// </summary>
        public override void Start(RoomParam param)
        {
            CSingleton<ClientMusicPlayer>.Singleton.CurrentMusicPlace = (ushort)eMusicPlace.Hawaii;
            CSingleton<ClientMusicPlayer>.Singleton.RandomSongAndPlay(null, true);
            // The stage resource name is resolved from the scene config before RoomParam is
            // stored, so LoadStage can build its asset path on either start path.
            param.m_StageName = Config_t_scene.Singleton.GetConfig(param.m_StageID).f_Resources;
            this.RoomParam = param;
            if (!CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
            {
                Messenger<EQuickEnterRoomRes>.AddListener(ClientRoom.str_CallbackQuickEnterRoomFail, this.OnQuickEnterRoomFail);
                Messenger<GameMsg_S2C_CreateRoomSuc>.AddListener(ClientRoom.m_StringCallBackCreateRoomSuc, this.OnCreateRoomSuc);
                CSingleton<ClientRoom>.Singleton.SendMsgEnterLobby(CreateRoomType.Hawaii);
                CSingleton<ClientRoom>.Singleton.SendMsgQuickEnterRoom();
                UIMessageMgr.ShowLoadingWnd(0.0f, true);
            }
            else
            {
                base.Start(this.RoomParam);
            }
        }

        /// <summary>
        /// The failure and success handlers each remove both listeners, so whichever reply arrives
        /// first disarms the other. On failure the localized reason is shown, loading is hidden and
        /// the room is quit.
        /// </summary>
        private void OnQuickEnterRoomFail(EQuickEnterRoomRes res)
        {
            Messenger<EQuickEnterRoomRes>.RemoveListener(ClientRoom.str_CallbackQuickEnterRoomFail, this.OnQuickEnterRoomFail);
            Messenger<GameMsg_S2C_CreateRoomSuc>.RemoveListener(ClientRoom.m_StringCallBackCreateRoomSuc, this.OnCreateRoomSuc);
            // The enum value's name serves as the localization key.
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()));
            UIMessageMgr.HideLoadingWnd();
            AppInterface.RoomModule.QuitRoom();
        }

        /// <summary>
        /// Success path: after both listeners are removed, the deferred base.Start runs with the
        /// RoomParam that Start stored.
        /// </summary>
        void OnCreateRoomSuc(GameMsg_S2C_CreateRoomSuc suc)
        {
            Messenger<EQuickEnterRoomRes>.RemoveListener(ClientRoom.str_CallbackQuickEnterRoomFail, this.OnQuickEnterRoomFail);
            Messenger<GameMsg_S2C_CreateRoomSuc>.RemoveListener(ClientRoom.m_StringCallBackCreateRoomSuc, this.OnCreateRoomSuc);
            base.Start(this.RoomParam);
        }

        /// <summary>
        /// Per-frame work: ticks the dance controller, polls the dancing and swim areas on their
        /// own frame counters, replays the fishing markers every 10 seconds, and once a second
        /// decides whether the fishing entry window is shown.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (dancerCtrl != null)
            {
                dancerCtrl.Update();
            }

            CheckIsInDancingArea();
            UpdateCheckSwimArea();
            m_Time += Time.deltaTime;
            effecttimer += Time.deltaTime;
            if (effecttimer > 10f)
            {
                effecttimer = 0;
                SetFishPosEffectShow();
            }
            if (m_Time > 1f)
            {
                // While the joystick window is missing or inactive, the fishing window is hidden
                // and m_Time is not reset, so this branch is entered again every frame until the
                // joystick shows.
                if (!Modules.UI.UIManager.IsUIShowing(Modules.UI.UIFlag.ui_joy_stick)
                    || !Modules.UI.UIManager.GetUIWnd(Modules.UI.UIFlag.ui_joy_stick).CachedGameObject.activeSelf)
                {
                    UI_FishingEnterWnd.Hide();
                    return;
                }
                m_Time = 0;
                bool isInFishingArea = false;
                // The first collider whose bounds contain the player wins; with overlapping areas
                // the choice follows dictionary enumeration order. Its key also updates any
                // FishingParameter that ClientFish already holds.
                foreach (var item in m_DicFishingArea)
                {
                    if (item.Value.bounds.Contains(LocalPlayer.player.transform.position))
                    {
                        isInFishingArea = true;
                        index = item.Key;
                        if (CSingleton<ClientFish>.Singleton.CurFishParame != null)
                        {
                            CSingleton<ClientFish>.Singleton.CurFishParame.index = index;
                        }
                        break;
                    }
                }
                if (isInFishingArea)
                {
                    var room = Common.AppInterface.RoomModule.GetRoom();
                    // On each one-second pass while the player stays in an area, a fresh
                    // FishingParameter replaces ClientFish's current one and the entry window is
                    // created again with it.
                    if (room != null && room.EModel != eRoomModel.Waite)
                    {
                        FishingParameter param = new FishingParameter();
                        param.room = room;
                        param.index = index;
                        param.m_FishingCollider = m_DicFishingArea;
                        CSingleton<ClientFish>.Singleton.CurFishParame = param;
                        UI_FishingEnterWnd.Create(UIFlag.ui_spirit, param);
                    }
                }
                else
                {
                    Modules.UI.UI_FishingEnterWnd.Hide();
                }
            }  
        }

        /// <summary>
        /// Teardown order: reset the music place, destroy the dance controller, recycle the
        /// billboards, destroy the NPCs, run the base disposal, restore the camera from
        /// m_OriginalPos and m_OriginalAngle, then release the fishing effect asset.
        /// </summary>
        public override void Dispose()
        {
            CSingleton<ClientMusicPlayer>.Singleton.CurrentMusicPlace = (ushort)eMusicPlace.WhenNull;
            if (dancerCtrl != null)
            {
                dancerCtrl.Destroy();
            }
            
            // Billboards come from a shared pool, so each one is returned through RecycleModelUI
            // before the dictionary is cleared.
            using (var enumer = dicBoxsTop.GetEnumerator())
            {
                while (enumer.MoveNext())
                {
                        AppInterface.GUIModule.BillboardUI.RecycleModelUI(enumer.Current.Value);
                }
            }

            dicBoxsTop.Clear();
            if (m_listNPC != null)
            {
                for (int i = 0; i < m_listNPC.Count; i++)
                {
                    UnityEngine.Object.DestroyImmediate(m_listNPC[i]);
                }
                m_listNPC.Clear();
            }
            base.Dispose();
            ResetCam();
            if (fishFXAsset != null)
            {
                fishFXAsset.Destroy();
                fishFXAsset = null;
            }

        }

        /// <summary>
        /// Stage prefabs for this room live under Stage/Worldwide/ and are named by the scene
        /// config's resource field.
        /// </summary>
        protected override void LoadStage()
        {
            StageAsset = new StageAssetItem("Stage/Worldwide/", RoomParam.m_StageName);
            StageAsset.Load(LoadStageComplete);
        }

        /// <summary>
        /// Instantiates the stage under RoomRoot and caches named children. DancePos, DancingArea,
        /// SwimArea, BloomEffect and BoxPos are null-checked, while BoxPrefab/Box1, BoxPrefab/Box2
        /// and InitBoxPos are dereferenced directly and must exist. The fishing points and NPCs
        /// load afterwards in a coroutine.
        /// </summary>
        protected override void LoadStageComplete()
        {
            base.LoadStageComplete();
            LightObject = AppInterface.RoomModule.GetRoomLight(RoomRoot, 0.75f);
            StageObject = GameObject.Instantiate(StageAsset.Prefab, Vector3.zero, Quaternion.identity) as GameObject;
            StageObject.transform.parent = RoomRoot;
            StageObject.transform.localScale = Vector3.one;
            StageObject.transform.localPosition = Vector3.zero;


            // Child order under DancePos defines the stage position index used by GoToRoomDancePos
            // and DancerCtrlAddPlayer; for example, posIndex 2 means the third child.
            dancePosRoot = StageObject.transform.Find("DancePos");
            if (dancePosRoot)
            {
                dancePosList.Clear();
                foreach (Transform dancePos in dancePosRoot)
                {
                    dancePosList.Add(dancePos);
                }
            }

            Transform danceAreaTrans = StageObject.transform.Find("DancingArea");
            if (danceAreaTrans != null)
            {
                // The area's centre is the marker's world position and its size is the marker's
                // local scale, so a marker scaled (4,2,6) gives an axis-aligned box 4 by 2 by 6
                // units around it, without rotation or parent scale.
                danceArea = new Bounds(danceAreaTrans.position, danceAreaTrans.localScale);
            }

            Transform swimAea = StageObject.transform.Find("SwimArea");
            if (swimAea != null)
            {
                // SwimArea children are appended in child order; the first child becomes the
                // surface reference.
                foreach (Transform sigleArea in swimAea)
                {
                    swimAreaList.Add(sigleArea);
                }
            }

            Transform bloomTrans = StageObject.transform.Find("BloomEffect");
            if (bloomTrans != null)
            {
                objBloomEffect = bloomTrans.gameObject;
                objBloomEffect.SetActive(false);
            }

            // Box templates get the Firework tag so that CheckHitFeedback routes clicks on their
            // clones to ClickBox. NGUITools.AddChild later clones them under boxParent and gives
            // the clones the parent's layer, which is why boxParent gets the same layer 14.
            smallBoxPrefab = StageObject.transform.Find("BoxPrefab/Box1").gameObject;
            smallBoxPrefab.tag = TagName.Firework;
            smallBoxPrefab.layer = 14;

            bigBoxPrefab = StageObject.transform.Find("BoxPrefab/Box2").gameObject;
            bigBoxPrefab.tag = TagName.Firework;
            bigBoxPrefab.layer = 14;

            Transform tranPos = StageObject.transform.Find("BoxPos");
            if (tranPos != null)
            {
                // The array index equals child order, and a box's server position id is used
                // directly as this index.
                boxPosArray = new Transform[tranPos.childCount];
                for (int i = 0; i < boxPosArray.Length; i++)
                {
                    boxPosArray[i] = tranPos.GetChild(i);
                }
            }

            boxParent = StageObject.transform.Find("InitBoxPos").gameObject;
            boxParent.layer = 14;

            SetStageCell();
            
            // LoadFishingPoint parents its objects under StageObject, so it starts only after the
            // stage instance exists.
            Mono.StartCoroutine(LoadFishingPoint());
        }



        /// <summary>
        /// Loads the fishing-point prefab and then the extra NPC model. Each load is started and
        /// then polled through IsLoadComplete once per frame. Only after both does it create the
        /// config-driven NPCs, so InitNPC sees the fishing points and the model already in place.
        /// </summary>
        IEnumerator LoadFishingPoint()
        {
            m_assetFish = new NGUIAssetItem(UIFlag.ui_travel_world, "HawaiiNpcPos");
            m_assetFish.Load(() =>
            {
                GameObject prefab = (GameObject)m_assetFish.Prefab;
                Transform npcpos = StageObject.transform.Find("NpcPos");
                GameObject objposs = GameObject.Instantiate<GameObject>(prefab, Vector3.zero, Quaternion.identity, npcpos);
                objposs.name = "FishPos";
                objposs.transform.localPosition = Vector3.zero;
                Transform fishposes = objposs.transform.Find("FishingPos");
                Transform tran = objposs.transform.Find("FishingPos/PosRoot");
                int poscount = tran.childCount;
                for (int i = 0; i < poscount; i++)
                {
                    // byte.TryParse overwrites posid even on failure, so a child whose name isn't
                    // a byte gets key 0. With duplicate names, only the first child's collider is
                    // kept.
                    byte posid = 1;
                    byte.TryParse(tran.GetChild(i).name, out posid);
                    if (!m_DicFishingArea.ContainsKey(posid))
                    {
                        Collider collider = tran.GetChild(i).transform.GetComponent<Collider>();
                        m_DicFishingArea.Add(posid, collider);
                    }
                }

                // FishingPos is the nested FishingPos/FishingPos object; CheckFish reuses it as
                // the stand point and facing marker for each cast.
                FishingPos = fishposes.Find("FishingPos").gameObject;
                InitFishPosEffect(tran);
            });
            while (!m_assetFish.IsLoadComplete)
            {
                yield return null;
            }

            // Places one extra model at a fixed local offset and yaw under NpcPos and names it
            // "201".
            modelAssetItem = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, "NPC_yufu");
            modelAssetItem.Load(() =>
            {
               GameObject obj =(GameObject)modelAssetItem.Prefab;
               Transform npcpos1 = StageObject.transform.Find("NpcPos").transform;
               GameObject objs = GameObject.Instantiate(modelAssetItem.Prefab) as GameObject;
               objs.transform.parent = npcpos1;
               objs.transform.localPosition = new Vector3(-69.46f, 0.300f, 63.2f);
               objs.transform.localEulerAngles = new Vector3(0, -165, 0);
               objs.SetActive(true);
               objs.name = "201";
               });
            while (!modelAssetItem.IsLoadComplete)
            {
                yield return null;
            }

            

            // Runs last, after both asset waits have finished.
            InitNPC(StageObject);
        }

        /// <summary>
        /// Restarts every fishing-marker particle system; Update calls this every 10 seconds, and
        /// it does nothing before the effect asset has loaded.
        /// </summary>
        private void SetFishPosEffectShow()
        {
            if (fishEffectList.Count < 1)
            {
                return;
            }
            for (int i = 0; i < fishEffectList.Count; i++)
            {
                fishEffectList[i].Play();
            }
        }
        /// <summary>
        /// Any earlier effect asset is destroyed before a new one is made. When the asset loads,
        /// six marker instances are created under root at fixed local offsets, all at the same
        /// local height, and their particle systems are collected for SetFishPosEffectShow.
        /// </summary>
        private void InitFishPosEffect(Transform root)
        {
            if (fishFXAsset != null)
            {
                fishFXAsset.Destroy();
                fishFXAsset = null;
            }
            fishFXAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "FX_diaoyubiaoshi_001");
            fishFXAsset.Load(() =>
            {
                GameObject o1 = (GameObject)fishFXAsset.Prefab;
                GameObject obj = GameObject.Instantiate(o1, root);
                obj.transform.localPosition = new Vector3(11, -2.2f, -2);
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;
                ParticleSystem particle = obj.GetComponent<ParticleSystem>();
                fishEffectList.Add(particle);

              
                GameObject o2 = (GameObject)fishFXAsset.Prefab;
                GameObject obj2 = GameObject.Instantiate(o2, root);
                obj2.transform.localPosition = new Vector3(0, -2.2f, 1);
                obj2.transform.localRotation = Quaternion.identity;
                obj2.transform.localScale = Vector3.one;
                ParticleSystem particle2 = obj2.GetComponent<ParticleSystem>();
                fishEffectList.Add(particle2);


                GameObject o3 = (GameObject)fishFXAsset.Prefab;
                GameObject obj3 = GameObject.Instantiate(o3, root);
                obj3.transform.localPosition = new Vector3(-15, -2.2f, 0);
                obj3.transform.localRotation = Quaternion.identity;
                obj3.transform.localScale = Vector3.one;
                ParticleSystem particle3 = obj3.GetComponent<ParticleSystem>();
                fishEffectList.Add(particle3);


                GameObject o4 = (GameObject)fishFXAsset.Prefab;
                GameObject obj4 = GameObject.Instantiate(o4, root);
                obj4.transform.localPosition = new Vector3(-3, -2.2f, -10);
                obj4.transform.localRotation = Quaternion.identity;
                obj4.transform.localScale = Vector3.one;
                ParticleSystem particle4 = obj4.GetComponent<ParticleSystem>();
                fishEffectList.Add(particle4);


                GameObject o5 = (GameObject)fishFXAsset.Prefab;
                GameObject obj5 = GameObject.Instantiate(o5, root);
                obj5.transform.localPosition = new Vector3(-35, -2.2f, -72);
                obj5.transform.localRotation = Quaternion.identity;
                obj5.transform.localScale = Vector3.one;
                ParticleSystem particle5 = obj5.GetComponent<ParticleSystem>();
                fishEffectList.Add(particle5);

                GameObject o6 = (GameObject)fishFXAsset.Prefab;
                GameObject obj6 = GameObject.Instantiate(o6, root);
                obj6.transform.localPosition = new Vector3(-35, -2.2f, -64);
                obj6.transform.localRotation = Quaternion.identity;
                obj6.transform.localScale = Vector3.one;
                ParticleSystem particle6 = obj6.GetComponent<ParticleSystem>();
                fishEffectList.Add(particle6);
            });

          
        }
        /// <summary>
        /// Builds one NPC for each world-NPC config row whose scene id equals this stage's id, in
        /// config order; rows for other scenes are skipped.
        /// </summary>
        public void InitNPC(GameObject objStage)
        {
            m_listNPC = new List<JapanNPC>();
            for (int i = 0; i < Config_t_world_npc.Singleton.Array.Length; i++)
            {
                Item_t_world_npc Config = Config_t_world_npc.Singleton.Array[i];
                if (Config.f_SceneID == RoomParam.m_StageID)
                {
                    JapanNPC npc = JapanNPC.Init(objStage, Config, this);
                    m_listNPC.Add(npc);
                }
            }
        }

        /// <summary>
        /// Farther than 2 units away, the player walks to a point 1.5 units from the NPC on the
        /// line toward the player, kept at the player's own height, and the talk event fires on
        /// arrival; within 2 units it fires at once. Example: an NPC at (0,0,0) and a player at
        /// (10,0,0) give the target (1.5,0,0). The position is synced only when MoveTo accepts the
        /// move.
        /// </summary>
        public void TrySpeakToNPC(Item_t_world_npc npcConfig)
        {
            JapanNPC npc = FindNPC(npcConfig);
            if (npc == null)
            {
                return;
            }
            if (Vector3.Distance(LocalPlayer.player.transform.position, npc.transform.position) > 2)
            {
                Vector3 target = npc.transform.position + (LocalPlayer.player.transform.position - npc.transform.position).normalized * 1.5f;
                target.y = LocalPlayer.player.transform.position.y;
                if (LocalPlayer.MoveTo(target, ()=> {
                    Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", npc.gameObject);
                }))
                {
                    SelfPlayerSyncPosition(target);
                }
            }
            else
            {
                Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", npc.gameObject);
            }
        }

        /// <summary>
        /// Same approach rule as TrySpeakToNPC, but within 2 units nothing happens and finished is
        /// not invoked.
        /// </summary>
        public void TryMoveToPos(Vector3 vec, Action finished)
        {
            if (Vector3.Distance(LocalPlayer.player.transform.position, vec) > 2)
            {
                Vector3 target = vec + (LocalPlayer.player.transform.position - vec).normalized * 1.5f;
                target.y = LocalPlayer.player.transform.position.y;
                if (LocalPlayer.MoveTo(target, finished))
                {
                    SelfPlayerSyncPosition(target);
                }
            }
        }

        /// <summary>
        /// Matches by equality on the config object; returns null when no NPC was built for it.
        /// </summary>
        public JapanNPC FindNPC(Item_t_world_npc npcConfig)
        {
            return m_listNPC.Find((JapanNPC n) => { return n.Config == npcConfig; });
        }
        
        private void ResetCam()
        {
            CurrentCamera.transform.localPosition = m_OriginalPos;
            CurrentCamera.transform.localEulerAngles = m_OriginalAngle;
        }

        /// <summary>
        /// Starts three effect loads that all report to LoadOtherComplete; the counter is reset
        /// first so that the third completion of this batch finishes the step.
        /// </summary>
        protected override void LoadOther()
        {
            loadOtherCount = 0;
            ClickEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "Click_indicator");
            ClickEffectAsset.Load(LoadOtherComplete);
            SmallMaskAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Small");
            SmallMaskAsset.Load(LoadOtherComplete);
            BigMaskAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Big");
            BigMaskAsset.Load(LoadOtherComplete);
        }

        /// <summary>
        /// Only the third callback goes on, so the base completion and the click indicator happen
        /// once, after all three assets are ready. The indicator starts hidden under RoomRoot.
        /// </summary>
        protected override void LoadOtherComplete()
        {
            loadOtherCount++;
            if (loadOtherCount == 3)
            {
                base.LoadOtherComplete();
                IndicatorObject = GameObject.Instantiate(ClickEffectAsset.Prefab) as GameObject;
                IndicatorObject.transform.parent = RoomRoot;
                IndicatorObject.transform.localScale = Vector3.one;
                IndicatorObject.SetActive(false);
            }
        }

        protected override void LoadUI()
        {
            Mono.StartCoroutine(AsyncLoadUI());
        }

        /// <summary>
        /// Shows the window groups one after another, pumping each async iterator to the end before
        /// starting the next, and sets IsLoadUIComplete only after the last group.
        /// </summary>
        IEnumerator AsyncLoadUI()
        {
            var itor2 = UIManager.ShowUIAsync(UIFlag.ui_travel_world, UIFlag.ui_hawaii);
            while (itor2.MoveNext())
            {
                yield return null;
            }
            
            var itor3 = UIManager.ShowUIAsync(UIFlag.ui_joy_stick);
            while (itor3.MoveNext()) {
                yield return null;
            }
            
            var itor4 = UIManager.ShowUIAsync(UIFlag.ui_room_common);
            while (itor4.MoveNext()) {
                yield return null;
            }

            var itor = UIManager.ShowUIAsync(UIFlag.ui_world, UIFlag.ui_chat_bubble);
            while (itor.MoveNext()) {
                yield return null;
            }

            IsLoadUIComplete = true;
        }

        /// <summary>
        /// On entry, applies the dancer and box state already cached in ClientWorld instead of
        /// waiting for the next server event.
        /// </summary>
        protected override void BeginEnterRoom()
        {
            base.BeginEnterRoom();
            OnSyncTaikoInfo();
            OnRefreshBoxPos(CSingleton<ClientWorld>.Singleton.FireworkPosList);
        }

        /// <summary>
        /// Clicks are ignored while the local player is a stage dancer or is fishing, so
        /// tap-to-move can't pull them out of either state.
        /// </summary>
        protected override void OnClickRay(Ray ray)
        {
            if (dancerCtrl.GetDancer(LocalPlayer.roleId) != null)
            {
                return;
            }
            if (LocalPlayer.player.IsFishing)
            {
                return;
            }

            base.OnClickRay(ray);
        }

        /// <summary>
        /// Adjusts a tap-to-move target against the swim planes and needs at least one plane.
        /// Swimming: the target's height is capped at the surface plane swimAreaList[0], and if the
        /// target lies behind any other plane the move collapses to the current position. Not
        /// swimming: a target below the surface is lifted to surface height while baby view or a
        /// spirit skill is active, with a tip at most once every 3 seconds.
        /// </summary>
        protected override void CheckMoveTargetPos(ref Vector3 target)
        {
            if (LocalPlayer.IsSwimming)
            {
                if (target.y > swimAreaList[0].position.y)
                {
                    target.y = swimAreaList[0].position.y;
                }
                for (int i = 1; i < swimAreaList.Count; i++)
                {
                    // Plane 0 is skipped here because its height was already handled above.
                    if (Vector3.Dot(swimAreaList[i].forward, (target - swimAreaList[i].position).normalized) < 0)
                    {
                        target = LocalPlayer.player.transform.position;
                        break;
                    }
                }
            }
            else
            {
                if (target.y < swimAreaList[0].position.y)
                {
                    if (LocalPlayer.IsInChangeBabyView)
                    {
                        target.y = swimAreaList[0].position.y;
                        // Example: tips due at Time.time 10.0 and 12.5 show only the first, and
                        // one due at 13.1 shows again.
                        if (Time.time - displayTipsTime > 3)
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("请先取消宝宝视角!"));
                            displayTipsTime = Time.time;
                        }
                    }
                    else if (CSingleton<ClientSpirit>.Singleton.LeadingSpirit != null && CSingleton<ClientSpirit>.Singleton.LeadingSpirit.isUseSkill)
                    {
                        target.y = swimAreaList[0].position.y;
                        if (Time.time - displayTipsTime > 3)
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("请先取消已使用的精灵技能!"));
                            displayTipsTime = Time.time;
                        }
                    }
                }
                else
                {
                    isDisplayTips = false;
                }
            }
        }

        /// <summary>
        /// OnRefreshBoxPos names each box with its position id, so the name parses back to the id.
        /// NPC hits go straight to the talk event without walking.
        /// </summary>
        protected override bool CheckHitFeedback(GameObject hitObj)
        {
            if (hitObj.CompareTag(TagName.Firework))
            {
                ClickBox(ushort.Parse(hitObj.name));
                return true;
            }
            else if (hitObj.CompareTag(TagName.NPC))
            {
                Common.Messenger.Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", hitObj);
                return true;
            }

            return false;
        }

        /// <summary>
        /// When a dancing player leaves baby view, the dancer entry is rebuilt with the player,
        /// replacing the baby entry that DancerCtrlAddPlayer added.
        /// </summary>
        protected override void OnChangeCarriedBabyView(uint roleID, bool isUsing)
        {
            base.OnChangeCarriedBabyView(roleID, isUsing);

            RoomPlayer player = GetRoomPlayer(roleID);
            if (!isUsing && dancerCtrl.GetDancer(roleID) != null && player != null)
            {
                dancerCtrl.RemoveOneDancer(roleID);
                dancerCtrl.AddDancer(roleID, player);
            }
        }

        /// <summary>
        /// The dancer entry is dropped before the base removes the player, so the controller
        /// doesn't keep an entry for a player the room is releasing.
        /// </summary>
        protected override void OnQuitPlayer(uint roleId)
        {
            if (dancerCtrl != null)
            {
                dancerCtrl.RemoveOneDancer(roleId);
            }
            base.OnQuitPlayer(roleId);
        }

        /// <summary>
        /// On every 20th frame after the characters load, compares area containment with the cached
        /// flag and broadcasts only on a change; walking in flips the flag from false to true once
        /// and sends a single true.
        /// </summary>
        void CheckIsInDancingArea()
        {
            if (IsLoadCharacterComplete && danceArea != null)
            {
                checkTimer++;
                if (checkTimer >= 20)
                {
                    checkTimer = 0;
                    if (danceArea.Contains(LocalPlayer.player.transform.position) != isInDancingArea)
                    {
                        isInDancingArea = !isInDancingArea;
                        Common.Messenger.Messenger<bool>.Broadcast("changeDancingAreaState", isInDancingArea);
                    }
                }
            }
        }

        /// <summary>
        /// Out-of-range indices are ignored. On arrival the settings window closes and a
        /// begin-taiko-dance request is sent with a random Hawaii song, the fixed value 4 and the
        /// chosen position.
        /// </summary>
        void GoToRoomDancePos(byte posIndex)
        {
            if (posIndex < dancePosList.Count)
            {
                LocalPlayer.MoveTo(dancePosList[posIndex].position, () =>
                {
                    UIManager.HideUIWnd(UIFlag.ui_stage_setting);
                    //请求开始跳舞
                    uint musicID = Config_t_music.Singleton.RandomHawaiiMusic();
                    CSingleton<ClientWorld>.Singleton.SendMsgBeginTaikoDance(true, musicID, 4, posIndex);
                });

            }
        }

        /// <summary>
        /// Runs once, and only after everything has loaded; a call before that leaves
        /// isInitTaikoInfo false, so BeginEnterRoom or a later sync can still apply the positions.
        /// </summary>
        void OnSyncTaikoInfo()
        {
            if (!isInitTaikoInfo && IsAllLoadComplete)
            {
                isInitTaikoInfo = true;
                foreach (var item in CSingleton<ClientWorld>.Singleton.GetDancerPos)
                {
                    DancerCtrlAddPlayer(item.Value, item.Key);
                }
            }
        }

        /// <summary>
        /// The position is resolved to its occupant through ClientWorld, and an occupant of 0 drops
        /// the event. For the local player the on-hook flag is stored, and on-hook dancing starts
        /// when it is set.
        /// </summary>
        void OnBeginRoomDance(byte pos, bool isOnHook)
        {
            if (!isInitTaikoInfo)
            {
                return;
            }
            uint roleID = CSingleton<ClientWorld>.Singleton.GetDancePosRoleID(pos);
            if (roleID != 0)
            {
                if (roleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    //自己
                    DancerCtrlAddPlayer(LocalPlayer.roleId, pos);
                    this.isOnHook = isOnHook;
                    if (isOnHook)
                    {
                        SelfBeginOnHook();
                    }
                }
                else
                {
                    OtherPlayEnterDance(roleID, pos);
                }
            }
        }

        //自己开始跳舞
        IEnumerator SelfBeginTaikoDance()
        {
            //设置不可操作
            UIMessageMgr.ShowMsgEmptyMask(true);
            // Waits one frame after masking input, then hides the room UI, pins the camera on the
            // dance stage and disables camera control before the dance starts loading.
            yield return null;
            Messenger<bool>.Broadcast("OnChangeUIDisplayState", false);
            // 固定镜头
            Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState"
                , true, dancePosRoot.gameObject, 13f);
            CameraOperationController.CanUsed = false;
            uint musicID = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSongId;
            int musicDiff = (byte)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameLevel;
            bool loadComplete = false;
            // BeginDance's load callback sets loadComplete. The dance UI is shown in the meantime,
            // and the loop then waits for whichever of the two finishes last.
            dancerCtrl.BeginDance(musicID, OnDanceMusicComplete, () => { loadComplete = true; });

            yield return Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance, UIFlag.ui_dress_select));
            while (!loadComplete)
            {
                yield return null;
            }

            //音乐准备UI
            UI_DanceTaiko.CreateUI(musicID, musicDiff);
            while (!Modules.UI.UIManager.IsUIShowing(Modules.UI.UIFlag.ui_dance_taiko))
            {
                yield return null;
            }
            // Listening starts before the song panel is asked to show, so its finish event isn't
            // missed; OnBeginTaikoDance removes itself and so runs once per dance.
            Messenger.AddListener("DanceInfoPanelAnimOver", OnBeginTaikoDance);
            Messenger.Broadcast("ShowSongInfoPanel");
        }

        /// <summary>
        /// Ends the input mask, starts the music, and swaps the dress selector for the taiko
        /// window.
        /// </summary>
        void OnBeginTaikoDance()
        {
            UIMessageMgr.ShowMsgEmptyMask(false);
            Messenger.RemoveListener("DanceInfoPanelAnimOver", OnBeginTaikoDance);
            dancerCtrl.PlayDancingMusic();
            UIManager.HideUIWnd(UIFlag.ui_dress_select);
            UIManager.GetUIWnd(UIFlag.ui_dance_taiko).SetActiveByRoot(true);
        }

        //自己挂机跳舞
        void SelfBeginOnHook()
        {
            //主界面变成挂机界面
            UIManager.GetUIWnd(UIFlag.ui_hawaii).SetActiveByRoot(false);
            AppInterface.GUIModule.BillboardUI.SetParentRootActive(true);
            // Each on-hook round picks a new random Hawaii song; OnDanceMusicComplete calls this
            // method again while isOnHook holds, so songs play back to back.
            uint musicID = Config_t_music.Singleton.RandomHawaiiMusic();
            dancerCtrl.BeginDance(musicID, OnDanceMusicComplete, () => {
                //进入挂机状态
                UI_DanceOnHook.CreateUI(dancePosRoot); //挂机
                dancerCtrl.PlayDancingMusic();
            });
        }

        void OnDanceMusicComplete()
        {
            if (isOnHook)
            {
                SelfBeginOnHook();
            }
        }

        //其他玩家 跳舞
        void OtherPlayEnterDance(uint roleID, byte pos)
        {
            //他人
            DancerCtrlAddPlayer(roleID, pos);
        }

        /// <summary>
        /// A player in baby view dances through their baby's info instead of their avatar, and gets
        /// no entry if the baby info is missing. In both cases the avatar is snapped to the stage
        /// position's transform when the index is valid. Missing room players are ignored.
        /// </summary>
        void DancerCtrlAddPlayer(uint roleID, byte pos)
        {
            if (dancerCtrl != null)
            {
                RoomPlayer player = GetRoomPlayer(roleID);
                if (player == null)
                {
                    return;
                }
                // 宝宝视角时由宝宝跳舞
                if (!player.roomPlayer.IsBabyView)
                {
                    dancerCtrl.AddDancer(player.roleId, player);
                }
                else
                {
                    RoomBabyInfo babyInfo = BabyControl.GetRoomBabyInfo(roleID);
                    if (babyInfo != null)
                    {
                        dancerCtrl.AddDancer(roleID, babyInfo);
                    }
                }
                
                if (pos < dancePosList.Count)
                {
                    player.player.transform.position = dancePosList[pos].position;
                    player.player.transform.rotation = dancePosList[pos].rotation;
                }
            }
        }

        /// <summary>
        /// For the local player in on-hook mode, restores the main window, closes the on-hook
        /// window and ends the dance; in every local case all dancers then return to idle. Other
        /// players are just removed from the controller.
        /// </summary>
        void OnEndRoomDance(uint roleId, byte pos)
        {
            if (!isInitTaikoInfo) //初始化中
            {
                return;
            }

            if (roleId == LocalPlayer.roleId)
            {
                if (isOnHook)
                {
                    UIManager.GetUIWnd(UIFlag.ui_hawaii).SetActiveByRoot(true);
                    UIManager.HideUIWnd(UIFlag.ui_dance_onhook);
                    dancerCtrl.RemoveOneDancer(LocalPlayer.roleId);
                    dancerCtrl.EndDance();
                }

                dancerCtrl.AllDancerPlayIdle();
            }
            else
            {
                dancerCtrl.RemoveOneDancer(roleId);
            }
        }
        /// <summary>
        /// On every 5th frame after the characters load, re-evaluates swimming for each loaded
        /// remote player who is not in baby view and not using a spirit skill, then for the local
        /// player. A swimmer is tested 0.4 units lower than a walker, so entering and leaving
        /// happen at different heights near the surface.
        /// </summary>
        void UpdateCheckSwimArea()
        {
            if (!IsLoadCharacterComplete)
            {
                return;
            }

            checkCount++;
            if (checkCount == 5)
            {
                checkCount = 0;
                for (int i = 0; i < listRemotePlayers.Count; i++)
                {
                    if (listRemotePlayers[i].player.IsLoadComplete && !listRemotePlayers[i].IsInChangeBabyView 
                        && !listRemotePlayers[i].roomPlayer.IsUsingSpriteSkill())
                    {
                        if (listRemotePlayers[i].IsSwimming)
                        {
                            isIn = CheckIsInSwimArea(listRemotePlayers[i].player.transform.position - offsetHeight);
                        }
                        else
                        {
                            isIn = CheckIsInSwimArea(listRemotePlayers[i].player.transform.position);
                        }
                        if (listRemotePlayers[i].IsSwimming != isIn)
                        {
                            if (isIn)
                            {
                                EnterSwimmingState(listRemotePlayers[i]);
                            }
                            else
                            {
                                ExitSwimmingState(listRemotePlayers[i]);
                            }
                        }
                    }
                }

                if (LocalPlayer.IsSwimming)
                {
                    isIn = CheckIsInSwimArea(LocalPlayer.player.transform.position - offsetHeight);
                }
                else
                {
                    isIn = CheckIsInSwimArea(LocalPlayer.player.transform.position);
                }
                // Being seen outside re-arms the swim-blocking tip for the next attempt.
                if (!isIn)
                {
                    isDisplayTips = false;
                }
                if (LocalPlayer.IsSwimming != isIn)
                {
                    if (isIn)
                    {
                        // Entry is refused while baby view or a spirit skill is active. The tip
                        // shows once until the player is seen outside, and returning here also
                        // skips the underwater broadcast for this pass.
                        if (LocalPlayer.IsInChangeBabyView)
                        {
                            if (!isDisplayTips)
                            {
                                UIMessageMgr.ShowMessageTips(Localization.Get("请先取消宝宝视角!"));
                            }
                            isDisplayTips = true;
                            return;
                        }
                        else if (CSingleton<ClientSpirit>.Singleton.LeadingSpirit != null && CSingleton<ClientSpirit>.Singleton.LeadingSpirit.isUseSkill)
                        {  
                            if (!isDisplayTips)
                            {
                                UIMessageMgr.ShowMessageTips(Localization.Get("请先取消已使用的精灵技能!"));
                            }
                            isDisplayTips = true;
                            return;
                        }
                        EnterSwimmingState(LocalPlayer);
                        
                    }
                    else
                    {
                        ExitSwimmingState(LocalPlayer);
                    }
                }
                // While swimming, a point 0.3 units above the player is tested, and the result is
                // broadcast as the underwater state.
                if (LocalPlayer.IsSwimming)
                {
                    isIn = CheckIsInSwimArea(LocalPlayer.player.transform.position + underwaterHeight);
                    Messenger<bool>.Broadcast("ChangeUnderwaterState", isIn);
                }
            } 
        }

        /// <summary>
        /// A point is inside only if the dot of each plane's forward with the direction to the
        /// point is not negative. A point exactly at a plane's position gives a zero vector and
        /// counts as inside, and with no planes every point is inside.
        /// </summary>
        protected override bool CheckIsInSwimArea(Vector3 pos)
        {
            for (int i = 0; i < swimAreaList.Count; i++)
            {
                if (Vector3.Dot(swimAreaList[i].forward, (pos - swimAreaList[i].position).normalized) < 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The bubble effect is looked up and attached to follow the local player's Bip001
        /// transform on first use only; later calls just toggle it.
        /// </summary>
        void ChangeBubbleEffectState(bool active)
        {
            if (objBubbleEffect == null)
            {
                objBubbleEffect = StageObject.transform.Find("BubbleEffect").gameObject;
                FollowPosition followComponent = objBubbleEffect.AddComponent<FollowPosition>();
                followComponent.x = true;
                followComponent.y = true;
                followComponent.z = true;
                followComponent.targetTrans = LocalPlayer.player.Bip001;
            }
            objBubbleEffect.SetActive(active);
        }

        /// <summary>
        /// Baby-view players are left unchanged. Others are marked swimming first; if an animation
        /// card is playing, the rest is skipped, and the local player who started the card syncs
        /// position and asks to stop it. Otherwise flight is cancelled, the walk or run choice is
        /// kept, the baby is removed, the spirit is recalled and the shadow is hidden. With RenYu
        /// clothing, the transform costume goes on without shoes before entering the sea.
        /// </summary>
        protected override void EnterSwimmingState(RoomPlayer player)
        {
            //宝宝视角
            if (player.roomPlayer.IsBabyView)
            {
                return;
            }

            player.IsSwimming = true;
            
            //播放动作卡，直接返回
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.IsUseAnimCard(player.roleId))
            {
                RoomPlayerAniCardInfo info = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetAnimCardInfo(player.roleId);
                if (player.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID && player.roleId == info.AskerID)
                {
                    SelfPlayerSyncPosition(player.player.transform.position);
                    CSingleton<ClientRoom>.Singleton.ReqStopAniCard();
                }

                return;
            }

            if (player.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                ChangeBubbleEffectState(true);
                Messenger.Broadcast("RefreshSwimmingState");
                //锁定飞行
                Messenger<bool>.Broadcast(ClientRoom.str_ChangeFlightStateUI, true);
            }
            //取消飞行
            player.player.IsInFlight = false;
            //切换移动方式
            player.ChangeMoveType(player.roomPlayer.moveType == RoomRoleMoveType.Run ? RoomRoleMoveType.Run : RoomRoleMoveType.Walk);
            player.SetPlayerRun(false);
            bool isRenYu = false;
            if (player.roomPlayer.IsCarryBaby)
            {
                // The carried baby is removed for the swim; ExitSwimmingState restores it with
                // InitOneBaby.
                BabyControl.RemoveOneBaby(player.roleId);                  
            }
            
            //召回精灵      
            player.player.SpiritRest();
            if (player.player.ShadowObj != null)
            {
                player.player.ShadowObj.SetActive(false);
            }

            if (IsPutOnRenYuCloth(player))
            {
                isRenYu = true;
                // Costume ids come from the RenYu transform lists, chosen by the player's sex
                // type.
                List<uint> renyuList = new List<uint>((player.roomPlayer.sextype == (byte)ClientData.Sex_Type.Boy)
                    ? ItemCommonDef.RenYuTransformIDsBoy : ItemCommonDef.RenYuTransformIDsGirl);
                player.player.LoadAndPutOnCostume(renyuList);
                player.player.ChangeOneCostumeActive(ItemCloth_3rdType.Shoes, false);
            }
            //进入水里
            player.player.EnterSea(isRenYu);
        }

        /// <summary>
        /// Leaving is skipped entirely while an animation card plays, so IsSwimming stays true
        /// until a later check after the card. Otherwise it reverses EnterSwimmingState: restores
        /// the baby, leads the spirit out, shows the shadow, and puts back the RenYu item costume
        /// and shoes. It reapplies the move type after ExitSea and releases the local player's
        /// bubble effect and flight lock.
        /// </summary>
        protected override void ExitSwimmingState(RoomPlayer player)
        {
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.IsUseAnimCard(player.roleId))
            {
                return;
            }
            player.IsSwimming = false;
            if (player.roomPlayer.IsCarryBaby)
            {
                BabyControl.InitOneBaby(player);                
            }

            player.LeadingSpirit();
            if (player.player.ShadowObj != null)
            {
                player.player.ShadowObj.SetActive(true);
            }

            if (IsPutOnRenYuCloth(player))
            {
                List<uint> itemSexList = new List<uint>((player.roomPlayer.sextype == (byte)ClientData.Sex_Type.Boy)
                    ? ItemCommonDef.RenYuItemIDsBoy : ItemCommonDef.RenYuItemIDsGirl);
                player.player.LoadAndPutOnCostume(itemSexList);
                player.player.ChangeOneCostumeActive(ItemCloth_3rdType.Shoes, true);
            }
            // The move type is read before ExitSea and reapplied after it, and running is turned
            // back on for Run.
            RoomRoleMoveType moveType = player.roomPlayer.moveType;
            player.player.ExitSea();
            player.ChangeMoveType(moveType);
            if (moveType == RoomRoleMoveType.Run)
            {
                player.SetPlayerRun(true);
            }

            if (player.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                ChangeBubbleEffectState(false);
                Messenger.Broadcast("RefreshSwimmingState");
                //解锁飞行
                Messenger<bool>.Broadcast(ClientRoom.str_ChangeFlightStateUI, false);
            }
        }

        /// <summary>
        /// The local player's outfit comes from the current cloth group; remote players use the
        /// equip list the room holds for them.
        /// </summary>
        bool IsPutOnRenYuCloth(RoomPlayer player)
        {
            List<uint> equipList;
            if (player.roleId == LocalPlayer.roleId)
            {
                equipList = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedClothByID();
            }
            else
            {
                equipList = player.roomPlayer.equipIdList;
            }
            return ItemCommonDef.CheckIsRenyu(equipList, player.roomPlayer.sextype);
        }

        //随机取宝箱位置
        public Vector3 GetBoxPos()
        {
            // Picks an existing box uniformly at random and returns its world position.
            var keyList = new List<ushort>(dicBoxObj.Keys);
            int index = new System.Random().Next(keyList.Count);
            return dicBoxObj[keyList[index]].transform.position;
        }

        /// <summary>
        /// For each id, any existing box and billboard are removed first, then a new box is spawned
        /// if ClientWorld still has a firework at that id, so ids without one end up empty.
        /// Example: ids [3], with a small box present and a big-box config, replace it with a big
        /// box at boxPosArray[3].
        /// </summary>
        void OnRefreshBoxPos(List<ushort> posList)
        {
            for (int i = 0; i < posList.Count; i++)
            {
                ushort pos = posList[i];

                if (dicBoxObj.ContainsKey(posList[i]))
                {
                    UnityEngine.Object.Destroy(dicBoxObj[pos]);
                    dicBoxObj.Remove(pos);

                    if (dicBoxsTop.ContainsKey(pos))
                    {
                        AppInterface.GUIModule.BillboardUI.RecycleModelUI(dicBoxsTop[pos]);
                        dicBoxsTop.Remove(pos);
                    }                   
                }
                //生成箱子
                Item_t_world_firework config = CSingleton<ClientWorld>.Singleton.GetFirework(pos);
                if (config != null)
                {
                    GameObject box = NGUITools.AddChild(boxParent, config.f_FireworkID == Config_t_world_firework.BigBoxID ? bigBoxPrefab : smallBoxPrefab);
                    box.transform.SetPositionAndRotation(boxPosArray[pos].position, boxPosArray[pos].rotation);
                    // The name carries the id back to CheckHitFeedback.
                    box.name = pos.ToString();
                    box.SetActive(true);
                    dicBoxObj[pos] = box;

                    if (!dicBoxsTop.ContainsKey(pos))
                    {
                        // The billboard follows the box's TopPos child and shows the config name.
                        var boxTopUI = Common.AppInterface.GUIModule.BillboardUI.GetModelTopUI(box.transform.Find("TopPos"), CurrentCamera, 0.1f);
                        boxTopUI.Show(config.f_Name, null);
                        dicBoxsTop[pos] = boxTopUI;
                    }

                    
                }                
            }
        }

        /// <summary>
        /// Another player's open: the box and its billboard leave the dictionaries at once and the
        /// animation plays without a reward window. Unknown position ids or config ids are ignored.
        /// </summary>
        void OnNotifyBox(ushort pos, byte id)
        {
            if (dicBoxObj.ContainsKey(pos) && (Config_t_world_firework.Singleton.GetConfig(id) != null))
            {
                Mono.StartCoroutine(PlayOpenBoxAnimAndDestroy(dicBoxObj[pos], id, false));
                dicBoxObj.Remove(pos);

                if (dicBoxsTop.ContainsKey(pos))
                {
                    Common.AppInterface.GUIModule.BillboardUI.RecycleModelUI(dicBoxsTop[pos]);
                    dicBoxsTop.Remove(pos);
                }
            }
        }

        /// <summary>
        /// Plays the open animation, shows OpenEffect if present, waits 1.7 seconds, then destroys
        /// the box; the null check covers an object destroyed during the wait. With isShowReward,
        /// the reward window lists the config's parsed rewards.
        /// </summary>
        IEnumerator PlayOpenBoxAnimAndDestroy(GameObject obj, uint configID, bool isShowReward)
        {
            if (configID == Config_t_world_firework.BigBoxID)
            {
                obj.GetComponent<Animation>().CrossFade("open_3");
            }
            else
            {
                obj.GetComponent<Animation>().CrossFade("open_1");
            }

            Transform fx = obj.transform.Find("OpenEffect");
            if (fx != null)
            {
                fx.gameObject.SetActive(true);
            }

            yield return new WaitForSeconds(1.7f);
            if (obj != null)
            {
                UnityEngine.Object.Destroy(obj);
            }

            if (isShowReward)
            {
                Modules.UI.UI_ItemRewardWnd.Create(GameHelper.ParseRewardItems(Config_t_world_firework.Singleton.GetConfig(configID).f_Reward));
            }
        }

        /// <summary>
        /// The local player's open result. A big box needs three openers: openCount 1 plays open_1,
        /// 2 plays open_2, the progress n/3 is shown and the box stays. At 3, or for any other box,
        /// the box is removed and destroyed and the reward window appears.
        /// </summary>
        void OnSelfOpenBox(ushort pos, byte id, int openCount)
        {
            if (dicBoxObj.ContainsKey(pos))
            {
                Item_t_world_firework config201102 = Config_t_world_firework.Singleton.GetConfig(id);
                if (config201102 != null)
                {
                    if (config201102.f_FireworkID == Config_t_world_firework.BigBoxID && openCount != 3)
                    {
                        dicBoxObj[pos].GetComponent<Animation>().CrossFade(openCount == 1 ? "open_1" : "open_2");
                        UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("开启进度：{0}/{1}\n大宝箱，需要3人协作才能开启，开启奖励会通过邮件发送。"), openCount, 3));
                        return;
                    }
                    //生成奖励提示
                    Mono.StartCoroutine(PlayOpenBoxAnimAndDestroy(dicBoxObj[pos], id, true));
                    dicBoxObj.Remove(pos);

                    if (dicBoxsTop.ContainsKey(pos))
                    {
                        Common.AppInterface.GUIModule.BillboardUI.RecycleModelUI(dicBoxsTop[pos]);
                        dicBoxsTop.Remove(pos);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the light request only if ClientWorld still has a firework at this id; otherwise a
        /// tip is shown instead.
        /// </summary>
        void ClickBox(ushort pos)
        {
            if (CSingleton<ClientWorld>.Singleton.GetFirework(pos) != null)
            {
                CSingleton<ClientWorld>.Singleton.SendMsgLightFirework(pos);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该宝箱已被打开！"));
            }
        }

        /// <summary>
        /// Only interactions of type 1 play, using the chair found by formatting
        /// ChairPath_FromStage with the index and passing the bloom effect object.
        /// </summary>
        protected override void PlayOnceChairInterection(uint roleId, uint index)
        {
            RoomPlayer roomPlayer = GetRoomPlayer(roleId);
            if (roomPlayer != null)
            {
                Item_t_scene_interaction interaction = Config_t_scene_interaction.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, index);
                if (interaction.f_Type == 1)
                {
                    Transform tran = StageObject.transform.Find(string.Format(ChairPath_FromStage, index.ToString()));
                    roomPlayer.PlayRoomInterection(tran, objBloomEffect, interaction);
                }
            }
        }
        /// <summary>
        /// Hides the fishing UI, clears the fishing data, returns the player to idle and removes
        /// the rod.
        /// </summary>
        private void LocalPlayerCancelFish()
        {
            Messenger<bool>.Broadcast("IsShowFishUI", false);
            CSingleton<ClientFish>.Singleton.ClearFishingData();
            LocalPlayer.player.PlayIdleAnim();
            LocalPlayer.player.DestroyFishRod();
        }
        /// <summary>
        /// Ignored while the player can't move; otherwise runs the fishing checks for the requested
        /// area key.
        /// </summary>
        private void LocalPlayerMoveToFish(byte fishPos)
        {
            if (!LocalPlayer.player.CanMove())
            {
                return;
            }
            CheckFish(fishPos);
        }

        /// <summary>
        /// The checks run in order, and the first failing state shows its tip and returns false.
        /// The final sitting-state check fails without a tip.
        /// </summary>
        protected bool CheckSelfCanFish()
        {
            if (LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.DriveCar ||
               LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.Sprite)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除坐骑状态再执行此操作。"));
                return false;
            }

            if (LocalPlayer.player.IsPlayingAnimCard)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除当前动作再执行此操作。"));
                return false;
            }

            if (LocalPlayer.player.IsSpiritAvatar)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除化身技能再执行此操作。"));
                return false;
            }

            if (LocalPlayer.IsSitDownIng)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先站立再执行此操作。"));
                return false;
            }


            if (LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.Fly)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除飞行状态再执行此操作。"));
                return false;
            }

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
        /// Needs bait: with none, an OK box appears, and pressing it broadcasts str_OnFishNoFood.
        /// With bait and a known area key, FishingPos is placed at the player and turned to face
        /// the area's collider on the horizontal plane. If MoveToAndFish accepts, the position is
        /// synced and StartFishing is sent with the bait id and stage id.
        /// </summary>
        protected void CheckFish(byte fishPos)
        {
            if (!CheckSelfCanFish())
            {
                return;
            }
            
            uint itemFoodId = CSingleton<ClientFish>.Singleton.FishingFoodID;
            if (CSingleton<ClientItem>.Singleton.GetItemAllCount(itemFoodId) < 1)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("鱼饵不足！"), () =>
                {
                    Messenger.Broadcast("str_OnFishNoFood");
                    return;
                });
                return;
            }
            Collider value;
            if (m_DicFishingArea.TryGetValue(fishPos, out value))
            {
                FishingPos.transform.position = LocalPlayer.player.transform.position;
                // Using FishingPos's own height for the look target keeps it level; a player at y
                // 0.3 and a collider at y 2 still give zero pitch.
                FishingPos.transform.LookAt(new Vector3(value.transform.position.x, FishingPos.transform.position.y, value.transform.position.z));

                if (LocalPlayer.MoveToAndFish(FishingPos.transform.position, FishingPos))
                {
                    SelfPlayerSyncPosition(FishingPos.transform.position);
                    GameMsg_C2S_StartFishing msg = new GameMsg_C2S_StartFishing();
                    msg.m_nBaitType = itemFoodId;
                    RoomBase room = Common.AppInterface.RoomModule.GetRoom();
                    msg.m_nSceneID = (int)room.RoomParam.m_StageID;
                    // A zero bait or scene id is logged, but the message is still sent.
                    if (msg.m_nBaitType == 0 || msg.m_nSceneID == 0)
                    {
                        Debug.Log("Error:SceneID:" + msg.m_nSceneID + "msg.m_nBaitType" + msg.m_nBaitType);
                    }
                    CSingleton<ClientFish>.Singleton.SendStartFish(msg);
                }
               
            }
            else
            {
                Debug.Log("FishAreaError");
            }
           
        }

    }
}
