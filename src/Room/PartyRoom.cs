/*
 * Runs the party room scene: it loads the party stage, wires ride controllers (sky wheel, seesaw,
 * Muwu, copter) and NPCs onto it, keeps each player's swimming state in line with the swim area,
 * and drives the party rite, the wish game and the fireworks. Most behaviour is triggered by
 * Messenger events registered in RegisterMessage and removed in RemoveMessage. Loading runs as
 * LoadStage into LoadStageComplete, which builds the controllers and firework tables, while
 * LoadOther counts five effect loads before it creates the shared effect objects. Update ticks the
 * rite and the throttled swim check, and LateUpdate ticks the wish controller. Spawned fireworks
 * and their name billboards live in two dictionaries keyed by position index, and every add or
 * remove must keep the two in step.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using static Common.AppInterface;
using Common.Messenger;
using Dance.Behavior;
using Modules.UI;
using UIAnimation;
using UnityEngine;
using JallaRa.Network.Utility;
using Object = UnityEngine.Object;

namespace Room;

/// <summary>
/// A room type that is also marked IWorldWideRoom; room-specific behaviour comes from overriding
/// RoomBase hooks for loading, sitting, interaction, swimming and click feedback.
/// </summary>
public sealed class PartyRoom : RoomBase, IWorldWideRoom
{
    /// <summary>
    /// The number of children read from the FireworksPrefab and FireworksEffectPrefab nodes; a
    /// firework quality q selects index q - 1, so qualities 1 to 3 map onto these three slots.
    /// </summary>
    private static int fireworkPrefabCount = 3;

    /// <summary>
    /// Message name that RegisterMessage binds to OnSelfSitDownSkyWheel; broadcasting it asks for a
    /// free sky wheel seat for the local player.
    /// </summary>
    public static string PartyRoomSitDownSkyWheel = "PartyRoomSitDownSkyWheel";

    /// <summary>
    /// Message name that RegisterMessage binds to OnSelfSitDownCoupter.
    /// </summary>
    public static string PartyRoomSitDownCopter = "PartyRoomSitDownCopter";

    /// <summary>
    /// Local height that the camera's look-at point tweens up to above the lit firework effect in
    /// PlayCameraEffectOfLightFirework.
    /// </summary>
    public static float LookFireworkH = 36f;

    /// <summary>
    /// Distance the camera is tweened back, along the line from the firework through the camera,
    /// while the player's own firework plays.
    /// </summary>
    public static float LookFireworkDis = 10f;

    /// <summary>
    /// Seconds the camera keeps turning toward the rising look-at point before it snaps back to its
    /// saved pose.
    /// </summary>
    public static float LookFireworkTimeDis = 6f;

    private SkyWheelCtrl skyWheelCtrl;

    private SeesawCtrl seesawCtrl;

    private MuwuCtrl muwuCtrl;

    private CopterCtrl copterCtrl;

    private PartyRiteCtrl riteCtrl;

    private SendWishCtrl wishCtrl;

    private GameObject weddingRoot;

    private GameObject birthdayRoot;

    private EffectAssetItem wishLineAsset;

    private EffectAssetItem wishBoomAsset;

    private GameObject wishLineObj;

    private GameObject wishBoomObj;

    /// <summary>
    /// Child transforms of the stage's SwimArea node, filled once in LoadStageComplete; each one
    /// acts as a bounding plane whose forward points toward the inside of the swim area.
    /// </summary>
    private List<Transform> swimAreaList = new List<Transform>();

    /// <summary>
    /// Subtracted from a player's position while they are already swimming, so the swim test then
    /// uses a point 0.2 units lower.
    /// </summary>
    private Vector3 offsetHeight = new Vector3(0f, 0.2f, 0f);

    private Vector3 underwaterHeight = new Vector3(0f, 0.2f, 0f);

    /// <summary>
    /// NPCs created by InitNPC for this stage; Dispose destroys them and FindNPC searches them.
    /// </summary>
    private List<JapanNPC> m_listNPC;

    /// <summary>
    /// Scratch result of the last swim-area test, reused for each player within one
    /// CheckCharacterSwim pass.
    /// </summary>
    private bool isIn;

    /// <summary>
    /// Frame counter that limits the swim check to one pass in every five Update calls.
    /// </summary>
    private int checkCount;

    /// <summary>
    /// Set once a blocking tip has been shown, so the tip is not shown again on every check;
    /// cleared when the local player is outside the swim area.
    /// </summary>
    private bool isDisplayTips;

    /// <summary>
    /// Number of LoadOther effect assets that have finished so far; compared with effectTotalCount
    /// in LoadOtherComplete.
    /// </summary>
    private int effectLoadCount;

    private int effectTotalCount;

    /// <summary>
    /// True from OnPartyGameStart until OnPartyGameEnd; sending wishes and scoring hits are ignored
    /// while it is false.
    /// </summary>
    private bool IsGameStart;

    /// <summary>
    /// Firework model templates indexed by quality - 1; OnRefreshFireworkPos clones them.
    /// </summary>
    private GameObject[] fireworkPrefabList;

    /// <summary>
    /// Effect templates indexed by quality - 1, cloned when a firework is lit.
    /// </summary>
    private GameObject[] fireworkEffPrefabList;

    /// <summary>
    /// Spawn points indexed by the ushort position numbers in the firework lists.
    /// </summary>
    private Transform[] fireworkPos;

    /// <summary>
    /// Parent object for every spawned firework model.
    /// </summary>
    private GameObject fireworkParent;

    /// <summary>
    /// Position number to spawned firework model; an entry is removed as soon as that firework is
    /// lit, and the model is destroyed later by the effect coroutine.
    /// </summary>
    private Dictionary<ushort, GameObject> dicFirework = new Dictionary<ushort, GameObject>();

    /// <summary>
    /// Position number to the name billboard above that firework; entries are given back to
    /// BillboardUI whenever the matching firework entry is removed.
    /// </summary>
    private Dictionary<ushort, UI_Billboard_ModelName> dicFireworksTop = new Dictionary<ushort, UI_Billboard_ModelName>();

    public PartyRoom()
        : base(eRoomModel.PartyRoom)
    {
    }

    public override void Start(RoomParam param)
    {
        base.Start(param);
    }

    /// <summary>
    /// Every listener added here has a matching RemoveListener in RemoveMessage; a handler added to
    /// one list and not the other would stay subscribed after the room is left.
    /// </summary>
    protected override void RegisterMessage()
    {
        base.RegisterMessage();
        Messenger.AddListener(PartyRoomSitDownSkyWheel, OnSelfSitDownSkyWheel);
        Messenger.AddListener(PartyRoomSitDownCopter, OnSelfSitDownCoupter);
        Messenger<uint>.AddListener(ClientParty.str_PartyRoomCopterFlying, OnNotifyCopterFlying);
        Messenger.AddListener(ClientParty.str_NotifyPartyStart, OnNotifyPartyStart);
        Messenger.AddListener("str_OnPartyRiteOver", OnPartyRiteOver);
        Messenger.AddListener(ClientParty.str_NotifyPartyGameStart, OnPartyGameStart);
        Messenger<ClientPartyGame>.AddListener(ClientParty.str_NotifyPartyGameEnd, OnPartyGameEnd);
        Messenger<uint>.AddListener(ClientParty.str_SynPartyGameSelfScore, OnSycSelfGameScore);
        Messenger.AddListener("str_ClickSendWishBtn", SelfSendWish);
        Messenger<uint, Vector3>.AddListener("str_WishHitCharacter", OnWishHitCharacter);
        Messenger<List<ushort>>.AddListener("Str_RefreshFireworkPoint", OnRefreshFireworkPos);
        Messenger<ushort, byte>.AddListener("Str_NotifyLightFirework", OnNotifyLightFirework);
        Messenger<ushort, byte>.AddListener("Str_LightFireworkRes", OnSelfLightFirework);
        Messenger.AddListener("PlayOnceInteractionEnd", OnOnceInteractionEnd);
    }

    protected override void RemoveMessage()
    {
        base.RemoveMessage();
        Messenger.RemoveListener(PartyRoomSitDownSkyWheel, OnSelfSitDownSkyWheel);
        Messenger.RemoveListener(PartyRoomSitDownCopter, OnSelfSitDownCoupter);
        Messenger<uint>.RemoveListener(ClientParty.str_PartyRoomCopterFlying, OnNotifyCopterFlying);
        Messenger.RemoveListener(ClientParty.str_NotifyPartyStart, OnNotifyPartyStart);
        Messenger.RemoveListener("str_OnPartyRiteOver", OnPartyRiteOver);
        Messenger.RemoveListener(ClientParty.str_NotifyPartyGameStart, OnPartyGameStart);
        Messenger<ClientPartyGame>.RemoveListener(ClientParty.str_NotifyPartyGameEnd, OnPartyGameEnd);
        Messenger<uint>.RemoveListener(ClientParty.str_SynPartyGameSelfScore, OnSycSelfGameScore);
        Messenger.RemoveListener("str_ClickSendWishBtn", SelfSendWish);
        Messenger<uint, Vector3>.RemoveListener("str_WishHitCharacter", OnWishHitCharacter);
        Messenger<List<ushort>>.RemoveListener("Str_RefreshFireworkPoint", OnRefreshFireworkPos);
        Messenger<ushort, byte>.RemoveListener("Str_NotifyLightFirework", OnNotifyLightFirework);
        Messenger<ushort, byte>.RemoveListener("Str_LightFireworkRes", OnSelfLightFirework);
        Messenger.RemoveListener("PlayOnceInteractionEnd", OnOnceInteractionEnd);
    }

    /// <summary>
    /// Closes the single action state that PlayOnceChairInterection opens for the local player's
    /// slide interaction.
    /// </summary>
    private void OnOnceInteractionEnd()
    {
        CSingleton<ClientRoom>.Singleton.SendExitCurActionStateForSingle();
    }

    /// <summary>
    /// The rite controller exists only between OnNotifyPartyStart and OnPartyRiteOver, so it is
    /// ticked only in that window.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (riteCtrl != null)
        {
            riteCtrl.Update();
        }

        CheckCharacterSwim();
    }

    /// <summary>
    /// wishCtrl is created lazily on the first wish sent, so nothing is ticked before that.
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();
        if (wishCtrl != null)
        {
            wishCtrl.LateUpdate();
        }
    }

    /// <summary>
    /// Once characters are loaded, every fifth call compares each player's IsSwimming flag with the
    /// swim-area test and switches state when the two differ; remote players are handled first,
    /// then the local player.
    /// </summary>
    private void CheckCharacterSwim()
    {
        if (IsLoadCharacterComplete)
        {
            // Example: the counter climbs 1, 2, 3, 4 with no work, reaches 5, resets to 0 and runs
            // the pass, so a pass happens on every fifth frame.
            checkCount++;
            if (checkCount == 5)
            {
                checkCount = 0;
                for (int i = 0; i < listRemotePlayers.Count; i++)
                {
                    // Remote players still loading, in baby view or using a sprite skill are
                    // skipped and keep their current swim state.
                    if (listRemotePlayers[i].player.IsLoadComplete && !listRemotePlayers[i].IsInChangeBabyView &&
                        !listRemotePlayers[i].roomPlayer.IsUsingSpriteSkill())
                    {
                        // A swimmer is tested at a point 0.2 units lower than a walker, so
                        // entering and leaving are judged at slightly different heights.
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

                // Leaving the area re-arms the tip, so it can show again on the next blocked
                // entry.
                if (!isIn)
                {
                    isDisplayTips = false;
                }

                if (LocalPlayer.IsSwimming != isIn)
                {
                    if (isIn)
                    {
                        // Entry is refused while the local player is in baby view; the early
                        // return is safe because the remote players were already handled in this
                        // pass.
                        if (LocalPlayer.IsInChangeBabyView)
                        {
                            if (!isDisplayTips)
                            {
                                UIMessageMgr.ShowMessageTips(Localization.Get("请先取消宝宝视角!"));
                            }

                            isDisplayTips = true;
                            return;
                        }

                        // Entry is likewise refused while the leading spirit has a skill in use,
                        // and the tip follows the same show-once rule.
                        if (CSingleton<ClientSpirit>.Singleton.LeadingSpirit != null &&
                            CSingleton<ClientSpirit>.Singleton.LeadingSpirit.isUseSkill)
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
            }
        }
    }

    /// <summary>
    /// Players in baby view never enter the swimming state. With an animation card active, only the
    /// flag is set and, if the local player asked for the card, the position is synced and the card
    /// is stopped. Otherwise the player's walking state is taken apart for swimming.
    /// </summary>
    protected override void EnterSwimmingState(RoomPlayer player)
    {
        if (player.roomPlayer.IsBabyView)
        {
            return;
        }

        player.IsSwimming = true;
        if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.IsUseAnimCard(player.roleId))
        {
            RoomPlayerAniCardInfo animCardInfo = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetAnimCardInfo(player.roleId);
            // The stop request is sent only by the local player who asked for the card, so each
            // card is stopped by a single client.
            if (player.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID && player.roleId == animCardInfo.AskerID)
            {
                SelfPlayerSyncPosition(player.player.transform.position);
                CSingleton<ClientRoom>.Singleton.ReqStopAniCard();
            }
        }
        else
        {
            if (player.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                Messenger.Broadcast("RefreshSwimmingState");
                Messenger<bool>.Broadcast(ClientRoom.str_ChangeFlightStateUI, arg2: true);
            }

            player.player.IsInFlight = false;
            // Run is kept as Run and any other move type becomes Walk; run playback is then turned
            // off.
            player.ChangeMoveType(player.roomPlayer.moveType == RoomRoleMoveType.Run
                ? RoomRoleMoveType.Run
                : RoomRoleMoveType.Walk);
            player.SetPlayerRun(false);
            // A carried baby is removed here and rebuilt by BabyControl.InitOneBaby in
            // ExitSwimmingState.
            if (player.roomPlayer.IsCarryBaby)
            {
                BabyControl.RemoveOneBaby(player.roleId);
            }

            player.player.SpiritRest();
            if (player.player.ShadowObj != null)
            {
                player.player.ShadowObj.SetActive(value: false);
            }

            player.player.EnterSea(false);
        }
    }

    /// <summary>
    /// Returns at once while an animation card is in use, before IsSwimming is cleared, so the
    /// player stays flagged as swimming until a later check runs without a card. Otherwise it
    /// reverses EnterSwimmingState: baby, spirit, shadow and move type are restored and the local
    /// UI is told.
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
        // As on the entry path, the shadow is shown again only when the player has one.
        if (player.player.ShadowObj != null)
        {
            player.player.ShadowObj.SetActive(value: true);
        }
        // The move type is read before ExitSea and applied again after it; running is turned back
        // on only when that saved type was Run.
        RoomRoleMoveType moveType = player.roomPlayer.moveType;
        player.player.ExitSea();
        player.ChangeMoveType(moveType);
        if (moveType == RoomRoleMoveType.Run)
        {
            player.SetPlayerRun(true);
        }

        if (player.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
        {
            Messenger.Broadcast("RefreshSwimmingState");
            Messenger<bool>.Broadcast(ClientRoom.str_ChangeFlightStateUI, arg2: false);
        }
    }

    /// <summary>
    /// A position is inside only if it lies on the forward side of every swim-area plane. Example:
    /// plane at the origin facing (0,0,1) and position (0,0,-2) give a direction of (0,0,-1) and a
    /// dot of -1, so the position is outside. A position exactly on a plane's origin gives a dot of
    /// 0 and passes, and with no planes at all every position counts as inside.
    /// </summary>
    protected override bool CheckIsInSwimArea(Vector3 pos)
    {
        for (int i = 0; i < swimAreaList.Count; i++)
        {
            if (Vector3.Dot(swimAreaList[i].forward, (pos - swimAreaList[i].position).normalized) < 0f)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Tears down what this room created on top of RoomBase: the NPCs, both wish assets and their
    /// instances, the rite, and the firework billboards; base.Dispose runs last.
    /// </summary>
    public override void Dispose()
    {
        if (m_listNPC != null)
        {
            for (int i = 0; i < m_listNPC.Count; i++)
            {
                Object.DestroyImmediate(m_listNPC[i]);
            }

            m_listNPC.Clear();
        }

        if (wishLineAsset != null)
        {
            wishLineAsset.Destroy();
            wishLineAsset = null;
        }

        if (wishLineObj != null)
        {
            Object.Destroy(wishLineObj);
            wishLineObj = null;
        }

        if (wishBoomAsset != null)
        {
            wishBoomAsset.Destroy();
            wishBoomAsset = null;
        }

        if (wishBoomObj != null)
        {
            Object.Destroy(wishBoomObj);
            wishBoomObj = null;
        }

        if (riteCtrl != null)
        {
            riteCtrl.Destroy();
            riteCtrl = null;
        }

        // Each billboard is given back to the shared BillboardUI before the dictionary is cleared.
        var enumerator = dicFireworksTop.GetEnumerator();
        while (enumerator.MoveNext())
        {
            Common.AppInterface.GUIModule.BillboardUI.RecycleModelUI(enumerator.Current.Value);
        }
        dicFireworksTop.Clear();
        base.Dispose();
    }

    protected override void LoadStage()
    {
        // Loading is asynchronous; LoadStageComplete runs as the callback once the prefab is
        // ready.
        StageAsset = new StageAssetItem(ModelAssetHelp.SubFolder_Stage, "PartyStage");
        StageAsset.Load(LoadStageComplete);
    }

    /// <summary>
    /// Instantiates the stage under RoomRoot at the origin with unit scale, then builds everything
    /// that looks up nodes inside it, so these steps must run after the instance exists.
    /// </summary>
    protected override void LoadStageComplete()
    {
        base.LoadStageComplete();
        LightObject = Common.AppInterface.RoomModule.GetRoomLight(RoomRoot, 0.8f);
        StageObject = Object.Instantiate(StageAsset.Prefab, Vector3.zero, Quaternion.identity) as GameObject;
        StageObject.transform.parent = RoomRoot;
        StageObject.transform.localScale = Vector3.one;
        StageObject.transform.localPosition = Vector3.zero;
        // Each ride controller receives the stage instance in its Init call.
        skyWheelCtrl = new SkyWheelCtrl();
        skyWheelCtrl.Init(StageObject);
        seesawCtrl = new SeesawCtrl();
        seesawCtrl.Init(StageObject);
        muwuCtrl = new MuwuCtrl();
        muwuCtrl.Init(StageObject);
        copterCtrl = new CopterCtrl();
        copterCtrl.Init(StageObject);
        // A missing SwimArea node leaves swimAreaList empty.
        Transform transform = StageObject.transform.Find("SwimArea");
        if (transform != null)
        {
            foreach (Transform item in transform)
            {
                swimAreaList.Add(item);
            }
        }

        // Both stage roots are looked up by fixed paths and .gameObject is read straight away, so
        // both nodes have to be present in the stage.
        weddingRoot = StageObject.transform.Find("PartyStage/Hunliwutai").gameObject;
        birthdayRoot = StageObject.transform.Find("PartyStage/Shengriwutai").gameObject;
        // Only birthday and wedding rooms change which root is shown; other room types keep the
        // active states stored in the prefab.
        if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.Birthday)
        {
            weddingRoot.SetActive(value: false);
            birthdayRoot.SetActive(value: true);
        }
        else if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.WeddingDay)
        {
            weddingRoot.SetActive(value: true);
            birthdayRoot.SetActive(value: false);
        }

        Transform transform2 = StageObject.transform.Find("FireworksPrefab");
        if (transform2 != null)
        {
            // The templates are tagged Firework and put on the Feedback layer; clones made from
            // them in OnRefreshFireworkPos carry the same tag, which CheckHitFeedback checks to
            // recognise a firework click.
            fireworkPrefabList = new GameObject[fireworkPrefabCount];
            for (int i = 0; i < fireworkPrefabCount; i++)
            {
                fireworkPrefabList[i] = transform2.GetChild(i).gameObject;
                fireworkPrefabList[i].tag = TagName.Firework;
                fireworkPrefabList[i].layer = (int)CameraLayer.Feedback;
            }
        }

        Transform transform3 = StageObject.transform.Find("FireworksEffectPrefab");
        if (transform3 != null)
        {
            fireworkEffPrefabList = new GameObject[fireworkPrefabCount];
            for (int j = 0; j < fireworkPrefabCount; j++)
            {
                fireworkEffPrefabList[j] = transform3.GetChild(j).gameObject;
            }
        }

        Transform transform4 = StageObject.transform.Find("FireworksPos");
        if (transform4 != null)
        {
            // One spawn point per child of FireworksPos, indexed in child order, so position
            // numbers from the firework lists must be below childCount.
            fireworkPos = new Transform[transform4.childCount];
            int i = 0;
            while (i < fireworkPos.Length)
            {
                fireworkPos[i] = transform4.GetChild(i);
                int num = i + 1;
                i = num;
            }
        }

        // Spawned fireworks go under InitFireworkPos, which is also put on the Feedback layer.
        fireworkParent = StageObject.transform.Find("InitFireworkPos").gameObject;
        fireworkParent.layer = (int)CameraLayer.Feedback;
        InitNPC(StageObject);
        SetStageCell();
    }

    /// <summary>
    /// effectTotalCount is set before any Load starts, and must equal the number of Load calls
    /// below, each of which reports through LoadOtherComplete.
    /// </summary>
    protected override void LoadOther()
    {
        effectLoadCount = 0;
        effectTotalCount = 5;
        ClickEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "Click_indicator");
        ClickEffectAsset.Load(LoadOtherComplete);
        SmallMaskAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Small");
        SmallMaskAsset.Load(LoadOtherComplete);
        BigMaskAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Big");
        BigMaskAsset.Load(LoadOtherComplete);
        wishLineAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "FX_zhufuguangbo_001");
        wishLineAsset.Load(LoadOtherComplete);
        wishBoomAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "FX_zhufuguangbo_002");
        wishBoomAsset.Load(LoadOtherComplete);
    }

    /// <summary>
    /// Called once per finished load; only the call that brings the count to the total (the fifth,
    /// with 5 loads) runs base.LoadOtherComplete and creates the hidden indicator, wish line and
    /// wish burst objects.
    /// </summary>
    protected override void LoadOtherComplete()
    {
        effectLoadCount++;
        if (effectTotalCount == effectLoadCount)
        {
            base.LoadOtherComplete();
            IndicatorObject = Object.Instantiate(ClickEffectAsset.Prefab) as GameObject;
            IndicatorObject.transform.parent = RoomRoot;
            IndicatorObject.transform.localScale = Vector3.one;
            IndicatorObject.SetActive(value: false);
            wishLineObj = Object.Instantiate(wishLineAsset.Prefab) as GameObject;
            wishLineObj.transform.parent = RoomRoot;
            wishLineObj.transform.localScale = Vector3.one;
            wishLineObj.SetActive(value: false);
            wishBoomObj = Object.Instantiate(wishBoomAsset.Prefab) as GameObject;
            wishBoomObj.transform.parent = RoomRoot;
            wishBoomObj.transform.localScale = Vector3.one;
            wishBoomObj.SetActive(value: false);
        }
    }

    protected override void LoadUI()
    {
        // The UI is shown in a coroutine on GameDefine.Mono, so LoadUI returns before the panels
        // are ready.
        GameDefine.Mono.StartCoroutine(LoadUIAssets());
    }

    /// <summary>
    /// Left empty because LoadUIAssets sets IsLoadUIComplete itself when it finishes.
    /// </summary>
    protected override void LoadUIComplete()
    {
    }

    /// <summary>
    /// Shows the UI groups one after another, advancing each async enumerator once per frame until
    /// it ends, so each group waits for the one before it. Completion is then signalled through
    /// SetRecordShowingUIState and IsLoadUIComplete.
    /// </summary>
    private IEnumerator LoadUIAssets()
    {
        var itor2 = UIManager.ShowUIAsync(UIFlag.ui_select_room, UIFlag.ui_yacht_partyroom);
        while (itor2.MoveNext())
        {
            yield return null;
        }

        var itor = UIManager.ShowUIAsync(UIFlag.ui_joy_stick);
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
        while (itor.MoveNext())
        {
            yield return null;
        }

        Messenger<bool>.Broadcast("SetRecordShowingUIState", arg2: true);
        IsLoadUIComplete = true;
    }

    protected override void BeginEnterRoom()
    {
        base.BeginEnterRoom();
        // Spawns the fireworks already on the world list held by ClientWorld, using the same path
        // as a later refresh.
        OnRefreshFireworkPos(CSingleton<ClientWorld>.Singleton.FireworkPosList);
    }

    /// <summary>
    /// Returns true only when the player is idle, has no animation card and wears a costume with an
    /// enter animation, which is then played; every other case returns false.
    /// </summary>
    protected override bool PlayEnterRoomAction(RoomPlayer player)
    {
        if (player.player.stateController.CurrState.State != eCharState.Idle)
        {
            return false;
        }

        if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.IsUseAnimCard(player.roleId))
        {
            return false;
        }

        if (player.player.IsUsingCostumesAnim(NewPlayer.eCostumesAnimType.CostumeAnim_Enter))
        {
            player.player.PlayEnterCostumesAnim();
            return true;
        }

        return false;
    }

    /// <summary>
    /// A clicked Muwu position is swapped for the seat index that muwuCtrl picks; other indices
    /// pass through unchanged.
    /// </summary>
    protected override void CheckClickChairIndex(ref uint index)
    {
        if (MuwuCtrl.IsMuwuPos(index))
        {
            index = muwuCtrl.GetSitDownIndex(index);
        }
    }

    /// <summary>
    /// Restores a player's ride state: the copter flyer named by ClientParty keeps flying, and a
    /// seated player is put back on the sky wheel, seesaw or Muwu according to the chair index and
    /// its scene-interaction type. Type 1 and chairs with no config are left alone, and any other
    /// type falls back to RoomBase.
    /// </summary>
    public override void KeepSitDownChair(RoomPlayer player)
    {
        if (CSingleton<ClientParty>.Singleton.RoomCopterFlyerRoleID == player.roleId)
        {
            copterCtrl.KeepFly(player);
        }

        if (player.roomPlayer.isSitDown)
        {
            uint chairIndex = player.roomPlayer.chairIndex;
            // Sky wheel seats are recognised by index alone, before any config lookup.
            if (SkyWheelCtrl.IsSkyWheelPos(chairIndex))
            {
                if (player.IsSitDownIng)
                {
                    skyWheelCtrl.SitDownWheel(player, chairIndex);
                }
                else
                {
                    skyWheelCtrl.StandUpWheel(chairIndex);
                }
            }
            else
            {
                Item_t_scene_interaction config = Config_t_scene_interaction.Singleton.GetConfig(
                    (uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, chairIndex);
                if (config != null)
                {
                    StageObject.transform.Find(string.Format(ChairPath_FromStage, chairIndex.ToString()));
                    if (config.f_Type != 1)
                    {
                        if (config.f_Type == 2)
                        {
                            if (player.IsSitDownIng)
                            {
                                seesawCtrl.SitDown(player, chairIndex);
                            }
                            else
                            {
                                seesawCtrl.StandUp(chairIndex);
                            }
                        }
                        else if (config.f_Type == 3)
                        {
                            if (player.IsSitDownIng)
                            {
                                muwuCtrl.SitDown(player, chairIndex);
                            }
                            else
                            {
                                muwuCtrl.StandUp(chairIndex);
                            }
                        }
                        else
                        {
                            base.KeepSitDownChair(player);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies a server interaction result to the named player, or does nothing if that player is
    /// not in the room. The dispatch matches KeepSitDownChair, and in addition the local player is
    /// put back to walking with run off after sitting down.
    /// </summary>
    protected override void ResObjectInterection(ObjectInterectionData data)
    {
        RoomPlayer roomPlayer = GetRoomPlayer(data.m_RoleID);
        if (roomPlayer == null)
        {
            return;
        }

        if (SkyWheelCtrl.IsSkyWheelPos(data.m_Index))
        {
            if (roomPlayer.IsSitDownIng)
            {
                skyWheelCtrl.SitDownWheel(roomPlayer, data.m_Index);
            }
            else
            {
                skyWheelCtrl.StandUpWheel(data.m_Index);
            }
        }
        else
        {
            Item_t_scene_interaction config = Config_t_scene_interaction.Singleton.GetConfig(
                (uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, data.m_Index);
            if (config != null)
            {
                Transform transform = StageObject.transform.Find(string.Format(ChairPath_FromStage, data.m_Index.ToString()));
                // Type 1 needs no state change here; PlayOnceChairInterection handles it.
                switch (config.f_Type)
                {
                    case 1:
                        break;
                    case 2:
                        if (roomPlayer.IsSitDownIng)
                        {
                            seesawCtrl.SitDown(roomPlayer, data.m_Index);
                            // For remote players the break skips the local move-type reset.
                            if (roomPlayer.roleId != LocalPlayer.roleId)
                            {
                                break;
                            }

                            LocalPlayer.ChangeMoveType(RoomRoleMoveType.Walk);
                            LocalPlayer.SetPlayerRun(false);
                        }
                        else
                        {
                            seesawCtrl.StandUp(data.m_Index);
                        }

                        break;
                    case 3:
                        if (roomPlayer.IsSitDownIng)
                        {
                            muwuCtrl.SitDown(roomPlayer, data.m_Index);
                            if (roomPlayer.roleId != LocalPlayer.roleId)
                            {
                                break;
                            }

                            LocalPlayer.ChangeMoveType(RoomRoleMoveType.Walk);
                            LocalPlayer.SetPlayerRun(false);
                        }
                        else
                        {
                            muwuCtrl.StandUp(data.m_Index);
                        }

                        break;
                    default:
                        // Any other type lets the player run the generic interaction on the chair
                        // transform found under the stage.
                        roomPlayer.ResObjectInterection(transform, config);
                        if (roomPlayer.roleId == LocalPlayer.roleId)
                        {
                            LocalPlayer.ChangeMoveType(RoomRoleMoveType.Walk);
                            LocalPlayer.SetPlayerRun(false);
                        }

                        break;
                }
            }
        }
    }

    /// <summary>
    /// Plays a one-shot interaction: type 1 plays at the chair, and type 4 also passes the
    /// AniFurniture child named by the config's f_IdleAction. Other types do nothing.
    /// </summary>
    protected override void PlayOnceChairInterection(uint roleId, uint index)
    {
        RoomPlayer roomPlayer = GetRoomPlayer(roleId);
        if (roomPlayer != null)
        {
            Item_t_scene_interaction config = Config_t_scene_interaction.Singleton.GetConfig(
                (uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, index);
            if (config.f_Type == 1)
            {
                Transform chair = StageObject.transform.Find(string.Format(ChairPath_FromStage, index.ToString()));
                roomPlayer.PlayRoomInterection(chair, null, config);
                // For the local player at index 44 this also opens the PartySlide single action
                // state, which OnOnceInteractionEnd closes later.
                if (roomPlayer.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID && index == 44)
                {
                    CSingleton<ClientRoom>.Singleton.SendEnterCurActionStateForSingle(eActionRefuseState.PartySlide);
                }
            }
            else if (config.f_Type == 4)
            {
                Transform chair2 = StageObject.transform.Find(string.Format(ChairPath_FromStage, index.ToString()));
                Transform transform = null;
                if (!string.IsNullOrEmpty(config.f_IdleAction))
                {
                    transform = StageObject.transform.Find("AniFurniture/" + config.f_IdleAction);
                }

                roomPlayer.PlayRoomInterection2(chair2, config, transform.gameObject);
            }
        }
    }

    private void OnSelfSitDownSkyWheel()
    {
        // A returned index of 0 means no sky wheel seat is free.
        uint canSitDownIndex = skyWheelCtrl.GetCanSitDownIndex();
        if (canSitDownIndex != 0)
        {
            if (CheckSelfCanUseChair())
            {
                // The sit-down request goes to the server; the seat is shown only when the
                // server's result comes back.
                LocalPlayer.SendMsgSitDown(canSitDownIndex, 0);
            }
        }
        else
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("摩天轮座位已满~"));
        }
    }

    private void OnSelfSitDownCoupter()
    {
        // The fly request is sent only if the copter can fly and the player can use a chair; the
        // actual flight starts in OnNotifyCopterFlying when the server reports it.
        if (copterCtrl.CanFly() && CheckSelfCanUseChair())
        {
            CSingleton<ClientParty>.Singleton.SendMsgFlyCopter();
        }
    }

    private void OnNotifyCopterFlying(uint roleID)
    {
        RoomPlayer roomPlayer = GetRoomPlayer(roleID);
        if (roomPlayer != null)
        {
            copterCtrl.Fly(roomPlayer);
        }
    }

    /// <summary>
    /// Returns true when the click was taken. A firework's object name is its position number (set
    /// in OnRefreshFireworkPos), so parsing the name gives the position to light.
    /// </summary>
    protected override bool CheckHitFeedback(GameObject hitObj)
    {
        if (hitObj.CompareTag(TagName.Firework))
        {
            ClickFirework(ushort.Parse(hitObj.name));
            return true;
        }

        if (hitObj.CompareTag(TagName.NPC))
        {
            Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", hitObj);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Creates one NPC for each world NPC config whose scene id equals 100001, with its top UI
    /// raised by 2 units.
    /// </summary>
    public void InitNPC(GameObject objStage)
    {
        m_listNPC = new List<JapanNPC>();
        for (int i = 0; i < Config_t_world_npc.Singleton.Array.Length; i++)
        {
            Item_t_world_npc item_t_world_npc = Config_t_world_npc.Singleton.Array[i];
            if (item_t_world_npc.f_SceneID == 100001)
            {
                JapanNPC japanNPC = JapanNPC.Init(objStage, item_t_world_npc, this);
                japanNPC.topUIOffset = 2f;
                m_listNPC.Add(japanNPC);
            }
        }
    }

    /// <summary>
    /// Within 2 units the NPC talk message is sent at once; farther away the player walks to a
    /// point 1.5 units from the NPC on the side facing the player, kept at the player's height, and
    /// the message is sent on arrival. Example: NPC at (0,0,0), player at (4,1,0): distance is
    /// about 4.12, the unit direction times 1.5 gives about (1.46,0.36,0), and setting y to 1 gives
    /// the target (1.46,1,0).
    /// </summary>
    public void TrySpeakToNPC(Item_t_world_npc npcConfig)
    {
        JapanNPC npc = FindNPC(npcConfig);
        // The Unity object test is false for both null and a destroyed NPC.
        if (!npc)
        {
            return;
        }

        if (Vector3.Distance(LocalPlayer.player.transform.position, npc.transform.position) > 2f)
        {
            Vector3 vector = npc.transform.position +
                             (LocalPlayer.player.transform.position - npc.transform.position).normalized * 1.5f;
            vector.y = LocalPlayer.player.transform.position.y;
            // The position is synced only when MoveTo accepts the path.
            if (LocalPlayer.MoveTo(vector, delegate { Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", npc.gameObject); }))
            {
                SelfPlayerSyncPosition(vector);
            }
        }
        else
        {
            Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", npc.gameObject);
        }
    }

    public void TryMoveToPos(Vector3 vec, System.Action finished)
    {
    }

    /// <summary>
    /// Matches by reference to the config object, not by its values; returns null when no NPC uses
    /// that config.
    /// </summary>
    public JapanNPC FindNPC(Item_t_world_npc npcConfig)
    {
        return m_listNPC.Find((JapanNPC n) => (object)n.Config == (object)npcConfig);
    }

    /// <summary>
    /// Reuses an existing rite controller, and hands it clones of every player's data so the rite
    /// works on a snapshot taken at party start.
    /// </summary>
    private void OnNotifyPartyStart()
    {
        if (riteCtrl == null)
        {
            riteCtrl = new PartyRiteCtrl();
        }

        List<RoomPlayerData> list = new List<RoomPlayerData>();
        List<RoomPlayerData> allPlayer = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer;
        for (int i = 0; i < allPlayer.Count; i++)
        {
            list.Add((RoomPlayerData)allPlayer[i].Clone());
        }

        riteCtrl.BeginRite(StageObject, list);
    }

    private void OnPartyRiteOver()
    {
        if (riteCtrl != null)
        {
            riteCtrl.Destroy();
            riteCtrl = null;
        }
    }

    /// <summary>
    /// Both players in the current game (target and other) get wish state (true, true) and the
    /// local player gets (true, false) with its score reset to 0; IsGameStart is set last.
    /// </summary>
    private void OnPartyGameStart()
    {
        RoomPlayer roomPlayer = GetRoomPlayer(CSingleton<ClientParty>.Singleton.CurrentPartyGame.targetID);
        if (roomPlayer != null)
        {
            roomPlayer.ChangePartyGameWishState(true, true);
        }

        roomPlayer = GetRoomPlayer(CSingleton<ClientParty>.Singleton.CurrentPartyGame.otherID);
        if (roomPlayer != null)
        {
            roomPlayer.ChangePartyGameWishState(true, true);
        }

        LocalPlayer.ChangePartyGameWishState(true, false);
        LocalPlayer.ChangePartyGameScore(0u);
        IsGameStart = true;
    }

    /// <summary>
    /// Clears the wish state on the players named by the game that ended, which is passed in rather
    /// than read from ClientParty, then hides the burst effect.
    /// </summary>
    private void OnPartyGameEnd(ClientPartyGame lastGame)
    {
        RoomPlayer roomPlayer = GetRoomPlayer(lastGame.targetID);
        if (roomPlayer != null)
        {
            roomPlayer.ChangePartyGameWishState(false, false);
        }

        roomPlayer = GetRoomPlayer(lastGame.otherID);
        if (roomPlayer != null)
        {
            roomPlayer.ChangePartyGameWishState(false, false);
        }

        LocalPlayer.ChangePartyGameWishState(false, false);
        IsGameStart = false;
        if (wishBoomObj != null)
        {
            wishBoomObj.SetActive(value: false);
        }
    }

    /// <summary>
    /// A synced score is shown only when the local player is not one of the players being blessed.
    /// </summary>
    private void OnSycSelfGameScore(uint score)
    {
        if (!CSingleton<ClientParty>.Singleton.CurrentPartyGame.IsBeBlessed(LocalPlayer.roleId))
        {
            LocalPlayer.ChangePartyGameScore(score);
        }
    }

    /// <summary>
    /// The wish controller is built on the first wish, bound to the wish line object made in
    /// LoadOtherComplete and to the local player's transform.
    /// </summary>
    private void SelfSendWish()
    {
        if (IsGameStart)
        {
            if (wishCtrl == null)
            {
                wishCtrl = new SendWishCtrl();
                wishCtrl.Init(wishLineObj.transform, LocalPlayer.player.transform);
            }

            wishCtrl.SendWish();
        }
    }

    /// <summary>
    /// Only hits on a player being blessed during a game count; the burst is turned off and on so
    /// its effect restarts at the new hit point, and the hit is reported to the server.
    /// </summary>
    private void OnWishHitCharacter(uint roleID, Vector3 hitPos)
    {
        if (IsGameStart && CSingleton<ClientParty>.Singleton.CurrentPartyGame.IsBeBlessed(roleID))
        {
            if (wishBoomObj != null)
            {
                wishBoomObj.transform.position = hitPos;
                wishBoomObj.SetActive(value: false);
                wishBoomObj.SetActive(value: true);
            }

            CSingleton<ClientParty>.Singleton.SendMsgPartyGameWish(roleID);
        }
    }

    /// <summary>
    /// For each listed position, any existing firework and billboard there are removed first, then
    /// a new one is spawned if ClientWorld still has a firework at that position, so a position
    /// that has been emptied is simply cleared.
    /// </summary>
    private void OnRefreshFireworkPos(List<ushort> posList)
    {
        for (int i = 0; i < posList.Count; i++)
        {
            ushort num = posList[i];
            if (dicFirework.ContainsKey(posList[i]))
            {
                Object.Destroy(dicFirework[num]);
                dicFirework.Remove(num);
                if (dicFireworksTop.ContainsKey(num))
                {
                    Common.AppInterface.GUIModule.BillboardUI.RecycleModelUI(dicFireworksTop[num]);
                    dicFireworksTop.Remove(num);
                }
            }

            Item_t_world_firework item_t_world_firework = CSingleton<ClientWorld>.Singleton.GetFirework(num);
            if (item_t_world_firework != null)
            {
                // Quality picks the template: quality 1 uses fireworkPrefabList[0], up to quality
                // 3 at index 2.
                GameObject gameObject = NGUITools.AddChild(fireworkParent, fireworkPrefabList[item_t_world_firework.f_Quality - 1]);
                gameObject.transform.position = fireworkPos[num].position;
                gameObject.transform.rotation = fireworkPos[num].rotation;
                gameObject.name = num.ToString();
                gameObject.SetActive(value: true);
                dicFirework[num] = gameObject;
                if (!dicFireworksTop.ContainsKey(num))
                {
                    // The billboard is anchored at the model's TopPos child and created only if
                    // the position has none yet.
                    UI_Billboard_ModelName modelTopUI = Common.AppInterface.GUIModule.BillboardUI.GetModelTopUI(gameObject.transform.Find("TopPos"), CurrentCamera, 0.1f);
                    modelTopUI.Show(item_t_world_firework.f_Name, null, false, 0u);
                    dicFireworksTop[num] = modelTopUI;
                }
            }
        }
    }

    /// <summary>
    /// Another player lit a firework: the dictionary entries are dropped at once so it cannot be
    /// clicked again, and the model itself is destroyed when the effect coroutine ends.
    /// </summary>
    private void OnNotifyLightFirework(ushort pos, byte fireworkID)
    {
        if (dicFirework.ContainsKey(pos))
        {
            Item_t_world_firework config = Config_t_world_firework.Singleton.GetConfig(fireworkID);
            if (config != null)
            {
                GameDefine.Mono.StartCoroutine(PlayOneFireworkEffect(config.f_Quality, dicFirework[pos]));
                dicFirework.Remove(pos);
                if (dicFireworksTop.ContainsKey(pos))
                {
                    Common.AppInterface.GUIModule.BillboardUI.RecycleModelUI(dicFireworksTop[pos]);
                    dicFireworksTop.Remove(pos);
                }
            }
        }
    }

    /// <summary>
    /// A position with no firework on the world list shows a tip instead of sending a request.
    /// </summary>
    private void ClickFirework(ushort pos)
    {
        if (JallaRa.Network.Utility.CSingleton<ClientData.ClientWorld>.Singleton.GetFirework(pos) != null)
        {
            JallaRa.Network.Utility.CSingleton<ClientData.ClientWorld>.Singleton.SendMsgLightFirework(pos);
        }
        else
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("该烟花已被点燃！"));
        }
    }

    /// <summary>
    /// The server's reply to the local player's own light request; it follows the same removal as
    /// OnNotifyLightFirework but plays the camera sequence.
    /// </summary>
    private void OnSelfLightFirework(ushort pos, byte fireworkID)
    {
        if (dicFirework.ContainsKey(pos))
        {
            GameDefine.Mono.StartCoroutine(PlaySelfLightFireworkEffect(fireworkID, dicFirework[pos]));
            dicFirework.Remove(pos);
            if (dicFireworksTop.ContainsKey(pos))
            {
                Common.AppInterface.GUIModule.BillboardUI.RecycleModelUI(dicFireworksTop[pos]);
                dicFireworksTop.Remove(pos);
            }
        }
    }

    /// <summary>
    /// The byte here is the firework's quality, checked against the effect table; the effect and
    /// the model are destroyed 5 seconds later if they still exist.
    /// </summary>
    private IEnumerator PlayOneFireworkEffect(byte fireworkIndex, GameObject firework)
    {
        if (fireworkIndex > 0 && fireworkIndex <= fireworkEffPrefabList.Length)
        {
            GameObject effectObj = NGUITools.AddChild(StageObject, fireworkEffPrefabList[fireworkIndex - 1]);
            effectObj.transform.position = firework.transform.position;
            effectObj.SetActive(value: true);
            yield return new WaitForSeconds(5f);
            if (effectObj != null)
            {
                Object.Destroy(effectObj);
            }

            if (firework != null)
            {
                Object.Destroy(firework);
            }
        }
    }

    /// <summary>
    /// Looks up the config to pick the effect by quality, then waits for the whole camera sequence
    /// before destroying the effect and the model.
    /// </summary>
    private IEnumerator PlaySelfLightFireworkEffect(byte fireworkID, GameObject firework)
    {
        Item_t_world_firework config = Config_t_world_firework.Singleton.GetConfig(fireworkID);
        if (config != null)
        {
            GameObject effectObj = NGUITools.AddChild(StageObject, fireworkEffPrefabList[config.f_Quality - 1]);
            effectObj.transform.position = firework.transform.position;
            effectObj.SetActive(value: true);
            yield return GameDefine.Mono.StartCoroutine(PlayCameraEffectOfLightFirework(effectObj));
            if (effectObj != null)
            {
                Object.Destroy(effectObj);
            }

            if (firework != null)
            {
                Object.Destroy(firework);
            }
        }
    }

    /// <summary>
    /// Takes over the camera for LookFireworkTimeDis seconds: camera control, UI and input are
    /// turned off, the field of view, position and look target are tweened, and afterwards the
    /// saved camera pose and every switch are restored.
    /// </summary>
    private IEnumerator PlayCameraEffectOfLightFirework(GameObject firework)
    {
        CameraOperationController.CanUsed = false;
        Messenger<bool>.Broadcast("OnChangeUIDisplayState", arg2: false);
        UIMessageMgr.ShowMsgEmptyMask(isShow: true);
        float originalFov = CurrentCamera.fieldOfView;
        Vector3 originalPos = CurrentCamera.transform.position;
        Quaternion originalRotation = CurrentCamera.transform.rotation;
        Transform caTrans = CurrentCamera.transform;
        // The field of view tweens to 55 over 2 seconds, starting after a 0.5 second delay.
        TweenFOV tween = TweenFOV.Begin(CurrentCamera.gameObject, 2f, 55f);
        tween.delay = 0.5f;
        // Moves the camera away from the firework. Example: camera at (0,0,0) and firework at
        // (0,0,20) give direction (0,0,-1), so the target is (0,0,-10) with a distance of 10.
        Vector3 targetPos = caTrans.transform.position + (caTrans.transform.position - firework.transform.position).normalized * LookFireworkDis;
        TweenPosition tweenPos = TweenPosition.Begin(caTrans.gameObject, 2f, targetPos);
        tweenPos.worldSpace = true;
        tweenPos.from= caTrans.transform.position;
        // The look-at point is a child of the effect object, which is passed in here as firework,
        // so it rises with the effect and is destroyed with it.
        Transform lookAtTarget = NGUITools.AddChild(firework).transform;
        TweenPosition tweenLookAt = TweenPosition.Begin(lookAtTarget.gameObject, 2.2f, new Vector3(0f, LookFireworkH, 0f));
        float leftTime = LookFireworkTimeDis;
        while (leftTime > 0f)
        {
            Vector3 dir = lookAtTarget.position - caTrans.transform.position;
            // Skips the turn when the direction is nearly zero, which LookRotation cannot use.
            if (dir.magnitude > 0.001f)
            {
                Quaternion dirQua = Quaternion.LookRotation(dir);
                // Each frame turns a fraction of the remaining angle; at 60 frames per second that
                // is 8/60, about 0.13, and the clamp caps it at 1 on very slow frames.
                caTrans.rotation = Quaternion.Slerp(caTrans.rotation, dirQua, Mathf.Clamp01(8f * Time.deltaTime));
            }

            leftTime -= Time.deltaTime;
            yield return null;
        }

        // The saved values are written back directly, overriding wherever the tweens left the
        // camera.
        CurrentCamera.fieldOfView = originalFov;
        CurrentCamera.transform.position = originalPos;
        CurrentCamera.transform.rotation = originalRotation;
        Messenger<bool>.Broadcast("OnChangeUIDisplayState", arg2: true);
        UIMessageMgr.ShowMsgEmptyMask(isShow: false);
        CameraOperationController.CanUsed = true;
    }
}
