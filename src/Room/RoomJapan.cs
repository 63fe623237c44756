/*
 * Runs the client side of the Japan world-wide room: it joins or creates a server room, loads the
 * stage, then adds fishing spots, NPCs, deer, fireworks and a taiko drumming stage. Start either
 * calls base.Start at once or first requests a quick room entry and waits for the create-room
 * success callback before calling it. The LoadStage, LoadOther and LoadUI overrides supply the
 * stage, the click and mask effects, and the windows. Server events arrive as Messenger broadcasts
 * registered in RegisterMessage, and they update three pieces of shared state: m_DicFishingArea,
 * dicFirework together with dicFireworksTop, and the dancers held by dancerCtrl. Update polls the
 * local player's position to toggle the fishing entry window and the dancing-area flag, and
 * Dispose tears the scene objects down.
 */
namespace Room
{
  using System.Collections.Generic;
  using UnityEngine;
  using Common;
  using Modules.UI;
  using Common.Messenger;
  using UnityEngine.UI;
  using Dance;
  using System.Collections;
  using ClientData;
  using JallaRa;
  using JallaRa.Network.Utility;

  public class RoomJapan : RoomBase, IWorldWideRoom
  {
    /// <summary>
    /// Transforms of the spawned deer. The callback given to Deer.Init adds each one, and Dispose
    /// clears the list.
    /// </summary>
    private List<UnityEngine.Transform> m_ListDeers = new List<UnityEngine.Transform>();
    private int m_DeerRand = -1;
    private List<JapanNPC> m_listNPC;
    /// <summary>
    /// Number of children read from both FireworksPrefab and FireworksEffectPrefab. A firework
    /// quality of 1 to 3 selects index 0 to 2 in those arrays.
    /// </summary>
    private static int fireworkPrefabCount = 3;
    private Common.ModelAssetItem modelAssetItem;
    /// <summary>
    /// Seconds since the last fishing-area check in Update; the check runs once this passes 1.
    /// </summary>
    private float m_Time;
    /// <summary>
    /// Seconds since the fishing markers were last replayed; it is reset every 10 seconds.
    /// </summary>
    private float effecttimer;
    private Vector3 m_OriginalPos;
    private Vector3 m_OriginalAngle;
    /// <summary>
    /// Fishing area colliders keyed by the byte parsed from each AreaRoot child's name. The same
    /// key arrives as the fishing position in "LocalPlayerGoToFish" and is stored in
    /// FishingParameter.index.
    /// </summary>
    private Dictionary<byte, Collider> m_DicFishingArea = new Dictionary<byte, Collider>();
    private Transform dancePosRoot;
    private NGUIAssetItem m_assetFish;
    private EffectAssetItem fishFXAsset;
    /// <summary>
    /// Counts the LoadOther asset loads that have finished; the work in LoadOtherComplete runs on
    /// the third.
    /// </summary>
    private int loadOtherCount;
    /// <summary>
    /// World-space box taken from the stage's DancingArea node. Its center is the node's position
    /// and its size is the node's local scale.
    /// </summary>
    private Bounds danceArea;
    private bool isInDancingArea;
    /// <summary>
    /// Counts Update frames between dancing-area tests; the test runs on every 20th frame.
    /// </summary>
    private int checkTimer;
    /// <summary>
    /// Stage dance spots in DancePos child order. A server position byte is an index into this
    /// list.
    /// </summary>
    private List<Transform> dancePosList = new List<Transform>();
    private RoomDancerController dancerCtrl;
    /// <summary>
    /// True while the local dance is the on-hook kind. It decides which path OnDanceMusicComplete
    /// and OnEndRoomDance take.
    /// </summary>
    private bool isOnHook = false;
    /// <summary>
    /// Set once the dancer positions held by ClientWorld have been applied. Until then, begin-dance
    /// and end-dance events are ignored.
    /// </summary>
    private bool isInitTaikoInfo = false;
    /// <summary>
    /// Spawned firework objects keyed by firework position. The same key indexes fireworkPos and is
    /// used as the object's name.
    /// </summary>
    private Dictionary<ushort, GameObject> dicFirework = new Dictionary<ushort, GameObject>();
    /// <summary>
    /// Name billboards shown above fireworks, with the same keys as dicFirework. They are recycled
    /// together with their firework and again in Dispose.
    /// </summary>
    private Dictionary<ushort, UI_Billboard_ModelName> dicFireworksTop = new Dictionary<ushort, UI_Billboard_ModelName>();
    private GameObject[] fireworkPrefabList;
    private GameObject[] fireworkEffPrefabList;
    private Transform[] fireworkPos;
    private GameObject fireworkParent;
    private Transform transXiaolu;
    private Animation animXiaolu;
    public static int DeerCount = 3;
    /// <summary>
    /// Local height the camera's look-at point rises to above a firework effect that the local
    /// player has lit.
    /// </summary>
    public static float LookFireworkH = 36f;
    /// <summary>
    /// Distance the camera is moved along the line from the firework through the camera.
    /// </summary>
    public static float LookFireworkDis = 10f;
    /// <summary>
    /// Seconds the camera keeps turning toward the rising look-at point before it is restored.
    /// </summary>
    public static float LookFireworkTimeDis = 6f;
    /// <summary>
    /// Marker object that is moved to the player and turned toward the chosen fishing area before
    /// MoveToAndFish is called.
    /// </summary>
    private GameObject FishingPos;
    /// <summary>
    /// Particle systems of the four fishing markers; Update replays them every 10 seconds.
    /// </summary>
    private List<ParticleSystem> fishEffectList = new List<ParticleSystem>();
    public RoomJapan()
      : base(eRoomModel.Japan)
    {
      this.dancerCtrl = new RoomDancerController();
    }

    /// <summary>
    /// 是否是跳舞中的玩家
    /// </summary>
    public override bool IsRoomDancer(uint roleID)
    {
      // True only when the controller exists and holds an entry for roleID. Both local and remote
      // dancers get their entries through DancerCtrlAddPlayer.
      if (dancerCtrl != null && dancerCtrl.GetDancer(roleID) != null)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Each listener added here has a matching removal in RemoveMessage. When adding an event, keep
    /// the two lists matched.
    /// </summary>
    protected override void RegisterMessage()
    {
      base.RegisterMessage();
      Messenger<byte, bool>.AddListener("Str_BeginRoomDance", OnBeginRoomDance);
      Messenger<uint, byte>.AddListener("Str_EndRoomDance", OnEndRoomDance);
      Messenger<System.Collections.Generic.List<ushort>>.AddListener("Str_RefreshFireworkPoint", OnRefreshFireworkPos);
      Messenger<ushort, byte>.AddListener("Str_NotifyLightFirework", OnNotifyLightFirework);
      Messenger<ushort, byte>.AddListener("Str_LightFireworkRes", OnSelfLightFirework);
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
      Messenger<System.Collections.Generic.List<ushort>>.RemoveListener("Str_RefreshFireworkPoint", OnRefreshFireworkPos);
      Messenger<ushort, byte>.RemoveListener("Str_NotifyLightFirework", OnNotifyLightFirework);
      Messenger<ushort, byte>.RemoveListener("Str_LightFireworkRes", OnSelfLightFirework);
      Messenger<byte>.RemoveListener("str_MoveToStagePos", GoToRoomDancePos);
      Messenger.RemoveListener("Str_SyncTaikoInfo", OnSyncTaikoInfo);

      Messenger<byte>.RemoveListener("LocalPlayerGoToFish", LocalPlayerMoveToFish);
      Messenger.RemoveListener("LocalPlayerCancelFish", LocalPlayerCancelFish);

    }

    public override void Start(RoomParam param)
    {
      // The world-wide music place is set and a random song starts before any loading begins.
      ClientMusicPlayer.Singleton.CurrentMusicPlace = (ushort)eMusicPlace.Job_WorldWide;
      ClientMusicPlayer.Singleton.RandomSongAndPlay();

      // The stage resource name comes from the scene config for m_StageID; LoadStage uses it as
      // the asset name.
      param.m_StageName = Config_t_scene.Singleton.GetConfig(param.m_StageID).f_Resources;
      this.RoomParam = param;

      // When not yet in a server room, handlers for failure and success are registered, the lobby
      // and quick-entry requests are sent and the loading window is shown. base.Start then waits
      // until OnCreateRoomSuc runs.
      if (!CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
      {
        Messenger<EQuickEnterRoomRes>.AddListener(ClientRoom.str_CallbackQuickEnterRoomFail, OnQuickEnterRoomFail);
        Messenger<GameMsg_S2C_CreateRoomSuc>.AddListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnCreateRoomSuc);
        CSingleton<ClientRoom>.Singleton.SendMsgEnterLobby(CreateRoomType.Japan);
        CSingleton<ClientRoom>.Singleton.SendMsgQuickEnterRoom();
        UIMessageMgr.ShowLoadingWnd(0.0f, true);
        return;
      }
      else
      {
        base.Start(this.RoomParam);
      }

    }

    void OnQuickEnterRoomFail(EQuickEnterRoomRes res)
    {
      // Both handlers remove both listeners, so the first reply ends the wait and the other reply
      // is no longer heard.
      Messenger<EQuickEnterRoomRes>.RemoveListener(ClientRoom.str_CallbackQuickEnterRoomFail, OnQuickEnterRoomFail);
      Messenger<GameMsg_S2C_CreateRoomSuc>.RemoveListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnCreateRoomSuc);
      // The failure enum's name is used as the localization key, and then the room is quit.
      UIMessageMgr.ShowMessageBoxOnlyOK( Localization.Get(res.ToString()), null);
      UIMessageMgr.HideLoadingWnd();

      AppInterface.RoomModule.QuitRoom();
    }

    void OnCreateRoomSuc(GameMsg_S2C_CreateRoomSuc suc)
    {
      Messenger<EQuickEnterRoomRes>.RemoveListener(ClientRoom.str_CallbackQuickEnterRoomFail, OnQuickEnterRoomFail);
      Messenger<GameMsg_S2C_CreateRoomSuc>.RemoveListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnCreateRoomSuc);
      // The room now exists on the server, so normal startup continues with the param saved in
      // Start.
      base.Start(this.RoomParam);
    }

    public override void Update()
    {
      base.Update();
      if (this.dancerCtrl != null)
      {
        this.dancerCtrl.Update();
      }
      CheckIsInDancingArea();
      m_Time += Time.deltaTime;
      effecttimer += Time.deltaTime;
      // Replays the fishing marker particles every 10 seconds; at 60 fps this is about every 600
      // frames.
      if (effecttimer > 10.0f)
      {
        effecttimer = 0;
        SetFishPosEffectShow();
      }

      byte fishIndex = 0;
      if (m_Time > 1.0f)
      {
        // When the joystick window is not visible, the entry window is hidden and m_Time is not
        // reset. The check then repeats every frame until the joystick shows again.
        if (!UIManager.IsUIShowing(UIFlag.ui_joy_stick) || !UIManager.GetUIWnd(UIFlag.ui_joy_stick).CachedGameObject.activeSelf)
        {
          UI_FishingEnterWnd.Hide();
          return;
        }

        m_Time = 0;
        bool isShow = false;
        // Collider.bounds is a world axis-aligned box. The first area in dictionary order that
        // contains the player wins, and its key becomes fishIndex.
        foreach (KeyValuePair<byte, Collider> item in m_DicFishingArea)
        {
          if (item.Value.bounds.Contains(LocalPlayer.player.transform.position))
          {
            isShow = true;
            fishIndex = item.Key;
            // If a fishing parameter already exists, its index is updated in place before the
            // parameter is replaced below.
            if (CSingleton<ClientFish>.Singleton.CurFishParame == null)
            {
              break;
            }
            CSingleton<ClientFish>.Singleton.CurFishParame.index = fishIndex;
            break;
          }
        }

        // Outside the Waite room model, a new FishingParameter is shared through ClientFish and
        // passed to the entry window.
        if (isShow)
        {
          var room = AppInterface.RoomModule.GetRoom();
          if (room != null && room.EModel != eRoomModel.Waite)
          {
            FishingParameter fishParam = new FishingParameter();
            fishParam.room = room;
            fishParam.index = fishIndex;
            fishParam.m_FishingCollider = m_DicFishingArea;
            CSingleton<ClientFish>.Singleton.CurFishParame = fishParam;
            UI_FishingEnterWnd.Create(UIFlag.ui_spirit, fishParam);
            return;
          }
        }
        else
        {
          UI_FishingEnterWnd.Hide();
        }
      }
    }
    #region virtual methods

    public override void Dispose()
    {
      ClientMusicPlayer.Singleton.CurrentMusicPlace = (ushort)eMusicPlace.WhenNull;
      if (this.dancerCtrl != null)
      {
        this.dancerCtrl.Destroy();
      }

      // Each billboard is handed back through RecycleModelUI before the map is cleared.
      using (var itr = this.dicFireworksTop.GetEnumerator())
      {
        while (itr.MoveNext())
        {
          AppInterface.GUIModule.BillboardUI.RecycleModelUI(itr.Current.Value);
        }
      }

      this.dicFireworksTop.Clear();
      base.Dispose();

      // Each JapanNPC object is destroyed immediately and the list is emptied after base.Dispose.
      if (m_listNPC != null)
      {
        for (int i = 0; i < m_listNPC.Count; i++)
        {
          UnityEngine.Object.DestroyImmediate(m_listNPC[i]);
        }
        m_listNPC.Clear();
      }

      // Puts the camera back to the stored original local position and angles.
      this.ResetCam();

      // Releases the fishing-marker effect asset that InitFishPosEffect loaded.
      if (this.fishFXAsset != null)
      {
        this.fishFXAsset.Destroy();
        this.fishFXAsset = null;
      }
      // Deer bookkeeping is reset so that a later load starts with an empty list.
      m_ListDeers.Clear();
      m_DeerRand = -1;
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    protected override void LoadStage()
    {
      // Loads the stage from Stage/Worldwide/ using the name set in Start; LoadStageComplete is
      // the callback.
      this.StageAsset = new StageAssetItem("Stage/Worldwide/", this.RoomParam.m_StageName);
      this.StageAsset.Load(this.LoadStageComplete);
    }

    protected override void LoadStageComplete()
    {
      base.LoadStageComplete();

      this.LightObject = AppInterface.RoomModule.GetRoomLight(this.RoomRoot, 0.75f);

      // The stage is instantiated at the origin, then parented under RoomRoot with unit scale and
      // zero local offset.
      this.StageObject = UnityEngine.Object.Instantiate(this.StageAsset.Prefab, Vector3.zero, Quaternion.identity) as GameObject;
      this.StageObject.transform.parent = this.RoomRoot;
      this.StageObject.transform.localScale = Vector3.one;
      this.StageObject.transform.localPosition = Vector3.zero;

      this.dancePosRoot = this.StageObject.transform.Find("DancePos");
      // The DancePos children become the dance spots in sibling order. Without that node the list
      // is left untouched.
      if (this.dancePosRoot)
      {
        dancePosList.Clear();
        foreach (Transform child in dancePosRoot)
        {
          this.dancePosList.Add(child);
        }
      }

      Transform danceAreaTrans = this.StageObject.transform.Find("DancingArea");
      if (danceAreaTrans != null)
      {
        // Example: DancingArea at (0,0,10) with local scale (8,4,6) gives a box spanning x -4..4,
        // y -2..2 and z 7..13.
        this.danceArea = new Bounds(danceAreaTrans.position, danceAreaTrans.localScale);
      }

      Transform fireworkPrefab = this.StageObject.transform.Find("FireworksPrefab");
      if (fireworkPrefab != null)
      {
        this.fireworkPrefabList = new GameObject[fireworkPrefabCount];
        // Takes the first fireworkPrefabCount children. The Firework tag lets CheckHitFeedback
        // recognize clicks on copies made from these templates.
        for (int i = 0; i < fireworkPrefabCount; i++)
        {
          this.fireworkPrefabList[i] = fireworkPrefab.GetChild(i).gameObject;
          this.fireworkPrefabList[i].tag = TagName.Firework;
          this.fireworkPrefabList[i].layer = (int)CameraLayer.Feedback;  //设置fireworks的prefab图层，使其射线检测能射在上面

        }
      }

      Transform fireworkEffPrefab = this.StageObject.transform.Find("FireworksEffectPrefab");
      if (fireworkEffPrefab != null)
      {
        // Effect templates are read in the same child order as the firework templates, so one
        // quality maps to the same index in both arrays.
        this.fireworkEffPrefabList = new GameObject[fireworkPrefabCount];
        for (int i = 0; i < fireworkPrefabCount; i++)
        {
          this.fireworkEffPrefabList[i] = fireworkEffPrefab.GetChild(i).gameObject;
        }
      }

      Transform firworkPosRoot = this.StageObject.transform.Find("FireworksPos");
      if (firworkPosRoot != null)
      {
        // One entry per FireworksPos child; the server's firework position key is used directly as
        // the index.
        this.fireworkPos = new Transform[firworkPosRoot.childCount];
        for (int i = 0; i < this.fireworkPos.Length; i++)
        {
          this.fireworkPos[i] = firworkPosRoot.GetChild(i);
        }
      }

      // InitFireworkPos must exist, because its result is used without a check. Spawned fireworks
      // become its children.
      this.fireworkParent = this.StageObject.transform.Find("InitFireworkPos").gameObject;
      this.fireworkParent.layer = (int)CameraLayer.Feedback;   //设置实例化出来的fireworks的父节点，使其射线检测能射在上面

      this.SetStageCell();
      // The fishing points, fisherman, NPCs and deer are loaded by a coroutine after the stage is
      // set up.
      GameDefine.Mono.StartCoroutine(LoadFishingPoint());
    }

    /// <summary>
    /// Loads in strict sequence: the fishing-point prefab, then the fisherman model, then the
    /// configured NPCs and the deer. Each wait polls IsLoadComplete once per frame.
    /// </summary>
    private IEnumerator LoadFishingPoint()
    {
      this.m_assetFish = new Common.NGUIAssetItem(UIFlag.ui_travel_world, "JapanNpcPos");
      this.m_assetFish.Load(() =>
      {
        GameObject prefab = (GameObject)this.m_assetFish.Prefab;

        Transform root = this.StageObject.transform.Find("NpcPos");
        // The fishing-point layout is placed under NpcPos with zero local offset and named
        // FishPos.
        GameObject fishPos = GameObject.Instantiate<GameObject>(prefab, Vector3.zero, Quaternion.identity, root);
        fishPos.name = "FishPos";
        fishPos.transform.localPosition = Vector3.zero;

        fishPos.transform.Find("FishingPos");
        Transform AreaRoot = fishPos.transform.Find("FishingPos/AreaRoot");
        // Each AreaRoot child becomes one fishing area.
        int count = AreaRoot.childCount;
        for (int i = 0; i < count; i++)
        {
          byte areaIndex = 1;
          // TryParse writes 0 when a name is not a byte, so such a child gets the key 0. When a
          // key repeats, the first collider is kept.
          byte.TryParse(AreaRoot.GetChild(i).name, out areaIndex);
          if (!this.m_DicFishingArea.ContainsKey(areaIndex))
          {
            Collider AreaCollider = AreaRoot.GetChild(i).transform.GetComponent<Collider>();
            this.m_DicFishingArea.Add(areaIndex, AreaCollider);
          }
        }
        // CheckFish moves and rotates this marker before handing it to MoveToAndFish.
        FishingPos = fishPos.transform.Find("FishingPos/FishingPos").gameObject;
        // The marker effects are parented under AreaRoot so they sit among the fishing areas.
        InitFishPosEffect(AreaRoot);
      });

      while (!this.m_assetFish.IsLoadComplete)
      {
        yield return null;
      }

      // The fisherman model is placed under NpcPos at a fixed local position, turned -20 degrees
      // around the vertical axis.
      this.modelAssetItem = new Common.ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, "NPC_yufu");
      this.modelAssetItem.Load(() =>
      {
        GameObject prefab = (GameObject)this.modelAssetItem.Prefab;

        Transform root = this.StageObject.transform.Find("NpcPos").transform;
        GameObject npc = UnityEngine.Object.Instantiate(this.modelAssetItem.Prefab) as GameObject;
        npc.transform.parent = root;
        npc.transform.localPosition = new Vector3(41.43f, 0f, -20.13f);
        npc.transform.localEulerAngles = new Vector3(0f, -20f, 0f);
        npc.SetActive(true);
        npc.name = "201";
      });

      while (!this.modelAssetItem.IsLoadComplete)
      {
        yield return null;
      }

      // Runs only after both loads have finished; the NPCs and deer are then placed into
      // StageObject.
      this.InitNPC(this.StageObject);
      this.InitDeer(this.StageObject);
    }

    private void SetFishPosEffectShow()
    {
      if (fishEffectList.Count < 1)
      {
        return;
      }
      for (int i = 0; i < fishEffectList.Count; i++)
      {
        this.fishEffectList[i].Play();
      }
    }

    /// <summary>
    /// Any previous marker asset is destroyed first. Once the new asset loads, four copies go under
    /// root at fixed local offsets, and their particle systems are added to fishEffectList for the
    /// periodic replay.
    /// </summary>
    private void InitFishPosEffect(Transform root)
    {
      if (this.fishFXAsset != null)
      {
        this.fishFXAsset.Destroy();
        this.fishFXAsset = null;
      }
      this.fishFXAsset = new Common.EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "FX_diaoyubiaoshi_001");
      this.fishFXAsset.Load(() =>
      {
        GameObject prefab = this.fishFXAsset.Prefab as GameObject;

        GameObject effectObj1 = GameObject.Instantiate<GameObject>(prefab, root);
        effectObj1.transform.localPosition = new Vector3(-6f, -1.8f, 4f);
        effectObj1.transform.localRotation = Quaternion.identity;
        effectObj1.transform.localScale = Vector3.one;
        ParticleSystem ps1 = effectObj1.GetComponent<ParticleSystem>();
        this.fishEffectList.Add(ps1);

        GameObject effectObj2 = GameObject.Instantiate<GameObject>(prefab, root);
        effectObj2.transform.localPosition = new Vector3(-8f, -1.8f, -5f);
        effectObj2.transform.localRotation = Quaternion.identity;
        effectObj2.transform.localScale = Vector3.one;
        ParticleSystem ps2 = effectObj2.GetComponent<ParticleSystem>();
        this.fishEffectList.Add(ps2);

        GameObject effectObj3 = GameObject.Instantiate<GameObject>(prefab, root);
        effectObj3.transform.localPosition = new Vector3(9f, -1.8f, 0f);
        effectObj3.transform.localRotation = Quaternion.identity;
        effectObj3.transform.localScale = Vector3.one;
        ParticleSystem ps3 = effectObj3.GetComponent<ParticleSystem>();
        this.fishEffectList.Add(ps3);

        GameObject effectObj4 = GameObject.Instantiate<GameObject>(prefab, root);
        effectObj4.transform.localPosition = new Vector3(5f, -1.8f, 5f);
        effectObj4.transform.localRotation = Quaternion.identity;
        effectObj4.transform.localScale = Vector3.one;
        ParticleSystem ps4 = effectObj4.GetComponent<ParticleSystem>();
        this.fishEffectList.Add(ps4);

      });
    }

    /// <summary>
    /// 实例化npc
    /// </summary>
    /// <param name="objStage"></param>
    public void InitNPC(GameObject objStage)
    {
      // Builds a new list from the world NPC config rows whose scene ID matches this stage.
      // JapanNPC.Init places each NPC into objStage.
      m_listNPC = new List<JapanNPC>();
      for (int i = 0; i < Config_t_world_npc.Singleton.Array.Length; i++)
      {
        Item_t_world_npc data = Config_t_world_npc.Singleton.Array[i];
        if (data.f_SceneID != this.RoomParam.m_StageID)
        {
          continue;
        }

        JapanNPC tem = JapanNPC.Init(objStage, data, this);
        m_listNPC.Add(tem);
      }
    }

    public void TrySpeakToNPC(Item_t_world_npc npcConfig)
    {
      JapanNPC npc = FindNPC(npcConfig);
      // JapanNPC is a Unity object, so the implicit bool test is false for both null and destroyed
      // NPCs.
      if (!npc)
      {
        return;
      }

      // Example: NPC at the origin and player at (10,0,0). The distance is 10, which is more than
      // 2, so the target becomes (1.5,0,0): 1.5 units from the NPC on the player's side, at the
      // player's height.
      if (Vector3.Distance(LocalPlayer.player.transform.position, npc.transform.position) > 2.0f)
      {
        Vector3 pos = npc.transform.position + (LocalPlayer.player.transform.position - npc.transform.position).normalized * 1.5f;
        pos.y = LocalPlayer.player.transform.position.y;
        // The talk broadcast is deferred to the arrival callback. The position is synced only when
        // MoveTo accepts the move.
        if (LocalPlayer.MoveTo(pos, () =>
          {
            Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", npc.gameObject);
          }))
        {
          this.SelfPlayerSyncPosition(pos);
        }
      }
      else
      {
        Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", npc.gameObject);
      }
    }

    /// <summary>
    /// Uses the same approach as TrySpeakToNPC for any point. When the player is already within 2
    /// units, nothing moves and finished is not invoked.
    /// </summary>
    public void TryMoveToPos(Vector3 vec, System.Action finished)
    {
      if (Vector3.Distance(LocalPlayer.player.transform.position, vec) > 2.0f)
      {
        Vector3 pos = vec + (LocalPlayer.player.transform.position - vec).normalized * 1.5f;
        pos.y = LocalPlayer.player.transform.position.y;
        if (LocalPlayer.MoveTo(pos, finished))
        {
          this.SelfPlayerSyncPosition(pos);
        }
      }
    }

    public JapanNPC FindNPC(Item_t_world_npc npcConfig)
    {
      // Matches NPCs by reference to the config row that was passed in.
      return this.m_listNPC.Find((JapanNPC n) =>
      {
        return n.Config == npcConfig;
      });
    }


    /// <summary>
    /// 实例化小鹿
    /// </summary>
    /// <param name="objStage"></param>
    private void InitDeer(GameObject objStage)
    {
      // Each Deer.Init call reports its transform through the callback, which adds it to
      // m_ListDeers.
      for (int i = 0; i < RoomJapan.DeerCount; i++)
      {
        Deer.Init(objStage, i, this, (Transform Tran) =>
        {
          m_ListDeers.Add(Tran);
        });
      }
    }

    /// <summary>
    /// 重置镜头
    /// </summary>
    private void ResetCam()
    {
      this.CurrentCamera.transform.localPosition = m_OriginalPos;
      this.CurrentCamera.transform.localEulerAngles = m_OriginalAngle;
    }

    /// <summary>
    /// 加载其它
    /// </summary>
    protected override void LoadOther()
    {
      // The counter is reset before the three loads start; each completion calls
      // LoadOtherComplete.
      this.loadOtherCount = 0;
      this.ClickEffectAsset = new Common.EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "Click_indicator");
      this.ClickEffectAsset.Load(LoadOtherComplete);

      // 马上自动开始的浅蓝色光圈
      this.SmallMaskAsset = new Common.EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Small");
      this.SmallMaskAsset.Load(LoadOtherComplete);

      // 正在开始的深蓝色光圈
      this.BigMaskAsset = new Common.EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Big");
      this.BigMaskAsset.Load(LoadOtherComplete);
    }

    protected override void LoadOtherComplete()
    {
      this.loadOtherCount++;
      // Only the third completion, after the click indicator and both mask effects have loaded,
      // continues. The click indicator copy is then created hidden under RoomRoot.
      if (this.loadOtherCount == 3)
      {
        base.LoadOtherComplete();
        this.IndicatorObject = UnityEngine.Object.Instantiate(this.ClickEffectAsset.Prefab) as GameObject;
        this.IndicatorObject.transform.parent = this.RoomRoot;
        this.IndicatorObject.transform.localScale = Vector3.one;
        this.IndicatorObject.SetActive(false);
      }
    }

    /// <summary>
    /// 加载UI
    /// </summary>
    protected override void LoadUI()
    {
      // UI loading runs as a coroutine so that the windows can be shown across frames.
      GameDefine.Mono.StartCoroutine(AsyncLoadUI());
    }

    private IEnumerator AsyncLoadUI()
    {
      // Each ShowUIAsync enumerator is advanced one MoveNext per frame until it finishes, so the
      // window groups appear strictly in this order.
      var itor2 = UIManager.ShowUIAsync(UIFlag.ui_travel_world, UIFlag.ui_japan, UIFlag.none);
      while (itor2.MoveNext())
      {
        yield return null;
      }

      var itor3 = UIManager.ShowUIAsync(UIFlag.ui_joy_stick);
      while (itor3.MoveNext())
      {
        yield return null;
      }

      var itor4 = UIManager.ShowUIAsync(UIFlag.ui_room_common);
      while (itor4.MoveNext())
      {
        yield return null;
      }

      var itor = UIManager.ShowUIAsync(UIFlag.ui_world, UIFlag.ui_chat_bubble);
      while (itor.MoveNext())
      {
        yield return null;
      }

      // Set only after all four groups have been shown.
      this.IsLoadUIComplete = true;
    }

    protected override void BeginEnterRoom()
    {
      base.BeginEnterRoom();
      // Applies the taiko dancers and firework points that ClientWorld already holds, so state
      // from before entry appears. Later changes arrive through messages.
      this.OnSyncTaikoInfo();
      this.OnRefreshFireworkPos(CSingleton<ClientWorld>.Singleton.FireworkPosList);
    }


    /// <summary>
    /// 跳舞时不能移动
    /// </summary>
    protected override void OnClickRay(Ray ray)
    {
      // Clicks meant for moving are ignored while the local player is dancing or fishing.
      if (this.dancerCtrl.GetDancer(LocalPlayer.roleId) != null)
        return;

      if (LocalPlayer.player.IsFishing)
        return;

      base.OnClickRay(ray);
    }

    protected override bool CheckHitFeedback(GameObject hitObj)
    {
      // OnRefreshFireworkPos names fireworks after their position key, so the name parses back to
      // that key.
      if (hitObj.CompareTag(TagName.Firework))
      {
        ClickFirework(ushort.Parse(hitObj.name));
        return true;
      }
      else if (hitObj.CompareTag(TagName.NPC))
      {
        Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", hitObj);
        return true;
      }
      else if (hitObj.name.Equals(TagName.XiaoLu))
      {
        Messenger<GameObject>.Broadcast("JapanDeerClicked", hitObj);
        return true;
      }
      // False means the hit object was not handled by any case here.
      return false;
    }

    protected override void OnChangeCarriedBabyView(uint roleID, bool isUsing)
    {
      base.OnChangeCarriedBabyView(roleID, isUsing);
      var roomPlayer = this.GetRoomPlayer(roleID);
      // When baby view is turned off for a dancer, the entry is re-added with the room player.
      // This replaces the baby-info entry that DancerCtrlAddPlayer made while baby view was on.
      if (!isUsing && dancerCtrl.GetDancer(roleID) != null && roomPlayer != null)
      {
        this.dancerCtrl.RemoveOneDancer(roleID);
        this.dancerCtrl.AddDancer(roleID, roomPlayer);
      }
    }

    protected override void OnQuitPlayer(uint roleId)
    {
      if (this.dancerCtrl != null)
      {
        // The dancer is removed before the base class handles the quitting player.
        this.dancerCtrl.RemoveOneDancer(roleId);
      }
      base.OnQuitPlayer(roleId);
    }

    #endregion
    private void CheckIsInDancingArea()
    {
      // The position is tested every 20th call. A broadcast is sent only when the result differs
      // from isInDancingArea, so listeners hear transitions rather than every test.
      if (this.LocalPlayer != null)
      {
        if (this.danceArea != null)
        {
          this.checkTimer++;
          if (this.checkTimer >= 20)
          {
            checkTimer = 0;
            if (this.danceArea.Contains(this.LocalPlayer.player.transform.position) != this.isInDancingArea)
            {
              this.isInDancingArea = !this.isInDancingArea;
              Messenger<bool>.Broadcast("changeDancingAreaState", this.isInDancingArea);
            }
          }
        }
      }
    }

    /// <summary>
    /// 请求前往舞台
    /// </summary>
    private void GoToRoomDancePos(byte posIndex)
    {
      // An out-of-range index is ignored. On arrival, the stage setting window is closed and the
      // dance setting window opens for that position.
      if (posIndex < this.dancePosList.Count)
      {
        this.LocalPlayer.MoveTo(this.dancePosList[posIndex].position, delegate ()
        {
          UIManager.HideUIWnd(UIFlag.ui_stage_setting);
          UI_Japan_DanceSettingWnd.CreateUI(posIndex);
        });
      }
    }

    private void OnSyncTaikoInfo()
    {
      // Runs once, only after everything has loaded, from whichever of the sync message or
      // BeginEnterRoom first meets the condition. GetDancerPos maps positions to role IDs.
      if (!this.isInitTaikoInfo && this.IsAllLoadComplete)
      {
        this.isInitTaikoInfo = true;
        var dic = CSingleton<ClientWorld>.Singleton.GetDancerPos;
        foreach (var item in dic)
        {
          this.DancerCtrlAddPlayer(item.Value, item.Key);
        }
      }
    }

    /// <summary>
    /// 开始跳舞
    /// </summary>
    private void OnBeginRoomDance(byte pos, bool isOnHook)
    {
      if (!this.isInitTaikoInfo) return;

      var uid = CSingleton<ClientWorld>.Singleton.GetDancePosRoleID(pos);
      // A role ID of 0 means nobody is at the position, so the event is ignored. Otherwise the ID
      // is compared with the local role to choose the path.
      if (uid != 0)
      {
        if (uid == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
        {
          this.DancerCtrlAddPlayer(LocalPlayer.roleId, pos);
          this.isOnHook = isOnHook;
          // On-hook dancing plays by itself; otherwise the interactive taiko coroutine runs.
          if (isOnHook)
            this.SelfBeginOnHook();
          else
            GameDefine.Mono.StartCoroutine(this.SelfBeginTaikoDance());
        }
        else
        {
          this.OtherPlayEnterDance(uid, pos);
        }
      }
    }

    /// <summary>
    /// 本人开始击鼓
    /// </summary>
    private IEnumerator SelfBeginTaikoDance()
    {
      // The empty mask stays up until OnBeginTaikoDance. One frame passes before the UI is hidden,
      // the camera is switched to the dance stage and camera control is locked.
      UIMessageMgr.ShowMsgEmptyMask(true);
      yield return null;
      Messenger<bool>.Broadcast("OnChangeUIDisplayState", false);
      Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState", true, this.dancePosRoot.gameObject, 13.0f);
      CameraOperationController.CanUsed = false;

      var musicID = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSongId;
      var musicDiff = (byte)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameLevel;
      var loadComplete = false;

      // loadComplete is set in the dance load callback. The dance windows are shown in the
      // meantime, and then the coroutine waits for the flag.
      dancerCtrl.BeginDance(musicID, OnDanceMusicComplete, () =>
      {
        loadComplete = true;
      });

      yield return GameDefine.Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance,
        UIFlag.ui_dress_select,
        UIFlag.none));

      while (!loadComplete)
        yield return null;

      //显示击鼓
      UI_DanceTaiko.CreateUI(musicID, musicDiff);

      // Waits until the taiko window reports that it is showing before subscribing.
      while (!UIManager.IsUIShowing(UIFlag.ui_dance_taiko))
        yield return null;

      // The listener is added just before the song info panel is requested, so the panel's end
      // triggers OnBeginTaikoDance. That handler removes itself, so it runs once per round.
      Messenger.AddListener("DanceInfoPanelAnimOver", OnBeginTaikoDance);
      Messenger.Broadcast("ShowSongInfoPanel");
    }

    private void OnBeginTaikoDance()
    {
      UIMessageMgr.ShowMsgEmptyMask(false);
      Messenger.RemoveListener("DanceInfoPanelAnimOver", OnBeginTaikoDance);

      // Music starts only after the panel animation; the taiko window's root is then activated.
      this.dancerCtrl.PlayDancingMusic();
      UIManager.HideUIWnd(UIFlag.ui_dress_select);
      UIManager.GetUIWnd(UIFlag.ui_dance_taiko).SetActiveByRoot(true);
    }

    /// <summary>
    /// 本人 挂机击鼓
    /// </summary>
    private void SelfBeginOnHook()
    {
      UIManager.GetUIWnd(UIFlag.ui_japan).SetActiveByRoot(false);
      AppInterface.GUIModule.BillboardUI.SetParentRootActive(true);
      // On-hook mode picks a random Japan song each round. Its window is created and the music
      // starts inside the load callback.
      uint musicID = Config_t_music.Singleton.RandomJapanMusic();
      dancerCtrl.BeginDance(musicID, this.OnDanceMusicComplete, () =>
      {
        UI_DanceOnHook.CreateUI(dancePosRoot);
        this.dancerCtrl.PlayDancingMusic();
      });
    }

    private void OnDanceMusicComplete()
    {
      // Each finished song starts another round. The taiko path sends the soul update, hides the
      // taiko window and stores a random song in chooseSongId, which SelfBeginTaikoDance reads on
      // its rerun.
      if (this.isOnHook)
        SelfBeginOnHook();
      else
      {
        Messenger.Broadcast(UI_DanceTaiko.SendMsgUpdateSoul);
        UIManager.HideUIWnd(UIFlag.ui_dance_taiko);
        CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSongId = Config_t_music.Singleton.RandomJapanMusic();
        GameDefine.Mono.StartCoroutine(this.SelfBeginTaikoDance());
      }
    }

    /// <summary>
    /// 其它玩家开始击鼓
    /// </summary>
    private void OtherPlayEnterDance(uint roleID, byte pos)
    {
      this.DancerCtrlAddPlayer(roleID, pos);
    }

    private void DancerCtrlAddPlayer(uint roleID, byte pos)
    {
      if (dancerCtrl != null)
      {
        var p = this.GetRoomPlayer(roleID);
        if (p == null)
        {
          return;
        }
        // Players in baby view are registered with their baby info. If that info is null, no entry
        // is added, but the player is still moved.
        if (!p.roomPlayer.IsBabyView)
        {
          this.dancerCtrl.AddDancer(p.roleId, p);
        }
        else
        {
          var babyInfo = BabyControl.GetRoomBabyInfo(roleID);
          if (babyInfo != null)
          {
            this.dancerCtrl.AddDancer(roleID, babyInfo);
          }
        }

        // Snaps the player to the spot's position and rotation; an out-of-range pos leaves the
        // player where they are.
        if (pos < this.dancePosList.Count)
        {
          p.player.transform.position = this.dancePosList[pos].position;
          p.player.transform.rotation = this.dancePosList[pos].rotation;
        }
      }
    }

    /// <summary>
    /// 结束击鼓
    /// </summary>
    private void OnEndRoomDance(uint roleId, byte pos)
    {
      if (!this.isInitTaikoInfo) return;

      if (roleId == LocalPlayer.roleId)
      {
        // On-hook mode restores the Japan window and hides the on-hook window. Taiko mode restores
        // the UI, camera and camera control and hides the taiko window. Both paths remove the
        // local dancer and end the dance.
        if (this.isOnHook)
        {
          UIManager.GetUIWnd(UIFlag.ui_japan).SetActiveByRoot(true);
          UIManager.HideUIWnd(UIFlag.ui_dance_onhook);

          this.dancerCtrl.RemoveOneDancer(LocalPlayer.roleId);
          this.dancerCtrl.EndDance();
        }
        else
        {
          Messenger<bool>.Broadcast("OnChangeUIDisplayState", true);
          Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState", false, null, 13);
          CameraOperationController.CanUsed = true;
          UIManager.HideUIWnd(UIFlag.ui_dance_taiko);
          this.dancerCtrl.RemoveOneDancer(LocalPlayer.roleId);
          this.dancerCtrl.EndDance();
        }

        // After the local dance ends, the remaining dancers are set to idle.
        this.dancerCtrl.AllDancerPlayIdle();
      }
      else
      {
        // For a remote player, only their dancer entry is removed.
        this.dancerCtrl.RemoveOneDancer(roleId);
      }
    }

    /// <summary>
    /// 刷新烟花点
    /// </summary>
    private void OnRefreshFireworkPos(List<ushort> posList)
    {
      // Each listed position is cleared first and then respawned only if ClientWorld still has a
      // config for it, so a position with no config ends up empty.
      for (int i = 0; i < posList.Count; i++)
      {
        var key = posList[i];
        if (this.dicFirework.ContainsKey(posList[i]))
        {
          UnityEngine.Object.Destroy(this.dicFirework[key]);
          this.dicFirework.Remove(key);

          if (this.dicFireworksTop.ContainsKey(key))
          {
            AppInterface.GUIModule.BillboardUI.RecycleModelUI(this.dicFireworksTop[key]);
            this.dicFireworksTop.Remove(key);
          }
        }

        var config = CSingleton<ClientWorld>.Singleton.GetFirework(key);
        if (config != null)
        {
          // Example: quality 2 uses fireworkPrefabList[1]. The copy is placed at fireworkPos[key]
          // and named after key for click lookup.
          GameObject firework = NGUITools.AddChild(this.fireworkParent, this.fireworkPrefabList[config.f_Quality - 1]);
          firework.transform.position = this.fireworkPos[key].position;
          firework.transform.rotation = this.fireworkPos[key].rotation;
          firework.name = key.ToString();
          firework.SetActive(true);
          this.dicFirework[key] = firework;

          if (!this.dicFireworksTop.ContainsKey(key))
          {
            // The billboard follows the firework's TopPos child and shows the config name.
            UI_Billboard_ModelName modelTopUI = AppInterface.GUIModule.BillboardUI.GetModelTopUI(firework.transform.Find("TopPos"), this.CurrentCamera, 0.1f);
            modelTopUI.Show(config.f_Name, null, false, 0U);
            this.dicFireworksTop[key] = modelTopUI;
          }
        }
      }
    }

    /// <summary>
    /// 其他玩家点燃烟花
    /// </summary>
    private void OnNotifyLightFirework(ushort pos, byte fireworkID)
    {
      // Only fireworks that are spawned are handled. Their map entries are removed at once, while
      // the object itself stays until the effect coroutine destroys it.
      if (this.dicFirework.ContainsKey(pos))
      {
        var config = Config_t_world_firework.Singleton.GetConfig(fireworkID);
        if (config != null)
        {
          GameDefine.Mono.StartCoroutine(PlayOneFireworkEffect(config.f_Quality, this.dicFirework[pos]));
          this.dicFirework.Remove(pos);

          if (this.dicFireworksTop.ContainsKey(pos))
          {
            AppInterface.GUIModule.BillboardUI.RecycleModelUI(this.dicFireworksTop[pos]);
            this.dicFireworksTop.Remove(pos);
          }
        }
      }
    }

    /// <summary>
    /// 点开烟花
    /// </summary>
    /// <param name="pos"></param>
    private void ClickFirework(ushort pos)
    {
      // The light request is sent only if ClientWorld still has a firework at the position;
      // otherwise a localized tip is shown.
      var config = CSingleton<ClientWorld>.Singleton.GetFirework(pos);
      if (config != null)
      {
        CSingleton<ClientWorld>.Singleton.SendMsgLightFirework(pos);
      }
      else
      {
        UIMessageMgr.ShowMessageTips(Localization.Get("该烟花已被点燃！"));
      }
    }

    /// <summary>
    /// 本人点燃烟花
    /// </summary>
    private void OnSelfLightFirework(ushort pos, byte fireworkID)
    {
      // Uses the same bookkeeping as OnNotifyLightFirework, but the coroutine also moves the
      // camera and grants the reward.
      if (this.dicFirework.ContainsKey(pos))
      {
        GameDefine.Mono.StartCoroutine(PlaySelfLightFireworkEffect(fireworkID, this.dicFirework[pos]));
        this.dicFirework.Remove(pos);

        if (this.dicFireworksTop.ContainsKey(pos))
        {
          AppInterface.GUIModule.BillboardUI.RecycleModelUI(this.dicFireworksTop[pos]);
          this.dicFireworksTop.Remove(pos);
        }
      }
    }

    private IEnumerator PlayOneFireworkEffect(byte fireworkIndex, GameObject firework)
    {
      // Quality runs from 1 to the template count; for example, quality 3 with three templates
      // uses index 2. The effect plays for 5 seconds, then the effect and the firework are
      // destroyed. The null checks cover objects that were destroyed in between.
      if (fireworkIndex > 0 && fireworkIndex <= this.fireworkEffPrefabList.Length)
      {
        GameObject effectObj = NGUITools.AddChild(this.StageObject, this.fireworkEffPrefabList[fireworkIndex - 1]);
        effectObj.transform.position = firework.transform.position;
        effectObj.SetActive(true);
        yield return new WaitForSeconds(5.0f);

        if (effectObj != null)
        {
          UnityEngine.Object.Destroy(effectObj);
        }

        if (firework != null)
        {
          UnityEngine.Object.Destroy(firework);
        }
      }
    }

    /// <summary>
    /// 本人点燃烟花的效果播放 与 屏幕相机位置移动
    /// </summary>
    private IEnumerator PlaySelfLightFireworkEffect(byte fireworkID, GameObject firework)
    {
      var config = Config_t_world_firework.Singleton.GetConfig(fireworkID);
      if (config != null)
      {
        GameObject effectObj = NGUITools.AddChild(this.StageObject, this.fireworkEffPrefabList[config.f_Quality - 1]);
        effectObj.transform.position = firework.transform.position;
        effectObj.SetActive(true);

        // Waits for the camera sequence, about LookFireworkTimeDis seconds, before cleanup. The
        // reward window opens after both objects are destroyed.
        yield return GameDefine.Mono.StartCoroutine(PlayCameraEffectOfLightFirework(effectObj));

        if (effectObj != null)
        {
          UnityEngine.Object.Destroy(effectObj);
        }

        if (firework != null)
        {
          UnityEngine.Object.Destroy(firework);
        }
        UI_ItemRewardWnd.Create(GameHelper.ParseRewardItems(config.f_Reward));
      }
    }

    private IEnumerator PlayCameraEffectOfLightFirework(GameObject firework)
    {
      // Camera control is locked, the UI is hidden and the mask is shown; all three are undone at
      // the end of the coroutine.
      CameraOperationController.CanUsed = false;
      // UI 不显示
      Messenger<bool>.Broadcast("OnChangeUIDisplayState", false);
      UIMessageMgr.ShowMsgEmptyMask(true);

      // The original field of view, position and rotation are saved so they can be set back
      // afterwards.
      var oFov = CurrentCamera.fieldOfView;
      var oPos = CurrentCamera.transform.position;
      var oRo = CurrentCamera.transform.rotation;
      Transform caTrans = CurrentCamera.transform;

      //镜头融入
      var tweenFOV = TweenFOV.Begin(CurrentCamera.gameObject, 2f, 55f);
      tweenFOV.delay = 0.5f;

      //镜头推近
      var disPos = caTrans.position + (caTrans.position - firework.transform.position).normalized * RoomJapan.LookFireworkDis;
      var tweenPos = TweenPosition.Begin(caTrans.gameObject, 2f, disPos);
      tweenPos.worldSpace = true;
      tweenPos.from = caTrans.position;

      //镜头注视目标上移
      var lookAtTarget = NGUITools.AddChild(firework).transform;
      var tweenTarget = TweenPosition.Begin(lookAtTarget.gameObject, 2.2f,
          new Vector3(0f, RoomJapan.LookFireworkH, 0f));

      // Each frame, the camera turns a fraction clamp01(8*dt) of the remaining angle toward the
      // point, about 0.13 at 60 fps. A near-zero direction is skipped, which keeps LookRotation
      // from getting a zero vector.
      float leftTime = RoomJapan.LookFireworkTimeDis;
      while (leftTime > 0f)
      {
        Vector3 lookAtDir = lookAtTarget.position - caTrans.position;
        if (lookAtDir.magnitude > 0.001f)
        {
          var lookAtRo = Quaternion.LookRotation(lookAtDir);
          caTrans.rotation = Quaternion.Slerp(caTrans.rotation, lookAtRo, Mathf.Clamp01(8f * Time.deltaTime));
        }

        leftTime -= Time.deltaTime;
        yield return null;
      }

      // 还原镜头
      CurrentCamera.fieldOfView = oFov;
      CurrentCamera.transform.position = oPos;
      CurrentCamera.transform.rotation = oRo;

      // UI 恢复显示
      Messenger<bool>.Broadcast("OnChangeUIDisplayState", true);
      UIMessageMgr.ShowMsgEmptyMask(false);
      CameraOperationController.CanUsed = true;
    }

    #region 小鹿动作播放
    private void InitXiaolu()
    {
      transXiaolu = StageObject.transform.Find(TagName.XiaoLu);
      animXiaolu = transXiaolu.GetComponent<Animation>();

    }

    #endregion

    private void LocalPlayerCancelFish()
    {
      // Hides the fishing UI, clears the fishing data, returns the player to idle and removes the
      // rod.
      Messenger<bool>.Broadcast("IsShowFishUI", false);

      CSingleton<ClientFish>.Singleton.ClearFishingData();
      LocalPlayer.player.PlayIdleAnim();
      LocalPlayer.player.DestroyFishRod();
    }

    private void LocalPlayerMoveToFish(byte fishPos)
    {
      // Fishing requests are ignored while the player cannot move.
      if (!this.LocalPlayer.player.CanMove())
        return;

      this.CheckFish(fishPos);
    }

    protected bool CheckSelfCanFish()
    {
      // The checks run in order, and the first failing one shows its tip and returns false. The
      // final sit-down state check fails without a tip.
      if (this.LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.DriveCar
       || this.LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.Sprite)
      {
        UIMessageMgr.ShowMessageTips(Localization.Get("请先解除坐骑状态再执行此操作。"));
        return false;
      }
      if (this.LocalPlayer.player.IsPlayingAnimCard)
      {
        UIMessageMgr.ShowMessageTips(Localization.Get("请先解除当前动作再执行此操作。"));
        return false;
      }
      if (this.LocalPlayer.player.IsSpiritAvatar)
      {
        UIMessageMgr.ShowMessageTips(Localization.Get("请先解除化身技能再执行此操作。"));
        return false;
      }
      if (this.LocalPlayer.IsSitDownIng)
      {
        UIMessageMgr.ShowMessageTips(Localization.Get("请先站立再执行此操作。"));
        return false;
      }
      if (this.LocalPlayer.roomPlayer.moveType == RoomRoleMoveType.Fly)
      {
        UIMessageMgr.ShowMessageTips(Localization.Get("请先解除飞行状态再执行此操作。"));
        return false;
      }
      if (this.LocalPlayer.roomPlayer.IsFlight)
      {
        UIMessageMgr.ShowMessageTips(Localization.Get("请先解除飞行状态再执行此操作。"));
        return false;
      }
      if (this.LocalPlayer.player.IsInSitDownState)
      {
        return false;
      }
      return true;
    }
    protected void CheckFish(byte fishPos)
    {
      if (!this.CheckSelfCanFish())
      {
        return;
      }

      // Bait count is read for the bait ID currently selected in ClientFish.
      var foodID = CSingleton<ClientFish>.Singleton.FishingFoodID;
      // Without bait, a message box is shown and fishing does not start. The
      // cancel is sent only when the box is confirmed.
      if (CSingleton<ClientItem>.Singleton.GetItemAllCount(foodID) < 1)
      {
        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("鱼饵不足！"), () =>
        {
          Messenger.Broadcast("LocalPlayerCancelFish");
        });
        return;
      }

      Collider AreaRoot;
      if (m_DicFishingArea.TryGetValue(fishPos, out AreaRoot))
      {
        // The marker moves to the player and faces the area's center at its own height, so it
        // turns only around the vertical axis.
        FishingPos.transform.position = LocalPlayer.player.transform.position;
        FishingPos.transform.LookAt(new Vector3(AreaRoot.transform.position.x, FishingPos.transform.position.y, AreaRoot.transform.position.z));
        if (LocalPlayer.MoveToAndFish(FishingPos.transform.position, FishingPos))
        {
          // Runs only when MoveToAndFish accepts the move: the position is synced and the
          // start-fishing message is sent with the bait and scene IDs. Zero values are logged but
          // still sent.
          this.SelfPlayerSyncPosition(FishingPos.transform.position);
          var msg = new JallaRa.GameMsg_C2S_StartFishing();
          msg.m_nBaitType = CSingleton<ClientFish>.Singleton.FishingFoodID;
          var room = AppInterface.RoomModule.GetRoom();
          msg.m_nSceneID = (int)room.RoomParam.m_StageID;
          if (msg.m_nBaitType == 0 || msg.m_nSceneID == 0)
          {
            Debug.Log("Error:SceneID:" + msg.m_nSceneID + "msg.m_nBaitType" + msg.m_nBaitType);
          }
          CSingleton<ClientFish>.Singleton.SendStartFish(msg);
        }
      }
      else
      {
        // An unknown area key is only logged; no movement or message follows.
        Debug.Log("FishAreaError");
      }
    }
  }
}
