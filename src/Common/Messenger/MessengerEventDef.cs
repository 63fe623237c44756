/*
 * Holds the string keys that name messenger events, kept in one class so that the code raising an
 * event and the code listening for it can share one spelling instead of repeating literals.
 * Nothing here runs. Each field is a string that other code passes around as an identifier, so two
 * sides meet only when they use equal strings, and the value decides that, not the field name.
 * Most fields are compile-time constants, but a run of them in the latter part of the class are
 * plain static string fields, which changes how consumers pick up their values.
 */
namespace Common.Messenger
{
    /// <summary>
    /// The class is not declared static, so it can be instantiated. Every field is either const or
    /// static, though, so an instance carries no state of its own and callers read the keys through
    /// the type name.
    /// </summary>
    public class MessengerEventDef
    {
        /// <summary>
        /// This explicit empty constructor does what the compiler-supplied default would do. Making
        /// it private, or making the class static, would stop any new MessengerEventDef() elsewhere
        /// from compiling.
        /// </summary>
        public MessengerEventDef()
        {
        }
        /// <summary>
        /// A const string is copied into every assembly that reads it at compile time. After
        /// changing one of these values, every project that uses it must be rebuilt; a stale build
        /// keeps sending or listening for the old text, and the two sides stop meeting without any
        /// error.
        /// </summary>
        public const string OnUpdateNameEffect = "OnUpdateNameEffect";
        /// <summary>
        /// Renaming a field keeps matching intact as long as its value stays the same, because only
        /// the string value travels with the event. Changing the value is the risky edit, since any
        /// place that wrote the same text as a literal instead of using the field keeps the old
        /// spelling.
        /// </summary>
        public const string OnChangeUIDisplayState = "OnChangeUIDisplayState";
        public const string OnChangeTopUIOpenState = "OnChangeTopUIOpenState";
        public const string SwitchCharacterClothOptimize = "SwitchCharacterClothOptimize";
        public const string IsOpenMarqueeUI = "IsOpenMarqueeUI";
        public const string CleanMarqueeUI = "CleanMarqueeUI";
        /// <summary>
        /// Each value works as a key. A new field whose value repeats an existing one merges the
        /// two events into one, as the two ride-status pairs in this class show, so a new value
        /// should be checked against the whole list before it is added.
        /// </summary>
        public const string RestartGame = "RestartGame";
        public const string RaySelectRoleUI = "RaySelectRoleUI";
        /// <summary>
        /// The value does not spell the same as the field name: it has an extra letter after
        /// "Select". A listener or sender using a hand-written literal must copy the value exactly,
        /// and editing the text here detaches any such literal copy elsewhere.
        /// </summary>
        public const string SelectRole_CameraGoback = "SelectzRole_CameraGoback";
        public const string SelectRole_SkipAni = "SelectRole_SkipAni";
        /// <summary>
        /// This key and the message-box keys below pair Show and Hide forms as separate strings.
        /// Hiding is a distinct event with its own key, not a flag carried on the show key.
        /// </summary>
        public const string PlayUIButtonSound = "PlayUIButtonSound";
        public const string ShowMsgEmptyMask = "ShowMsgEmptyMask";
        public const string ShowMsgWait = "ShowMsgWait";
        public const string HideMsgWaitImmediate = "HideMsgWaitImmediate";
        public const string ShowMsgTips = "ShowMsgTips";
        public const string ShowMsgTipsById = "ShowMsgTipsById";
        public const string ShowMsgBuyComplete = "ShowMsgBuyComplete";
        public const string HideMsgTips = "HideMsgTips";
        public const string ShowLittleTips = "ShowLittleTips";
        public const string HideLittleTips = "HideLittleTips";
        public const string ShowLittleTexTureTips = "ShowLittleTexTureTips";
        public const string HideLittleTexTureTips = "HideLittleTexTureTips";
        public const string ShowMsgBox = "ShowMsgBox";
        public const string ShowMsgBox_New = "ShowMsgBox_New";
        public const string ShowMsgBoxAccept = "ShowMsgBoxAccept";
        public const string ShowMsgBoxNewAndCurrency = "ShowMsgBoxNewAndCurrency";
        public const string ShowMsgBoxAndCurrency = "ShowMsgBoxAndCurrency";
        public const string HideMsgBoxImmediate = "HideMsgBoxImmediate";
        public const string ShowLoading = "ShowLoading";
        public const string HideLoading = "HideLoading";
        public const string FinishLoading = "FinishLoading";
        public const string FullLoading = "FullLoading";
        public const string WorldCameraMoveBegin = "WorldCameraMoveBegin";
        public const string WorldCameraMoveEnd = "WorldCameraMoveEnd";
        public const string LoadWorldUIComplete = "LoadWorldUIComplete";
        public const string OnShowWorldUI = "OnShowWorldUI";
        /// <summary>
        /// These two Str_ fields drop the prefix in their values, so "OnLoginStateChange" is the
        /// string actually matched. Other Str_ fields further down keep the prefix, so no rule
        /// derives a value from a name.
        /// </summary>
        public const string Str_OnLoginStateChange = "OnLoginStateChange";
        public const string Str_OnLoginClick = "OnLoginClick";
        public const string SelectRole_RefershCancelBtnState = "SelectRole_RefershCancelBtnState";
        public const string ShowWorldChatShowState   = "ShowWorldChatShowState";
        public const string SetJoyStickShow = "SetJoyStickShow"; 
        public const string SetRoomCommonWnd = "SetRoomCommonWnd";
        /// <summary>
        /// Unlike the two login keys above, this Str_ field and the three after it keep the prefix
        /// in their values: the key is "Str_ShowCarnivalBtn", not "ShowCarnivalBtn".
        /// </summary>
        public const string Str_ShowCarnivalBtn      = "Str_ShowCarnivalBtn";
        public const string Str_RefeshWorldMenuBgShow = "Str_RefeshWorldMenuBgShow";
        public const string Str_RefeshWorldEasterEggs = "Str_RefeshWorldEasterEggs";
        public const string Str_Crosssky_Refresh     = "Str_Crosssky_Refresh";
        public const string BagWndOnClickTip = "BagWndOnClickTip";
        /// <summary>
        /// The field name says Use but the value says Sell. A listener written against the literal
        /// "BagWndOnClickUse" would never match this event, while one that uses the field matches
        /// whatever the value is.
        /// </summary>
        public const string BagWndOnClickUse = "BagWndOnClickSell";
        public const string BagWndOnClickRenew = "BagWndOnClickRenew";
        public const string BagWndOnClickResolve = "BagWndOnClickResolve";
        public const string BagWndOnClickPresent = "BagWndOnClickPresent";
        public const string BagWndOnClickItem = "BagWndOnClickItem";
        public const string MagicBagWndOnClickItem = "MagicBagWndOnClickItem";
        public const string ItemInfoWndClose = "ItemInfoWndClose";
        public const string GiftSelectableSelectedItem = "GiftSelectableSelectedItem";
        public const string GiftSelectableShowItemInfo = "GiftSelectableShowItemInfo";
        public const string ItemRewardWndClose = "ItemRewardWndClose";
        public const string ItemPreviewOnClickItem = "ItemPreviewOnClickItem";
        public const string SetRecordShowingUIState = "SetRecordShowingUIState";
        public const string RecordShowingUIInRoom = "RecordShowingUIInRoom";
        /// <summary>
        /// The field name says Ultimate but the value says Dance, so the string matched is
        /// "ShowDanceChallengeEffect". Searching the code for the field's wording as a literal will
        /// not find senders that use the value.
        /// </summary>
        public const string ShowUltimateChallengeEffect = "ShowDanceChallengeEffect";
        public const string BubbleRefreshPrefectCount = "BubbleRefreshPrefectCount";
        public const string BubbleModeComboAdd = "BubbleModeComboAdd";
        public const string BubbleModeComboStop = "BubbleModeComboStop";
        /// <summary>
        /// This key uses Model where its neighbours use Mode, in both the name and the value. A
        /// search for the Mode prefix alone misses it; the audition combo-level key further down
        /// follows the same pattern.
        /// </summary>
        public const string BubbleModelChangeComboLvl = "BubbleModelChangeComboLvl";
        public const string BubbleModeScoreChange     = "BubbleModeScoreChange";
        public const string RefreshDanceProgressRatio = "RefreshDanceProgressRatio";
        public const string DanceCameraShowtime = "DanceCameraShowtime";
        public const string DanceCameraQuitShowtime     = "DanceCameraQuitShowtime";
        public const string DanceBeginShowTime = "DanceBeginShowTime";
        public const string DanceEndResult = "DanceEndResult";
        public const string DanceEndShowTime      = "DanceEndShowTime";
        public const string DanceShowNPCToggle = "DanceShowNPCToggle";
        public const string DanceShowLight = "DanceShowLight";
        public const string HideAllToggleBtn = "HideAllToggleBtn";
        public const string BubbleModeShowNoteBoom = "BubbleModeShowNoteBoom";
        public const string SyncRoomPlayerRoundScore = "SyncRoomPlayerRoundScore";
        public const string ShowOtherPlayerGrade = "ShowOtherPlayerGrade";
        public const string SyncRoomPlayerRoundMark = "SyncRoomPlayerRoundMark";
        public const string PushRoomReward = "PushRoomReward";
        public const string PushSpiritOrdealReward = "PushSpiritOrdealReward";
        public const string ShowDressSelectButton = "ShowDressSelectButton";
        public const string ShowSongInfoPanel   = "ShowSongInfoPanel";
        public const string ShowSongInfoPanelByWitch = "ShowSongInfoPanelByWitch";
        public const string DanceInfoPanelAnimOver     = "DanceInfoPanelAnimOver";
        public const string ShowCharacterFootEff = "ShowCharacterFootEff";
        public const string HideCharacterFootEff = "HideCharacterFootEff";
        public const string AppearOneCritBall = "AppearOneCritBall";
        public const string CollectAllCritBall = "CollectAllCritBall";
        public const string ShowCritAddScores = "ShowCritAddScores";
        public const string AuditionDisplayArrows = "AuditionDisplayArrows";
        public const string AuditionDisplayArrowsByWitch = "AuditionDisplayArrowsByWitch";
        public const string AuditionHideArrows = "AuditionHideArrows";
        public const string AuditionDisplayUI = "AuditionDisplayUI";
        public const string AuditionHideUI   = "AuditionHideUI";
        public const string BurstAuDisplayArrows = "BurstAuDisplayArrows";
        public const string AuditionPerfectComboEnd = "AuditionPerfectComboEnd";
        public const string AuditionHitMiss                     =  "AuditionHitMiss";
        public const string AuditionShowJudgeLevel = "AuditionShowJudgeLevel";
        public const string AuditionShowFinishMove = "AuditionShowFinishMove";
        public const string AuditionModelChangeComboLvl = "AuditionModelChangeComboLvl";
        public const string BossReleasedSkill = "BossReleasedSkill";
        public const string BossCloseSkill = "BossCloseSkill";
        public const string RefreshBossScore = "RefreshBossScore";
        public const string BurstReverseKeyWarning = "BurstReverseKeyWarning";
        public const string BurstDoubleKeyWarning = "BurstDoubleKeyWarning";
        public const string DynDisplayUI = "DynDisplayUI";
        public const string DynOneGroupFinished = "DynOneGroupFinished";
        public const string DynShowJudgeLevel = "DynShowJudgeLevel";
        public const string DynHideUI = "DynHideUI";
        public const string DynShowUI = "DynShowUI";
        public const string ChallengeWitchRefreshSelfHp = "ChallengeWitchRefreshSelfHp";
        public const string ChallengeWitchRefreshWitchHp = "ChallengeWitchRefreshWitchHp";
        public const string OnChallengeWitchResult  = "OnChallengeWitchResult";
        public const string OnShowChallengeWitchAttackType = "OnShowChallengeWitchAttackType";
        public const string OnShowSelfChangeHp  = "OnShowSelfChangeHp";
        public const string OnShowWitchChangeHp = "OnShowWitchChangeHp";
        public const string OnShowWitchNextSkillType = "OnShowWitchNextSkillType";
        public const  string OnDanceScoreSyncToServer = "OnDanceScoreSyncToServer";
        public const string OnCreateTrackNote                      = "OnCreateTrackNote";
        public const string OnRefreshJudgeCirclePos          = "OnRefreshJudgeCirclePos";
        public const string OnCloseRefreshJudgeCirclePos   = "OnCloseRefreshJudgeCirclePos";
        public const string OnRefreshCameraLinePos          = "OnRefreshCameraLinePos";
        public const string OnDisplaySecondLongNote          = "OnDisplaySecondLongNote";
        public const string OnRefreshBeginPointPos = "OnRefreshBeginPointPos";
        public const string OnCurrentLongNoteMiss = "OnCurrentLongNoteMiss";
        public const string OnCalculeTrackNote               = "OnCalculeTrackNote";
        public const string OnCalculeTrackLongNoteHoldScore       = "OnCalculeTrackLongNoteHoldScore";
        public const string OnCloseTrackDanceCritEff            = "OnCloseTrackDanceCritEff";
        public const string OnDisplayCritJudgeCircle              = "OnDisplayCritJudgeCircle";
        public const string OnChangeTrackUIRootActive           = "OnChangeTrackUIRootActive";
        public const string OnShowTrackButton                       = "OnShowTrackButton";
        public const string OnCreateTrackJudgeEff = "OnCreateTrackJudgeEff";
        /// <summary>
        /// The field name has an On prefix but the value does not, so listeners match on
        /// "ChangeCoupleComboLvl".
        /// </summary>
        public const string OnChangeCoupleComboLvl       = "ChangeCoupleComboLvl";
        public const string RefreshSelfLoveValue = "RefreshSelfLoveValue";
        /// <summary>
        /// This key and the next put "Players" in the value where the field name has "Player". The
        /// plural value is the spelling both sides must use.
        /// </summary>
        public const string SyncPlayerLoveValue = "SyncPlayersLoveValue";
        public const string RefreshPlayerLoveValue = "RefreshPlayersLoveValue";
        public const string ChangeCoupleLoveLevel = "ChangeCoupleLoveLevel";
        public const string ChangeCoupleLoveState = "ChangeCoupleLoveState";
        public const string OnShowLoveFlyAnim = "OnShowLoveFlyAnim";
        /// <summary>
        /// The value repeats the prefix inside itself and is longer than the field name:
        /// "GALSAVANOnCreateGALSAVANNote". A key built by joining the prefix to an action name
        /// would not produce it.
        /// </summary>
        public const string GALSAVANOnCreateNote = "GALSAVANOnCreateGALSAVANNote";
        /// <summary>
        /// The remaining keys with this prefix have identical names and values, so among them only
        /// the note-creation key above needs care when writing a literal.
        /// </summary>
        public const string GALSAVANOnRefreshNoteNum   = "GALSAVANOnRefreshNoteNum";
        public const string GALSAVANOnRefreshScore = "GALSAVANOnRefreshScore";
        public const string GALSAVANOnRefreshLevel = "GALSAVANOnRefreshLevel";
        public const string GALSAVANOnComboStop = "GALSAVANOnComboStop";
        public const string GALSAVANOnComboAdd = "GALSAVANOnComboAdd";
        public const string GALSAVANOnRefreshPrefectCount = "GALSAVANOnRefreshPrefectCount";
        public const string GALSAVANOnShowTimeState = "GALSAVANOnShowTimeState";
        public const string ChangeUnderwaterState = "ChangeUnderwaterState";
        public const string RefreshSwimmingState = "RefreshSwimmingState";
        public const string RefreshFlightState = "RefreshFlightState";
        public const string OnPlayerLandingOver = "OnPlayerLandingOver";
        public const string OnPlayCardAnimLandingOver = "OnPlayCardAnimLandingOver";
        public const string RoomSelfPlayerStopMove = "RoomSelfPlayerStopMove";
        public const string RefreshCreateRoomSceneName        = "RefreshCreateRoomSceneName";
        public const string RefreshSettingRoomDanceRoomScene = "RefreshSettingRoomDanceRoomScene";
        public const string RefreshSettingRoomSongs     = "RefreshSettingRoomSongs";
        public const string RefreshRandomSong      = "RefreshRandomSong";
        public const string RefreshWaiteRoomBaseInfo      = "RefreshWaiteRoomBaseInfo";
        /// <summary>
        /// Name and value differ only in letter case at the end, Pwd against PWd. Under the default
        /// case-sensitive string comparison, a literal typed as in the field name would be a
        /// different key.
        /// </summary>
        public const string NotifyRoomNameAndPwd        = "NotifyRoomNameAndPWd";
        public const string RefreshRoomRoleEquip                = "RefreshRoomRoleEquip";
        /// <summary>
        /// The value ends in Infos while the field name ends in Info; the plural form is what has
        /// to match.
        /// </summary>
        public const string RefreshMusicPlayerSongInfo     = "RefreshMusicPlayerSongInfos";
        public const string ChangeRoomPosStateSuc              = "ChangeRoomPosStateSuc";
        public const string RefreshInviteePlayerList              = "RefreshInviteePlayerList";
        public const string RefreshInvitePlayersTimeCountDown = "RefreshInvitePlayersTimeCountDown";
        public const string ShowDanceTimeCountDownSingle    = "ShowDanceTimeCountDownSingle";
        public const string ShowDanceTimeCountDownVote = "ShowDanceTimeCountDownVote";
        public const string DanceVoteTimeCountDownClose = "DanceVoteTimeCountDownClose";
        public const string RoomPlayerMove = "RoomPlayerMove";
        public const string RoomPlayerUseAniCard = "RoomPlayerUseAniCard";
        public const string RoomPlayerAwaken = "RoomPlayerAwaken";
        public const string AniCardInvite = "AniCardInvite";
        public const string AniCardStop = "AniCardStop";
        /// <summary>
        /// This value is the same text as the RoomRemotePlayerRideStatusChange constant near the
        /// end of the class, so the two fields are two names for one event. Any lookup keyed by the
        /// string treats a message sent through either name as the same key.
        /// </summary>
        public const string RoomRemotePlayerChangeMoveType = "RoomRemotePlayerRideStatusChange";
        /// <summary>
        /// This value is likewise shared with RoomLocalPlayerRideStatusChange further down. Giving
        /// either field a new value would split the pair into two separate keys, and listeners
        /// registered under one name would no longer match senders using the other.
        /// </summary>
        public const string RoomLocalPlayerChangeMoveType = "RoomLocalPlayerRideStatusChange";
        public const string OnChangeLocalBabyMoveType = "OnChangeLocalBabyMoveType";
        public const string RoomHideQuickOperationPanel = "RoomHideQuickOperationPanel";
        public const string RoomOnClickRay = "RoomOnClickRay";
        public const string ResObjectInterection = "ResObjectInterection";
        public const string ResetChairShader = "ResetChairShader";
        public const string RoomOnceInterection = "RoomOnceInterection";
        /// <summary>
        /// Every key in this bless group, through the bless-bag animation key, keeps the Str_
        /// prefix out of its value, so the first one is matched as "LocalPlayerGoToBless".
        /// </summary>
        public const string Str_LocalPlayerGoToBless = "LocalPlayerGoToBless";
        public const string Str_LocalPlayerCancelBless  = "LocalPlayerCancelBless";
        public const string Str_SyncAllBlessPlayer = "SyncAllBlessPlayer";
        public const string Str_SyncBlessEnd = "SyncBlessEnd";
        public const string Str_SyncAddBlessPlayer = "SyncAddBlessPlayer";
        public const string Str_SyncRemoveBlessPlayer = "SyncRemoveBlessPlayer";
        /// <summary>
        /// This differs from the sync removal key two lines up only by its UI prefix. The two are
        /// separate strings and therefore separate events.
        /// </summary>
        public const string Str_UISyncRemoveBlessPlayer = "UISyncRemoveBlessPlayer";
        public const string Str_JoinBlessSuc = "JoinBlessSuc";
        public const string Str_RefreshBlessPoint = "RefreshBlessPoint";
        public const string Str_ShowBlessBagAnimation = "ShowBlessBagAnimation";
        public const string SwingStartSitted                     = "SwingStartSitted";
        public const string SwingIdleSitted                          = "SwingIdleSitted";
        public const string SwingEndSitted                            = "SwingEndSitted";
        public const string EndSitDownState                        =  "EndSitDownState";
        public const string RefreshLocalPlayerTopUI                = "RefreshLocalPlayerTopUI";
        public const string RefreshOtherPlayerTopUI                = "RefreshOtherPlayerTopUI";
        public const string RoomQuickBuyAndUseActionCard       = "RoomQuickBuyAndUseActionCard";
        public const string RefreshSocietyDanceGroupList       = "RefreshSocietyDanceGroupList";
        public const string RefreshSocietyLoverList                 = "RefreshSocietyLoverList";
        public const string QuitRoomNeedOpenModule                   = "QuitRoomNeedOpenModule";
        public const string ChangeRoomCameraState                     = "ChangeRoomCameraState";
        public const string ChangePlayerVerticalMoveType           = "ChangePlayerVerticalMoveType";
        public const string ChangeSkyWheelView                             = "ChangeSkyWheelView";
        public const string RefreshPlayerAllMotion                           = "RefreshPlayerAllMotion";
        public const string OnSettlementToggle                           = "OnSettlementToggle";
        public const string StartCountDown                                    = "StartCountDown";
        public const string ReplayMusicBG                                        = "ReplayMusicBG";
        public const string RecoverBGMState                                   = "RecoverBGMState";
        public const string OnClickMusicPlayerItem = "OnClickMusicPlayerItem";
        /// <summary>
        /// These four keys drop the On prefix in their values. The strings used as keys are
        /// EnterPlayerInfo, ExitPlayerInfo, EnterOtherPlayerInfo and ExitOtherPlayerInfo.
        /// </summary>
        public const string OnEnterPlayerInfo = "EnterPlayerInfo";
        public const string OnExitPlayerInfo = "ExitPlayerInfo";
        public const string OnEnterOtherPlayerInfo = "EnterOtherPlayerInfo";
        public const string OnExitOtherPlayerInfo = "ExitOtherPlayerInfo";
        public const string RefreshPlayerInfo = "RefreshPlayerInfo";
        public const string RefreshCoupleCards = "RefreshCoupleCards";
        public const string RefreshSelectCoupleCardsWnd = "RefreshSelectCoupleCardsWnd";
        public const string SwitchLineSuccess = "SwitchLineSuccess";
        public const string OnGetServerLineInfo = "OnGetServerLineInfo";
        public const string BecomeOrBreakCouple = "BecomeOrBreakCouple";
        public const string OnCoupleDiaryTipsRes = "OnCoupleDiaryTipsRes";
        public const string OnPostCoupleDiarySuc = "OnPostCoupleDiarySuc";
        public const string RefreshClothsDetailItem = "RefreshClothsDetailItem";
        /// <summary>
        /// The two close keys here drop the Str_ prefix from their values, while the save-image key
        /// just below keeps it as "Str_OnClickSaveImage", so each value has to be read on its own.
        /// </summary>
        public const string Str_OnResolveClose = "OnResolveClose";
        public const string Str_OnPresentGiftClose = "OnPresentGiftClose";
        public const string Str_OnClickSaveImage = "Str_OnClickSaveImage";
        public const string InjectStarSandFull = "InjectStarSandFull";
        public const string StarChartWndFold = "StarChartWndFold";
        public const string StarChartWndUnfold = "StarChartWndUnfold";
        public const string StarTweenIn = "StarTweenIn";
        public const string StarTweenOut = "StarTweenOut";
        public const string StarTweenOutOver = "StarTweenOutOver";
        public const string IsShowGemStar = "IsShowGemStar";
        public const string GetRankHallDataRes = "GetRankHallDataRes";
        public const string GetRankDataRes = "GetRankDataRes";
        public const string GetBabyRankDataRes = "GetBabyRankDataRes";
        public const string RefreshRankItemSelectState = "RefreshRankItemSelectState";
        public const string RefreshBabyRankItemSelectState = "RefreshBabyRankItemSelectState";
        public const string DragMakeRankPlatformRotate   = "DragMakeRankPlatformRotate";
        public const string CreatePlatformFlag                 = "CreatePlatformFlag";
        public const string ShowChallengeDetailInfo         = "ShowChallengeDetailInfo";
        public const string RefreshPlayerActionState = "RefreshPlayerActionState";
        public const string Action_ReveciveDoAcion = "Action_ReveciveDoAcion";
        public const string PlayOnceInteractionEnd = "PlayOnceInteractionEnd";
        /// <summary>
        /// The photo group mixes both styles: six of these seven Str_ keys drop the prefix, but the
        /// detail-close key keeps it as "Str_OnPhotoDetailCtrlClose".
        /// </summary>
        public const string Str_OnPhotoCellClick = "OnPhotoCellClick";
        public const string Str_OnPhotoCellClick_Select = "OnPhotoCellClick_Select";
        public const string Str_OnPhotoCellClick_SelectEnlarge = "OnPhotoCellClick_SelectEnlarge";
        public const string Str_OnPhotoEditOver = "OnPhotoEditOver";
        public const string Str_OnPhotoDetailCtrlClose = "Str_OnPhotoDetailCtrlClose";
        public const string Str_OnHeadIconChange = "OnHeadIconChange";
        public const string Str_OnPhotoDelete = "OnPhotoDelete";
        /// <summary>
        /// The cloth-group keys drop the On prefix from their values, as the player-info keys above
        /// do; the first is matched as "EnterClothGroups".
        /// </summary>
        public const string OnEnterClothGroups = "EnterClothGroups";
        public const string OnExitClothGroups = "ExitClothGroups";
        public const string OnEnterChangeClothGroups = "EnterChangeClothGroups";
        public const string OnExitChangeClothGroups = "ExitChangeClothGroups";
        public const string PushDanceGroupInfoRes = "PushDanceGroupInfoRes";
        public const string PushSendDanceGroupInfoRes = "PushSendDanceGroupInfoRes";
        public const string GetDanceGroupListRes = "GetDanceGroupListRes";
        public const string CreateDanceGroupRes = "CreateDanceGroupRes";
        public const string RequestEnterDanceGroupRes = "RequestEnterDanceGroupRes";
        public const string CancelRequestEnterDanceGroupRes = "CancelRequestEnterDanceGroupRes";
        public const string ReplyRequestEnterDanceGroupRes = "ReplyRequestEnterDanceGroupRes";
        public const string PuskEnterDanceGroupSuccessRes= "PuskEnterDanceGroupSuccessRes";
        public const string LeaveDanceGroupRoom = "LeaveDanceGroupRoom";
        public const string RefreshDanceGroupApplyList= "RefreshDanceGroupApplyList";
        public const string RefreshDanceGroupBaseInfo = "RefreshDanceGroupBaseInfo";
        public const string RefreshSelectNewLeader   = "RefreshSelectNewLeader";
        /// <summary>
        /// Several dance-group keys here look like ones defined further down, for example
        /// ChangeDanceGroupLeaderRes and DanceGroupChangeLeadeRes, but their values differ. They
        /// are separate events, so use the key the intended listener actually registers.
        /// </summary>
        public const string ChangeDanceGroupLeaderRes = "ChangeDanceGroupLeaderRes";
        /// <summary>
        /// KickOutDanceGroupMemberRes and the later DanceGroupKickMemberRes have different values
        /// and never match each other. The same holds for DismissDanceGroupRes and
        /// SendMsgDanceGroupDismissRes.
        /// </summary>
        public const string KickOutDanceGroupMemberRes = "KickOutDanceGroupMemberRes";
        public const string ChangeDanceGroupAnnouncementRes = "ChangeDanceGroupAnnouncementRes";
        public const string RefreshAnnounceContent = "RefreshAnnounceContent";
        public const string DismissDanceGroupRes = "DismissDanceGroupRes";
        public const string PushDanceGroupRemovedHandle = "PushDanceGroupRemovedHandle";
        public const string RefreshHotSpringScore           = "RefreshHotSpringScore";
        public const string RefreshTreeScore = "RefreshTreeScore";
        public const string DisposeLabelGameNode = "DisposeLabelGameNode";
        public const string OpenAskTreeSignUI = "OpenAskTreeSignUI";
        public const string ShakeSignBucket               = "ShakeSignBucket";
        public const string HideDanceGroupBtns          = "HideDanceGroupBtns";
        public const string RefreshLoginButtonState = "RefreshLoginButtonState";
        public const string ResetMemberWeekContributionVal = "ResetMemberWeekContributionVal";
        /// <summary>
        /// The word order differs from RefreshDanceGroupApplyList above, and so does the value.
        /// These are two distinct keys, and a sender using one is not heard by a listener
        /// registered for the other.
        /// </summary>
        public const string DanceGroupRefreshApplyList = "DanceGroupRefreshApplyList";
        public const string DanceGroupRefreshPhoto = "DanceGroupRefreshPhoto";
        public const string NavMeshToHotSpring = "NavMeshToHotSpring";
        /// <summary>
        /// These upper-case Str_ fishing keys drop the prefix from their values, so the first is
        /// matched as "LocalPlayerGoToFish".
        /// </summary>
        public const string Str_LocalPlayerGoToFish = "LocalPlayerGoToFish";
        public const string Str_LocalPlayerGoToFishSuc = "LocalPlayerGoToFishSuc";
        public const string Str_LocalPlayerCancelFish = "LocalPlayerCancelFish";
        public const string Str_IsShowFishUI = "IsShowFishUI";
        /// <summary>
        /// Keys with the lower-case str_ prefix keep it inside their values, unlike the upper-case
        /// Str_ keys just above. The first of these is matched as "str_OnAquariumCapChange", and
        /// the same holds through the fish handbook key.
        /// </summary>
        public const string str_OnAquariumCapChange = "str_OnAquariumCapChange";
        public const string str_OnAquariumDelFish = "str_OnAquariumDelFish";
        public const string str_OnAquariumEnWater = "str_OnAquariumEnWater";
        public const string str_OnAquariumSendFish = "str_OnAquariumSendFish";
        public const string str_OnAquariumRecycle = "str_OnAquariumRecycle";
        public const string str_OnAquariumExchange = "str_OnAquariumExchange";
        public const string str_OnAquariumFeedFish = "str_OnAquariumFeedFish";
        public const string str_OnAquariumFishEat = "str_OnAquariumFishEat";
        public const string str_OnAquariumRewards = "str_OnAquariumRewards";
        public const string str_OnAquariumVisit = "str_OnAquariumVisit";
        public const string str_OnAquariumCollect = "str_OnAquariumCollect";
        public const string str_OnExchangeClickItem = "str_OnExchangeClickItem";
        public const string str_OnAquariumUpdateFishHourse = "str_OnAquariumUpdateFishHourse";
        public const string str_OnAquariumGetFamilyInfo = "str_OnAquariumGetFamilyInfo";
        public const string str_OnS2CUpdateDailyInfo = "str_OnS2CUpdateDailyInfo";
        public const string str_OnAquariumUpdateInfo = "str_OnAquariumUpdateInfo";
        public const string str_OnAquariumStartFishType = "str_OnAquariumStartFishType";
        public const string str_OnAquariumEndFishRes = "str_OnAquariumEndFishRes";
        public const string str_OnFishNoFood = "str_OnFishNoFood";
        public const string str_OnFishHandBookRes = "str_OnFishHandBookRes";
        public const string DanceGroupSyncInfo = "DanceGroupSyncInfo";
        public const string SearchDanceGroupRes = "SearchDanceGroupRes";
        public const string RefreshDanceGroupList = "RefreshDanceGroupList";
        public const string ApplyDanceGroupRes = "ApplyDanceGroupRes";
        public const string CancelApplyDanceGroupRes = "CancelApplyDanceGroupRes";
        public const string AutoApplyDanceGroupRes = "AutoApplyDanceGroupRes";
        public const string DanceGroupRename = "DanceGroupRename";
        public const string PushMsgDanceGroupRenameHandle = "PushMsgDanceGroupRenameHandle";
        public const string HideDanceRegimentList = "HideDanceRegimentList";
        public const string DanceGroupUpdateAnnouncement = "DanceGroupUpdateAnnouncement";
        public const string DanceGroupUpdateFacilityRes = "DanceGroupUpdateFacilityRes";
        public const string DanceGroupSyncUpdateFacility = "DanceGroupSyncUpdateFacility";
        public const string CurrClickRightItemId = "CurrClickRightItemId";
        public const string DanceGroupAddTitleRes = "DanceGroupAddTitleRes";
        public const string DanceGroupUpdateTitleRes = "DanceGroupUpdateTitleRes";
        public const string DanceGroupRemoveTitleRes = "DanceGroupRemoveTitleRes";
        public const string PushMsgDanceGroupRefreshRightUI = "PushMsgDanceGroupRefreshRightUI";
        /// <summary>
        /// This is a separate key from the earlier KickOutDanceGroupMemberRes, and the title and
        /// leader keys around it likewise do not alias any earlier dance-group key.
        /// </summary>
        public const string DanceGroupKickMemberRes = "DanceGroupKickMemberRes";
        public const string PushMsgDanceGroupeUpdateMemberInfo = "PushMsgDanceGroupeUpdateMemberInfo";
        public const string DanceGroupAssignTitleRes = "DanceGroupAssignTitleRes";
        public const string DanceGroupChangeLeadeRes = "DanceGroupChangeLeadeRes";
        public const string PushMsgDanceGroupBaseInfo = "PushMsgDanceGroupBaseInfo";
        public const string PushMsgResetDanceGroupMemberBuildInfo = "PushMsgResetDanceGroupMemberBuildInfo";
        public const string SendMsgDanceGroupDismissRes = "SendMsgDanceGroupDismissRes";
        public const string PushMsgDanceGroupDismiss = "PushMsgDanceGroupDismiss";
        public const string SendMsgDanceGroupSendMailRes = "SendMsgDanceGroupSendMailRes";
        public const string SendMsgDanceGroupGetApplyListRes = "SendMsgDanceGroupGetApplyListRes";
        public const string SendMsgDanceGroupReplyApplyRes = "SendMsgDanceGroupReplyApplyRes";
        public const string SendMsgDanceGroupBatchReplyApplyRes = "SendMsgDanceGroupBatchReplyApplyRes";
        public const string PushMsgDanceGroupeApplyNotAllow = "PushMsgDanceGroupeApplyNotAllow";
        public const string SendMsgDanceGroupVoteRes = "SendMsgDanceGroupVoteRes";
        /// <summary>
        /// This Str_ key keeps its prefix in the value, unlike the badge and quit keys a few lines
        /// below.
        /// </summary>
        public const string Str_DanceGroupRequestVote = "Str_DanceGroupRequestVote";
        public const string GetApplySettingRes = "GetApplySettingRes";
        public const string DanceGroupUpdateApplySettingRes = "DanceGroupUpdateApplySettingRes";
        public const string GetEventListRes = "GetEventListRes";
        public const string DanceGroupSignRes = "DanceGroupSignRes";
        public const string SendMsgDrawLotsRes = "SendMsgDrawLotsRes";
        public const string RefreshTitleIconStatus = "RefreshTitleIconStatus";
        /// <summary>
        /// The badge keys and the quit key drop Str_ from their values; the first is matched as
        /// "OnBadgeClick".
        /// </summary>
        public const string Str_OnBadgeClick = "OnBadgeClick";
        public const string Str_OnBadgeEditOver = "OnBadgeEditOver";
        public const string Str_SetDefaultBadge = "SetDefaultBadge";
        public const string Str_QuitDanceGroup = "QuitDanceGroup";
        /// <summary>
        /// These three soap keys keep Str_ in their values, the opposite of the badge keys just
        /// above.
        /// </summary>
        public const string Str_ThrowSoapSuc = "Str_ThrowSoapSuc";
        public const string Str_PickUpSoapSuc = "Str_PickUpSoapSuc";
        public const string Str_NotifyThrowSoap = "Str_NotifyThrowSoap";
        /// <summary>
        /// Every Str_ key in this run, down to the courtyard UI key, drops the prefix from its
        /// value, so the first is matched as "AddGodExpRes".
        /// </summary>
        public const string Str_AddGodExpRes      = "AddGodExpRes";
        public const string Str_NotifyRefresnGodExpAndLevel = "NotifyRefresnGodExpAndLevel";
        public const string Str_SendMsgGodUpgradeRes = "SendMsgGodUpgradeRes";
        public const string Str_PushNotifySyncNewGod = "PushNotifySyncNewGod";
        public const string Str_GetSacrificeInfoRes = "GetSacrificeInfoRes";
        public const string Str_God_SyncSacrificeInfo = "God_SyncSacrificeInfo";
        public const string Str_GetStageRankRes = "GetStageRankRes";
        public const string Str_God_SacrificeRes = "God_SacrificeRes";
        public const string Str_GetSacrificeRankRes = "GetSacrificeRankRes";
        public const string Str_GetPrayInfoRes = "GetPrayInfoRes";
        public const string Str_GodPrayRes = "GodPrayRes";
        public const string Str_BuyFetaTimesRes = "BuyFetaTimesRes";
        public const string Str_IsShowGodBlessUI = "IsShowGodBlessUI";
        public const string Str_IsShowCourtyardUI = "IsShowCourtyardUI";
        /// <summary>
        /// These voice keys are different strings from the YunVa_ keys near the end. For example,
        /// StartPlayVoiceMsg and YunVa_StartPlayVoiceMsg are two events, and a listener for one
        /// does not match the other.
        /// </summary>
        public const string StartPlayVoiceMsg = "StartPlayVoiceMsg";
        public const string StopPlayVoiceMsg = "StopPlayVoiceMsg";
        public const string StopRecordVoiceMsg = "StopRecordVoiceMsg";
        public const string ShowFriendAppltTipWnd = "ShowFriendAppltTipWnd";
        public const string OnARHit = "OnARHit";
        public const string OnClickRoomCat = "OnClickRoomCat";
        public const string NoviceGuide_BeginCountDown = "NoviceGuide_BeginCountDown";
        public const string NoviceGuide_BeginDance = "NoviceGuide_BeginDance";
        public const string NoviceGuide_EndDance   = "NoviceGuide_EndDance";
        public const string NoviceGuide_BeginAuditionDance = "NoviceGuide_BeginAuditionDance";
        public const string NoviceGuide_EndAuditionDance = "NoviceGuide_EndAuditionDance";
        public const string OnRefreshVIPInfo = "OnRefreshVIPInfo";
        public const string OnRefreshRechargeInfo = "OnRefreshRechargeInfo";
        public const string RefreshPokedexDetailedInfoState = "RefreshPokedexDetailedInfoState";
        public const string RefreshPokedexDetailedBtnState = "RefreshPokedexDetailedBtnState";
        public const string RefreshPodexItemSchedule = "RefreshPodexItemSchedule";
        public const string GetAchievementRewardRes = "GetAchievementRewardRes";
        public const string CheckIsGoeNewAchievement = "CheckIsGoeNewAchievement";
        public const string ShowAchievementSingleReward = "ShowAchievementSingleReward";
        public const string UpdateAchievementTotalScore  = "UpdateAchievementTotalScore";
        public const string ChangeCharacterTitle = "ChangeCharacterTitle";
        public const string ShowTitleStyleSelection = "ShowTitleStyleSelection";
        public const string EquipTitleRes = "EquipTitleRes";
        public const string UnEquipTitleRes = "UnEquipTitleRes";
        public const string RefreshTitlePanel = "RefreshTitlePanel";
        public const string NotifyChangeTitle = "NotifyChangeTitle";
        public const string HideOtherSelectedEffect = "HideOtherSelectedEffect";
        public const string TitleStyleSelectionBeClicked = "TitleStyleSelectionBeClicked";
        public const string RecardCamState = "RecardCamState";
        public const string ResetCamState = "ResetCamState";
        public const string ChangeFollowTargetBone = "ChangeFollowTargetBone";
        public const string DecorationEditor = "DecorationEditor";
        public const string GuideGrowth_SelectTag = "GuideGrowth_SelectTag";
        public const string OnShowWeddingBtnSaHua = "OnShowWeddingBtnSaHua";
        public const string OnShowWeddingBtnYesIDo = "OnShowWeddingBtnYesIDo";
        public const string OnPlaySelfPlayerSaHua = "OnPlaySelfPlayerSaHua";
        public const string OnShowMushiAskDialog = "OnShowMushiAskDialog";
        public const string OnShowMushiEndDialog = "OnShowMushiEndDialog";
        public const string OnShowWeddingPhotoGraph = "OnShowWeddingPhotoGraph";
        public const string RefreshChurchMapData = "RefreshChurchMapData";
        public const string RefreshRoomRing = "RefreshRoomRing";
        public const string OnWeddingEnd = "OnWeddingEnd";
        public const string WeddingReturnToRoom = "WeddingReturnToRoom";
        public const string OnRefreshPresentInfo = "OnRefreshPresentInfo";
        public const string TopSideCurrency_PtStatus = "TopSideCurrency_PtStatus";
        public const string TopSideCurrency_DanceGroypCoinStatus = "TopSideCurrency_DanceGroypCoinStatus";
        public const string RefreshTaskInfo = "RefreshTaskInfo";
        public const string SubmitQuestRes = "SubmitQuestRes";
        public const string GetActiveBoxRewardRes = "GetActiveBoxRewardRes";
        public const string RandQuestRes = "RandQuestRes";
        public const string DeleteRandomTaskRes = "DeleteRandomTaskRes";
        public const string RandomCoupleQuestRes = "RandomCoupleQuestRes";
        public const string RefreshCoupleQuestRes = "RefreshCoupleQuestRes";
        public const string SubmitSuitQuestRes = "SubmitSuitQuestRes";
        public const string GetAllHasRewardQuestId = "GetAllHasRewardQuestId";
        public const string SubmitSevenDayFightDateRes = "SubmitSevenDayFightDateRes";
        public const string RefreshMainTaskShow = "RefreshMainTaskShow";
        public const string RefreshRandomStatus = "RefreshRandomStatus";
        /// <summary>
        /// The value has an extra letter that the field name lacks: "RefreshTasnkWndTagStatus". As
        /// everywhere in this class, only the value counts for matching.
        /// </summary>
        public const string RefreshTaskWndTagStatus = "RefreshTasnkWndTagStatus";
        public const string OnNoticeImageOK = "OnNoticeImageOK";
        public const string ModifyCollectMusicRes = "ModifyCollectMusicRes";
        public const string RefreshMusicPanel = "RefreshMusicPanel";
        public const string RefrehNewFlashRightInfo = "RefrehNewFlashRightInfo";
        public const string RefresMeetUIStatus = "RefresMeetUIStatus";
        public const string SyncMeetInfo = "SyncMeetInfo";
        public const string ShowComeAcrossTaskInfo = "ShowComeAcrossTaskInfo";
        public const string RefreshComeAcrossOverTaskStatus = "RefreshComeAcrossOverTaskStatus";
        public const string MeetChangeStateRes = "MeetChangeStateRes";
        public const string MeetMatchRes = "MeetMatchRes";
        public const string CacelMatchRes = "CacelMatchRes";
        public const string RefreshMeetTaskInfo = "RefreshMeetTaskInfo";
        public const string EndCurrMeet = "EndCurrMeet";
        public const string MeetGiveUpRes = "MeetGiveUpRes";
        public const string MeetChangeSexRes = "MeetChangeSexRes";
        public const string EnterRoomJumpOverLobby = "EnterRoomJumpOverLobby";
        public const string MeetLikeRes = "MeetLikeRes";
        public const string MeetNotifyBeLiked = "MeetNotifyBeLiked";
        public const string NotifyMeetRes = "NotifyMeetRes";
        public const string ShowMeetSetEntry = "ShowMeetSetEntry";
        /// <summary>
        /// The value has no prefix and starts with a lower-case letter: "changeDancingAreaState".
        /// Under case-sensitive comparison, "ChangeDancingAreaState" would be a different key,
        /// while the next field does keep its str_ prefix in its value.
        /// </summary>
        public const string str_ChangeDancingAreaState = "changeDancingAreaState";
        public const string str_MoveToStagePos = "str_MoveToStagePos";
        public const string SelfBreatheZero = "SelfBreatheZero";
        public const string JapanDeerInFeedDistance = "JapanDeerInFeedDistance";
        public const string JapanDeerOutFeedDistance = "JapanDeerOutFeedDistance";
        public const string JapanDeer_FinishedInteraction = "JapanDeer_FinishedInteraction";
        public const string JapanDeerClicked = "JapanDeerClicked";
        public const string OnSpeakToJapanNPC = "OnSpeakToJapanNPC";
        public const string OnShowJapanNPCTopSprite = "OnShowJapanNPCTopSprite";
        public const string str_OnPartyRiteOver = "str_OnPartyRiteOver";
        public const string str_ClickSendWishBtn = "str_ClickSendWishBtn";
        public const string str_WishHitCharacter = "str_WishHitCharacter";
        /// <summary>
        /// The value drops the Res suffix that the field name carries, so the key is
        /// "CourtyardInit".
        /// </summary>
        public const string CourtyardInitRes = "CourtyardInit";
        public const string ChangeHomeBuildingName = "ChangeHomeBuildingName";
        public const string ChangeHomeBuildingNameRes = "ChangeHomeBuildingNameRes";
        public const string ChangeHomeSpriteShow = "ChangeHomeSpriteShow";
        public const string ChangeHomeSpriteShowRes = "ChangeHomeSpriteShowRes";
        public const string ChangeHomePetShow = "ChangeHomePetShow";
        public const string ChangeHomePetShowRes = "ChangeHomePetShowRes";
        public const string HomePetClicked = "HomePetClicked";
        public const string HomePetInFeedDistance = "HomePetInFeedDistance";
        public const string HomePetOutFeedDistance = "HomePetOutFeedDistance";
        public const string HomePet_StartInteraction = "HomePet_StartInteraction";
        public const string HomePet_GotoBuyPet = "HomePet_GotoBuyPet";
        public const string RefreshHomePetPos = "RefreshHomePetPos";
        /// <summary>
        /// The value drops the Notify prefix, so the key is "LoadPetFinish".
        /// </summary>
        public const string NotifyLoadPetFinish = "LoadPetFinish";
        public const string SetPetStateIdle = "SetPetStateIdle";
        public const string NotifyOtherPlayerChange = "NotifyOtherPlayerChange";
        public const string NotifyOtherPlayer_ComeInCourtyard_Inside = "NotifyOtherPlayer_ComeInCourtyard_Inside";
        public const string NotifyOtherPlayer_ComeOutCourtyard_Inside = "NotifyOtherPlayer_ComeOutCourtyard_Inside";
        public const string GetPrayRefreshReceive = "GetPrayRefreshReceive";
        public const string MiniGameDownLoadEnd = "MiniGameDownLoadEnd";
        /// <summary>
        /// The catwalk and show-time Str_ keys drop the prefix, but the team-invite key just below
        /// keeps it as "Str_AcceptTeamInviteRes".
        /// </summary>
        public const string Str_CatWalkRankRes                           = "CatWalkRankRes";
        public const string RefreshCatWalkRankItemSelectState  = "RefreshCatWalkRankItemSelectState";
        public const string Str_CatWalkResultRes = "CatWalkResultRes";
        public const string Str_RefreshShowTime       = "RefreshShowTime";
        public const string Str_RefreshionFashionBattleTime = "RefreshionFashionBattleTime";
        public const string Str_AcceptTeamInviteRes   = "Str_AcceptTeamInviteRes";
        public const string OnClickDreamIslandStage = "OnClickDreamIslandStage";
        public const string OnGiveOtherPlayerGift = "OnGiveOtherPlayerGift";
        public const string OnGiveOtherPlayerCloth = "OnGiveOtherPlayerCloth";
        public const string OnRefreshPlayerStatus = "OnRefreshPlayerStatus";
        public const string OnClickDreamIslandChairUI = "OnClickDreamIslandChairUI";
        public const string QuitGameOnLeaveDILand = "QuitGameOnLeaveDILand";
        public const string RefreshGameInviteWnd = "RefreshGameInviteWnd";
        public const string OnLandLinkExit = "OnLandLinkExit";
        public const string OnLandLinkBgmSpeedChange = "OnLandLinkBgmSpeedChange";
        public const string OnLandInKTV = "OnLandInKTV";
        public const string OnEnableSpeaker = "OnEnableSpeaker";
        public const string OnEnableMicrophone = "OnEnableMicrophone";
        public const string PlayFireworkEffect = "PlayFireworkEffect";
        public const string OnSetLuckFireWorksCamere = "OnSetLuckFireWorksCamere";
        public const string OnResetLuckFireWorksCamere = "OnResetLuckFireWorksCamere";
        public const string IsOpenFirework = "IsOpenFirework";
        /// <summary>
        /// From here the fields are static strings rather than constants. Their values are read at
        /// run time, so consumers see the current value without rebuilding. They cannot appear as
        /// case labels in a switch or as attribute arguments, and because they are neither const
        /// nor readonly, an assignment anywhere replaces the key for every later reader.
        /// </summary>
        public static string YunVa_OnRecordingVoiceMsg = "YunVa_OnRecordingVoiceMsg";
        public static string YunVa_OnStopRecordingVoiceMsg = "YunVa_OnStopRecordingVoiceMsg";
        public static string YunVa_StartPlayVoiceMsg = "YunVa_StartPlayVoiceMsg";
        public static string YunVa_StopPlayVoiceMsg = "YunVa_StopPlayVoiceMsg";

        /// <summary>
        /// The Baby_ keys are static fields like the ones above, and each value repeats its field
        /// name exactly, prefix included.
        /// </summary>
        public static string Baby_OnClothesChangedRes = "Baby_OnClothesChangedRes";
        public static string Baby_OnBagChangedRes = "Baby_OnBagChangedRes";
        public static string Baby_OnBabyInfoChangedRes = "Baby_OnBabyInfoChangedRes";
        public static string Baby_OnExecuteActionRes = "Baby_OnExecuteActionRes";
        public static string Baby_OnCarryRes = "Baby_OnCarryRes";
        public static string Baby_OnTravelRes = "Baby_OnTravelRes";
        public static string Baby_OnStudyRes = "Baby_OnStudyRes";
        public static string Baby_OnStudySpeedRes = "Baby_OnStudySpeedRes";
        public static string Baby_OnClickedBabyBed = "Baby_OnClickedBabyBed";
        public static string Baby_OnClickedBabyModel = "Baby_OnClickedBabyModel";
        public static string Baby_OnClickedFriendBabyModel = "Baby_OnClickedFriendBabyModel";
        public static string Baby_OnGrowToChild = "Baby_OnGrowToChild";
        public static string Baby_AddTravelTool = "Baby_AddTravelTool";
        public static string Baby_ShowFriend = "Baby_ShowFriend";
        public static string Baby_HideFriend = "Baby_HideFriend";
        public static string Baby_CoupleStartStudy = "Baby_CoupleStartStudy";
        public static string Baby_CoupleSpeedStudy = "Baby_CoupleSpeedStudy";
        public static string Baby_OnTravelSucRes = "Baby_OnTravelSucRes";
        public static string Baby_IsCanCarryInRoom = "Baby_IsCanCarryInRoom";
        public static string Baby_UpdateWhenDeleteBaby = "Baby_UpdateWhenDeleteBaby";
        public static string Baby_GetBabyBagRes = "Baby_GetBabyBagRes";
        /// <summary>
        /// The room entry and exit keys are also static fields, so code that branches on them has
        /// to compare with equality rather than use them as switch cases.
        /// </summary>
        public static string BeginEnterRoom = "BeginEnterRoom";
        public static string BeginQuitRoom = "BeginQuitRoom";
        public static string ClothColorEffect = "ClothColorEffect";
        public static string AppearanceValueMatchLoadingCompleted = "AppearanceValueMatchLoadingCompleted";
        /// <summary>
        /// The Event_ keys keep their prefix in their values.
        /// </summary>
        public static string Event_OnChangeBgmMusic = "Event_OnChangeBgmMusic";
        public static string Event_OnBgmMusicPause = "Event_OnBgmMusicPause";
        public static string Event_OnBgmMusicReplay = "Event_OnBgmMusicReplay";

        public static string OnCameraFOVValueChange = "OnCameraFOVValueChange";
        public static string GetPersonalScoreRewardRes = "GetPersonalScoreRewardRes";
        public static string OnClickSkillIcon = "OnClickSkillIcon";
        public static string UpgradeSkillRes = "UpgradeSkillRes";

        /// <summary>
        /// This is the last static field before the declarations switch back to const. Changing a
        /// key between the two kinds changes how consumers bind to it, and turning a static field
        /// into a const breaks any code that assigns to it.
        /// </summary>
        public static string BindAccountBack = "BindAccountBack";
        /// <summary>
        /// These spirit keys are constants again, and their names and values are identical.
        /// </summary>
        public const string OnSelfUseSpiritSkill = "OnSelfUseSpiritSkill";
        public const string OnSpiritCarrySkillReward = "OnSpiritCarrySkillReward";
        public const string OnSpiritChangeCarriedSucceed = "OnSpiritChangeCarriedSucceed";
        public const string OnSpiritEvolutionSucceed = "OnSpiritEvolutionSucceed";
        public const string OnSpiritGetCarrySkillRewardRes = "OnSpiritGetCarrySkillRewardRes";
        /// <summary>
        /// This has the same value as RoomLocalPlayerChangeMoveType earlier in the class, so both
        /// names refer to one key; changing either value separates them.
        /// </summary>
        public const string RoomLocalPlayerRideStatusChange = "RoomLocalPlayerRideStatusChange";
        /// <summary>
        /// This has the same value as RoomRemotePlayerChangeMoveType earlier in the class, so both
        /// names refer to one key; changing either value separates them.
        /// </summary>
        public const string RoomRemotePlayerRideStatusChange = "RoomRemotePlayerRideStatusChange";
        public const string SelectClothGroupRes = "SelectClothGroupRes";
        /// <summary>
        /// This Str_ key keeps its prefix in the value: "Str_OnChangeLeadingSpiritName".
        /// </summary>
        public const string Str_OnChangeLeadingSpiritName = "Str_OnChangeLeadingSpiritName";
        public const string UpdateCurrentClothGroupRes = "UpdateCurrentClothGroupRes";
    }
}
