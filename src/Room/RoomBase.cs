using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Baby;
using ClientData;
using Common;
using Common.Messenger;
using Dance;
using Modules.UI;
using NewPlayer;
using UnityEngine;
using JallaRa.Network.Utility;
using static GameDefine;

namespace Room
{
    /// <summary>
    /// object的base类
    /// </summary>
    public class RoomBase
    {
        /// <summary>
        /// Per-chair cache entry, stored in dicChairData under the chair's instance id. It holds
        /// the chair object, the material whose shader or float gets changed, the shader to restore
        /// and whether the chair is currently highlighted.
        /// </summary>
        public class ChairData
        {
            public GameObject obj;
            /// <summary>
            /// 每个物件会实例一个独立的mat 会导致实例化过多物件
            /// 有专门的离线合并技术  后续新版本可以执行
            /// </summary>
            public Material instanceMat;
            /// <summary>
            /// Captured the first time a chair is seen, before any highlight is applied, so
            /// ChangeChairShader(false) and ResetChairShader can put the chair's own shader back.
            /// </summary>
            public Shader originShader;
            /// <summary>
            /// True while the chair is highlighted; ResetChairShader only visits entries with this
            /// flag set.
            /// </summary>
            public bool isClick;
        }

        /// <summary>
        /// Name of the material float that the float-based highlight path writes (1 on, 0 off).
        /// </summary>
        private const string Selectedstatus = "_SelectedStatus";
        /// <summary>
        /// Child transform name that CheckClickChair falls back to when a clicked chair has no
        /// "MovePoint" child.
        /// </summary>
        public const string breakPointName = "BreakPoint";
        /// <summary>
        /// Cached property id, so SetFloat in the highlight paths does not look up the name on
        /// every call.
        /// </summary>
        protected static readonly int kSelectedStatus = Shader.PropertyToID(Selectedstatus);        //闪光
        /// <summary>
        /// Outline shader, found once on the first highlight request and then reused for every
        /// chair.
        /// </summary>
        protected Shader clickShader;
        /// <summary>
        /// Chair cache keyed by GameObject.GetInstanceID. Entries are added by ChangeChairShader
        /// and ChangeChairShaderFloat, and Dispose destroys every cached material and clears the
        /// table.
        /// </summary>
        protected Dictionary<int, ChairData> dicChairData = new Dictionary<int, ChairData>();
        /// <summary>
        /// Instance ids of chairs handled by ChangeChairShaderFloat. ResetChairShader uses
        /// membership here to choose between clearing the float and restoring the shader. An id is
        /// appended on every call, so it may appear more than once; Contains gives the same answer
        /// either way.
        /// </summary>
        private readonly List<int> objid = new List<int>();
        /// <summary>
        /// Swing controllers keyed by name: the chair object's name when created by a highlight
        /// path, or the config furniture name when created by GetSwingCtrl. Each name gets at most
        /// one controller.
        /// </summary>
        protected Dictionary<string, SwingController> dicSwingCtrl = new Dictionary<string, SwingController>();
        /// <summary>
        /// Either the chair's "MovePoint" or its "BreakPoint" child; its world position is the
        /// nav-mesh target used by CheckClickChair.
        /// </summary>
        protected Transform currBreakpoint;//当前点击的椅子的breakpoint  计算寻路终点的依据
        /// <summary>
        /// Only changes after a complete nav path to the clicked chair has been found, so it can
        /// lag behind currHitPosIndex.
        /// </summary>
        protected uint currPosIndex;//当前玩家选中椅子index
        /// <summary>
        /// 0 means no chair has been clicked yet, so no previous highlight needs clearing.
        /// </summary>
        protected uint currHitPosIndex;//当前鼠标点击的椅子index
        /// <summary>
        /// Up or Down adds a vertical component to joystick moves. While the joystick is idle,
        /// Update keeps moving the player vertically for as long as this is not None.
        /// </summary>
        public eVerticalMoveType playerVerticalMoveType = eVerticalMoveType.None;
        private bool forward = true;

        /// <summary>
        /// Scratch vector: ControlModelMove first builds a direction in it and then overwrites it
        /// with the world target position.
        /// </summary>
        protected Vector3 joyStickTargetDir = Vector3.zero;
        /// <summary>
        /// Counts successful joystick moves between position syncs. Starting at 20, and being reset
        /// to 20 on stop, makes the first move after a stop sync at once: 20 becomes 21, which is
        /// &gt;= 20, so it resets to 0 and syncs; after that every 20th move syncs.
        /// </summary>
        protected int moveCount = 20;

        /// <summary>
        /// This class only clears it, in Dispose.
        /// </summary>
        public Dictionary<uint, uint> cardDic = new Dictionary<uint, uint>();

        /// <summary>
        /// Chair path relative to the stage root, filled with the chair index: index 3 gives
        /// "Chair/3". Used by GetChairTransformByIndex and ResObjectInterection.
        /// </summary>
        public string ChairPath_FromStage = "Chair/{0}";

        /// <summary>
        /// Vertical movement request set through OnChangePlayerVerticalMoveType.
        /// </summary>
        public enum eVerticalMoveType
        {
            None = 0,
            Up = 1,
            Down = 2,
        }

        /// <summary>
        /// Only the room model is stored here; scene lookups, loading and message wiring wait until
        /// Start.
        /// </summary>
        public RoomBase(eRoomModel model)
        {
            EModel = model;
        }

        /// <summary>
        /// Order matters: the root, camera and BabyControl must exist before the load coroutine
        /// runs, and the card tables are built first so that InitCharacterRoomStatus can replay
        /// active cards once characters have loaded.
        /// </summary>
        public virtual void Start(RoomParam param)
        {
            // The scene must contain an object named "DanceRoot" with a "Main Camera" child;
            // otherwise Find returns null and the next lines throw.
            RoomRoot = GameObject.Find("DanceRoot").transform;
            CurrentCamera = RoomRoot.Find("Main Camera").gameObject.GetComponent<Camera>();
            // Built here rather than during loading, because the loaders, Update and LateUpdate
            // all use BabyControl.
            BabyControl = new RoomBabyControl(CurrentCamera);
            CSingleton<ClientCouple>.Singleton.isEnterMeetRoomFromOtherStage = false;
            IsInRoom = true;
            RoomParam = param;
            // Run before loading starts, so the card dictionaries are filled when
            // InitCharacterRoomStatus and the card handlers look up card ids.
            InitAnimationCardData();

            AppInterface.GUIModule.BillboardUI.HideSpiritBubble();
            // Both coroutines go through the same phases; the first also clears windows first and
            // reports loading-window percentages, the second hides the loading window at the end.
            Mono.StartCoroutine(RoomParam.isNeedLoadUI ? AsyncLoadRoom() : AsyncLoadRoomNoLoadUI());
            // 清除对象池
            CSingleton<RoomTrackPool>.Singleton.ClearPool();
            // Attaches only the equip-refresh and swing-idle listeners; the rest are attached by
            // RegisterMessage after characters have loaded, so before that point those events are
            // not handled here.
            StartMessage();
            // Culling setup, run after the coroutine has started; it only needs CurrentCamera,
            // which is already set.
            SetCamera();
        }

        /// <summary>
        /// 相机层数设置可视范围
        /// 设置性能优化
        /// </summary>
        private void SetCamera()
        {
            // Unity reads one cull distance per layer (32 layers), and 0 means the layer uses the
            // far clip plane. With only the Character layer set, characters and their colliders
            // vanish beyond 25 units, while everything else is drawn out to 1500.
            float[] distances = new float[32];
            distances[(int)CameraLayer.Character] = 25f;
            CurrentCamera.layerCullDistances = distances;
            CurrentCamera.farClipPlane = 1500f;
        }

        public Transform RoomRoot { get; private set; }

        public Camera CurrentCamera { get; private set; }

        /// <summary>
        /// Transition effects that the spirit-skill and baby-view coroutines instantiate through
        /// Prefab. This class never assigns them; Dispose destroys them when they are set.
        /// </summary>
        protected EffectAssetItem SmallMaskAsset { get; set; }
        protected EffectAssetItem BigMaskAsset { get; set; }
        /// <summary>
        /// Click marker that AutoMoveToTargetPos moves to each clicked ground point; Dispose
        /// destroys it only when ClickEffectAsset is set.
        /// </summary>
        protected GameObject IndicatorObject { get; set; }

        protected GameObject StageObject;
        protected StageAssetItem StageAsset;
        protected GameObject LightObject;//房间灯光控制
        protected EffectAssetItem ClickEffectAsset;         //鼠标点击
        /// <summary>
        /// Reads StageObject directly, so it is only usable once a stage object has been assigned.
        /// </summary>
        public Transform StageRoot
        {
            get { return StageObject.transform; }
        }

        public RoomBabyControl BabyControl;
        /// <summary>
        /// Action, hot-spring and lovers cards. PlayerUseAniCard, PlayerStopAniCard and
        /// InitCharacterRoomStatus test the three card tables in this order: action, vehicle, baby.
        /// </summary>
        private readonly Dictionary<uint, AnimationCard> _animationCards = new Dictionary<uint, AnimationCard>();
        /// <summary>
        /// Vehicle and sprite-mount cards; config f_room_type tells privilege vehicles (non-zero)
        /// from ordinary ones.
        /// </summary>
        private readonly Dictionary<uint, AnimationCard> _vehicleCards = new Dictionary<uint, AnimationCard>();
        /// <summary>
        /// Baby and child cards, which BabyControl plays instead of the player.
        /// </summary>
        private readonly Dictionary<uint, BabyAnimationCard> _babyCards = new Dictionary<uint, BabyAnimationCard>();


        /// <summary>
        /// Sorts every configured card into one of the three tables by its type; types not listed
        /// are skipped. Add throws on a duplicate card id, so a second Start needs Dispose in
        /// between to clear the tables.
        /// </summary>
        protected virtual void InitAnimationCardData()
        {
            foreach (var item in Config_t_animation_card.Singleton.configDic)
            {
                var type = (eAnimationCardType)item.Value.f_type;
                switch (type)
                {
                    case eAnimationCardType.Action:
                    case eAnimationCardType.HotSpring:
                    case eAnimationCardType.LoversAnim:
                    {
                        // The key comes from the card's own CardID, which the constructor derives
                        // from the config key.
                        var card = new AnimationCard(item.Key);
                        _animationCards.Add(card.CardID, card);
                        break;
                    }
                    case eAnimationCardType.Vehicle:
                    case eAnimationCardType.SpriteMount:
                    {
                        var card = new AnimationCard(item.Key);
                        _vehicleCards.Add(card.CardID, card);
                        break;
                    }
                    case eAnimationCardType.Baby:
                    case eAnimationCardType.Child:
                    {
                        var card = new BabyAnimationCard(item.Key);
                        _babyCards.Add(card.CardID, card);
                        break;
                    }
                }
            }
        }

        //增加角色ai寻路
        private void AddCharacterAI(RoomPlayer player)
        {
            if (player.player.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>() != null)
            {
                return;
            }
            UnityEngine.AI.NavMeshAgent agent = player.player.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();

            // High acceleration so the agent reaches speed almost at once when it is used.
            agent.acceleration = 40;
            //设置转向角度为0  改由状态机控制
            agent.updateRotation = false;
            // 避障设置无
            agent.obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.NoObstacleAvoidance;
            // 设置跨域不自动移动
            agent.autoTraverseOffMeshLink = false;//为了实现泳池走路和坐下  跨域需要自定义 手动移动角色位置
            // 阻止AI移动
            agent.enabled = false;

            player.agent = agent;
        }

        /// <summary>
        /// Adds a click and hit collider with no existence check, so each call adds another
        /// collider. With height 1.64 and center 0.82 the capsule spans y = 0 to 1.64 in local
        /// space, from the feet to about head height, with radius 0.41.
        /// </summary>
        private void AddCapsuleCollider(GameObject go)
        {
            CapsuleCollider collider = go.AddComponent<CapsuleCollider>();

            collider.center = new Vector3(0, 0.82f, 0f);
            collider.radius = 0.41f;
            collider.height = 1.64f;

            //修改层级
            go.SetLayer((int)CameraLayer.Character);
        }

        #region 前置工具

        /// <summary>
        /// 椅子高亮 刚开始点击椅子显示时没有之前选中的椅子
        /// </summary>
        public virtual void ChangeChairShader(GameObject obj, bool isClick)
        {
            if (null != obj)
            {
                if (clickShader == null)
                {
                    // Shader.Find returns null if the shader is not present in the build, in which
                    // case the highlight branch assigns a null shader.
                    clickShader = Shader.Find("NewEffect/Lightmap/Unlit-SimpleOutLine");
                }

                // Instance ids stay unique within a session, so chairs that share a name still get
                // separate cache entries.
                int id = obj.GetInstanceID();
                ChairData chair = null;
                if (dicChairData.ContainsKey(id))
                {
                    chair = dicChairData[id];
                }
                else
                {
                    chair = new ChairData();
                    dicChairData.Add(id, chair);
                    chair.obj = obj;
                    MeshRenderer mr = obj.GetComponent<MeshRenderer>();
                    SkinnedMeshRenderer smr = obj.GetComponentInChildren<SkinnedMeshRenderer>();

                    if (null != mr)
                    {
                        // A MeshRenderer wins over a skinned one when both exist; only the skinned
                        // branch creates a swing controller.
                        chair.instanceMat = mr.material;
                    }
                    else if (null != smr)
                    {
                        chair.instanceMat = smr.material;
                        //第一次有材质球才有可能有动画控制 加入字典 复位时判断是否存在 复位动画
                        if (GetSwingCtrlByName(obj.name) == null)
                        {
                            // The controller is created on the chair object itself and is found
                            // again by that object's name.
                            SwingController ctrl = new SwingController(obj);
                            dicSwingCtrl.Add(obj.name, ctrl);
                        }
                    }

                    // Saved once, at first sight, so that later highlight calls on the same chair
                    // never overwrite the original shader.
                    chair.originShader = chair.instanceMat.shader;
                }

                if (isClick)
                {
                    chair.instanceMat.shader = clickShader;
                    chair.isClick = true;
                }
                else
                {
                    chair.instanceMat.shader = chair.originShader;
                    chair.isClick = false;
                }
            }
        }

        /// <summary>
        /// Plain lookup: returns null when no controller is registered under the name.
        /// </summary>
        protected SwingController GetSwingCtrlByName(string name)
        {
            if (dicSwingCtrl.ContainsKey(name))
            {
                return dicSwingCtrl[name];
            }

            return null;
        }

        /// <summary>
        /// Same caching as ChangeChairShader, but the highlight is the _SelectedStatus float (1 on,
        /// 0 off) rather than a shader swap. The chair's id is recorded in objid so
        /// ResetChairShader clears the float instead of restoring the shader.
        /// </summary>
        protected virtual void ChangeChairShaderFloat(GameObject obj, bool isClick)
        {
            if (null != obj)
            {
                int id = obj.GetInstanceID();
                //临时记录 ResetShader()重置材质
                objid.Add(id);
                ChairData chair = null;
                if (dicChairData.ContainsKey(id))
                {
                    chair = dicChairData[id];
                }
                else
                {
                    chair = new ChairData();
                    dicChairData.Add(id, chair);

                    chair.obj = obj;
                    MeshRenderer mr = obj.GetComponent<MeshRenderer>();
                    SkinnedMeshRenderer smr = obj.GetComponentInChildren<SkinnedMeshRenderer>();

                    if (null != mr)
                    {
                        chair.instanceMat = mr.material;
                    }
                    else if (null != smr)
                    {
                        // Skinned chairs with several materials use the second one; a chair with a
                        // single material uses the first.
                        if (smr.materials.Length > 1)
                        {
                            chair.instanceMat = smr.materials[1];
                        }
                        else
                        {
                            chair.instanceMat = smr.materials[0];
                        }

                        //第一次有材质球才有可能有动画控制 加入字典 复位时判断是否存在 复位动画
                        if (GetSwingCtrlByName(obj.name) == null)
                        {
                            SwingController ctrl = new SwingController(obj);
                            dicSwingCtrl.Add(obj.name, ctrl);
                        }
                    }

                    // Stored here too, although this path never changes the shader, so both
                    // highlight paths leave the same shape of entry.
                    chair.originShader = chair.instanceMat.shader;
                }

                if (isClick)
                {
                    chair.instanceMat.SetFloat(kSelectedStatus, 1f);
                    chair.isClick = true;
                }
                else
                {
                    chair.instanceMat.SetFloat(kSelectedStatus, 0f);
                    chair.isClick = false;
                }
            }
        }

        /// <summary>
        /// Turns off every highlighted chair. Chairs recorded in objid go back through the float,
        /// others get their saved shader back. Wired to the ResetChairShader message and called on
        /// ground or swim clicks in OnClickRay.
        /// </summary>
        public virtual void ResetChairShader()
        {
            foreach (ChairData chair in dicChairData.Values.Where(chair => chair.isClick))
            {
                if (objid.Contains(chair.obj.GetInstanceID()))
                {
                    chair.isClick = false;
                    chair.instanceMat.SetFloat(kSelectedStatus, 0f);
                }
                else if (chair.isClick)
                {
                    chair.isClick = false;
                    chair.instanceMat.shader = chair.originShader;
                }
            }
        }

        /// <summary>
        /// Resolves a chair index to a transform under the stage through GetChairPathByIndex and
        /// highlights or unhighlights it with the shader path; an index with no matching transform
        /// does nothing.
        /// </summary>
        protected void SetChairState(uint index, bool state)
        {
            Transform chair = StageObject.transform.Find(GetChairPathByIndex(index));
            if (chair != null)
            {
                ChangeChairShader(chair.gameObject, state);
            }
        }

        /// <summary>
        /// Starts the swing animation for the furniture in config, creating the controller on
        /// demand; the scene and furniture index must be set before Start.
        /// </summary>
        public virtual void SwingStartSitted(Item_t_scene_interaction config)
        {
            SwingController ctrl = GetSwingCtrl(config);

            if (ctrl != null)
            {
                ctrl.SetSceneId(config.f_SceneID, config.f_FurnitureIndex);
                ctrl.Start();
            }
        }

        /// <summary>
        /// Ends the swing animation; it does nothing when no controller can be found or made.
        /// </summary>
        public virtual void SwingEndSitted(Item_t_scene_interaction config)
        {
            SwingController ctrl = GetSwingCtrl(config);

            if (ctrl != null)
            {
                ctrl.End();
            }
        }

        /// <summary>
        /// Looks up the controller by the config's furniture name. If none exists, it builds one
        /// only for swing-type furniture, through GetChairModel, and registers it under that name.
        /// A null config or non-swing furniture gives null.
        /// </summary>
        private SwingController GetSwingCtrl(Item_t_scene_interaction config)
        {
            if (config != null)
            {
                SwingController ctrl = GetSwingCtrlByName(config.f_FurnitureName);

                if (ctrl != null)
                {
                    return ctrl;
                }

                GameObject chairModel = GetChairModel(config);

                if (null != chairModel)
                {
                    ctrl = new SwingController(chairModel);
                    dicSwingCtrl.Add(config.f_FurnitureName, ctrl);
                    return ctrl;
                }
            }

            return null;
        }

        /// <summary>
        /// 根据椅子索引获取椅子模型的路径
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public virtual string GetChairPathByIndex(uint index)
        {
            Item_t_scene_interaction chairConfig =
                Config_t_scene_interaction.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, index);


            if (chairConfig != null)
            {
                string parentPath = RoomParam.m_StageName;
                if (chairConfig.f_Animate == 0)
                {
                    return parentPath + "/" + chairConfig.f_FurnitureName;
                }

                if ((uint)eSceneInteractionFurnitureType.Swing == chairConfig.f_Animate)
                {
                    return parentPath + "/AniFurniture/" + chairConfig.f_FurnitureName;
                }
            }

            return "";
        }

        /// <summary>
        /// Uses the "Chair/{index}" layout rather than the config path used by GetChairPathByIndex,
        /// e.g. index 5 looks up "Chair/5"; null before a stage is set.
        /// </summary>
        public virtual Transform GetChairTransformByIndex(uint index)
        {
            if (StageObject != null)
            {
                return StageObject.transform.Find(string.Format(ChairPath_FromStage, index.ToString()));
            }

            return null;
        }

        /// <summary>
        /// Only swing furniture yields a model. The furniture index goes through a byte cast, so
        /// only values 0 to 255 map unchanged (260 would become 4).
        /// </summary>
        public virtual GameObject GetChairModel(Item_t_scene_interaction config)
        {
            if (config != null)
            {
                if ((uint)eSceneInteractionFurnitureType.Swing == config.f_Animate)
                {
                    return StageObject.transform.Find(GetChairPathByIndex((byte)config.f_FurnitureIndex)).gameObject;
                }
            }

            return null;
        }

        /// <summary>
        /// Puts an already seated player back on the chair stored in their room data: aligns the
        /// player's yaw to the chair, then lets KeepSitDown place them using the chair's
        /// interaction config. Players who are not sitting, or whose chair transform is missing,
        /// are left alone.
        /// </summary>
        public virtual void KeepSitDownChair(RoomPlayer player)
        {
            Transform chairTransform = null;
            //保持所有人坐下 可在此使用ground
            if (player.roomPlayer.isSitDown)
            {
                chairTransform = GetChairTransformByIndex(player.roomPlayer.chairIndex);
                if (null != chairTransform)
                {
                    Item_t_scene_interaction chairConfig = Config_t_scene_interaction.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId,
                        player.roomPlayer.chairIndex);
                    RefreshKeepSitDownRot(player, chairTransform);
                    player.KeepSitDown(chairTransform, chairConfig);
                }
            }
        }

        /// <summary>
        /// Only the chair's yaw is copied; pitch and roll are zeroed so the character stays upright
        /// even on a tilted chair.
        /// </summary>
        private void RefreshKeepSitDownRot(RoomPlayer player, Transform chairTransform)
        {
            player.player.transform.localEulerAngles = new Vector3(0, chairTransform.localEulerAngles.y, 0);
        }



        /// <summary>
        /// 鼠标点击椅子
        /// 人物移动点击过程中新的点击无效
        /// </summary>
        /// <param name="hitTrans"></param>
        public virtual void CheckClickChair(Transform hitTrans)
        {
            if (!CheckSelfCanUseChair())
            {
                return;
            }
            currBreakpoint = hitTrans.Find("MovePoint");
            if (currBreakpoint == null)
            {
                currBreakpoint = hitTrans.Find(breakPointName);
            }

            if (currBreakpoint == null)
            {
                return;
            }

            // Clears the highlight of the last clicked chair, even when the same chair is clicked
            // again; the next step may turn it back on.
            if (currHitPosIndex != 0)
            {
                //让上一次选择的椅子消失
                SetChairState(currHitPosIndex, false);
            }

            // The chair object's name must be its numeric index; uint.Parse throws on any other
            // name.
            currHitPosIndex = uint.Parse(hitTrans.gameObject.name);

            CheckClickChairIndex(ref currHitPosIndex);

            // Re-clicking the chair the player sits on does not highlight it again. Example:
            // seated on chair 3, clicking 3 leaves it plain, while clicking 5 highlights 5.
            if (currPosIndex != currHitPosIndex || !LocalPlayer.IsSitDownIng)
            {
                SetChairState(currHitPosIndex, true);
            }

            // While seated, this click only asks to stand up; walking to the new chair takes
            // another click.
            if (LocalPlayer.IsSitDownIng)
            {
                LocalPlayer.SendMsgStandUp();
            }
            else
            {
                UnityEngine.AI.NavMeshPath path = new UnityEngine.AI.NavMeshPath();
                Vector3 targetPoint = currBreakpoint.position;

                // Area mask -1 searches every nav area; AutoMoveToTargetPos restricts itself to
                // mask 1.
                if (UnityEngine.AI.NavMesh.CalculatePath(LocalPlayer.player.transform.position, targetPoint, -1, path))
                {
                    // Partial or invalid paths abort the click, leaving the new chair highlighted
                    // but currPosIndex unchanged.
                    if (path.status != UnityEngine.AI.NavMeshPathStatus.PathComplete)
                    {
                        return;
                    }
                    // For a complete path the last corner is the reachable end point on the mesh,
                    // which is used as the walk target instead of the raw marker position.
                    targetPoint = path.corners[path.corners.Length - 1];

                    // Recorded before the move is attempted, so it changes even if
                    // MoveToAndSitDown reports no movement.
                    currPosIndex = currHitPosIndex;

                    bool isMoving = LocalPlayer.MoveToAndSitDown(targetPoint, currHitPosIndex, 0);

                    if (isMoving)
                    {
                        // The server only hears about the move when one has actually started.
                        SelfPlayerSyncPosition(targetPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Subclass hook that may rewrite the clicked index; the base keeps it.
        /// </summary>
        protected virtual void CheckClickChairIndex(ref uint index)
        {
        }

        /// <summary>
        /// Blocks chair use while riding, playing an animation card, in spirit avatar, in baby
        /// view, or already in the sitting state. Checks run in that order and the first failure
        /// shows its tip; the sitting case fails silently.
        /// </summary>
        protected virtual bool CheckSelfCanUseChair()
        {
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

            if (LocalPlayer.roomPlayer.IsBabyView)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除宝宝视角再执行此操作。"));
                return false;
            }

            if (LocalPlayer.player.IsInSitDownState)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Public entry to the same checks, so overriding CheckSelfCanUseChair changes both.
        /// </summary>
        public bool CheckSelfCanAction()
        {
            return CheckSelfCanUseChair();
        }

        #endregion

        #region 交互

        /// <summary>
        /// Applies a server object-interaction result to the named player. The transform comes from
        /// the "Chair/{index}" layout and the config from the current scene id; either may be null
        /// and is handed on as is. Unknown players are ignored.
        /// </summary>
        protected virtual void ResObjectInterection(ObjectInterectionData data)
        {
            RoomPlayer player = GetRoomPlayer(data.m_RoleID);
            if (player != null)
            {
                Item_t_scene_interaction config =
                    Config_t_scene_interaction.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, data.m_Index);
                Transform trans = StageObject.transform.Find(string.Format(ChairPath_FromStage, data.m_Index.ToString()));
                player.ResObjectInterection(trans, config);
            }
        }

        protected virtual void PlayOnceChairInterection(uint roleId, uint index)
        {
        }

        /// <summary>
        /// Joystick callback, subscribed in BeginEnterRoom. A still-playing entrance effect is
        /// stopped and the input then goes on to drive movement; otherwise blocked states drop the
        /// input. A ratio of 0 or below stops the player; a ratio up to 0.1 marks the joystick as
        /// in use without moving (e.g. 0.05 does nothing); above 0.1 moves.
        /// </summary>
        protected virtual void ControlModel(float fl_angle, float fl_runRatio)
        {
            //跑酷前特殊处理
            if (!CSingleton<ClientPlayer>.Singleton.isPlayEnterAinm(null, true) && LocalPlayer.player.IsPlayingEnterEffect)
            {
                LocalPlayer.player.StopEnterCostumesAnim();
                LocalPlayer.player.IsPlayingEnterEffect = false;
            }
            else if (!LocalPlayer.player.CanMove() || LocalPlayer.player.IsSitDownIng || LocalPlayer.player.IsBeggingAction)
            {
                return;
            }

            if (fl_runRatio <= 0f)
            {
                // 状态为停止 切换状态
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


        /// <summary>
        /// One movement step. Stop: halt, sync the current position and reset moveCount to 20 so
        /// the next move syncs at once. Move: take the camera's forward flattened to the ground,
        /// turn it by fl_angle about the up axis, add any vertical request, then aim one unit along
        /// the result. Example: forward (0,0,1) with angle 90 gives (1,0,0); with Up it becomes
        /// (1,1,0), normalized to about (0.707,0.707,0).
        /// </summary>
        protected virtual void ControlModelMove(float fl_angle, bool isStop)
        {
            if (!LocalPlayer.player.CanMove() || LocalPlayer.player.IsSitDownIng || LocalPlayer.player.IsBeggingAction)
            {
                return;
            }

            if (isStop)
            {
                LocalPlayer.player.StopMove();
                SelfPlayerSyncPosition(LocalPlayer.player.transform.position);
                moveCount = 20;
                return;
            }

            joyStickTargetDir = Vector3.zero;

            if (JoyStick.isUsingJoyStick)
            {
                joyStickTargetDir = CameraOperationController.MainCamera.transform.forward;
                // Dropping y keeps camera pitch from tilting the move; a camera looking straight
                // down leaves a zero vector, whose normalized form is zero, so the target is the
                // current position.
                joyStickTargetDir.y = 0;
                joyStickTargetDir = Quaternion.AngleAxis(fl_angle, Vector3.up) * joyStickTargetDir.normalized;
                if (playerVerticalMoveType == eVerticalMoveType.Up)
                {
                    joyStickTargetDir = joyStickTargetDir.normalized + Vector3.up;
                }
                else if (playerVerticalMoveType == eVerticalMoveType.Down)
                {
                    joyStickTargetDir = joyStickTargetDir.normalized + Vector3.down;
                }
            }
            else
            {
                // With no joystick input only a vertical request moves the player, straight up or
                // down.
                if (playerVerticalMoveType == eVerticalMoveType.Up)
                {
                    joyStickTargetDir = Vector3.up;
                }
                else if (playerVerticalMoveType == eVerticalMoveType.Down)
                {
                    joyStickTargetDir = Vector3.down;
                }
            }

            // Turns the direction into a world position one unit away; from here on the field
            // holds a position, not a direction.
            joyStickTargetDir = LocalPlayer.player.transform.position + (joyStickTargetDir.normalized * 1);
            // Subclass hook that may clamp or replace the target before moving.
            CheckMoveTargetPos(ref joyStickTargetDir);
            bool canMove = LocalPlayer.MoveTo(joyStickTargetDir);
            if (canMove)
            {
                moveCount++;
                if (moveCount >= 20)
                {
                    moveCount = 0;
                    SelfPlayerSyncPosition(joyStickTargetDir);
                }
            }
        }

        /// <summary>
        /// Setting None also stops the player and syncs, so a released up/down control does not
        /// leave the last step unsynced.
        /// </summary>
        protected virtual void OnChangePlayerVerticalMoveType(eVerticalMoveType moveType)
        {
            playerVerticalMoveType = moveType;

            if (playerVerticalMoveType == eVerticalMoveType.None)
            {
                ControlModelMove(0f, true);
            }
        }

        protected virtual void CheckMoveTargetPos(ref Vector3 target)
        {
        }

        /// <summary>
        /// Pushes the cloth-optimization switch to every remote player, the local player and all
        /// babies.
        /// </summary>
        protected virtual void OnChangeCharacterClothOptimize(bool isOpenOptimize)
        {
            for (int i = 0; i < listRemotePlayers.Count; i++)
            {
                listRemotePlayers[i].SwitchOptimize(isOpenOptimize);
            }

            if (LocalPlayer != null)
            {
                LocalPlayer.SwitchOptimize(isOpenOptimize);
            }

            BabyControl.SwitchOptimize(isOpenOptimize);
        }

        /// <summary>
        /// Clears the vertical request without the stop-and-sync done by
        /// OnChangePlayerVerticalMoveType.
        /// </summary>
        protected virtual void ResetPlayerVerticalMoveType()
        {
            playerVerticalMoveType = eVerticalMoveType.None;
        }

        #endregion

        #region 角色切换

        /// <summary>
        /// Completion callback handed to remote MoveTo; this class never assigns it.
        /// </summary>
        protected System.Action playerMoveFinished;

        /// <summary>
        /// 是否查看了坐斯
        /// </summary>
        public bool isEnterPlanting = false;
        private RoomPlayer _LocalPlayer;

        /// <summary>
        /// True while a batch LoadEnterPlayer runs. OnEnterPlayer then queues new players instead
        /// of starting a loader, and another batch waits for it to drop.
        /// </summary>
        private bool _loadEnterPlayer;
        /// <summary>
        /// Cleared by the single-player loader before its batch starts; set true at the end of
        /// every batch, whichever one it is.
        /// </summary>
        private bool _isLoadNewPlayerFinish;

        /// <summary>
        /// When set, newly loaded remote players and players finishing a spirit-skill transition
        /// are hidden.
        /// </summary>
        public bool isHideOtherPlayers = false;

        /// <summary>
        /// Each load phase clears its flag, starts loading, then polls until the matching Complete
        /// method sets it.
        /// </summary>
        private bool _isLoadStageComplete;
        protected bool IsLoadOtherComplete;
        protected bool IsLoadCharacterComplete;
        protected bool IsLoadUIComplete;
        protected bool IsAllLoadComplete;

        /// <summary>
        /// LoadCharacter sets the total to 1 because it starts one batch; LoadCharacterComplete
        /// only continues once the count reaches the total.
        /// </summary>
        protected int DancerTotalCount;
        protected int DancerLoadCount;

        /// <summary>
        /// Found in SetStageCell; while it is null, PlayerCrashLanding does nothing.
        /// </summary>
        private Transform _crashLandingPos;//失落坠落点

        /// <summary>
        /// One bit per layer index, ORed together; OnClickRay's raycast only hits characters,
        /// feedback objects, ground and swim surfaces.
        /// </summary>
        protected const int HitLayerMask = 1 << (int)Common.CameraLayer.Character | 1 << (int)Common.CameraLayer.Feedback
                                                                                  | 1 << (int)Common.CameraLayer.Ground | 1 << (int)Common.CameraLayer.Swim;

        /// <summary>
        /// Raised after every change to listRemotePlayers: add, remove, and the final clear in
        /// Dispose.
        /// </summary>
        public event Action ListenRemotePlayers;

        public RoomPlayer LocalPlayer
        {
            get { return _LocalPlayer; }
            set { this._LocalPlayer = value; }
        }

        /// <summary>
        /// Players whose models have started loading but are not yet filed as remote or local.
        /// OnRefreshRoleEquip marks entries here for a deferred cloth refresh, and
        /// LoadCharacterComplete moves or disposes what remains.
        /// </summary>
        private readonly Dictionary<uint, RoomPlayer> _loadingPlayers = new Dictionary<uint, RoomPlayer>();
        /// <summary>
        /// The dictionary and listRemotePlayers are updated together; the dictionary serves lookups
        /// by role id, the list serves ordered iteration.
        /// </summary>
        protected Dictionary<uint, RoomPlayer> remotePlayers = new Dictionary<uint, RoomPlayer>();
        protected List<RoomPlayer> listRemotePlayers = new List<RoomPlayer>();

        public List<RoomPlayer> ListRemotePlayers
        {
            get
            {
                return listRemotePlayers;
            }
        }

        /// <summary>
        /// Shared by OnEnterPlayer and every batch; a running batch drains it completely before
        /// waiting for models, and entries added after that wait for the next batch.
        /// </summary>
        private readonly Queue<RoomPlayerData> _loadPlayerQueue = new Queue<RoomPlayerData>();

        /// <summary>
        /// 房间角色新角色进入
        /// </summary>
        /// <param name="playerInfo"></param>
        protected virtual void OnEnterPlayer(RoomPlayerData playerInfo)
        {
            if (remotePlayers.ContainsKey(playerInfo.roleId))
            {
                listRemotePlayers.Remove(remotePlayers[(playerInfo.roleId)]);
                ListenRemotePlayers?.Invoke();
                remotePlayers[playerInfo.roleId].Dispose();
                remotePlayers.Remove(playerInfo.roleId);
            }
            if (!_loadEnterPlayer) // 当Character加载完成
            {
                Mono.StartCoroutine(LoadEnterPlayer(playerInfo, true, LoadNewEnterPlayerComplete));
            }
            else // 加载过程中添加
            {
                _loadPlayerQueue.Enqueue(playerInfo);
            }
        }

        /// <summary>
        /// Runs a one-player batch with isInitComplete true, so the player is filed as soon as
        /// their model loads. It then polls the shared finish flag and calls loadFinish only if the
        /// player made it into remotePlayers, which does not happen if they left during loading.
        /// </summary>
        private IEnumerator LoadEnterPlayer(RoomPlayerData playerInfo, bool isInitComplete, System.Action<RoomPlayer> loadFinish)
        {
            List<RoomPlayerData> tempList = new List<RoomPlayerData>();

            tempList.Add(playerInfo);
            //调用loadcharacter方法加载单个玩家
            _isLoadNewPlayerFinish = false;
            Mono.StartCoroutine(LoadEnterPlayer(tempList, true, null));

            while (!_isLoadNewPlayerFinish)
            {
                yield return null;
            }

            //如果角色字典里有该玩家 调用加载完成后的回调
            if (loadFinish != null && remotePlayers.ContainsKey(playerInfo.roleId))
            {
                loadFinish(remotePlayers[playerInfo.roleId]);
            }
        }

        /// <summary>
        /// 初始化使用（多个角色）
        /// </summary>
        /// <param name="playerInfo"></param>
        /// <param name="isInitComplete"></param>
        /// <param name="loadFinish"></param>
        /// <returns></returns>
        protected IEnumerator LoadEnterPlayer(List<RoomPlayerData> playerInfo, bool isInitComplete, System.Action loadFinish)
        {
            if (playerInfo.Count == 0)
            {
                // An empty list ends here, so neither the finish flag nor loadFinish is touched.
                yield break;
            }

            // Serializes batches: a second one waits until the first has cleared _loadEnterPlayer.
            while (_loadEnterPlayer)
            {
                yield return null;
            }

            // The first action sets _loadEnterPlayer and the second clears it; OnEnterPlayer and
            // other batches read that flag.
            using (new UsingHelper(() => { _loadEnterPlayer = true; }, () => { _loadEnterPlayer = false; }))
            {
                foreach (var roomPlayerData in playerInfo)
                {
                    _loadPlayerQueue.Enqueue(roomPlayerData);
                }

                // Idle, run and walk animation names shared by every character created in this
                // batch.
                List<string> actionPathList = new List<string>()
                {
                    "daiji",
                    "paobu",
                    "zoulu",
                };

                // Declared outside the loop and only assigned when IsShowSpirit returns true, in
                // which case each player sets it afresh.
                ClientSpiritData leader = null;

                List<RoomPlayer> loadingPlayer = new List<RoomPlayer>();

                while (_loadPlayerQueue.Count != 0)
                {
                    RoomPlayerData roomPlayerData = _loadPlayerQueue.Dequeue();
                    var character = new Player(roomPlayerData.modelIndex, actionPathList);
                    // Hot-spring state is honored only in DanceGroup rooms.
                    character.IsInHotSpring = EModel == eRoomModel.DanceGroup && roomPlayerData.IsInHotSpring;

                    bool isShowSpirit = IsShowSpirit();
                    RoomPlayer roomPlayer;
                    List<uint> clothItems;
                    // The local player is recognized by role id; it wears the locally equipped
                    // cloth group, while remote players use the server's equip list.
                    if (roomPlayerData.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                    {
                        LocalPlayer = new LocalRoomPlayer(character, roomPlayerData);
                        roomPlayer = LocalPlayer;
                        clothItems = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedClothByID();
                        if (isShowSpirit)
                        {
                            leader = CSingleton<ClientSpirit>.Singleton.LeadingSpirit;
                        }
                    }
                    else
                    {
                        roomPlayer = new RemoteRoomPlayer(character, roomPlayerData);
                        clothItems = roomPlayerData.equipIdList;
                        if (isShowSpirit)
                        {
                            leader = roomPlayerData.leadingSpirit;
                        }
                    }

                    roomPlayer.player.IsShowAction = IsShowAction();
                    // Rooms that hide actions put characters into optimized mode from the start.
                    if (!IsShowAction())
                    {
                        roomPlayer.player.SwitchOptimize(true);
                    }
                    roomPlayer.SetCurrinteractedConfig(roomPlayerData.chairIndex);
                    clothItems = GetShowEquipCloths(clothItems);
                    // Registered before loading begins so equip refreshes arriving mid-load can be
                    // deferred; a role id already present makes Add throw.
                    _loadingPlayers.Add(roomPlayerData.roleId, roomPlayer);

                    List<DiscolorCustomData> tempData = new List<DiscolorCustomData>();
                    foreach (var clothItem in clothItems)
                    {
                        DiscolorCustomData data = new DiscolorCustomData()
                        {
                            itemId = clothItem
                        };
                        // Items without a discolor entry keep the default value, and every item
                        // gets the same awaken color state.
                        roomPlayerData.equipDiscolors.TryGetValue(clothItem, out data.discolor);
                        data.awakenSate = (ClothColor.ClothColorState)roomPlayerData.m_awakenColor;
                        tempData.Add(data);
                    }

                    // Starts an asynchronous model load; completion is polled through
                    // IsLoadComplete below.
                    character.BeginLoad(null, tempData, false, leader);

                    loadingPlayer.Add(roomPlayer);
                }

                List<RoomPlayerData> allPlayerData;
                bool find;
                // Players are finished in list order, so a quick load can wait behind a slower one
                // that was queued earlier.
                for (int i = 0; i < loadingPlayer.Count; i++)
                {
                    //加载中 等待
                    while (!loadingPlayer[i].player.IsLoadComplete)
                    {
                        yield return null;
                    }

                    //实例化完毕
                    if (isInitComplete)
                    {
                        // The room list is read again after loading because players can leave
                        // while their model loads; those players are dropped and disposed.
                        allPlayerData = GetAllRoomPlayers();
                        find = false;
                        for (int j = 0; j < allPlayerData.Count; j++)
                        {
                            if (allPlayerData[j].roleId == loadingPlayer[i].roleId)
                            {
                                find = true;
                            }
                        }
                        if (!find)
                        {
                            _loadingPlayers.Remove(loadingPlayer[i].roleId);
                            loadingPlayer[i].Dispose();
                            // Only this player is skipped; the rest of the batch, the cloth
                            // refresh and the flags below still run.
                            continue;
                        }

                        // Set by OnRefreshRoleEquip when the player's equipment changed during
                        // loading.
                        if (loadingPlayer[i].IsNeedChangeCloth)
                        {
                            loadingPlayer[i].RefreshClothAndEquip();
                        }
                        // OnEnterPlayer removed any older entry for this role id, so Add normally
                        // meets an empty slot.
                        remotePlayers.Add(loadingPlayer[i].roleId, loadingPlayer[i]);
                        listRemotePlayers.Add(loadingPlayer[i]);


                        ListenRemotePlayers?.Invoke();
                        _loadingPlayers.Remove(loadingPlayer[i].roleId);
                        // Parenting to RoomRoot makes spawn coordinates room-local; the object
                        // name becomes the role id, which OnClickRay parses back on a click.
                        loadingPlayer[i].player.transform.parent = RoomRoot;

                        loadingPlayer[i].player.transform.localPosition = loadingPlayer[i].roomPlayer.spwanPosition;
                        loadingPlayer[i].player.gameObject.name = loadingPlayer[i].roleId.ToString();

                        AddCapsuleCollider(loadingPlayer[i].player.gameObject);
                        loadingPlayer[i].ShowTopUI(CurrentCamera, loadingPlayer[i].roomPlayer.m_nRingID, IsWaitRoom());
                        loadingPlayer[i].ShowHeadEx(EModel, true);
                        loadingPlayer[i].player.LoadShadow();
                        AddCharacterAI(loadingPlayer[i]);
                        // Walk and run only need move type and run flag; flight types go through
                        // the flight path, which only acts once IsLoadCharacterComplete is set;
                        // other types get move type and run flag.
                        if (loadingPlayer[i].roomPlayer.moveType != RoomRoleMoveType.Walk &&
                            loadingPlayer[i].roomPlayer.moveType != RoomRoleMoveType.Run)
                        {
                            if (RoomCommonDef.IsFlightMoveType(loadingPlayer[i].roomPlayer.moveType))
                            {
                                ChangeFlightStateByAnimCardPlayer(loadingPlayer[i].roleId, true,
                                    loadingPlayer[i].roomPlayer.spwanPosition);
                            }
                            else
                            {
                                loadingPlayer[i].ChangeMoveType(loadingPlayer[i].roomPlayer.moveType);
                                loadingPlayer[i].SetPlayerRun(loadingPlayer[i].roomPlayer.moveType ==
                                                              RoomRoleMoveType.Run);
                            }
                        }
                        else
                        {
                            loadingPlayer[i].ChangeMoveType(loadingPlayer[i].roomPlayer.moveType);
                            loadingPlayer[i].SetPlayerRun(loadingPlayer[i].roomPlayer.moveType == RoomRoleMoveType.Run);
                        }
                        // The spirit goes onto the Character layer so clicks and character culling
                        // apply to it, then follows its owner and gets its name label.
                        if (loadingPlayer[i].player.CurrSpirit != null)
                        {
                            loadingPlayer[i].player.CurrSpirit.SpiritObject.SetLayer((int)Common.CameraLayer.Character);
                            loadingPlayer[i].player.CurrSpirit.ResetPosition();
                            loadingPlayer[i].player.CurrSpirit.LoadShadow();
                            loadingPlayer[i].player.CurrSpirit.ShowTopUI(loadingPlayer[i].roomPlayer.leadingSpirit.SpiritName, CurrentCamera, true);
                            loadingPlayer[i].player.ChangeSpiritStateFollow();

                            if (loadingPlayer[i].roomPlayer.leadingSpirit.isUseSkill)
                            {
                                UseOtherPlayerSpiritSkill(loadingPlayer[i],
                                    eSpiritSkillType.None,
                                    loadingPlayer[i].roomPlayer.leadingSpirit.GetUsedSkillType());
                            }
                        }

                        // Plays an entrance animation if the player qualifies.
                        PlayEnterRoomAction(loadingPlayer[i]);

                        // Babies are not shown while the owner is in the hot spring or flying.
                        if (loadingPlayer[i].roomPlayer.IsCarryBaby
                            && !loadingPlayer[i].player.IsInHotSpring
                            && !loadingPlayer[i].player.IsInFlight
                           )
                        {
                            BabyControl.InitOneBaby(loadingPlayer[i]);
                        }

                        if (loadingPlayer[i].player.IsInHotSpring)
                        {
                            loadingPlayer[i].EnterHotSpring(true, loadingPlayer[i].roomPlayer.spwanPosition);
                        }

                        if (isHideOtherPlayers)
                        {
                            loadingPlayer[i].SetPlayerShow(false, false);
                        }
                    }
                }

            }

            // After an initial batch, players still waiting in _loadingPlayers get any equip
            // change that arrived while they loaded.
            if (!isInitComplete)
            {
                foreach (RoomPlayer roomPlayer in _loadingPlayers.Values)
                {
                    if (roomPlayer.IsNeedChangeCloth)
                    {
                        roomPlayer.RefreshClothAndEquip();
                    }
                }
            }

            // Signals the single-player wrapper; set after either branch.
            _isLoadNewPlayerFinish = true;

            if (loadFinish != null)
            {
                loadFinish();
            }
        }

        /// <summary>
        /// Hook; when false, loaded characters get no leading spirit.
        /// </summary>
        protected virtual bool IsShowSpirit()
        {
            return true;
        }

        /// <summary>
        /// Hook; when false, characters are created in optimized mode with actions hidden.
        /// </summary>
        protected virtual bool IsShowAction()
        {
            return true;
        }

        /// <summary>
        /// Hook that may filter which equipped items are shown; the base shows all.
        /// </summary>
        protected virtual List<uint> GetShowEquipCloths(List<uint> items)
        {
            return items;
        }

        /// <summary>
        /// Decides the entrance animation. It returns false when the player is not idle, is using a
        /// card, or has no matching VIP animation. A costume entrance animation or an absent VIP
        /// list returns true without playing anything here. Otherwise the first VIP card whose
        /// config has type 0 and the same index plays a looping animation for 3 seconds and returns
        /// true.
        /// </summary>
        protected virtual bool PlayEnterRoomAction(RoomPlayer player)
        {
            if (player.player.stateController.CurrState.State != Dance.Behavior.eCharState.Idle)
            {
                return false;
            }

            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.IsUseAnimCard(player.roleId))
            {
                return false;
            }

            if (player.player.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Enter))
            {
                return true;
            }

            if (player.roomPlayer.listVIPCards == null)
            {
                return true;
            }

            foreach (ushort cardIndex in player.roomPlayer.listVIPCards)
            {
                ushort vipIndex = cardIndex;
                // Linear search over the VIP animation config for each card until one matches.
                Item_t_vip_animation vipAnimation = Array.Find(Config_t_vip_animation.Singleton.Array,
                    config => config.f_Type == 0 && config.f_Index == vipIndex);
                if (vipAnimation != null)
                {
                    player.player.PlayLoopAnim(vipAnimation.f_Resource, 3f);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Cleans up a leaving player in a fixed order: animation cards, then vehicles, then
        /// removal from list and dictionary with disposal and a quit broadcast. A double-flight
        /// partner, or a flying owner's passenger, crash-lands instead of just stopping. Baby and
        /// couple cleanup run even when the role id is not a known remote player.
        /// </summary>
        protected virtual void OnQuitPlayer(uint roleId)
        {
            if (remotePlayers.ContainsKey(roleId))
            {
                //动作卡相关清理
                if (remotePlayers[roleId].player.IsPlayingAnimCard)
                {
                    remotePlayers[roleId].player.StopCardAnimation();
                    if (remotePlayers[roleId].player.PlayingCardPartner != null)
                    {
                        if (LocalPlayer.player == remotePlayers[roleId].player.PlayingCardPartner)
                        {
                            // The local player was the card partner, so its action UI must be
                            // refreshed.
                            Messenger.Broadcast(MessengerEventDef.RefreshPlayerActionState);
                        }
                        if (remotePlayers[roleId].player.PlayingCard.CardID == AnimationCard.DoubleFlightCardID)
                        {
                            RoomPlayer otherPlayer = GetRoomPlayer(remotePlayers[roleId].player.PlayingCardPartner);
                            if (otherPlayer != null)
                            {
                                PlayerCrashLanding(otherPlayer.roleId);
                            }
                        }
                        else
                        {
                            remotePlayers[roleId].player.PlayingCardPartner.StopCardAnimation();
                        }
                    }
                }

                //坐骑轿子相关清理
                if (remotePlayers[roleId].player.IsRideVehicle)
                {
                    if (remotePlayers[roleId].player.HasPassenger)
                    {
                        //取消发起者坐骑隐藏
                        if (remotePlayers[roleId].player.CurrentVehicle.passenger == LocalPlayer.player)
                        {
                            // The local player was riding as this vehicle's passenger.
                            Messenger.Broadcast(MessengerEventDef.RefreshPlayerActionState);
                        }

                        remotePlayers[roleId].player.CurrentVehicle.PassengerDown();
                        if (remotePlayers[roleId].player.IsInFlight)
                        {
                            RoomPlayer otherPlayer = GetRoomPlayer(remotePlayers[roleId].player.CurrentVehicle.passenger);
                            if (otherPlayer != null)
                            {
                                PlayerCrashLanding(otherPlayer.roleId);
                            }
                        }
                    }
                    else if (remotePlayers[roleId].player.IsPassenger)
                    {
                        if (remotePlayers[roleId].player.AskerVehicle.OwnerPlayer == LocalPlayer.player)
                        {
                            Messenger.Broadcast(MessengerEventDef.RefreshPlayerActionState);
                        }

                        remotePlayers[roleId].player.PassengerDownVehicle();
                    }
                }

                // Removed from the list before disposal so ListenRemotePlayers listeners no longer
                // see the player.
                listRemotePlayers.Remove(remotePlayers[roleId]);
                ListenRemotePlayers?.Invoke();
                remotePlayers[roleId].Dispose();
                remotePlayers.Remove(roleId);
                Messenger<uint>.Broadcast(ClientRoom.str_PlayerQuit, roleId);
            }
            BabyControl.RemoveOneBaby(roleId);

            //检查是否是情侣装
            int rmIndex = -1;
            // Keeps the last matching index, so at most one couple pair is removed per call.
            for (int j = 0, len = _couplePlayer.Count; j < len; j++)
            {
                if (_couplePlayer[j].IsCouple(roleId))
                {
                    rmIndex = j;
                }
            }

            if (rmIndex >= 0)
            {
                _couplePlayer[rmIndex].Dispose();
                _couplePlayer.RemoveAt(rmIndex);
            }
        }

        #endregion

        #region 更换服装道具

        /// <summary>
        /// Re-applies the local player's current clothes and equipment.
        /// </summary>
        protected virtual void UpdateSelfCloth()
        {
            if (LocalPlayer != null)
            {
                LocalPlayer.RefreshClothAndEquip();
            }
        }

        /// <summary>
        /// Refreshes the local name label; in baby view the name shown over the baby is refreshed
        /// too.
        /// </summary>
        protected virtual void OnRefreshLocalPlayerTopUI()
        {
            if (LocalPlayer != null)
            {
                LocalPlayer.RefreshTopUI();

                RoomBabyInfo babyInfo = BabyControl.GetRoomBabyInfo(LocalPlayer.roleId);
                if (babyInfo != null && babyInfo.IsUsingBabyView)
                {
                    babyInfo.ResetOwnerNameUI(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName);
                }
            }
        }

        /// <summary>
        /// Redraws the local label with ring index 0.
        /// </summary>
        private void ApplyForDivorceRes(uint res)
        {
            LocalPlayer.ShowTopUI(0, IsWaitRoom());
        }

        /// <summary>
        /// Same redraw as ApplyForDivorceRes: ring index 0.
        /// </summary>
        private void RefreshRoomRingCallback()
        {
            LocalPlayer.ShowTopUI(0, IsWaitRoom());
        }

        /// <summary>
        /// Passes the new dance-group name to every remote player's label; the local player is not
        /// touched.
        /// </summary>
        public void OnRefreshOtherPlayerTopUIDanceGroupName(string danceGroupName)
        {
            foreach (var remote in remotePlayers)
            {
                remote.Value.RefreshTopUIDanceGroupName(danceGroupName);
            }
        }

        /// <summary>
        /// Remote players only; unknown ids and the local player are ignored.
        /// </summary>
        protected virtual void OnRefreshOtherPlayerTopUI(uint roleID)
        {
            RoomPlayer player = GetRoomPlayer(roleID);

            if (player != null && roleID != LocalPlayer.roleId)
            {
                player.RefreshTopUI();

                RoomBabyInfo babyInfo = BabyControl.GetRoomBabyInfo(roleID);
                if (babyInfo != null && babyInfo.IsUsingBabyView)
                {
                    babyInfo.ResetOwnerNameUI(player.roomPlayer.roleName);
                }
            }
        }

        #endregion

        #region room operation

        /// <summary>
        /// Checks the local player first, then the remote dictionary; players still loading and
        /// unknown ids give null.
        /// </summary>
        public RoomPlayer GetRoomPlayer(uint roleId)
        {
            if (LocalPlayer != null && LocalPlayer.roleId == roleId)
            {
                return LocalPlayer;
            }

            if (!remotePlayers.ContainsKey(roleId))
            {
                return null;
            }

            return remotePlayers[roleId];
        }


        /// <summary>
        /// Exposes the live dictionary, not a copy.
        /// </summary>
        public Dictionary<uint, RoomPlayer> RemotePlayers
        {
            get
            {
                return remotePlayers;
            }
        }

        /// <summary>
        /// Matches by Player object: the local player first, then a linear scan of the remote list.
        /// </summary>
        protected RoomPlayer GetRoomPlayer(Player player)
        {
            if (LocalPlayer != null && LocalPlayer.player == player)
            {
                return LocalPlayer;
            }

            return listRemotePlayers.FirstOrDefault(roomPlayer => roomPlayer.player == player);
        }

        /// <summary>
        /// Hook returning the room's current player list from ClientRoom; the loaders compare
        /// against it to spot players who left.
        /// </summary>
        protected virtual List<RoomPlayerData> GetAllRoomPlayers()
        {
            return CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer;
        }

        /// <summary>
        /// Hook; the base always allows invites.
        /// </summary>
        public virtual bool CheckPlayerCanGetInviteForRoom()
        {
            return true;
        }

        /// <summary>
        /// Moves a remote player to a server position given in RoomRoot space. Only fully loaded
        /// players that are not landing move; everyone else is skipped. If that player's card
        /// receiver is the local player, the local player syncs the same target so the pair stays
        /// together.
        /// </summary>
        protected virtual void RemotePlayerMove(uint roleId, Vector3 pos)
        {//在 _loadingPlayers但不在remote中 再执行loop报错

            if (remotePlayers != null && remotePlayers.ContainsKey(roleId) &&
                remotePlayers[roleId].player!=null &&
                remotePlayers[roleId].player.IsLoadComplete &&
                !remotePlayers[roleId].player.IsInLanding)
            {
                if (RoomRoot == null)
                {
                    Debug.LogError("RemotePlayerMove RoomRoot == null");
                    return;
                }
                Vector3 targetPos = RoomRoot.TransformPoint(pos);
                remotePlayers[roleId].MoveTo(targetPos, playerMoveFinished);
                if (LocalPlayer == null)
                {
                    return;
                }
                if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo != null)
                {
                    if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetUseAnimCardRecvID(roleId) == LocalPlayer.roleId)
                    {
                        SelfPlayerSyncPosition(targetPos);
                    }
                }

            }

        }


        /// <summary>
        /// 同步坐标
        /// </summary>
        /// <param name="worldPosition"></param>
        protected virtual void SelfPlayerSyncPosition(Vector3 worldPosition)
        {
            CSingleton<ClientRoom>.Singleton.ReqPlayerMoveTo(RoomRoot.InverseTransformPoint(worldPosition));
        }

        //角色停止移动
        protected virtual void OnSelfPlayerStopMove()
        {
            if (LocalPlayer != null)
            {
                LocalPlayer.player.StopMove();
                SelfPlayerSyncPosition(LocalPlayer.player.transform.position);
            }
        }

        /// <summary>
        /// 他人切换状态
        /// </summary>
        /// <param name="roleId"></param>
        /// <param name="moveType"></param>
        protected virtual void ChangeRemotePlayerMoveType(uint roleId, RoomRoleMoveType moveType)
        {
            if (LocalPlayer.roleId == roleId)
            {
                return;
            }

            RoomPlayer player = GetRoomPlayer(roleId);
            if (player != null)
            {
                if (GameDefine.IsMotionOpen)
                {//状态机异步调用 安卓移动问题    设置放这里
                    if (moveType == RoomRoleMoveType.Walk || moveType == RoomRoleMoveType.Run)
                    {
                        player.SetPlayerRun(moveType == RoomRoleMoveType.Run);
                    }
                }
                player.ChangeMoveType(moveType);
            }
            else
            {
                Debug.LogWarning("改变角色状态失败.找不到指定角色:" + roleId);
            }


            BabyControl.ChangeBabyMoveType(roleId, moveType);
        }

        /// <summary>
        /// Local counterpart: here the move type is set first and the run flag after it.
        /// </summary>
        protected virtual void ChangeLocalPlayerMoveType(RoomRoleMoveType moveType)
        {
            LocalPlayer.ChangeMoveType(moveType);
            if (GameDefine.IsMotionOpen)
            {//状态机异步调用 安卓移动问题    设置放这里
                if (moveType == RoomRoleMoveType.Walk || moveType == RoomRoleMoveType.Run)
                {
                    LocalPlayer.SetPlayerRun(moveType == RoomRoleMoveType.Run);
                }
            }
        }


        /// <summary>
        /// Applies the new cloth group only when the server accepted it.
        /// </summary>
        protected virtual void OnUpdateSelfClothGroupResHandle(bool result)
        {
            if (result)
            {
                UpdateSelfCloth();
            }
        }

        /// <summary>
        /// Only result decides whether the local clothes are refreshed.
        /// </summary>
        protected virtual void OnChooseClothGroupResHandle(bool result, List<uint> errorCloths)
        {
            if (result)
            {
                UpdateSelfCloth();
            }
        }

        #endregion

        #region 动作卡

        /// <summary>
        /// 翅膀 光效角色碎屏效果
        /// </summary>
        /// <param name="playerId"></param>
        protected void PlayerAwakenCloth(uint playerId,ClothColor.ClothColorState state)
        {
           var roomPlayer= GetRoomPlayer(playerId);
            if (roomPlayer != null && roomPlayer.player != null)
            {
                var equipItem =roomPlayer.player.GetClothAwake();
                if (equipItem == null)
                {
                    Debug.LogError("equipItem cannot find");
                    return;
                }
                var equipTransform = roomPlayer.player.gameObject.transform.Find(equipItem.f_Model);
                var colors= equipTransform.GetComponent<ClothColor>();
                if (colors== null)
                {
                    colors= equipTransform.gameObject.AddComponent<ClothColor>();
                }
                colors.ShowClothEffect(equipTransform, state, equipItem.f_ItemID, roomPlayer.player);
            }
        }
        
        /// <summary>
        /// Server notice that asker used a card on recvId (0 means no receiver). Any card either
        /// party is already playing is stopped first. The card is then routed by table: action
        /// cards play on the asker and may start double flight; privilege vehicles mount the asker
        /// and invite the receiver; ordinary vehicles need both players and a matching vehicle;
        /// baby cards need a carried baby.
        /// </summary>
        protected virtual void PlayerUseAniCard(uint cardId, uint askerId, uint recvId)
        {
            RoomPlayer player = GetRoomPlayer(askerId);

            //先移除旧的
            if (player != null && player.player.IsPlayingAnimCard)
            {
                // A card played with a baby is stopped through the baby; otherwise the player and
                // any card partner are stopped.
                if (player.player.PlayingCardBaby != null)
                {
                    var temBaby = BabyControl.GetRoomBabyInfo(askerId);
                    if (temBaby != null)
                    {
                        if (temBaby.baby.IsPlayCardAnim)
                        {
                            temBaby.baby.StopCardAnimation(player.player.PlayingCard, player.player);
                        }
                    }
                }
                else
                {
                    player.player.StopCardAnimation();
                    if (player.player.HasCardPartner)
                    {
                        player.player.PlayingCardPartner.StopCardAnimation();
                    }
                }
            }
            RoomPlayer otherPlayer = GetRoomPlayer(recvId);

            if (otherPlayer != null && otherPlayer.player.IsPlayingAnimCard)
            {
                if (otherPlayer.player.PlayingCardBaby != null)
                {
                    // The baby is looked up by the receiver's id.
                    var temBaby = BabyControl.GetRoomBabyInfo(recvId);
                    if (temBaby != null)
                    {
                        if (temBaby.baby.IsPlayCardAnim)
                        {
                            temBaby.baby.StopCardAnimation(otherPlayer.player.PlayingCard, otherPlayer.player);
                        }
                    }
                }
                else
                {
                    otherPlayer.player.StopCardAnimation();
                    if (otherPlayer.player.HasCardPartner)
                    {
                        otherPlayer.player.PlayingCardPartner.StopCardAnimation();
                    }
                }
            }

            if (_animationCards.ContainsKey(cardId))
            {
                if (player == null)
                {
                    Debug.LogWarning("使用动作卡失败.找不到动作发起者:" + askerId);
                    return;
                }

                if (recvId != 0 && otherPlayer == null)
                {
                    Debug.LogWarning("使用动作卡失败.找不到动作接受者:" + recvId);
                    return;
                }

                // When the local player takes part it is forced to walk, any spirit-mount skill is
                // cancelled through a request, and the action UI is refreshed.
                if (askerId == LocalPlayer.roleId || recvId == LocalPlayer.roleId)
                {
                    LocalPlayer.ChangeMoveType(RoomRoleMoveType.Walk);
                    LocalPlayer.SetPlayerRun(false);

                    if (CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.SpiritMount))
                    {
                        CSingleton<ClientSpirit>.Singleton.SendMsgUseSpiritSkill(false, eSpiritSkillType.None);
                    }

                    Messenger.Broadcast(MessengerEventDef.RefreshPlayerActionState);
                }

                player.PlayCardAnimation(_animationCards[cardId], otherPlayer);

                if (cardId == AnimationCard.DoubleFlightCardID)
                {
                    // Double flight takes off with landing position zero, which is RoomRoot's
                    // origin once converted to world space.
                    ChangeFlightStateByAnimCardPlayer(player.roleId, true, Vector3.zero);

                    if (askerId == LocalPlayer.roleId || recvId == LocalPlayer.roleId)
                    {
                        Messenger.Broadcast(MessengerEventDef.RefreshPlayerActionState);
                    }
                }
            }
            else if (_vehicleCards.ContainsKey(cardId))
            {
                //特权坐骑动作卡
                if (_vehicleCards[cardId].CardConfig.f_room_type != 0)
                {
                    if (player == null)
                    {
                        Debug.LogWarning("使用动作卡失败.找不到动作发起者:" + askerId);
                        return;
                    }
                    // Mounts the privilege vehicle unless the asker already rides the one this
                    // card names.
                    if (player.player.CurrentVehicle == null || player.player.CurrentVehicle.EquipConfig.f_ItemID != _vehicleCards[cardId].CardConfig.f_item)
                    {
                        player.RideOnPrivilegeVehicle(_vehicleCards[cardId].CardConfig.f_item);
                    }

                    if (askerId == LocalPlayer.roleId || recvId == LocalPlayer.roleId)
                    {
                        Messenger.Broadcast(MessengerEventDef.RefreshPlayerActionState);
                    }
                    if (otherPlayer != null)
                    {
                        player.PlayInviteCardVehicle(player.player.CurrentVehicle, cardId, true);
                        otherPlayer.PlayInviteCardVehicle(player.player.CurrentVehicle, cardId, false);
                        if (recvId == LocalPlayer.roleId)
                        {
                            // The local receiver switches to walking at its current local
                            // position.
                            LocalPlayer.ChangeMoveType(RoomRoleMoveType.Walk, LocalPlayer.player.transform.localPosition);
                        }
                    }
                }
                else//普通坐骑动作卡
                {
                    if (player == null)
                    {
                        Debug.LogWarning("使用动作卡失败.找不到动作发起者:" + askerId);
                        return;
                    }

                    if (otherPlayer == null)
                    {
                        Debug.LogWarning("使用动作卡失败.找不到动作接受者:" + recvId);
                        return;
                    }

                    if (player.player.CurrentVehicle == null || _vehicleCards[cardId].EquipID != player.player.CurrentVehicle.EquipConfig.f_ItemID)
                    {
                        Debug.LogWarning("使用动作卡失败.找不到发起者的坐骑.");
                        return;
                    }

                    player.PlayInviteCardVehicle(player.player.CurrentVehicle, cardId, true);
                    otherPlayer.PlayInviteCardVehicle(player.player.CurrentVehicle, cardId, false);

                    if (recvId == LocalPlayer.roleId)
                    {
                        LocalPlayer.ChangeMoveType(RoomRoleMoveType.Walk, LocalPlayer.player.transform.localPosition);
                    }

                    if (askerId == LocalPlayer.roleId)
                    {
                        // The local asker is marked as driving.
                        LocalPlayer.ChangeMoveType(RoomRoleMoveType.DriveCar);
                    }

                    if (askerId == LocalPlayer.roleId || recvId == LocalPlayer.roleId)
                    {
                        Messenger.Broadcast(MessengerEventDef.RefreshPlayerActionState);
                    }
                }
            }
            else if (_babyCards.ContainsKey(cardId))
            {
                if (player == null)
                {
                    Debug.LogWarning("使用宝宝动作卡失败.找不到动作发起者:" + askerId);
                    return;
                }

                if (!BabyControl.HasBabyCarried(askerId))
                {
                    Debug.LogWarning("使用宝宝动作卡失败.没有携带宝宝：" + player);
                    return;
                }

                BabyControl.UseBabyAnimCard(askerId, _babyCards[cardId]);

                // Only double baby animations started by the local player change its move state
                // and UI.
                if (askerId == LocalPlayer.roleId && _babyCards[cardId].IsDoubleAnim)
                {
                    LocalPlayer.ChangeMoveType(RoomRoleMoveType.Walk, LocalPlayer.player.transform.localPosition);
                    Messenger.Broadcast(MessengerEventDef.RefreshPlayerActionState);
                }
            }
            else
            {
                // Card ids missing from all three tables log a warning unless their config type is
                // 10.
                if (Config_t_animation_card.Singleton.GetConfig(cardId).f_type != 10)
                {
                    Debug.LogWarning("使用动作卡失败.找不到指定的卡:" + cardId);
                }
            }
        }

        /// <summary>
        /// Plays an action card on one player with no partner; unknown cards or players do nothing.
        /// </summary>
        protected virtual void PlayOnceAniCard(uint cardId, uint roleID)
        {
            RoomPlayer player = GetRoomPlayer(roleID);
            if (_animationCards.ContainsKey(cardId) && player != null)
            {
                RoomPlayer otherPlayer = null;
                player.PlayCardAnimation(_animationCards[cardId], otherPlayer);
            }
        }

        /// <summary>
        /// An incoming card invite. Action and vehicle cards broadcast the invite event with the
        /// card config and asker; the local player cannot invite itself, and baby cards and unknown
        /// ids just log.
        /// </summary>
        protected virtual void GetAniCardInvite(uint cardId, uint askerId)
        {
            RoomPlayer player = GetRoomPlayer(askerId);
            if (_animationCards.ContainsKey(cardId))
            {
                if (player == null)
                {
                    Debug.LogWarning("获取动作卡邀请失败.找不到邀请者:" + askerId);
                    return;
                }

                if (player == LocalPlayer)
                {
                    Debug.LogWarning("获取动作卡邀请失败.邀请者和接受者相同:" + askerId);
                    return;
                }
                Messenger<Item_t_animation_card, uint>.Broadcast(MessengerEventDef.Action_ReveciveDoAcion,
                    _animationCards[cardId].CardConfig, askerId);
            }
            else if (_vehicleCards.ContainsKey(cardId))
            {
                if (player == null)
                {
                    Debug.LogWarning("获取动作卡邀请失败.找不到邀请者:" + askerId);
                    return;
                }

                if (player == LocalPlayer)
                {
                    Debug.LogWarning("获取动作卡邀请失败.邀请者和接受者相同:" + askerId);
                    return;
                }

                Messenger<Item_t_animation_card, uint>.Broadcast(MessengerEventDef.Action_ReveciveDoAcion,
                    _vehicleCards[cardId].CardConfig, askerId);
            }
            else
            {
                Debug.Log("获取动作卡邀请失败.找不到指定的卡:" + cardId);
            }
        }

        /// <summary>
        /// Server notice that a card ended. Action cards must match the asker's running card, as
        /// asker, with the same id. A swim-area spawn drops both into swimming, the receiver at the
        /// asker's spawn. Double flight lands both at a found landing point or crash-lands them;
        /// other cards simply stop. Vehicle cards unseat the receiver, dismount privilege vehicles
        /// and may crash-land or swim; baby cards stop through BabyControl.
        /// </summary>
        protected virtual void PlayerStopAniCard(uint cardId, uint askerId, uint recvId)
        {
            RoomPlayer player = GetRoomPlayer(askerId);
            RoomPlayer otherPlayer = GetRoomPlayer(recvId);
            if (_animationCards.ContainsKey(cardId))
            {
                if (player == null)
                {
                    Debug.LogWarning("终止动作卡失败.找不到动作发起者:" + askerId);
                    return;
                }

                if (!player.player.IsPlayingAnimCard)
                {
                    Debug.LogWarning("终止动作卡失败.发起者未使用动作卡.");
                    return;
                }

                if (!player.player.IsAnimCardAsker)
                {
                    Debug.LogWarning("终止动作卡失败.发起者与实际表现发起者不匹配.");
                    return;
                }

                if (player.player.PlayingCard.CardID != cardId)
                {
                    Debug.LogWarning("终止动作卡失败.当前使用的动作卡id:" + player.player.PlayingCard.CardID + ", 通知的动作卡id:" + cardId);
                    return;
                }

                if (recvId != 0 && otherPlayer == null)
                {
                    Debug.LogWarning("终止动作卡失败.找不到动作接受者:" + recvId);
                    return;
                }

                // Uses the stored spawn position in world space; the base CheckIsInSwimArea always
                // returns false, so these branches only run in subclasses that override it.
                if (CheckIsInSwimArea(RoomRoot.TransformPoint(player.roomPlayer.spwanPosition)))
                {
                    player.player.StopCardAnimation();
                    player.player.IsInFlight = false;
                    EnterSwimmingState(player);

                    if (otherPlayer != null)
                    {
                        otherPlayer.player.StopCardAnimation();
                        otherPlayer.player.transform.position = RoomRoot.TransformPoint(player.roomPlayer.spwanPosition);
                        otherPlayer.player.IsInFlight = false;
                        EnterSwimmingState(otherPlayer);
                    }
                }
                else if (cardId == AnimationCard.DoubleFlightCardID)
                {
                    Vector3 worldPos;
                    if (player.CanLanding(out worldPos))
                    {
                        // CanLanding returns a world point, and ChangeFlightStateByAnimCardPlayer
                        // expects room-local input, which it converts back.
                        Vector3 localPos = RoomRoot.InverseTransformPoint(worldPos);

                        ChangeFlightStateByAnimCardPlayer(askerId, false, localPos);
                        if (otherPlayer != null)
                        {
                            ChangeFlightStateByAnimCardPlayer(recvId, false, localPos);
                        }
                    }
                    else
                    {
                        PlayerCrashLanding(askerId);
                        if (otherPlayer != null)
                        {
                            PlayerCrashLanding(recvId);
                        }
                    }
                }
                else
                {
                    player.player.StopCardAnimation();
                    if (otherPlayer != null)
                    {
                        otherPlayer.player.StopCardAnimation();
                    }

                    if (askerId == LocalPlayer.roleId || recvId == LocalPlayer.roleId)
                    {
                        Messenger.Broadcast(MessengerEventDef.RefreshPlayerActionState);
                    }
                }
            }
            else if (_vehicleCards.ContainsKey(cardId))
            {
                if (player == null)
                {
                    Debug.LogWarning("终止骑乘动作卡失败.找不到动作发起者:" + askerId);
                    return;
                }
                //发起者下去
                if (otherPlayer != null)
                {
                    // The receiver gets off before any dismount or landing handling below.
                    otherPlayer.player.PassengerDownVehicle();
                }

                if (askerId == LocalPlayer.roleId || recvId == LocalPlayer.roleId)
                {
                    Messenger.Broadcast(MessengerEventDef.RefreshPlayerActionState);
                }

                //如果是特权坐骑 发起者下去
                if (_vehicleCards[cardId].CardConfig.f_room_type != 0)
                {
                    player.RideDownPrivilegeVehicle();

                    if (askerId == LocalPlayer.roleId || recvId == LocalPlayer.roleId)
                    {
                        LocalPlayer.ChangeMoveType(RoomRoleMoveType.Walk);
                        LocalPlayer.SetPlayerRun(false);
                    }
                }

                // A flying asker leaves the passenger without a mount, so the passenger is sent to
                // the crash-landing point.
                if (player.player.IsInFlight && otherPlayer != null)
                {
                    PlayerCrashLanding(otherPlayer.roleId);
                }
                
                if (CheckIsInSwimArea(RoomRoot.TransformPoint(player.roomPlayer.spwanPosition)))
                {
                    player.player.IsInFlight = false;
                    EnterSwimmingState(player);

                    if (otherPlayer != null)
                    {
                        otherPlayer.player.transform.position = RoomRoot.TransformPoint(player.roomPlayer.spwanPosition);
                        otherPlayer.player.IsInFlight = false;
                        EnterSwimmingState(otherPlayer);
                    }
                }
            }
            else if (_babyCards.ContainsKey(cardId))
            {
                if (player == null)
                {
                    Debug.LogWarning("终止宝宝动作卡失败.找不到动作发起者:" + askerId);
                    return;
                }

                BabyControl.StopBabyAnimCard(askerId, _babyCards[cardId]);

                if (askerId == LocalPlayer.roleId || recvId == LocalPlayer.roleId)
                {
                    Messenger.Broadcast(MessengerEventDef.RefreshPlayerActionState);
                }

                if (CheckIsInSwimArea(RoomRoot.TransformPoint(player.roomPlayer.spwanPosition)))
                {
                    EnterSwimmingState(player);
                }
            }
        }

        /// <summary>
        /// 进入游泳状态
        /// </summary>
        /// <param name="player"></param>
        protected virtual void EnterSwimmingState(RoomPlayer player)
        {
        }

        /// <summary>
        /// 退出游泳状态
        /// </summary>
        /// <param name="player"></param>
        protected virtual void ExitSwimmingState(RoomPlayer player)
        {
        }

        #endregion

        #region 泳池（飞行未实装）
        /// <summary>
        /// Flight changes for the local player go through the shared flight path.
        /// </summary>
        protected virtual void OnChangeSelfFlightState(bool isFlight, Vector3 landingPos)
        {
            if (LocalPlayer != null)
            {
                ChangeFlightStateByAnimCardPlayer(LocalPlayer.roleId, isFlight, landingPos);    
            }

        }

        /// <summary>
        /// Remote flight changes use the same path as the local player.
        /// </summary>
        protected virtual void OnChangeOtherPlayerFlightState(uint roleID, bool isFlight, Vector3 landingPos)
        {
            ChangeFlightStateByAnimCardPlayer(roleID, isFlight, landingPos);
        }

        /// <summary>
        /// Switches a player into or out of flight, with landingPos in RoomRoot space. It does
        /// nothing until characters are loaded, so flight during the first load is applied later by
        /// InitCharacterRoomStatus. On takeoff the baby is removed, the spirit rests, the shadow
        /// hides and the local UI switches. The card partner receives the same takeoff preparation,
        /// but not ChangeFlightState.
        /// </summary>
        private void ChangeFlightStateByAnimCardPlayer(uint roleID, bool isFlight, Vector3 landingPos)
        {
            if (!IsLoadCharacterComplete)
            {
                return;
            }

            RoomPlayer player = GetRoomPlayer(roleID);
            if (player != null)
            {
                if (isFlight)
                {
                    if (player.roomPlayer.IsCarryBaby)
                    {
                        BabyControl.RemoveOneBaby(roleID);
                    }

                    player.player.SpiritRest();

                    if (player.player.ShadowObj != null)
                    {
                        player.player.ShadowObj.SetActive(false);
                    }

                    if (roleID == LocalPlayer.roleId)
                    {
                        Messenger<bool>.Broadcast(ClientRoom.str_ChangeFlightStateUI, true);

                    }
                }

                // Converted to world space here; callers pass room-local coordinates.
                player.ChangeFlightState(isFlight, RoomRoot.TransformPoint(landingPos));
            }

            uint otherPlayerId = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetUseAnimCardRecvID(roleID);

            // No partner, or the player is their own receiver, ends the call.
            if (otherPlayerId == 0 || otherPlayerId == roleID)
            {
                return;
            }

            RoomPlayer otherPlayer = GetRoomPlayer(otherPlayerId);
            if (otherPlayer == null)
            {
                return;
            }
            // On landing the partner gets no extra handling here.
            if (!isFlight)
            {
                return;
            }

            if (otherPlayer.roomPlayer.IsCarryBaby)
            {
                BabyControl.RemoveOneBaby(otherPlayerId);
            }

            otherPlayer.player.SpiritRest();

            if (otherPlayer.player.ShadowObj != null)
            {
                otherPlayer.player.ShadowObj.SetActive(false);
            }

            if (otherPlayerId == LocalPlayer.roleId)
            {
                Messenger<bool>.Broadcast(ClientRoom.str_ChangeFlightStateUI, true);
            }
        }

        /// <summary>
        /// 飞行降落
        /// </summary>
        private void OnPlayAnimLanding(uint landingRoleID)
        {
            RoomPlayer roomPlayer = GetRoomPlayer(landingRoleID);
            if (roomPlayer != null)
            {
                if (roomPlayer.roomPlayer.IsCarryBaby)
                {
                    BabyControl.InitOneBaby(roomPlayer);
                }
                roomPlayer.LeadingSpirit();
                roomPlayer.player.ShadowObj.SetActive(true);

                if (landingRoleID == LocalPlayer.roleId)
                {
                    Messenger<bool>.Broadcast(ClientRoom.str_ChangeFlightStateUI, false);

                    Vector3 worldPos = RoomRoot.TransformPoint(roomPlayer.roomPlayer.spwanPosition);
                    SelfPlayerSyncPosition(worldPos);
                }
            }
        }

        /// <summary>
        /// 降落结束
        /// </summary>
        private void OnPlayerLandingOver(uint landingRoleID)
        {
            RoomPlayer roomPlayer = GetRoomPlayer(landingRoleID);
            if (roomPlayer != null)
            {
                if (roomPlayer.roomPlayer.IsCarryBaby)
                {
                    BabyControl.InitOneBaby(roomPlayer);
                }
                roomPlayer.LeadingSpirit();
                roomPlayer.player.ShadowObj.SetActive(true);

                if (landingRoleID == LocalPlayer.roleId)
                {
                    Messenger<bool>.Broadcast(ClientRoom.str_ChangeFlightStateUI, false);
                }

                Vector3 worldPos = RoomRoot.TransformPoint(roomPlayer.roomPlayer.spwanPosition);
                roomPlayer.MoveTo(worldPos);
                if (roomPlayer.roleId == LocalPlayer.roleId)
                {
                    SelfPlayerSyncPosition(worldPos);
                }

                uint otherPlayerId = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetUseAnimCardRecvID(landingRoleID);
                if (otherPlayerId != 0 && otherPlayerId != landingRoleID)
                {
                    RoomPlayer otherPlayer = GetRoomPlayer(otherPlayerId);
                    if (otherPlayer != null)
                    {
                        if (otherPlayer.roomPlayer.IsCarryBaby)
                        {
                            BabyControl.InitOneBaby(otherPlayer);
                        }
                        otherPlayer.LeadingSpirit();
                        otherPlayer.player.ShadowObj.SetActive(true);
                    }

                    if (otherPlayerId == LocalPlayer.roleId)
                    {
                        Messenger<bool>.Broadcast(ClientRoom.str_ChangeFlightStateUI, false);
                    }
                }
            }
        }

        /// <summary>
        /// Teleports the player to the stage's crash point, stores it as the new spawn position,
        /// and lands them there. It does nothing when the player is unknown or the stage has no
        /// crash point.
        /// </summary>
        private void PlayerCrashLanding(uint roleID)
        {
            RoomPlayer player = GetRoomPlayer(roleID);

            if (player != null && _crashLandingPos != null)
            {
                player.player.transform.localPosition = _crashLandingPos.localPosition;
                player.roomPlayer.spwanPosition = _crashLandingPos.localPosition;
                ChangeFlightStateByAnimCardPlayer(roleID, false, _crashLandingPos.localPosition);
            }
        }

        #endregion

        #region 其他

        /// <summary>
        /// 激活指定角色
        /// </summary>
        public void PlayerActive(bool value)
        {
            LocalPlayer.SetPlayerActive(value);
            foreach (var remote in remotePlayers)
            {
                remote.Value.player.gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// 设置其他玩家显示状态
        /// </summary>
        /// <param name="isShow"></param>
        protected void SetRoomOtherPlayerShow(bool isShow, bool isHideSelf = false)
        {
            for (int i = 0; i < listRemotePlayers.Count; i++)
            {
                listRemotePlayers[i].SetPlayerShow(isShow, isShow);
            }

            if (listRemotePlayers.Find((x => x.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)) == null)
            {
                if (LocalPlayer != null)
                {
                    LocalPlayer.SetPlayerShow(!isHideSelf, isShow);
                }
            }
        }

        public virtual void SetPlayerReadyEffectState(RoleRoomState state, RoomPlayerData playerInfo)
        {
        }

        #endregion

        #region 情侣装

        /// <summary>
        /// Partner distance below which the ring effect shows; OnClickRay also uses it as the
        /// stand-off distance when walking up to a target.
        /// </summary>
        private const float CoupleDis = 1.5f;
        /// <summary>
        /// Couple pairs whose ring effect is checked every LateUpdate.
        /// </summary>
        private readonly List<AllCoupleInfo> _couplePlayer = new List<AllCoupleInfo>();
        /// <summary>
        /// Ring effect assets keyed by effect id: loaded once on first need and destroyed in
        /// Dispose.
        /// </summary>
        private readonly Dictionary<uint, EffectAssetItem> _dicEffectAsset = new Dictionary<uint, EffectAssetItem>();//特效资源Dic

        /// <summary>
        /// 增加情侣角色
        /// 加入情侣角色列表
        /// 非加载过程中直接调用
        /// </summary>
        /// <param name="roomPlayer"></param>
        protected virtual void LoadNewEnterPlayerComplete(RoomPlayer roomPlayer)
        {
            if (roomPlayer == null || roomPlayer.roomPlayer.m_nCouplePairID == 0)
            {
                return;
            }

            if (LocalPlayer != null && roomPlayer.roomPlayer.m_nCouplePairID == LocalPlayer.roomPlayer.m_nCouplePairID
                && LocalPlayer.roomPlayer.m_nRingEffectID != 0)
            {
                _couplePlayer.Add(new AllCoupleInfo(roomPlayer, LocalPlayer));
                return;
            }

            for (int j = 0, len = listRemotePlayers.Count; j < len; j++)
            {
                if (roomPlayer.roleId != listRemotePlayers[j].roleId && roomPlayer.roomPlayer.m_nCouplePairID == listRemotePlayers[j].roomPlayer.m_nCouplePairID)
                {
                    if (roomPlayer.roomPlayer.m_nRingEffectID != 0)
                    {
                        _couplePlayer.Add(new AllCoupleInfo(listRemotePlayers[j], roomPlayer));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 展示情侣特效
        /// </summary>
        /// <param name="coupleInfo"></param>
        private void ShowRingEffects(AllCoupleInfo coupleInfo)
        {
            if (coupleInfo.GetEffectId() == 0)
            {
                return;
            }

            //加载ring特效资源
            if (!_dicEffectAsset.ContainsKey(coupleInfo.GetEffectId()))
            {
                EffectAssetItem temp = new EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI_Ring, Config_t_marry_ring_effect.Singleton.configDic[coupleInfo.GetEffectId()].f_EffectResource);
                _dicEffectAsset.Add(coupleInfo.effectId, temp);
                temp.Load();
            }

            if (coupleInfo.obj != null)
            {
                coupleInfo.IsShowEffect(true);
                coupleInfo.EffectPos();
            }
            else
            {
                if (!_dicEffectAsset.ContainsKey(coupleInfo.effectId) || !_dicEffectAsset[coupleInfo.effectId].IsLoadComplete)
                {
                    return;
                }

                coupleInfo.obj = (GameObject)UnityEngine.Object.Instantiate(_dicEffectAsset[coupleInfo.effectId].Prefab);
                coupleInfo.IsShowEffect(true);
                // Parented under RoomRoot at unit scale before EffectPos places it between the
                // partners.
                coupleInfo.obj.transform.parent = this.RoomRoot;
                coupleInfo.obj.transform.localScale = Vector3.one;
                coupleInfo.EffectPos();
            }
        }

        /// <summary>
        /// 戒指功能
        /// </summary>
        /// <param name="roldId"></param>
        /// <param name="effectId"></param>
        private void UpdateEquipedRingEffect(uint roldId, uint effectId)
        {
            foreach (var roomPlayer in remotePlayers)
            {
                if (roomPlayer.Value.roleId == roldId)
                {
                    roomPlayer.Value.roomPlayer.m_nRingEffectID = (byte)effectId;
                }
            }

            int rmIndex = -1;
            for (int j = 0, len = _couplePlayer.Count; j < len; j++)
            {
                if (_couplePlayer[j].IsCouple(roldId) && effectId == 0)
                {
                    rmIndex = j;
                }
            }

            if (rmIndex >= 0)
            {
                if (_couplePlayer[rmIndex].obj != null)
                {
                    _couplePlayer[rmIndex].obj.SetActive(false);
                }
                _couplePlayer.RemoveAt(rmIndex);
            }
        }

        /// <summary>
        /// 戒指功能
        /// </summary>
        /// <param name="roldId"></param>
        /// <param name="ringId"></param>
        private void UpdateEquipedRing(uint roldId, uint ringId)
        {
            foreach (var roomPlayer in listRemotePlayers)
            {
                if (roomPlayer.roomPlayer.roleId == roldId && ringId == 0)
                {
                    roomPlayer.ShowTopUI(0, IsWaitRoom());
                }
            }

            for (int i = 0, len = _couplePlayer.Count; i < len; i++)
            {
                if (_couplePlayer[i].IsCouple(roldId) && ringId == 0)
                {
                    _couplePlayer[i].role1.ShowTopUI(0, IsWaitRoom());
                    _couplePlayer[i].role2.ShowTopUI(0, IsWaitRoom());
                    return;
                }
            }
        }

        /// <summary>
        /// 通知角色使用了戒指
        /// </summary>
        /// <param name="effectId"></param>
        private void RingNotifyEquipEffect(uint effectId)
        {
            LocalPlayer.roomPlayer.m_nRingEffectID = (byte)effectId;
        }

        /// <summary>
        /// 增加情侣角色特效
        /// </summary>
        /// <param name="coupleInfo"></param>
        private void CountPartnerDis(AllCoupleInfo coupleInfo)
        {
            if (coupleInfo.CoupleDis() < CoupleDis)
            {
                ShowRingEffects(coupleInfo);
            }
            else
            {
                coupleInfo.IsShowEffect(false);
            }
        }

        #endregion

        #region BSPTree

        /// <summary>
        /// Adds a BSPTree component to every mesh collider in the stage whose object is on the
        /// obstacle, ground or swim layer.
        /// </summary>
        private void SetBSPTree()
        {
            MeshCollider[] meshColliders = StageObject.GetComponentsInChildren<MeshCollider>();

            int layerMask = 1 << (int)CameraLayer.Obstacles | 1 << (int)CameraLayer.Ground | 1 << (int)CameraLayer.Swim;

            foreach (var meshCollider in meshColliders)
            {
                if (meshCollider.gameObject.layer.IsInLayerMask(layerMask))
                {
                    meshCollider.gameObject.AddComponent<BSPTree>();
                }
            }
        }

        /// <summary>
        /// Tags the chair container's children that sit on the Feedback layer, so OnClickRay sends
        /// clicks on them to CheckClickChair.
        /// </summary>
        public virtual void SetChairTag()
        {
            Transform chairs = StageObject.transform.Find(TagName.ChairName);
            if (chairs != null)
            {
                int chairLayer = (int)Common.CameraLayer.Feedback;
                foreach (Transform chair in chairs)
                {
                    if (chair.gameObject.layer == chairLayer)
                    {
                        chair.tag = TagName.ChairName;
                    }
                }
            }
        }

        #endregion

        #region Update
        /// <summary>
        /// 子类如需重写，必须调用此方法
        /// </summary>
        public virtual void Update()
        {
            if (LocalPlayer != null)
            {
                LocalPlayer.Update();
            }

            for (int i = 0, len = listRemotePlayers.Count; i < len; i++)
            {
                listRemotePlayers[i].Update();
            }

            if (BabyControl != null)
            {
                BabyControl.Update();
            }

            if (!JoyStick.isUsingJoyStick)
            {
                if (playerVerticalMoveType != eVerticalMoveType.None)
                {
                    ControlModelMove(0f, false);
                }
            }
        }

        /// <summary>
        /// 子类如需重写，必须调用此方法
        /// </summary>
        public virtual void LateUpdate()
        {
            if (LocalPlayer != null)
            {
                LocalPlayer.LateUpdate();
                for (int i = 0, len = _couplePlayer.Count; i < len; i++)
                {
                    CountPartnerDis(_couplePlayer[i]);
                }
            }

            for (int i = 0, len = listRemotePlayers.Count; i < len; i++)
            {
                listRemotePlayers[i].LateUpdate();
            }

            if (BabyControl != null)
            {
                BabyControl.LateUpdate();
            }

        }

        /// <summary>
        /// 仅调试
        /// </summary>
        public virtual void OnGUI()
        {
        }


        /// <summary>
        /// 清理
        /// </summary>
        public virtual void Dispose()
        {
            DisposeMessage();
            Mono.StopAllCoroutines();
            UICoroutine.uiCoroutine.StopAllCoroutines();
            BabyControl.Destory();
            foreach (var key in dicChairData.Keys)
            {
                // Destroys the materials stored for chair highlighting.
                UnityEngine.Object.Destroy(dicChairData[key].instanceMat);
            }
            dicChairData.Clear();


            if (_couplePlayer.Count > 0)
            {
                foreach (var couplePair in _couplePlayer)
                {
                    couplePair.Dispose();
                }
            }

            _couplePlayer.Clear();

            foreach (var res in _dicEffectAsset)
            {
                res.Value.Destroy();
            }

            _dicEffectAsset.Clear();

            if (IsRegMsg)
            {
                RemoveMessage();
            }

      
            if (SmallMaskAsset != null)
            {
                SmallMaskAsset.Destroy();
            }

            if (BigMaskAsset != null)
            {
                BigMaskAsset.Destroy();
            }

            if (LightObject != null)
            {
                UnityEngine.Object.DestroyImmediate(this.LightObject);
            }

            if (ClickEffectAsset != null)
            {
                UnityEngine.Object.Destroy(IndicatorObject);
                ClickEffectAsset.Destroy();
                ClickEffectAsset = null;
            }
            if (LocalPlayer != null)
            {
                LocalPlayer.Dispose();
                LocalPlayer = null;
            }
            for (int i = 0; i < listRemotePlayers.Count; i++)
            {
                listRemotePlayers[i].Dispose();
            }

            listRemotePlayers.Clear();
            // Raised after the clear, so listeners see an empty list.
            ListenRemotePlayers?.Invoke();
            remotePlayers.Clear();

            foreach (var res in _loadingPlayers)
            {
                res.Value.Dispose();
            }

            _loadingPlayers.Clear();

            if (StageAsset != null)
            {
                UnityEngine.Object.Destroy(StageObject);
                StageAsset.Destroy();
                StageAsset = null;
            }


            foreach (var item in _animationCards)
            {
                item.Value.Destroy();
            }

            _animationCards.Clear();

            foreach (var item in _vehicleCards)
            {
                item.Value.Destroy();
            }
            cardDic.Clear();

            _vehicleCards.Clear();

            foreach (var item in _babyCards)
            {
                item.Value.Destroy();
            }

            _babyCards.Clear();
            // 清除对象池
            CSingleton<RoomTrackPool>.Singleton.ClearPool();


            JoyStick.Ev_JsCont -= ControlModel;
            IsInRoom = false;

            AppInterface.GUIModule.BillboardUI.HideSpiritBubble();
            Messenger.Broadcast(MessengerEventDef.BeginQuitRoom);
        }

        /// <summary>
        /// 是否等待房间
        /// </summary>
        /// <returns></returns>
        private bool IsWaitRoom()
        {
            return AppInterface.RoomModule.GetRoom().EModel == eRoomModel.Waite;
        }

        #endregion

        #region 设置类

        public eRoomModel EModel { get; private set; }

        /// <summary>
        /// Room models where players may run; any other model returns false.
        /// </summary>
        public bool CanRun
        {
            get
            {
                switch (EModel)
                {
                    case eRoomModel.DanceGroup:
                    case eRoomModel.SpiritCity:
                    case eRoomModel.IdolNoticeRoom:
                    case eRoomModel.IdolPlayoffRoom:
                    case eRoomModel.Japan:
                    case eRoomModel.Hawaii:
                    case eRoomModel.PartyRoom:
                    case eRoomModel.Guide_SpiritCity:
                    case eRoomModel.CourtyardExternal:
                    case eRoomModel.CourtyardInternal:
                    case eRoomModel.DreamIsLand:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// True only in the dance-ball room and its waiting room.
        /// </summary>
        public bool isIgnoreMoveType
        {
            get
            {
                return EModel == eRoomModel.DanceBallRoom ||
                       EModel == eRoomModel.DanceBallWaitRoom;
            }
        }

        public RoomParam RoomParam { get; protected set; }

        /// <summary>
        /// Static flag shared by all rooms: set by Start, cleared by Dispose.
        /// </summary>
        public static bool IsInRoom = false;

        /// <summary>
        /// Static, so the value is shared by all rooms.
        /// </summary>
        private static bool isCanMove = true;

        public static bool IsCanMove
        {
            get
            {
                return isCanMove;
            }

            set
            {
                isCanMove = value;
            }
        }

        /// <summary>
        /// Hook; the base treats nobody as a room dancer, which BabyChangeCloths receives.
        /// </summary>
        public virtual bool IsRoomDancer(uint roleID)
        {
            return false;
        }

        #endregion

        #region 点击事件

        /// <summary>
        /// Hook; the base has no swim area, so card-stop swim branches never fire here.
        /// </summary>
        protected virtual bool CheckIsInSwimArea(Vector3 pos)
        {
            return false;
        }

        /// <summary>
        /// Routes a screen-ray click. It is ignored while the local player cannot move, flies, or
        /// uses the joystick; the ray reaches 500 units against HitLayerMask. At sea only nearby
        /// feedback objects respond. Otherwise characters open spirit, baby or player menus;
        /// feedback objects lead to chair clicks, standing up, walking closer or feedback; ground
        /// and swim clear chair highlights and start an auto-move.
        /// </summary>
        protected virtual void OnClickRay(Ray ray)
        {
            if (!LocalPlayer.player.CanMove() || LocalPlayer.player.IsInFlight)
            {
                return;
            }

            if (JoyStick.isUsingJoyStick)
            {
                return;
            }

            //检测点击的对象
            if (Physics.Raycast(ray.origin, ray.direction, out RaycastHit hit, 500, HitLayerMask))
            {
                GameObject hitGameObject = hit.transform.gameObject;

                CameraLayer hitLayer = (CameraLayer)hitGameObject.layer;

                if (LocalPlayer.player.IsInSea)
                {
                    if (hitLayer == CameraLayer.Feedback)
                    {
                        // At sea, feedback objects react only within 2 units.
                        if (Vector3.Distance(LocalPlayer.player.transform.position, hit.transform.position) <= 2f)
                        {
                            CheckHitFeedback(hitGameObject);
                        }
                    }
                    return;
                }

                switch (hitLayer)
                {
                    case CameraLayer.Character:
                    {
                        if (isEnterPlanting)
                        {
                            return;
                        }

                        //神灵可以点击 但不可以使其自动寻路
                        if (hitGameObject.name.Equals(TagName.SelfSpirit))
                        {
                            OnClickSelfSpiritMode();
                            return;
                        }

                        if (hitGameObject.name.Equals(TagName.SelfBaby))
                        {
                            OpenRoomBabyQuickActionWnd();
                            return;
                        }
                        // Own spirit and baby are handled above, so other Character-layer objects
                        // are named by role id, as the loaders name them; a non-numeric name makes
                        // uint.Parse throw.
                        uint hitRoleId = uint.Parse(hitGameObject.name);

                        RoomPlayerData roomPlayerData = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(hitRoleId);

                        if (roomPlayerData == null)
                        {
                            return;
                        }

                        UIManager.ShowUISync(UIFlag.ui_quick_action, roomPlayerData);
                    }
                    break;
                    case CameraLayer.Feedback:
                    {
                        if (hitGameObject.CompareTag(TagName.Model))
                        {
                            CheckClickChair(hit.transform);
                            break;
                        }
                        if (hitGameObject.CompareTag(TagName.ChairName))
                        {
                            CheckClickChair(hit.transform);
                            break;
                        }
                        // A seated player's click on other feedback objects only stands up.
                        if (LocalPlayer.IsSitDownIng)
                        {
                            LocalPlayer.SendMsgStandUp();
                            break;
                        }
                        // 距离较远 直接走到打招呼目标点
                        if (Vector3.Distance(LocalPlayer.player.transform.position, hit.transform.position) > 2)
                        {
                            // Walks to a point CoupleDis short of the target, on the side facing
                            // the player, at the player's height. Example: target (0,0,0) and
                            // player (4,0,0) give (1.5,0,0).
                            Vector3 shakeTarget = hit.transform.position +
                                                  (LocalPlayer.player.transform.position - hit.transform.position)
                                                  .normalized * CoupleDis;
                            shakeTarget.y = LocalPlayer.player.transform.position.y;
                            if (LocalPlayer.MoveTo(shakeTarget))
                            {
                                SelfPlayerSyncPosition(shakeTarget);
                            }

                        }
                        else
                        {
                            CheckHitFeedback(hitGameObject);
                        }
                        break;
                    }
                    case CameraLayer.Ground:
                    case CameraLayer.Swim:
                    {
                        // Clicking the floor clears chair highlights before walking.
                        ResetChairShader();
                        AutoMoveToTargetPos(hit);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Click-to-move on ground. While begging nothing happens; a seated player only stands up.
        /// Otherwise the player walks to the hit point, and the synced position is the hit point
        /// unless the planned path starts with an off-mesh link. The click marker is then restarted
        /// at the hit point.
        /// </summary>
        public virtual void AutoMoveToTargetPos(RaycastHit hitInfo)
        {
            if (LocalPlayer.player.IsBeggingAction)
            {
                return;
            }
            var tempVector = hitInfo.point;

            if (LocalPlayer.player.IsSitDownIng)
            {
                LocalPlayer.SendMsgStandUp();
            }
            else
            {
                //寻路遇到链接点 消除链接点的对于寻路方向的影响
                UnityEngine.AI.NavMeshPath path = new UnityEngine.AI.NavMeshPath();
                // Area mask 1 plans over the first nav area only, unlike the chair path, which
                // uses all areas.
                if (UnityEngine.AI.NavMesh.CalculatePath(LocalPlayer.player.transform.position, hitInfo.point, 1, path))
                {
                    #region 解决自动寻路拐弯过急  安卓对move方法处也会拐弯过急
                    LocalPlayer.agent.enabled = true;
                    LocalPlayer.agent.SetPath(path);
                    if (LocalPlayer.agent.nextOffMeshLinkData.activated)
                    {
                        if (LocalPlayer.player.IsInHotSpring)
                        {
                            // In the hot spring the synced position is the link's far end,
                            // elsewhere its near end, while the local move still targets the hit
                            // point.
                            tempVector = LocalPlayer.agent.nextOffMeshLinkData.endPos;
                        }
                        else
                        {
                            tempVector = LocalPlayer.agent.nextOffMeshLinkData.startPos;
                        }
                    }

                    LocalPlayer.agent.ResetPath();
                    #endregion
                }

                if (LocalPlayer.MoveTo(hitInfo.point))
                {
                    SelfPlayerSyncPosition(tempVector);
                }
            }

            IndicatorObject.transform.position = hitInfo.point;
            if (IndicatorObject.activeSelf)
            {
                // Deactivating first restarts the marker's effect if it was still showing.
                IndicatorObject.SetActive(false);//重置特效  为了重置动画
            }
            IndicatorObject.SetActive(true);
        }

        /// <summary>
        /// Clicking one's own spirit always plays its bubble and adds a random action unless a
        /// spirit skill is active.
        /// </summary>
        protected virtual void OnClickSelfSpiritMode()
        {
            if (LocalPlayer != null && LocalPlayer.player.CurrSpirit != null)
            {
                LocalPlayer.player.CurrSpirit.PlayBubbleEffect();
                if (!CSingleton<ClientSpirit>.Singleton.LeadingSpirit.isUseSkill)
                {
                    LocalPlayer.player.CurrSpirit.PlayeRandomActionAnim();
                }
            }
        }

        /// <summary>
        /// Hook; the base does nothing.
        /// </summary>
        protected virtual void OnClickHomeSpiritMode()
        {

        }

        /// <summary>
        /// Hook for clicks on feedback objects; the base handles nothing and returns false.
        /// </summary>
        protected virtual bool CheckHitFeedback(GameObject hitObj)
        {
            return false;
        }

        #endregion

        #region 事件

        /// <summary>
        /// 1201 服务器要求检测
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckIsInRoom()
        {
            if (AppInterface.RoomModule.GetRoom() != null)
            {
                if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo == null || !CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ERoomQuitType_HostKick"));
                    AppInterface.RoomModule.QuitRoom();
                    CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// After a quick purchase, asks whether to use the card; OK uses it for the stored role,
        /// Cancel does nothing. A param of another type becomes null through the as cast.
        /// </summary>
        protected virtual void OnQuickBuyAndUseActionCard(object param)
        {
            if (param != null)
            {
                var uiCardExtend = param as Modules.UI.UI_ActionCardWnd.QuickUseACardExtend;
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("已购买，是否直接使用？"),
                    () =>
                    {
                        UI_ActionCardWnd.JudgeUseCard(uiCardExtend.roleID, uiCardExtend.cardConfig);
                        uiCardExtend = null;
                    },
                    () =>
                    {
                    });
            }
        }

        #endregion

        #region 异步加载

        /// <summary>
        /// Full load with progress: stage, other assets, characters, message registration and
        /// status replay, baby loads, UI, then entry. The loading window steps up at fixed frame
        /// counts in each wait, e.g. the stage wait shows 25 at frame 120 and 30 at frame 300, and
        /// room membership is checked before characters, after them and after UI.
        /// </summary>
        protected IEnumerator AsyncLoadRoom()
        {
            int frameCount = 0;
            UIManager.CleanAllWnd();
            UIMessageMgr.ShowLoadingWnd(20, true);
            _isLoadStageComplete = false;
            // The base LoadStage sets its flag at once, so the wait loop is skipped unless a
            // subclass loads asynchronously and later calls LoadStageComplete.
            LoadStage();
            while (!_isLoadStageComplete)
            {
                frameCount++;
                if (frameCount == 120)
                {
                    UIMessageMgr.ShowLoadingWnd(25, true);
                }
                else if (frameCount == 300)
                {
                    UIMessageMgr.ShowLoadingWnd(30, true);
                }

                yield return null;
            }
            AppInterface.GUIModule.DestroyWorldMap();
            UIMessageMgr.ShowLoadingWnd(40, true);
            IsLoadOtherComplete = false;
            LoadOther();
            frameCount = 0;
            while (!IsLoadOtherComplete)
            {
                frameCount++;
                if (frameCount == 60)
                {
                    UIMessageMgr.ShowLoadingWnd(43, true);
                }
                else if (frameCount == 120)
                {
                    UIMessageMgr.ShowLoadingWnd(45, true);
                }
                else if (frameCount == 180)
                {
                    UIMessageMgr.ShowLoadingWnd(47, true);
                }
                else if (frameCount == 300)
                {
                    UIMessageMgr.ShowLoadingWnd(49, true);
                }
                yield return null;
            }
            UIMessageMgr.ShowLoadingWnd(50, true);
            IsLoadCharacterComplete = false;
            if (!CheckIsInRoom())
            {
                yield break;
            }
            LoadCharacter();
            frameCount = 0;
            while (!IsLoadCharacterComplete)
            {
                frameCount++;
                if (frameCount == 60)
                {
                    UIMessageMgr.ShowLoadingWnd(55, true);
                }
                else if (frameCount == 120)
                {
                    UIMessageMgr.ShowLoadingWnd(60, true);
                }
                else if (frameCount == 300)
                {
                    UIMessageMgr.ShowLoadingWnd(65, true);
                }
                else if (frameCount == 500)
                {
                    UIMessageMgr.ShowLoadingWnd(70, true);
                }

                yield return null;
            }

            if (!CheckIsInRoom())
            {
                yield break;
            }

            // Listeners are attached only now, after characters exist, and InitCharacterRoomStatus
            // then replays the states players already had.
            RegisterMessage();
            InitCharacterRoomStatus();

            // Babies started by character setup must finish before the UI phase.
            while (BabyControl.isLoading)
            {
                yield return null;
            }

            UIMessageMgr.ShowLoadingWnd(80, true);
            IsLoadUIComplete = false;

            LoadUI();

            while (!IsLoadUIComplete)
            {
                yield return null;
            }

            if (!CheckIsInRoom())
            {
                yield break;
            }

            UIMessageMgr.ShowLoadingWnd(100, true);
            BeginEnterRoom();
            yield return 0;
        }

        /// <summary>
        /// Same phases without progress reporting; windows are cleared after the stage rather than
        /// before it, and the loading window is hidden at the end.
        /// </summary>
        protected IEnumerator AsyncLoadRoomNoLoadUI()
        {
            _isLoadStageComplete = false;
            LoadStage();
            while (!_isLoadStageComplete)
            {
                yield return null;
            }
            UIManager.CleanAllWnd();
            AppInterface.GUIModule.DestroyWorldMap();
            IsLoadOtherComplete = false;
            LoadOther();
            while (!IsLoadOtherComplete)
            {
                yield return null;
            }
            IsLoadCharacterComplete = false;
            if (!CheckIsInRoom())
            {
                yield break;
            }
            LoadCharacter();
            while (!IsLoadCharacterComplete)
            {
                yield return null;
            }

            if (!CheckIsInRoom())
            {
                yield break;
            }

            RegisterMessage();
            InitCharacterRoomStatus();

            while (BabyControl.isLoading)
            {
                yield return null;
            }

            IsLoadUIComplete = false;

            LoadUI();

            while (!IsLoadUIComplete)
            {
                yield return null;
            }

            if (!CheckIsInRoom())
            {
                yield break;
            }
            UIMessageMgr.HideLoadingWnd();
            BeginEnterRoom();
            yield return 0;
        }

        /// <summary>
        /// Hook; the base has no stage to load, so the phase completes at once.
        /// </summary>
        protected virtual void LoadStage()
        {
            _isLoadStageComplete = true;
        }

        protected virtual void LoadStageComplete()
        {
            _isLoadStageComplete = true;
        }

        /// <summary>
        /// Stage post-processing that needs a stage object: chair tags, BSP trees and the
        /// crash-landing point.
        /// </summary>
        protected virtual void SetStageCell()
        {
            if (StageObject == null)
            {
                return;
            }

            SetChairTag();
            SetBSPTree();
            _crashLandingPos = StageObject.transform.Find("CrashLandingPos");
        }

        /// <summary>
        /// Hook; the base has nothing extra to load.
        /// </summary>
        protected virtual void LoadOther()
        {
            IsLoadOtherComplete = true;
        }

        protected virtual void LoadOtherComplete()
        {
            IsLoadOtherComplete = true;
        }

        /// <summary>
        /// Starts one batch for the whole room with isInitComplete false, so loaded players stay in
        /// _loadingPlayers until LoadCharacterComplete files them.
        /// </summary>
        protected virtual void LoadCharacter()
        {
            List<RoomPlayerData> allPlayers = GetAllRoomPlayers();
            DancerLoadCount = 0;
            DancerTotalCount = 1;
            Mono.StartCoroutine(LoadEnterPlayer(allPlayers, false, LoadCharacterComplete));
        }

        /// <summary>
        /// Finishes the initial character load. Loaded players still in the room move to the remote
        /// tables; those not yet loaded are collected; couples are paired; players who left are
        /// removed. If anyone is missing, another batch runs with this same callback; only when
        /// none remain are the load flag set and the local and remote players placed and restored.
        /// </summary>
        protected virtual void LoadCharacterComplete()
        {
            DancerLoadCount++;
            if (DancerLoadCount != DancerTotalCount)
            {
                return;
            }

            // The local player was also registered while loading, but it is filed as LocalPlayer,
            // not as a remote.
            if (_loadingPlayers.ContainsKey(LocalPlayer.roleId))
            {
                _loadingPlayers.Remove(LocalPlayer.roleId);
            }

            List<RoomPlayerData> allPlayers = GetAllRoomPlayers();
            List<RoomPlayerData> unloadedPlayers = new List<RoomPlayerData>();
            foreach (RoomPlayerData playerData in allPlayers)
            {
                uint roleId = playerData.roleId;
                if (!remotePlayers.ContainsKey(roleId) && roleId != LocalPlayer.roleId)
                {
                    if (_loadingPlayers.ContainsKey(roleId) && !remotePlayers.ContainsKey(roleId))
                    {
                        listRemotePlayers.Add(_loadingPlayers[roleId]);
                        ListenRemotePlayers?.Invoke();
                        remotePlayers.Add(roleId, _loadingPlayers[roleId]);
                        _loadingPlayers.Remove(roleId);
                    }
                    else
                    {
                        // Includes players who joined during loading and have no finished model.
                        unloadedPlayers.Add(playerData);
                    }
                }
            }

            //检查情侣
            foreach (RoomPlayer remote in listRemotePlayers)
            {
                if (LocalPlayer.roomPlayer.m_nCouplePairID == 0)
                {
                    break;
                }

                // Pairs the local player with the first remote sharing its pair id, provided the
                // local ring effect is set.
                if (LocalPlayer.roomPlayer.m_nCouplePairID == remote.roomPlayer.m_nCouplePairID && LocalPlayer.roomPlayer.m_nRingEffectID != 0)
                {
                    _couplePlayer.Add(new AllCoupleInfo(remote, LocalPlayer));
                    break;
                }
            }

            // Example: [A pair 7 effect 0, B pair 7 effect 3] pairs A with B because B's effect is
            // non-zero; each i takes only its first match.
            for (int i = 0; i < listRemotePlayers.Count - 1; i++)
            {
                for (int j = i + 1; j < listRemotePlayers.Count; j++)
                {
                    if (listRemotePlayers[i].roomPlayer.m_nCouplePairID != 0
                        && listRemotePlayers[i].roomPlayer.m_nCouplePairID == listRemotePlayers[j].roomPlayer.m_nCouplePairID
                        && listRemotePlayers[j].roomPlayer.m_nRingEffectID != 0)
                    {
                        _couplePlayer.Add(new AllCoupleInfo(listRemotePlayers[i], listRemotePlayers[j]));
                        break;
                    }
                }
            }

            //加载期间已离开的角色
            List<uint> quitPlayers = new List<uint>();
            foreach (RoomPlayer roomPlayer in listRemotePlayers)
            {
                // Remote players missing from the fresh room list left during loading and go
                // through OnQuitPlayer.
                if (allPlayers.FindIndex(data => data.roleId == roomPlayer.roleId) < 0)
                {
                    quitPlayers.Add(roomPlayer.roleId);
                }
            }

            // Anything still in the loading table now belongs to nobody and is disposed.
            foreach (var loading in _loadingPlayers)
            {
                loading.Value.Dispose();
            }

            _loadingPlayers.Clear();

            foreach (uint roleId in quitPlayers)
            {
                OnQuitPlayer(roleId);
            }

            //加载期间新进入的角色
            if (unloadedPlayers.Count > 0)
            {
                DancerLoadCount = 0;
                DancerTotalCount = 1;
                // Same counters as the first batch; this callback runs again when the batch ends.
                Mono.StartCoroutine(LoadEnterPlayer(unloadedPlayers, false, LoadCharacterComplete));
                return;
            }

            // Set before placement, so flight changes issued from here on take effect.
            IsLoadCharacterComplete = true;

            LocalPlayer.player.transform.parent = RoomRoot;
            LocalPlayer.player.gameObject.name = LocalPlayer.roleId.ToString();
            LocalPlayer.player.transform.localPosition = LocalPlayer.spawnPosition;
            LocalPlayer.player.transform.localEulerAngles = LocalPlayer.spwanRotation;
            AddCharacterAI(LocalPlayer);

            if (LocalPlayer.player.CurrSpirit != null)
            {
                ClientSpirit clientSpirit = CSingleton<ClientSpirit>.Singleton;
                LocalPlayer.player.CurrSpirit.ResetPosition();
                LocalPlayer.player.CurrSpirit.LoadShadow();
                LocalPlayer.player.CurrSpirit.ShowTopUI(clientSpirit.LeadingSpirit.SpiritName, CurrentCamera, true);
                LocalPlayer.player.CurrSpirit.AddSelfCollider();
                LocalPlayer.player.ChangeSpiritStateFollow();

                // At or below the satiety limit a random spirit food is shown in the bubble;
                // Next(0, n) picks an index from 0 to n-1.
                if (clientSpirit.LeadingSpirit.CurrentSatiety <= clientSpirit.SatietyLowerLimit)
                {
                    uint[] spiritFoods = Config_t_common.Singleton.GetSpiritFoods();
                    System.Random random = new System.Random();
                    uint foodId = spiritFoods[random.Next(0, spiritFoods.Length)];
                    Item_t_item foodConfig = Config_t_item.Singleton.GetConfig(foodId);
                    AppInterface.GUIModule.BillboardUI.ShowSpiritBubble(LocalPlayer.player.CurrSpirit.TopTrans, AppInterface.RoomModule.RoomCamera, foodConfig.f_IconName, foodId);
                    clientSpirit.OnRefreshUIBubble?.Invoke(true);
                }
                else if (clientSpirit.IsSkillTrigger)
                {
                    string iconName = SpiritCommonDef.GetSpiritTakeSkillIconName(clientSpirit.LeadingSpirit.TakeSkillType);
                    AppInterface.GUIModule.BillboardUI.ShowSpiritBubble(LocalPlayer.player.CurrSpirit.TopTrans, CurrentCamera, iconName, 0);
                }
                else
                {
                    clientSpirit.OnRefreshUIBubble?.Invoke(false);
                }
            }

            if (LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.DriveCar)
            {
                LocalPlayer.player.RideOnVehicle();
            }
            else if (LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.Fly && !LocalPlayer.roomPlayer.isSitDown)
            {
                LocalPlayer.player.Fly();
            }

            LocalPlayer.ShowTopUI(CurrentCamera, CSingleton<ClientCouple>.Singleton.ringManager.GetUsedRingIndex(), IsWaitRoom());
            LocalPlayer.ShowHeadEx(EModel, true);
            LocalPlayer.player.LoadShadow();
            AddCapsuleCollider(LocalPlayer.player.gameObject);

            // Re-applies a spirit skill that was already active, as a change from None.
            if (CSingleton<ClientSpirit>.Singleton.SpriteUseSkillType() != eSpiritSkillType.None)
            {
                OnSelfUseSpiritSkill(eSpiritSkillType.None, CSingleton<ClientSpirit>.Singleton.SpriteUseSkillType());
            }

            KeepSitDownChair(LocalPlayer);

            if (LocalPlayer.roomPlayer.IsCarryBaby && !LocalPlayer.player.IsInHotSpring && !LocalPlayer.player.IsInFlight)
            {
                BabyControl.InitOneBaby(LocalPlayer);
            }

            if (LocalPlayer.roomPlayer.IsBabyView)
            {
                OnChangeCarriedBabyView(LocalPlayer.roleId, true);
            }

            if (LocalPlayer.player.IsInHotSpring)
            {
                LocalPlayer.EnterHotSpring(true, LocalPlayer.spawnPosition);
            }

            // Places and restores each remote player the same way as the local player, using its
            // own ring index and spirit.
            foreach (var remote in remotePlayers)
            {
                RoomPlayer roomPlayer = remote.Value;
                roomPlayer.player.transform.parent = RoomRoot;
                roomPlayer.player.gameObject.name = roomPlayer.roleId.ToString();
                roomPlayer.player.transform.localPosition = roomPlayer.spawnPosition;
                AddCapsuleCollider(roomPlayer.player.gameObject);
                roomPlayer.ShowTopUI(CurrentCamera, roomPlayer.roomPlayer.m_nRingID, IsWaitRoom());
                roomPlayer.ShowHeadEx(EModel, true);
                roomPlayer.player.LoadShadow();
                AddCharacterAI(roomPlayer);

                if (roomPlayer.player.CurrSpirit != null)
                {
                    roomPlayer.player.CurrSpirit.ResetPosition();
                    roomPlayer.player.CurrSpirit.LoadShadow();
                    roomPlayer.player.CurrSpirit.ShowTopUI(roomPlayer.roomPlayer.leadingSpirit.SpiritName, CurrentCamera, true);
                    roomPlayer.player.ChangeSpiritStateFollow();

                    if (roomPlayer.roomPlayer.leadingSpirit.isUseSkill)
                    {
                        UseOtherPlayerSpiritSkill(roomPlayer, eSpiritSkillType.None, roomPlayer.roomPlayer.leadingSpirit.GetUsedSkillType());
                    }
                }

                KeepSitDownChair(roomPlayer);

                if (roomPlayer.roomPlayer.IsCarryBaby && !roomPlayer.player.IsInHotSpring && !roomPlayer.player.IsInFlight)
                {
                    BabyControl.InitOneBaby(roomPlayer);
                }

                if (roomPlayer.roomPlayer.IsBabyView)
                {
                    OnChangeCarriedBabyView(roomPlayer.roleId, true);
                }

                if (roomPlayer.player.IsInHotSpring)
                {
                    roomPlayer.EnterHotSpring(true, roomPlayer.spawnPosition);
                }
            }
        }

        /// <summary>
        /// Replays states the server already holds once characters are placed. Remote players not
        /// seated or in the hot spring get their move type or flight; each active card is
        /// re-applied without stopping earlier cards or touching local UI; then entrance actions
        /// play for everyone.
        /// </summary>
        protected virtual void InitCharacterRoomStatus()
        {
            foreach (RoomPlayer remote in listRemotePlayers)
            {
                if (!remote.roomPlayer.isSitDown && !remote.player.IsInHotSpring)
                {
                    if (RoomCommonDef.IsFlightMoveType(remote.roomPlayer.moveType))
                    {
                        ChangeFlightStateByAnimCardPlayer(remote.roleId, true, remote.roomPlayer.spwanPosition);
                    }
                    else
                    {
                        remote.ChangeMoveType(remote.roomPlayer.moveType);
                        if (GameDefine.IsMotionOpen)
                        {
                            if (remote.roomPlayer.moveType == RoomRoleMoveType.Walk || remote.roomPlayer.moveType == RoomRoleMoveType.Run)
                            {
                                remote.SetPlayerRun(remote.roomPlayer.moveType == RoomRoleMoveType.Run);
                            }
                        }
                    }
                }
            }

            foreach (RoomPlayerAniCardInfo cardInfo in CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerAniCardInfo())
            {
                if (_animationCards.ContainsKey(cardInfo.CardID))
                {
                    RoomPlayer player = GetRoomPlayer(cardInfo.AskerID);
                    RoomPlayer otherPlayer = GetRoomPlayer(cardInfo.RecvID);
                    if (player == null)
                    {
                        Debug.LogWarning("使用动作卡失败.找不到动作发起者:" + cardInfo.AskerID);
                    }
                    else if (cardInfo.RecvID != 0 && otherPlayer == null)
                    {
                        Debug.LogWarning("使用动作卡失败.找不到动作接收者:" + cardInfo.RecvID);
                    }
                    else
                    {
                        player.PlayCardAnimation(_animationCards[cardInfo.CardID], otherPlayer);
                        if (cardInfo.CardID == AnimationCard.DoubleFlightCardID)
                        {
                            ChangeFlightStateByAnimCardPlayer(player.roleId, true, Vector3.zero);
                        }
                    }
                }
                else if (_vehicleCards.ContainsKey(cardInfo.CardID))
                {
                    // Privilege vehicles are mounted without checking what the asker currently
                    // rides.
                    if (_vehicleCards[cardInfo.CardID].CardConfig.f_room_type != 0)
                    {
                        RoomPlayer player = GetRoomPlayer(cardInfo.AskerID);
                        RoomPlayer otherPlayer = GetRoomPlayer(cardInfo.RecvID);
                        if (player == null)
                        {
                            Debug.LogWarning("使用动作卡失败.找不到动作发起者:" + cardInfo.AskerID);
                            continue;
                        }

                        player.RideOnPrivilegeVehicle(_vehicleCards[cardInfo.CardID].CardConfig.f_item);
                        if (otherPlayer != null)
                        {
                            player.PlayInviteCardVehicle(player.player.CurrentVehicle, cardInfo.CardID, true);
                            otherPlayer.PlayInviteCardVehicle(player.player.CurrentVehicle, cardInfo.CardID, false);
                        }
                    }
                    else
                    {
                        RoomPlayer player = GetRoomPlayer(cardInfo.AskerID);
                        RoomPlayer otherPlayer = GetRoomPlayer(cardInfo.RecvID);
                        if (player == null)
                        {
                            Debug.LogWarning("使用动作卡失败.找不到动作发起者:" + cardInfo.AskerID);
                        }
                        else if (otherPlayer == null)
                        {
                            Debug.LogWarning("使用动作卡失败.找不到动作接受者:" + cardInfo.RecvID);
                        }
                        else if (player.player.CurrentVehicle == null || _vehicleCards[cardInfo.CardID].EquipID != player.player.CurrentVehicle.EquipConfig.f_ItemID)
                        {
                            Debug.LogWarning("使用动作卡失败.找不到发起者的坐骑.");
                        }
                        else
                        {
                            player.PlayInviteCardVehicle(player.player.CurrentVehicle, cardInfo.CardID, true);
                            otherPlayer.PlayInviteCardVehicle(player.player.CurrentVehicle, cardInfo.CardID, false);
                        }
                    }
                }
                else if (_babyCards.ContainsKey(cardInfo.CardID))
                {
                    if (GetRoomPlayer(cardInfo.AskerID) == null)
                    {
                        Debug.LogWarning("使用宝宝动作卡失败.找不到动作发起者:" + cardInfo.AskerID);
                    }
                    else
                    {
                        BabyControl.UseBabyAnimCard(cardInfo.AskerID, _babyCards[cardInfo.CardID]);
                    }
                }
            }

            PlayEnterRoomAction(LocalPlayer);
            foreach (RoomPlayer remote in listRemotePlayers)
            {
                PlayEnterRoomAction(remote);
            }
        }

        /// <summary>
        /// Hook; the base has no UI to load.
        /// </summary>
        protected virtual void LoadUI()
        {
            IsLoadUIComplete = true;
        }

        /// <summary>
        /// Completes the UI phase and broadcasts the achievement check.
        /// </summary>
        protected virtual void LoadUIComplete()
        {
            IsLoadUIComplete = true;
            Messenger.Broadcast("CheckIsGoeNewAchievement");
        }

        /// <summary>
        /// Movement input is only hooked once loading has fully finished; Dispose unhooks it.
        /// </summary>
        protected virtual void BeginEnterRoom()
        {
            IsAllLoadComplete = true;
            Messenger.Broadcast(MessengerEventDef.BeginEnterRoom);
            JoyStick.Ev_JsCont += ControlModel;
        }

        #endregion

        #region 消息

        /// <summary>
        /// Set by RegisterMessage; Dispose calls RemoveMessage only when it is true.
        /// </summary>
        protected bool IsRegMsg = false;

        /// <summary>
        /// Listeners kept for the whole room lifetime, from Start until DisposeMessage.
        /// </summary>
        private void StartMessage()
        {
            Messenger<uint>.AddListener(MessengerEventDef.RefreshRoomRoleEquip, OnRefreshRoleEquip);
            Messenger<Player, Item_t_scene_interaction>.AddListener(MessengerEventDef.SwingIdleSitted, SwingIdleSitted);
        }

        private void DisposeMessage()
        {
            Messenger<uint>.RemoveListener(MessengerEventDef.RefreshRoomRoleEquip, OnRefreshRoleEquip);
            Messenger<Player, Item_t_scene_interaction>.RemoveListener(MessengerEventDef.SwingIdleSitted, SwingIdleSitted);
        }

        /// <summary>
        /// An equip change for a player still loading is deferred through IsNeedChangeCloth; for a
        /// loaded player it applies at once.
        /// </summary>
        protected virtual void OnRefreshRoleEquip(uint roleID)
        {
            if (_loadingPlayers.ContainsKey(roleID))
            {
                _loadingPlayers[roleID].IsNeedChangeCloth = true;
            }
            else
            {
               var player= GetRoomPlayer(roleID);
               if (player != null)
               {
                   player.RefreshClothAndEquip();
               }
            }
        }

        /// <summary>
        /// Furniture whose name contains "KTV" idles in KTV status, all other furniture in swing
        /// status.
        /// </summary>
        protected virtual void SwingIdleSitted(Player character, Item_t_scene_interaction config)
        {
            SwingController ctrl = GetSwingCtrl(config);

            if (ctrl != null)
            {
                ctrl.Idle(character, config.f_IdleAction, config.f_FurnitureName.Contains("KTV") ? eActionStatus.KTV : eActionStatus.Swing);
            }
        }

        /// <summary>
        /// Every listener added here has a matching RemoveListener in RemoveMessage; adding one
        /// means adding its removal there too.
        /// </summary>
        protected virtual void RegisterMessage()
        {
            IsRegMsg = true;

            Messenger.AddListener(MessengerEventDef.OnSpiritCarrySkillReward, OnSelfSpiritCarrySkillReward);
            Messenger<uint, ushort>.AddListener(MessengerEventDef.OnSpiritGetCarrySkillRewardRes, OnSelfSpiritGetCarrySkillRewardRes);
            Messenger.AddListener(MessengerEventDef.Str_OnChangeLeadingSpiritName, OnChangeLeadingSpiritNameRes);
            Messenger.AddListener(MessengerEventDef.OnSpiritChangeCarriedSucceed, OnSpiritChangeCarriedSucceed);
            Messenger<string>.AddListener(MessengerEventDef.OnSpiritEvolutionSucceed, OnSpiritEvolutionSucceed);
            Messenger<eSpiritSkillType, eSpiritSkillType>.AddListener(MessengerEventDef.OnSelfUseSpiritSkill, OnSelfUseSpiritSkill);

            Messenger<RoomPlayerData>.AddListener(ClientData.ClientRoom.str_NotifyEnterPlayer, OnEnterPlayer);
            Messenger<uint>.AddListener(ClientData.ClientRoom.str_NotifyQuitPlayerSuc, OnQuitPlayer);

            Messenger<uint, Vector3>.AddListener(MessengerEventDef.RoomPlayerMove, RemotePlayerMove);
            Messenger<Ray>.AddListener(MessengerEventDef.RoomOnClickRay, OnClickRay);


            Messenger<uint, uint, uint>.AddListener(MessengerEventDef.RoomPlayerUseAniCard, PlayerUseAniCard);
            
            Messenger<uint, ClothColor.ClothColorState>.AddListener(MessengerEventDef.RoomPlayerAwaken, PlayerAwakenCloth);
            
            Messenger<uint, uint>.AddListener(MessengerEventDef.AniCardInvite, GetAniCardInvite);
            Messenger<uint, uint, uint>.AddListener(MessengerEventDef.AniCardStop, PlayerStopAniCard);

            Messenger<uint, RoomRoleMoveType>.AddListener(MessengerEventDef.RoomRemotePlayerRideStatusChange, ChangeRemotePlayerMoveType);
            Messenger<RoomRoleMoveType>.AddListener(MessengerEventDef.RoomLocalPlayerRideStatusChange, ChangeLocalPlayerMoveType);
            Messenger<RoomRoleMoveType>.AddListener(MessengerEventDef.OnChangeLocalBabyMoveType, OnChangeLocalBabyMoveType);

            Messenger<bool>.AddListener(MessengerEventDef.UpdateCurrentClothGroupRes, OnUpdateSelfClothGroupResHandle);
            Messenger<bool, List<uint>>.AddListener(MessengerEventDef.SelectClothGroupRes, OnChooseClothGroupResHandle);
            Messenger<uint, eSpiritSkillType, eSpiritSkillType>.AddListener(ClientData.ClientRoom.str_NotifyPlayerChangeSpriteUseSkill, OnPlayerSpriteUseSkill);
            Messenger<uint, bool>.AddListener(ClientData.ClientRoom.str_NotifyPlayerChangeLeadingSprite, OnPlayerChangeLeadingSprite);

            Messenger<bool>.AddListener(MessengerEventDef.SwitchCharacterClothOptimize, OnChangeCharacterClothOptimize);

            Messenger<ObjectInterectionData>.AddListener(MessengerEventDef.ResObjectInterection, ResObjectInterection);

            Messenger<uint, uint>.AddListener(MessengerEventDef.RoomOnceInterection, PlayOnceChairInterection);//主要单次轮训

            Messenger.AddListener(MessengerEventDef.RefreshLocalPlayerTopUI, OnRefreshLocalPlayerTopUI);
            Messenger<uint>.AddListener(MessengerEventDef.RefreshOtherPlayerTopUI, OnRefreshOtherPlayerTopUI);

            Messenger<object>.AddListener(MessengerEventDef.RoomQuickBuyAndUseActionCard, OnQuickBuyAndUseActionCard);

            Messenger.AddListener(MessengerEventDef.RoomSelfPlayerStopMove, OnSelfPlayerStopMove);

            Messenger<Item_t_scene_interaction>.AddListener(MessengerEventDef.SwingStartSitted, SwingStartSitted);
            Messenger<Item_t_scene_interaction>.AddListener(MessengerEventDef.SwingEndSitted, SwingEndSitted);


            Messenger<uint>.AddListener(ClientCouple.str_RingNotifyEquipEffect, RingNotifyEquipEffect);
            Messenger<uint, uint>.AddListener(ClientCouple.str_UpdateEquipedRingEffect, UpdateEquipedRingEffect);
            Messenger<uint, uint>.AddListener(ClientCouple.str_UpdateEquipedRing, UpdateEquipedRing);

            Messenger.AddListener(MessengerEventDef.RefreshRoomRing, RefreshRoomRingCallback);

            Messenger<uint>.AddListener(ClientCouple.str_ApplyForDivorceRes, ApplyForDivorceRes);
            Messenger<uint, ClientRoom.eBabyUpdateState>.AddListener(ClientRoom.str_UpdateRoomBabyInfo, OnUpdateRoomBaby);
            Messenger<uint>.AddListener(ClientRoom.str_UpdateRoomMyBabyInfo, OnUpdateMyRoomBaby);
            Messenger<uint, bool>.AddListener(ClientRoom.str_ChangeCarriedBabyView, OnChangeCarriedBabyView);
            Messenger.AddListener(MessengerEventDef.ResetChairShader, ResetChairShader);
            Messenger<bool, Vector3>.AddListener(ClientRoom.str_ChangeSelfFlightState, OnChangeSelfFlightState);
            Messenger<uint, bool, Vector3>.AddListener(ClientRoom.str_ChangeOtherFlightState, OnChangeOtherPlayerFlightState);
            Messenger<eVerticalMoveType>.AddListener(MessengerEventDef.ChangePlayerVerticalMoveType, OnChangePlayerVerticalMoveType);
            Messenger<uint>.AddListener(MessengerEventDef.OnPlayerLandingOver, OnPlayerLandingOver);
            Messenger<uint>.AddListener(MessengerEventDef.OnPlayCardAnimLandingOver, OnPlayAnimLanding);
            Messenger.AddListener(ClientRoom.m_StringCallBackResetPlayerVerticalMoveType, ResetPlayerVerticalMoveType);
        }

        /// <summary>
        /// Mirror of RegisterMessage; it clears IsRegMsg first.
        /// </summary>
        protected virtual void RemoveMessage()
        {
            IsRegMsg = false;

            Messenger.RemoveListener(MessengerEventDef.OnSpiritCarrySkillReward, OnSelfSpiritCarrySkillReward);
            Messenger<uint, ushort>.RemoveListener(MessengerEventDef.OnSpiritGetCarrySkillRewardRes, OnSelfSpiritGetCarrySkillRewardRes);
            Messenger.RemoveListener(MessengerEventDef.Str_OnChangeLeadingSpiritName, OnChangeLeadingSpiritNameRes);
            Messenger.RemoveListener(MessengerEventDef.OnSpiritChangeCarriedSucceed, OnSpiritChangeCarriedSucceed);
            Messenger<string>.RemoveListener(MessengerEventDef.OnSpiritEvolutionSucceed, OnSpiritEvolutionSucceed);
            Messenger<eSpiritSkillType, eSpiritSkillType>.RemoveListener(MessengerEventDef.OnSelfUseSpiritSkill, OnSelfUseSpiritSkill);
            Messenger<RoomPlayerData>.RemoveListener(ClientData.ClientRoom.str_NotifyEnterPlayer, OnEnterPlayer);
            Messenger<uint>.RemoveListener(ClientData.ClientRoom.str_NotifyQuitPlayerSuc, OnQuitPlayer);

            Messenger<uint, Vector3>.RemoveListener(MessengerEventDef.RoomPlayerMove, RemotePlayerMove);
            Messenger<Ray>.RemoveListener(MessengerEventDef.RoomOnClickRay, OnClickRay);

            Messenger<uint, uint, uint>.RemoveListener(MessengerEventDef.RoomPlayerUseAniCard, PlayerUseAniCard);

            Messenger<uint, ClothColor.ClothColorState>.RemoveListener(MessengerEventDef.RoomPlayerAwaken, PlayerAwakenCloth);

            Messenger<uint, uint>.RemoveListener(MessengerEventDef.AniCardInvite, GetAniCardInvite);
            Messenger<uint, uint, uint>.RemoveListener(MessengerEventDef.AniCardStop, PlayerStopAniCard);

            Messenger<uint, RoomRoleMoveType>.RemoveListener(MessengerEventDef.RoomRemotePlayerRideStatusChange, ChangeRemotePlayerMoveType);
            Messenger<RoomRoleMoveType>.RemoveListener(MessengerEventDef.RoomLocalPlayerRideStatusChange, ChangeLocalPlayerMoveType);
            Messenger<RoomRoleMoveType>.RemoveListener(MessengerEventDef.OnChangeLocalBabyMoveType, OnChangeLocalBabyMoveType);

            Messenger<bool>.RemoveListener(MessengerEventDef.UpdateCurrentClothGroupRes, OnUpdateSelfClothGroupResHandle);
            Messenger<bool, List<uint>>.RemoveListener(MessengerEventDef.SelectClothGroupRes, OnChooseClothGroupResHandle);
            Messenger<uint, eSpiritSkillType, eSpiritSkillType>.RemoveListener(ClientData.ClientRoom.str_NotifyPlayerChangeSpriteUseSkill, OnPlayerSpriteUseSkill);
            Messenger<uint, bool>.RemoveListener(ClientData.ClientRoom.str_NotifyPlayerChangeLeadingSprite, OnPlayerChangeLeadingSprite);

            Messenger<bool>.RemoveListener(MessengerEventDef.SwitchCharacterClothOptimize, OnChangeCharacterClothOptimize);

            Messenger<ObjectInterectionData>.RemoveListener(MessengerEventDef.ResObjectInterection, ResObjectInterection);

            Messenger<uint, uint>.RemoveListener(MessengerEventDef.RoomOnceInterection, PlayOnceChairInterection);//主要单次轮训

            Messenger.RemoveListener(MessengerEventDef.RefreshLocalPlayerTopUI, OnRefreshLocalPlayerTopUI);
            Messenger<uint>.RemoveListener(MessengerEventDef.RefreshOtherPlayerTopUI, OnRefreshOtherPlayerTopUI);

            Messenger<object>.RemoveListener(MessengerEventDef.RoomQuickBuyAndUseActionCard, OnQuickBuyAndUseActionCard);

            Messenger.RemoveListener(MessengerEventDef.RoomSelfPlayerStopMove, OnSelfPlayerStopMove);

            Messenger<Item_t_scene_interaction>.RemoveListener(MessengerEventDef.SwingStartSitted, SwingStartSitted);
            Messenger<Item_t_scene_interaction>.RemoveListener(MessengerEventDef.SwingEndSitted, SwingEndSitted);


            Messenger<uint>.RemoveListener(ClientCouple.str_RingNotifyEquipEffect, RingNotifyEquipEffect);
            Messenger<uint, uint>.RemoveListener(ClientCouple.str_UpdateEquipedRingEffect, UpdateEquipedRingEffect);
            Messenger<uint, uint>.RemoveListener(ClientCouple.str_UpdateEquipedRing, UpdateEquipedRing);
            Messenger.RemoveListener(MessengerEventDef.RefreshRoomRing, RefreshRoomRingCallback);

            Messenger<uint>.RemoveListener(ClientCouple.str_ApplyForDivorceRes, ApplyForDivorceRes);
            Messenger<uint, ClientRoom.eBabyUpdateState>.RemoveListener(ClientRoom.str_UpdateRoomBabyInfo, OnUpdateRoomBaby);
            Messenger<uint>.RemoveListener(ClientRoom.str_UpdateRoomMyBabyInfo, OnUpdateMyRoomBaby);
            Messenger<uint, bool>.RemoveListener(ClientRoom.str_ChangeCarriedBabyView, OnChangeCarriedBabyView);
            Messenger.RemoveListener(MessengerEventDef.ResetChairShader, ResetChairShader);
            Messenger<bool, Vector3>.RemoveListener(ClientRoom.str_ChangeSelfFlightState, OnChangeSelfFlightState);
            Messenger<uint, bool, Vector3>.RemoveListener(ClientRoom.str_ChangeOtherFlightState, OnChangeOtherPlayerFlightState);
            Messenger<eVerticalMoveType>.RemoveListener(MessengerEventDef.ChangePlayerVerticalMoveType, OnChangePlayerVerticalMoveType);
            Messenger<uint>.RemoveListener(MessengerEventDef.OnPlayerLandingOver, OnPlayerLandingOver);
            Messenger<uint>.RemoveListener(MessengerEventDef.OnPlayCardAnimLandingOver, OnPlayAnimLanding);
            Messenger.RemoveListener(ClientRoom.m_StringCallBackResetPlayerVerticalMoveType, ResetPlayerVerticalMoveType);
        }

        /// <summary>
        /// Shows the carry-skill bubble over the local spirit when its skill has triggered.
        /// </summary>
        protected virtual void OnSelfSpiritCarrySkillReward()
        {
            if (LocalPlayer != null && LocalPlayer.player != null && LocalPlayer.player.CurrSpirit != null)
            {
                if (CSingleton<ClientSpirit>.Singleton.IsSkillTrigger)
                {
                    string iconName = SpiritCommonDef.GetSpiritTakeSkillIconName(CSingleton<ClientSpirit>.Singleton.LeadingSpirit.TakeSkillType);
                    AppInterface.GUIModule.BillboardUI.ShowSpiritBubble(LocalPlayer.player.CurrSpirit.TopTrans, CurrentCamera, iconName, 0);
                }
            }
        }

        /// <summary>
        /// Hides the bubble and shows the reward window for the collected item and count.
        /// </summary>
        protected virtual void OnSelfSpiritGetCarrySkillRewardRes(uint id, ushort count)
        {
            if (LocalPlayer.player.CurrSpirit != null)
            {
                AppInterface.GUIModule.BillboardUI.HideSpiritBubble();
                UIManager.ShowUISync(UIFlag.ui_item_reward, CSingleton<ClientSpirit>.Singleton.GetCarrySkillRewardItem(id, count));
            }
        }

        /// <summary>
        /// Redraws the local spirit's label with the new name.
        /// </summary>
        protected virtual void OnChangeLeadingSpiritNameRes()
        {
            if (LocalPlayer != null && LocalPlayer.player.CurrSpirit != null)
            {
                if (CSingleton<ClientSpirit>.Singleton.LeadingSpirit != null)
                {
                    LocalPlayer.player.CurrSpirit.ShowTopUI(CSingleton<ClientSpirit>.Singleton.LeadingSpirit.SpiritName, CurrentCamera, true);
                }
            }
        }

        /// <summary>
        /// A carried spirit is shown following; with none, the current one goes to rest.
        /// </summary>
        protected virtual void OnSpiritChangeCarriedSucceed()
        {
            if (CSingleton<ClientSpirit>.Singleton.LeadingSpirit != null)
            {
                LocalPlayer.LeadingSpirit();
            }
            else
            {
                LocalPlayer.player.SpiritRest();
            }
        }

        /// <summary>
        /// 领航神灵进化
        /// </summary>
        protected virtual void OnSpiritEvolutionSucceed(string singleID)
        {
            var spirit = CSingleton<ClientSpirit>.Singleton.LeadingSpirit;

            if (spirit != null && spirit.SingleID == singleID)
            {
                LocalPlayer.LeadingSpirit();
            }
        }

        /// <summary>
        /// Runs the local spirit-skill transition as a coroutine.
        /// </summary>
        protected virtual void OnSelfUseSpiritSkill(eSpiritSkillType originSkillType, eSpiritSkillType curSkillType)
        {
            Mono.StartCoroutine(AsyncUseSelfSpiritSkill(originSkillType, curSkillType));
        }

        /// <summary>
        /// Remote only; the local player's own leading spirit is changed elsewhere.
        /// </summary>
        protected virtual void OnPlayerChangeLeadingSprite(uint roleID, bool isChangeSprite)
        {
            RoomPlayer player = GetRoomPlayer(roleID);
            if (player != null && roleID != LocalPlayer.roleId)
            {
                player.ChangeLeadingSprite(isChangeSprite);
            }
        }

        /// <summary>
        /// Remote only; the local player uses OnSelfUseSpiritSkill.
        /// </summary>
        protected virtual void OnPlayerSpriteUseSkill(uint roleID, eSpiritSkillType originSkill, eSpiritSkillType currSkill)
        {
            RoomPlayer player = GetRoomPlayer(roleID);
            if (player != null && roleID != LocalPlayer.roleId)
            {
                UseOtherPlayerSpiritSkill(player, originSkill, currSkill);
            }
        }

        protected virtual void UseOtherPlayerSpiritSkill(RoomPlayer roomPlayer, eSpiritSkillType originSkill, eSpiritSkillType currSkill)
        {
            Mono.StartCoroutine(AsyncOtherPlayerUseSpiritSkill(roomPlayer, originSkill, currSkill));
        }

        /// <summary>
        /// Remote skill transition in two phases. Ending the old skill shows a big mask for 1
        /// second, reverts the state, waits another second and removes the mask. Starting the new
        /// skill does the same with an extra small mask on the spirit. A full switch takes about 4
        /// seconds; the player is checked after each wait, and a hidden-players room hides them
        /// again at the end.
        /// </summary>
        private IEnumerator AsyncOtherPlayerUseSpiritSkill(RoomPlayer roomPlayer, eSpiritSkillType originSkill, eSpiritSkillType currSkill)
        {
            ClientSpiritData spirit = roomPlayer.roomPlayer.leadingSpirit;
            if (spirit != null)
            {
                if (originSkill != eSpiritSkillType.None)
                {

                    GameObject big = UnityEngine.Object.Instantiate(BigMaskAsset.Prefab) as GameObject;
                    big.transform.parent = roomPlayer.player.transform;
                    big.transform.localPosition = Vector3.zero;
                    big.transform.localRotation = Quaternion.identity;
                    big.transform.localScale = Vector3.one;
                    big.SetActive(true);
                    yield return new WaitForSeconds(1f);
                    if (roomPlayer.player != null)
                    {
                        if (originSkill == eSpiritSkillType.Zoarium)
                        {
                            roomPlayer.RefreshClothAndEquip();
                            roomPlayer.LeadingSpirit();
                        }
                        else if (originSkill == eSpiritSkillType.Avatar)
                        {
                            roomPlayer.player.SpiritEndAvatar();
                            roomPlayer.ChangeTopUIFollowTrans(roomPlayer.player.BipHead);
                            roomPlayer.player.ChangeSpiritStateFollow();
                            roomPlayer.RefreshClothAndEquip();
                        }
                        else if (originSkill == eSpiritSkillType.SpiritMount)
                        {
                            roomPlayer.RideDownSpiritVehicle();
                            roomPlayer.LeadingSpirit();
                        }
                        else if (originSkill == eSpiritSkillType.Illusion)
                        {
                            roomPlayer.player.SpiritEndIllusion();
                            roomPlayer.LeadingSpirit();
                        }

                        yield return new WaitForSeconds(1f);
                    }
                    else
                    {
                        yield return null;
                    }

                    if (big != null)
                    {
                        UnityEngine.Object.Destroy(big);
                    }
                }

                if (currSkill != eSpiritSkillType.None)
                {
                    GameObject small = UnityEngine.Object.Instantiate(SmallMaskAsset.Prefab) as GameObject;
                    small.transform.parent = roomPlayer.player.CurrSpirit.SpiritObject.transform;
                    small.transform.localPosition = Vector3.zero;
                    small.transform.localRotation = Quaternion.identity;
                    small.transform.localScale = Vector3.one;
                    small.SetActive(true);

                    GameObject big = UnityEngine.Object.Instantiate(BigMaskAsset.Prefab) as GameObject;
                    big.transform.parent = roomPlayer.player.transform;
                    big.transform.localPosition = Vector3.zero;
                    big.transform.localRotation = Quaternion.identity;
                    big.transform.localScale = Vector3.one;
                    big.SetActive(true);

                    yield return new WaitForSeconds(1f);

                    if (roomPlayer.player != null)
                    {
                        if (currSkill == eSpiritSkillType.Zoarium)
                        {
                            roomPlayer.RefreshClothAndEquip();
                            roomPlayer.player.SpiritRest();
                        }
                        else if (currSkill == eSpiritSkillType.Avatar)
                        {
                            roomPlayer.ChangeTopUIFollowTrans(roomPlayer.player.CurrSpirit.TopTrans);
                            roomPlayer.player.SpiritBeginAvatar();
                        }
                        else if (currSkill == eSpiritSkillType.SpiritMount)
                        {
                            roomPlayer.RideOnSpiritVehicle(spirit.ConfigID);
                        }
                        else if (currSkill == eSpiritSkillType.Illusion)
                        {
                            roomPlayer.player.SpiritBeginIllusion();
                            roomPlayer.player.SpiritRest();
                        }

                        yield return new WaitForSeconds(1f);
                    }
                    else
                    {
                        yield return null;
                    }

                    if (small != null)
                    {
                        UnityEngine.Object.Destroy(small);
                    }

                    if (big != null)
                    {
                        UnityEngine.Object.Destroy(big);
                    }
                }

                if (isHideOtherPlayers)
                {
                    roomPlayer.SetPlayerShow(false, false);
                }
            }
        }

        /// <summary>
        /// Local skill transition behind an input mask. Only a level-3 leading spirit plays the
        /// masked phases, each 1 second before the state change and 0.5 seconds after it. Ending or
        /// starting Zoarium also drops a flying player back to walking. The action UI is refreshed
        /// and the mask lifted for any spirit.
        /// </summary>
        private IEnumerator AsyncUseSelfSpiritSkill(eSpiritSkillType originSkillType, eSpiritSkillType curSkillType)
        {
            UIMessageMgr.ShowMsgEmptyMask(true);

            if (originSkillType == eSpiritSkillType.Avatar || curSkillType == eSpiritSkillType.Avatar)
            {
                Messenger.Broadcast(MessengerEventDef.RefreshFlightState);
            }

            ClientSpiritData spirit = CSingleton<ClientSpirit>.Singleton.LeadingSpirit;

            if (spirit != null && spirit.StarLevel == eSpiritStarLevel.Level3)
            {

                if (originSkillType != eSpiritSkillType.None)
                {
                    GameObject big = UnityEngine.Object.Instantiate(BigMaskAsset.Prefab) as GameObject;
                    big.transform.parent = LocalPlayer.player.transform;
                    big.transform.localPosition = Vector3.zero;
                    big.transform.localRotation = Quaternion.identity;
                    big.transform.localScale = Vector3.one;
                    big.SetActive(true);
                    yield return new WaitForSeconds(1f);
                    if (originSkillType == eSpiritSkillType.Zoarium)
                    {
                        LocalPlayer.RefreshClothAndEquip();
                        LocalPlayer.LeadingSpirit();

                        if (LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.Fly)
                        {
                            LocalPlayer.ChangeMoveType(RoomRoleMoveType.Walk);
                            LocalPlayer.SetPlayerRun(false);
                        }
                    }
                    else if (originSkillType == eSpiritSkillType.Avatar)
                    {
                        LocalPlayer.player.SpiritEndAvatar();
                        LocalPlayer.ChangeTopUIFollowTrans(LocalPlayer.player.BipHead);
                        LocalPlayer.player.ChangeSpiritStateFollow();
                        LocalPlayer.RefreshClothAndEquip();
                    }
                    else if (originSkillType == eSpiritSkillType.SpiritMount)
                    {
                        LocalPlayer.RideDownSpiritVehicle();
                        LocalPlayer.LeadingSpirit();
                    }
                    else if (originSkillType == eSpiritSkillType.Illusion)
                    {
                        LocalPlayer.player.SpiritEndIllusion();
                        LocalPlayer.LeadingSpirit();
                    }

                    yield return new WaitForSeconds(0.5f);
                    if (big != null)
                    {
                        UnityEngine.Object.Destroy(big);
                    }
                }

                if (curSkillType != eSpiritSkillType.None)
                {
                    GameObject small = UnityEngine.Object.Instantiate(SmallMaskAsset.Prefab) as GameObject;
                    small.transform.parent = LocalPlayer.player.CurrSpirit.SpiritObject.transform;
                    small.transform.localPosition = Vector3.zero;
                    small.transform.localRotation = Quaternion.identity;
                    small.transform.localScale = Vector3.one;
                    small.SetActive(true);

                    GameObject big = UnityEngine.Object.Instantiate(BigMaskAsset.Prefab) as GameObject;
                    big.transform.parent = LocalPlayer.player.transform;
                    big.transform.localPosition = Vector3.zero;
                    big.transform.localRotation = Quaternion.identity;
                    big.transform.localScale = Vector3.one;
                    big.SetActive(true);

                    yield return new WaitForSeconds(1f);

                    if (curSkillType == eSpiritSkillType.Zoarium)
                    {
                        LocalPlayer.RefreshClothAndEquip();
                        LocalPlayer.player.SpiritRest();

                        AppInterface.GUIModule.BillboardUI.HideSpiritBubble();

                        if (LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.Fly)
                        {
                            LocalPlayer.ChangeMoveType(RoomRoleMoveType.Walk);
                            LocalPlayer.SetPlayerRun(false);
                        }
                    }
                    else if (curSkillType == eSpiritSkillType.Avatar)
                    {
                        LocalPlayer.ChangeTopUIFollowTrans(LocalPlayer.player.CurrSpirit.TopTrans);
                        LocalPlayer.player.SpiritBeginAvatar();
                    }
                    else if (curSkillType == eSpiritSkillType.SpiritMount)
                    {
                        LocalPlayer.RideOnSpiritVehicle(spirit.ConfigID);
                        AppInterface.GUIModule.BillboardUI.HideSpiritBubble();
                    }
                    else if (curSkillType == eSpiritSkillType.Illusion)
                    {
                        LocalPlayer.player.SpiritBeginIllusion();
                        AppInterface.GUIModule.BillboardUI.HideSpiritBubble();
                        LocalPlayer.player.SpiritRest();
                    }

                    yield return new WaitForSeconds(0.5f);
                    if (small != null)
                    {
                        UnityEngine.Object.Destroy(small);
                    }

                    if (big != null)
                    {
                        UnityEngine.Object.Destroy(big);
                    }
                }
            }

            Messenger.Broadcast(MessengerEventDef.RefreshPlayerActionState);
            UIMessageMgr.ShowMsgEmptyMask(false);
        }

        #endregion

        #region 宝宝
        /// <summary>
        /// 是否初始化宝宝信息
        /// </summary>
        /// <param name="roleID"></param>
        /// <param name="state"></param>
        protected virtual void OnUpdateRoomBaby(uint roleID, ClientRoom.eBabyUpdateState state)
        {
            switch (state)
            {
                case ClientRoom.eBabyUpdateState.eNone:
                {

                }
                break;
                case ClientRoom.eBabyUpdateState.eRest:
                case ClientRoom.eBabyUpdateState.eCarried:
                case ClientRoom.eBabyUpdateState.eChangeModel:
                {
                    RoomPlayer roomPlayer = GetRoomPlayer(roleID);

                    if (roomPlayer != null)
                    {
                        //如果玩家正在使用宝宝动作卡
                        if (roomPlayer.player.PlayingCard != null)
                        {
                            if (roomPlayer.player.PlayingCard.CardType == eAnimationCardType.Child ||
                                roomPlayer.player.PlayingCard.CardType == eAnimationCardType.Baby)
                            {
                                //如果动作卡使用者是自己 发送取消动作卡协议
                                if (roleID == LocalPlayer.roleId)
                                {
                                    CSingleton<ClientRoom>.Singleton.ReqStopAniCard();
                                }

                                //结束动作卡动作
                                BabyControl.StopBabyAnimCard(roleID, roomPlayer.player.PlayingCard);
                            }
                        }

                        //移除宝宝
                        BabyControl.RemoveOneBaby(roleID);
                        //初始化宝宝
                        BabyControl.InitOneBaby(roomPlayer);
                    }

                    break;
                }
                case ClientRoom.eBabyUpdateState.eChangeName:
                {

                    BabyControl.ChangeBabyTopUI(roleID);
                    break;
                }
                case ClientRoom.eBabyUpdateState.eChangeCloth:
                {
                    BabyControl.BabyChangeCloths(roleID, IsRoomDancer(roleID));
                    break;
                }
            }
        }

        /// <summary>
        /// 打开宝宝快速操作界面
        /// </summary>
        protected virtual void OpenRoomBabyQuickActionWnd()
        {
            if (LocalPlayer != null)
            {
                //如果自己在使用动作卡 不能打开宝宝快速操作界面
                if (!BabyControl.BabyIsPlayingCardAnim(LocalPlayer.roleId))
                {
                    Modules.UI.UI_BabyQuickActionWnd.Create(LocalPlayer.roomPlayer.roomBaby.m_nBabyID, null);
                }
            }
        }

        /// <summary>
        /// 使用宝宝视角
        /// </summary>
        /// <param name="roleID"></param>
        protected virtual void OnChangeCarriedBabyView(uint roleID, bool isUsing)
        {
            if (roleID == LocalPlayer.roomPlayer.roleId)
            {
                Mono.StartCoroutine(AsyncSelfUseBabyView(isUsing));
            }
            else
            {
                Mono.StartCoroutine(AsyncOtherUseBabyView(roleID, isUsing));
            }

        }

        /// <summary>
        /// 自己使用宝宝视角
        /// </summary>
        /// <param name="isUsing"></param>
        /// <returns></returns>
        private IEnumerator AsyncSelfUseBabyView(bool isUsing)
        {
            UIMessageMgr.ShowMsgEmptyMask(true);

            if (isUsing)//使用宝宝视角
            {
                LocalPlayer.IsInChangeBabyView = true;

                GameObject small = UnityEngine.Object.Instantiate(SmallMaskAsset.Prefab) as GameObject;
                small.transform.parent = BabyControl.GetRoomBabyInfo(LocalPlayer.roomPlayer.roleId).baby.transform;
                small.transform.localPosition = Vector3.zero;
                small.transform.localRotation = Quaternion.identity;
                small.transform.localScale = Vector3.one;
                small.SetActive(true);

                GameObject big = UnityEngine.Object.Instantiate(BigMaskAsset.Prefab) as GameObject;
                big.transform.parent = LocalPlayer.player.transform;
                big.transform.localPosition = Vector3.zero;
                big.transform.localRotation = Quaternion.identity;
                big.transform.localScale = Vector3.one;
                big.SetActive(true);

                yield return new WaitForSeconds(1f);
                {
                    LocalPlayer.player.UsingBabyView(isUsing);
                    LocalPlayer.ChangeTopUIState(!isUsing);
                    BabyControl.UseBabyView(LocalPlayer.roomPlayer.roleId, isUsing);

                    yield return new WaitForSeconds(0.5f);
                }
                if (small != null)
                {
                    UnityEngine.Object.Destroy(small);
                }

                if (big != null)
                {
                    UnityEngine.Object.Destroy(big);
                }

                LocalPlayer.IsInChangeBabyView = false;
            }
            else//自己取消使用宝宝视角
            {
                LocalPlayer.IsInChangeBabyView = true;
                //换装优化特效
                GameObject big = UnityEngine.Object.Instantiate(BigMaskAsset.Prefab) as GameObject;
                big.transform.parent = LocalPlayer.player.transform;
                big.transform.localPosition = Vector3.zero;
                big.transform.localRotation = Quaternion.identity;
                big.transform.localScale = Vector3.one;
                big.SetActive(true);

                yield return new WaitForSeconds(1f);
                {
                    BabyControl.UseBabyView(LocalPlayer.roomPlayer.roleId, isUsing);
                    LocalPlayer.ChangeTopUIState(!isUsing);
                    LocalPlayer.player.UsingBabyView(isUsing);

                    LocalPlayer.RefreshClothAndEquip();


                    yield return new WaitForSeconds(0.5f);
                }

                if (big != null)
                {
                    UnityEngine.Object.Destroy(big);
                }
                LocalPlayer.IsInChangeBabyView = false;
            }


            UIMessageMgr.ShowMsgEmptyMask(false);

        }

        /// <summary>
        /// 他人使用宝宝视角
        /// </summary>
        /// <param name="isUsing"></param>
        /// <returns></returns>
        private IEnumerator AsyncOtherUseBabyView(uint roleId, bool isUsing)
        {
            RoomPlayer player = GetRoomPlayer(roleId);
            if (player != null)
            {
                if (isUsing)//使用宝宝视角
                {
                    player.IsInChangeBabyView = true;
                    GameObject small = UnityEngine.Object.Instantiate(SmallMaskAsset.Prefab) as GameObject;
                    small.transform.parent = BabyControl.GetRoomBabyInfo(roleId).baby.transform;
                    small.transform.localPosition = Vector3.zero;
                    small.transform.localRotation = Quaternion.identity;
                    small.transform.localScale = Vector3.one;
                    small.SetActive(true);

                    GameObject big = UnityEngine.Object.Instantiate(BigMaskAsset.Prefab) as GameObject;
                    big.transform.parent = player.player.transform;
                    big.transform.localPosition = Vector3.zero;
                    big.transform.localRotation = Quaternion.identity;
                    big.transform.localScale = Vector3.one;
                    big.SetActive(true);
                    yield return new WaitForSeconds(1f);
                    {
                        player.player.UsingBabyView(isUsing);
                        player.ChangeTopUIState(!isUsing);
                        BabyControl.UseBabyView(roleId, isUsing);

                        yield return new WaitForSeconds(0.5f);
                    }
                    if (small != null)
                    {
                        UnityEngine.Object.Destroy(small);
                    }

                    if (big != null)
                    {
                        UnityEngine.Object.Destroy(big);
                    }
                    player.IsInChangeBabyView = false;
                }
                else//其他人取消使用宝宝视角
                {
                    player.IsInChangeBabyView = true;
                    //换装优化特效
                    GameObject big = UnityEngine.Object.Instantiate(BigMaskAsset.Prefab) as GameObject;
                    big.transform.parent = player.player.transform;
                    big.transform.localPosition = Vector3.zero;
                    big.transform.localRotation = Quaternion.identity;
                    big.transform.localScale = Vector3.one;
                    big.SetActive(true);
                    yield return new WaitForSeconds(1f);
                    {
                        BabyControl.UseBabyView(roleId, isUsing);
                        player.ChangeTopUIState(!isUsing);
                        player.player.UsingBabyView(isUsing);
                        player.RefreshClothAndEquip();

                        yield return new WaitForSeconds(0.5f);
                    }

                    if (big != null)
                    {
                        UnityEngine.Object.Destroy(big);
                    }
                    player.IsInChangeBabyView = false;
                }
            }
        }

        /// <summary>
        /// 在房间中更换了宝宝
        /// </summary>
        private void OnUpdateMyRoomBaby(uint babyModleId)
        {
            if (LocalPlayer != null)
            {
                LocalPlayer.roomPlayer.roomBaby.m_nModelID = (byte)babyModleId;
                OnUpdateRoomBaby(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID, ClientData.ClientRoom.eBabyUpdateState.eChangeModel);
            }
        }

        /// <summary>
        /// 更改本地宝宝移动模式
        /// </summary>
        /// <param name="moveType"></param>
        protected virtual void OnChangeLocalBabyMoveType(RoomRoleMoveType moveType)
        {
            if (BabyControl != null && LocalPlayer != null)
            {
                BabyControl.ChangeBabyMoveType(LocalPlayer.roleId, moveType);
            }
        }
        #endregion
    }
}
