/*
 * Loads and plays a short scripted cutscene for the appearance-value match, then tears it down.
 * Load starts loading the player's model and two NPC models in InitCharacter. It then runs
 * LoadScene, a coroutine that waits for the models, a car and a stage. That coroutine adds a
 * separate plot camera, places everything through SetAllPlayer and InitPlot, opens the plot
 * dialogue window and starts one of two script coroutines. Each script cuts and tweens the camera,
 * plays actor animations, and shows story rows in order through StartDialogue. It then sets a
 * per-role PlayerPrefs flag and calls Destroy, which runs IDestroyScene to free everything and
 * open the fashion battle window. The static isLoad flag blocks a new Load until Destroy has run.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using static Common.AppInterface;
using Dance;
using static GameDefine;
using UnityEngine;

namespace AppearanceValueMatch
{
    /// <summary>
    /// A single shared instance, so playerNameDic, old_roleId and the other fields keep their
    /// values from one play of the cutscene to the next.
    /// </summary>
    public class AppearanceValueMatchStartPlotController
    {
        /// <summary>
        /// Backing field for Init; stays null until the first read of Init.
        /// </summary>
        private static AppearanceValueMatchStartPlotController init;

        public static AppearanceValueMatchStartPlotController Init
        {
            get
            {
                // Created lazily on first access; every later read returns the same object.
                if (init == null)
                {
                    init = new AppearanceValueMatchStartPlotController();
                }

                return init;
            }
        }

        /// <summary>
        /// Private, so Init is the only way to get an instance.
        /// </summary>
        private AppearanceValueMatchStartPlotController()
        {
        }

        //记录Npcdi名字的Key
        public const string NpcNamePrefsString = "NpcNamePrefsString";

        // 记录车子资源路径
        private const string carPath = "model/equip/ride_89259.u";

        // 记录场景资源路径
        private const string scenePath = "model/stage/wutuanwenquan.u";

        // 记录场景ID
        private const uint sceneId = 60001;

        // 记录女性Npc的椅子ID
        private const uint chairId = 10;

        // 记录无团文泉场景
        private GameObject wuTuanScene = null;

        // 记录车
        private GameObject car = null;

        // 记录摄像机
        private Camera m_Camera;

        // 记录玩家列表
        List<NewPlayer.Player> players = new List<NewPlayer.Player>();

        // 记录名称
        Dictionary<uint, string> playerNameDic = new Dictionary<uint, string>();

        // 记录是否加载
        private static bool isLoad = false;

        // 记录光源
        protected GameObject LightObject;

        // 记录主角对象
        private NewPlayer.Player lead_player = null;

        // 记录npc1对象
        private NewPlayer.Player npc_1_player = null;

        // 记录npc2对象
        private NewPlayer.Player npc_2_player = null;

        // 记录镜头圆形移动
        private TweenCircleMove tweenCircleMove_camera;

        // 记录镜头线性移动
        private TweenPosition tweenPosition_camera;

        // 记录镜头曲线移动
        private TweenPositionCurve tweenPositionCurve_camera;

        // 记录主角平移过度
        TweenPosition tweenPosition_lead_player;

        // 记录主角旋转过度
        TweenCircleMove tweenCircleMove_lead_player;

        // 记录Npc1旋转过度
        TweenCircleMove tweenCircleMove_npc_1_player;

        // 记录剧情配置
        private Item_t_catwalk_story[] t_catwalk_storys;

        // 记录当前到了第几个配置
        int configIndex;

        // 记录当前的枚举
        private EnumAppearanceValueMatchPlot curEnumAppearanceValueMatchPlot;

        // 记录玩家ID
        private uint old_roleId = 0;

        // 记录车辆使用哪个对象
        private ModelAssetItem carItem = null;

        // 记录场景使用哪个对象
        private ModelAssetItem sceneItem = null;

        // 记录当前是否触犯了剧情
        public static string MatchBeforePlayerPrefsString
        {
            get
            {
                // The role ID is added at each read, so every role gets its own flag and the
                // player's RoleInfo must already be set when this key is built.
                return "AppearanceValueMatchStartPlotController_MatchBefore_" + ClientData.ClientPlayer.Singleton.RoleInfo.RoleID;
            }
        }

        // 记录主角拍摄完照片之后剧情是否触犯
        public static string MatchFirstlevelAfterPlayerPrefsString
        {
            get
            {
                // Built the same way as the MatchBefore key but with its own prefix, so the two
                // plots keep separate flags for the same role.
                return "AppearanceValueMatchStartPlotController_MatchFirstlevelAfter_" + ClientData.ClientPlayer.Singleton.RoleInfo.RoleID;
            }
        }

        // 记录是否开启功能引导
        public static string AppearanceValueMatchFunctionalGuidancePrefsString
        {
            get
            {
                // Per-role key, like the two above; nothing in this class reads or writes it.
                return "AppearanceValueMatchFunctionalGuidancePrefsString_" + ClientData.ClientPlayer.Singleton.RoleInfo.RoleID;
            }
        }

        /// <summary>
        /// 加载剧情
        /// </summary>
        /// <param name="enumAppearanceValueMatchPlot">枚举</param>
        public void Load(EnumAppearanceValueMatchPlot enumAppearanceValueMatchPlot)
        {
            // 定义重复点击限制
            if (isLoad) return;
            // Cleared only at the start of Destroy, so a second Load during a running cutscene
            // returns at once without reloading anything.
            isLoad = true;

            //记录当前剧情
            this.curEnumAppearanceValueMatchPlot = enumAppearanceValueMatchPlot;

            //加载剧情的准备工作
            UIMessageMgr.ShowLoadingWnd(10, true);
            // Open windows and the world map are removed, and unused assets are unloaded, before
            // the plot models and stage are loaded.
            Modules.UI.UIManager.CleanAllWnd();
            GUIModule.DestroyWorldMap();
            Resources.UnloadUnusedAssets();

            //开始加载角色
            this.InitCharacter();

            // 开始加载场景
            GameDefine.Mono.StartCoroutine(this.LoadScene());
        }

        /// <summary>
        /// Selects the story rows for the player's sex and the chosen plot, names each speaking
        /// role, and starts loading the lead and the two NPC models. The loads finish later, and
        /// LoadScene waits for them.
        /// </summary>
        private void InitCharacter()
        {
            // 定义Config_t_catwalk_npc表中对应的f_Sex
            char charSex = '1';
            // The first digit of f_StoryID encodes sex here: '1' is used unless the role is a
            // girl, in which case '2'.
            if (ClientData.ClientPlayer.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Girl)
            {
                charSex = '2';
            }

            //从t_storyID得到玩家需要的剧情播放
            this.t_catwalk_storys = System.Array.FindAll(Config_t_catwalk_story.Singleton.Array, (Item_t_catwalk_story item) =>
            {
                // Keeps rows whose decimal f_StoryID starts with that digit and whose f_StoryType
                // equals the plot enum value; for example ID 21005 passes only for a girl. FindAll
                // keeps config order, and that order is the order StartDialogue shows lines in.
                return item.f_StoryID.ToString()[0] == charSex && item.f_StoryType == (uint)this.curEnumAppearanceValueMatchPlot;
            });

            // 设置老的玩家ID
            if (this.old_roleId == 0)
            {
                // Set only while still 0, so it holds the first role ID this instance ever saw.
                this.old_roleId = ClientData.ClientPlayer.Singleton.RoleInfo.RoleID;
            }

            //提前获取玩家名称
            if (this.playerNameDic.Count == 0 || this.old_roleId != ClientData.ClientPlayer.Singleton.RoleInfo.RoleID)
            {
                // Names are rebuilt when none exist yet or the current role differs from
                // old_roleId. Otherwise the names from an earlier play are reused.
                this.playerNameDic.Clear();

                // Walks the story rows in order and adds one name per distinct f_StoryRole.
                for (int i = 0; i < this.t_catwalk_storys.Length; i++)
                {
                    if (!this.playerNameDic.ContainsKey(this.t_catwalk_storys[i].f_StoryRole))
                    {
                        // Roles 999 and 998 are the IDs InitCharacter gives the lead, so they get
                        // the localized "我" text instead of a random name.
                        string name = Localization.Get("我");

                        if (this.t_catwalk_storys[i].f_StoryRole != 999 
                            && this.t_catwalk_storys[i].f_StoryRole != 998)
                        {
                            // Every other role gets a fresh random name from Config_t_name each
                            // time the dictionary is rebuilt.
                            name = Config_t_name.Singleton.GetRandomName();
                        }

                        this.playerNameDic.Add(t_catwalk_storys[i].f_StoryRole, name);
                    }

                    // The count reaches 3 on the row that adds the third role, so that role's name
                    // is stored. For example, roles 999, 101, 999, 102 store the name of 102.
                    // Roles appearing after that row get no name.
                    if (this.playerNameDic.Count >= 3)
                    {
                        PlayerPrefs.SetString(NpcNamePrefsString, this.playerNameDic[this.t_catwalk_storys[i].f_StoryRole]);
                        break;
                    }
                }
            }
            
            // 记录配置索引值
            this.configIndex = 0;

            // 为防止缓存过多的清除玩家列表
            this.players.Clear();
            // The player list is emptied so it holds only this run's three actors.
            RoomTrackPool.Singleton.ClearPool();

            // 主角动作列表
            List<string> actionNames = new List<string>() { "daiji", "paobu", "zoulu" };

            // 初始化主角
            this.lead_player = new NewPlayer.Player(ClientData.ClientPlayer.Singleton.RoleInfo.ModelID, actionNames);
            // The lead's RoleId is 998 for a girl and 999 otherwise. This ID picks the lead's
            // outfit row in Config_t_catwalk_npc and matches the story-role keys named "我".
            this.lead_player.RoleId = ClientData.ClientPlayer.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Girl ? 998 : (uint)999;
            // Outfit IDs come from the lead's Config_t_catwalk_npc row and are combined with the
            // player's model ID by AppendDefaultClothGroup.
            List<uint> leadEquipList = ClientData.ClientClothGroups.Singleton.AppendDefaultClothGroup(this.GetEquipBy_Config_t_catwalk_npc(this.lead_player.RoleId), ClientData.ClientPlayer.Singleton.RoleInfo.ModelID);
            // Only starts the load; gameObject is not used until LoadScene sees IsLoadComplete.
            this.lead_player.BeginLoad(null, leadEquipList, false);

            // 初始化黑白Npc
            foreach (var item in this.playerNameDic)
            {
                // Keys 998 and above belong to the lead and are skipped; each remaining key is an
                // NPC role with a Config_t_catwalk_npc row.
                if (item.Key < 998)
                {
                    Item_t_catwalk_npc config = Config_t_catwalk_npc.Singleton.GetConfig(item.Key);
                    // An NPC whose configured sex equals the player's sex becomes npc_2_player;
                    // any other NPC becomes npc_1_player.
                    if (config.f_Sex == (byte)ClientData.ClientPlayer.Singleton.RoleInfo.RoleSex)
                    {
                        this.npc_2_player = new NewPlayer.Player(config.f_IndexesId, actionNames);
                        this.npc_2_player.RoleId = item.Key;
                        List<uint> npcEquipList = ClientData.ClientClothGroups.Singleton.AppendDefaultClothGroup(this.GetEquipBy_Config_t_catwalk_npc(this.npc_2_player.RoleId), (byte)config.f_IndexesId);
                        this.npc_2_player.BeginLoad(null, npcEquipList, false);
                    }
                    else
                    {
                        this.npc_1_player = new NewPlayer.Player(config.f_IndexesId, actionNames);
                        this.npc_1_player.RoleId = item.Key;
                        List<uint> npcEquipList = ClientData.ClientClothGroups.Singleton.AppendDefaultClothGroup(this.GetEquipBy_Config_t_catwalk_npc(this.npc_1_player.RoleId), (byte)config.f_IndexesId);
                        this.npc_1_player.BeginLoad(null, npcEquipList, false);
                    }
                }
            }

            // Order here is lead, npc_1, npc_2. LoadScene waits for them in this order, and
            // SetAllPlayer spaces them by this index. Later steps use all three entries, so the
            // story rows must give one NPC of each kind.
            this.players.Add(this.lead_player);
            this.players.Add(this.npc_1_player);
            this.players.Add(this.npc_2_player);
        }

        /// <summary>
        /// Turns a '|'-separated f_Fashion string into outfit IDs; for example "1001|1002" gives
        /// [1001, 1002]. uint.Parse throws on an empty or non-numeric piece.
        /// </summary>
        private List<uint> GetEquipBy_Config_t_catwalk_npc(uint roleId)
        {
            // GetConfig must return a row for roleId, since f_Fashion is read from it directly.
            string[] strArr = Config_t_catwalk_npc.Singleton.GetConfig(roleId).f_Fashion.Split('|');
            List<uint> fashionIds = new List<uint>();
            for (int j = 0; j < strArr.Length; j++)
            {
                fashionIds.Add(uint.Parse(strArr[j]));
            }
            return fashionIds;
        }

        /// <summary>
        /// 加载无团文泉场景
        /// </summary>
        private IEnumerator LoadScene()
        {
            // DanceRoot must exist in the loaded scene. All actors, the light, the camera, the car
            // and the stage are placed under it, so every hard-coded position below is relative to
            // it.
            Transform DanceRoot = GameObject.Find("DanceRoot").transform;

            UIMessageMgr.ShowLoadingWnd(10, true);

            //生成角色
            for (int i = 0; i < this.players.Count; i++)
            {
                // Waits one frame at a time until this player's model has loaded, before touching
                // its gameObject.
                while (!this.players[i].IsLoadComplete)
                {
                    yield return null;
                }

                // Parenting here makes the localPosition values in SetAllPlayer and InitPlot
                // relative to DanceRoot.
                this.players[i].gameObject.transform.SetParent(DanceRoot);
            }

            // 生成光源到DanceRoot
            UIMessageMgr.ShowLoadingWnd(30, true);
            this.LightObject = RoomModule.GetRoomLight(DanceRoot, 0.8f);

            // 加载摄像机
            Camera userCamera = GameObject.Find("DanceRoot/Main Camera").GetComponent<Camera>();
            // A new camera copies the user camera's settings and replaces it while the cutscene
            // runs. Destroy re-enables the user camera.
            GameObject cameraObj = new GameObject("Plot Camera");
            cameraObj.transform.SetParent(DanceRoot);
            this.m_Camera = cameraObj.AddComponent<Camera>();
            this.m_Camera.CopyFrom(userCamera);
            // The background colour is given as 0–255 components (39, 27, 105, alpha 5) scaled
            // into Unity's 0–1 range.
            this.m_Camera.backgroundColor = new Color(39f / 255f, 27f / 255f, 105f / 255f, 5f / 255f);
            userCamera.enabled = false;
            // All three camera tweens are added disabled, so none moves the camera until a script
            // sets its values and starts it.
            this.tweenCircleMove_camera = this.m_Camera.gameObject.AddComponent<TweenCircleMove>();
            this.tweenCircleMove_camera.enabled = false;
            this.tweenPosition_camera = this.m_Camera.gameObject.AddComponent<TweenPosition>();
            this.tweenPosition_camera.enabled = false;
            this.tweenPositionCurve_camera = this.m_Camera.gameObject.AddComponent<TweenPositionCurve>();
            this.tweenPositionCurve_camera.enabled = false;

            // 加载车
            this.carItem = new ModelAssetItem(ModelAssetHelp.SubFolder_Equip, "ride_89259");
            // The callback creates the car instance; the progress value 50 is shown again by the
            // stage callback.
            this.carItem.Load(() => 
            {
                UIMessageMgr.ShowLoadingWnd(50, true);
                this.car = UnityEngine.Object.Instantiate(this.carItem.Prefab) as GameObject;
            });

            // 加载场景
            this.sceneItem = new ModelAssetItem(ModelAssetHelp.SubFolder_Stage, "wutuanwenquan");
            // Same pattern for the stage; the instance is kept in wuTuanScene and parented later.
            this.sceneItem.Load(() => 
            {
                UIMessageMgr.ShowLoadingWnd(50, true);
                this.wuTuanScene = UnityEngine.Object.Instantiate(this.sceneItem.Prefab) as GameObject;
            });
            // Both items must report complete before the car is used on the next line. This relies
            // on each Load callback having already created its instance by then.
            while (!this.carItem.IsLoadComplete || !this.sceneItem.IsLoadComplete)
            {
                yield return null;
            }
            // Only the car is parented now; the stage is placed under DanceRoot after the dialogue
            // window exists.
            this.car.transform.parent = DanceRoot;

            //开始设置属性
            this.SetAllPlayer();

            //剧情所需的初始化
            this.InitPlot();

            //初始化剧情框
            UIMessageMgr.ShowLoadingWnd(70, true);
            // The window is shown synchronously, but its Init is polled each frame until it is
            // set. StartDialogue and the scripts call it without a null check.
            Modules.UI.UIManager.ShowUISync(Modules.UI.UIFlag.ui_plotDialogueWnd);
            while (Modules.UI.UI_PlotDialogueWnd.Init == null)
            {
                yield return null;
            }

            // The stage sits at DanceRoot's origin with unit scale, so the chair path and the
            // fixed coordinates used in InitPlot line up with it.
            this.wuTuanScene.transform.parent = DanceRoot;
            this.wuTuanScene.transform.localScale = Vector3.one;
            this.wuTuanScene.transform.localPosition = Vector3.zero;

            // 开始播放剧情
            UIMessageMgr.ShowLoadingWnd(100, true);
            // Only these two plot values start a script. For any other value nothing calls
            // Destroy, and isLoad stays true.
            if (this.curEnumAppearanceValueMatchPlot == EnumAppearanceValueMatchPlot.MatchBefore)
            {
                GameDefine.Mono.StartCoroutine(this.StartPlotMatchBefore());
            }
            else if (this.curEnumAppearanceValueMatchPlot == EnumAppearanceValueMatchPlot.MatchFirstlevelAfter)
            {
                GameDefine.Mono.StartCoroutine(this.StartPlotMatchFirstlevelAftere());
            }
        }

        /// <summary>
        /// 设置玩家
        /// </summary>
        private void SetAllPlayer()
        {
            //设置所有参与演绎的角色属性
            for (int i = 0; i < this.players.Count; i++)
            {
                // Spaces the actors one unit apart on x (lead 0, npc_1 1, npc_2 2) as a default;
                // InitPlot overrides the ones each plot uses.
                this.players[i].gameObject.transform.localPosition = Vector3.zero + new Vector3(i, 0, 0);

                //更新玩家胶囊体位置  
                CapsuleCollider capsule = this.players[i].gameObject.AddComponent<CapsuleCollider>();
                // The centre is half of the 1.64 height, so the capsule runs from the feet up to
                // 1.64; the radius is a quarter of the height.
                capsule.center = new Vector3(0, 0.82f, 0);
                capsule.radius = 0.41f;
                capsule.height = 1.64f;

                //设置Layer
                CommonFunc.SetLayer(this.players[i].gameObject, (int)CameraLayer.Character);

                //阴影
                this.players[i].LoadShadow();

                //导航
                if (this.players[i].gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>() == null)
                {
                    // Added only when absent, with rotation updates and avoidance off and the
                    // agent itself disabled, so it does not move the actor during the scripted
                    // moves.
                    UnityEngine.AI.NavMeshAgent navMeshAgent = this.players[i].gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
                    navMeshAgent.acceleration = 40f;
                    navMeshAgent.updateRotation = false;
                    navMeshAgent.obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.NoObstacleAvoidance;
                    navMeshAgent.autoTraverseOffMeshLink = false;
                    navMeshAgent.enabled = false;
                }
            }
        }

        /// <summary>
        /// 初始化剧情
        /// </summary>
        private void InitPlot()
        {
            // 初始化主角延迟效果
            this.tweenPosition_lead_player = this.lead_player.gameObject.AddComponent<TweenPosition>();
            // The lead's tweens start disabled; StartPlotMatchBefore sets and enables the position
            // tween when the lead runs in.
            this.tweenPosition_lead_player.enabled = false;
            this.tweenCircleMove_lead_player = this.lead_player.gameObject.AddComponent<TweenCircleMove>();
            this.tweenCircleMove_lead_player.enabled = false;

            // 初始化npc1延迟效果
            this.tweenCircleMove_npc_1_player = this.npc_1_player.gameObject.AddComponent<TweenCircleMove>();
            // npc_1 gets a circle tween that stays disabled; neither script enables it.
            this.tweenCircleMove_npc_1_player.enabled = false;

            //设置男Npc位置
            this.npc_1_player.transform.localPosition = new Vector3(17f, 0.05f, -27.1f);
            // npc_1 is placed at the same spot in both plots; in MatchBefore it is then seated on
            // the chair.
            this.npc_1_player.transform.localRotation = Quaternion.Euler(0, -90, 0);

            //设置摄像机位置
            this.m_Camera.transform.localPosition = new Vector3(13.7f, 1.1f, -27.3f);
            this.m_Camera.transform.localRotation = Quaternion.Euler(3.13f, 90f, 0);

            // 如果是触发主角无犯过剧情，初始化Npc位置并坐下
            if (this.curEnumAppearanceValueMatchPlot == EnumAppearanceValueMatchPlot.MatchBefore)
            {
                // 设置女Npc位置并坐下
                Transform seat = this.wuTuanScene.transform.Find("Chair/" + chairId);
                // Seat transform and seat config are both keyed by chairId, and the config also by
                // sceneId. StartPlotMatchBefore looks them up again to stand npc_1 up.
                Item_t_scene_interaction seatConfig = Config_t_scene_interaction.Singleton.GetConfig(sceneId, chairId);
                npc_1_player.KeepSitDown(seat, seatConfig);

                // 设置主角位置
                this.lead_player.transform.localPosition = new Vector3(7.5f, 0, -31.5f);
                // The lead starts away from the group and runs to (15.3, 0, -28.6) in
                // StartPlotMatchBefore.
                this.lead_player.transform.localRotation = Quaternion.Euler(0, 65f, 0);
            }
            else if (this.curEnumAppearanceValueMatchPlot == EnumAppearanceValueMatchPlot.MatchFirstlevelAfter)
            {
                // 设置女Npc
                this.npc_2_player.transform.localPosition = new Vector3(10.6f, 0f, -27.7f);
                // This layout for npc_2, the car and the lead matches where StartPlotMatchBefore
                // leaves them, so the second plot starts from the first plot's end state.
                this.npc_2_player.transform.localRotation = Quaternion.Euler(0, 93f, 0);

                // 设置车位置
                this.car.transform.localPosition = new Vector3(9.14f, 0f, -27.65f);
                this.car.transform.localRotation = Quaternion.Euler(0, 135.6f, 0);

                // 设置主角
                this.lead_player.transform.localRotation = Quaternion.Euler(0, -66f, 0);
                this.lead_player.transform.localPosition = new Vector3(15.3f, 0f, -28.6f);
            }
        }

        /// <summary>
        /// 开始触犯剧情拍摄照片
        /// </summary>
        IEnumerator StartPlotMatchBefore()
        {
            Transform roomRoot = GameObject.Find("DanceRoot").transform;

            //进场	旁白	我终于逃出来了，这个地方太可怕了，呼吸还通畅吗？
            yield return new WaitForSeconds(2f);
            // Plays the run animation and tweens the lead from its start spot to (15.3, 0, -28.6)
            // over 2.5 seconds.
            string animationName = "paobu";
            this.lead_player.CharacterCrossAnim(animationName, 0);
            this.tweenPosition_lead_player.from = this.lead_player.transform.localPosition;
            this.tweenPosition_lead_player.to = new Vector3(15.3f, 0f, -28.6f);
            this.tweenPosition_lead_player.duration = 2.5f;
            this.tweenPosition_lead_player.enabled = true;
            this.tweenPosition_lead_player.PlayForward();
            // When the run ends, the lead turns to 53.5 degrees, goes idle, and the position tween
            // is disabled again.
            this.tweenPosition_lead_player.AddOnFinished(() => 
            {
                this.lead_player.transform.localRotation = Quaternion.Euler(0, 53.5f, 0);
                this.lead_player.ChangeIdleState();
                this.tweenPosition_lead_player.enabled = false;
            });

            yield return new WaitForSeconds(0.2f);
            // The camera cut happens 0.2 seconds into the run, while the lead is still moving.
            this.m_Camera.transform.localRotation = Quaternion.Euler(10.8f, 210.2f, 0);
            this.m_Camera.transform.localPosition = new Vector3(18.3f, 1.8f, -23.5f);

            // 0.2 + 2.4 = 2.6 seconds after the run started, so the 2.5-second run has finished
            // before npc_1 stands.
            yield return new WaitForSeconds(2.4f);
            Transform seat = this.wuTuanScene.transform.Find("Chair/" + chairId);
            Item_t_scene_interaction seatConfig = Config_t_scene_interaction.Singleton.GetConfig(sceneId, chairId);
            // Uses the same chair and config as KeepSitDown in InitPlot.
            this.npc_1_player.EndSitDown(seat, false, seatConfig);

            // 改变视线效果
            float rotation_y = -90f;
            // Turns npc_1 from -90 to -120 degrees, 5 degrees per frame: -95, -100 … -120, six
            // frames.
            while (rotation_y > -120)
            {
                rotation_y -= 5f;
                this.npc_1_player.transform.localRotation = Quaternion.Euler(0, rotation_y, 0);
                yield return null;
            }
            yield return new WaitForSeconds(0.4f);
            this.npc_1_player.ChangeIdleState();

            //主角进场	主角：（摄影师对讲机）我说天怎么这么黑，原来是二楼信号不好通话不上，好了到了，你等我一下……（拍照）	切镜
            yield return new WaitForSeconds(0.6f);
            this.m_Camera.transform.localPosition = new Vector3(16.4f, 1.5f, -26.6f);
            AnimationCard card = new AnimationCard(4003);
            this.lead_player.PlayCardAnimation(card, null);
            // Shows the next story row, then waits each frame until the window leaves dialogue.
            // This script calls StartDialogue seven times, so it expects at least seven rows for
            // this plot and sex.
            this.StartDialogue();
            while (Modules.UI.UI_PlotDialogueWnd.Init.IsInDialogue)
            {
                yield return null;
            }
            this.lead_player.ChangeIdleState();

            //女Npc	切镜	女Npc：有没有大水管啊	切镜
            this.CutShot(new Vector3(15f, 1.5f, -27.5f), new Vector3(10.8f, 85.1f, 0));
            AnimationCard card2 = new AnimationCard(4204);
            this.npc_1_player.PlayCardAnimation(card2, null);
            this.StartDialogue();
            while (Modules.UI.UI_PlotDialogueWnd.Init.IsInDialogue)
            {
                yield return null;
            }

            // 设置女Npc
            this.npc_2_player.transform.localPosition = new Vector3(10.6f, 0f, -27.7f);
            this.npc_2_player.transform.localRotation = Quaternion.Euler(0, 93f, 0);

            // 设置车位置
            this.car.transform.localPosition = new Vector3(9.14f, 0f, -27.65f);
            this.car.transform.localRotation = Quaternion.Euler(0, 135.6f, 0);

            yield return new WaitForSeconds(0.5f);
            // This cut sets rotation (20, 253.7, 0), the same value the circle tween below starts
            // from, so the pan begins without a jump.
            this.CutShot(new Vector3(19.1f, 2.2f, -26.5f), new Vector3(20f, 253.7f, 0));

            //切镜	旁白	（镜头跟随主角）但是一出门可不是这么回事！一眼望去黑压压一片人，一出大门就是一个大大的问号。
            yield return new WaitForSeconds(1.5f);
            // Over 2 seconds the camera turns from (20, 253.7) to (9, 260.4) and moves from its
            // current spot to (12.5, 1.35, -27.35). The 2.5-second wait below lets both finish.
            this.tweenCircleMove_camera.from = new Vector3(20f, 253.7f, 0);
            this.tweenCircleMove_camera.to = new Vector3(9, 260.4f, 0);
            this.tweenCircleMove_camera.duration = 2;
            this.tweenCircleMove_camera.enabled = true;
            this.tweenPosition_camera.from = this.m_Camera.transform.localPosition;
            this.tweenPosition_camera.to = new Vector3(12.5f, 1.35f, -27.35f);
            this.tweenPosition_camera.duration = 2;
            this.tweenCircleMove_camera.PlayForward();
            this.tweenPosition_camera.PlayForward();
            // Each tween disables itself when done, so a later CutShot is not overridden.
            this.tweenCircleMove_camera.AddOnFinished(() => 
            {
                this.tweenCircleMove_camera.enabled = false;
            });
            this.tweenPosition_camera.AddOnFinished(() => 
            {
                this.tweenPosition_camera.enabled = false;
            });
            yield return new WaitForSeconds(2.5f);

            // 还原主角rotation
            this.npc_1_player.ChangeIdleState();
            // Resets the lead and npc_1 facings to the InitPlot values before npc_2 plays its
            // animation.
            this.lead_player.transform.localRotation = Quaternion.Euler(0, -66f, 0);
            this.npc_1_player.transform.localRotation = Quaternion.Euler(0, -90, 0);
            AnimationCard card3 = new AnimationCard(4008);
            this.npc_2_player.PlayCardAnimation(card3, null);

            this.StartDialogue();
            while (Modules.UI.UI_PlotDialogueWnd.Init.IsInDialogue)
            {
                yield return null;
            }
            this.npc_2_player.ChangeIdleState();

            //切镜	女npc：你撒开我！	切镜
            this.CutShot(new Vector3(13.37f, 1.36f, -28.31f), new Vector3(9f, 94.1f, 0));
            this.StartDialogue();
            while (Modules.UI.UI_PlotDialogueWnd.Init.IsInDialogue)
            {
                yield return null;
            }

            //切镜	主角：姐！等等！等一等啊！
            this.CutShot(new Vector3(12.5f, 1.35f, -27.35f), new Vector3(9, 260.4f, 0));
            this.StartDialogue();
            while (Modules.UI.UI_PlotDialogueWnd.Init.IsInDialogue)
            {
                yield return null;
            }

            //切镜	女Npc：倒霉玩意！脏！死规律！	切镜
            this.CutShot(new Vector3(15f, 1.42f, -26.67f), new Vector3(9f, 104.5f, 0));
            this.StartDialogue();
            while (Modules.UI.UI_PlotDialogueWnd.Init.IsInDialogue)
            {
                yield return null;
            }
            // The seventh and final row of this script is shown after this cut.
            this.CutShot(new Vector3(13.37f, 1.36f, -28.31f), new Vector3(9, 94.1f, 0));
            this.StartDialogue();
            while (Modules.UI.UI_PlotDialogueWnd.Init.IsInDialogue)
            {
                yield return null;
            }

            // 触犯过运气不好的触犯剧情并保存数据
            PlayerPrefs.SetInt(MatchBeforePlayerPrefsString, 1);

            // Runs after the MatchBefore flag is saved for this role; the short pause lets the
            // last frame show before teardown.
            yield return new WaitForSeconds(0.5f);
            this.Destroy();
        }
        
        /// <summary>
        /// 开始没犯剧情拍摄照片
        /// </summary>
        IEnumerator StartPlotMatchFirstlevelAftere()
        {
            //切镜	主角：姐！等等！等一等啊！
            CutShot(new Vector3(12.5f, 1.35f, -27.35f), new Vector3(9, 260.4f, 0));
            // Shows three rows in total, so this plot and sex need at least three matching rows.
            yield return new WaitForSeconds(1f);
            this.StartDialogue();
            while (Modules.UI.UI_PlotDialogueWnd.Init.IsInDialogue)
            {
                yield return null;
            }

            //切镜	女Npc：倒霉玩意！脏！死规律！	切镜
            this.CutShot(new Vector3(15f, 1.42f, -26.67f), new Vector3(9f, 104.5f, 0));
            this.StartDialogue();
            while (Modules.UI.UI_PlotDialogueWnd.Init.IsInDialogue)
            {
                yield return null;
            }
            this.CutShot(new Vector3(13.37f, 1.36f, -28.31f), new Vector3(9, 94.1f, 0));
            AnimationCard card = new AnimationCard(4006);
            // The lead plays this animation while the last row is shown; it is not set back to
            // idle before teardown.
            this.lead_player.PlayCardAnimation(card, null);
            this.StartDialogue();
            while (Modules.UI.UI_PlotDialogueWnd.Init.IsInDialogue)
            {
                yield return null;
            }

            // 未触犯过运气不好的触犯剧情并保存数据
            PlayerPrefs.SetInt(MatchFirstlevelAfterPlayerPrefsString, 1);

            // Runs after the MatchFirstlevelAfter flag is saved for this role, then tears down the
            // same way as the other script.
            yield return new WaitForSeconds(0.5f);
            this.Destroy();
        }

        /// <summary>
        /// 摄像机立刻切换
        /// </summary>
        /// <param name="position">摄像机位置</param>
        /// <param name="rotation">摄像机朝向</param>
        private void CutShot(Vector3 position, Vector3 rotation)
        {
            // Sets local transforms directly; with DanceRoot as parent, these are the same
            // coordinates as the tween targets.
            this.m_Camera.transform.localPosition = position;
            this.m_Camera.transform.localRotation = Quaternion.Euler(rotation);
        }

        /// <summary>
        /// 展示剧情
        /// </summary>
        private void StartDialogue()
        {
            // Past the last row, or with no rows, nothing is shown and configIndex does not move.
            if(t_catwalk_storys == null || configIndex >= t_catwalk_storys.Length)
            {
                return;
            }

            // A null row is skipped without advancing, so later calls return here again.
            Item_t_catwalk_story catwalk = this.t_catwalk_storys[configIndex];
            if(catwalk == null)
            {
                return;
            }

            // 获取对应的玩家名称
            string name;
            // A role with no entry in playerNameDic leaves name null, and the row is not shown.
            // configIndex stays on it.
            this.playerNameDic.TryGetValue(catwalk.f_StoryRole, out name);
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            // Speaker name, line text and the row's f_PalySec value go to the window. The scripts
            // then poll IsInDialogue to know when it has finished.
            Modules.UI.UI_PlotDialogueWnd.Init.ShowPlotDialogue(name, catwalk.f_StoryText, catwalk.f_PalySec);

            // 赋值到下一个配置
            configIndex++;
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Destroy()
        {
            // 定义重复点击限制
            if (!isLoad) return;
            // Cleared first, so a repeated Destroy returns at once and Load may run again.
            isLoad = false;

            // 开启相机
            GameObject.Find("DanceRoot/Main Camera").GetComponent<Camera>().enabled = true;  

            //关闭剧情对话框
            Modules.UI.UIManager.DestroyWnd(Modules.UI.UIFlag.ui_plotDialogueWnd);

            //开始销毁剧情场景
            GameDefine.Mono.StartCoroutine(this.IDestroyScene());
        }

        //销毁剧情场景
        IEnumerator IDestroyScene()
        {
            // 显示加载界面
            UIMessageMgr.ShowLoadingWnd(10, true);

            // Every player is told to destroy before any is waited on, so all three tear down in
            // parallel.
            for (int i = 0; i < players.Count; i++)
            {
                this.players[i].Destroy();
            }

            for (int i = 0; i < this.players.Count; i++)
            {
                // 等待摧毁
                while (this.players[i].gameObject != null)
                {
                    yield return null;
                }
                this.players[i] = null;
            }
            this.players.Clear();
            // The actor fields are cleared so a later Load builds new players instead of reusing
            // destroyed ones.
            this.lead_player = null;
            this.npc_1_player = null;
            this.npc_2_player = null;
            UIMessageMgr.ShowLoadingWnd(50, true);

            // 闭关摄像机
            this.m_Camera.enabled = false;
            // The car, light, plot camera and stage instances are destroyed, then the car and
            // stage asset items are released.
            GameObject.Destroy(this.car);
            GameObject.Destroy(this.LightObject);
            GameObject.Destroy(this.m_Camera.gameObject);
            GameObject.Destroy(this.wuTuanScene);
            this.carItem.Destroy();
            this.sceneItem.Destroy();
            
            // Waits until the dialogue window, destroyed in Destroy, has cleared its Init.
            while (Modules.UI.UI_PlotDialogueWnd.Init != null)
            {
                yield return null;
            }
            UIMessageMgr.ShowLoadingWnd(70, true);

            // Waits until the stage instance is gone and the stage item no longer holds its
            // prefab, before opening the next window.
            while (this.wuTuanScene != null || this.sceneItem.Prefab != null)
            {
                yield return null;
            }
            
            // 打开游戏界面
            Modules.UI.UI_FashionBattleWnd.Create();
            // Shown only after the fashion battle window has been created.
            UIMessageMgr.ShowLoadingWnd(100, true);
        }
    }
}
