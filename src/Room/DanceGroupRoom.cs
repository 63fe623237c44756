/*
 * Runs a dance-group social room: it joins or quick-enters the room, loads the stage, its
 * navigation mesh, the dance seats, the fishing areas and the NPCs, and then handles blessing,
 * fishing, hot-spring and soap actions for the local player and for remote players. Start either
 * enters directly or waits for the server's quick-enter result. After that, LoadStageComplete
 * reads the seat and god anchor from the DancePos prefab and starts the LoadFishingPoint
 * coroutine, which chains the fishing areas, the NPC model and InitNPC. LoadOther builds
 * GodBlessController from RoomRoot and the god anchor, and LoadOtherComplete counts the four asset
 * callbacks. Messenger events registered in RegisterMessage drive the per-player actions, while
 * Update polls the fishing areas and keeps the blessing controller and the effects ticking.
 */
using Common;
using ClientData;
using System;
using JallaRa.Network.Utility;
using UnityEngine;
using Modules.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Dance.Behavior;
using Dance;
using JallaRa;
using Common.Messenger;

namespace Room
{
    /// <summary>
    /// A room type with the DanceGroup model: it adds dance seats, a god-blessing controller,
    /// fishing areas, hot-spring navigation links and NPCs to the shared room flow of RoomBase.
    /// </summary>
    public sealed class DanceGroupRoom : RoomBase, IWorldWideRoom
    {
        /// <summary>
        /// Created in LoadOther and used by the blessing handlers, IsRoomDancer, Update and
        /// OnChangeCarriedBabyView; all but Update, Dispose and OnChangeCarriedBabyView use it
        /// without a null check, so they rely on LoadOther having run.
        /// </summary>
        GodBlessController godBlessCtrl;

        /// <summary>
        /// Filled by InitNPC once the NPC model has loaded; FindNPC searches it, so it stays null
        /// until the LoadFishingPoint coroutine finishes.
        /// </summary>
        private List<JapanNPC> m_listNPC;

        private ModelAssetItem modelAssetItem;

        /// <summary>
        /// Camera local position and angles captured in LoadStageComplete; ResetCam writes them
        /// back on Dispose.
        /// </summary>
        private Vector3 m_OriginalPos;
        private Vector3 m_OriginalAngle;

        /// <summary>
        /// World positions of the dance seats, keyed by the byte parsed from each child name of the
        /// DancePos prefab; CheckBless and AddPlayerBless look seats up here by index.
        /// </summary>
        private Dictionary<byte, Vector3> m_DicDancePos = new Dictionary<byte, Vector3>();

        Unity.AI.Navigation.NavMeshLink[] linkList;

        /// <summary>
        /// World positions of the NavMeshLink objects found in the stage, collected in
        /// LoadStageComplete; OnNavMeshToHotSpring picks the nearest one as its destination.
        /// </summary>
        Vector3[] hotSpringPos;
        /// <summary>
        /// Fishing trigger colliders keyed by the byte parsed from each AreaRoot child name; Update
        /// tests the player against their bounds and CheckFish aims at the matching collider.
        /// </summary>
        Dictionary<byte, Collider> m_DicFishingArea = new Dictionary<byte, Collider>();
        NGUIAssetItem m_asset;//舞团预制体
        NGUIAssetItem m_assetFish;//位置点预制体
        Transform godTrans;
        EffectAssetItem fishFXAsset;//钓鱼标识资源
        private List<ParticleSystem> fishEffectList = new List<ParticleSystem>();
        /// <summary>
        /// LoadOtherComplete increments this on each asset callback and finishes loading once it
        /// equals effectTotalCount; LoadOther sets the total to 4 (three effects plus the blessing
        /// controller asset) before starting the loads.
        /// </summary>
        int effectLoadCount;
        int effectTotalCount = 3;
        /// <summary>
        /// Marker object from the fishing prefab; CheckFish moves and rotates it and then hands it
        /// to MoveToAndFish as the pose to fish from.
        /// </summary>
        GameObject FishingPos;
        /// <summary>
        /// Accumulates frame time; Update replays the fishing marker effects each time it passes 10
        /// seconds.
        /// </summary>
        float effecttimer;
        public DanceGroupRoom() : base(eRoomModel.DanceGroup)
        {
        }

        /// <summary>
        /// Releases the DancePos asset, the blessing controller and the fishing effect asset, and
        /// puts the camera back to the pose recorded when the stage loaded.
        /// </summary>
        public override void Dispose()
        {
            if (m_asset != null)
            {
                m_asset.Destroy();
                m_asset = null;
            }
            // godBlessCtrl is created in LoadOther, so it is still null if the room is disposed
            // before that point.
            if (godBlessCtrl != null)
                godBlessCtrl.Destroy();
            base.Dispose();
            // Runs after base.Dispose; it restores m_OriginalPos and m_OriginalAngle, which stay
            // zero vectors if LoadStageComplete never ran.
            ResetCam();
            if (fishFXAsset != null)
            {
                fishFXAsset.Destroy();
                fishFXAsset = null;
            }
        }

        public override void Start(RoomParam param)
        {
            // The parameters are stored first because OnCreateRoomSuc later calls base.Start with
            // this same RoomParam.
            this.RoomParam = param;

            // When the client is not in a room yet, it asks the server to join, and the room start
            // waits for either the create-room success or the quick-enter failure callback.
            if (!CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
            {
                // Both listeners are removed by whichever of OnQuickEnterRoomFail or
                // OnCreateRoomSuc runs, so only the first server reply is acted on.
                Messenger<EQuickEnterRoomRes>.AddListener(ClientRoom.str_CallbackQuickEnterRoomFail, OnQuickEnterRoomFail);
                Messenger<GameMsg_S2C_CreateRoomSuc>.AddListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnCreateRoomSuc);
                CSingleton<ClientRoom>.Singleton.SendMsgEnterLobby(CreateRoomType.DanceGroupRoom);
                CSingleton<ClientRoom>.Singleton.SendMsgQuickEnterRoom();
                // The loading window stays up during the wait; the failure path hides it, and
                // nothing in this class hides it on success.
                UIMessageMgr.ShowLoadingWnd(0,true);
            }
            else
            {
                base.Start(this.RoomParam);
            }
        }

        /// <summary>
        /// Delegates to the blessing controller, so it needs godBlessCtrl to exist; a role counts
        /// as a room dancer only while the controller reports it as a dancer.
        /// </summary>
        public override bool IsRoomDancer(UInt32 roleID)
        {
            if (godBlessCtrl.IsDancer(roleID))
                return true;
            return false;
        }

        /// <summary>
        /// Every listener added here has a matching RemoveListener with the same delegate in
        /// RemoveMessage; a handler added to one list and not the other stays subscribed after the
        /// room leaves.
        /// </summary>
        protected override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<byte>.AddListener("LocalPlayerGoToBless", LocalPlayerMoveToBless);
            Messenger.AddListener("LocalPlayerCancelBless", LocalPlayerCancelBless);
            Messenger<uint, byte>.AddListener("SyncAddBlessPlayer", AddPlayerBless);
            Messenger<uint>.AddListener("SyncRemoveBlessPlayer", RemovePlayerBless);
            Messenger.AddListener("SyncAllBlessPlayer", SyncAllBlessPlayerStatus);
            Messenger.AddListener("SyncBlessEnd", EndGodBless);
            Messenger<int, int>.AddListener(ClientRoom.str_EnterHotSpringRes, EnterHotSpringRes);
            Messenger<uint, bool, Vector3>.AddListener(ClientRoom.str_NotifyEnterHotSpring, NotifyEnterHotSpring);
            Messenger.AddListener("Str_ThrowSoapSuc", OnSelfThrowSoapSuc);
            Messenger<uint>.AddListener("Str_NotifyThrowSoap", OnOtherThrowSoap);
            Messenger<GameMsg_S2C_DanceGroup_PickUpSoapRes>.AddListener("Str_PickUpSoapSuc", OnSelfPickUpSoapSuc);
            Messenger.AddListener("NavMeshToHotSpring", OnNavMeshToHotSpring);
            Messenger<byte>.AddListener("LocalPlayerGoToFish", LocalPlayerMoveToFish);
            Messenger.AddListener("LocalPlayerCancelFish", LocalPlayerCancelFish);
        }

        protected override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<byte>.RemoveListener("LocalPlayerGoToBless", LocalPlayerMoveToBless);
            Messenger.RemoveListener("LocalPlayerCancelBless", LocalPlayerCancelBless);
            Messenger<uint, byte>.RemoveListener("SyncAddBlessPlayer", AddPlayerBless);
            Messenger<uint>.RemoveListener("SyncRemoveBlessPlayer", RemovePlayerBless);
            Messenger.RemoveListener("SyncAllBlessPlayer", SyncAllBlessPlayerStatus);
            Messenger.RemoveListener("SyncBlessEnd", EndGodBless);
            Messenger<int, int>.RemoveListener(ClientRoom.str_EnterHotSpringRes, EnterHotSpringRes);
            Messenger<uint, bool, Vector3>.RemoveListener(ClientRoom.str_NotifyEnterHotSpring, NotifyEnterHotSpring);
            Messenger.RemoveListener("Str_ThrowSoapSuc", OnSelfThrowSoapSuc);
            Messenger<uint>.RemoveListener("Str_NotifyThrowSoap", OnOtherThrowSoap);
            Messenger<GameMsg_S2C_DanceGroup_PickUpSoapRes>.RemoveListener("Str_PickUpSoapSuc", OnSelfPickUpSoapSuc);
            Messenger.RemoveListener("NavMeshToHotSpring", OnNavMeshToHotSpring);
            Messenger<byte>.RemoveListener("LocalPlayerGoToFish", LocalPlayerMoveToFish);
            Messenger.RemoveListener("LocalPlayerCancelFish", LocalPlayerCancelFish);
        }

        /// <summary>
        /// On a failed quick enter, shows the localized text keyed by the enum value's name, hides
        /// the loading window and quits the room instead of starting it.
        /// </summary>
        private void OnQuickEnterRoomFail(EQuickEnterRoomRes res)
        {
            Messenger<EQuickEnterRoomRes>.RemoveListener(ClientRoom.str_CallbackQuickEnterRoomFail, OnQuickEnterRoomFail);
            Messenger<GameMsg_S2C_CreateRoomSuc>.RemoveListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnCreateRoomSuc);
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()));
            UIMessageMgr.HideLoadingWnd();
            AppInterface.RoomModule.QuitRoom();
        }

        /// <summary>
        /// On success, the same room object continues into the normal base start sequence with the
        /// parameters saved in Start.
        /// </summary>
        private void OnCreateRoomSuc(GameMsg_S2C_CreateRoomSuc suc)
        {
            Messenger<EQuickEnterRoomRes>.RemoveListener(ClientRoom.str_CallbackQuickEnterRoomFail, OnQuickEnterRoomFail);
            Messenger<GameMsg_S2C_CreateRoomSuc>.RemoveListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnCreateRoomSuc);
            base.Start(this.RoomParam);
        }

        protected override void LoadStage()
        {
            // The stage asset is looked up by the stage name carried in RoomParam, and
            // LoadStageComplete is the callback.
            StageAsset = new StageAssetItem(ModelAssetHelp.SubFolder_Stage, this.RoomParam.m_StageName);
            StageAsset.Load(LoadStageComplete);
        }

        protected override void LoadStageComplete()
        {
            base.LoadStageComplete();
            // The room light is created under RoomRoot, with 0.8 passed to GetRoomLight.
            LightObject = Common.AppInterface.RoomModule.GetRoomLight(RoomRoot, 0.8f);
            StageObject =
                    UnityEngine.Object.Instantiate(this.StageAsset.Prefab, Vector3.zero, Quaternion.identity) as GameObject;
            StageObject.transform.parent = RoomRoot;
            StageObject.transform.localScale = Vector3.one;
            StageObject.transform.localPosition = Vector3.zero;

            // The DancePos prefab loads asynchronously, so m_DicDancePos and godTrans are filled
            // only when this callback runs, which can be after the rest of this method.
            m_asset = new NGUIAssetItem(UIFlag.ui_dance_regiment, "DancePos");
            m_asset.Load(() =>
            {
                GameObject fishPos = GameObject.Instantiate<GameObject>((GameObject)m_asset.Prefab, Vector3.zero, Quaternion.identity, StageObject.transform);
                fishPos.transform.localPosition = Vector3.zero;
                // Only the first child of the prefab instance is read; its children are the seats
                // and the god anchor.
                Transform root = fishPos.transform.GetChild(0);
                int count = root.childCount;
                for (int i = 0; i < count; i++)
                {
                    byte k = 1;
                    // Byte.TryParse sets k to 0 when the name is not a number, so the havePos
                    // check is what keeps such children out of the seat table.
                    bool havePos = Byte.TryParse(root.GetChild(i).name, out k);
                    // When two children parse to the same number, the first one wins; for example,
                    // two children named "3" leave the position of the earlier one under key 3.
                    if (!m_DicDancePos.ContainsKey(k) && havePos)
                    {
                        // The world position is stored, so seat lookups do not depend on the
                        // hierarchy of the prefab later.
                        m_DicDancePos.Add(k, root.GetChild(i).transform.position);
                    }
                    // Each child whose name is not a byte becomes the god anchor; with several
                    // such children, the last one visited is kept.
                    if (havePos == false)
                    {
                        godTrans = root.GetChild(i).transform;
                    }
                }
            });

            m_OriginalPos = CurrentCamera.transform.localPosition;
            m_OriginalAngle = CurrentCamera.transform.localEulerAngles;

            // The NavMeshTag children are switched on before the builder below is cycled.
            foreach (Transform item in StageObject.transform.Find("NavMeshTag"))
            {
                item.gameObject.SetActive(true);
            }
            GameObject navMeshBuilder = StageObject.transform.Find("NavMeshBuilder").gameObject;
            // Turning the NavMeshBuilder object off and then on makes Unity call OnDisable and
            // then OnEnable on its components, after the tagged objects above are active.
            navMeshBuilder.SetActive(false);
            navMeshBuilder.SetActive(true);

            Transform linkRoot = StageObject.transform.Find("NavMeshLink");
            // Includes the links on inactive children too, because GetComponentsInChildren is
            // called without the includeInactive flag set to false.
            linkList = linkRoot.GetComponentsInChildren<Unity.AI.Navigation.NavMeshLink>();
            hotSpringPos = new Vector3[linkList.Length];
            for (int i = 0, imax = linkList.Length; i < imax; ++i)
            {
                // Each link is refreshed and its position is recorded; hotSpringPos has the same
                // length and order as linkList.
                linkList[i].UpdateLink();
                hotSpringPos[i] = linkList[i].transform.position;
            }
            // The fishing points load in a coroutine on the shared MonoBehaviour, so this method
            // returns before the fishing areas or NPCs exist.
            SetStageCell();
            GameDefine.Mono.StartCoroutine(LoadFishingPoint());
        }

        /// <summary>
        /// A coroutine: it loads the fishing prefab, waits for both position assets, loads the NPC
        /// model, waits again, and then creates the NPCs from config.
        /// </summary>
        System.Collections.IEnumerator LoadFishingPoint()
        {
            m_assetFish = new NGUIAssetItem(UIFlag.ui_travel_world, "DanceGroupNpcPos");
            m_assetFish.Load(() =>
            {
                GameObject fishingPos = GameObject.Instantiate<GameObject>((GameObject)m_assetFish.Prefab, Vector3.zero, Quaternion.identity, StageObject.transform);
                // The instance is renamed to "NpcPos" so the NPC model callback below can find it
                // under the stage.
                fishingPos.name = "NpcPos";
                // Fixed local offset of the fishing/NPC prefab inside the stage.
                fishingPos.transform.localPosition = new Vector3(-2.38f, 0, -20.84f);
                Transform root = fishingPos.transform.Find("FishingPos/AreaRoot");
                int count = root.childCount;
                for (int i = 0; i < count; i++)
                {
                    byte k = 1;
                    // A child name that is not a number parses to key 0; unlike the dance seats,
                    // it is still stored, under 0, if no earlier child used that key.
                    Byte.TryParse(root.GetChild(i).name, out k);
                    if (!m_DicFishingArea.ContainsKey(k))
                    {
                        Collider collider = root.GetChild(i).transform.GetComponent<Collider>();
                        m_DicFishingArea.Add(k, collider);
                    }
                }
                FishingPos = fishingPos.transform.Find("FishingPos/FishingPos").gameObject;
                // The marker effects are attached under the first area of this AreaRoot.
                InitFishPosEffect(root);
            });

            // NPC loading waits for both the dance position asset and the fishing point asset, so
            // "NpcPos" exists when the model callback runs below.
            while (!m_asset.IsLoadComplete || !m_assetFish.IsLoadComplete)
            {
                yield return null;
            }
            modelAssetItem = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, "NPC_yufu");
            modelAssetItem.Load(() =>
            {
                GameObject prefab = modelAssetItem.Prefab as GameObject;
                // Find("NpcPos") depends on the fishing prefab having been instantiated and
                // renamed in the callback above, which the wait above ensures.
                Transform root = StageObject.transform.Find("NpcPos").transform;

                GameObject obj = UnityEngine.Object.Instantiate(modelAssetItem.Prefab) as GameObject;
                obj.transform.parent = root;
                obj.transform.localPosition = Vector3.zero;
                obj.SetActive(true);
                // The NPC model instance is named "201" under NpcPos.
                obj.name = "201";
            });

            while (!modelAssetItem.IsLoadComplete)
            {
                yield return null;
            }
            // InitNPC runs only after both position assets and the NPC model report
            // IsLoadComplete.
            InitNPC(StageObject);
        }
        /// <summary>
        /// Replays every fishing marker particle system; Update calls it every 10 seconds, and it
        /// does nothing before the effect asset has loaded.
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
        /// Any effect asset from an earlier call is destroyed before a new one is loaded, so
        /// fishFXAsset always refers to the latest load.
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
                GameObject prefab = fishFXAsset.Prefab as GameObject;

                // Three copies of the marker effect are placed around the first fishing area, at
                // local offsets (0, -0.25, -6), (6, -0.25, 2) and (-6, -0.25, 2).
                GameObject eff1 = GameObject.Instantiate<GameObject>(prefab, root.GetChild(0));
                eff1.transform.localPosition = new Vector3(0, -0.25f, -6);
                eff1.transform.localRotation = Quaternion.identity;
                eff1.transform.localScale = Vector3.one;
                ParticleSystem eff1ps = eff1.GetComponent<ParticleSystem>();
                fishEffectList.Add(eff1ps);

                GameObject eff2 = GameObject.Instantiate<GameObject>(prefab, root.GetChild(0));
                eff2.transform.localPosition = new Vector3(6, -0.25f, 2);
                eff2.transform.localRotation = Quaternion.identity;
                eff2.transform.localScale = Vector3.one;
                ParticleSystem eff2ps = eff2.GetComponent<ParticleSystem>();
                fishEffectList.Add(eff2ps);

                GameObject eff3 = GameObject.Instantiate<GameObject>(prefab, root.GetChild(0));
                eff3.transform.localPosition = new Vector3(-6, -0.25f, 2);
                eff3.transform.localRotation = Quaternion.identity;
                eff3.transform.localScale = Vector3.one;
                ParticleSystem eff3ps = eff3.GetComponent<ParticleSystem>();
                fishEffectList.Add(eff3ps);
            });
        }

        /// <summary>
        /// Creates a JapanNPC for each row of the world NPC config whose f_SceneID equals the
        /// current stage ID; for example, stage ID 5 creates NPCs only for rows with f_SceneID 5.
        /// The list is replaced on each call.
        /// </summary>
        public void InitNPC(GameObject objStage)
        {
            m_listNPC = new List<JapanNPC>();
            for (int i = 0; i < Config_t_world_npc.Singleton.Array.Length; i++)
            {
                Item_t_world_npc config = Config_t_world_npc.Singleton.Array[i];
                if (config.f_SceneID == this.RoomParam.m_StageID)
                {
                    JapanNPC npc = JapanNPC.Init(objStage, config, this);
                    m_listNPC.Add(npc);
                }
            }
        }

        /// <summary>
        /// 尝试与NPC谈话
        /// </summary>
        /// <param name="npcConfig"></param>
        public void TrySpeakToNPC(Item_t_world_npc npcConfig)
        {
            // FindNPC returns null when no NPC matches the config, and the Unity boolean check
            // also treats a destroyed NPC as missing.
            JapanNPC npc = FindNPC(npcConfig);
            if (!npc)
                return;


            // Beyond 2 units, the player first walks to a point 1.5 units from the NPC on the line
            // toward the player, kept at the player's own height. For example, with the NPC at
            // (0,0,0) and the player at (4,1,0), the offset direction is about (0.97,0.24,0), so
            // the target is about (1.46,1,0) once y is set to 1.
            if (Vector3.Distance(LocalPlayer.player.transform.position, npc.transform.position) > 2f)
            {
                Vector3 vec = npc.transform.position + (LocalPlayer.player.transform.position - npc.transform.position).normalized * 1.5f;
                vec.y = LocalPlayer.player.transform.position.y;
                // The talk event is broadcast from the arrival callback, and the position sync is
                // sent only when MoveTo accepted the move.
                if (LocalPlayer.MoveTo(vec, () =>
                {
                    Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", npc.gameObject);
                }))
                {
                    SelfPlayerSyncPosition(vec);
                }
            }
            else
            {
                // Within 2 units, the talk event is broadcast right away without moving.
                Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", npc.gameObject);
            }
        }

        public void TryMoveToPos(Vector3 vec, Action finished)
        {

        }

        /// <summary>
        /// 查找产生NPC
        /// </summary>
        /// <param name="npcConfig"></param>
        /// <returns></returns>
        public JapanNPC FindNPC(Item_t_world_npc npcConfig)
        {
            // Matches by reference equality on the config item, so the caller must pass the same
            // config object that InitNPC used.
            return m_listNPC.Find(n => n.Config == npcConfig);
        }

        /// <summary>
        /// A tap on an object tagged as an NPC opens the NPC conversation and returns true; any
        /// other hit returns false.
        /// </summary>
        protected override bool CheckHitFeedback(GameObject hitObj)
        {
             
            if (hitObj.CompareTag(TagName.NPC))
            {
                Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", hitObj);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Restores the camera pose recorded in LoadStageComplete.
        /// </summary>
        void ResetCam()
        {
            CurrentCamera.transform.localPosition = m_OriginalPos;
            CurrentCamera.transform.localEulerAngles = m_OriginalAngle;
        }

        /// <summary>
        /// Starts four loads that all report to LoadOtherComplete: the click indicator, the small
        /// and big spirit masks, and the blessing controller's asset.
        /// </summary>
        protected override void LoadOther()
        {
            // The counter is reset before any load starts, so each of the four callbacks counts
            // once toward the total.
            effectLoadCount = 0;
            effectTotalCount = 4;
            ClickEffectAsset =
                new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "Click_indicator");
            ClickEffectAsset.Load(LoadOtherComplete);
            SmallMaskAsset =
                new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Small");
            SmallMaskAsset.Load(LoadOtherComplete);
            BigMaskAsset =
                new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Big");
            BigMaskAsset.Load(LoadOtherComplete);

            // godTrans comes from the DancePos load callback and is passed as it is, so it is null
            // if that callback has not run yet.
            godBlessCtrl = new GodBlessController(RoomRoot, godTrans);
            godBlessCtrl.LoadAsset(LoadOtherComplete);
        }

        /// <summary>
        /// Finishes only on the call where the count reaches the total; with a total of 4, the
        /// first three callbacks only increment, and the fourth runs base completion and creates
        /// the hidden click indicator.
        /// </summary>
        protected override void LoadOtherComplete()
        {
            effectLoadCount++;
            if (effectTotalCount == effectLoadCount)
            {
                base.LoadOtherComplete();
                // The click indicator is instantiated from the click effect prefab under RoomRoot
                // and starts inactive.
                IndicatorObject = UnityEngine.Object.Instantiate(ClickEffectAsset.Prefab) as GameObject;
                IndicatorObject.transform.parent = RoomRoot;
                IndicatorObject.transform.localScale = Vector3.one;
                IndicatorObject.SetActive(false);
            }
        }

        /// <summary>
        /// UI loading runs as a coroutine, and IsLoadUIComplete is set only at the end of
        /// LoadUIAssets.
        /// </summary>
        protected override void LoadUI()
        {
            GameDefine.Mono.StartCoroutine(LoadUIAssets());
        }

        protected override void LoadUIComplete()
        {
            base.LoadUIComplete();
        }

        System.Collections.IEnumerator LoadUIAssets()
        {
            // Each ShowUIAsync enumerator is stepped once per frame until it ends, so the four UI
            // groups open strictly one after another.
            var itor = UIManager.ShowUIAsync(UIFlag.ui_dance_regiment);
            while (itor.MoveNext())
                yield return null;

            itor = UIManager.ShowUIAsync(UIFlag.ui_room_common);
            while (itor.MoveNext())
                yield return null;

            itor = UIManager.ShowUIAsync(UIFlag.ui_joy_stick);
            while (itor.MoveNext())
                yield return null;

            itor = UIManager.ShowUIAsync(UIFlag.ui_world, UIFlag.ui_chat_bubble);
            while (itor.MoveNext())
                yield return null;

            IsLoadUIComplete = true;

            // When the room was opened with the "OpenFetaStartWnd" extension, the god sacrifice
            // window to show is chosen from the stored fete-start data compared with the current
            // sacrifice info.
            if (RoomParam != null && RoomParam.extend != null && RoomParam.extend.extend.Equals("OpenFetaStartWnd"))
            {
                if (CSingleton<ClientDanceRegiment>.Singleton.FeteStartTmpData != null)
                {
                    // A new god means all stages of the previous god were finished: the fete
                    // window is shown together with the "FinishAllGodStage" message, and the
                    // fete-start data is refreshed to the current god and stage.
                    if (CSingleton<ClientDanceRegiment>.Singleton.FeteStartTmpData.CheckIsNewGod(CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nGodID))
                    {
                        //不关闭舞团主界面,将祭拜开始化祭拜界面隐藏,用于上位显示
                        Modules.UI.UIManager.ShowUISync(UIFlag.ui_guardian_angle, UIFlag.ui_feta, UIFlag.none);
                        Item_t_god godCfg = Config_t_god.Singleton.GetConfig(CSingleton<ClientDanceRegiment>.Singleton.FeteStartTmpData.godId);
                        if (godCfg != null)
                        {
                            string godName = string.Format(Localization.Get("FinishAllGodStage"), godCfg.f_GodName);
                            UIMessageMgr.ShowMessageBoxOnlyOK(godName);
                        }
                        CSingleton<ClientDanceRegiment>.Singleton.RefreshGodFeteStart(
                            CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nGodID,
                            CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nStageID);
                    }
                    else if (CSingleton<ClientDanceRegiment>.Singleton.FeteStartTmpData.CheckIsNewStage(CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nStageID))
                    {
                        // A new stage that is also the current god's last stage is treated like a
                        // new god.
                        if (CSingleton<ClientDanceRegiment>.Singleton.FeteStartTmpData.CheckIsCurrGodLastStage())
                        {
                            //不关闭舞团主界面,将祭拜开始化祭拜界面隐藏,用于上位显示
                            Modules.UI.UIManager.ShowUISync(UIFlag.ui_guardian_angle, UIFlag.ui_feta, UIFlag.none);
                            Item_t_god godCfg = Config_t_god.Singleton.GetConfig(CSingleton<ClientDanceRegiment>.Singleton.FeteStartTmpData.godId);
                            if (godCfg != null)
                            {
                                string godName = string.Format(Localization.Get("FinishAllGodStage"), godCfg.f_GodName);
                                UIMessageMgr.ShowMessageBoxOnlyOK(godName);
                            }
                            CSingleton<ClientDanceRegiment>.Singleton.RefreshGodFeteStart(
                                CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nGodID,
                                CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nStageID);
                        }
                        else
                        {
                            //不关闭舞团主界面,将祭拜开始化祭拜界面隐藏,用于上位显示
                            Modules.UI.UIManager.ShowUISync(UIFlag.ui_guardian_angle, UIFlag.ui_start_feta, UIFlag.none);
                            //显示某个神的SRP模式已完成通关
                            Item_t_god_sacrifice sacrificeCfg = Config_t_god_sacrifice.Singleton.GetConfig(CSingleton<ClientDanceRegiment>.Singleton.FeteStartTmpData.godId);
                            if (sacrificeCfg != null)
                            {
                                // The mode name is localized from the eDanceGameMode enum name of
                                // the sacrifice config's f_Pattern, and is then formatted into the
                                // "FinishGodStage" message.
                                string modetip = Localization.Get(((eDanceGameMode)sacrificeCfg.f_Pattern).ToString());
                                string stageName = string.Format(Localization.Get("FinishGodStage"), modetip);
                                UIMessageMgr.ShowMessageBoxOnlyOK(stageName);
                            }
                            CSingleton<ClientDanceRegiment>.Singleton.RefreshGodFeteStart(
                                CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nGodID,
                                CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nStageID);
                        }
                    }
                    else
                    {
                        //不关闭舞团主界面,将祭拜开始化祭拜界面隐藏,用于上位显示
                        Modules.UI.UIManager.ShowUISync(UIFlag.ui_guardian_angle, UIFlag.ui_start_feta, UIFlag.none);
                    }
                }
            }

            // When the extension asks for the player-apply UI, the dance group base window opens
            // on tab 2 with top index 1.
            if (RoomParam != null && RoomParam.extend != null && RoomParam.extend.extend.Equals(UI_WorldChat_Ctrl.OpenPlayerApplyUI))
            {
                //不关闭舞团主界面,将确界面隐藏,用于舞团界面显示
                DanceGroupBaseWndExtend extend = new DanceGroupBaseWndExtend();
                extend.tagIndex = 2;
                extend.topIndex = 1;
                Modules.UI.UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dance_base, UIFlag.none, true, extend);
            }
        }

        /// <summary>
        /// After base entry, the blessing seats are applied once, provided the characters have
        /// finished loading.
        /// </summary>
        protected override void BeginEnterRoom()
        {
            base.BeginEnterRoom();
            SyncAllBlessPlayerStatus();
        }

        /// <summary>
        /// True only when there is a local player and the dance regiment data reports that role as
        /// blessing; OnClickRay and OnNavMeshToHotSpring use it to block movement.
        /// </summary>
        public bool SelfIsInBless
        {
            get
            {
                if (LocalPlayer != null && CSingleton<ClientDanceRegiment>.Singleton.CheckIsBlessingByRoleId(LocalPlayer.roleId))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Handler for the request to move to a blessing seat; it is ignored while the local
        /// character cannot move.
        /// </summary>
        void LocalPlayerMoveToBless(byte blessPos)
        {
            if (!LocalPlayer.player.CanMove())
                return;

            CheckBless(blessPos);
        }

        /// <summary>
        /// Handler for the request to go fishing at an area index; it is ignored while the local
        /// character cannot move.
        /// </summary>
        void LocalPlayerMoveToFish(byte fishPos)
        {
            if (!LocalPlayer.player.CanMove())
                return;
            CheckFish(fishPos);
        }

        /// <summary>
        /// Ends fishing on the client only: it hides the fishing UI, clears the fishing data, plays
        /// idle and removes the rod.
        /// </summary>
        void LocalPlayerCancelFish()
        {
            Messenger<bool>.Broadcast("IsShowFishUI", false);
            CSingleton<ClientFish>.Singleton.ClearFishingData();
            LocalPlayer.player.PlayIdleAnim();
            LocalPlayer.player.DestroyFishRod();
        }

        /// <summary>
        /// The checks run in this order: character state, bait count, hot spring, then area lookup.
        /// The first one that fails shows its message and stops, and the start message is sent only
        /// after MoveToAndFish accepts the move.
        /// </summary>
        protected void CheckFish(byte fishPos)
        {
            if(!CheckSelfCanFish())
            {
                return;
            }
            uint bait = CSingleton<ClientFish>.Singleton.FishingFoodID;
            if (CSingleton<ClientItem>.Singleton.GetItemAllCount(bait) < 1)
            {
                // A lack of bait shows a message and stops the flow here.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("鱼饵不足！"), () =>
                 {
                     Messenger.Broadcast("str_OnFishNoFood");
                 });
                return;
            }
            // Fishing is refused while in the hot spring, with the localized message for key
            // "556".
            if (LocalPlayer.player.IsInHotSpring)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("556"),()=> { });
                return;
            }
            Collider collider;
            if(m_DicFishingArea.TryGetValue(fishPos,out collider))
            {
                // The marker is placed at the player's current position and turned to face the
                // area collider horizontally, because the look target keeps the marker's own y;
                // the player fishes where it stands, facing the area.
                FishingPos.transform.position = LocalPlayer.player.transform.position;
                FishingPos.transform.LookAt(new Vector3(collider.transform.position.x, FishingPos.transform.position.y, collider.transform.position.z));
                if (LocalPlayer.MoveToAndFish(FishingPos.transform.position, FishingPos))
                {
                    SelfPlayerSyncPosition(FishingPos.transform.position);
                    GameMsg_C2S_StartFishing msg = new GameMsg_C2S_StartFishing();
                    msg.m_nBaitType = CSingleton<ClientFish>.Singleton.FishingFoodID;
                    RoomBase room = AppInterface.RoomModule.GetRoom();
                    // The scene ID is read from the active room's parameters, not from this
                    // instance.
                    msg.m_nSceneID = (int)room.RoomParam.m_StageID;
                    // A zero bait or scene ID is only logged, and the request is still sent.
                    if (msg.m_nBaitType == 0 || msg.m_nSceneID == 0)
                    {
                        Debug.Log("Error:SceneID:" + msg.m_nSceneID.ToString() + "msg.m_nBaitType" + msg.m_nBaitType.ToString());
                    }
                    CSingleton<ClientFish>.Singleton.SendStartFish(msg);
                }
            }
            else
            {
                Debug.Log("FishAreaError");
            }
        }

        /// <summary>
        /// Looks up the seat by index; MoveToAndBless moves the player to it, and the position sync
        /// is sent only when that call returns true.
        /// </summary>
        protected void CheckBless(byte blessPos)
        {
            if (!CheckSelfCanBless())
                return;

            Vector3 pos;
            if(m_DicDancePos.TryGetValue(blessPos,out pos))
            {
                if (Vector3.Distance(LocalPlayer.player.transform.position, pos) >= 0)
                {
                    if (LocalPlayer.MoveToAndBless(pos, blessPos))
                        SelfPlayerSyncPosition(pos);
                }
                else
                {
                    LocalPlayerCancelBless();
                }
            }
            else
            {
                // A seat index missing from m_DicDancePos means the DancePos prefab has no child
                // with that number, or its load callback has not run.
                UnityEngine.Debug.LogError("DancePos not exist:Please check Prefab :DancePos");
            }
        }

        /// <summary>
        /// Returns false with a tip when the player rides a car or sprite, plays an animation card,
        /// uses a spirit avatar or is sitting. The sit-down state of the character returns false
        /// without a tip. When several apply, the first in this order decides the tip.
        /// </summary>
        protected bool CheckSelfCanBless()
        {
            if (LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.DriveCar ||
                LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.Sprite)//骑乘框可
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除坐骑状态再执行此操作。"));
                return false;
            }

            if (LocalPlayer.player.IsPlayingAnimCard)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除当前动作再执行此操作。"));
                return false;
            }

            if (LocalPlayer.player.IsSpiritAvatar)//化身技能
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除化身技能再执行此操作。"));
                return false;
            }

            if (LocalPlayer.IsSitDownIng)//坐姿框可
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先站立再执行此操作。"));
                return false;
            }

            if (LocalPlayer.player.IsInSitDownState)//方块怪坐姿
                return false;

            return true;
        }

        /// <summary>
        /// The same checks as CheckSelfCanBless plus two flying checks, both with the same tip,
        /// placed before the silent sit-down check.
        /// </summary>
        protected bool CheckSelfCanFish()
        {

            if (LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.DriveCar ||
                LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.Sprite)//骑乘框可
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除坐骑状态再执行此操作。"));
                return false;
            }

            if (LocalPlayer.player.IsPlayingAnimCard)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除当前动作再执行此操作。"));
                return false;
            }

            if (LocalPlayer.player.IsSpiritAvatar)//化身技能
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除化身技能再执行此操作。"));
                return false;
            }

            if (LocalPlayer.IsSitDownIng)//坐姿框可
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先站立再执行此操作。"));
                return false;
            }

            if (LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.Fly)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除飞行状态再执行此操作。"));
                return false;
            }

            if (LocalPlayer.roomPlayer.IsFlight)//飞行框可
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除飞行状态再执行此操作。"));
                return false;
            }

            if (LocalPlayer.player.IsInSitDownState)//方块怪坐姿
                return false;
            
            return true;
        }

        /// <summary>
        /// Sends a cancel request only while the local role is blessing; the blessing state itself
        /// is cleared by later server sync messages.
        /// </summary>
        void LocalPlayerCancelBless()
        {
            if (CSingleton<ClientDanceRegiment>.Singleton.CheckIsBlessingByRoleId(LocalPlayer.roleId))
            {
                CSingleton<ClientRoom>.Singleton.SendMsgGodBlessCancle();
            }
        }

        /// <summary>
        /// Ignored until SyncAllBlessPlayerStatus has run once, so early sync messages are not
        /// applied before the full blessing list.
        /// </summary>
        void AddPlayerBless(uint roleId,byte pos)
        {
            if (!HadSyncAllBlessPlayerStatus)
                return;
            RoomPlayer remotePlayer = GetRoomPlayer(roleId);
            // GetRoomPlayer may return null for a role that is not loaded; such a role is skipped.
            if (remotePlayer == null)
                return;
            // The player is stopped and moved straight to the seat position, and only a seat index
            // found in m_DicDancePos adds it to the controller.
            remotePlayer.player.StopMove();
            Vector3 blessPos;
            if(m_DicDancePos.TryGetValue(pos,out blessPos))
            {
                remotePlayer.player.transform.position = blessPos;
                // A player in baby view is added through its room baby info instead, and is
                // skipped when BabyControl has none for that role.
                if(remotePlayer.roomPlayer.IsBabyView == false)
                {
                    godBlessCtrl.AddPlayer(remotePlayer);
                }
                else
                {
                    RoomBabyInfo roomBaby = BabyControl.GetRoomBabyInfo(roleId);
                    if(roomBaby != null)
                    {
                        godBlessCtrl.AddPlayer(roomBaby);
                    }
                }
            }
        }

        /// <summary>
        /// Ignored until the full blessing sync has run, the same as AddPlayerBless.
        /// </summary>
        void RemovePlayerBless(uint roleId)
        {
            if (!HadSyncAllBlessPlayerStatus)
                return;
            godBlessCtrl.RemovePlayer(roleId);
        }

        /// <summary>
        /// Set once by SyncAllBlessPlayerStatus and never reset in this class; it gates the add and
        /// remove blessing handlers.
        /// </summary>
        bool HadSyncAllBlessPlayerStatus;

        /// <summary>
        /// Runs at most once and only after the characters are loaded; both BeginEnterRoom and the
        /// "SyncAllBlessPlayer" message call it, so whichever comes after character loading applies
        /// the stored blessing seats.
        /// </summary>
        void SyncAllBlessPlayerStatus()
        {
            if (!HadSyncAllBlessPlayerStatus && IsLoadCharacterComplete)
            {
                // The flag is set before the loop because AddPlayerBless returns early while the
                // flag is false.
                HadSyncAllBlessPlayerStatus = true;
                var blessPosDic = CSingleton<ClientDanceRegiment>.Singleton.CurrBlessData;
                foreach (var blessPos in blessPosDic)
                    AddPlayerBless(blessPos.Key, blessPos.Value.posIndex);
            }
        }

        void EndGodBless()
        {
            godBlessCtrl.EndBless();
        }

        /// <summary>
        /// The quitting role is taken out of blessing before base handling removes the player.
        /// </summary>
        protected override void OnQuitPlayer(uint roleId)
        {
            RemovePlayerBless(roleId);
            base.OnQuitPlayer(roleId);
        }

        /// <summary>
        /// Tap-to-move is suppressed while the local player is blessing or fishing.
        /// </summary>
        protected override void OnClickRay(Ray ray)
        {
            if (SelfIsInBless)
                return;
            if (LocalPlayer.player.IsFishing)
                return;
            base.OnClickRay(ray);
        }

        /// <summary>
        /// m_Time throttles the fishing area check to about once per second; index keeps the last
        /// area key the player was found in.
        /// </summary>
        private float m_Time = 0;
        byte index = 0;
        public override void Update()
        {
            base.Update();
            // The controller is null until LoadOther runs, so it is ticked only once it exists.
            if (godBlessCtrl != null)
                godBlessCtrl.Update();

            m_Time += Time.deltaTime;
            effecttimer += Time.deltaTime;
            if (effecttimer > 10)
            {
                effecttimer = 0;
                SetFishPosEffectShow();
            }
            if (m_Time > 1)
            {
                // While the joystick UI is hidden or inactive, the fishing window is hidden and
                // the method returns before m_Time is reset, so this branch runs again on the next
                // frame.
                if (!UIManager.IsUIShowing(UIFlag.ui_joy_stick) || !UIManager.GetUIWnd(UIFlag.ui_joy_stick).CachedGameObject.activeSelf)
                {
                    UI_FishingEnterWnd.Hide();
                    return;
                }
                m_Time = 0;
                bool isFishingRange = false;
                // Uses the axis-aligned bounds of each collider, and the first area in dictionary
                // order that contains the player sets index.
                foreach (KeyValuePair<byte, Collider> pair in m_DicFishingArea)
                {
                    if (pair.Value.bounds.Contains(LocalPlayer.player.transform.position))
                    {
                        isFishingRange = true;
                        index = pair.Key;
                        // An existing fishing parameter gets the new area index at once; a new
                        // parameter object below replaces it when the window is created.
                        if (CSingleton<ClientFish>.Singleton.CurFishParame != null)
                        {
                            CSingleton<ClientFish>.Singleton.CurFishParame.index = index;
                        }
                        break;
                    }
                    
                }
                if (isFishingRange)
                {
                    RoomBase room = AppInterface.RoomModule.GetRoom();
                    if (room != null)
                    {
                        // The enter window is not created when the active room's model is Waite.
                        if(room.EModel != eRoomModel.Waite)
                        {
                           FishingParameter parameter = new FishingParameter();
                           parameter.room = room;
                           parameter.index = index;
                           parameter.m_FishingCollider = m_DicFishingArea;
                           CSingleton<ClientFish>.Singleton.CurFishParame = parameter;
                           UI_FishingEnterWnd.Create(UIFlag.ui_dance_regiment, parameter);
                        }
                        
                    }

                }
                else
                {
                    // Outside every fishing area, the enter window is hidden.
                    UI_FishingEnterWnd.Hide();
                }
            
            }
           
        }

        /// <summary>
        /// Returns true only when the player has a costume enter animation and it was started; a
        /// player in the hot spring, not idle or using an animation card gets no entry action.
        /// </summary>
        protected override bool PlayEnterRoomAction(RoomPlayer player)
        {
            if (player.player.IsInHotSpring)
                return false;
            if (player.player.stateController.CurrState.State != eCharState.Idle)
                return false;
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.IsUseAnimCard(player.roleId))
                return false;
            if(player.player.IsUsingCostumesAnim(NewPlayer.eCostumesAnimType.CostumeAnim_Enter))
            {
                player.player.PlayEnterCostumesAnim();
                return true;
            }
            return false;
        }

        /// <summary>
        /// isEnter equal to 1 means entered; any other value is treated as leaving.
        /// </summary>
        private void EnterHotSpringRes(int isEnter,int dailyExp)
        {
            bool enter = isEnter == 1;
            if (LocalPlayer != null)
            {
                LocalPlayer.EnterHotSpring(enter,Vector3.zero);
                if (enter)
                {
                    // Entering the spring removes the carried baby and rests the spirit; leaving
                    // restores the baby and brings the spirit back.
                    if (LocalPlayer.roomPlayer.IsCarryBaby)
                    {
                        BabyControl.RemoveOneBaby(LocalPlayer.roleId);
                    }
                    LocalPlayer.player.SpiritRest();
                } 
                else
                {
                    if (LocalPlayer.roomPlayer.IsCarryBaby)
                    {
                        BabyControl.InitOneBaby(LocalPlayer);
                    }
                    LocalPlayer.LeadingSpirit();
                }
            }
        }

        /// <summary>
        /// The remote version of EnterHotSpringRes, using the position sent by the server; roles
        /// not in remotePlayers are ignored.
        /// </summary>
        private void NotifyEnterHotSpring(uint roleID, bool isEnter,Vector3 pos)
        {
            if (remotePlayers.ContainsKey(roleID))
            {
                remotePlayers[roleID].EnterHotSpring(isEnter,pos);
                if (isEnter)
                {
                    if (remotePlayers[roleID].roomPlayer.IsCarryBaby)
                    {
                        BabyControl.RemoveOneBaby(roleID);
                    }
                    remotePlayers[roleID].player.SpiritRest();
                }
                else
                {
                    if (remotePlayers[roleID].roomPlayer.IsCarryBaby)
                    {
                        BabyControl.InitOneBaby(remotePlayers[roleID]);
                    }
                    remotePlayers[roleID].LeadingSpirit();
                }
                
            }
        }

        /// <summary>
        /// Plays the throw animation card for the local player, choosing ID 4500 or 4501 by sex.
        /// </summary>
        private void OnSelfThrowSoapSuc()
        {
            if (LocalPlayer != null)
            {
                if (LocalPlayer.roomPlayer.sextype == Sex_Type.Boy)
                    PlayOnceAniCard(4500, LocalPlayer.roomPlayer.roleId);
                else
                    PlayOnceAniCard(4501, LocalPlayer.roomPlayer.roleId);
            }
        }

        /// <summary>
        /// Plays the same throw animation for a remote thrower; unknown roles are ignored.
        /// </summary>
        private void OnOtherThrowSoap(uint roleID)
        {
            if (remotePlayers.ContainsKey(roleID))
            {
                if (remotePlayers[roleID].roomPlayer.sextype == Sex_Type.Boy)
                    PlayOnceAniCard(4500, remotePlayers[roleID].roomPlayer.roleId);
                else
                    PlayOnceAniCard(4501, remotePlayers[roleID].roomPlayer.roleId);
            }
        }

        /// <summary>
        /// Plays a pick-up animation card (4502 or 4503 by sex) only when the result code is 0.
        /// </summary>
        private void OnSelfPickUpSoapSuc(GameMsg_S2C_DanceGroup_PickUpSoapRes res)
        {
            if (res.m_nMsgCode == 0 && LocalPlayer != null)
            {
                if (LocalPlayer.roomPlayer.sextype == Sex_Type.Boy)
                    PlayOnceAniCard(4502, LocalPlayer.roomPlayer.roleId);
                else
                    PlayOnceAniCard(4503, LocalPlayer.roomPlayer.roleId);
            }
        }

        /// <summary>
        /// A sitting player is only sent a stand-up request here, so the walk to the spring needs
        /// another trigger after standing.
        /// </summary>
        void OnNavMeshToHotSpring()
        {
            if(LocalPlayer.IsSitDownIng)
            {
                LocalPlayer.SendMsgStandUp();
                return;
            }
            if (!LocalPlayer.player.CanMove())
                return;
            if (SelfIsInBless)
                return;

            // Picks the link position closest to the player; for example, from the player at
            // (0,0,0) with links at (5,0,0) and (3,0,0), it picks (3,0,0). This reads
            // hotSpringPos[0] with no length check, so it needs at least one NavMeshLink in the
            // stage.
            Vector3 endPos = hotSpringPos[0];
            Vector3 playerPos = LocalPlayer.player.transform.position;
            for (int i = 1; i < hotSpringPos.Length; i++)
            {
                if(Vector3.Distance(playerPos,hotSpringPos[i]) < Vector3.Distance(playerPos, endPos))
                {
                    endPos = hotSpringPos[i];
                }
            }
            Vector3 destPos = endPos;
            UnityEngine.AI.NavMeshPath path = new UnityEngine.AI.NavMeshPath();
            // The path is computed with area mask 1 and is set on the agent only to read the next
            // off-mesh link, then cleared again with ResetPath.
            if (UnityEngine.AI.NavMesh.CalculatePath(LocalPlayer.player.transform.position, endPos, 1, path))
            {
                LocalPlayer.agent.enabled = true;
                LocalPlayer.agent.SetPath(path);
                if(LocalPlayer.agent.nextOffMeshLinkData.activated)
                {
                    // With an active link ahead, the synced position becomes the link's end when
                    // the player is in the spring, or its start when outside.
                    if(LocalPlayer.player.IsInHotSpring)
                    {
                        endPos = LocalPlayer.agent.nextOffMeshLinkData.endPos;
                    }
                    else
                    {
                        endPos = LocalPlayer.agent.nextOffMeshLinkData.startPos;
                    }
                }
                LocalPlayer.agent.ResetPath();
            }
            // The move goes to the nearest link position itself, while the position sync sends
            // endPos, which the link data above may have changed.
            LocalPlayer.MoveTo(destPos);
            SelfPlayerSyncPosition(endPos);
        }

        /// <summary>
        /// When a player leaves baby view, the blessing controller is told, so a seated blessing
        /// can switch back from the baby to the player.
        /// </summary>
        protected override void OnChangeCarriedBabyView(uint roleID, bool isUsing)
        {
            base.OnChangeCarriedBabyView(roleID, isUsing);
            RoomPlayer player = GetRoomPlayer(roleID);
            if (!isUsing && godBlessCtrl != null && player != null)
            {
                godBlessCtrl.OnExitBabyView(roleID,player);
            }
        }
    }
}
