/*
 * Runs the spirit city room: joining the room, loading three additive scenes and their contents,
 * and tearing it all down again. Start either joins through the lobby and waits for the server's
 * create-room reply, or goes straight to the base start when already in a room. The base load
 * steps then call LoadStage, LoadOther, LoadUI and BeginEnterRoom, which fill the stage, effects,
 * spirits and gather objects. Update drives the spirits each frame, checks swimming every fifth
 * frame, and once a second checks the day or night area, gather visibility and the fishing prompt.
 * Listeners added in RegisterMessage and removed in RemoveMessage let pushed server events add or
 * remove spirits and gather objects at runtime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using UnityEngine.SceneManagement;
using JallaRa;
using JallaRa.Network.Utility;
using Room;
using Device;
using Modules.UI;
using YooAsset;

namespace Room
{
    
    /// <summary>
    /// Room for the spirit city stage, built on RoomBase and marked as IWorldWideRoom; most of its
    /// state is filled in asynchronous load callbacks, so many members are null or empty until
    /// those callbacks have run.
    /// </summary>
    public class SpiritCityRoom : RoomBase, IWorldWideRoom
    {
        #region 逻辑类私有成员

        /// <summary>
        /// Stays null until InitNPC runs at the end of LoadFishingPoint, so FindNPC and GetNpcList
        /// depend on that coroutine having finished.
        /// </summary>
        private List<JapanNPC> m_listNPC;

        private ModelAssetItem modelAssetItem;

        /// <summary>
        /// Seconds since the last once-per-second check in Update; it is reset only after the
        /// joystick check passes, so while the joystick UI is hidden the area, gather and fishing
        /// checks run on every frame.
        /// </summary>
        private float m_Time = 0f;
        
        /// <summary>
        /// Key of the fishing area the player was last found inside; it is copied into the current
        /// fishing parameter.
        /// </summary>
        private byte index = 0;
        
        /// <summary>
        /// Counts up to ten seconds, after which the fishing marker effects are played again.
        /// </summary>
        private float effecttimer;
        
        private EffectAssetItem fishFXAsset;
        
        /// <summary>
        /// Holds the two particle systems made in the InitFishPosEffect load callback; it stays
        /// empty until that callback runs.
        /// </summary>
        private List<ParticleSystem> fishEffectList = new List<ParticleSystem>();
        
        /// <summary>
        /// Keys run from 1 to the number of jump positions and match the object names Jump_1,
        /// Jump_2 and so on set in LoadJumpingPoint.
        /// </summary>
        public Dictionary<byte, GameObject> JumpingPointObj = new Dictionary<byte, GameObject>();

        /// <summary>
        /// Camera pose saved when the stage finishes loading and restored by ResetCam during
        /// Dispose.
        /// </summary>
        private Vector3 m_OriginalPos;

        private Vector3 m_OriginalAngle;
        
        /// <summary>
        /// Parent of the three stage roots and the jump point root, so destroying it in
        /// UnLoadSpiritScene removes every object moved out of the additive scenes.
        /// </summary>
        public GameObject SpriteCityRoot;
        
        private GameObject spiritMainStage;
        
        private GameObject spiritStage_Forest;

        private GameObject spiritStage_Sea;
        
        /// <summary>
        /// The two sky objects found under the main stage; ChangeSkyBox blends them through the
        /// _Lerp_A value of their shared materials.
        /// </summary>
        private GameObject skyBox1;
        
        private GameObject skyBox2;
        
        private ModelAssetItem JumpPointAsset;

        /// <summary>
        /// Split markers taken in child order from the stage's AreaSplit node; CheckPlayerArea
        /// walks them in that order.
        /// </summary>
        private Transform[] areaSplitPoints;

        /// <summary>
        /// Segment ends around the player's x and the point on that segment at the player's x,
        /// written by CheckPlayerArea.
        /// </summary>
        private Vector3 minPos,maxPos,centerPos;

        /// <summary>
        /// Changes only on the last step of a ChangeSkyBox blend, so it lags the requested state
        /// while a blend runs.
        /// </summary>
        public bool isDay = true;

        /// <summary>
        /// True while a sky blend coroutine runs; a second blend request is dropped until it
        /// clears.
        /// </summary>
        private bool isSkyBoxTween = false;

        private NGUIAssetItem m_asset;

        private GameObject FishingPos;

        /// <summary>
        /// Fishing area colliders keyed by the numeric name of each child under
        /// FishingPos/AreaRoot, filled in LoadFishingPoint.
        /// </summary>
        private Dictionary<byte, Collider> m_DicFishingArea = new Dictionary<byte, Collider>();
        
        #endregion
        public static bool isNewSpiritCity = true;

        /// <summary>
        /// Builds the room with the SpiritCity model.
        /// </summary>
        public SpiritCityRoom()
            : base(eRoomModel.SpiritCity)
        {
        }

        /// <summary>
        /// Lets a derived room reuse this behavior under another room model.
        /// </summary>
        public SpiritCityRoom(eRoomModel model) : base(model)
        {
        }

        /// <summary>
        /// Each listener added here has a matching RemoveListener in RemoveMessage with the same
        /// name and delegate; a new one must be added to both or it stays subscribed after the room
        /// closes.
        /// </summary>
        protected override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<Dictionary<byte, List<ushort>>>.AddListener("OnRefreshSpriteNewPoint", OnNewPointList);
            Messenger<int, int>.AddListener("OnRemoveSpriteCityPoint", OnRemoveOneSprite);
            Messenger<byte>.AddListener("LocalPlayerGoToFish",LocalPlayerMoveToFish);
            Messenger.AddListener("LocalPlayerCancelFish", LocalPlayerCancelFish);
            Messenger<GameMsg_S2C_Sprite_ChangeAreaRes>.AddListener("Str_OnUpdatePlayerChangeArea",OnUpdatePlayerChangeArea);
            Messenger<List<ushort>>.AddListener("Str_OnPushRefreshSpiritGather", OnSpiritCityRefreshGather);
            Messenger<ushort>.AddListener("Str_OnPushDestroySpiritGather", DestroyGatherGameObject);
            Messenger.AddListener("Str_OnCollectGatherFull", OnCollectGatherFullTime);
        }

        protected override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<Dictionary<byte, List<ushort>>>.RemoveListener("OnRefreshSpriteNewPoint", OnNewPointList);
            Messenger<int, int>.RemoveListener("OnRemoveSpriteCityPoint", OnRemoveOneSprite);
            Messenger<byte>.RemoveListener("LocalPlayerGoToFish", LocalPlayerMoveToFish);
            Messenger.RemoveListener("LocalPlayerCancelFish", LocalPlayerCancelFish);
            Messenger<GameMsg_S2C_Sprite_ChangeAreaRes>.RemoveListener("Str_OnUpdatePlayerChangeArea",OnUpdatePlayerChangeArea);
            Messenger<List<ushort>>.RemoveListener("Str_OnPushRefreshSpiritGather", OnSpiritCityRefreshGather);
            Messenger<ushort>.RemoveListener("Str_OnPushDestroySpiritGather", DestroyGatherGameObject);
            Messenger.RemoveListener("Str_OnCollectGatherFull", OnCollectGatherFullTime);
        }
        
        /// <summary>
        /// Keeps the parameter so OnCreateRoomSuc can pass it on later; when not yet in a room the
        /// base start is deferred until the server answers the quick-enter request.
        /// </summary>
        public override void Start(RoomParam param)
        {
            this.RoomParam = param;
            if (!CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
            {
                // Both handlers are subscribed together and each one removes both, so whichever
                // answer arrives first also unsubscribes the other.
                Messenger<EQuickEnterRoomRes>.AddListener(ClientRoom.str_CallbackQuickEnterRoomFail, OnQuickEnterRoomFail);
                Messenger<GameMsg_S2C_CreateRoomSuc>.AddListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnCreateRoomSuc);

                CSingleton<ClientRoom>.Singleton.SendMsgEnterLobby(CreateRoomType.SpriteRoom);
                CSingleton<ClientRoom>.Singleton.SendMsgQuickEnterRoom();
                
                // The loading window stays up while waiting; the failure path hides it again.
                UIMessageMgr.ShowLoadingWnd(0);
            }
            else
            {
                base.Start(param);
            }
        }

        /// <summary>
        /// Shows the localized text for the failure code's enum name, hides the loading window and
        /// leaves the room.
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
        /// Runs the deferred base start with the parameter stored in Start.
        /// </summary>
        private void OnCreateRoomSuc(GameMsg_S2C_CreateRoomSuc suc)
        {
            Messenger<EQuickEnterRoomRes>.RemoveListener(ClientRoom.str_CallbackQuickEnterRoomFail, OnQuickEnterRoomFail);
            Messenger<GameMsg_S2C_CreateRoomSuc>.RemoveListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnCreateRoomSuc);
            base.Start(RoomParam);
        }

        /// <summary>
        /// Each frame updates every loaded spirit and the swim check; the heavier checks run in the
        /// one-second block below.
        /// </summary>
        public override void Update()
        {
            base.Update();
            for (int i = 0, max = roomSpiritList.Count; i < max; i++)
            {
                roomSpiritList[i].Update();
            }
            m_Time += Time.deltaTime;
            effecttimer += Time.deltaTime;
            // Replays the two fishing marker effects every ten seconds; before they load the list
            // is empty and nothing happens.
            if (effecttimer > 10f)
            {
                effecttimer = 0f;
                SetFishPosEffectShow();
            }
            // Called every frame, but it only does work on every fifth call through its own
            // counter.
            UpdateCheckSwimArea();
            if (m_Time > 1f)
            {
                CheckPlayerArea();
                SetPointsActiveByDistence();
                // When the joystick window is not showing or is inactive, the fishing prompt is
                // hidden and the method returns before m_Time is reset.
                if (!UIManager.IsUIShowing(UIFlag.ui_joy_stick) || !UIManager.GetUIWnd(UIFlag.ui_joy_stick).CachedGameObject.activeSelf)
                {
                    UI_FishingEnterWnd.Hide();
                    return;
                }
                m_Time = 0f;
                bool isInFishingArea = false;
                // Takes the first area whose collider's axis-aligned world bounds hold the
                // player's position; dictionary order decides ties between overlapping areas.
                foreach (KeyValuePair<byte, Collider> area in m_DicFishingArea)
                {
                    if (area.Value.bounds.Contains(LocalPlayer.player.transform.position))
                    {
                        isInFishingArea = true;
                        index = area.Key;
                        // Keeps the already shared fishing parameter pointed at the area just
                        // found.
                        if (CSingleton<ClientFish>.Singleton.CurFishParame != null)
                        {
                            CSingleton<ClientFish>.Singleton.CurFishParame.index = index;
                        }
                        break;
                    }
                }
                if (isInFishingArea)
                {
                    RoomBase room = AppInterface.RoomModule.GetRoom();
                    // The waiting model does not get a fishing prompt.
                    if (room != null && room.EModel != eRoomModel.Waite)
                    {
                        // A new parameter object replaces the shared one each second while the
                        // player stays inside an area, holding the room, area key and the whole
                        // collider map.
                        FishingParameter fishParam = new FishingParameter();
                        fishParam.room = room;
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
        /// 设置精灵城鱼坐标特效显示状态
        /// </summary>
        private void SetFishPosEffectShow()
        {
            // Nothing to play until the effect load callback has filled the list.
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
        /// 初始化精灵城鱼坐标特效
        /// </summary>
        /// <param name="root"></param>
        private void InitFishPosEffect(Transform root)
        {
            // Any earlier asset item is destroyed before a new one is loaded.
            if (fishFXAsset != null)
            {
                fishFXAsset.Destroy();
                fishFXAsset = null;
            }
            fishFXAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "FX_diaoyubiaoshi_001");
            // In the callback the prefab is instantiated twice under the fishing area root at two
            // fixed local offsets, and both particle systems are kept for SetFishPosEffectShow.
            fishFXAsset.Load(() =>
            {
                GameObject fishFxPrefab = fishFXAsset.Prefab as GameObject;
                GameObject fxobj = GameObject.Instantiate(fishFxPrefab, root);
                fxobj.transform.localPosition = new Vector3(11f, -1.4f, 2.3f);
                fxobj.transform.localRotation = Quaternion.identity;
                fxobj.transform.localScale = Vector3.one;
                ParticleSystem p = fxobj.GetComponent<ParticleSystem>();
                fishEffectList.Add(p);
                GameObject fxobj2 = GameObject.Instantiate(fishFxPrefab, root);
                fxobj2.transform.localPosition = new Vector3(-6.4f, -1.4f, 4.2f);
                fxobj2.transform.localRotation = Quaternion.identity;
                fxobj2.transform.localScale = Vector3.one;
                ParticleSystem p2 = fxobj2.GetComponent<ParticleSystem>();
                fishEffectList.Add(p2);
            });
        }
        
        /// <summary>
        /// Refuses the jump with a localized tip while the local player is sitting down or playing
        /// an animation card.
        /// </summary>
        public bool CheckPlayerCanJumpArea()
        {
            if (LocalPlayer.IsSitDownIng || LocalPlayer.player.IsPlayingAnimCard)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除角色状态"));
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Moves the local player next to a jump point and reports the new area and position to the
        /// server.
        /// </summary>
        public void JumpAreaByID(byte area)
        {
            // The area must be a key added by LoadJumpingPoint; the dictionary indexer throws for
            // any other value.
            Vector3 pos = JumpingPointObj[area].transform.localPosition;
            // Adds a random offset of up to two units on x and z; for example, a point at (10, 0,
            // 5) with offsets 1.3 and -1.4 puts the player at (11.3, 0, 3.6).
            pos += new Vector3(UnityEngine.Random.Range(-2f, 2f),0,  UnityEngine.Random.Range(-2f, 2f));
            LocalPlayer.player.transform.localPosition = pos;
            // A mounted vehicle's costume object is moved to the same local position so it stays
            // with the player.
            if (LocalPlayer.player.CurrentVehicle != null && LocalPlayer.player.CurrentVehicle.CostumeObj != null)
            {
                LocalPlayer.player.CurrentVehicle.CostumeObj.transform.localPosition = pos;
            }

            // The jittered position is sent rather than the jump point itself, so the server gets
            // the exact spot the player now stands on.
            GameMsg_C2S_Sprite_ChangeArea msg = new GameMsg_C2S_Sprite_ChangeArea();
            msg.m_nAreaID = area;
            msg.m_PosX = pos.x;
            msg.m_PosY = pos.y;
            msg.m_PosZ = pos.z;
            CSingleton<ClientSpirit>.Singleton.SendJumpArea(msg);
        }
        
        #region 网络回调处理 



        // 更新玩家位置并跳转区域
        private void OnUpdatePlayerChangeArea(GameMsg_S2C_Sprite_ChangeAreaRes msg)
        {
            // Applies another player's reported area change; the player is found by role ID and
            // ignored when not in this room.
            RoomPlayer player = GetRoomPlayer(msg.m_nRoleID);
            if (player != null)
            {
                Vector3 pos = new Vector3(msg.m_PosX, msg.m_PosY, msg.m_PosZ);
                player.player.transform.localPosition = pos;
                // As in JumpAreaByID, a vehicle costume object is moved along with the player.
                if (player.player.CurrentVehicle != null && player.player.CurrentVehicle.CostumeObj != null)
                {
                    player.player.CurrentVehicle.CostumeObj.transform.localPosition = pos;
                }
            }
        }

        #endregion
        
        /// <summary>
        /// Clicks in the scene do nothing while the local player is fishing.
        /// </summary>
        protected override void OnClickRay(Ray ray)
        {
            if (LocalPlayer.player.IsFishing)
            {
                return;
            }
            base.OnClickRay(ray);
        }

        /// <summary>
        /// Tears the room down after the base dispose: display and fog settings, camera, spirits,
        /// effects, additive scenes, catch effects and gather assets.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // Undoes the SetResolution call made in LoadSceneComplete.
            GameHelper.ResetResolution();
            RenderSettings.fog = false;
          
            // Removes the Skybox component that LoadStageComplete adds to the camera.
            GameObject.Destroy(CurrentCamera.gameObject.GetComponent<Skybox>());
            ResetCam();
            // Spirits are destroyed before the list is cleared, since clearing alone would leave
            // their objects in the scene.
            for (int i = 0, max = roomSpiritList.Count; i < max; i++)
            {
                roomSpiritList[i].Destroy();
            }
            roomSpiritList.Clear();

            AppInterface.GUIModule.BillboardUI.HideSpiritBubble();
            
            // The quality map is only built in LoadOtherComplete, so it can still be null here.
            if (dicQualityPrefab != null)
            {
                dicQualityPrefab.Clear();
            }
            GameObject.Destroy(spiritQualityObj);
            spiritQualityAsset.Destroy();
            if (fishFXAsset != null)
            {
                fishFXAsset.Destroy();
                fishFXAsset = null;
            }
            
            // Unloads the three additive scenes and destroys the shared root that holds their
            // moved objects.
            UnLoadSpiritScene();
           
            if (JumpPointAsset != null)
            {
                JumpPointAsset.Destroy();
                JumpPointAsset = null;
            }

            // Both catch effect arrays have three slots; slots that never loaded are null and
            // skipped.
            for (int i = 0; i < catchEffectItems.Length; i++)
            {
                if (catchEffectItems[i] != null)
                {
                    catchEffectItems[i].Destroy();
                    catchEffectItems[i] = null;
                }
            }
            
            for (int i = 0; i < catchEffectObjs.Length; i++)
            {
                if (catchEffectObjs[i] != null)
                {
                    GameObject.Destroy(catchEffectObjs[i]);
                    catchEffectObjs[i] = null;
                }
            }
            
            // The temporary camera anchor is created in LoadOther and used by EnterSpriteCatch.
            if (tempCameraPos != null)
            {
                GameObject.Destroy(tempCameraPos);
            }

            // Scene effect and gather asset items are released last, after the objects that use
            // them are gone.
            UnLoadSceneEffect();
            UnLoadGatherAsset();
        }

        /// <summary>
        /// Tags every direct child of the chair node that sits on layer 14 with the chair tag;
        /// children on other layers stay untagged.
        /// </summary>
        public override void SetChairTag()
        {
            Transform chairParent = StageObject.transform.Find(TagName.ChairName);
            if (chairParent != null)
            {
                int layerValue = 14;
                foreach (var child in chairParent)
                {
                    Transform tran = child as Transform;
                    if (tran.gameObject.layer == layerValue)
                    {
                        tran.tag = TagName.ChairName;
                    }
                }
            }
        }
        /// <summary>
        /// 精灵城的交互物
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override string GetChairPathByIndex(uint index)
        {
            // Looks up the interaction config for the current room's scene ID and the given index;
            // the result is the furniture name under the jiaohu folder, or an empty string when no
            // config matches.
            Item_t_scene_interaction config = Config_t_scene_interaction.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, index);
            if (config != null)
            {
                return $"jiaohu/{config.f_FurnitureName}";
            }
            return "";
        }
        #region 精灵城Load

        /// <summary>
        /// Unloads each additive scene by name; the stage roots were moved into the GameMain scene
        /// earlier, so they go with SpriteCityRoot and not with the scenes.
        /// </summary>
        protected virtual void UnLoadSpiritScene()
        {
            Scene spiritScene1 = SceneManager.GetSceneByName(SceneAssetHelp.SpiritSceneName_Main);
            SceneManager.UnloadSceneAsync(spiritScene1);

            Scene spiritScene2 = SceneManager.GetSceneByName(SceneAssetHelp.SpiritSceneName_Forest);
            SceneManager.UnloadSceneAsync(spiritScene2);

            Scene spiritScene3 = SceneManager.GetSceneByName(SceneAssetHelp.SpiritSceneName_Sea);
            SceneManager.UnloadSceneAsync(spiritScene3);

            if (SpriteCityRoot != null)
                GameObject.Destroy(SpriteCityRoot);
        }
        
        /// <summary>
        /// Takes the additive scene path instead of the base stage load.
        /// </summary>
        protected override void LoadStage()
        {
            LoadStageByAdd();
        }
        
        /// <summary>
        /// 加载场景，通过async异步加载
        /// </summary>
        protected virtual void LoadStageByAdd()
        {
            // Runs the load as a coroutine on the shared MonoBehaviour because it waits across
            // frames.
            GameDefine.Mono.StartCoroutine(LoadScene());
        }

        /// <summary>
        /// 加载场景，通过async异步加载
        /// </summary>
        private IEnumerator LoadScene()
        {
            // Starts at the number of scenes requested below; each load callback counts it down by
            // one.
            int loadSceneMaxCount = 3;

            SceneAssetHelp.LoadSceneSync(SceneAssetHelp.SpiritSceneName_Main, (ar) =>
            {
                loadSceneMaxCount--;
            });

            SceneAssetHelp.LoadSceneSync(SceneAssetHelp.SpiritSceneName_Forest, (ar) =>
            {
                loadSceneMaxCount--;
            });

            SceneAssetHelp.LoadSceneSync(SceneAssetHelp.SpiritSceneName_Sea, (ar) =>
            {
                loadSceneMaxCount--;
            });

            // Yields once per frame until all three callbacks have fired; if one never fires, the
            // stage setup below never runs.
            while (loadSceneMaxCount > 0)
            {
                yield return null;
            }

            // Only runs once all three scenes are present, so their root objects can be found by
            // name.
            LoadSceneComplete();
        }

        /// <summary>
        /// Finishes the stage after the additive scenes load: moves each scene's root under
        /// SpriteCityRoot, sets fog, saves the camera pose and starts the loaders that read the
        /// stage hierarchy.
        /// </summary>
        protected virtual void LoadSceneComplete()
        {
            GameHelper.SetResolution();
            // Calls the base completion directly rather than this class's LoadStageComplete
            // override.
            base.LoadStageComplete();
            LightObject = AppInterface.RoomModule.GetRoomLight(RoomRoot, 0.8f);
            SpriteCityRoot = new GameObject("SpiritStageRoot");
            SpriteCityRoot.transform.parent = RoomRoot;
            SpriteCityRoot.transform.localPosition = Vector3.zero;

            Scene spiritScene1 = SceneManager.GetSceneByName(SceneAssetHelp.SpiritSceneName_Main);
            GameObject[] sceneObjs = spiritScene1.GetRootGameObjects();
            for (int i = 0; i < sceneObjs.Length; i++)
            {
                // Only the root with this exact name becomes StageObject; other roots of the main
                // scene are left in that scene.
                if (sceneObjs[i].name.Equals("Jinglingcheng_New"))
                {
                    StageObject = sceneObjs[i];
                    // Moving the object into the GameMain scene keeps it alive when the additive
                    // scene is unloaded; it must happen while the object is still a scene root,
                    // before it is reparented.
                    SceneManager.MoveGameObjectToScene(StageObject, SceneManager.GetSceneByName("GameMain"));
                    StageObject.transform.parent = SpriteCityRoot.transform;
                    StageObject.transform.localScale = Vector3.one;
                    StageObject.transform.localPosition = Vector3.zero;

                    // Both sky paths must exist under the stage, since Find returning null would
                    // make the gameObject access throw.
                    skyBox1 = StageObject.transform.Find("sen_sky/sen_sky00").gameObject;
                    skyBox2 = StageObject.transform.Find("sen_sky/sen_sky01").gameObject;
                    break;
                }
            }

            Scene spiritScene2 = SceneManager.GetSceneByName(SceneAssetHelp.SpiritSceneName_Forest);
            sceneObjs = spiritScene2.GetRootGameObjects();
            for (int i = 0; i < sceneObjs.Length; i++)
            {
                if (sceneObjs[i].name.Equals("JLC_Mhsl"))
                {
                    spiritStage_Forest = sceneObjs[i];
                    SceneManager.MoveGameObjectToScene(spiritStage_Forest, SceneManager.GetSceneByName("GameMain"));
                    spiritStage_Forest.transform.parent = SpriteCityRoot.transform;
                    spiritStage_Forest.transform.localScale = Vector3.one;
                    spiritStage_Forest.transform.localPosition = Vector3.zero;
                }

                // The forest scene's own camera root is destroyed so it does not render next to
                // the room camera.
                if (sceneObjs[i].name.Equals("Main Camera"))
                {
                    GameObject.Destroy(sceneObjs[i]);
                }
            }

            Scene spiritScene3 = SceneManager.GetSceneByName(SceneAssetHelp.SpiritSceneName_Sea);
            sceneObjs = spiritScene3.GetRootGameObjects();
            for (int i = 0; i < sceneObjs.Length; i++)
            {
                if (sceneObjs[i].name.Equals("Jinglingcheng_Hai"))
                {
                    spiritStage_Sea = sceneObjs[i];
                    SceneManager.MoveGameObjectToScene(spiritStage_Sea,SceneManager.GetSceneByName("GameMain"));
                    spiritStage_Sea.transform.parent = SpriteCityRoot.transform;
                    spiritStage_Sea.transform.localScale = Vector3.one;
                    spiritStage_Sea.transform.localPosition = Vector3.zero;
                }
            }

            // Exponential-squared fog at density 0.015 with a fixed color; Dispose turns fog off
            // again.
            RenderSettings.fog = true;
            RenderSettings.fogColor = new Color32(150, 251, 255, 255);
            RenderSettings.fogMode = FogMode.ExponentialSquared;
            RenderSettings.fogDensity = 0.015f;
            
            // Saved after the stage is placed so ResetCam can restore this exact pose on Dispose.
            m_OriginalPos = CurrentCamera.transform.localPosition;
            m_OriginalAngle = CurrentCamera.transform.localEulerAngles;

            SetStageCell();
            // Fishing areas and NPCs load in a coroutine, so the setup calls after this line run
            // before they are ready.
            GameDefine.Mono.StartCoroutine(LoadFishingPoint());

            LightObject.transform.localEulerAngles = new Vector3(50, 145, 0);
            
            // Jump points, swim planes, area split markers and gather roots all read StageObject,
            // so they must come after the loop above has found it.
            LoadJumpingPoint();
            
            LoadSwimArea();
            
            LoadAreaSplit();

            InitGatherCreateRootDir();
        }

        /// <summary>
        /// Creates one clickable marker per jump position from ClientSpirit under a new root below
        /// SpriteCityRoot.
        /// </summary>
        private void LoadJumpingPoint()
        {
            GameObject jumpPointRoot = new GameObject("JumpPointRoot");
            jumpPointRoot.transform.parent = SpriteCityRoot.transform;
            jumpPointRoot.transform.localPosition = Vector3.zero;
            
            JumpPointAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_SpiritJumpScene, "jinglingcheng_chuansong");
            JumpPointAsset.Load(() =>
            {
                // Positions are read inside the load callback, so the values used are those
                // present when loading finishes.
                Vector3[] datas = CSingleton<ClientSpirit>.Singleton.SpiritCityJumpPointPos;
                for (int i = 0; i < datas.Length; i++)
                {
                    GameObject obj = GameObject.Instantiate(JumpPointAsset.Prefab as GameObject, jumpPointRoot.transform);
                    // The Feedback layer lets the click ray reach the marker, and the Jump_ name
                    // prefix sends it to the map window in CheckHitFeedback.
                    obj.layer = (int)CameraLayer.Feedback;
                    obj.transform.localPosition = datas[i];
                    obj.name = $"Jump_{i+1}";
                    // A two-unit cube whose center sits one unit up, so its bottom face rests at
                    // the marker's pivot.
                    BoxCollider collider = obj.AddComponent<BoxCollider>();
                    collider.center = new Vector3(0,1,0);
                    collider.size = new Vector3(2, 2, 2);
                    // Entry i of the position array gets key i plus one, so the first position is
                    // area 1.
                    JumpingPointObj[(byte)(i + 1)] = obj;
                }
            });
        }

        /// <summary>
        /// Gives other code the split markers; null until LoadAreaSplit runs.
        /// </summary>
        public Transform[] AreaSplitPoints
        {
            get { return areaSplitPoints; }
        }
        
        /// <summary>
        /// Requires an AreaSplit child under the stage; its children are stored in their hierarchy
        /// order.
        /// </summary>
        private void LoadAreaSplit()
        {
            Transform areaParent = StageObject.transform.Find("AreaSplit");
            areaSplitPoints = new Transform[areaParent.childCount];
            for (int i = 0; i < areaParent.childCount; i++)
            {
                areaSplitPoints[i] = areaParent.GetChild(i);
            }
        }

        /// <summary>
        /// 检查当前玩家所在的区域
        /// </summary>
        private void CheckPlayerArea()
        {
            // Nothing to check before the split markers load or while the local character is not
            // ready.
            if (areaSplitPoints == null)
            {
                return;
            }

            if (!IsLoadCharacterComplete || LocalPlayer == null || LocalPlayer.player == null)
            {
                return;
            }

            // While swimming at or below height 2 the sky is left as it is.
            if (LocalPlayer.player.transform.position.y <= 2 && LocalPlayer.IsSwimming)
            {
                return;
            }
            
            bool isFind = false;
            Vector3 playerPos = LocalPlayer.player.transform.position;
            // Finds the first marker whose x is greater than the player's, taking it and the
            // marker before it as the segment around the player.
            for (int i = 0; i < areaSplitPoints.Length; i++)
            {
                if (playerPos.x < areaSplitPoints[i].position.x)
                {
                    minPos = areaSplitPoints[i-1].position;
                    maxPos = areaSplitPoints[i].position;
                    isFind = true;
                    break;
                }
            }

            if (isFind)
            {
                Vector3 range = maxPos - minPos;
                // Gives the point on that segment at the player's x; for example, ends (0, 0, 0)
                // and (10, 0, 20) with the player at x 4 give range (10, 0, 20), factor 0.4 and
                // center (4, 0, 8).
                centerPos = minPos + range * (playerPos.x - minPos.x) / range.x;
                // Day when the player's z is greater than the segment's z at that x; with center z
                // 8, a player at z 9 gets day and one at z 7 gets night.
                AutoChangeSkyBox(playerPos.z > centerPos.z);
            }
        }

        /// <summary>
        /// 自动变化天空盒
        /// </summary>
        /// <param name="_isDay"></param>
        public void AutoChangeSkyBox(bool _isDay)
        {
            // Does nothing when the requested state already matches isDay; since isDay only flips
            // at the end of a blend, the same request repeats each second until the blend
            // finishes.
            if (isDay == _isDay)
            {
                return;
            }
            GameDefine.Mono.StartCoroutine(ChangeSkyBox(_isDay));
        }
        
        /// <summary>
        /// Blends both sky materials in steps of 0.1 every 0.1 seconds: toward day from 1 down to
        /// 0, toward night from 0 up to 1.
        /// </summary>
        private IEnumerator ChangeSkyBox(bool _isDay)
        {
            if (skyBox1 == null || skyBox2 == null)
            {
                yield break;
            }
            
            // A blend already running is left alone and the new request is dropped.
            if (isSkyBoxTween)
            {
                yield break;
            }

            isSkyBoxTween = true;
            WaitForSeconds wait = new WaitForSeconds(0.1f);
            // The start value is the opposite end of the target, so the blend always covers the
            // full range from 1 to 0 or from 0 to 1.
            float curValue = _isDay? 1 : 0;
            while (isSkyBoxTween)
            {
                if (!_isDay)
                {
                    float value = curValue + 0.1f;
                    curValue = value;
                }
                else
                {
                    float value = curValue - 0.1f;
                    curValue = value;
                }

                float _ret = curValue;
                // The blend ends on the first step past the end of the range; that step is clamped
                // to exactly 0 or 1 and only then is isDay set.
                if ((_isDay && _ret < 0) || (!_isDay && _ret > 1f))
                {
                    isSkyBoxTween = false;
                    _ret = _isDay ? 0 : 1;
                    isDay = _isDay;
                }

                // Sets the shared material, so every renderer using that material shows the same
                // blend.
                skyBox1.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_Lerp_A", _ret);
                skyBox2.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_Lerp_A", _ret);
                yield return wait;
            }
            
        }
        
        #region 暂时不用

        /// <summary>
        /// Returns the main stage field as it stands.
        /// </summary>
        public GameObject SpiritMainCityRoot
        {
            get { return this.spiritMainStage; }
        }
        
        /// <summary>
        /// Stage completion for the prefab path: instantiates the stage asset under RoomRoot, sets
        /// the same fog, and moves the material of the SkyBox child onto a Skybox component on the
        /// camera.
        /// </summary>
        protected override void LoadStageComplete()
        {
            base.LoadStageComplete();
            LightObject = AppInterface.RoomModule.GetRoomLight(RoomRoot, 0.8f);

            StageObject = GameObject.Instantiate(StageAsset.Prefab, Vector3.zero, Quaternion.identity) as GameObject;
            StageObject.transform.parent = RoomRoot;
            StageObject.transform.localScale = Vector3.one;
            StageObject.transform.localPosition = Vector3.zero;

            RenderSettings.fog = true;
            RenderSettings.fogColor = new Color32(150, 251, 255, 255);
            RenderSettings.fogMode = FogMode.ExponentialSquared;
            RenderSettings.fogDensity = 0.015f;
            
            m_OriginalPos = CurrentCamera.transform.localPosition;
            m_OriginalAngle = CurrentCamera.transform.localEulerAngles;
            Skybox skybox = CurrentCamera.gameObject.AddComponent<Skybox>();
            Transform skyBoxObj = StageObject.transform.Find("SkyBox");
            // The SkyBox child is hidden once its material is on the camera's Skybox component.
            skyBoxObj.gameObject.SetActive(false);
            skybox.material = skyBoxObj.GetComponent<Renderer>().sharedMaterial;

            
            SetStageCell();
            GameDefine.Mono.StartCoroutine(LoadFishingPoint());

            LightObject.transform.localEulerAngles = new Vector3(50, 145, 0);
        }
        #endregion
        /// <summary>
        /// Loads the fishing marker prefab, registers the fishing areas, then loads the fisher NPC
        /// model and finally builds the world NPCs, waiting for each load before the next.
        /// </summary>
        private IEnumerator LoadFishingPoint()
        {
            // Set inside the first load callback and read by the second, so the second load must
            // wait for the first to finish.
            GameObject m_NpcPos = null;
            m_asset = new NGUIAssetItem(UIFlag.ui_spirit, "NpcPos");
            m_asset.Load(() =>
            {
                m_NpcPos = GameObject.Instantiate(m_asset.Prefab as GameObject, Vector3.zero, Quaternion.identity, StageObject.transform);
                m_NpcPos.name = "NpcPos";
                m_NpcPos.transform.localPosition = Vector3.zero;
                Transform areaRoot = m_NpcPos.transform.Find("FishingPos/AreaRoot");
                for (int i = 0; i < areaRoot.childCount; i++)
                {
                    // Children whose names are not numbers from 0 to 255 are skipped, and when two
                    // children share a number only the first is kept.
                    byte pos = 1;
                    if (byte.TryParse(areaRoot.GetChild(i).name, out pos) && !m_DicFishingArea.ContainsKey(pos))
                    {
                        Collider collider = areaRoot.GetChild(i).transform.GetComponent<Collider>();
                        m_DicFishingArea.Add(pos, collider);
                    }
                }

                // This marker is moved and turned by GoToFish to give the player a place and
                // direction to fish from.
                FishingPos = m_NpcPos.transform.Find("FishingPos/FishingPos").gameObject;
                // The marker effects are parented to the area root, so their fixed offsets are
                // measured from it.
                InitFishPosEffect(areaRoot);
            });

            // Waits each frame until the marker prefab has loaded before loading the NPC model.
            while (!m_asset.IsLoadComplete)
            {
                yield return null;
            }

            modelAssetItem = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther,"NPC_yufu");
            modelAssetItem.Load(() =>
            {
                GameObject m_Npc = GameObject.Instantiate(modelAssetItem.Prefab) as GameObject;
                m_Npc.transform.parent = m_NpcPos.transform;
                // The model is placed under the marker root at a fixed local offset turned -90
                // degrees about y.
                m_Npc.transform.localPosition = new Vector3(-16f, 0.35f, -15.8f);
                m_Npc.transform.localEulerAngles = new Vector3(0, -90f, 0);
                m_Npc.SetActive(true);
                m_Npc.name = "201";
            });
            while (!modelAssetItem.IsLoadComplete)
            {
                yield return null;
            }

            // NPCs are built only after both assets have loaded.
            InitNPC(StageObject);
        }

        
        
        /// <summary>
        /// Builds a fresh NPC list with one JapanNPC for each world NPC config whose scene ID
        /// equals this room's stage ID; calling it again replaces the list.
        /// </summary>
        public void InitNPC(GameObject objStage)
        {
            m_listNPC = new List<JapanNPC>();
            for (int i = 0; i < Config_t_world_npc.Singleton.Array.Length; i++)
            {
                Item_t_world_npc config = Config_t_world_npc.Singleton.Array[i];
                if (config.f_SceneID == RoomParam.m_StageID)
                {
                    JapanNPC japanNpc = JapanNPC.Init(objStage, config, this);
                    m_listNPC.Add(japanNpc);
                }
            }
        }

        /// <summary>
        /// Walks the player to an NPC before starting the talk broadcast, or talks at once when
        /// already within two units.
        /// </summary>
        public void TrySpeakToNPC(Item_t_world_npc npcConfig)
        {
            JapanNPC npc = FindNPC(npcConfig);
            // JapanNPC has a transform, so this uses Unity's object truth test, which is false
            // both for null and for a destroyed object.
            if (!npc)
            {
                return;
            }
            if (Vector3.Distance(LocalPlayer.player.transform.position, npc.transform.position) > 2f)
            {
                // Targets a point 1.5 units from the NPC toward the player, at the player's
                // height; an NPC at (0, 0, 0) and a player at (10, 0, 0) give (1.5, 0, 0).
                Vector3 vec = npc.transform.position + (LocalPlayer.player.transform.position - npc.transform.position).normalized * 1.5f;
                vec.y = LocalPlayer.player.transform.position.y;
                // The talk broadcast runs as the move's completion callback, and the position is
                // synced only when MoveTo accepts the move.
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
                Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", npc.gameObject);
            }
        }

        /// <summary>
        /// Same approach rule as TrySpeakToNPC for any point; within two units nothing happens and
        /// the finished callback is not called.
        /// </summary>
        public void TryMoveToPos(Vector3 vec, Action finished)
        {
            if (Vector3.Distance(LocalPlayer.player.transform.position, vec) > 2f)
            {
                Vector3 t = vec + (LocalPlayer.player.transform.position - vec).normalized * 1.5f;
                t.y = LocalPlayer.player.transform.position.y;
                if (LocalPlayer.MoveTo(t, finished))
                {
                    SelfPlayerSyncPosition(t);
                }
            }
        }

        public JapanNPC FindNPC(Item_t_world_npc npcConfig)
        {
            // Matches by == on the config object, so the config must be the entry used when the
            // NPC was built.
            return m_listNPC.Find(n => n.Config == npcConfig);
        }

        public List<JapanNPC> GetNpcList()
        {
            return m_listNPC;
        }
        
        #region 精灵城捕捉状态

        /// <summary>
        /// True between EnterSpriteCatch and ExitSpriteCatch; LoadSpiritPoint reads it to hide the
        /// top UI of spirits that appear during a catch.
        /// </summary>
        public bool IsNewCatching { get; set; }
        
        public SpiritGameExData CurCatchSpriteData { get; set; }
        
        /// <summary>
        /// Starts the catch view: stores the target, hides other players, takes manual control away
        /// from the camera and places it to look at the spirit, then hides every other spirit.
        /// </summary>
        public void EnterSpriteCatch(GameObject obj,SpiritGameExData catchData)
        {
            this.CurCatchSpriteData = catchData;
            IsNewCatching = true;
            SetRoomOtherPlayerShow(false, true);
            isHideOtherPlayers = true;
            CameraOperationController.CanUsed = false;
            CameraOperationController.CanUseMinDistanceCtrl = true;
            // The offset is seven units along the spirit's forward plus two along its up, and it
            // is applied as a local position under the spirit's parent.
            Vector3 pos = obj.transform.forward * 7f + obj.transform.up*2;
            // tempCameraPos is created in LoadOther, so a catch can only start after that step.
            tempCameraPos.transform.parent = obj.transform.parent;
            tempCameraPos.transform.localPosition = pos;
            CurrentCamera.transform.position = tempCameraPos.transform.position;
            CurrentCamera.transform.LookAt(obj.transform);
            
            SetSpriteShowOnFighting(false);
            
        }

        /// <summary>
        /// Leaves the catch view and restores camera control with distance limits 1 to 16;
        /// CurCatchSpriteData is kept, which lets SetSpriteShowOnFighting below show all spirits
        /// again.
        /// </summary>
        public void ExitSpriteCatch()
        {
            IsNewCatching = false;
            SetRoomOtherPlayerShow(true, false);
            isHideOtherPlayers = false;
            CameraOperationController.CanUseMinDistanceCtrl = false;
            CameraOperationController.CanUsed = true;
            CameraOperationController.SetDefaltDis(1f, 16f);
            
            SetSpriteShowOnFighting(true);

        }

        public GameObject[] CatchEffectObjs
        {
            get { return catchEffectObjs; }
        }
        /// <summary>
        /// Three effect slots; LoadOther adds this length to the count that LoadOtherComplete waits
        /// for.
        /// </summary>
        private EffectAssetItem[] catchEffectItems = new EffectAssetItem[3];
        private GameObject[] catchEffectObjs = new GameObject[3];
        
        /// <summary>
        /// 加载其它特效
        /// </summary>
        private void LoadCatchEffect()
        {
            // Loads the effects numbered 001 to 003; every load callback counts toward the shared
            // loadOtherAllCount.
            for (int i = 0; i < catchEffectItems.Length; i++)
            {
                EffectAssetItem item = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, $"jinglingbuzhuo_00{i+1}");
                catchEffectItems[i] = item;
                item.Load(LoadOtherComplete);
            }
        }

        /// <summary>
        /// 创建特效对象
        /// </summary>
        private void CreateCatchEffectObj()
        {
            // Called only from LoadOtherComplete once every asset has loaded, so each Prefab is
            // present; the copies start inactive under RoomRoot.
            for (int i = 0; i < catchEffectItems.Length; i++)
            {
                GameObject obj = GameObject.Instantiate(catchEffectItems[i].Prefab as GameObject, RoomRoot.transform);
                obj.transform.localScale = Vector3.one;
                catchEffectObjs[i] = obj;
                obj.SetActive(false);
            }
        }

        /// <summary>
        /// Shows every spirit again, or hides every spirit except the one matching the current
        /// catch's area, point and spirit ID.
        /// </summary>
        public virtual void SetSpriteShowOnFighting(bool isShow)
        {
            // Without catch data nothing is shown or hidden.
            if (CurCatchSpriteData == null)
            {
                return;
            }
            
            for (int i = 0; i < roomSpiritList.Count; i++)
            {
                if (isShow)
                {
                    roomSpiritList[i].SpiritObject.SetActive(isShow);
                    roomSpiritList[i].SetTopUIActive(CurrentCamera, isShow);
                }
                else
                {
                    // A spirit is kept visible only when all three fields match; a difference in
                    // any one hides it.
                    if (roomSpiritList[i].area != CurCatchSpriteData.area
                        || roomSpiritList[i].Point != CurCatchSpriteData.spiritPoint
                        || roomSpiritList[i].SpiritID != CurCatchSpriteData.spiritID)
                    {
                        roomSpiritList[i].SpiritObject.SetActive(false);
                        roomSpiritList[i].SetTopUIActive(CurrentCamera, isShow);
                    }
                }
            }
        }

        #endregion

        #region 采集物

        /// <summary>
        /// Gives other code the point roots keyed by point number, filled in
        /// InitGatherCreateRootDir.
        /// </summary>
        public Dictionary<ushort, Transform> GatherRootDir
        {
            get { return GatherCreateRootDir; }
        }
        // 采集物根目录
        private Dictionary<ushort, Transform> GatherCreateRootDir = new Dictionary<ushort, Transform>();
        /// <summary>
        /// One effect object per point, made on first use and then reused.
        /// </summary>
        private Dictionary<ushort, GameObject> GatherEffectObj = new Dictionary<ushort, GameObject>(); // 采集特效
        /// <summary>
        /// The current gather object of each point; its name holds the item ID.
        /// </summary>
        private Dictionary<ushort, GameObject> GatherPointsMap = new Dictionary<ushort, GameObject>(); // 采集物集合
        /// <summary>
        /// Loaded gather models keyed by art name; lookups from the config's art list need the name
        /// to be loaded here.
        /// </summary>
        private Dictionary<string, ModelAssetItem> GatherAssetsDir = new Dictionary<string, ModelAssetItem>(); // 采集物资源
        private EffectAssetItem gatherEffectAsset;
        /// <summary>
        /// A point group is shown when the local player is within this many units of the group's
        /// first point.
        /// </summary>
        public float DistanceForGatherShow = 20f;
        /// <summary>
        /// 初始化采集物创建点对象
        /// </summary>
        private void InitGatherCreateRootDir()
        {
            // Rebuilds the point map from the stage's GatherPos children; with no such node the
            // gather setup is skipped.
            GatherCreateRootDir.Clear();

            Transform root = StageObject.transform.Find("GatherPos");
            if (root == null)
            {
                return;
            }
            for (int i = 0; i < root.childCount; i++)
            {
                Transform childRoot = root.GetChild(i);
                // Child names must be numbers from 0 to 65535 and unique, since ushort.Parse
                // throws on anything else and Add throws on a repeated key.
                GatherCreateRootDir.Add(ushort.Parse(childRoot.name), childRoot);
            }
            
            InitPointsRootForDistence();
            
            // Asset loading runs as a coroutine, and it creates the objects for the points already
            // known once all assets are in.
            GameDefine.Mono.StartCoroutine(InitGatherAsset());
        }

        /// <summary>
        /// 刷新采集物回调
        /// </summary>
        /// <param name="refreshList"></param>
        private void OnSpiritCityRefreshGather(List<ushort> refreshList)
        {
            // Pushed refreshes are ignored until at least one gather model has loaded;
            // InitGatherAsset creates all known points itself after loading.
            if (GatherAssetsDir.Count == 0)
            {
                return;
            }

            var pointAll = CSingleton<ClientSpirit>.Singleton.MapGatherPoints;
            for (int i = 0; i < refreshList.Count; i++)
            {
                var pos = refreshList[i];
                // Every refreshed point must have an entry in ClientSpirit's gather map, since the
                // indexer throws otherwise.
                CreateSpiritCityGatherObj(pos, pointAll[pos]);
            }
        }
        
        /// <summary>
        /// Places a gather object at a point: nothing changes when the point already shows the same
        /// item ID, the object is replaced when the ID differs, and a new one is made when the
        /// point is empty.
        /// </summary>
        private void CreateSpiritCityGatherObj(ushort pos, SpriteGatherRefreshInfo info)
        {
            if (GatherPointsMap.ContainsKey(pos)) // 已有gameobject
            {
                GameObject currGameObject = GatherPointsMap[pos];
                // The object's name stores the item ID, which is how a changed item at the same
                // point is detected.
                if (ushort.Parse(currGameObject.name) != info.m_nID) // 刷新点产生新的物品
                {
                    GameObject.Destroy(currGameObject);
                    // The art field lists model names separated by '|' with empty entries dropped;
                    // for "a|b||c" the list has three names and the random index is 0, 1 or 2.
                    var configData = Config_t_spirit_gather.Singleton.Array.FirstOrDefault(x => x.f_CollectionID == info.m_nID);
                    string[] arts = configData.f_Art.Split(new char[]{'|'}, StringSplitOptions.RemoveEmptyEntries);
                    int index = UnityEngine.Random.Range(0, arts.Length);
                    // The chosen art name must be in GatherAssetsDir and the point in
                    // GatherCreateRootDir, or the indexers throw.
                    GameObject obg = GameObject.Instantiate(GatherAssetsDir[arts[index]].Prefab as GameObject, GatherCreateRootDir[pos]);
                    obg.name = info.m_nID.ToString();
                    // The Feedback layer and HomeLand tag make CheckHitFeedback treat a click on
                    // it as a gather click.
                    obg.layer = (int)CameraLayer.Feedback;
                    obg.tag = TagName.HomeLand;
                    obg.transform.localRotation = Quaternion.identity;
                    obg.transform.localPosition = Vector3.zero;
                    // A 0.3 radius sphere pushed 0.13 forward gives the click ray a target.
                    SphereCollider collider = obg.AddComponent<SphereCollider>();
                    collider.radius = 0.3f;
                    collider.center = new Vector3(0, 0, 0.13f);
                    GatherPointsMap[pos] = obg;
                    CreateSpiritCityGatherEffectObj(pos);
                }
            }
            else // 新建物品
            {
                var configData = Config_t_spirit_gather.Singleton.Array.FirstOrDefault(x => x.f_CollectionID == info.m_nID);
                string[] arts = configData.f_Art.Split(new char[]{'|'}, StringSplitOptions.RemoveEmptyEntries);
                int index = UnityEngine.Random.Range(0, arts.Length);
                GameObject obg = GameObject.Instantiate(GatherAssetsDir[arts[index]].Prefab as GameObject, GatherCreateRootDir[pos]);
                obg.name = info.m_nID.ToString();
                obg.layer = (int)CameraLayer.Feedback;
                obg.tag = TagName.HomeLand;
                // New objects get a random whole-degree yaw from 0 to 359; replaced objects above
                // keep identity rotation.
                obg.transform.localEulerAngles = new Vector3(0f, UnityEngine.Random.Range(0, 360), 0f);
                obg.transform.localPosition = Vector3.zero;
                SphereCollider collider = obg.AddComponent<SphereCollider>();
                collider.radius = 0.3f;
                collider.center = new Vector3(0, 0, 0.13f);
                GatherPointsMap[pos] = obg;
                CreateSpiritCityGatherEffectObj(pos);
            }
        }
        /// <summary>
        /// 创建采集特效
        /// </summary>
        /// <param name="point">采集点</param>
        private void CreateSpiritCityGatherEffectObj(ushort point)
        {
            // No effect is made until the gather effect asset has loaded.
            if (gatherEffectAsset == null || gatherEffectAsset.Prefab == null)
            {
                return;
            }

            GameObject obg = null;
            if (!GatherEffectObj.ContainsKey(point))
            {
                obg = GameObject.Instantiate(gatherEffectAsset.Prefab as GameObject, GatherCreateRootDir[point]);
                obg.transform.localPosition = Vector3.zero;
                GatherEffectObj[point] = obg;
            }
            else
            {
                obg = GatherEffectObj[point];
            }

            // The effect is hidden while ClientSpirit reports the collect task full, and shown
            // otherwise.
            obg.SetActive(!CSingleton<ClientSpirit>.Singleton.CollectTaskIsFull);
        }
        /// <summary>
        /// 设置采集特效状态
        /// </summary>
        /// <param name="point">采集点</param>
        /// <param name="isShow">状态</param>
        /// <param name="isDestroy">是否销毁</param>
        private void SetSpiritCityGatherEffectObjState(ushort point, bool isShow, bool isDestroy = false)
        {
            // Points without an effect are ignored; with isDestroy the effect is destroyed and
            // forgotten so the next create makes a new one.
            if (GatherEffectObj.ContainsKey(point))
            {
                if (isDestroy)
                {
                    GameObject.Destroy(GatherEffectObj[point]);
                    GatherEffectObj.Remove(point);
                    return;
                }
                
                GatherEffectObj[point].SetActive(isShow);
            }
        }
        /// <summary>
        /// 销毁采集点Object
        /// </summary>
        /// <param name="pos"></param>
        private void DestroyGatherGameObject(ushort pos)
        {
            // Only the gather object is destroyed; its effect is hidden and kept for reuse by the
            // next create at that point.
            if (GatherPointsMap.ContainsKey(pos))
            {
                GameObject.Destroy(GatherPointsMap[pos]);
                GatherPointsMap.Remove(pos);
            }
            SetSpiritCityGatherEffectObjState(pos, false);
        }

        /// <summary>
        /// 推送采集达到上限
        /// </summary>
        private void OnCollectGatherFullTime()
        {
            // Hides every point's effect when the collect limit push arrives.
            if (GatherEffectObj.Count <= 0)
            {
                return;
            }

            foreach (var effectObj in GatherEffectObj)
            {
                SetSpiritCityGatherEffectObjState(effectObj.Key, false);
            }
        }
        /// <summary>
        /// 初始化采集资源
        /// </summary>
        /// <returns></returns>
        private IEnumerator InitGatherAsset()
        {
            // _count counts requested loads and _loadCount counts finished ones; the coroutine
            // waits until they match.
            int _count = 0;
            int _loadCount = 0;

            foreach (Item_t_spirit_gather info in Config_t_spirit_gather.Singleton.Array)
            {
                string[] arts = info.f_Art.Split(new char[]{'|'}, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < arts.Length; i++)
                {
                    _count++;
                    string name = arts[i];
                    ModelAssetItem gatherObj = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther,name);
                    // Each name is copied into a local before the callback, so each callback
                    // stores its own name; when two configs list the same name, the last callback
                    // to finish owns the entry.
                    gatherObj.Load(() =>
                    {
                        _loadCount++;
                        GatherAssetsDir[name] = gatherObj;
                    });
                }
            }

            // The effect asset is counted like the models, so the wait also covers it.
            gatherEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "fx_caiji_001");
            _count++;
            gatherEffectAsset.Load(() =>
            {
                _loadCount++;
            });
            // Polls each frame; if any load callback never fires, no gather objects are created.
            while (_count != _loadCount)
            {
                yield return null;
            }

            // In a guide room the gather points come from the room parameter instead of the
            // server.
            if (this.RoomParam.extend != null && this.RoomParam.extend.extendType == ERoomParamExtend.Guide)
            {
                CSingleton<ClientSpirit>.Singleton.SetGatherPoints(this.RoomParam.extend.extend);
            }
            var all = CSingleton<ClientSpirit>.Singleton.MapGatherPoints;
            // Creates all known points once, and only when none were created by pushed refreshes
            // during the load.
            if (all.Count > 0 && this.GatherPointsMap.Count == 0)
            {
                OnSpiritCityRefreshGather(all.Keys.ToList());
            }
        }
        /// <summary>
        /// 销毁
        /// </summary>
        private void UnLoadGatherAsset()
        {
            // Destroys every loaded gather model item and clears ClientSpirit's gather point map,
            // which is shared state kept outside the room.
            var tor = GatherAssetsDir.GetEnumerator();
            while (tor.MoveNext())
            {
                tor.Current.Value.Destroy();
            }
            GatherAssetsDir.Clear();
            CSingleton<ClientSpirit>.Singleton.MapGatherPoints.Clear();
            if (gatherEffectAsset != null)
            {
                gatherEffectAsset.Destroy();
                gatherEffectAsset = null;
                // The effect objects themselves sit under the stage's point roots and are removed
                // with SpriteCityRoot; only the map entries are cleared here.
                GatherEffectObj.Clear();
            }
        }
        
        /// <summary>
        /// 点击采集物理接 
        /// </summary>
        /// <param name="id">物品配置id</param>
        /// <param name="pos">点位</param>
        private void OnClickSpiritCityGather(uint id, ushort pos)
        {
            if (!CheckSelfCanPlant())
            {
                return;
            }
            GameMsg_C2S_SpriteGather msg = new GameMsg_C2S_SpriteGather();
            msg.m_nID = id;
            msg.m_nPos = pos;
            CSingleton<ClientSpirit>.Singleton.SendSpiritCityGather(msg, x =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (x.m_nMsgCode == 0)
                {
                    // The empty mask stays up for the length of the harvest action and is removed
                    // in its completion callback.
                    UIMessageMgr.ShowMsgEmptyMask(true);
                    LocalPlayer.GoToPlant(eCourtyardPlantAction.jiayuan_shouhuo, () =>
                    {
                        UIMessageMgr.ShowMsgEmptyMask(false);
                        CSingleton<ClientSpirit>.Singleton.SendEndSpiritCityGather(new GameMsg_C2S_EndGather());
                    });
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get(x.m_nMsgCode.ToString()));
                }
            });
        }
        
        /// <summary>
        /// 此判断应该判断角色是否可以走路，飞状态，跑状态除外，坐标状态
        /// </summary>
        /// <returns></returns>
        private bool CheckSelfCanPlant()
        {
            // Checks run in a fixed order and the first one that fails shows its own tip.
            if (LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.DriveCar
                || LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.Sprite)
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

            // Only walking or running passes; any other move type gets the flight tip.
            if (LocalPlayer.roomPlayer.moveType != RoomRoleMoveType.Walk
                && LocalPlayer.roomPlayer.moveType != RoomRoleMoveType.Run)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除飞行状态再执行此操作。"));
                return false;
            }

            if (LocalPlayer.roomPlayer.IsBabyView)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除宝宝视角再执行此操作。"));
                return false;
            }

            // This last check refuses without showing a tip.
            if (LocalPlayer.player.IsInSitDownState)
                return false;

            return true;
        }

        private Dictionary<uint, Transform> pointsRootForDistenceWitchActive;
        // 存储创建根节点 creature采集物大类 如紫晶
        private List<uint> CollectionIDs;
        // 初始化点对象集合
        private void InitPointsRootForDistence()
        {
            CollectionIDs = new List<uint>();
            Item_t_spirit_gather[] array = Config_t_spirit_gather.Singleton.Array;
            for (int i = 0; i < array.Length; i++)
            {
                CollectionIDs.Add(array[i].f_CollectionID);
            }
        }
        /// <summary>
        /// 设置点是否显示(条件满足才显示) 如果本人在显示距离内有点的集合位置显示 否则隐藏
        /// </summary>
        private void SetPointsActiveByDistence()
        {
            if (CollectionIDs == null || GatherCreateRootDir.Count == 0
                || LocalPlayer == null || LocalPlayer.player == null || !LocalPlayer.player.IsLoadComplete)
            {
                return;
            }
            for (int i = 0; i < CollectionIDs.Count; i++)
            {
                var gather_points =
                    Config_t_spirit_gather.Singleton.GetConfig(CollectionIDs[i]).ModePos;
                // The first point of each config's ModePos must exist in GatherCreateRootDir,
                // since the indexer throws before the null check.
                Transform over = GatherCreateRootDir[gather_points[0]];
                if (over != null)
                {
                    // With the default 20 units, a player 15 units from the first point shows the
                    // whole group even when other points of it are farther away.
                    bool isShow = Vector3.Distance(LocalPlayer.player.transform.position, over.position) < DistanceForGatherShow;
                    for (int j = 0; j < gather_points.Count; j++)
                    {
                        GatherCreateRootDir[gather_points[j]].gameObject.SetActive(isShow);
                    }
                }
            }
        }

        #endregion
        
        /// <summary>
        /// Restores the camera pose saved when the stage finished loading.
        /// </summary>
        private void ResetCam()
        {
            CurrentCamera.transform.localPosition = m_OriginalPos;
            CurrentCamera.transform.localEulerAngles = m_OriginalAngle;
        }
            
        #endregion
        
        /// <summary>
        /// 加载场景特效
        /// </summary>
        private EffectAssetItem[] sceneEffects = new EffectAssetItem[3];
        /// <summary>
        /// Instances of the three scene effects, one each for the main, forest and sea stages.
        /// </summary>
        private GameObject[] sceneEffectGameObjects = new GameObject[3];
        /// <summary>
        /// Loads one ambient effect per stage and places each one at local x -200 under its stage
        /// root; LoadOther calls this only on high system level.
        /// </summary>
        private void LoadSceneEffects()
        {
            EffectAssetItem effect_main = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_JingLingCheng,"jinglingcheng_new_effect_001");
            sceneEffects[0] = effect_main;
            effect_main.Load(() =>
            {
                GameObject fx_main = GameObject.Instantiate(effect_main.Prefab as GameObject, StageObject.transform);
                fx_main.transform.localPosition = new Vector3(-200f,0,0);
                fx_main.transform.localScale = Vector3.one;
                sceneEffectGameObjects[0] = fx_main;
            });
            
            EffectAssetItem effect_forest = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_JingLingCheng,"jingling_mhsl_effect_001");
            sceneEffects[1] = effect_forest;
            effect_forest.Load(() =>
            {
                // The forest and sea roots must have been found in LoadSceneComplete, or this
                // callback cannot parent its copy.
                GameObject fx_main = GameObject.Instantiate(effect_forest.Prefab as GameObject, spiritStage_Forest.transform);
                fx_main.transform.localPosition = new Vector3(-200f,0,0);
                fx_main.transform.localScale = Vector3.one;
                sceneEffectGameObjects[1] = fx_main;
            });

            EffectAssetItem effect_sea = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_JingLingCheng,"jinglingcheng_hai_effect_001");
            sceneEffects[2] = effect_sea;
            effect_sea.Load(() =>
            {
                GameObject fx_main = GameObject.Instantiate(effect_sea.Prefab as GameObject, spiritStage_Sea.transform);
                fx_main.transform.localPosition = new Vector3(-200f,0,0);
                fx_main.transform.localScale = Vector3.one;
                sceneEffectGameObjects[2] = fx_main;
            });
        }

        /// <summary>
        /// Releases the effect asset items; their instances sit under the stage roots and go with
        /// SpriteCityRoot.
        /// </summary>
        private void UnLoadSceneEffect()
        {
            for (int i = 0; i < sceneEffects.Length; i++)
            {
                if (sceneEffects[i] != null)
                {
                    sceneEffects[i].Destroy();
                    sceneEffects[i] = null;
                }
            }
        }
        
        /// <summary>
        /// Spirit spawn transforms per area, with area keys starting at 1 and array index equal to
        /// point number.
        /// </summary>
        protected Dictionary<byte, Transform[]> spiritAreaPos = new Dictionary<byte, Transform[]>();

        /// <summary>
        /// Renames the InitPos children to 1, 2, and so on and their children to 0, 1, and so on,
        /// so object names match the keys and indices stored here.
        /// </summary>
        private void LoadSpiritAreaPos()
        {
            Transform areaParent = StageObject.transform.Find("InitPos");
            for (int i = 0; i < areaParent.childCount; i++)
            {
                Transform area = areaParent.GetChild(i);
                area.name = (i + 1).ToString();
                Transform[] spiritPos = new Transform[area.childCount];
                for (int j = 0; j < area.childCount; j++)
                {
                    spiritPos[j] = area.GetChild(j);
                    spiritPos[j].name = j.ToString();
                }
                spiritAreaPos[(byte)(i + 1)] = spiritPos;
            }
        }

        /// <summary>
        /// Lets a derived room give its own spirit point source; the default is ClientSpirit's
        /// point map.
        /// </summary>
        protected virtual Dictionary<byte, List<ClientSpiritRefreshPoint>> GetRoomSpirits()
        {
            return CSingleton<ClientSpirit>.Singleton.SpiritPointDir;
        }
        
        /// <summary>
        /// Spirits that finished loading and are still valid; Update, removal and the catch view
        /// all work on this list.
        /// </summary>
        protected List<RoomSpirit> roomSpiritList = new List<RoomSpirit>();

        /// <summary>
        /// Points waiting to load; OnNewPointList adds to it while a LoadSpiritPoint run is still
        /// draining it.
        /// </summary>
        private Queue<ClientSpiritRefreshPoint> loadSpiritPointQueue = new Queue<ClientSpiritRefreshPoint>();

        /// <summary>
        /// Loads the spirits for the given area and point lists one at a time, with only one run
        /// active.
        /// </summary>
        private IEnumerator LoadSpiritPoint(Dictionary<byte, List<ushort>> list)
        {
            if (list.Count == 0)
            {
                yield break;
            }
            
            // Waits until any other run has finished before starting.
            while (loadSpiritPoint)
            {
                yield return null;
            }

            // Sets the running flag on entering the block and clears it when the block is left,
            // including the early yield break.
            using (new UsingHelper(() =>
            {
                loadSpiritPoint = true;
            }, () =>
            {
                loadSpiritPoint = false;
            }))
            {
                foreach (KeyValuePair<byte, List<ushort>> p in list)
                {
                    for (int i = 0; i < p.Value.Count; i++)
                    {
                        ClientSpiritRefreshPoint add = CSingleton<ClientSpirit>.Singleton.GetSpiritPoint(p.Key, p.Value[i]);
                        // A point is queued only when its spirit ID is nonzero, its area has spawn
                        // transforms and its point number is within that area's array.
                        if (add != null 
                            && add.SpiritID != 0 
                            && spiritAreaPos.ContainsKey(add.area)
                            && spiritAreaPos[add.area].Length > add.Point)
                        {
                            loadSpiritPointQueue.Enqueue(add);
                        }
                        else
                        {
                            Debug.LogError($"LoadSpiritPoint : pointData is invalid , which area is {p.Key},  point is {p.Value[i]}");
                        }
                    }
                }

                // Spirits load one after another, each waiting for its own load callback before
                // the next is dequeued.
                while (loadSpiritPointQueue.Count > 0)
                {
                    var dataRef = loadSpiritPointQueue.Dequeue();
                    RoomSpirit data = new RoomSpirit(dataRef.SpiritID, spiritAreaPos[dataRef.area][dataRef.Point], dataRef.Point, dataRef.area);
                    bool isLoadComplete = false;
                    data.BeginLoad(() =>
                    {
                        isLoadComplete = true;
                    });
                    while (!isLoadComplete)
                    {
                        // When the room is left mid-load the spirit is destroyed and the run
                        // stops, leaving any remaining queue entries unprocessed.
                        if (!IsInRoom)
                        {
                            data.Destroy();
                            yield break;
                        }
                        yield return null;
                    }
                    
                   
                    ClientSpiritRefreshPoint cpoint = CSingleton<ClientSpirit>.Singleton.GetSpiritPoint(data.area, data.Point);
                    // The point is read again after the load; if it no longer equals the queued
                    // data, the point changed during the load and this spirit is discarded.
                    if (!dataRef.Equals(cpoint))
                    {
                        data.Destroy();
                        continue;
                    }
                    roomSpiritList.Add(data);
                    RoomSpiritRangeIdleState idleState = RoomSpiritStateFactory.GetRangeIdleState();
                    data.spiritStateCtrl.ChangeState(idleState);
                    data.LoadShadow();
                    data.ShowTopUI(CurrentCamera);
                    if (IsNewCatching)
                    {
                        data.SetTopUIActive(CurrentCamera,false);
                    }

                    // When the point is under a catch by a player present in the room, that player
                    // shows the catch effect.
                    if (dataRef.IsFighting && dataRef.fightPlayerID != 0)
                    {
                        RoomPlayer fightRoomPlayer = GetRoomPlayer(dataRef.fightPlayerID);
                        if (fightRoomPlayer != null)
                        {
                            fightRoomPlayer.ShowCatchEffect(true);
                        }
                    }

                    AddSpiritQualityEffect(data.SpiritData.Quality, data.FootTrans); // 设置每个精灵脚下品阶光圈
                    
                    Common.CommonFunc.SetLayer(data.SpiritObject, (int)CameraLayer.Character);
                   
                    // A child collider object named area_point, which OnClickSpiritInScene splits
                    // to find the clicked spirit.
                    GameObject spiritCollider = NGUITools.AddChild(data.SpiritObject);
                    spiritCollider.layer = (int)CameraLayer.Feedback; // 可交互射线检测层级
                    spiritCollider.name = $"{data.area}_{data.Point}";
                    var capsule = spiritCollider.AddComponent<CapsuleCollider>();
                    capsule.height = data.ConfigData.f_SpiritModeHeight;
                    capsule.radius = 0.25f;
                    // The capsule takes its height from the spirit config and is raised by half of
                    // it, so its bottom rests at the spirit's pivot.
                    capsule.center = new Vector3(0, capsule.height * 0.5f, 0);
                }
            }
        }
        
        public virtual List<RoomSpirit> GetRoomSpiritList()
        {
            return roomSpiritList;
        }

        /// <summary>
        /// Matches area, point and spirit ID together; returns null when no loaded spirit matches.
        /// </summary>
        public virtual RoomSpirit GetRoomSpiritObj(byte area, ushort point, uint id)
        {
            if (roomSpiritList != null)
            {
                RoomSpirit spirit = roomSpiritList.Find(x=>x.area == area && x.Point == point && x.SpiritID == id );
                if (spirit != null)
                    return spirit;
            }
            return null;
        }
        
        /// <summary>
        /// Starts the extra asset loads; the counter is set to the four assets here plus three
        /// catch effects, so LoadOtherComplete finishes on the seventh callback.
        /// </summary>
        protected override void LoadOther()
        {
            loadOtherAllCount = 4 + catchEffectItems.Length;
            ClickEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "Click_indicator");
            ClickEffectAsset.Load(LoadOtherComplete);
            spiritQualityAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_QualityBuff");
            spiritQualityAsset.Load(LoadOtherComplete);
            SmallMaskAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Small");
            SmallMaskAsset.Load(LoadOtherComplete);
            BigMaskAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit,"SpiritFX_Mask_Big");
            BigMaskAsset.Load(LoadOtherComplete);
            LoadCatchEffect();
            // Reads the stage's InitPos node and clears the spirit list before any spirit loads.
            LoadSpiritAreaPos();
            roomSpiritList.Clear();
            // Scene effects are not part of the counter, so their loads do not hold back room
            // entry.
            if (Device.SystemLevel.Level() == Device.SystemLevel.SysLevel.High)
                LoadSceneEffects();
            
            tempCameraPos = new GameObject("CameraTempPos");
        }

        /// <summary>
        /// 加载其它资源完毕
        /// </summary>
        protected override void LoadOtherComplete()
        {
            if (--loadOtherAllCount == 0)
            {
                IndicatorObject = GameObject.Instantiate(ClickEffectAsset.Prefab) as GameObject;
                IndicatorObject.transform.parent = RoomRoot;
                IndicatorObject.transform.localScale = Vector3.one;
                IndicatorObject.SetActive(false);
                //加载精灵品质特效
                spiritQualityObj = GameObject.Instantiate(spiritQualityAsset.Prefab) as GameObject;
                spiritQualityObj.transform.parent = RoomRoot;
                var trans = spiritQualityObj.transform;
                dicQualityPrefab = new Dictionary<eSpiritQuality, GameObject>(SpiritCommonDef.SpiritQualityEnumComparer);
                for (eSpiritQuality quality = eSpiritQuality.Quality_White; quality <= eSpiritQuality.Quality_Super; quality++)
                {
                    dicQualityPrefab.Add(quality, trans.Find(((int)quality).ToString()).gameObject);
                }
                // The template stays inactive; AddSpiritQualityEffect clones its children.
                spiritQualityObj.SetActive(false);
                // Catch effect objects are created only after every asset has loaded.
                CreateCatchEffectObj();
                base.LoadOtherComplete();
            }
        }

        private bool isLoadAllSpirit = false;
        private bool loadSpiritPoint = false;

        private int loadOtherAllCount;
        
        private GameObject tempCameraPos;

        protected override void LoadUI()
        {
            GameDefine.Mono.StartCoroutine(AsyncLoadUI());
        }

        /// <summary>
        /// Opens the spirit, joystick and common room windows one after another, then the world and
        /// chat bubble pair, before marking the UI loaded.
        /// </summary>
        private IEnumerator AsyncLoadUI()
        {
            // 显示精灵捕捉UI
            IEnumerator itor = null;
            itor = UIManager.ShowUIAsync(UIFlag.ui_spirit);
            while (itor.MoveNext())
            {
                yield return null;
            }

            itor = UIManager.ShowUIAsync(UIFlag.ui_joy_stick);
            while (itor.MoveNext())
            {
                yield return null;
            }

            itor = UIManager.ShowUIAsync(UIFlag.ui_room_common);
            while (itor.MoveNext())
            {
                yield return null;
            }

            
            itor = UIManager.ShowUIAsync(UIFlag.ui_world, UIFlag.ui_chat_bubble);
            // In a fight room whose extend value is true, the area chapter window opens while the
            // last UI pair is still loading.
            if (this.RoomParam.extend != null && this.RoomParam.extend.extendType == ERoomParamExtend.Fight && (bool)this.RoomParam.extend.extend)
            {
                UI_Spirit_Fight_AreaChapterWnd.Create(CSingleton<ClientSpirit>.Singleton.areaId);
            }
            while (itor.MoveNext())
            {
                yield return null;
            }

            IsLoadUIComplete = true;
        }

        /// <summary>
        /// Turns the current spirit points into area and point lists and starts loading them.
        /// </summary>
        protected override void BeginEnterRoom()
        {
            base.BeginEnterRoom();
            Dictionary<byte, List<ClientSpiritRefreshPoint>> points = GetRoomSpirits();
            Dictionary<byte, List<ushort>> newPoint = new Dictionary<byte, List<ushort>>();
            foreach (KeyValuePair<byte, List<ClientSpiritRefreshPoint>> p in points)
            {
                List<ushort> add = new List<ushort>();
                for (int i = 0; i < p.Value.Count; i++)
                {
                    add.Add(p.Value[i].Point);
                }
                newPoint[p.Key] = add;
                
                //断线重连 如果自己是挑战者就结束捕捉
                var val = p.Value.Find(x => x.fightPlayerID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID && x.IsFighting);
                if (val != null)
                {
                    CSingleton<ClientSpirit>.Singleton.SendMsgEndCatching();
                }
            }
            // From here pushed point lists are accepted by OnNewPointList.
            isLoadAllSpirit = true;
            GameDefine.Mono.StartCoroutine(LoadSpiritPoint(newPoint));
        }
        
        private Dictionary<eSpiritQuality, GameObject> dicQualityPrefab;
        /// <summary>
        /// Clones the template for the quality under the spirit's foot transform with an identity
        /// local pose; the quality must be in the map built by LoadOtherComplete.
        /// </summary>
        private void AddSpiritQualityEffect(eSpiritQuality quality, Transform parent)
        {
            Transform child = UnityEngine.Object.Instantiate(dicQualityPrefab[quality]).transform;
            child.parent = parent;
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;
            child.localScale = Vector3.one;
        }
        private EffectAssetItem spiritQualityAsset;
        private GameObject spiritQualityObj;
        
        //子类重写点击反馈
        protected override bool CheckHitFeedback(GameObject hitObj)
        {
            if (hitObj.CompareTag(TagName.NPC))
            {
                Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", hitObj);
                return true;
            }
            else if (hitObj.name.Contains("Jump_"))
            {
                if (!UIManager.IsUIShowing(UIFlag.ui_spiritmapwnd))
                {
                    UI_SpiritCityMapWnd.Create();
                }
            }
            else if(hitObj.CompareTag(TagName.HomeLand))
            {
                // A gather object's name is its item ID and its parent's name is its point number,
                // as set in CreateSpiritCityGatherObj and InitGatherCreateRootDir.
                OnClickSpiritCityGather(uint.Parse(hitObj.name), ushort.Parse(hitObj.transform.parent.name));
            }
            else
            {
                OnClickSpiritInScene(hitObj);
            }
            return false;
        }

        /// <summary>
        /// Returns false on every path; the animation card query runs only for a non-null player in
        /// idle state.
        /// </summary>
        protected override bool PlayEnterRoomAction(RoomPlayer player)
        {
            if (player == null)
            {
                return false;
            }
            if (player.player.stateController.CurrState.State != Dance.Behavior.eCharState.Idle)
            {
                return false;
            }
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.IsUseAnimCard(player.roleId);
            return false;
        }
        
        /// <summary>
        /// Finds the spirit behind a clicked collider and opens the catch help window with its
        /// area, spirit ID, catch type and point.
        /// </summary>
        protected virtual void OnClickSpiritInScene(GameObject obj)
        {
            RoomSpirit target = null;
            ushort clickPoint = UInt16.MaxValue;
            byte _area = 0;
            
            // The collider name has the form area_point set in LoadSpiritPoint; "2_5" gives area 2
            // and point 5.
            string[] names = obj.name.Split(new char[]{'_'}, StringSplitOptions.RemoveEmptyEntries);
            byte.TryParse(names[0], out _area);
            ushort.TryParse(names[1], out clickPoint);
            // The match uses area and point only, not the spirit ID.
            target = roomSpiritList.Find(x => x.area == _area && x.Point == clickPoint);
            
            if (target != null)
            {
                var targetPoint =
                    CSingleton<ClientSpirit>.Singleton.GetSpiritPointData(target.area, target.Point);
                Debug.Log("Choose Type:" + targetPoint.CatchType.ToString());
                
                SpiritGameExData data = new SpiritGameExData();
                data.area = targetPoint.area;
                data.spiritID = targetPoint.SpiritID;
                data.gameModel = targetPoint.CatchType;
                data.spiritPoint = targetPoint.Point;
                
                UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_game_help, UIFlag.ui_spirit,false,data);
            }
        }
        
        /// <summary>
        /// Handles pushed point lists: ignored before BeginEnterRoom, added to the running load's
        /// queue, or loaded by a new run.
        /// </summary>
        protected virtual void OnNewPointList(Dictionary<byte, List<ushort>> listNewPoint)
        {
            if (!isLoadAllSpirit)
            {
                return;
            }

            if (loadSpiritPoint)
            {
                foreach (KeyValuePair<byte, List<ushort>> p in listNewPoint)
                {
                    for (int i = 0; i < p.Value.Count; i++)
                    {
                        ClientSpiritRefreshPoint add = CSingleton<ClientSpirit>.Singleton.GetSpiritPoint(p.Key, p.Value[i]);
                        // Points added this way skip the checks that LoadSpiritPoint makes when it
                        // builds its own queue.
                        if (add != null)
                            loadSpiritPointQueue.Enqueue(add);
                    }
                }
            }
            else
            {
                GameDefine.Mono.StartCoroutine(LoadSpiritPoint(listNewPoint));
            }
        }

        /// <summary>
        /// Removal runs as a coroutine because it waits for the vanish effect.
        /// </summary>
        protected virtual void OnRemoveOneSprite(int _area, int point)
        {
            GameDefine.Mono.StartCoroutine(AsyncRemoveOneSpirit(_area, point));
        }

        private IEnumerator AsyncRemoveOneSpirit(int _area, int point)
        {
            RoomSpirit sp = null;
            for (int i = 0; i < roomSpiritList.Count; i++)
            {
                if (_area == roomSpiritList[i].area && point == roomSpiritList[i].Point)
                {
                    sp = roomSpiritList[i];
                    // The spirit leaves the list at once, so other code stops seeing it while its
                    // vanish effect plays.
                    roomSpiritList.Remove(sp);
                    break;
                }
            }

            if (sp != null)
            {
                // The small mask effect plays under the spirit for 1.8 seconds before the spirit
                // is destroyed.
                GameObject maskObj = GameObject.Instantiate(SmallMaskAsset.Prefab) as GameObject;
                maskObj.transform.parent = sp.SpiritObject.transform;
                maskObj.transform.localPosition = Vector3.zero;
                maskObj.transform.localRotation = Quaternion.identity;
                maskObj.transform.localScale = Vector3.one;
                maskObj.SetActive(true);
                yield return new WaitForSeconds(1.8f);
                // The spirit is destroyed only if its object still exists after the wait.
                if (sp != null && sp.SpiritObject != null)
                {
                    sp.Destroy();
                }
            }
            else
            {
                Debug.LogError($"DeleteError！ area:{_area} point：{point}");
            }
        }

        #region 钓鱼相关（精灵城游戏类型）

        /// <summary>
        /// 玩家取消钓鱼 广播
        /// </summary>
        private void LocalPlayerCancelFish()
        {
            // Hides the fishing UI, clears ClientFish's fishing data and returns the player to
            // idle without the rod.
            Messenger<bool>.Broadcast("IsShowFishUI", false);
            CSingleton<ClientFish>.Singleton.ClearFishingData();
            LocalPlayer.player.PlayIdleAnim();
            LocalPlayer.player.DestroyFishRod();
        }

        private void LocalPlayerMoveToFish(byte fishPos)
        {
            // Ignored when the local player cannot move.
            if (!LocalPlayer.player.CanMove())
            {
                return;
            }

            GoToFish(fishPos);
        }
        
        /// <summary>
        /// 此判断应该判断角色是否可以走路，飞状态，跑状态除外，坐标状态
        /// </summary>
        /// <returns></returns>
        protected bool CheckSelfCanFish()
        {
            // Same order as CheckSelfCanPlant, but flying is refused through the Fly move type and
            // the flight flag rather than by requiring walk or run.
            if (LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.DriveCar
                || LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.Sprite)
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
                return false;

            return true;
        }
        /// <summary>
        /// 去钓鱼
        /// </summary>
        /// <param name="fishPos"></param>
        private void GoToFish(byte fishPos)
        {
            if (!CheckSelfCanFish())
            {
                return;
            }

            uint itemId = CSingleton<ClientFish>.Singleton.FishingFoodID;
            // With no bait the OK box is shown, and closing it broadcasts the no-bait event.
            if (CSingleton<ClientItem>.Singleton.GetItemAllCount(itemId) < 1)
            {
                // The bait message is shown and fishing does not start.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("鱼饵不足！"),
                    () => Messenger.Broadcast("str_OnFishNoFood"));
                return;
            }
            if (m_DicFishingArea.TryGetValue(fishPos, out var value))
            {
                // The marker is placed on the player and turned toward the area's center at the
                // marker's own height, so the player fishes facing the water without tilting.
                FishingPos.transform.position = LocalPlayer.player.transform.position;
                FishingPos.transform.LookAt(new Vector3(value.transform.position.x, FishingPos.transform.position.y,
                    value.transform.position.z));
                if (LocalPlayer.MoveToAndFish(FishingPos.transform.position, FishingPos))
                {
                    SelfPlayerSyncPosition(FishingPos.transform.position);
                    GameMsg_C2S_StartFishing c2SStartFish = new GameMsg_C2S_StartFishing();
                    c2SStartFish.m_nBaitType = CSingleton<ClientFish>.Singleton.FishingFoodID;
                    RoomBase room = AppInterface.RoomModule.GetRoom();
                    c2SStartFish.m_nSceneID = (int)room.RoomParam.m_StageID;
                    // A zero bait type or scene ID is only logged; the start message is still
                    // sent.
                    if (c2SStartFish.m_nBaitType == 0 || c2SStartFish.m_nSceneID == 0)
                        UnityEngine.Debug.Log("Error:SceneID:" + c2SStartFish.m_nSceneID + "msg.m_nBaitType" + c2SStartFish.m_nBaitType);
                    CSingleton<ClientFish>.Singleton.SendStartFish(c2SStartFish);
                    
                }
            }
            else
            {
                Debug.Log("FishAreaError");
            }
        }
        #endregion
        
        /// <summary>
        /// Uses the float-based chair shader change from the base class.
        /// </summary>
        public override void ChangeChairShader(GameObject obj, bool isClick)
        {
            ChangeChairShaderFloat(obj, isClick);
        }

        #region 精灵城游泳相关功能
        /// <summary>
        /// Children of the stage's SwimArea node in order; the first gives the water surface height
        /// and each child's forward points to the side counted as inside.
        /// </summary>
        private List<Transform> swimAreaList = new List<Transform>();
        private void LoadSwimArea()
        {
            Transform areaTran = StageObject.transform.Find("SwimArea");
            if (areaTran != null)
            {
                foreach (Transform child in areaTran)
                {
                    swimAreaList.Add(child);
                }
            }
        }

        /// <summary>
        /// Adjusts a move target for the water: swimmers stay at or below the surface and cannot
        /// leave the area; non-swimmers in baby view or using a spirit skill are kept at or above
        /// it.
        /// </summary>
        protected override void CheckMoveTargetPos(ref Vector3 target)
        {
            if (LocalPlayer.IsSwimming)
            {
                // Needs at least one swim area child, since the first entry is read without a
                // check.
                if (target.y > swimAreaList[0].position.y)
                {
                    target.y = swimAreaList[0].position.y;
                }
                // The check starts from index 1 because entry 0 is only used as the surface height
                // here; a target outside any later plane is replaced by the player's current
                // position.
                for (int i = 1; i < swimAreaList.Count; i++)
                {
                    if (Vector3.Dot(swimAreaList[i].forward, (target - swimAreaList[i].position).normalized) < 0)
                    {
                        target = LocalPlayer.player.transform.position;
                        return;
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
                        return;
                    }
                    if (CSingleton<ClientSpirit>.Singleton.LeadingSpirit != null &&
                        CSingleton<ClientSpirit>.Singleton.LeadingSpirit.isUseSkill)
                    {
                        target.y = swimAreaList[0].position.y;
                        return;
                    }
                    
                }
                else
                {
                    // A target at or above the surface clears the tip flag so the next blocked
                    // entry shows its tip again.
                    isDisplayTips = false;
                }
            }
        }

        /// <summary>
        /// Swimmers are tested 0.4 lower than their position, so leaving the water takes a
        /// different point than entering and the state does not flicker at the edge.
        /// </summary>
        private Vector3 offsetHeight = new Vector3(0,0.4f,0f);
        /// <summary>
        /// A swimmer counts as underwater when a point 0.3 above them is still inside the area.
        /// </summary>
        private Vector3 underwaterHeight = new Vector3(0, 0.3f, 0);

        private float displayTipsTime;
        private bool isIn;
        private int checkCount;
        /// <summary>
        /// Limits the baby view and spirit skill tips to once per entry attempt.
        /// </summary>
        private bool isDisplayTips = false;
        
        /// <summary>
        /// Every fifth call, switches remote players and then the local player between swimming and
        /// walking based on the swim planes.
        /// </summary>
        private void UpdateCheckSwimArea()
        {
            if (IsLoadCharacterComplete)
            {
                checkCount++;
                if (checkCount == 5) // 5帧进入一次
                {
                    checkCount = 0;

                    for (int i = 0; i < listRemotePlayers.Count; i++)
                    {
                        // Remote players still loading, in baby view or using a spirit skill are
                        // skipped.
                        if (listRemotePlayers[i].player.IsLoadComplete
                            && !listRemotePlayers[i].IsInChangeBabyView && !listRemotePlayers[i].roomPlayer.IsUsingSpriteSkill()) // 不是在使用宝宝视角或者化身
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
                        isIn = CheckIsInSwimArea(LocalPlayer.player.transform.position);
                    if (!isIn)
                    {
                        isDisplayTips = false;
                    }
                    if (LocalPlayer.IsSwimming != isIn)
                    {
                        if (isIn)
                        {
                            // Baby view blocks entry with a one-time tip, and the return also
                            // skips the underwater broadcast this round.
                            if (LocalPlayer.IsInChangeBabyView)
                            {
                                if (!isDisplayTips)
                                {
                                    UIMessageMgr.ShowMessageTips(Localization.Get("请先取消宝宝视角!"));
                                }
                                isDisplayTips = true;
                                return;
                            }
                            if (CSingleton<ClientSpirit>.Singleton.LeadingSpirit != null &&
                                CSingleton<ClientSpirit>.Singleton.LeadingSpirit.isUseSkill)
                            {
                                if(!isDisplayTips)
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

                    // Broadcasts whether the local swimmer is underwater on each check while
                    // swimming.
                    if(LocalPlayer.IsSwimming)
                    {
                        isIn = CheckIsInSwimArea(LocalPlayer.player.transform.position + underwaterHeight);
                        Messenger<Boolean>.Broadcast("ChangeUnderwaterState", isIn);
                    }
                }
            }
        }

        /// <summary>
        /// Inside only when the point is on the forward side of every swim plane; for a plane at
        /// the origin facing (0, 0, 1), the point (0, 0, -3) gives a dot of -1 and is outside.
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
        /// Puts a player into swimming; players in baby view are left as they are.
        /// </summary>
        protected override void EnterSwimmingState(RoomPlayer player)
        {
            if (player.roomPlayer.IsBabyView)
            {
                return;
            }
            player.IsSwimming = true;
            // With an animation card in use only the swimming flag is set; if the local player
            // started the card, the position is synced and the card is stopped.
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.IsUseAnimCard(player.roleId))
            {
                RoomPlayerAniCardInfo anicard = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetAnimCardInfo(player.roleId);
                if (player.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    if (player.roleId == anicard.AskerID)
                    {
                        SelfPlayerSyncPosition(player.player.transform.position);
                        CSingleton<ClientRoom>.Singleton.ReqStopAniCard();
                    }
                }
            }
            else
            {
                if (player.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    Messenger.Broadcast("RefreshSwimmingState");
                    Messenger<bool>.Broadcast(ClientRoom.str_ChangeFlightStateUI, true);
                }

                player.player.IsInFlight = false;
                // Running is kept; every other move type becomes walking.
                player.ChangeMoveType(player.roomPlayer.moveType == RoomRoleMoveType.Run
                    ? RoomRoleMoveType.Run
                    : RoomRoleMoveType.Walk);
                player.SetPlayerRun(false);
                bool isMermaidCostume = false;
                if (player.roomPlayer.IsCarryBaby)
                {
                    BabyControl.RemoveOneBaby(player.roleId);
                }
                player.player.SpiritRest();
                if (player.player.ShadowObj != null)
                {
                    player.player.ShadowObj.SetActive(false);
                }

                // A player wearing the matching outfit gets the sex-specific transform costume
                // with the shoes hidden, and EnterSea is told so.
                if (IsPutOnRenYuCloth(player))
                {
                    isMermaidCostume = true;    
                    List<uint> swimClothIds = new List<uint>(player.roomPlayer.sextype == Sex_Type.Boy
                        ? ItemCommonDef.RenYuTransformIDsBoy
                        : ItemCommonDef.RenYuTransformIDsGirl);

                    player.player.LoadAndPutOnCostume(swimClothIds);
                    player.player.ChangeOneCostumeActive(ItemCloth_3rdType.Shoes, false);
                }
                player.player.EnterSea(isMermaidCostume);
            }
        }
        
        /// <summary>
        /// Takes a player out of swimming; with an animation card in use nothing changes and the
        /// swimming flag stays set.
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
            
            // Puts the outfit's item costume back and shows the shoes again.
            if (IsPutOnRenYuCloth(player))
            {
                List<uint> clothIds = new List<uint>(player.roomPlayer.sextype == Sex_Type.Boy
                    ? ItemCommonDef.RenYuItemIDsBoy
                    : ItemCommonDef.RenYuItemIDsGirl);
                player.player.LoadAndPutOnCostume(clothIds);
                player.player.ChangeOneCostumeActive(ItemCloth_3rdType.Shoes, true);
            }
            
            // The move type is read before ExitSea and reapplied after it, so a runner goes back
            // to running.
            var oldState = player.roomPlayer.moveType;
            player.player.ExitSea();
            player.ChangeMoveType(oldState);
            if (oldState == RoomRoleMoveType.Run)
            {
                player.SetPlayerRun(true);
            }
            if (player.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                Messenger.Broadcast("RefreshSwimmingState");
                Messenger<bool>.Broadcast(ClientRoom.str_ChangeFlightStateUI, false);
            }
        }

        /// <summary>
        /// Reads the local player's equipped clothes from ClientClothGroups and other players' from
        /// their room data, then checks them against the sex-specific list.
        /// </summary>
        private bool IsPutOnRenYuCloth(RoomPlayer player)
        {
            List<uint> clothIdList;
            if (player.roleId == LocalPlayer.roleId)
            {
                clothIdList = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedClothByID();
            }
            else
            {
                clothIdList = player.roomPlayer.equipIdList;
            }

            return ItemCommonDef.CheckIsRenyu(clothIdList, player.roomPlayer.sextype);
        }
        #endregion
    }
}
