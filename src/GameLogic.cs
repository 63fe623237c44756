/*
 * GameLogic is a singleton that moves the client into the world map. Its coroutines clear windows
 * and assets, load the world map model, wait for login and player data, and open the world windows
 * while stepping a loading window through percentages. They end once "FinishLoading" arrives. The
 * private flags wasLoadingFinish and wasLoadWorldMapFinish are shared by every coroutine and are
 * set only by the callbacks OnLoadWorldFinishLoading and OnLoadWorldMapFinish. After a full world
 * load, ShowFirstDialog opens first-login popups, tracked in m_FirstLoginShowWnds until all are
 * closed. The class also routes room invites by room type and returns the player from some dances
 * to the spirit city room.
 */
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;
using Modules.UI;
using System.Collections.Generic;
using System.Collections;
using static Common.AppInterface;
using Modules;
using System;
using UnityEngine.SceneManagement;
using Room;
using JallaRa;
using YooAssetLoadAot = UYooAsset.YooAssetLoadAot;

public class GameLogic : CSingleton<GameLogic>
{
    /// <summary>
    /// Set to false at the start of each load coroutine and before each room-quit wait, and set to
    /// true only by OnLoadWorldFinishLoading. Because it is shared, one "FinishLoading" releases
    /// every coroutine that is waiting on it at that moment.
    /// </summary>
    private bool wasLoadingFinish = false;
    /// <summary>
    /// Set to true only by OnLoadWorldMapFinish, the callback given to WorldMapCtrl.LoadModel.
    /// LoadWorldUIAsync and LoadWorldUIAsyncFromDance reset it before they destroy the current map.
    /// </summary>
    private bool wasLoadWorldMapFinish = false;
    /// <summary>
    /// Flags of first-login popups that are currently open. AddFirstLoginShowWnds keeps the entries
    /// unique. When the list becomes empty, CheckCloseAllFirstLoginShowWnd may broadcast a
    /// pop-window refresh.
    /// </summary>
    private List<UIFlag> m_FirstLoginShowWnds = new List<UIFlag>();
    /// <summary>
    /// Starts the coroutine on the UI coroutine host and returns at once. Completion is signalled
    /// later by the "LoadWorldUIComplete" broadcast.
    /// </summary>
    public void LoadWorldedToDanceHall()
    {
        UICoroutine.uiCoroutine.StartCoroutine(LoadWorldToDanceHallAsync());
    }
    /// <summary>
    /// Unlike LoadWorldUIAsync, this neither destroys the current world map nor waits for RoleInfo.
    /// It ends by opening the select-room window with autoCreate set.
    /// </summary>
    private IEnumerator LoadWorldToDanceHallAsync()
    {
        wasLoadingFinish = false;
        UIMessageMgr.ShowLoadingWnd(50, true);
        // Registered before any step so that a "FinishLoading" arriving at any point of this
        // coroutine still sets wasLoadingFinish.
        Messenger.AddListener("FinishLoading", OnLoadWorldFinishLoading);

        // Windows are cleared before the unloads so their assets are no longer referenced.
        // Resources.UnloadUnusedAssets releases only unreferenced assets.
        UIManager.CleanAllWnd();
        YooAssetLoadAot.Single.UnloadAllAssets(UYooAsset.PackageType.DefaultPackage);
        Resources.UnloadUnusedAssets();
        yield return null;
        UIMessageMgr.ShowLoadingWnd(60, true);
        // The callback sets wasLoadWorldMapFinish, and the loop below polls it once per frame with
        // no timeout.
        Common.AppInterface.GUIModule.WorldMapCtrl.LoadModel(OnLoadWorldMapFinish);

        while (!wasLoadWorldMapFinish)
        {
            yield return null;
        }

        UIMessageMgr.ShowLoadingWnd(70, true);
        UIManager.SingleUIMgr.CleanLuaWnd();

        // Waits with no time limit until login is reported, then continues.
        while (!GameDefineAot.IsLogined)
        {
            yield return null;
        }
        UIMessageMgr.ShowLoadingWnd(80, true);

        // The returned iterator is driven by hand, one step per frame. Unity does not interpret
        // any wait object it yields, so each step lasts exactly one frame.
        var itor = UIManager.ShowUIAsync(UIFlag.ui_world);

        while (itor.MoveNext())
        {
            yield return null;
        }
        UIMessageMgr.ShowLoadingWnd(90, true);
        // Runs only after ui_world has finished showing, so the simple task window opens second.
        itor = UIManager.ShowUIAsync(UIFlag.ui_world, UIFlag.ui_world_simp_task, UIFlag.none, false);

        while (itor.MoveNext())
        {
            yield return null;
        }

        // autoCreate is passed to the select-room window through its RoomExtendData.
        UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_world, new UI_SelectRoomWnd.RoomExtendData() { autoCreate = true });
        UIMessageMgr.ShowLoadingWnd(100, true);
        
        // Ends once the loading window closes and OnLoadWorldFinishLoading, registered above, sets
        // wasLoadingFinish.
        while (!wasLoadingFinish)
        {
            yield return null;
        }
        Messenger.Broadcast("LoadWorldUIComplete");
    }
    /// <summary>
    /// With isLoadWorldMap false the current map is still destroyed but no new map model is loaded.
    /// </summary>
    public void LoadWorldUI(bool isLoadWorldMap = true)
    {
        UICoroutine.uiCoroutine.StartCoroutine(LoadWorldUIAsync(isLoadWorldMap));
    }

    /// <summary>
    /// This is the full path into the world. After the loading window finishes, it shows kicked-out
    /// tips, refreshes levels, opens first-login popups and, on the first entry, sends a report.
    /// </summary>
    private IEnumerator LoadWorldUIAsync(bool isLoadWorldMap)
    {
        wasLoadingFinish = false;
        UIMessageMgr.ShowLoadingWnd(50, true);
        Messenger.AddListener("FinishLoading", OnLoadWorldFinishLoading);
        UIManager.CleanAllWnd();
        YooAssetLoadAot.Single.UnloadAllAssets(UYooAsset.PackageType.DefaultPackage);
        Resources.UnloadUnusedAssets();
        yield return null;
        UIMessageMgr.ShowLoadingWnd(60, true);

        // Reset before DestroyWorldMap so that the wait below only ends when the new model reports
        // it has loaded.
        wasLoadWorldMapFinish = false;
        Common.AppInterface.GUIModule.DestroyWorldMap();
        yield return null;
        if (isLoadWorldMap)
        {
            Common.AppInterface.GUIModule.WorldMapCtrl.LoadModel(OnLoadWorldMapFinish);

            while (!wasLoadWorldMapFinish)
            {
                yield return null;
            }
        }


        UIMessageMgr.ShowLoadingWnd(70, true);
        UIManager.SingleUIMgr.CleanLuaWnd();
        while (!GameDefineAot.IsLogined)
        {
            yield return null;
        }

        // Later steps read player data, so the coroutine waits until RoleInfo exists as well as
        // the login flag.
        while (CSingleton<ClientPlayer>.Singleton.RoleInfo == null)
        {
            yield return null;
        }

        UIMessageMgr.ShowLoadingWnd(80, true);
        var itor = UIManager.ShowUIAsync(UIFlag.ui_world);

        while (itor.MoveNext())
        {
            yield return null;
        }

        itor = UIManager.ShowUIAsync(UIFlag.ui_world, UIFlag.ui_world_simp_task, UIFlag.none, false);
        while (itor.MoveNext())
        {
            yield return null;
        }

        UIMessageMgr.ShowLoadingWnd(90, true);
        // When coming from another scene to the idol scene, the combination window opens and the
        // coroutine waits for every idol stage model. The idol road branch opens its window
        // without waiting.
        if (ClientIdol.Singleton.isOtherSceneToIdolScene)
        {
            ExtendIdolCombinationWnd data = new ExtendIdolCombinationWnd();
            data.preWnd = UIFlag.ui_world; //标记上一个UI，用于小偶像房间离开返回
            //在显示world界面的时候，先开始显示组合界面，组合界面显示完成后再显示world界面
            UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_combination, UIFlag.ui_world, false, data);

            while (!Common.AppInterface.GUIModule.GetIdolStageCtrl().IsLoadAllModelFinished)
            {
                yield return null;
            }
        }
        else if (ClientIdol.Singleton.isOtherSceneToIdolRoad)
        {
            ExtendIdolCombinationWnd data = new ExtendIdolCombinationWnd();
            data.preWnd = UIFlag.ui_world; //标记上一个UI，用于小偶像房间离开返回
            UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_road, UIFlag.ui_world, false, data);
        }

        // Runs as a separate coroutine on another host. This coroutine goes on to the 100% step
        // without waiting for it.
        GameDefine.Mono.StartCoroutine(CheckEntryMeetRoom());


        UIMessageMgr.ShowLoadingWnd(100, true);
        while (!wasLoadingFinish)
        {
            yield return null;
        }
        Messenger.Broadcast("LoadWorldUIComplete");

        //在加载一切完成之后再判断是否是被踢出战队
        // 设置被踢之后的状态
        CSingleton<ClientDanceRegiment>.Singleton.ShowKickedOutTips();

        // 刷新界面显示问题
        Messenger<ushort, ushort>.Broadcast("OnRefreshLevel", CSingleton<ClientPlayer>.Singleton.OriginLevel, CSingleton<ClientPlayer>.Singleton.NowLevel);

        // Must run before IsFirstEnterWorldMap is cleared below. ShowNewFlushUI, ShowCheckIn,
        // ShowRankPushUI and ShowExclusiveCustomerService all require that flag to be true.
        ShowFirstDialog();

        // The flag is cleared here, so the report is sent only on the first world entry.
        if (CSingleton<ClientPlayer>.Singleton.IsFirstEnterWorldMap)
        {
            CSingleton<ClientPlayer>.Singleton.IsFirstEnterWorldMap = false;
            CSingleton<ClientChat>.Singleton.SendReportInfo();
        }
    }
    /// <summary>
    /// 进入约会房
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckEntryMeetRoom()
    {
        // The failure listener is added before the requests are sent so that a quick-enter failure
        // is shown. The loop waits until other code clears isEnterMeetRoomFromOtherStage, and only
        // then is the listener removed. If the flag stays set, the listener stays registered and
        // polling continues.
        if (CSingleton<ClientCouple>.Singleton.isEnterMeetRoomFromOtherStage)
        {
            Messenger<EQuickEnterRoomRes>.AddListener(ClientRoom.str_CallbackQuickEnterRoomFail, OnQuickEnterRoomFail);
            UI_WorldWnd.SetNeedOpenUI(UIFlag.none);
            CSingleton<ClientRoom>.Singleton.SendMsgEnterLobby(CreateRoomType.Meet);
            CSingleton<ClientRoom>.Singleton.SendMsgQuickEnterRoom();
            while (CSingleton<ClientCouple>.Singleton.isEnterMeetRoomFromOtherStage)
            {
                yield return null;
            }
            Messenger<EQuickEnterRoomRes>.RemoveListener(ClientRoom.str_CallbackQuickEnterRoomFail, OnQuickEnterRoomFail);
        }
    }
    /// <summary>
    /// Each Show call adds its flag to m_FirstLoginShowWnds only when it opens a window. If none
    /// does, the final check finds the list empty and can broadcast the refresh at once.
    /// </summary>
    public void ShowFirstDialog()
    {        
        ClientHandle.SendMsgReportPackType();
        ShowAccountTransfer();
        ShowNewFlushUI();
        CSingleton<ClientVIP>.Singleton.TryOpenDailyRewardWnd();
        ShowRankPushUI();
        ShowNewPlayerDailyGift();
        ShowCheckIn();
        ShowAppraise();
        ShowExclusiveCustomerService();
        CheckCloseAllFirstLoginShowWnd();
    }

    public void ShowNewFlushUI()
    {
        if (NoviceGuide.IsRunning == false)
        {
            if (CSingleton<ClientPlayer>.Singleton.IsFirstEnterWorldMap)
            {
                if (CSingleton<ClientSetting>.Singleton.IsOpenNewFlash())
                {
                    // The flag is added inside the creation callback, so it may be recorded after
                    // CheckCloseAllFirstLoginShowWnd has already run at the end of
                    // ShowFirstDialog.
                    UI_NewFlashNewWnd.Create(delegate ()
                    {
                        AddFirstLoginShowWnds(UIFlag.ui_newflash);
                    });
                }
            }
        }
    }

    public void ShowAccountTransfer()
    {
    }

    /// <summary>
    /// Shown only on the first world entry, outside the novice guide, and when the setting enables
    /// check-in.
    /// </summary>
    public void ShowCheckIn()
    {
        if (NoviceGuide.IsRunning == false)
        {
            if (CSingleton<ClientPlayer>.Singleton.IsFirstEnterWorldMap)
            {
                //全局开放
                if (CSingleton<ClientSetting>.Singleton.IsOpenCheckIn())
                {
                    UIManager.ShowUISync(UIFlag.ui_checkin);
                    AddFirstLoginShowWnds(UIFlag.ui_checkin);
                }

            }
        }

    }

    public void ShowExclusiveCustomerService()
    {
        if (NoviceGuide.IsRunning == false)
        {
            if (CSingleton<ClientPlayer>.Singleton.IsFirstEnterWorldMap)
            {
               // CreatWnd reports whether a window was actually shown, and only then is the flag
               // tracked.
               bool isShow = UI_ExclusiveCustomerService.CreatWnd();
                if (isShow)
                {
                    AddFirstLoginShowWnds(UIFlag.ui_exclusive_customer_service);
                }
            }
        }
    }

    public void ShowRankPushUI()
    {

        // Two switches must both allow it: the StarRank system switch first, then the Rank
        // function-open key.
        if (!CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_StarRank))
        {
            return;
        }

        if (NoviceGuide.IsRunning == false)
        {
            if (CSingleton<ClientPlayer>.Singleton.IsFirstEnterWorldMap)
            {
                //全局开放
                if (FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.Rank))
                {
                    UIManager.ShowUISync(UIFlag.ui_rank_push);
                    AddFirstLoginShowWnds(UIFlag.ui_rank_push);
                }

            }
        }

    }

    /// <summary>
    /// Unlike the other first-login popups, this one does not depend on IsFirstEnterWorldMap, only
    /// on a gift being openable.
    /// </summary>
    public void ShowNewPlayerDailyGift()
    {
        if (NoviceGuide.IsRunning == false)
        {
            if (CSingleton<ClientNewPlayerDailyGift>.Singleton.IsHaveCanOpenGift)
            {
                //单独开放
                UIManager.ShowUISync(UIFlag.ui_newplayer_dailygift);
                AddFirstLoginShowWnds(UIFlag.ui_newplayer_dailygift);
            }
        }

    }

    public void ShowBindAccount()
    {
        if (NoviceGuide.IsRunning == false)
        {
            // Because && binds tighter than ||, the window opens when ShowBindAccountBtn is true,
            // or when IsDraritoLogin is true and BindAccountReward is false. RoleInfo is read only
            // in that second case.
            if (CSingleton<ClientLogin>.Singleton.ShowBindAccountBtn() ||
                CSingleton<ClientLogin>.Singleton.IsDraritoLogin && !CSingleton<ClientPlayer>.Singleton.RoleInfo.BindAccountReward)
            {
                UIManager.ShowUISync(UIFlag.ui_login, UIFlag.ui_bindaward);
                AddFirstLoginShowWnds(UIFlag.ui_bindaward);
            }
        }
    }

    public void LoadWorldUIFromDance(bool isLoadWorldMap, Action onLoaded)
    {
        UICoroutine.uiCoroutine.StartCoroutine(LoadWorldUIAsyncFromDance(isLoadWorldMap, onLoaded));        
    }

    /// <summary>
    /// This is a lighter path than LoadWorldUIAsync. It does no asset unloading and does not wait
    /// for login or RoleInfo. It calls onLoaded at 80% and ends with a level refresh instead of
    /// "LoadWorldUIComplete".
    /// </summary>
    private IEnumerator LoadWorldUIAsyncFromDance(bool isLoadWorldMap, Action onLoaded)
    {
        wasLoadingFinish = false;
        UIMessageMgr.ShowLoadingWnd(50, true);
        Messenger.AddListener("FinishLoading", OnLoadWorldFinishLoading);
        yield return null;
        UIManager.CleanAllWnd();
        wasLoadWorldMapFinish = false;
        Common.AppInterface.GUIModule.DestroyWorldMap();
        yield return null;
        if (isLoadWorldMap)
        {
            //world场景额外独立处理
            Common.AppInterface.GUIModule.WorldMapCtrl.LoadModel(OnLoadWorldMapFinish);
            while (!wasLoadWorldMapFinish)
            {
                yield return null;
            }
        }

        UIMessageMgr.ShowLoadingWnd(60, true);
        var itor = UIManager.ShowUIAsync(UIFlag.ui_world);
        while (itor.MoveNext())
        {
            yield return null;
        }
        UIMessageMgr.ShowLoadingWnd(70, true);
        itor = UIManager.ShowUIAsync(UIFlag.ui_world, UIFlag.ui_world_simp_task, UIFlag.none, false);
        while (itor.MoveNext())
        {
            yield return null;
        }
        UIMessageMgr.ShowLoadingWnd(80, true);


        // onLoaded is optional and runs before the 100% step, while the loading window is still
        // open.
        if (onLoaded != null)
        {
            onLoaded();
        }
        UIMessageMgr.ShowLoadingWnd(100, true);
        while (!wasLoadingFinish)
        {
            yield return null;
        }        
        Messenger<ushort, ushort>.Broadcast("OnRefreshLevel", CSingleton<ClientPlayer>.Singleton.OriginLevel, CSingleton<ClientPlayer>.Singleton.NowLevel);
    }

    void OnLoadWorldFinishLoading()
    {
        wasLoadingFinish = true;
        // The listener removes itself, so each LoadWorldUI, LoadWorldUIFromDance or
        // LoadWorldedToDanceHall call registers it once and it fires for only one "FinishLoading".
        // Without the removal, every later world load would add another copy and the handler
        // would run several times.
        Messenger.RemoveListener("FinishLoading", OnLoadWorldFinishLoading);
        Messenger<bool>.Broadcast("IsOpenMarqueeUI", true);
    }

	/// <summary>
	/// Besides releasing the map wait, this marks the background music data state so music plays
	/// once the world map is entered.
	/// </summary>
	private void OnLoadWorldMapFinish()
	{
		wasLoadWorldMapFinish = true;

		/// make sure transit to world map make bgm play
		BGMModule.GetBGM().SetDataState(true);
	}

	/// <summary>
	/// The dance is finished before entering the SpiritCity room model with the stage name
	/// "SpiritStage".
	/// </summary>
	public void OrdealDanceBackLoadSpiritCity()
    {
        DanceModule.FinishDance();
        Room.RoomParam param = new Room.RoomParam();
        param.m_StageName = "SpiritStage";
        Common.AppInterface.RoomModule.EnterRoom(Room.eRoomModel.SpiritCity, param);
    }

    /// <summary>
    /// The result travels to the room through param.extend.extend. On a loss, the catching end
    /// message is sent before the room is entered.
    /// </summary>
    public void ChallengeWitchDanceBackLoadSpiritCity(bool isWin)
    {
        DanceModule.FinishDance();
        Room.RoomParam param = new RoomParam();
        param.m_StageName = "SpiritStage";
        param.extend = new RoomParamExtend();
        param.extend.extend = isWin;
        if (!isWin)
        {
            CSingleton<ClientSpirit>.Singleton.SendMsgEndCatching();
        }
        Common.AppInterface.RoomModule.EnterRoom(Room.eRoomModel.SpiritCity, param);
    }

    public void GotoLoversCreateMarryRoom(uint roomID, string roomPwd)
    {
        UICamera.current.StartCoroutine(AsyncGotoMarryRoom(roomID, roomPwd));
    }

    /// <summary>
    /// If the player is in a room, the marry lobby is set to open next. The coroutine then
    /// broadcasts the quit and waits for wasLoadingFinish, which only OnLoadWorldFinishLoading
    /// sets. After that it either reuses an open marry lobby or opens one with the room id and
    /// password.
    /// </summary>
    IEnumerator AsyncGotoMarryRoom(uint roomID, string roomPwd)
    {
        //  如果还在房间中，先退出房间
        if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
        {
            UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_marry_lobby);
            Messenger.Broadcast(ClientRoom.QuitRoomFun);
            wasLoadingFinish = false;
            while (!wasLoadingFinish)
            {
                yield return null;
            }
        }

        if (UIManager.GetUIWnd(UIFlag.ui_select_room))
        {
            UIManager.HideUIWnd(UIFlag.ui_select_room);
        }

        //判断是否已经显示了结婚界面，
        //如果没有show出来，显示，如果已经显示则进入到指定
        UI_MarryLobbyWnd marryLobbyWnd = (UI_MarryLobbyWnd)UIManager.GetUIWnd(UIFlag.ui_marry_lobby);

        if (marryLobbyWnd != null)
        {
            marryLobbyWnd.EnterRoom(roomID, roomPwd);
        }
        else
        {
            UI_MarryLobbyWnd.MarryLobbyExtendData data = 
                new UI_MarryLobbyWnd.MarryLobbyExtendData();
            data.roomId = roomID;
            data.roomPwd = roomPwd;

            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_marry_lobby, UIFlag.none, false, data);
        }
    }

    /// <summary>
    /// 去邀请的房间
    /// </summary>
    /// <param name="inviterInfo"></param>
    public void GotoInvitersRoom(RoomInviterInfo inviterInfo)
    {
        
        // Listeners receive true only for PVP and SpriteBattle invites. The broadcast is sent
        // before dispatching on the same value.
        ERoomType type = ((ERoomType)inviterInfo.m_nRoomType);
        Messenger<bool>.Broadcast("Str_AcceptTeamInviteRes", type == ERoomType.ERoomType_PVP || type == ERoomType.ERoomType_SpriteBattle);
        // Any room type without its own case, including values outside the enum, takes the
        // common-room path.
        switch ((ERoomType)inviterInfo.m_nRoomType)
        {
            case ERoomType.ERoomType_Wedding:
                GotoLoversCreateMarryRoom(inviterInfo.m_nRoomId, inviterInfo.m_sRoomPwd);
                break;
            case ERoomType.ERoomType_HomeCourtyard:
                
                UICamera.current.StartCoroutine(AsyncGotoCourtyardRoom(inviterInfo));
                break;
            case ERoomType.ERoomType_IdolChampion:
                UICamera.current.StartCoroutine(AsyncGotoIdolRoom(inviterInfo, CreateRoomType.IdolPlayoffRoom));
                break;
            case ERoomType.ERoomType_IdolNotice:
                UICamera.current.StartCoroutine(AsyncGotoIdolRoom(inviterInfo, CreateRoomType.IdolNoticeRoom));
                break;
            case ERoomType.ERoomType_IdolRoad:
                UICamera.current.StartCoroutine(AsyncGotoIdolRoom(inviterInfo, CreateRoomType.IdolRoadWaitRoom));
                break;
            case ERoomType.ERoomType_PVP:
                UICamera.current.StartCoroutine(AsyncGotoPVP(inviterInfo));
                break;
            case ERoomType.ERoomType_SpriteBattle:
                UICamera.current.StartCoroutine(AsyncGotoSpiritBattle(inviterInfo));
                break;
            case ERoomType.ERoomType_DreamIsland:
                UICamera.current.StartCoroutine(AsyncGotoDreamIsLandRoom(inviterInfo));
                break;
            default:
                UICamera.current.StartCoroutine(AsyncGotoCommonRoom(inviterInfo));
                break;
        }

    }

    /// <summary>
    /// After leaving any current room and hiding the marry lobby, the visit check is sent for the
    /// host role of the invite.
    /// </summary>
    IEnumerator AsyncGotoCourtyardRoom(RoomInviterInfo inviterInfo)
    {
        //  如果还在房间中，先退出房间
        if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
        {
            UI_WorldWnd.SetNeedOpenUI(UIFlag.none);
            Messenger.Broadcast(ClientRoom.QuitRoomFun);
            wasLoadingFinish = false;
            while (!wasLoadingFinish)
            {
                yield return null;
            }
        }

        if (UIManager.GetUIWnd(UIFlag.ui_marry_lobby))
        {
            UIManager.HideUIWnd(UIFlag.ui_marry_lobby);
        }

        CSingleton<ClientCourtyard>.Singleton.SendCheckHomeVisit(inviterInfo.m_nHostRoleID, null, true);
    }

    /// <summary>
    /// The quit is skipped while a spirit city room exists, so the player joins the battle team
    /// from there without leaving.
    /// </summary>
    IEnumerator AsyncGotoSpiritBattle(RoomInviterInfo inviterInfo)
    {
        //  如果还在房间中，先退出房间
        if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom && CSingleton<ClientSpirit>.Singleton.CityRoom == null)
        {
            UI_WorldWnd.SetNeedOpenUI(UIFlag.none);
            Messenger.Broadcast(ClientRoom.QuitRoomFun);
            wasLoadingFinish = false;
            while (!wasLoadingFinish)
            {
                yield return null;
            }
        }

        if (UIManager.GetUIWnd(UIFlag.ui_marry_lobby))
        {
            UIManager.HideUIWnd(UIFlag.ui_marry_lobby);
        }

        if (UIManager.GetUIWnd(UIFlag.ui_spirit_fight_area_chapter))
        {
            UIManager.HideUIWnd(UIFlag.ui_spirit_fight_area_chapter);
        }

        // The current trainer team is used once trainer info is initialized, and team 1 otherwise.
        byte trainerTeamId = CSingleton<ClientSpirit>.Singleton.IsInitSpiritTrainerInfo ?
            CSingleton<ClientSpirit>.Singleton.CurTrainerTeamId : (byte)1;

        CSingleton<ClientSpirit>.Singleton.SendMsgPVPSpriteEnterTeam(inviterInfo.m_nRoomId, trainerTeamId);
    }

    IEnumerator AsyncGotoDreamIsLandRoom(RoomInviterInfo inviterInfo)
    {
        if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
        {
            UI_WorldWnd.SetNeedOpenUI(UIFlag.none);
            Messenger.Broadcast(ClientRoom.QuitRoomFun);
            wasLoadingFinish = false;
            while (!wasLoadingFinish)
            {
                yield return null;
            }
        }

        if (UIManager.GetUIWnd(UIFlag.ui_marry_lobby))
        {
            UIManager.HideUIWnd(UIFlag.ui_marry_lobby);
        }
        CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandEnterRoom(inviterInfo.m_nRoomId, inviterInfo.m_sRoomPwd);
        

    }

    /// <summary>
    /// If the select-room window is open, the invite is handed to it. Otherwise the window is
    /// opened with the invite data.
    /// </summary>
    IEnumerator AsyncGotoCommonRoom(RoomInviterInfo inviterInfo)
    {
        //  如果还在房间中，先退出房间
        if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
        {
            UI_WorldWnd.SetNeedOpenUI(UIFlag.none);
            Messenger.Broadcast(ClientRoom.QuitRoomFun);
            wasLoadingFinish = false;
            while (!wasLoadingFinish)
            {
                yield return null;
            }
        }

        if (UIManager.GetUIWnd(UIFlag.ui_marry_lobby))
        {
            UIManager.HideUIWnd(UIFlag.ui_marry_lobby);
        }

        UI_SelectRoomWnd selectWnd = (UI_SelectRoomWnd)UIManager.GetUIWnd(UIFlag.ui_select_room);

        if (selectWnd != null)
        {
            selectWnd.InviteEnterRoom(inviterInfo);
        }
        else
        {
            UI_SelectRoomWnd.RoomExtendData data =
                new UI_SelectRoomWnd.RoomExtendData();
            data.isInviteEnter = true;
            data.roomBaseType = (ERoomType)inviterInfo.m_nRoomType;//标记进入的房间类型
            data.hostRoleId = inviterInfo.m_nHostRoleID;//房主ID
            // The same integer is cast to both enums. For example, a room type of 3 gives
            // ERoomType 3 and ESelectRoomType 3.
            data.roomType = (ESelectRoomType)inviterInfo.m_nRoomType;
            data.roomID = inviterInfo.m_nRoomId;
            data.roomPwd = inviterInfo.m_sRoomPwd;
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_select_room,
                UIFlag.none, false, data, UIFlag.ui_constellation);
        }
    }

    /// <summary>
    /// A wait indicator is shown, and the lobby of the given type is entered one frame before the
    /// room request is sent.
    /// </summary>
    IEnumerator AsyncGotoIdolRoom(RoomInviterInfo inviterInfo, CreateRoomType type)
    {
        UIMessageMgr.ShowMsgWait();
        CSingleton<ClientRoom>.Singleton.SendMsgEnterLobby(type);
        yield return null;
        CSingleton<ClientRoom>.Singleton.SendMsgEnterRoom(inviterInfo.m_nRoomId, inviterInfo.m_sRoomPwd);
    }

    IEnumerator AsyncGotoPVP(RoomInviterInfo inviterInfo)
    {
        yield return null;
        // Joins the team of the first role listed in the invite, so m_listInfo needs at least one
        // entry.
        CSingleton<ClientCasualBattle>.Singleton.SendMsgPVPEnterTeam(inviterInfo.m_listInfo[0].m_nRoleId);
    }
    #region 新功能相关
    /// <summary>
    /// Created on first use and reused, so each call overwrites its levels.
    /// </summary>
    private NewFunExtendData newFunData;
    /// <summary>
    /// Example: with OldLevel 9 and NewLevel 10, the levels (9, 10) are broadcast. The tip window
    /// opens only if the level-lock config reports that a function opens between those two levels.
    /// </summary>
    public void ShowNewFunTipWnd()
    {
        //登陆时缓存不显示,进入地图时需要显示提示框
        if (CSingleton<ClientPlayer>.Singleton == null || !CSingleton<ClientPlayer>.Singleton.IsInWordMap)
        {
            return;
        }

        if (newFunData == null)
        {
            newFunData = new NewFunExtendData();
        }

        newFunData.oldLevel = CSingleton<ClientPlayer>.Singleton.OldLevel;
        newFunData.newLevel = CSingleton<ClientPlayer>.Singleton.NewLevel;

        Messenger<ushort, ushort>.Broadcast("OnRefreshNewFuncHandle", (ushort)newFunData.oldLevel, (ushort)newFunData.newLevel);

        if (Config_t_levellock.Singleton.IsOpenNewFunc(newFunData.oldLevel, newFunData.newLevel, NewFunManager.configList))
        {
            UIManager.ShowUISync(UIFlag.ui_new_fun_tip, newFunData);
        }
    }
    #endregion
    Coroutine m_OpenNewGift = null;
    /// <summary>
    /// Calling again within 0.25 s stops the pending coroutine, so only the most recent hidden
    /// window is evaluated.
    /// </summary>
    public void CheckOpenNewGift(UIFlag hide)
    {
        if (UICamera.current == null)
        {
            return;
        }
        if (m_OpenNewGift != null)
        {
            UICamera.current.StopCoroutine(m_OpenNewGift);
            m_OpenNewGift = null;
        }
        m_OpenNewGift = UICamera.current.StartCoroutine(OpenNewGift(hide));
    }
    /// <summary>
    /// After the delay the conditions are checked again. Hiding one of the six listed popups does
    /// not reopen the daily gift, so closing it does not bring it straight back.
    /// </summary>
    IEnumerator OpenNewGift(UIFlag hide)
    {
        yield return new WaitForSeconds(0.25f);
        if (NoviceGuide.IsRunning || CSingleton<ClientPlayer>.Singleton == null || !CSingleton<ClientPlayer>.Singleton.IsInWordMap)
        {
            yield break;
        }
        if (hide == UIFlag.ui_newplayer_dailygift || hide == UIFlag.ui_newflash || hide == UIFlag.ui_checkin
         || hide == UIFlag.ui_rank_push || hide == UIFlag.ui_new_gift || hide == UIFlag.ui_dancer_gift)
        {
            yield break;
        }

        if (CSingleton<ClientNewPlayerDailyGift>.Singleton.IsHaveCanOpenGift)
        {
            //单独开放
            UIManager.ShowUISync(UIFlag.ui_newplayer_dailygift);
        }
    }

    /// <summary>
    /// The wait indicator is hidden and the enum name is used as the localization key for the
    /// message.
    /// </summary>
    private void OnQuickEnterRoomFail(EQuickEnterRoomRes res)
    {
        UIMessageMgr.ShowMsgWait(false);
        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()), null);
    }

    public void AddFirstLoginShowWnds(UIFlag uIFlag)
    {
        if (!m_FirstLoginShowWnds.Contains(uIFlag))
            m_FirstLoginShowWnds.Add(uIFlag);
    }

    /// <summary>
    /// 移除 并检测是否关闭
    /// </summary>
    /// <param name="uIFlag"></param>
    public void RemoveFirstLoginShowWnds(UIFlag uIFlag)
    {
        if (m_FirstLoginShowWnds.Count <= 0)
            return;

        if (m_FirstLoginShowWnds.Contains(uIFlag))
            m_FirstLoginShowWnds.Remove(uIFlag);

        CheckCloseAllFirstLoginShowWnd();
    }

    /// <summary>
    /// Returns true whenever the list is empty, even if the guide or window conditions prevent the
    /// broadcast.
    /// </summary>
    public bool CheckCloseAllFirstLoginShowWnd()
    {
        bool show = m_FirstLoginShowWnds.Count == 0;
        if (NoviceGuide.IsRunning == false && show &&
            UIManager.IsUIShowing(UIFlag.ui_world) && 
            !UIManager.IsUIShowing(UIFlag.ui_select_room))
        {
            Messenger.Broadcast(ClientWorld.Str_RefreshPopWnd);
        }
        return show;
    }

    /// <summary>
    /// Unlike ShowAppraise, this checks for a null player and does not track the window as a
    /// first-login popup.
    /// </summary>
    public void OpenAppraise()
    {
        if (NoviceGuide.IsRunning || CSingleton<ClientPlayer>.Singleton == null || !CSingleton<ClientPlayer>.Singleton.IsInWordMap)
        {
            return;
        }
        if (CSingleton<ClientActivity>.Singleton.IsShowEsteemGuide)
        {
            UI_AppraiseWnd.Create();
        }
    }

    public void ShowAppraise()
    {
        if (NoviceGuide.IsRunning || !CSingleton<ClientPlayer>.Singleton.IsInWordMap)
        {
            return;
        }

        if (CSingleton<ClientActivity>.Singleton.IsShowEsteemGuide)
        {
            UI_AppraiseWnd.Create();
            AddFirstLoginShowWnds(UIFlag.ui_appraise);
        }
    }

    /// <summary>
    /// Exact, case-sensitive comparison of the application identifier with one fixed bundle
    /// identifier.
    /// </summary>
    public bool CheckIsBaiDu()
    {
        if (Application.identifier.Equals("com.uniugame.xinwu.baidu"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Exact, case-sensitive comparison of the application identifier with one fixed bundle
    /// identifier.
    /// </summary>
    public bool CheckIsThAndroidPackage()
    {
        if (Application.identifier.Equals("com.au.dance.th"))
        {
            return true;
        }
        return false;
    }

}
