/*
 * Runs the client side of a home courtyard scene on top of RoomBase's load pipeline. It loads the
 * courtyard stage, seven extra assets counted by GetLoadOtherNum, the UI and a butler NPC, and it
 * places spirits and pets once home data is available. The shared
 * ClientCourtyard.CourtyardScenePlayer map decides which remote players are shown: a value of 0
 * keeps a player in this scene, while 1 or a missing entry removes them. Spirit and pet placement
 * run as restartable coroutines guarded by the one _loadSpiritPoint flag, so one waits while the
 * other builds. Preview and planting modes switch colliders, other players' visibility and the
 * camera, and report an action state to the server.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using NewPlayer;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using ClientData;
using Modules.UI;
using JallaRa;
using JallaRa.Network.Utility;

namespace Room
{
    //后花园
    public sealed class CourtyardExternalRoom : RoomBase
    {
        public Player owner;                           // 玩家对象
        /// <summary>
        /// Children of the stage's InitPos node, in child order. Spirits pick random entries from
        /// it, and pets index into it by type ID minus one. It stays null until
        /// ReadThePointsThatTheSpriteMayGenerate finds that node.
        /// </summary>
        Transform[] _spiritInitPos;
        /// <summary>
        /// First entry of _spiritInitPos. The pet coroutine uses it only to check that spawn points
        /// were read.
        /// </summary>
        Transform _petInitPos;
        /// <summary>
        /// Busy flag shared by both placement coroutines. Whichever one runs sets it for its whole
        /// build, and the other waits a frame at a time until it clears.
        /// </summary>
        bool _loadSpiritPoint;
        /// <summary>
        /// Handles of the running placement coroutines. They are kept so a run can be stopped and
        /// disposed before a fresh run starts.
        /// </summary>
        IEnumerator _placeSpritesInTheScene;
        IEnumerator _placePetsInTheScene;
        /// <summary>
        /// Objects built by the last placement passes. Each new pass destroys them and starts a new
        /// list.
        /// </summary>
        List<RoomSpirit> _roomSpiritList = new List<RoomSpirit>();
        List<RoomPet> _roomPetList = new List<RoomPet>();
        /// <summary>
        /// NPCs created by InitNPC for this stage. The list is null until the butler model finishes
        /// loading.
        /// </summary>
        List<JapanNPC> m_listNPC;
        /// <summary>
        /// Butler model asset. LoadNpcPoint polls its IsLoadComplete before creating the configured
        /// NPCs.
        /// </summary>
        ModelAssetItem modelAssetItem;
        /// <summary>
        /// Box collider found on the stage under PlayerEnterPos. It is null before
        /// LoadStageComplete runs.
        /// </summary>
        public BoxCollider PlayerEnterPos { get { return m_PlayerEnterPos; } }
        BoxCollider m_PlayerEnterPos;
        #region MyRegion
        public const string str_OpenCourtyardMainUI = "str_OpenCourtyardMainUI";
        /// <summary>
        /// Broadcast with the clicked plot's byte id, which is parsed from the plot's object name.
        /// It is sent only while planting mode is on.
        /// </summary>
        public const string str_OnClickHomeLandCell = "str_OnClickHomeLandCell";
        #endregion

        /// <summary>
        /// 木牌模型资源
        /// </summary>
        ModelAssetItem mupaiAsset;
        /// <summary>
        /// Works only after LoadOther has created mupaiAsset and before Dispose sets it back to
        /// null.
        /// </summary>
        public GameObject GetMuPaiObj() { return mupaiAsset.Prefab as GameObject; }
        /// <summary>
        /// 三个猫模型的数量
        /// </summary>
        public static int CatCount = 3;
        /// <summary>
        /// 种子材质
        /// </summary>
        Common.MaterialAssetItem[] materialAssetItems = new MaterialAssetItem[2];
        /// <summary>
        /// Ripening effect asset. It is loaded in LoadOther as one of the seven counted loads and
        /// released in Dispose.
        /// </summary>
        public EffectAssetItem plantRipe;
        /// <summary>
        /// 获取种子图片材质
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public Material GetPlantMaterial(int v)
        {
            // v picks one of the two seed materials loaded in LoadOther: 0 is the first and 1 is
            // the second. Any other value falls outside the two-slot array.
            return materialAssetItems[v].material;
        }
        /// <summary>
        /// Counts finished LoadOther assets. GetLoadOtherNum hands off to the base class when this
        /// reaches 7.
        /// </summary>
        int indedx;

        /// <summary>
        /// 每个庭院里的家园小精灵(NPC)
        /// </summary>
        private List<HomePet> homePetList = new List<HomePet>();
        /// <summary>
        /// Dispose clears this list. Nothing in this class adds to it directly.
        /// </summary>
        public List<HomePet> HomePetList
        {
            get { return homePetList; }
            set { homePetList = value; }
        }
        //动作动画-1、动作动画-2
        private const string actionAnimName1 = "action_1", actionAnimName2 = "action_2";

        /// <summary>
        /// Marks the shared current room info as a home courtyard as soon as the room object is
        /// created.
        /// </summary>
        public CourtyardExternalRoom() : base(eRoomModel.CourtyardExternal)
        {
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType = CreateRoomType.HomeCourtyard;
        }

        /// <summary>
        /// The local player's spawn data is rewritten before base.LoadCharacter runs. That way the
        /// base reads the courtyard's configured coordinates instead of the position the room list
        /// carried.
        /// </summary>
        protected override void LoadCharacter()
        {
            ReSetSelfPos();
            base.LoadCharacter();
        }

        protected override void BeginEnterRoom()
        {
            base.BeginEnterRoom();

            // f_Coordinates from the courtyard scene config is parsed into a position local to
            // RoomRoot, and TransformPoint turns it into a world position. For example, with
            // RoomRoot at (100,0,0), unrotated and unscaled, a local (2,0,3) becomes (102,0,3).
            Vector3 _defPos = Vector3.zero;
            GameHelper.Parse3DPos(Config_t_scene.Singleton.GetSceneByType(SceneType.CourtyardExternal).f_Coordinates, ref _defPos);

            SelfPlayerSyncPosition(RoomRoot.TransformPoint(_defPos));
        }

        protected override List<RoomPlayerData> GetAllRoomPlayers()
        {
            // The base list is narrowed to players this courtyard should show.
            List<RoomPlayerData> _tempList = base.GetAllRoomPlayers();
            Dictionary<uint, byte> playerDir = CSingleton<ClientCourtyard>.Singleton.CourtyardScenePlayer;
            // && binds tighter than ||, so the filter reads as "listed with value 0, or self". A
            // remote player passes only when the courtyard map has them at 0. The local player
            // always passes, even with no map entry.
            return _tempList.FindAll(x => playerDir.ContainsKey(x.roleId) && playerDir[x.roleId] == 0||x.roleId==CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            
        }

        void ReSetSelfPos()
        {
            // Only the local player's entry is touched. If it is missing, nothing changes.
            RoomPlayerData tempinfo = base.GetAllRoomPlayers().Find(x => x.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            if (tempinfo != null)
            {
                Vector3 _defPos = Vector3.zero;
                GameHelper.Parse3DPos(Config_t_scene.Singleton.GetSceneByType(SceneType.CourtyardExternal).f_Coordinates, ref _defPos);
                // The parsed coordinate is stored as is here. BeginEnterRoom, by contrast,
                // converts it through RoomRoot before syncing.
                tempinfo.spwanPosition = _defPos;
                tempinfo.spwanRotation = Vector3.zero;
            }
        }

        protected override void RemotePlayerMove(uint roleId, Vector3 pos)
        {
            Dictionary<uint, byte> playerDir = CSingleton<ClientCourtyard>.Singleton.CourtyardScenePlayer;
            // Moves from players who are elsewhere or unknown in the courtyard map are dropped.
            // Hidden players therefore never get moved.
            if (playerDir.ContainsKey(roleId) && playerDir[roleId] == 0)
            {
                base.RemotePlayerMove(roleId, pos);
            }
        }
        /// <summary>
        /// Returns the base class's dictionary itself, so callers see later adds and removals.
        /// </summary>
        public Dictionary<uint, RoomPlayer> GetDicRemotePlayers { get { return remotePlayers; } }
        /// <summary>
        /// Handler for str_OnCourtyPlayerChangeScene, which brings the shown remote players in line
        /// with the courtyard map. A shown player whose value is 1 is removed. A player who is not
        /// shown, is not self and has value 0 is spawned at the courtyard coordinates if the room
        /// list has their data. Then any shown player missing from the map is removed. Each change
        /// broadcasts NotifyOtherPlayerChange, with true for an added player and false for a
        /// removed one.
        /// </summary>
        void OnPlayerSceneChange()
        {
            Dictionary<uint, byte> playerDir = CSingleton<ClientCourtyard>.Singleton.CourtyardScenePlayer;
            foreach (var item in playerDir)
            {
                if(remotePlayers.ContainsKey(item.Key))
                {
                    if (item.Value == 1)
                    {
                        // The base method is called on purpose. The override would remove this key
                        // from playerDir while the foreach is enumerating it, and changing a
                        // Dictionary during enumeration throws.
                        base.OnQuitPlayer(item.Key);
                        Messenger<uint, bool>.Broadcast("NotifyOtherPlayerChange", item.Key, false);
                    }
                }
                else
                {
                    if (item.Value == 0&&item.Key!=CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                    {
                        // The room list must still hold this player's data. If it doesn't, the map
                        // says present but nothing is spawned.
                        RoomPlayerData tempinfo = base.GetAllRoomPlayers().Find(x => x.roleId == item.Key);
                        if (tempinfo != null)
                        {
                            Vector3 _defPos = Vector3.zero;
                            GameHelper.Parse3DPos(Config_t_scene.Singleton.GetSceneByType(SceneType.CourtyardExternal).f_Coordinates, ref _defPos);
                            tempinfo.spwanPosition = _defPos;
                            // This is also the base call, so the map value read above is left
                            // exactly as it is.
                            base.OnEnterPlayer(tempinfo);
                            Messenger<uint, bool>.Broadcast("NotifyOtherPlayerChange", item.Key, true);
                        }
                    }
                }
               
            }

            // The list is copied with ToList because base.OnQuitPlayer removes entries from
            // remotePlayers inside the loop below.
            List<KeyValuePair<uint, RoomPlayer>> outlist = remotePlayers.Where(x => !playerDir.ContainsKey(x.Key)).ToList();
            for (int i = 0; i < outlist.Count; i++)
            {
                base.OnQuitPlayer(outlist[i].Key);
                Messenger<uint, bool>.Broadcast("NotifyOtherPlayerChange", outlist[i].Key, false);
            }
        }

        protected override void OnEnterPlayer(RoomPlayerData playerInfo)
        {
            // Any player reported as entering is set to value 0 in the courtyard map.
            // GetAllRoomPlayers and RemotePlayerMove then treat them as present here, and their
            // spawn is forced to the courtyard coordinates.
            CSingleton<ClientCourtyard>.Singleton.CourtyardScenePlayer[playerInfo.roleId] = 0;
            Vector3 _defPos = Vector3.zero;
            GameHelper.Parse3DPos(Config_t_scene.Singleton.GetSceneByType(SceneType.CourtyardExternal).f_Coordinates, ref _defPos);
            playerInfo.spwanPosition = _defPos;
            base.OnEnterPlayer(playerInfo);
            Messenger<uint, bool>.Broadcast("NotifyOtherPlayerChange", playerInfo.roleId, true);
        }

        protected override void OnQuitPlayer(uint roleId)
        {
            Dictionary<uint, byte> playerDir = CSingleton<ClientCourtyard>.Singleton.CourtyardScenePlayer;
            // Dropping the map entry makes GetAllRoomPlayers and RemotePlayerMove treat this role
            // as absent until an enter or scene-change update adds it back.
            if (playerDir.ContainsKey(roleId))
            {
                playerDir.Remove(roleId);
            }
            base.OnQuitPlayer(roleId);
            Messenger<uint, bool>.Broadcast("NotifyOtherPlayerChange", roleId, false);
        }

        protected override void SelfPlayerSyncPosition(Vector3 position)
        {
            base.SelfPlayerSyncPosition(position);
        }

        protected override void LoadStage()
        {
            // m_StageName picks the prefab from the courtyard folder. m_StageID is stored as the
            // current scene id, which PlayOnceChairInterection later uses to look up interaction
            // configs.
            StageAsset = new StageAssetItem(ModelAssetHelp.SubFolder_Courtyard, RoomParam.m_StageName);
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId = (int)RoomParam.m_StageID;
            StageAsset.Load(LoadStageComplete);
        }

        /// <summary>
        /// StageObject must exist before any Find below. Spawn points are read here, and the
        /// placement coroutines exit at once while they are still unset.
        /// </summary>
        protected override void LoadStageComplete()
        {
            base.LoadStageComplete();
            LightObject = Common.AppInterface.RoomModule.GetRoomLight(RoomRoot, 0.8f);
            StageObject = Object.Instantiate(StageAsset.Prefab, Vector3.zero, Quaternion.identity) as GameObject;
            StageObject.transform.parent = RoomRoot;
            StageObject.transform.localScale = Vector3.one;
            StageObject.transform.localPosition = Vector3.zero;
            // The stage prefab needs a PlayerEnterPos child with a BoxCollider. Otherwise Find
            // returns null and GetComponent throws.
            m_PlayerEnterPos = StageObject.transform.Find("PlayerEnterPos").GetComponent<BoxCollider>();

            // The effect node must exist. Only its arrow child is allowed to be missing.
            Transform trans_thor_ = StageObject.transform.Find("CourtyardExternal_effect_001").Find("rukoujiantou_001");
            if (trans_thor_ != null)
            {
                trans_thor_.gameObject.SetActive(true);
            }

            #region Init Spirits and Pets
            // 读取可能放置精灵的点
            ReadThePointsThatTheSpriteMayGenerate();
            #endregion

            // 地皮
            SetStageCell();

            //加载中心位置
            InitCenterPos();

            //种植区域
            InitPlantArea();
            //新手NPC
            GameDefine.Mono.StartCoroutine(LoadNpcPoint());
        }
        /// <summary>
        /// 新手NPC
        /// </summary>
        /// <returns></returns>
        IEnumerator LoadNpcPoint()
        {
            //NPC根节点
            GameObject NpcPos = new GameObject("NpcPos");
            // The NPC root is parented at the stage origin, so the butler offset below is measured
            // from the stage.
            NpcPos.transform.parent = StageObject.transform;
            NpcPos.transform.localPosition = Vector3.zero;
            //NPC
            modelAssetItem = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, "NPC_guanjia");
            // The model is instantiated in the load callback. The loop below waits on
            // IsLoadComplete, so InitNPC runs only once the asset is ready.
            modelAssetItem.Load(delegate ()
            {
                GameObject npc = (GameObject)modelAssetItem.Prefab;
                GameObject obj = Object.Instantiate(modelAssetItem.Prefab) as GameObject;
                obj.transform.parent = NpcPos.transform;
                // The butler stands 4 units along x and 6 along z from the stage origin.
                obj.transform.localPosition = new Vector3(4f, 0, 6f);
                obj.transform.localEulerAngles = Vector3.zero;
                obj.SetActive(true);
                obj.name = "201";
                // The NPC tag and the Feedback layer make CheckHitFeedback treat a click on this
                // model as a request to talk.
                obj.tag = TagName.NPC;
                obj.layer = (int)CameraLayer.Feedback;
                CapsuleCollider colider = obj.AddComponent<CapsuleCollider>();
                colider.height = 1.8f;
                colider.radius = 0.3f;
                // A capsule of height 1.8 centred at 0.9 spans from the model's feet to its top.
                colider.center = new Vector3(0f, colider.height * 0.5f, 0f);
            });
            // Polls once per frame.
            while (!modelAssetItem.IsLoadComplete) { yield return null; }
            InitNPC();
        }
        /// <summary>
        /// Builds one JapanNPC for each world NPC config whose scene id equals this stage's id. If
        /// no config matches, the list stays empty and FindNPC returns null.
        /// </summary>
        void InitNPC()
        {
            m_listNPC = new List<JapanNPC>();
            for (int i = 0; i < Config_t_world_npc.Singleton.Array.Length; i++)
            {
                Item_t_world_npc npc = Config_t_world_npc.Singleton.Array[i];
                if (npc.f_SceneID == RoomParam.m_StageID)
                {
                    JapanNPC jnpc = JapanNPC.Init(StageObject, npc, this);
                    m_listNPC.Add(jnpc);
                }
            }
        }
        /// <summary>
        /// Returns the first NPC whose Config equals the given config under ==. It returns null if
        /// there is none.
        /// </summary>
        public JapanNPC FindNPC(Item_t_world_npc npcConfig)
        {
            return m_listNPC.Find(n => n.Config == npcConfig);
        }
        /// <summary>
        /// 查看npc
        /// </summary>
        /// <param name="npcConfig"></param>
        public void TrySpeakToNPC(Item_t_world_npc npcConfig)
        {
            var npc = FindNPC(npcConfig);
            // Unity's bool conversion makes this false for a missing or destroyed NPC.
            if (!npc)
                return;
            // Beyond 2 units, the player first walks to a point 1.5 units from the NPC, on the
            // line toward the player and at the player's own height. For example, with the player
            // at (0,0,0) and the NPC at (10,0,0), the target is (10,0,0) + (-1,0,0) × 1.5 =
            // (8.5,0,0).
            if (Vector3.Distance(LocalPlayer.player.transform.position, npc.transform.position) > 2f)
            {
                var pos = npc.transform.position + (LocalPlayer.player.transform.position - npc.transform.position).normalized * 1.5f;
                pos.y = LocalPlayer.player.transform.position.y;
                // The talk message is deferred to MoveTo's arrival callback. The position is
                // synced only when MoveTo accepts the move.
                if (LocalPlayer.MoveTo(pos, () => { Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", npc.gameObject); }))
                {
                    // 抛出移动消息
                    SelfPlayerSyncPosition(pos);
                }
            }
            else
            {
                Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", npc.gameObject);
            }
        }
        /// <summary>
        /// Uses the same approach path as TrySpeakToNPC, with no arrival callback. Within 2 units
        /// of the target, nothing happens.
        /// </summary>
        public void TryMoveToPos(Vector3 vec)
        {
            if (Vector3.Distance(LocalPlayer.player.transform.position, vec) > 2f)
            {
                Vector3 pos = vec + (LocalPlayer.player.transform.position - vec).normalized * 1.5f;
                pos.y = LocalPlayer.player.transform.position.y;
                if (LocalPlayer.MoveTo(pos, null))
                {
                    // 抛出移动消息
                    SelfPlayerSyncPosition(pos);
                }
            }
        }
        /// <summary>
        /// Starts seven loads, and each callback ends in GetLoadOtherNum: the click indicator, the
        /// small mask, the big mask, the board, two seed materials and the ripening effect.
        /// </summary>
        protected override void LoadOther()
        {
            ClickEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "Click_indicator");
            ClickEffectAsset.Load(LoadOtherComplete);

            SmallMaskAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Small");
            SmallMaskAsset.Load(SmallMaskComplete);

            BigMaskAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Big");
            // The big mask reuses the small mask's callback, which only counts the completion.
            BigMaskAsset.Load(SmallMaskComplete);

            //加载木牌
            mupaiAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Courtyard, "jiayuan_fangzi_mupai");
            mupaiAsset.Load(LoadMuPaiComplete);

            //种子
            materialAssetItems[0] = new MaterialAssetItem(ModelAssetHelp.SubFolder_Material, "jiayuan_fangzi_d6");
            // Both seed material loads share one counting callback. Slot 0 and slot 1 are what
            // GetPlantMaterial indexes.
            materialAssetItems[0].Load(LoadPlantMaterial);
            materialAssetItems[1] = new MaterialAssetItem(ModelAssetHelp.SubFolder_Material, "jiayuan_fangzi_d7");
            materialAssetItems[1].Load(LoadPlantMaterial);

            //催熟效果
            plantRipe = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "FX_Courtyard_ZZ_002");
            plantRipe.Load(LoadPlantRipeEffect);
        }

        void SmallMaskComplete()
        {
            GetLoadOtherNum();
        }

        /// <summary>
        /// This override counts the click indicator as one of the seven and builds the hidden
        /// indicator. The base version runs only from GetLoadOtherNum.
        /// </summary>
        protected override void LoadOtherComplete()
        {
            GetLoadOtherNum();
            IndicatorObject = Object.Instantiate(ClickEffectAsset.Prefab) as GameObject;
            IndicatorObject.transform.parent = RoomRoot;
            IndicatorObject.transform.localScale = Vector3.one;
            IndicatorObject.SetActive(false);
        }
        void LoadMuPaiComplete()
        {
            GetLoadOtherNum();
        }
        void LoadPlantMaterial()
        {
            GetLoadOtherNum();
        }
        void LoadPlantRipeEffect()
        {
            GetLoadOtherNum();
        }
        void GetLoadOtherNum()
        {
            // The callbacks can fire in any order. For example, if the ripening effect finishes
            // last, its callback moves indedx from 6 to 7 and calls base.LoadOtherComplete. Counts
            // beyond 7 do not call the base again.
            indedx++;
            if (indedx==7)
            {
                base.LoadOtherComplete();
            }
        }

        public override void ChangeChairShader(GameObject obj, bool isClick)
        {
            // Objects whose name contains jiayuan_qiuqian use the base float-based shader change.
            // All other objects use the default one.
            if (obj.gameObject.name.Contains("jiayuan_qiuqian"))
            {
                base.ChangeChairShaderFloat(obj, isClick);
            }
            else
            {
                base.ChangeChairShader(obj, isClick);
            }

        }

        protected override void PlayOnceChairInterection(uint roleId, uint index)
        {
            // Does nothing if the role is not a room player here.
            RoomPlayer tempPlayer = GetRoomPlayer(roleId);
            if (tempPlayer != null)
            {
                Item_t_scene_interaction tempConfig = Config_t_scene_interaction.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, index);
                // Type 1 plays a plain seat interaction at the numbered chair path. Type 4 also
                // passes the animated furniture object found under AniFurniture by f_IdleAction.
                // Other types are ignored.
                if (tempConfig.f_Type == 1)
                {
                    Transform targetTrans = StageObject.transform.Find(string.Format(ChairPath_FromStage, index.ToString()));
                    tempPlayer.PlayRoomInterection(targetTrans, null, tempConfig);
                }
                else if (tempConfig.f_Type == 4)
                {
                    Transform targetTrans = StageObject.transform.Find(string.Format(ChairPath_FromStage, index.ToString()));
                    Transform actionObj = null;
                    if (!string.IsNullOrEmpty(tempConfig.f_IdleAction))
                    {
                        actionObj = StageObject.transform.Find("AniFurniture/" + tempConfig.f_IdleAction);
                    }
                    tempPlayer.PlayRoomInterection2(targetTrans, tempConfig, actionObj.gameObject);
                }
            }
        }

        protected override void RegisterMessage()
        {
            base.RegisterMessage();
            // Every listener added here is removed in RemoveMessage with the same name and
            // handler.
            IsRegMsg = true;

            Messenger<byte, uint>.AddListener("ChangeHomeSpriteShow", ChangeHomeSpriteShow);
            Messenger<byte, uint>.AddListener("ChangeHomePetShow", ChangeHomePetShow);

            // CourtyardInit is the second route into CourtyardInitRes. It is used when RequestData
            // did not start placement itself.
            Messenger.AddListener("CourtyardInit", CourtyardInitRes);
            Messenger.AddListener(ClientRoom.QuitRoomFun, OnQuitRoom);
            // Scene-change updates for other players arrive here once the courtyard map has been
            // updated.
            Messenger.AddListener("str_OnCourtyPlayerChangeScene", OnPlayerSceneChange);


            Messenger<GameMsg_S2C_UpdatePetInfo>.AddListener("str_UpdataCurHomePetChangeRes", UpdataCurHomePetChange);
        }

        protected override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<byte, uint>.RemoveListener("ChangeHomeSpriteShow", ChangeHomeSpriteShow);
            Messenger<byte, uint>.RemoveListener("ChangeHomePetShow", ChangeHomePetShow);

            Messenger.RemoveListener("CourtyardInit", CourtyardInitRes);
            Messenger.RemoveListener(ClientRoom.QuitRoomFun, OnQuitRoom);
            Messenger.RemoveListener("str_OnCourtyPlayerChangeScene", OnPlayerSceneChange);

            Messenger<GameMsg_S2C_UpdatePetInfo>.RemoveListener("str_UpdataCurHomePetChangeRes", UpdataCurHomePetChange);
        }
        //家园设置宠物回调
        void UpdataCurHomePetChange(GameMsg_S2C_UpdatePetInfo t)
        {
            // The shown-pet map is rebuilt from the server update. For each entry whose type
            // matches a placed pet, a bDel entry destroys that pet, and any other entry is added
            // under its key. Entries that match no placed pet are not added, so those types drop
            // out of the map.
            CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapShowPetType.Clear();
            
            var itor = t.m_CurHomePetInfo.GetEnumerator();
            while (itor.MoveNext())
            {              
               foreach (RoomPet item in _roomPetList)
               {
                    if(item.PetData.m_nTypeID == itor.Current.Value.m_nType)
                    {
                         //删除
                         if (itor.Current.Value.bDel == true)
                         {
                            item.Destroy();
                         }
                         else
                         {
                            CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapShowPetType.Add(itor.Current.Key, itor.Current.Value.m_nType);
                         }
                    }
               }
            }
            // The old coroutine is stopped and disposed before the new one starts. Disposing a C#
            // iterator suspended inside a using block runs that block's cleanup, which clears
            // _loadSpiritPoint so the new run is not left waiting.
            GameDefine.Mono.StopCoroutine(_placePetsInTheScene);
            (_placePetsInTheScene as System.IDisposable)?.Dispose();
            _placePetsInTheScene = PlacePetsInTheScene();
            GameDefine.Mono.StartCoroutine(_placePetsInTheScene);
        }
        protected override void LoadUI()
        {
            // Loading runs as a coroutine on the shared MonoBehaviour, so LoadUI returns before
            // any window is shown.
            GameDefine.Mono.StartCoroutine(AsyncLoadUI());
        }

        protected override void LoadUIComplete()
        {
            base.LoadUIComplete();
            // Data is requested only after the base has finished its UI step.
            RequestData();
        }

        IEnumerator AsyncLoadUI()
        {
            // The windows open one after another. LoadUIComplete, and so the data request, runs
            // only after all four have finished.
            yield return UIManager.ShowUIAsync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_external_main);
            yield return UIManager.ShowUIAsync(UIFlag.ui_joy_stick);
            yield return UIManager.ShowUIAsync(UIFlag.ui_room_common);
            ChatCtrlExtend extend = new ChatCtrlExtend();
            // The chat control opens with its optimise, hide-button and voice-and-mail-position
            // options switched on.
            extend.isOpenOptimize = true;
            extend.isOpenHideBtn = true;
            extend.setVoiceAndMailPos = true;
            yield return UIManager.ShowUIAsync(UIFlag.ui_world, UIFlag.ui_world_chat_ctrl, UIFlag.none, false, extend);
            LoadUIComplete();
        }

        public override void Dispose()
        {
            // After the base teardown, the main courtyard window is put into its loading state if
            // it is still open. Then the NPCs, the board, the ripening effect and the seed
            // materials are released.
            base.Dispose();
            UI_CourtyardExternalMainWnd donorWindow = UIManager.GetUIWnd(UIFlag.ui_courtyard_external_main) as UI_CourtyardExternalMainWnd;
            if (donorWindow != null)
                donorWindow.SetLoading(true);

            if (m_listNPC != null)
            {
                for (int i = 0; i < m_listNPC.Count; i++)
                {
                    Object.DestroyImmediate(m_listNPC[i]);
                }
                m_listNPC.Clear();
            }
            //木牌模型
            if (mupaiAsset != null)
            {
                mupaiAsset.Destroy();
                // Setting each asset to null after Destroy means a second Dispose skips it.
                mupaiAsset = null;
            }
            //催熟
            if (plantRipe != null)
            {
                plantRipe.Destroy();
                plantRipe = null;
            }
            //种子资源
            for (int i = 0; i < materialAssetItems.Length; i++)
            {
                if (materialAssetItems[i] != null)
                {
                    materialAssetItems[i].Destroy();
                    materialAssetItems[i] = null;
                }
            }

            HomePetList.Clear();
        }

        private void RequestData()
        {
            // Placement starts right away when there is no self info or when home data already
            // exists. Otherwise nothing starts here, and placement waits for the CourtyardInit
            // message.
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo == null || CSingleton<ClientCourtyard>.Singleton.CurHomeInfo != null)
            {
                CourtyardInitResFix();
                return;
            }
        }

        void CourtyardInitResFix()
        {
            CourtyardInitRes();
        }

        void CourtyardInitRes()
        {
            // 放置物件
            _placeSpritesInTheScene = PlaceSpritesInTheScene();
            // Both placement coroutines start together, and their handles are stored for later
            // restarts. Because they share the busy flag, the pet pass waits while the spirit pass
            // builds.
            GameDefine.Mono.StartCoroutine(_placeSpritesInTheScene);

            _placePetsInTheScene = PlacePetsInTheScene();
            GameDefine.Mono.StartCoroutine(_placePetsInTheScene);
        }
        // 改变候客厅精灵
        void ChangeHomeSpriteShow(byte pos, uint id)
        {
            // Sends the change request. The local map is updated only when the reply arrives.
            Common.AppInterface.ClientHandle.GetChangeHomeSpriteShow(pos, id, ReceiveChangeHomeSpriteShow);
        }

        void ReceiveChangeHomeSpriteShow(GameMsg_S2C_ChangeHomeSpriteShowRes obj)
        {
            // A non-zero code logs the error and leaves the map and the scene unchanged.
            if (obj.m_nMsgCode != 0)
            {
                Debug.LogError(" ReceiveChangeHomeSpriteShow " + obj.m_nMsgCode.ToString());
                return;
            }
            // 改变数据
            if (CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapShowSpriteType.ContainsKey(obj.m_nSpritePos))
            {
                CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapShowSpriteType[obj.m_nSpritePos] = obj.m_nSpriteType;
            }
            else
            {
                CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapShowSpriteType.Add(obj.m_nSpritePos, obj.m_nSpriteType);
            }
            // 刷新
            if (_placeSpritesInTheScene != null)
            {
                GameDefine.Mono.StopCoroutine(_placeSpritesInTheScene);
                ((System.IDisposable)_placeSpritesInTheScene).Dispose();
            }
            _placeSpritesInTheScene = PlaceSpritesInTheScene();
            GameDefine.Mono.StartCoroutine(_placeSpritesInTheScene);

            // Listeners are told the slot and type the server confirmed, not the ones that were
            // requested.
            Messenger<byte, uint>.Broadcast("ChangeHomeSpriteShowRes", obj.m_nSpritePos, obj.m_nSpriteType);
        }

        void ChangeHomePetShow(byte pos, uint id)
        {
            // Same request-then-reply flow as for spirits, but for pet slots.
            Common.AppInterface.ClientHandle.SendChangeHomePetShow(pos, id, ReceiveChangeHomePetShow);
        }

        void ReceiveChangeHomePetShow(GameMsg_S2C_ChangeHomePetShowRes obj)
        {
            // A non-zero code logs the error and leaves the pet map and the scene unchanged.
            if (obj.m_nMsgCode != 0)
            {
                Debug.LogError(" ReceiveChangeHomeSpriteShow " + obj.m_nMsgCode.ToString());
                return;
            }
            // 改变数据
            if (CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapShowPetType.ContainsKey(obj.m_nPos))
            {
                CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapShowPetType[obj.m_nPos] = obj.m_nType;
            }
            else
            {
                CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapShowPetType.Add(obj.m_nPos, obj.m_nType);
            }
            // 刷新
            if (_placePetsInTheScene != null)
            {
                GameDefine.Mono.StopCoroutine(_placePetsInTheScene);
                ((System.IDisposable)_placePetsInTheScene).Dispose();
            }
            _placePetsInTheScene = PlacePetsInTheScene();
            GameDefine.Mono.StartCoroutine(_placePetsInTheScene);

            // Listeners receive the confirmed pet slot and type.
            Messenger<byte, uint>.Broadcast("ChangeHomePetShowRes", obj.m_nPos, obj.m_nType);
        }
        void ReadThePointsThatTheSpriteMayGenerate()
        {
            // Without an InitPos node, both spawn fields stay null and both placement coroutines
            // exit immediately.
            Transform _tempRoot = StageObject.transform.Find("InitPos");
            if (_tempRoot == null) return;

            _spiritInitPos = new Transform[_tempRoot.childCount];
            for (int i = 0, _count = _tempRoot.childCount; i < _count; ++i)
            {
                _spiritInitPos[i] = _tempRoot.GetChild(i);
            }
            _petInitPos = _spiritInitPos[0];
        }

        IEnumerator PlaceSpritesInTheScene()
        {
            // With no spawn points the coroutine ends before it ever touches the busy flag.
            if (_spiritInitPos == null || _spiritInitPos.Length == 0) yield break;

            // Waits while the pet pass, or an earlier spirit pass, holds the flag.
            while (_loadSpiritPoint) { yield return null; }
            using (new UsingHelper(
                () => _loadSpiritPoint = true,
                () => _loadSpiritPoint = false
                ))
            {
                // With an empty map the old spirits are left where they are, and the flag is
                // cleared on exit.
                if (CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapShowSpriteType.Count <= 0) yield break;

                foreach (RoomSpirit item in _roomSpiritList)
                {
                    item.Destroy();
                }
                _roomSpiritList = new List<RoomSpirit>();
                foreach (var item in CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapShowSpriteType)
                {
                    // A type of 0 marks an empty slot and is skipped.
                    if (item.Value == 0) continue;

                    // Random.Range with int arguments excludes the upper bound, so with 4 points
                    // the index is 0 to 3. Two slots can land on the same point.
                    Transform _tempPoint = _spiritInitPos[Random.Range(0, _spiritInitPos.Length)];
                    RoomSpirit _tempItem = new RoomSpirit(item.Value, _tempPoint, 0, 1);
                    bool _isLoadComplete = false;
                    _tempItem.BeginLoad(() =>
                    {
                        _isLoadComplete = true;
                    });

                    // Spirits load one at a time. If the room is left during a load, that spirit
                    // is destroyed and the whole pass ends.
                    while (!_isLoadComplete)
                    {
                        if (!IsInRoom)
                        {
                            _tempItem.Destroy();
                            yield break;
                        }
                        yield return null;
                    }

                    // The Feedback layer and the HomeSpirit tag, on both the model and its
                    // collider child, let CheckHitFeedback react to clicks. The child's name is
                    // the spirit's point written as text.
                    _tempItem.HideTopUI();
                    CommonFunc.SetLayer(_tempItem.SpiritObject, (int)CameraLayer.Feedback);
                    _tempItem.SpiritObject.tag = TagName.HomeSpirit;
                    _tempItem.SpiritObject.name = "HomeSpirit";

                    GameObject _tempChild = NGUITools.AddChild(_tempItem.SpiritObject);
                    _tempChild.layer = (int)CameraLayer.Feedback;
                    _tempChild.name = _tempItem.Point.ToString();
                    _tempChild.gameObject.tag = TagName.HomeSpirit;
                    CapsuleCollider _tempCollider = _tempChild.AddComponent<CapsuleCollider>();
                    // Collider height comes from the spirit config and is centred at half that
                    // height. For example, a height of 2 gives a centre of 1.
                    _tempCollider.height = _tempItem.ConfigData.f_SpiritModeHeight;
                    _tempCollider.radius = 0.5f;
                    _tempCollider.center = new Vector3(0f, _tempCollider.height * 0.5f, 0f);

                    // Each spirit receives every spawn point to roam between.
                    _tempItem.MoveFreely(_spiritInitPos);
                    _roomSpiritList.Add(_tempItem);
                }
            }
        }

        IEnumerator PlacePetsInTheScene()
        {
            // Pets also depend on spawn points having been read. If they weren't, the pass exits.
            if (_petInitPos == null) yield break;

            while (_loadSpiritPoint) { yield return null; }
            using (new UsingHelper(
                () => _loadSpiritPoint = true,
                () => _loadSpiritPoint = false
                ))
            {
                // With an empty pet map, the previously placed pets stay.
                if (CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapShowPetType.Count <= 0) yield break;

                foreach (RoomPet item in _roomPetList)
                {
                    item.Destroy();
                }
                _roomPetList = new List<RoomPet>();
                foreach (var item in CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapShowPetType)
                {
                    if (item.Value == 0) continue;

                    // Pets don't choose a point at random: the type value minus one selects it.
                    // Type 1 uses the first InitPos child and type 3 the third.
                    Transform _tempPoint = _spiritInitPos[(int)item.Value - 1];

                    int index = (int)item.Value;
                    RoomPet _tempItem = new RoomPet(item.Value, _tempPoint);
                    bool _isLoadComplete = false;
                    _tempItem.BeginLoad(() =>
                    {
                        _isLoadComplete = true;
                    });

                    // If the room is left during a load, the pet is destroyed and the pass ends.
                    while (!_isLoadComplete)
                    {
                        if (!IsInRoom)
                        {
                            _tempItem.Destroy();
                            yield break;
                        }
                        yield return null;
                    }
                    _tempItem.LoadShadow();
                    
                    _tempItem.ShowTopUI(CurrentCamera,_tempItem.PetData);
                    CommonFunc.SetLayer(_tempItem.PetObject, (int)CameraLayer.Feedback);
                    // The pet object is named after its config resource.
                    _tempItem.PetObject.name = _tempItem.ConfigData.f_PetResources;
                    GameObject _tempChild = NGUITools.AddChild(_tempItem.PetObject);
                    _tempChild.layer = (int)CameraLayer.Feedback;
                    // Unlike spirits, the collider sits on the pet object itself. The extra child
                    // only carries the Feedback layer.
                    CapsuleCollider _tempCollider = _tempItem.PetObject.AddComponent<CapsuleCollider>();
                    _tempCollider.height = _tempItem.ConfigData.f_PetModelHeight;
                    _tempCollider.radius = 0.35f;
                    _tempCollider.center = new Vector3(0f, _tempCollider.height * 0.5f, 0f);

                    _roomPetList.Add(_tempItem);


                    // HomePet.Init receives the type both as item.Value and as its int copy,
                    // index.
                    HomePet.Init(StageObject, this, item.Value, _tempItem,index);
                    
                }
            }
        }
        void OnQuitRoom()
        {

            // The room is left and the world UI loaded only inside the exit-home callback.
            CSingleton<ClientCourtyard>.Singleton.SendExitHome(delegate
            {
                Common.AppInterface.RoomModule.QuitRoom();
                CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
            });
        }

        protected override void OnClickRay(Ray ray)
        {
            // Ray clicks are ignored while the preview camera is active.
            if (!isPreviewing)
            {
                base.OnClickRay(ray);
            }
            
        }

        protected override bool CheckHitFeedback(GameObject hitObj)
        {
            // Returns true only for NPC and pet hits. Plot and spirit hits are handled here but
            // still return false.
            if(hitObj.CompareTag(TagName.NPC))
            {
                Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", hitObj);
                return true;
            }
            else if (hitObj.CompareTag(TagName.HomeLand))
            {
                if (isEnterPlanting)
                {
                    // Only takes effect in planting mode. The plot's name must parse as a byte, as
                    // InitPlantArea already requires.
                    Messenger<byte>.Broadcast(str_OnClickHomeLandCell, byte.Parse(hitObj.name));
                }
            }
            else if (hitObj.CompareTag(TagName.HomeSpirit))
            {
                Animation anim = hitObj.gameObject.GetComponentInParent<Animation>();
                GameObject obj = GameObject.Find("HomeSpirit");
                // Needs a local player and some object named HomeSpirit in the scene.
                if (LocalPlayer != null && obj != null)
                {
                    // Random.Range(0, 2) returns 0 or 1, so each action has an even chance.
                    if (Random.Range(0, 2) == 0)
                        anim.Play(actionAnimName1);
                    else
                        anim.Play(actionAnimName2);
                }
            }
            else if (hitObj.CompareTag(TagName.HomePet))
            {
                
                Messenger<GameObject>.Broadcast("HomePetClicked", hitObj);
                return true;
            }
            return false;
        }

        public override bool CheckPlayerCanGetInviteForRoom()
        {
            // Invites are refused while planting or previewing.
            if (isEnterPlanting ||isPreviewing)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Camera target used by preview mode.
        /// </summary>
        GameObject CenterTarget;
        void InitCenterPos()
        {
            // The target is a child of the stage, raised 2 units above the stage origin.
            CenterTarget = NGUITools.AddChild(StageObject);
            Transform centerPos = StageObject.transform.Find("box/1");
            // A copy of box/1 named 5 is placed at the origin of box/1's parent.
            GameObject TestPos = Object.Instantiate(centerPos.gameObject, centerPos.parent);
            TestPos.transform.localPosition = Vector3.zero;
            TestPos.name = "5";
            CenterTarget.transform.localPosition = new Vector3(0, 2, 0);
        }

        //进入预览相机模式
        public bool isPreviewing;
        /// <summary>
        /// Colliders under jiayuan that EnterPreview switched off. ExitPreview re-enables the same
        /// array, so it depends on an earlier EnterPreview.
        /// </summary>
        Collider[] roomColliders;
        public void EnterPreview()
        {
            // Preview locks movement, hides other players and switches off every collider under
            // jiayuan. It also widens the camera range to run from 10 up to m_CourtyardOutViewMax,
            // points the room camera at CenterTarget with a value of 20, and reports the
            // previewing action state.
            RoomBase.IsCanMove = false;
            SetRoomOtherPlayerShow(false, true);

            roomColliders = StageObject.transform.Find("jiayuan").GetComponentsInChildren<Collider>();
            for (int i = 0; i < roomColliders.Length; i++)
            {
                roomColliders[i].enabled = false;
            }
            isPreviewing = true;
            isHideOtherPlayers = true;
            CameraOperationController.CanUseMinDistanceCtrl = true;
            CameraOperationController.SetDefaltDis(10, ClientCourtyard.m_CourtyardOutViewMax);

            Messenger<bool, UnityEngine.GameObject,float>.Broadcast("ChangeRoomCameraState", true, CenterTarget, 20);

            CSingleton<ClientRoom>.Singleton.SendEnterCurActionStateForSingle(ClientData.eActionRefuseState.CourtyardPreviewing);

        }

        public void ExitPreview()
        {
            RoomBase.IsCanMove = true;
            SetRoomOtherPlayerShow(true, false);
            for (int i = 0; i < roomColliders.Length; i++)
            {
                roomColliders[i].enabled = true;
            }
            isPreviewing = false;
            isHideOtherPlayers =false;

            CameraOperationController.CanUseMinDistanceCtrl = false;
            // Exit restores the fixed limits 1 and 16, not values saved on entry, and passes 10
            // with the camera state change.
            CameraOperationController.SetDefaltDis(1f, 16);

            Messenger<bool, UnityEngine.GameObject,float>.Broadcast("ChangeRoomCameraState", false, CenterTarget,10);
            CSingleton<ClientRoom>.Singleton.SendExitCurActionStateForSingle();
        }

        #region 种植相关

        /// <summary>
        /// Root node of the planting plots, set from the stage's zhongzhi child.
        /// </summary>
        public GameObject PlantRoot { get; set; }
        //种植位置的碰撞器
        public List<BoxCollider> plantCellCollider = new List<BoxCollider>();
        //所有的种植区域
        public Dictionary<byte, GameObject> plantCell = new Dictionary<byte, GameObject>();

        /// <summary>
        /// 初始化种植区域内容
        /// </summary>
        private void InitPlantArea()
        {
            //点击种子的根节点
            PlantRoot = StageObject.transform.Find("zhongzhi").gameObject;
            // Each child of zhongzhi becomes a plot. It gets the Ground layer, the HomeLand tag
            // and a disabled 1.5 by 1.5 by 0.25 box collider that planting mode turns on. Child
            // names must parse as bytes and be unique, because they key plantCell.
            for (int i = 0; i < PlantRoot.transform.childCount; i++)
            {
                GameObject obj = PlantRoot.transform.GetChild(i).gameObject;
                obj.layer = (int)CameraLayer.Ground;
                obj.gameObject.tag = TagName.HomeLand;//种植的标签
                BoxCollider box = obj.AddComponent<BoxCollider>();
                box.size = new Vector3(1.5f, 1.5f, 0.25f);
                box.enabled = false;
                plantCellCollider.Add(box);
                plantCell.Add(byte.Parse(obj.name), obj);
            }
            //排序碰撞器
            plantCellCollider.Sort(delegate (BoxCollider a, BoxCollider b)
            {
                // Names are compared as strings, so children named 1, 2 and 10 sort as 1, 10, 2.
                return a.name.CompareTo(b.name);
            });
        }

        private void SetPlantColliderShow(bool isShow)
        {
            // With no PlantRoot, there are no colliders to toggle.
            if (PlantRoot)
            {
                for (int i = 0; i < plantCellCollider.Count; i++)
                {
                    plantCellCollider[i].enabled = isShow;
                }
            }
        }

        /// <summary>
        /// 进入种植区域
        /// </summary>
        public bool SetEnterPlantNew()
        {
            // Planting starts only if the player can move and passes every CheckSelfCanPlant test.
            // It then shows the plot colliders, hides other players and reports the planting
            // action state.
            if (LocalPlayer.player.CanMove() && CheckSelfCanPlant())
            {
                isEnterPlanting = true;
                isHideOtherPlayers = true;
                SetPlantColliderShow(true);
                SetRoomOtherPlayerShow(false, false);
                CSingleton<ClientRoom>.Singleton.SendEnterCurActionStateForSingle(ClientData.eActionRefuseState.Planting);

                return true;
            }
            return false;
        }

        /// <summary>
        /// 退出种植
        /// </summary>
        public void SetExitPlantNew()
        {
            // Reverses SetEnterPlantNew step by step and clears the action state.
            isEnterPlanting = false;
            isHideOtherPlayers = false;
            SetPlantColliderShow(false);
            SetRoomOtherPlayerShow(true, false);
            CSingleton<ClientRoom>.Singleton.SendExitCurActionStateForSingle();
        }

        private bool CheckSelfCanPlant()
        {
            // The checks run in order, and the first one that fails shows its tip and returns
            // false. A player who is still in the sit-down state is refused without any tip.
            if (LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.DriveCar || LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.Sprite)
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
            if (LocalPlayer.roomPlayer.IsBabyView)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除宝宝视角再执行此操作。"));
                return false;
            }
            if (LocalPlayer.player.IsInSitDownState)
                return false;
            return true;
        }
        #endregion
        public static List<uint> GetTheSpritesThatCanBeDisplayedInTheHome()
        {
            // has is a deferred query, so each Contains call below enumerates the owned spirits
            // again.
            IEnumerable<uint> has = CSingleton<ClientSpirit>.Singleton.GetAllOwnedSpiritList().Select(x => x.Config.f_SpiritID);
            List<uint> canShow = new List<uint>();
            // Every display id listed by owned spirits is collected once, in order of first
            // appearance. For example, if one owned spirit lists 3 and 5 and another lists 5 and
            // 7, the result is 3, 5, 7.
            foreach (string item in Config_t_spirit.Singleton.Array.Where(x => has.Contains(x.f_SpiritID)).Select(x => x.f_HomeShowSpiritID))
            {
                foreach (uint item2 in GameHelper.ParseUIntArray(item))
                {
                    if (!canShow.Contains(item2))
                    {
                        canShow.Add(item2);
                    }
                }

            }
            return canShow;
        }

        public static List<uint> GetThePetCanBeInTheHome()
        {
            List<uint> t = new List<uint>();
            // Collects the distinct pet type ids among the home's pets, in the map's enumeration
            // order.
            foreach (var item in CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapPet)
            {
                if (!t.Contains(item.Value.m_nTypeID))
                {
                    t.Add(item.Value.m_nTypeID);
                }
            }
            return t;
        }

        protected override void ControlModel(float fl_angle, float fl_runRatio)
        {
            // Any stick input first asks a seated player to stand. The move itself is skipped for
            // that call if the player still can't move or is still seated.
            if (LocalPlayer.IsSitDownIng)
            {
                LocalPlayer.SendMsgStandUp();
            }
            if (!LocalPlayer.player.CanMove() || LocalPlayer.player.IsSitDownIng)
            {
                return;
            }

            // A ratio of 0 or less moves with the true flag and marks the stick as unused. A ratio
            // above 0.1 moves with false. A ratio between 0 and 0.1, such as 0.05, marks the stick
            // as in use but does not move.
            if (fl_runRatio <= 0.0f)
            {
                JoyStick.isUsingJoyStick = false;
                ControlModelMove(fl_angle, true);
            }
            else
            {
                JoyStick.isUsingJoyStick = true;
                if (fl_runRatio > 0.1f)
                {
                    ControlModelMove(fl_angle, false);
                }
            }
        }
    }
}
