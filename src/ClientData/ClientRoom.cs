/*
 * Holds the client's copy of the current room and its players. It turns server pushes and request
 * replies into updates of that state, plus Messenger broadcasts that UI code listens to. The
 * topics are rooms, dancing, invitations, babies, sprites, movement and seat interactions.
 * RegisterMessage wires the push handlers through ClientHandle and Messenger, and RemoveMessage
 * takes them down, so they are called as a pair. Outgoing requests usually show a wait indicator,
 * set a pending flag or cached value, and pass a failure callback; the matching push or reply
 * clears them. CurrRoomInfo is the shared state most handlers read and change.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Common;
using static Common.AppInterface;
using Modules.UI;
using UnityEngine;
using System.Collections;
using Common.Messenger;
using static ClothColor;
using ClothColorState=ClothColor.ClothColorState;
using JallaRa.Network.Utility;
using Dance;
using Room;
using JallaRa;

namespace ClientData
{
    /// <summary>
    /// Reached through CSingleton&lt;ClientRoom&gt;.Singleton. The static string fields below are
    /// Messenger event keys, so a listener elsewhere must use the identical string to receive a
    /// broadcast; changing a value here silently disconnects that listener. The static selection
    /// fields are shared by every caller and are reset by ClearData.
    /// </summary>
    public class ClientRoom : CSingleton<ClientRoom>, IClentDataProcesser
    {
        #region

        public static float cam_X = 540f;
        public static float cam_Y = -3f;
        public static float cam_Z = -7f;

        public static uint DanceSceneMaxId = 1;
        public static uint DanceSceneMinId = 1;

        /// <summary>
        /// Event key broadcast with the current IsDCWConsumeAll value after every consume-all
        /// reply, whether the change succeeded or failed.
        /// </summary>
        public static string RefreshDCWConsumeAll = "RefreshDCWConsumeAll";
        /// <summary>
        /// Static dance mode and scene selection shared across the client; ClearData puts them back
        /// to Bubble and 0.
        /// </summary>
        public static Dance.eDanceGameMode selectDanceMode = Dance.eDanceGameMode.Bubble;
        public static int selectSceneId = 0;
        #endregion

        #region EventDefine

        /// <summary>
        /// Listening to this key makes OnRefreshSelfNameInRoom copy the local role name into this
        /// player's room record. RegisterMessage adds that listener and RemoveMessage removes it.
        /// </summary>
        public static string str_RefreshSelfPlayerInfoInRoom = "RefreshSelfPlayerInfoInRoom";
        /// <summary>
        /// Broadcast with the GameMsg_S2C_CreateRoomSuc once a room is ready to show. For ordinary
        /// rooms CreateRoomSucHandle sends it at once; for home rooms it waits until the home
        /// result callback has filled CurHomeInfo. SacrificeRealJumpTo also listens on it to
        /// continue its room-create-then-set-song flow.
        /// </summary>
        public static string m_StringCallBackCreateRoomSuc = "CallBackCreateRoomSuc";
        public static string m_StringCallBackResetPlayerVerticalMoveType = "CallBackResetPlayerVerticalMoveType";

        /// <summary>
        /// Broadcast with the ECreateRoomRes code when a normal room creation fails, and also when
        /// the home room creation result reports anything other than success.
        /// </summary>
        public static string str_CallbackCreateRoomFail = "CreateRoomFail";
        /// <summary>
        /// 进入房间失败
        /// </summary>
        public static string str_CallbackEnterRoomFail = "EnterRoomFail";
        /// <summary>
        /// 注意这个字段作用于:进入房间/握手/快速进入/切换房间
        /// RoomPlayerData：进入的玩家
        /// </summary>
        public static string str_NotifyEnterPlayer = "EnterPlayerHandle";
        /// <summary>
        /// 快速进入房间失败
        /// </summary>
        public static string str_CallbackQuickEnterRoomFail = "QuickEnterRoomFail";
        /// <summary>
        /// 切换房间失败
        /// </summary>
        public static string str_CallbackSwitchRoomFail = "SwitchRoomFail";
        /// <summary>
        /// 退出房间成功
        /// </summary>
        public static string str_NotifyQuitRoomSucHandle = "QuitRoomSucHandle";
        /// <summary>
        /// 退出房间失败
        /// </summary>
        public static string str_CallbackQuitRoomFail = "CallBackQuitRoomFailed";
        /// <summary>
        /// 请求踢人失败
        /// </summary>
        public static string str_CallbackKickPlayerFail = "CallbackKickPlayerFail";
        /// <summary>
        /// 修改房间名称等失败
        /// </summary>
        public static string str_CallbackChangeRoomInfoFail = "CallbackChangeRoomInfoFail";
        /// <summary>
        /// 转移房主成功
        /// </summary>
        public static string str_NotifyChangeRoomHostSucHandle = "ChangeRoomHostSucHandle";
        /// <summary>
        /// 转移房主失败
        /// </summary>
        public static string str_CallbackChangeRoomHostFail = "CallbackChangeRoomHostFail";
        /// <summary>
        /// 切歌成功
        /// </summary>
        public static string str_CallbackChangeDanceInfoSuc = "CallbackChangeRoomDanceInfoSuc";
        /// <summary>
        /// 切歌失败
        /// </summary>
        public static string str_CallbackChangeDanceInfoFail = "CallbackChangeRoomDanceInfoFail";
        /// <summary>
        /// 转换身份失败
        /// </summary>
        public static string str_CallbackChangeRoleTypeRes = "CallbackChangeRoleTypeFail";
        /// <summary>
        /// 队伍颜色返回事件
        /// </summary>
        public static string str_CallbackChangeTeamColorRes = "CallbackChangeTeamColorRes";
        /// <summary>
        /// 角色状态变化返回事件
        /// </summary>
        public static string str_CallbackChangeRoleStateRes = "CallbackChangeRoleStateRes";
        /// <summary>
        /// 请求开始Res
        /// </summary>
        public static string str_CallbackRequestToStartRes = "CallbackRequestToStartRes";
        /// <summary>
        /// 玩家离开了房间，string 玩家名称
        /// </summary>
        public static string str_PlayerQuit = "str_PlayerQuit";
        /// <summary>
        /// 玩家离开了房间，有谁被踢了，停止谁的音频播放
        /// </summary>
        public static string str_PlayerQuit_StopAudio = "str_PlayerQuit_StopAudio";
        /// <summary>
        /// 进入舞台的push
        /// </summary>
        public static string str_NotifyEnterDancingScene = "EnterDancingSceneHandle";
        /// <summary>
        /// 开始跳舞的push
        /// </summary>
        public static string str_NotifyStartDancing = "StartDancingHandle";
        /// <summary>
        /// 投票 bool刷新了谁的投票
        /// </summary>
        public static string str_NotifyDancingVote = "DancingVoteHandle";
        /// <summary>
        /// 特效变化
        /// </summary>
        public static string str_NotifyDancingUpdateEffect = "DancingUpdateEffect";
        /// <summary>
        /// 奖励列表
        /// </summary>
        public static string str_NotifyEndDancing= "EndDancingHandle";
        /// <summary>
        /// 中途退出
        /// </summary>
        public static string str_NotifyQuitHalfwayPlayer = "NotifyQuitHalfwayPlayer";
        public static string str_NotifyCheckScoreRank = "CheckScoreRank";
        /// <summary>
        /// 踢人列表
        /// </summary>
        public static string str_NotifyDancingKickPlayer = "NotifyDancingKickPlayer";
        /// <summary>
        /// 聊天框
        /// </summary>
        public static string str_NotifyDancingShowNpc = "NotifyDancingShowNpc";
        public static string str_NotifyDancingHideNpc = "NotifyDancingHideNpc";
        /// <summary>
        /// actin回包
        /// </summary>
        public static string str_CallbackActionInviteeResponseRes = "CallbackActionInviteeResponseRes";
        /// <summary>
        /// 使用道具成功
        /// </summary>
        public static string str_CallbackExecuteActionRes = "str_CallbackExecuteActionRes";
        /// <summary>
        /// 切换附魔skill
        /// </summary>
        public static string str_NotifyPlayerChangeSpriteUseSkill = "str_NotifyRoomSpriteChangeUseSkill";
        /// <summary>
        /// 切换精灵
        /// </summary>
        public static string str_NotifyPlayerChangeLeadingSprite = "str_NotifyRoomChangeLeadingSprite";
        /// <summary>
        /// 舞团名称更改
        /// </summary>
        public static string str_UpdateDanceGroupName = "str_UpdateDanceGroupName";

        /// <summary>
        /// Broadcast with the whole room list reply, right after m_RoomBriefInfoList has been
        /// replaced by the reply's list.
        /// </summary>
        public static string m_StringResponceQuestLobby = "ResponceQuestLobby";
        /// <summary>
        /// 玩家退出
        /// </summary>
        public static string str_NotifyQuitPlayerSuc = "QuitPlayerSuc";
        /// <summary>
        /// Broadcast by NotifyChangeRoomHostSuc only when the host was actually reassigned, just
        /// before the seat refresh event.
        /// </summary>
        public static string m_PromoteHost = "PromoteHost";
        /// <summary>
        /// Broadcast after a seat is opened or closed, after a role state change, and after a host
        /// reassignment, so seat UI can redraw from CurrRoomInfo.
        /// </summary>
        public static string str_RefreshRoomPosStatus = "RefreshRoomPosStatus";

        /// <summary>
        /// Broadcast only when a dancing target result reports that the target was exceeded; other
        /// results produce no event.
        /// </summary>
        public static string str_PushDancingBeatTheTarget = "DancingBeatTheTarget";

        public static string str_UpdatePlayerPos = "str_UpdatePlayerPos";
        public static string str_UpdateCouplePlayerPos = "str_UpdateCouplePlayerPos";

        public static string QuitRoomFun = "QuitRoomFun";

        //队伍挣扎等级Fail
        public static string str_CallbackChangeRolePosLevelFail = "CallbackChangeRolePosLevelFail";
        //队伍挣扎等级Suc
        public static string str_NotifyChangeRolePosLevelSuc = "NotifyChangeRolePosLevelSuc";

        //神界开始婚礼吧按钮
        public static string str_NotifyStartWeddingSuc = "NotifyStartWeddingSuc";

        /// <summary>
        /// Broadcast with the new boss ID after currRoomInfo.bossId has been set from the success
        /// push.
        /// </summary>
        public static string str_NotifyChangeStarSignBossSuc = "NotifyChangeStarSignBossSuc";

        /// <summary>
        /// Broadcast after the boss ranking list and reward ratio have been stored from a star-sign
        /// boss sync push.
        /// </summary>
        public static string str_StarSignBossDanceBegin = "BeginStarSignBoss";

        //宝宝信息
        public static string str_UpdateRoomBabyInfo = "UpdateRoomBabyInfo"; //uint p1 -> roleID , State p2
        public static string str_UpdateRoomMyBabyInfo = "UpdateRoomMyBabyInfo";  //携带宝宝发生改变 Babyinfo -> RoomBaby
        public static string str_ShowBabyWord = "str_ShowBabyWord";  // uint p1 roleID ， uint p2 typeID， string p3 text
        public static string str_ShowPlayerWord = "str_ShowPlayerWord"; // uint p1 roleID 内容动态读取
        public static string str_EnterHotSpringRes = "str_EnterHotSpringRes";
        public static string str_NotifyEnterHotSpring = "str_NotifyEnterHotSpring";
        public static string str_ChangeCarriedBabyView = "str_ChangeCarriedBabyView";
        public static string str_ChangeSelfFlightState = "str_ChangeSelfFlightState"; //包括自己的状态改变(切换/飞行开启/抓人/被抓/飞行结束/放开)
        public static string str_ChangeFlightStateUI = "str_ChangeFlightStateUI"; //p1 为bool( false :飞行取消/开始； true：飞行进行中）
        public static string str_ChangeOtherFlightState = "str_ChangeOtherFlightState";	//不包括自己的飞行状态(鱼死网破/抓人/被抓)



        public static string str_EndGuideDance_New = "str_EndGuideDance_New";    //引导后一首歌  <isnext >
        public static string str_StartGuideBGM = "str_StartGuideBGM"; //引导后一首歌  <isnext >

        public static string TrackChooseHandle = "TrackChooseHandle";

        #endregion

        /// <summary>
        /// Reasons sent with str_UpdateRoomBabyInfo. NotifyUpdateCarriedBaby picks at most one main
        /// reason per update; eNone means the main broadcast is skipped, although a name change is
        /// still sent separately as eChangeName.
        /// </summary>
        public enum eBabyUpdateState
        {
            eNone = 0,
            eRest = 1,
            eCarried = 2,
            eChangeModel = 3,
            eChangeName = 4,
            eChangeCloth = 5,
        }

        /// <summary>
        /// Starts at Max. Passed to RandomSong, Max selects no list at all, so the pick would be
        /// null.
        /// </summary>
        public MusicLanguage MusicCurrTag = MusicLanguage.Max;

        #region PrivateData

        /// <summary>
        /// Song chosen on the room settings window, with 0 meaning a random song as IsRandomSong
        /// shows. originSongIdOnSetWnd holds the value to fall back to, and ResetSongIdOnSetWnd
        /// copies it back.
        /// </summary>
        public uint originSongIdOnSetWnd;
        public uint songIdOnSetWnd;
        public uint originStarCount;

        /// <summary>
        /// Backing field for CurrRoomInfo. Several methods read this field directly instead of the
        /// property, relying on the field initializer rather than the property's lazy recreation.
        /// </summary>
        private ClientRoomInfo currRoomInfo = new ClientRoomInfo();
        private MusicSortType sortType = MusicSortType.Default;

        /// <summary>
        /// Last room list received; GetRoomListHandle replaces the reference with the reply's list
        /// instead of copying into it. IsRoomExist and GetRoomBriefInfo search this list.
        /// </summary>
        public List<RoomBriefInfo> m_RoomBriefInfoList = new List<RoomBriefInfo>();
        /// <summary>
        /// Song cell widgets registered through AddAllSong, each at most once;
        /// ResetAllSongItemSelectState unselects them and ClearData empties the list.
        /// </summary>
        private List<UI_Cell_SongItem> songItemList = new List<UI_Cell_SongItem>();
        /// <summary>
        /// Preview audio assets gathered by SaveListeningTestAudionRes as PlaySelectSong loads
        /// them, and released by ClearListeningTestAudionRes.
        /// </summary>
        private List<AudioAssetItem> listSetRoomAudionAsset = new List<AudioAssetItem>();

        public List<SongItemData> RoomSetCurrSongItemData = new List<SongItemData>();

        /// <summary>
        /// While this is non-null, CreateRoomSucHandle holds back the create-success broadcast. The
        /// home-room result callbacks broadcast the cached message themselves after filling
        /// CurHomeInfo, then set the field back to null.
        /// </summary>
        private JallaRa.GameMsg_S2C_CreateRoomSuc homeRommMsg = null;//进入房间前响应返回缓存

        #region MusicDefine

        /// <summary>
        /// Music config split by InitMusicConfig: m_AllMusicList holds every entry, and each
        /// language list holds only entries of its language. RandomSong picks from these lists.
        /// </summary>
        public List<Item_t_music> m_AllMusicList = new List<Item_t_music>();
        public List<Item_t_music> m_ChineseMusicList = new List<Item_t_music>();
        public List<Item_t_music> m_JKMusicList = new List<Item_t_music>();
        public List<Item_t_music> m_EAMusicList = new List<Item_t_music>();
        public List<Item_t_music> m_DeathMusciList = new List<Item_t_music>();

        #endregion

        /// <summary>
        /// Used as a set of open tracked windows while recording; the stored value is always 1 and
        /// only the key count matters. The custom comparer is passed in for the UIFlag enum key.
        /// </summary>
        private Dictionary<UIFlag, int> dicRoomLoadUI = new Dictionary<UIFlag, int>(new UIFlagEnumComparer());
        /// <summary>
        /// Star-sign reward items, replaced by reference when NotifyDancingReward receives the
        /// StarSign reward type.
        /// </summary>
        public List<RewardItemElem> ListStarBossReward = new List<RewardItemElem>();

        private bool isNewGuid = false;
        private eDanceGameMode danceGuideMode_New;

        /// <summary>
        /// Collected song IDs, kept free of duplicates and sorted ascending by UpdateCollectMusic;
        /// CheckIsCollectMusicById tests membership here.
        /// </summary>
        private List<uint> listCollectMusic = new List<uint>();

        /// <summary>
        /// Set by the SetRecordShowingUIState message; while it is false, window open and close
        /// events are ignored entirely.
        /// </summary>
        private bool isBeginRecord = false;
        /// <summary>
        /// State to go back to after Busy. It is captured only when the current state isn't Busy,
        /// so several busy requests in a row keep the state from before the first one.
        /// </summary>
        private RoleRoomState originState;

        //切歌信息
        public eDanceGameType currDanceGameType = eDanceGameType.None;
        //相同舞蹈，不同玩法，临时增加的分数
        public uint rewardPoints = 0;


        //中途退出是否可以得分
        private bool canQuitHalfwayInDance = true;

        /// <summary>
        /// Votes received per role ID during one dance; cleared in NotifyEnterDancingScene and
        /// increased by NotifyDancingVote.
        /// </summary>
        public Dictionary<uint, int> DicVoteCount = new Dictionary<uint, int>();

        /// <summary>
        /// True while this client waits for its own dance-info change. The success push hides the
        /// wait indicator only when this is set, so pushes caused by other players leave the
        /// indicator alone.
        /// </summary>
        private bool isChangeDanceInfo = false;
        /// <summary>
        /// Marks that this client sent a role state change, so the next state-change success push
        /// also reports success to the caller's listeners.
        /// </summary>
        private bool isChangeRoleState = false;

        /// <summary>
        /// Music mode, ID and level saved by SacrificeJump and read later by SacrificeRealJumpTo
        /// and DelaySetRoomInfo, after a possible room quit and a new room creation.
        /// </summary>
        private byte m_currentMusicMode;
        private uint m_musicID;
        private int m_musicLevel;

        #region 带人进入房间

        /// <summary>
        /// SavedServerTime of the last interaction request that was sent; SendMsgObjectInterection
        /// drops any request less than 1 later.
        /// </summary>
        private int lastInterectionTime = 0;

        /// <summary>
        /// Invite candidates per source. Each list is filled once and reused until
        /// CleanInvitePlayerData clears it and resets the matching fetch flag.
        /// </summary>
        public List<PlayerInviteEnterRoom> inviteeFriendsList = new List<PlayerInviteEnterRoom>();
        public List<PlayerInviteEnterRoom> inviteeLobbyPlayerList = new List<PlayerInviteEnterRoom>();
        public List<PlayerInviteEnterRoom> inviteeTeamPlayerList = new List<PlayerInviteEnterRoom>();

        /// <summary>
        /// Star-sign boss ranking from the last sync push, replaced by reference each time.
        /// </summary>
        public List<S2CRankMark> listBossRank = new List<S2CRankMark>();

        #endregion


        #region Wedding

        /// <summary>
        /// Cleared by both the failure reply and the success push; only while it is set does the
        /// success push hide the wait indicator.
        /// </summary>
        private bool isSendStartWedding;//发送了婚礼开始吧

        #endregion

        #region CollectMusic

        /// <summary>
        /// Pending collect request. Only one is tracked, so a second request sent before the first
        /// reply overwrites these values, and the first reply then applies the second request's ID
        /// and flag.
        /// </summary>
        private uint modifyMusicId;
        private bool isCollect;

        #endregion

        #region God Bless

        /// <summary>
        /// Position sent with the last join request; GodBlessJoinSuc reads it to record where this
        /// player joined.
        /// </summary>
        private byte currBlessPos = 0;

        #endregion

        #region 追踪

        /// <summary>
        /// Role being traced, kept so the password window's callback can retry the same trace with
        /// a password.
        /// </summary>
        private uint traceRoleID;
        private int lastTraceTime = 0;//限制发包频率

        #endregion

        #endregion

        /// <summary>
        /// Changed only by a successful consume-all reply; its current value is broadcast after
        /// every reply so listeners stay in step.
        /// </summary>
        public bool IsDCWConsumeAll = false;
        /// <summary>
        /// Decides one main change by comparing the stored record with the message, then stores the
        /// new baby. Carried with no previous baby gives eCarried; another baby ID or model gives
        /// eChangeModel; the same baby checks the name and clothes, and a cloth change becomes the
        /// main reason; not carried gives eRest. Roles not in the room are ignored.
        /// </summary>
        private void NotifyUpdateCarriedBaby(JallaRa.GameMsg_S2C_UpdateCarriedBaby msg)
        {
            RoomPlayerData rpd = CurrRoomInfo.GetPlayerById(msg.m_nRoleID);
            // Read before roomBaby is replaced, so the end check compares the old view flag with
            // the new message's flag.
            bool bBabyView = rpd != null && rpd.IsBabyView;
            if (rpd != null)
            {
                ClientRoom.eBabyUpdateState updateState = ClientRoom.eBabyUpdateState.eNone;
                if (msg.m_baby.IsCarried)
                {
                    if (!rpd.IsCarryBaby)
                    {
                        updateState = eBabyUpdateState.eCarried;
                    }
                    else if (msg.m_baby.m_nBabyID != rpd.roomBaby.m_nBabyID || msg.m_baby.m_nModelID != rpd.roomBaby.m_nModelID)
                    {
                        updateState = eBabyUpdateState.eChangeModel;
                    }
                    else
                    {
                        if (msg.m_baby.m_strName != rpd.roomBaby.m_strName)
                        {
                            // Sent before roomBaby is replaced, so listeners reading the room
                            // record still see the old name. When clothes changed too, a second
                            // broadcast follows with eChangeCloth.
                            Messenger<uint, ClientRoom.eBabyUpdateState>.Broadcast(ClientRoom.str_UpdateRoomBabyInfo, msg.m_nRoleID, eBabyUpdateState.eChangeName);
                        }
                        if (rpd.roomBaby.IsChangeCloth(msg.m_baby.m_listCothType))
                        {
                            updateState = eBabyUpdateState.eChangeCloth;
                        }
                    }
                }
                else
                {
                    updateState = eBabyUpdateState.eRest;
                }
                // Baby ID 0 clears the carried baby; any other ID stores the message's baby object
                // itself on the room record.
                if (msg.m_baby.m_nBabyID == 0)
                {
                    rpd.roomBaby = null;
                }
                else
                {
                    rpd.roomBaby = msg.m_baby;
                }
                if (updateState != eBabyUpdateState.eNone)
                {
                    Messenger<uint, ClientRoom.eBabyUpdateState>.Broadcast(ClientRoom.str_UpdateRoomBabyInfo, msg.m_nRoleID, updateState);
                }
                // Only a switch from baby view to adult view is announced here; turning baby view
                // on is reported by NotifyChangeBabyView.
                if (bBabyView == true && msg.m_baby.IsBabyView == false)
                {
                    Messenger<uint, bool>.Broadcast(ClientRoom.str_ChangeCarriedBabyView, msg.m_nRoleID, false);
                }
            }
        }

        /// <summary>
        /// Sends the request before the tip; the server's answer is applied later in
        /// NotifyChangeBabyView.
        /// </summary>
        public void SendMsgChangeCarriedBabyView(bool isIn)
        {
            ClientHandle.SendMsg_ChangeBabyView(isIn);
            // Entering baby view in a normal room with couple teams only shows a warning; the
            // request has already been sent.
            if (isIn && CurrRoomInfo.roomType == CreateRoomType.Normal && CurrRoomInfo.teamType == ERoomTeamType.ERoomTeamType_Couple)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("宝宝视角无法在情侣模式中使用，进入游戏后会自动切换为成人视角。"));
            }
        }

        private void NotifyChangeBabyView(JallaRa.GameMsg_S2C_ChangeBabyViewRes nf)
        {
            // Applies only a successful reply while in a room, and only to a player who carries a
            // baby; in any other case nothing changes and nothing is broadcast.
            if (nf.m_nMsgCode == 0 && CurrRoomInfo.isInRoom)
            {
                RoomPlayerData rpd = CurrRoomInfo.GetPlayerById(nf.m_nRoleID);
                if (rpd != null && rpd.roomBaby != null)
                {
                    rpd.roomBaby.m_bBabyView = nf.m_bBabyView;
                    Messenger<uint, bool>.Broadcast(ClientRoom.str_ChangeCarriedBabyView, nf.m_nRoleID, nf.m_bBabyView);
                }
            }
        }

        public bool IsEnterMarryRoom { get; set; }

        //是否随机歌曲
        public bool IsRandomSong
        {
            get
            {
                // An ID of 0 means no song was fixed on the settings window, so the room treats
                // the choice as random.
                if (songIdOnSetWnd == 0)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void ResetSongIdOnSetWnd()
        {
            // Drops any unsaved settings-window choice. The field is unsigned, so the check below
            // is true only for 0, the random choice, which also resets the room's star count to 0.
            songIdOnSetWnd = originSongIdOnSetWnd;
            if (songIdOnSetWnd <= 0)
            {
                CSingleton<ClientRoom>.Singleton.CurrRoomInfo.starCount = 0;
            }
        }
        #region 进出房间相关
        /// <summary>
        /// Builds the quick action list for the room types listed below: every QuickActionType from
        /// Personal up to, but not including, Max, skipping Track when GameDefine.IsTrackOpen is
        /// false. Any other room type, such as PVP, gets an empty list.
        /// </summary>
        public List<QuickActionType> GetQuickOperationList()
        {
            List<QuickActionType> roomQuickOperationList = new List<QuickActionType>();

            if (CurrRoomInfo != null)
            {
                switch (CurrRoomInfo.roomType)
                {
                    case CreateRoomType.Normal:
                    case CreateRoomType.StarSignRoom:
                    case CreateRoomType.SpriteRoom:
                    case CreateRoomType.MarryRoom:
                    case CreateRoomType.DanceGroupRoom:
                    case CreateRoomType.IdolNoticeRoom:
                    case CreateRoomType.IdolPlayoffRoom:
                    case CreateRoomType.Meet:
                    case CreateRoomType.Japan:
                    case CreateRoomType.Hawaii:
                    case CreateRoomType.WeddingDay:
                    case CreateRoomType.Birthday:
                    case CreateRoomType.IdolRoadWaitRoom:
                    case CreateRoomType.HomeCourtyard:
                    case CreateRoomType.DanceBall:
                    case CreateRoomType.DreamIsland:
                    case CreateRoomType.DanceCompanyWar:
                        for (int i = (int) QuickActionType.Personal; i < (int) QuickActionType.Max; i++)
                        {
                            if (i == (int) QuickActionType.Track && !GameDefine.IsTrackOpen)
                                continue;
                            roomQuickOperationList.Add((QuickActionType) i);
                        }
                        break;
                }
            }
            return roomQuickOperationList;
        }

        /// <summary>
        /// SpriteRoom and DreamIsland get seven shortcuts without Sprite; every other room type
        /// gets eight, with Sprite placed before GodBless. Callers receive the shortcuts in the
        /// order added here.
        /// </summary>
        public List<HandleType> GetRoomQuickEnterList()
        {
            List<HandleType> roomQuickEnterList = new List<HandleType>();
            if (CurrRoomInfo != null)
            {

                switch (CurrRoomInfo.roomType)
                {
                       
                    case CreateRoomType.SpriteRoom:
                    case CreateRoomType.DreamIsland:
                        roomQuickEnterList.Add(HandleType.Cloth);
                        roomQuickEnterList.Add(HandleType.Equip);
                        roomQuickEnterList.Add(HandleType.NPC);
                        roomQuickEnterList.Add(HandleType.Task);
                        roomQuickEnterList.Add(HandleType.FriendList);
                        roomQuickEnterList.Add(HandleType.Exchang);
                        roomQuickEnterList.Add(HandleType.GodBless);
                        break;
                    default:
                        roomQuickEnterList.Add(HandleType.Cloth);
                        roomQuickEnterList.Add(HandleType.Equip);
                        roomQuickEnterList.Add(HandleType.NPC);
                        roomQuickEnterList.Add(HandleType.Task);
                        roomQuickEnterList.Add(HandleType.FriendList);
                        roomQuickEnterList.Add(HandleType.Exchang);
                        roomQuickEnterList.Add(HandleType.Sprite);
                        roomQuickEnterList.Add(HandleType.GodBless);
                        break;
                }
            }
            return roomQuickEnterList;
        }
        //快速进入节点坐标
        public Vector3 GetQuickEnterNodePos()
        {
            // Vector3.one is returned for every room type except Normal and StarSignRoom, which
            // use (-58, 125, 0).
            Vector3 pos = Vector3.one;
            if (CurrRoomInfo != null)
            {
                switch (CurrRoomInfo.roomType)
                {
                    case CreateRoomType.Normal:
                    case CreateRoomType.StarSignRoom:
                        pos =new Vector3(-58,125,0);
                        break;
                }
            }

            return pos;
        }
        /// <summary>
        /// 判断房间类型
        /// </summary>
        /// <param name="roomType"></param>
        /// <returns></returns>
        public bool CheckIsInRoomByRoomType(CreateRoomType roomType)
        {
            // Compares only roomType; isInRoom isn't consulted.
            if (CurrRoomInfo != null && CurrRoomInfo.roomType == roomType)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Never returns null: a null backing field is replaced with a fresh ClientRoomInfo, so
        /// every null check on this property passes.
        /// </summary>
        public ClientRoomInfo CurrRoomInfo
        {
            get
            {
                if (currRoomInfo == null)
                {
                    currRoomInfo = new ClientRoomInfo();
                }
                return currRoomInfo;
            }
        }
     


        #region 新手指引

        public bool IsNewGuid
        {
            get { return isNewGuid; }
            set { isNewGuid = value; }
        }

        public eDanceGameMode DanceGuideMode_New
        {
            get { return danceGuideMode_New; }
            set { danceGuideMode_New = value; }
        }

        #endregion

        /// <summary>
        /// Flight is allowed only in SpriteRoom, Japan, Hawaii and DanceGroupRoom; every other room
        /// type returns false.
        /// </summary>
        public bool IsCanFlightInRoom
        {
            get
            {
                if (CurrRoomInfo.roomType == CreateRoomType.SpriteRoom || CurrRoomInfo.roomType == CreateRoomType.Japan
                    || CurrRoomInfo.roomType == CreateRoomType.Hawaii || CurrRoomInfo.roomType == CreateRoomType.DanceGroupRoom)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 获得当前玩家在房间的数据RoomPlayerData
        /// </summary>
        /// <returns></returns>
        public RoomPlayerData GetSelfRoomData()
        {
            // Inside a room the stored record is cloned, so callers can change the result without
            // touching room state. Outside a room a separate record is built from local role data,
            // as host dancer at position 0.
            RoomPlayerData tempData;

            if (currRoomInfo.isInRoom && currRoomInfo.meInfo != null)
            {
                tempData = currRoomInfo.meInfo.Clone() as RoomPlayerData;
            }
            else
            {
                tempData = new RoomPlayerData();
                tempData.roleId = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                tempData.modelIndex = CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;
                tempData.isHost = true;
                tempData.roleName = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName;
                tempData.sextype = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
                tempData.roleRoomType = RoleRoomType.Dancer;
                tempData.rolePos = 0;
                tempData.vipLevel = (byte)CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel;
                tempData.roleLevel = CSingleton<ClientPlayer>.Singleton.RoleInfo.Level;

                // A carried baby is copied field by field, with the cloth list taken from
                // ClothTypesClone; with no carried baby roomBaby stays unset.
                BabyInfo bi = CSingleton<ClientBaby>.Singleton.GetCarriedBaby();
                if (bi != null)
                {
                    tempData.roomBaby = new RoomBaby();
                    tempData.roomBaby.m_nBabyID = bi.m_nID;
                    tempData.roomBaby.m_nModelID = (byte)bi.modelId;
                    tempData.roomBaby.m_strName = bi.m_strName;
                    tempData.roomBaby.m_listCothType = bi.ClothTypesClone;
                }
            }

            // Applied after both branches, so even the cloned room record carries the current
            // local spirit and equipment rather than the stored values.
            tempData.leadingSpirit = CSingleton<ClientSpirit>.Singleton.LeadingSpirit;
            tempData.equipIdList = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedClothByID();
            return tempData;
        }

        /// <summary>
        /// Stores equipment and dye data for a room player when found, then broadcasts the role ID
        /// even when the player isn't in the room.
        /// </summary>
        private void RefreshItemForOther(JallaRa.GameMsg_S2C_RefreshItemForOther msg)
        {
            if (CurrRoomInfo != null)
            {
                RoomPlayerData copyroleid = CurrRoomInfo.GetPlayerById(msg.m_nRoleID);
                if (copyroleid != null)
                {
                    copyroleid.equipIdList = msg.m_listItems;
                    copyroleid.equipDiscolors = msg.m_ItemDiscolors;
                }
            }
            Messenger<uint>.Broadcast("RefreshRoomRoleEquip", msg.m_nRoleID);
        }

        /// <summary>
        /// Stores VIP level and hide flag on the room player if present; the top UI refresh is
        /// broadcast either way.
        /// </summary>
        private void OnRoleVipChangedHandle(JallaRa.GameMsg_S2C_NotifyRoleVIPInfoChanged msg)
        {
            if (CurrRoomInfo != null)
            {
                RoomPlayerData copyroleid = CurrRoomInfo.GetPlayerById(msg.m_nRoleID);
                if (copyroleid != null)
                {
                    copyroleid.vipLevel = msg.m_nVIPLevel;
                    copyroleid.isHideVip = msg.m_bHideVIP;
                }
            }
            Messenger<uint>.Broadcast("RefreshOtherPlayerTopUI", msg.m_nRoleID);
        }

		/// <summary>
		/// Reads the old skill type before SetUseSkill, so listeners receive the player, the
		/// previous type and the new type in one event. Players without a leading spirit are
		/// skipped.
		/// </summary>
		private void OnSpriteUsingStarSkill(GameMsg_S2C_SyncSpriteStarSkill msg)
		{
			RoomPlayerData targetPlayer = CurrRoomInfo.GetPlayerById(msg.m_nRoleID);
			if(targetPlayer != null && targetPlayer.leadingSpirit != null)
			{
				eSpiritSkillType OldSkillType = targetPlayer.leadingSpirit.GetUsedSkillType();

				targetPlayer.leadingSpirit.SetUseSkill((eSpiritSkillType)msg.m_nUsingStarSkill);
				Messenger<uint,eSpiritSkillType,eSpiritSkillType>.Broadcast(ClientRoom.str_NotifyPlayerChangeSpriteUseSkill,msg.m_nRoleID,
									OldSkillType, targetPlayer.leadingSpirit.GetUsedSkillType());
			}
		}


        /// <summary>
        /// A type ID of 0 removes the leading spirit. Any other ID builds a new spirit object with
        /// the sent name, so a rename keeps the same type but still replaces the object, with
        /// isDifferent false. Removal and a new type report isDifferent as true.
        /// </summary>
        private void OnChangeLeadingSprite(GameMsg_S2C_SyncSpriteInfo msg)
        {
            RoomPlayerData rpd = CurrRoomInfo.GetPlayerById(msg.m_nRoleId);
            if (rpd != null)
            {
                bool isDifferent = true;
                if (msg.m_nTypeID != 0)
                {
                    ClientSpiritData tempSpirit = ClientSpiritData.CreateSpiritData(msg.m_nTypeID);
                    tempSpirit.SpiritName = msg.m_strSpriteName;
                    if (rpd.leadingSpirit != null && rpd.leadingSpirit.ConfigID == msg.m_nTypeID)
                    {
                        isDifferent = false;
                    }
                    rpd.leadingSpirit = tempSpirit;
                }
                else
                {
                    rpd.leadingSpirit = null;
                }

                Messenger<uint,bool>.Broadcast(ClientRoom.str_NotifyPlayerChangeLeadingSprite, msg.m_nRoleId,isDifferent);
            }
        }

        //帮舞团改名
        private void OnUpdateDanceGroupName(JallaRa.GameMsg_S2C_UpdateDanceGroupName msg)
        {
            // Broadcasts the new group name only when the role is in this room; the name isn't
            // stored in room data.
            RoomPlayerData roomData = CurrRoomInfo.GetPlayerById(msg.m_nRoleID);
            if (roomData != null)
            {
                Messenger<string>.Broadcast(ClientRoom.str_UpdateDanceGroupName, msg.m_strName);
            }
        }

        #endregion
        #region recordStuff
        /// <summary>
        /// Starting or stopping recording empties the open-window set, so counts never carry over
        /// from one recording to the next.
        /// </summary>
        private void OnSetRecordShowUIState(bool isBegin)
        {
            isBeginRecord = isBegin;
            dicRoomLoadUI.Clear();
        }

        /// <summary>
        /// While recording, tracks the mall, bag, wishing well, constellation and two spirit
        /// windows. The first of them to open asks for the Busy state, and closing the last
        /// restores the earlier state; other windows are ignored.
        /// </summary>
        private void OnRecordShowingUI(Modules.UI.UIFlag showID, bool isShow)
        {
            if (isBeginRecord)
            {
                //装备　背包　商城　表情
                if (showID != UIFlag.ui_mall && showID != UIFlag.ui_bag
                                             && showID != UIFlag.ui_wishingwell
                                             && showID != UIFlag.ui_constellation
                                             && showID != UIFlag.ui_spirit_cultivate
                                             && showID != UIFlag.ui_spirit_hatch_eggs)
                {
                    return;
                }
                if (isShow)
                {
                    // Reopening a window already in the set adds nothing, yet the count is still 1
                    // when it is the only one, so Busy is sent again.
                    if (!dicRoomLoadUI.ContainsKey(showID))
                    {
                        dicRoomLoadUI.Add(showID, 1);
                    }
                    if (dicRoomLoadUI.Count == 1)
                    {
                        ChangeSelfRoleRoomStateByBusy(true);
                    }
                }
                else
                {
                    // Closing a window that isn't in the set still reaches the zero check, so with
                    // nothing open the restore request is sent.
                    dicRoomLoadUI.Remove(showID);
                    if (dicRoomLoadUI.Count == 0)
                    {
                        ChangeSelfRoleRoomStateByBusy(false);
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing outside a room or for the host. Busy is requested directly; leaving busy
        /// sends originState, which the check below keeps from before the first Busy.
        /// </summary>
        public void ChangeSelfRoleRoomStateByBusy(bool isBusy)
        {
            if (currRoomInfo.isInRoom && !currRoomInfo.meInfo.isHost)//房主时先不管
            {        
                if (currRoomInfo.meInfo.roleState != RoleRoomState.Busy)
                {
                    originState = currRoomInfo.meInfo.roleState;
                }

                if (isBusy)
                {
                    SendMsgChangeRoleState(RoleRoomState.Busy);
                    
                }
                else
                {
                    SendMsgChangeRoleState(originState);
                }
            }
        }
        #endregion

        #region 最佳匹配
        /// <summary>
        /// Asks the server to match this player into a dance party; the matched room arrives
        /// through PushMsgAutoSuc.
        /// </summary>
        public void SendMsgAutoMatch()
        {
            ClientHandle.SendMsgMatchDanPartyPlayer();
        }
        public void SendMsgCancelAutoMatch()
        {
            ClientHandle.SendMsgCancelMatchDanPartyPlayer();
        }
        /// <summary>
        /// Stores the check key and loads the matched room into the shared room info.
        /// </summary>
        private void PushMsgAutoSuc(GameMsg_S2C_DancePartyPrepareMatch msg)
        {
            CurrRoomInfo.checkKey = msg.m_strCheckKey;   
            CurrRoomInfo.Serialize(msg.m_RoomInfo);
        }
        #endregion

        #region 切歌
        #region 切歌相关
        /// <summary>
        /// Shows a wait indicator and marks the change as this client's own; ChangeDanceInfoFail
        /// clears both on failure, and NotifyChangeDanceInfoSuc clears them on success.
        /// </summary>
        public void SendMsgChangeMusic(DanceInfo info, ERoomTeamType temType)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            isChangeDanceInfo = true;
            GameMsg_C2S_ChangeDanceInfo msg = new GameMsg_C2S_ChangeDanceInfo();
            msg.m_danceInfo = info;
            msg.m_nTeamType = temType;
            ClientHandle.SendMsgChangeDanceInfo(msg, ChangeDanceInfoFail);
        }

        private void NotifyChangeDanceInfoSuc(GameMsg_S2C_ChangeDanceInfoSuc msg)
        {
            if (isChangeDanceInfo)
            {
                isChangeDanceInfo = false;
                UIMessageMgr.ShowMsgWait(false, "");
            }
            // The server's dance info overwrites level, mode, scene, song and reverse-key count on
            // every client, not only on the requester.
            CurrRoomInfo.chooseGameLevel = (SongLevel) msg.m_danceInfo.m_nMusicLevel;
            CurrRoomInfo.chooseGameMode = (Dance.eDanceGameMode) msg.m_danceInfo.m_nMusicMode;
            CurrRoomInfo.chooseSceneId = msg.m_danceInfo.m_nScene;
            CurrRoomInfo.chooseSongId = msg.m_danceInfo.m_nMusicID;
            currRoomInfo.reverseKeyCount = msg.m_danceInfo.m_nReverseKey;
            // A random choice stays random: songIdOnSetWnd 0 keeps 0 even when the push names song
            // 1234, while a fixed choice follows whatever song the server reports.
            if (!IsRandomSong)
            {
                songIdOnSetWnd = msg.m_danceInfo.m_nMusicID;
            }
            Messenger.Broadcast(str_CallbackChangeDanceInfoSuc);
            Messenger.Broadcast("RefreshWaiteRoomBaseInfo");
        }

        /// <summary>
        /// Clears the pending flag and wait indicator, shows the error code's localized text, then
        /// passes the code to listeners.
        /// </summary>
        private void ChangeDanceInfoFail(JallaRa.GameMsg_S2C_ChangeDanceInfoFail msg)
        {
            isChangeDanceInfo = false;
            UIMessageMgr.ShowMsgWait(false, "");
            UIMessageMgr.ShowMessageTips(Localization.Get(msg.m_nError.ToString()));
            Messenger<EChangeDanceInfoRes>.Broadcast(str_CallbackChangeDanceInfoFail, msg.m_nError);
        }

        /// <summary>
        /// Team colors from the push are applied even when the team type didn't change. Listeners
        /// are told, and the couple-mode baby-view tip shown, only when the type did change.
        /// </summary>
        private void NotifyChangeTeamTypeSuc(GameMsg_S2C_ChangeTeamTypeSuc msg)
        {
            if (isChangeDanceInfo)
            {
                isChangeDanceInfo = false;
                UIMessageMgr.ShowMsgWait(false, "");
            }
            bool isTypeChanged = CurrRoomInfo.teamType != msg.m_nTeamType;
            CurrRoomInfo.teamType = msg.m_nTeamType;
            foreach (var v in msg.m_mapTeamColors)
            {
                CurrRoomInfo.ChangeRoomPlayerTeamColor(v.Key, v.Value);
            }
            if (isTypeChanged)
            {
                Messenger.Broadcast(str_CallbackChangeTeamColorRes);
                if (CurrRoomInfo.teamType == ERoomTeamType.ERoomTeamType_Couple && CurrRoomInfo.meInfo.IsBabyView)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("宝宝视角无法在情侣模式中使用，进入游戏后会自动切换为成人视角。"));
                }
            }
        }
        #endregion
        #region 队伍切换相关
        public void SendMsgChangeRoomTeamColor()
        {
            // Only possible in couple team mode. The request asks for the other color: blue
            // becomes red, and any other color becomes blue.
            if (CurrRoomInfo.meInfo != null && CurrRoomInfo.teamType == ERoomTeamType.ERoomTeamType_Couple)
            {
                UIMessageMgr.ShowMsgWait(true, "");
                GameMsg_C2S_ChangeRoomTeamColor msg = new GameMsg_C2S_ChangeRoomTeamColor();
                msg.m_nNewColor = CurrRoomInfo.meInfo.TeamColor == ERoomTeamColor.ERoomTeamColor_Blue ? ERoomTeamColor.ERoomTeamColor_Red : ERoomTeamColor.ERoomTeamColor_Blue;
                ClientHandle.SendMsgChangeRoomTeamColor(msg, ChangeRoomTeamColorFail);
            }
        }
        /// <summary>
        /// Hides the wait indicator and shows the localized text for the failure's message code.
        /// </summary>
        private void ChangeRoomTeamColorFail(GameMsg_S2C_ChangeRoomTeamColorFail msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            UIMessageMgr.ShowMessageTips(Localization.Get(msg.m_nMsgCode.ToString()));
        }

        private void NotifyChangeRoomTeamColorSucHandle(GameMsg_S2C_ChangeRoomTeamColorSuc msg)
        {
            // Only the player whose seat changed color was waiting, so only that client hides its
            // indicator; every client applies the new color and refreshes.
            if (currRoomInfo.meInfo.rolePos == msg.m_nPos)
            {
                UIMessageMgr.ShowMsgWait(false, "");
            }
            CurrRoomInfo.ChangeRoomPlayerTeamColor(msg.m_nPos, msg.m_nNewColor);
            Messenger.Broadcast(str_CallbackChangeTeamColorRes);
        }

        #endregion
        #endregion

        #region 掉落设置
        public void SendMsgChangeRoomApointSetting()
        {
            // Common drops follow the local setting. Star-sign drops are requested only in a
            // StarSignRoom, and only when that setting is also on.
            GameMsg_C2S_ChangeDropSettings msg = new GameMsg_C2S_ChangeDropSettings();
            msg.m_bDropStars = CSingleton<ClientSetting>.Singleton.IsDropCommonGoods();
            msg.m_bDropStarSign = currRoomInfo.roomType == CreateRoomType.StarSignRoom && CSingleton<ClientSetting>.Singleton.IsDropStarGoods();
            ClientHandle.SendMsgChangeDropSettings(msg, OnChangeRoomApointSettingHandle);
        }

        private void OnChangeRoomApointSettingHandle(GameMsg_S2C_ChangeDropSettingsRes msg)
        {
            // A non-zero result is only logged as a warning; nothing else reacts to it.
            if (msg.m_nRes != 0)
            {
                Debug.LogWarning("OnChangeRoomApointSettingHandle : " + msg.m_nRes.ToString());
            }
        }

        private void NotifyRoomDropStarsHandle(GameMsg_S2C_NotifyDropStars msg)
        {
            CurrRoomInfo.SetRoomStarDrop(msg.m_listDropStars);
        }

        private void NotifyDancingTargetResultHandle(GameMsg_S2C_DancingTargetResult msg)
        {
            // Only an exceeded target is broadcast; other results are dropped.
            if (msg.m_bOverTarget)
            {
                Messenger.Broadcast(str_PushDancingBeatTheTarget);
            }
        }
        #endregion

        #region 歌曲选中状态
        public void ResetAllSongDataSelectState()
        {
        }

        /// <summary>
        /// Clears the selected flag on every preset song and unselects every registered cell, so
        /// the data and the widgets agree.
        /// </summary>
        public void ResetAllSongItemSelectState()
        {
            for (int i = 0, len = RoomSetCurrSongItemData.Count; i < len; i++)
            {
                RoomSetCurrSongItemData[i].isSelected = false;
            }
            if (songItemList != null)
            {
                for (int i = 0, len = songItemList.Count; i < len; i++)
                {
                    songItemList[i].MakeUnselectItem();
                }
            }
        }
        #endregion

        #region 邀请人物
        /// <summary>
        /// Empties all three invite lists and resets their fetch flags, so the next
        /// GetInvitePlayerListByType call for each source rebuilds its list.
        /// </summary>
        public void CleanInvitePlayerData()
        {
            inviteeFriendsList.Clear();
            inviteeLobbyPlayerList.Clear();
            inviteeTeamPlayerList.Clear();
            isGetFriendsList = false;
            isGetLobbyPlayerList = false;
            isGetTeamPlayerList = false;
        }

        private bool isGetFriendsList = false;
        private bool isGetLobbyPlayerList = false;
        private bool isGetTeamPlayerList = false;

        /// <summary>
        /// Serves each source from a cache filled on the first call. Friends are filtered to online
        /// players in the normal friend state and sorted by level, highest first. Lobby players
        /// need a server round trip, so the first call broadcasts nothing here and the reply
        /// handler does it. Team members come from dance group data.
        /// </summary>
        public void GetInvitePlayerListByType(InvitePlayerType inviteType)
        {
            if (inviteType == InvitePlayerType.MyFriends)
            {
                if (!isGetFriendsList)
                {
                    isGetFriendsList = true;
                    var tempArr = CSingleton<ClientFriend>.Singleton.ListFriend;
                    if (tempArr != null)
                    {
                        for (int i = 0; i < tempArr.Count; i++)
                        {
                            FriendInfo tempf = tempArr[i];
                            if (tempf.IsOnline && (eFriendState)tempf.State == eFriendState.eFriendState_Normal)
                            {
                                PlayerInviteEnterRoom t = new PlayerInviteEnterRoom();
                                t.InitData(tempf.RoleID, tempf.Name, tempf.Sex, tempf.VipLevel, tempf.IsHideVIP, tempf.Level, tempf.CityName, tempf.Constellation,tempf.frameID);
                                inviteeFriendsList.Add(t);
                            }
                        }
                    }
                    // Negating CompareTo sorts by descending level: levels 10, 30, 20 become 30,
                    // 20, 10.
                    inviteeFriendsList.Sort(
                        (PlayerInviteEnterRoom a, PlayerInviteEnterRoom b) =>
                        {
                            return -a.level.CompareTo(b.level);
                        });
                }
                Messenger<List<PlayerInviteEnterRoom>>.Broadcast("RefreshInviteePlayerList", inviteeFriendsList);
            }
            else if (inviteType == InvitePlayerType.FreePlayer)
            {
                if (!isGetLobbyPlayerList)
                {
                    isGetLobbyPlayerList = true;
                    // The flag is set before the request, so after a failed fetch later calls
                    // rebroadcast the existing list until CleanInvitePlayerData runs.
                    GetLobbyFreeplayer();
                }
                else
                {
                    Messenger<List<PlayerInviteEnterRoom>>.Broadcast("RefreshInviteePlayerList", inviteeLobbyPlayerList);
                }
            }
            else if (inviteType == InvitePlayerType.MyTeam)
            {
                if (!isGetTeamPlayerList)
                {
                    isGetTeamPlayerList = true;
                    // Replaces the list reference with the one the dance group data returns
                    // instead of copying into it.
                    inviteeTeamPlayerList = JallaRa.Network.Utility.CSingleton<ClientDanceRegiment>.Singleton.GetDanceGroupMemberEnterRoom();
                }
                Messenger<List<PlayerInviteEnterRoom>>.Broadcast(
                    "RefreshInviteePlayerList", inviteeTeamPlayerList);
            }
        }

        /// <summary>
        /// Shows a wait indicator that both the success and the failure handler hide.
        /// </summary>
        public void GetLobbyFreeplayer()
        {
            UIMessageMgr.ShowMsgWait(true, "");
            GameMsg_C2S_GetInviteeList msg = new GameMsg_C2S_GetInviteeList();
            ClientHandle.SendMsgGetInviteeList(msg, GetLobbyFreePlayerSuc, GetLobbyFreePlayerFail);
        }

        /// <summary>
        /// Rebuilds the lobby list from the reply, leaving out blacklisted roles, sorts it by
        /// descending level and broadcasts it.
        /// </summary>
        private void GetLobbyFreePlayerSuc(GameMsg_S2C_GetInviteeListSuc msg)
        {
            inviteeLobbyPlayerList.Clear();
            List<InviteeInfo> tempList = msg.m_listPlayers;
            for (int i = 0; i < tempList.Count; i++)
            {
                if (!CSingleton<ClientFriend>.Singleton.IsInBlackList(tempList[i].m_nRoleID))
                {
                    PlayerInviteEnterRoom t = new PlayerInviteEnterRoom(tempList[i]);
                    inviteeLobbyPlayerList.Add(t);
                }
            }
            inviteeLobbyPlayerList.Sort(
                (PlayerInviteEnterRoom a, PlayerInviteEnterRoom b) =>
                {
                    return -a.level.CompareTo(b.level);
                });
            Messenger<List<PlayerInviteEnterRoom>>.Broadcast("RefreshInviteePlayerList", inviteeLobbyPlayerList);
            UIMessageMgr.ShowMsgWait(false, "");
        }

        /// <summary>
        /// Shows the error and still broadcasts the current list, which may be empty, so the invite
        /// UI can leave its loading state.
        /// </summary>
        private void GetLobbyFreePlayerFail(GameMsg_S2C_GetInviteeListFail msg)
        {
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nError.ToString()));
            Messenger<List<PlayerInviteEnterRoom>>.Broadcast("RefreshInviteePlayerList", inviteeLobbyPlayerList);
            UIMessageMgr.ShowMsgWait(false, "");
        }

        /// <summary>
        /// InviteType is cast straight to ERoomInviteType, so the two enums must share numeric
        /// values.
        /// </summary>
        public void SendMsgInvitePlayers(List<uint> list, InviteType type)
        {
            GameMsg_C2S_InvitePlayer msg = new GameMsg_C2S_InvitePlayer();
            msg.mInviteList = list;
            msg.mInviteType = (ERoomInviteType)type;
            ClientHandle.SendMsgInviteePlayer(msg, InvitePlayersSuc);
            UIMessageMgr.ShowMsgWait(true, "");
        }

        /// <summary>
        /// Only success restarts the invite countdown; the two group-related failures show a tip,
        /// and other results just hide the wait indicator.
        /// </summary>
        private void InvitePlayersSuc(GameMsg_S2C_InvitePlayerRes msg)
        {
            if (msg.m_nRes == EInvitePlayerRes.EInvitePlayerRes_Success)
            {
                Messenger.Broadcast("RefreshInvitePlayersTimeCountDown");
            }
            else if (msg.m_nRes == EInvitePlayerRes.EInvitePlayerRes_NotGroup)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("无法邀请未加入舞团的玩家"));
            }
            else if (msg.m_nRes == EInvitePlayerRes.EInvitePlayerRes_GroupNotApply)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("无法邀请未报名舞团战的玩家"));
            }
            UIMessageMgr.ShowMsgWait(false, "");
        }
        #endregion
        #region 接收邀请
        /// <summary>
        /// Guards run in order. Invites are dropped while dancing or during the novice guide.
        /// Wedding invites open the wedding letter before the accept-invitation setting is checked.
        /// With the setting on, an invite whose first inviter is blacklisted is dropped, then room
        /// types 51, 52 and 59, and 7 get their own checks before the response window opens.
        /// </summary>
        private void NotifyInviteeHandle(JallaRa.GameMsg_S2C_NotifyInvitee msg)
        {
            if (AppInterface.DanceModule.DanceLogic != null)
            {
                return;
            }
            if (NoviceGuide.IsRunning)
                return;
            if (msg.m_info.m_nRoomType == 5)//婚礼结婚邀请
            {
                Modules.UI.UIManager.ShowUISync(Modules.UI.UIFlag.ui_select_room, Modules.UI.UIFlag.ui_marry_letter, Modules.UI.UIFlag.none,false,msg.m_info);
                return;
            }
            if (CSingleton<ClientSetting>.Singleton.GetAcceptInvitation() == false)
            {
                Debug.Log("not accept invitation!");
            }
            else
            {
                // Only the first entry of the invite's info list is checked against the blacklist.
                if (msg.m_info.m_listInfo.Count > 0 && CSingleton<ClientFriend>.Singleton.IsInBlackList(msg.m_info.m_listInfo[0].m_nRoleId))
                    return;
                if (msg.m_info.m_nRoomType == 51)
                {                   
                    if (currRoomInfo.isInRoom)
                    {
                        return;
                    }
                    if(!CSingleton<ClientIdol>.Singleton.isCanCompete)
                    {
                        return;
                    }
                    // A playoff count of exactly 3 blocks this invite.
                    if (CSingleton<ClientIdol>.Singleton.GetPlayoffCount() == 3)
                        return;
                }
                //进入偶像之路等待房间邀请
                if (msg.m_info.m_nRoomType == 52 ||msg.m_info.m_nRoomType == 59)
                {
                    // The event ID is stored before the in-room check, so it changes even when the
                    // invite is then dropped.
                    CSingleton<ClientIdol>.Singleton.CurIdolRoadEventID = msg.m_info.m_nExtend;
                    if (currRoomInfo.isInRoom)
                    {
                        return;
                    }
                }
                //舞团家园
                if (msg.m_info.m_nRoomType == 7 && CSingleton<ClientCourtyard>.Singleton.CurHomeInfo != null)
                {
                    // These checks apply only when home info is loaded; an invite whose host ID
                    // equals CurHomeID is dropped.
                    if (!CSingleton<ClientCourtyard>.Singleton.CheckCanReceiveInvite())
                    {
                        return;
                    }
                    if (CSingleton<ClientCourtyard>.Singleton.CurHomeID == msg.m_info.m_nHostRoleID)
                    {
                        return;
                    }
                }
                Modules.UI.UIManager.ShowUISync(Modules.UI.UIFlag.ui_select_room,Modules.UI.UIFlag.ui_response_invite, Modules.UI.UIFlag.none,false,msg.m_info);
            }
        }
        #endregion
        #region ActionCard
        /// <summary>
        /// Forwards an action-card invite to UI listeners as card ID and inviter; the answer goes
        /// back through RespAniCardInvite.
        /// </summary>
        private void notifyAniCardInvite(GameMsg_S2C_NotifyActionInvitee ntf)
        {
            Messenger<uint, uint>.Broadcast("AniCardInvite", ntf.m_nAniCardID, ntf.m_nInviter);
        }
        /// <summary>
        /// Sends accept or decline with refuse code 0; the reply handler shows any failure and
        /// broadcasts the result either way.
        /// </summary>
        public void RespAniCardInvite(uint cardId, uint askerId, bool accept)
        {
            GameMsg_C2S_ActionInviteeResponse ainvite = new GameMsg_C2S_ActionInviteeResponse();
            ainvite.m_nActionID = cardId;
            ainvite.m_nInviter = askerId;
            ainvite.m_bAccept = accept;
            ainvite.m_nRefuse = 0;
            ClientHandle.SendMsgRecvAniCardInviteRes(ainvite,respAniCardInviteHandle);
        }
        private void respAniCardInviteHandle(GameMsg_S2C_ActionInviteeResponseRes res)
        {
            if (res.m_nRes != EActionInviteeResponseRes.EActionInviteeResponseRes_Success)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nRes.ToString()));
            }
            Messenger<EActionInviteeResponseRes>.Broadcast(ClientRoom.str_CallbackActionInviteeResponseRes, res.m_nRes);
        }
        /// <summary>
        /// Asks the server to end this player's running action; the end push arrives in
        /// notifyStopAniCard.
        /// </summary>
        public void ReqStopAniCard()
        {
            GameMsg_C2S_EndAction card=new GameMsg_C2S_EndAction();
            ClientHandle.SendMsgRoomRemoveAniCard(card);
        }
        /// <summary>
        /// Removes the action from room info before broadcasting, so listeners already see the
        /// stopped state.
        /// </summary>
        private void notifyStopAniCard(GameMsg_S2C_NotifyEndAction ntf)
        {
            currRoomInfo.StopAnimCard(ntf.m_action);
            Messenger<uint, uint, uint>.Broadcast("AniCardStop", ntf.m_action.m_nActionID, ntf.m_action.m_nRoleID, ntf.m_action.m_nTargetRoleID);
        }
        /// <summary>
        /// A target role of 0 means no target, as SendEnterCurActionStateForSingle uses it.
        /// </summary>
        public void ReqPlayerUseAniCard(uint cardId, uint targetRoleId = 0)
        {
            GameMsg_C2S_ExecuteAction card=new GameMsg_C2S_ExecuteAction();
            card.m_nAniCardID = cardId;
            card.m_nTargetRoleID = targetRoleId;
            ClientHandle.SendMsgRoomExecAniCard(card, useAniCardHandle);
        }
        /// <summary>
        /// Only failures with a positive refuse code are shown. The refuse code is also used as an
        /// animation-card config ID: type 4 shows the refuse-state text, any other type shows the
        /// localized result code.
        /// </summary>
        private void useAniCardHandle(GameMsg_S2C_ExecuteActionRes res)
        {
            if (res.m_nRes != EExecuteActionRes.EExecuteActionRes_Success && res.m_nRefuse > 0)
            {
                //动作动作有动态文本
                if (Config_t_animation_card.Singleton.GetConfig(res.m_nRefuse).f_anim_type == 4)
                {
                    UIMessageMgr.ShowMessageTips(GetActionResfuseStr((eActionRefuseState)res.m_nRefuse));
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nRes.ToString()));
                }
            }
        }
        /// <summary>
        /// Unknown card IDs are ignored. Cards of animation type 1 aren't stored in room info, but
        /// every known card is still broadcast.
        /// </summary>
        private void notifyRoomExecAniCard(GameMsg_S2C_NotifyExecuteAction ntf)
        {
            Item_t_animation_card aniCard=Config_t_animation_card.Singleton.GetConfig(ntf.m_action.m_nActionID);
            if (aniCard != null)
            {
                if (aniCard.f_anim_type != 1)
                {
                    CurrRoomInfo.SetAnimCardInfo(ntf.m_action);
                }
                Messenger<uint, uint, uint>.Broadcast("RoomPlayerUseAniCard", ntf.m_action.m_nActionID, ntf.m_action.m_nRoleID, ntf.m_action.m_nTargetRoleID);
            }
        }
        /// <summary>
        /// Returns an empty string for any state not listed below.
        /// </summary>
        public string GetActionResfuseStr(eActionRefuseState state)
        {
            string reasonStr = "";
            switch (state)
            {
                case eActionRefuseState.PartyFlying:
                    reasonStr = Localization.Get("玩家正在乘坐直升机，无法邀请");
                    break;
                case eActionRefuseState.Fishing:
                    reasonStr = Localization.Get("玩家正在钓鱼，无法邀请");
                    break;
                case eActionRefuseState.Planting:
                    reasonStr = Localization.Get("玩家正在种植，无法邀请");
                    break;
                case eActionRefuseState.CourtyardPreviewing:
                    reasonStr = Localization.Get("玩家正在预览家园，无法邀请");
                    break;
                case eActionRefuseState.CourtyardEditor:
                    reasonStr = Localization.Get("玩家正在布置房间，无法邀请");
                    break;
                case eActionRefuseState.PartySlide:
                    reasonStr = Localization.Get("玩家正在滑梯中，无法邀请");
                    break;
                case eActionRefuseState.HawaiiSkydiving:
                    reasonStr = Localization.Get("玩家正在跳伞，无法邀请");
                    break;
                case eActionRefuseState.SceneFlighting:
                    reasonStr = Localization.Get("玩家正在飞行，无法邀请");
                    break;
            }
            return reasonStr;
        }
        /// <summary>
        /// 独立状态卡
        /// </summary>
        /// <param name="state"></param>
        public void SendEnterCurActionStateForSingle(eActionRefuseState state)
        {
            // The refuse-state value is used directly as the card ID, with no target, so the enum
            // values must match card config IDs.
            int talkItemId = (int)state;
            ReqPlayerUseAniCard((uint)talkItemId, 0);
        }

        public void SendExitCurActionStateForSingle()
        {
            // Leaving the single state is the same request as stopping any running action card.
            ReqStopAniCard();
        }
        #endregion

        #region 开心测

        /// <summary>
        /// 发送开心测结果
        /// </summary>
        /// <param name="awakeSate">开心测结果</param>

        public void SendMsgAwake(byte awakeSate)
        {
            JallaRa.GameMsg_C2S_AwakenStart msg = new JallaRa.GameMsg_C2S_AwakenStart(awakeSate);
            ClientHandle.SendAwakeSate(msg);
        }
        /// <summary>
        /// 同步开心测结果
        /// </summary>
        private void UpdateAwake(GameMsg_S2C_NotifyAwakenStart res)
        {
            // Casts the server state through int to ClothColorState, so both must share numeric
            // values.
            Messenger<uint,ClothColorState>.Broadcast ("RoomPlayerAwaken",res.roleId,(ClothColorState)(int)res.awakenSate);
        }

        #endregion


        #region pushMsg register
        /// <summary>
        /// Rebuilds the music lists first, then registers every room push handler and three
        /// Messenger listeners. RemoveMessage removes the Messenger listeners one by one, so each
        /// listener added here needs a matching removal there.
        /// </summary>
        public void RegisterMessage()
        {
            InitMusicConfig();
            #region 刷新房间内部玩家,个别方法：需要刷新精灵,需要刷新他人时间,需要刷新舞团名字

            // Equipment, VIP, spirit skill, spirit and group name pushes each update one room
            // player and refresh that player's display.
            ClientHandle.RefreshItemForOtherPlayer(RefreshItemForOther); //服装用此接口
            ClientHandle.RegisterRoleVipInfoChangedNewHandle(OnRoleVipChangedHandle); //VIP更改用此接口
            ClientHandle.RegisterNotifySpriteUsingStarSkill(OnSpriteUsingStarSkill); //更换精灵附魔技能
            ClientHandle.RegisterNotifySpriteInfo(OnChangeLeadingSprite); //更换精灵
            ClientHandle.RegisterUpdateDanceGroupName(OnUpdateDanceGroupName); //舞团改名

            #endregion

            #region 刷新匹配后进入房间信息
            ClientHandle.PushMsgMatchDanPartyPlayerSucHandle(PushMsgAutoSuc);
            #endregion

            #region 房间有人进入,自己进入房间,进出房间,房间近似信息调整

            ClientHandle.RegisterUpdateRoomRoleName(OnUpdateRoomRoleName);
            ClientHandle.RegisterUpdateRoomRoleLevel(OnUpdateRoomRoleLevel);
            // Player entry, room creation, quit and room info pushes keep CurrRoomInfo's player
            // list and settings current.
            ClientHandle.RegisterNotifyEnterPlayerHandle(NotifyEnterPlayerHandle);
            ClientHandle.RegisterCreateRoomSuc(CreateRoomSuc);
            ClientHandle.RegisterNotifyQuitRoomSucHandle(NotifyQuitRoomSucHandle);
            ClientHandle.RegisterNotifyPushQuitPlayer(NotifyQuitPlayerHandle);
            ClientHandle.RegisterNotifyChangeRoomInfoSuc(NotifyResetRoomInfoSuc);
            #endregion
            #region 房主有改变
            ClientHandle.RegisterNotifyChangeRoomHostSuc(NotifyChangeRoomHostSuc);
            #endregion
            #region 房间位置状态改变
            ClientHandle.RegisterNotifyRoomPosStateSuc(ChangeRoomPosStateSuc);
            #endregion

            #region 切歌相关及队伍颜色操作

            ClientHandle.RegisterNotifyDanceInfoSuc(NotifyChangeDanceInfoSuc);
            ClientHandle.RegisterNotifyChangeTeamTypeSuc(NotifyChangeTeamTypeSuc);
            ClientHandle.RegisterNotifyChangeRoomRoleTypeSuc(NotifyChangeRoomRoleTypeSucHandle);
            ClientHandle.RegisterNotifyChangeRoomTeamColorSuc(NotifyChangeRoomTeamColorSucHandle);
            
            #endregion

            #region 状态更改
            ClientHandle.RegisterNotifyChangeRoomRoleStateSuc(NotifyChangeRoleStateSucHandle);
            #endregion
            #region 带人进入房间
            ClientHandle.RegisterNotifyInviteeHandle(NotifyInviteeHandle);
            #endregion

            #region 玩家移动
            ClientHandle.RegisterNotifyPlayerMoveTo(NotifyPlayerMoveTo);            
            #endregion

            #region 玩家移动状态更换
            ClientHandle.RegisterNotifyChangeRoomMoveType(NotifyChangeRoleMoveTypeHandle);
            #endregion

            #region 星定排序丢星/资料改变/房间玩家准备方式 = 3

            ClientHandle.RegisterNotifyDropStar(NotifyRoomDropStarsHandle);

            #endregion

            #region 开始跳舞的许多前置
            // The normal and PVP start pushes both set up the chosen dance and the halfway-quit
            // rule before dancing begins.
            ClientHandle.RegisterNotifyDancePreparing(NotifyDancePreparingHandle);
            PVPClientHandle.RegPVPStartGame(NotifyStartGame);
            ClientHandle.RegisterNotifyPreparingProgress(NotifyOtherPreparingProgress);
            #endregion
            #region 点击准备以后进入跳舞界面,开始跳舞,跳舞第一轮投票,跳舞进度反馈        

            ClientHandle.RegisterNotifyEnterDancingScene(NotifyEnterDancingScene);
            ClientHandle.RegisterNotifyStartDancing(NotifyStartDancing);
            PVPClientHandle.RegPVPStartToDance(RegPVPStartToDance);
            ClientHandle.RegisterNotifyDancingVote(NotifyDancingVote);
            ClientHandle.RegisterNotifySyncRoundMark(NotifySyncRoundMark);
            PVPClientHandle.RegPVPRoundMarkRes(NotifyPVPSyncRoundMark);
            ClientHandle.RegisterNotifyUpdateEffect(NotifyDancingUpdateEffect);
            #endregion

            #region  跳舞的第二　三轮，以及跳舞结束情况

            // Reward, end, halfway quit and kick pushes are mostly forwarded to dance UI through
            // broadcasts.
            ClientHandle.RegisterNotifyDancingReward(NotifyDancingReward);
            ClientHandle.RegisterNotifyEndDancing(NotifyEndDancing);
            ClientHandle.RegisterNotifyQuitHalfway(NotifyQuitHalfway);
            ClientHandle.RegisterNotifyDancingKick(NotifyDancingKick);
           
            #endregion

            #region 打开行动卡
            ClientHandle.RegPushMsgRoomNotifyExecAniCard(notifyRoomExecAniCard);
            #endregion 
            #region 接收行动卡的邀请
            ClientHandle.RegPushMsgRecvAniCardInvite(notifyAniCardInvite);
            #endregion
            #region 行动卡下架
            ClientHandle.RegPushMsgRemoveAniCard(notifyStopAniCard);
            #endregion

            ClientHandle.RegisterNotifyDancingTargetResult(NotifyDancingTargetResultHandle);
            #region 星定入口注册

            ClientHandle.RegPushMsgRoomBossRoundMarkInfoHandle(notifyRoomBossRoundMarkInfoHandle);

            #endregion

            #region 交互

            ClientHandle.ResMsgObjectInterection(PushMsgResObjectInterection);

            #endregion

            #region chairman

            ClientHandle.RegNotifyChangeRoomRolePosLevelSuc(NotifyChangeRoomRolePosLevelSuc);
            ClientHandle.RegNotifyStartWeddingSuc(NotifyStartWeddingSuc);
            ClientHandle.RegNotifyStarSignBossSuc(NotifyChangeStarSignBossSuc);
            #endregion
            #region 收藏

            ClientHandle.OnSyncCollectMusic(SyncCollectMusic);

            #endregion

            #region 录制
            // These listeners let UI code feed window events into the recording busy-state logic.
            Messenger<UIFlag, bool>.AddListener("RecordShowingUIInRoom", OnRecordShowingUI);
            Messenger<bool>.AddListener("SetRecordShowingUIState", OnSetRecordShowUIState);
            #endregion
            #region 虚拟形象
            Messenger.AddListener(str_RefreshSelfPlayerInfoInRoom, OnRefreshSelfNameInRoom);
            #endregion
            #region 宝宝
            ClientHandle.RegNotifyUpdateCarriedBaby(NotifyUpdateCarriedBaby);
            #endregion
            #region 月光宝盒
            ClientHandle.RegNotifyEnterHotSpring(NotifyEnterHotSpring);
            #endregion
            #region 宝宝视角
            ClientHandle.RegNotifyChangeBabyView(NotifyChangeBabyView);
            #endregion
            #region 开心测
            ClientHandle.RegNotifyAwaken(UpdateAwake);
            #endregion
        }

        /// <summary>
        /// Push handlers are removed with one ClientHandle call; the Messenger listeners are
        /// removed individually and must match RegisterMessage.
        /// </summary>
        public void RemoveMessage()
        {
            ClientHandle.RemoveAllRoomSyncPushRegisterMsg();
            #region 其他
            Messenger<UIFlag, bool>.RemoveListener("RecordShowingUIInRoom", OnRecordShowingUI);
            Messenger<bool>.RemoveListener("SetRecordShowingUIState", OnSetRecordShowUIState);
            Messenger.RemoveListener(str_RefreshSelfPlayerInfoInRoom, OnRefreshSelfNameInRoom);
            #endregion
        }

        #endregion
        /// <summary>
        /// Copies the local role name into this player's room record and refreshes its top UI;
        /// nothing happens when the player isn't in the room list.
        /// </summary>
        private void OnRefreshSelfNameInRoom()
        {
            RoomPlayerData rrd = CurrRoomInfo.GetPlayerById(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            if (rrd != null)
            {
                rrd.roleName = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName;
                Messenger<uint>.Broadcast("RefreshOtherPlayerTopUI", rrd.roleId);
            }
        }
        /// <summary>
        /// Stores the new name for a player in the room and refreshes that player's top UI; unknown
        /// roles are ignored.
        /// </summary>
        private void OnUpdateRoomRoleName(GameMsg_S2C_UpdateRoleName msg)
        {
            RoomPlayerData rrd = CurrRoomInfo.GetPlayerById(msg.m_nRoleID);
            if (rrd != null)
            {
                rrd.roleName = msg.m_strName;
                Messenger<uint>.Broadcast("RefreshOtherPlayerTopUI", msg.m_nRoleID);
            }
        }

        /// <summary>
        /// Stores the new level for a player in the room and refreshes that player's top UI;
        /// unknown roles are ignored.
        /// </summary>
        private void OnUpdateRoomRoleLevel(GameMsg_S2C_UpdateRoleLevel msg)
        {
            RoomPlayerData rrd = CurrRoomInfo.GetPlayerById(msg.m_nRoleID);
            if (rrd != null)
            {
                rrd.roleLevel = msg.m_nLevel;
                Messenger<uint>.Broadcast("RefreshOtherPlayerTopUI", msg.m_nRoleID);
            }
        }

        //有人进入房间，包括自己
        private void NotifyEnterPlayerHandle(GameMsg_S2C_NotifyEnterPlayer msg)
        {
            // In a casual PVP team, the entering player's team color is taken from local team data
            // before the player is added, replacing the color in the message.
            if (CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo!=null)
            {
                List<CasualBattlePlayerInfo> temp = CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo.listPlayer;
                for (int i = 0, len = temp.Count; i < len; i++)
                {
                    if (temp[i].RoleID == msg.m_playerInfo.playerInfo.m_nRoleID)
                    {
                        msg.m_playerInfo.m_nTeamColor = (byte)temp[i].m_TeamColor;
                        break;
                    }
                }
            }
            // The player must be added first so the lookup below finds the record; the broadcast
            // looks the record up again.
            CurrRoomInfo.EnterPlayer(msg.m_playerInfo);
            RoomPlayerData rrd = CurrRoomInfo.GetPlayerById(msg.m_playerInfo.playerInfo.m_nRoleID);
            //进入时处理一次免滑梯
            if (rrd.IsUseSpriteSkill(eSpiritSkillType.SpiritMount))
            {
                // A mount skill makes the player enter riding the sprite.
                rrd.moveType = RoomRoleMoveType.Sprite;
            }
            else if (!rrd.IsUseSpriteSkill(eSpiritSkillType.Avatar))
            {
                // Without mount or avatar skill, an equipped item whose config has f_Type1 0 and
                // f_Type2 25 makes the player enter driving; the first match stops the scan.
                bool hasVec = false;
                for (int i = 0; i < rrd.equipIdList.Count; i++)
                {
                    Item_t_item v = Config_t_item.Singleton.GetConfig(rrd.equipIdList[i]);

                    if (v != null && v.f_Type1 == 0 && v.f_Type2 == 25)
                    {
                        hasVec = true;
                        break;
                    }
                }
                
                if (hasVec)
                {
                    rrd.moveType = RoomRoleMoveType.DriveCar;
                }
            }
            Messenger<RoomPlayerData>.Broadcast(ClientRoom.str_NotifyEnterPlayer, CurrRoomInfo.GetPlayerById(msg.m_playerInfo.playerInfo.m_nRoleID));
        }

        /// <summary>
        /// 发送请求踢人
        /// </summary>
        /// <param name="pos"></param>
        public void SendMsgKickPlayer(short pos)
        {
            // Kicks by seat position; success arrives as a quit-player push, and only failure is
            // handled here.
            GameMsg_C2S_KickPlayer msg = new GameMsg_C2S_KickPlayer();
            msg.m_nPos = pos;
            ClientHandle.SendMsgKickPlayer(msg, KickPlayerFail);
        }

        private void KickPlayerFail(GameMsg_S2C_KickPlayerFail msg)
        {
            Messenger<EKickPlayerRes>.Broadcast(str_CallbackKickPlayerFail, msg.m_nError);
        }

        /// <summary>
        /// 玩家退出
        /// </summary>
        /// <param name="msg"></param>
        private void NotifyQuitPlayerHandle(GameMsg_S2C_NotifyQuitePlayer msg)
        {
            bool isHost = false;
            //先判断掉线是不是主机，否则会导致身份判断错误
            RoomPlayerData rpd = CurrRoomInfo.GetPlayerByPos(msg.m_nPlayerPos);
            if (rpd != null)
            {
                if (rpd.isHost)
                {
                    isHost = true;
                }
            }
            // QuitPlayer returns the removed player's role ID, which is broadcast after any host
            // handover.
            uint roleID = CurrRoomInfo.QuitPlayer(msg.m_nPlayerPos);
            if (isHost)
            {
                //在角色退出后再进行房主转让
                CurrRoomInfo.ReassignHost(msg.m_nHostPos, (RoleRoomState)msg.m_nHostState, msg.m_strPassword);
                // Host change listeners are told only when the leaving player was host.
                Messenger.Broadcast(str_NotifyChangeRoomHostSucHandle);
            }
            Messenger<uint>.Broadcast(str_NotifyQuitPlayerSuc, roleID);
        }
        #region 变换身份
        /// <summary>
        /// 转换身份
        /// </summary>
        /// <param name="isDancer"></param>
        public void SendMsgChangeRoomRoleType(bool isDancer)
        {
            // The wait indicator is hidden by the failure handler or, for the requester, by the
            // success push.
            UIMessageMgr.ShowMsgWait(true, "");
            GameMsg_C2S_ChangeRoomRoleType msg = new GameMsg_C2S_ChangeRoomRoleType();
            msg.m_bDancer = isDancer;
            ClientHandle.SendMsgChangeRoomRoleType(msg, ChangeRoomRoleTypeFail);
        }

        private void ChangeRoomRoleTypeFail(GameMsg_S2C_ChangeRoomRoleTypeFail msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            Messenger<bool, EChangeRoomRoleTypeRes>.Broadcast(str_CallbackChangeRoleTypeRes, true, msg.m_nError);
        }

        private void NotifyChangeRoomRoleTypeSucHandle(GameMsg_S2C_ChangeRoomRoleTypeSuc msg)
        {
            // The requester is found by old position, read before ChangeRoleType moves the record
            // to the new one.
            bool isMySelf = currRoomInfo.meInfo.rolePos == msg.m_nOldPos;
            if (isMySelf)
            {
                UIMessageMgr.ShowMsgWait(false, "");
            }

            CurrRoomInfo.ChangeRoleType(msg.m_nNewPos, msg.m_nOldPos, msg.m_nRoomRoleState, msg.m_nRoomTeamColor);
            // The success event goes to every client, with isMySelf telling listeners whether the
            // change was their own.
            Messenger<bool, EChangeRoomRoleTypeRes>.Broadcast(str_CallbackChangeRoleTypeRes, isMySelf,
                                              EChangeRoomRoleTypeRes.EChangeRoomRoleTypeRes_Success);
        }
        #endregion
        #region 玩家改变状态
        /// <summary>
        /// 自己主动改变我自己的角色状态
        /// </summary>
        /// <param name="newState"></param>
        public void SendMsgChangeRoleState(RoleRoomState newState)
        {
            // The flag lets the next success push report back to the caller; the first success
            // push clears it, even one for another player.
            isChangeRoleState = true;
            GameMsg_C2S_ChangeRoomRoleState msg = new GameMsg_C2S_ChangeRoomRoleState();
            msg.m_nNewState = (ERoomRoleState)newState;
            ClientHandle.SendMsgChangeRoomRoleState(msg, ChangeRoleStateFailHandle);
        }

        private void NotifyChangeRoleStateSucHandle(GameMsg_S2C_ChangeRoomRoleStateSuc msg)
        {
            // Every client applies the new state and refreshes seats; the result event fires only
            // when this client had a request pending.
            CurrRoomInfo.ChangeRoomOtherRoleState(msg.m_nRolePos, (RoleRoomState)msg.m_nNewState);
            Messenger.Broadcast(str_RefreshRoomPosStatus);
            if (isChangeRoleState)
            {
                isChangeRoleState = false;
                Messenger<EChangeRoomRoleStateRes>.Broadcast(str_CallbackChangeRoleStateRes,
                                                 EChangeRoomRoleStateRes.EChangeRoomRoleStateRes_Success);
            }
        }

        private void ChangeRoleStateFailHandle(GameMsg_S2C_ChangeRoomRoleStateFail msg)
        {
            Messenger<EChangeRoomRoleStateRes>.Broadcast(str_CallbackChangeRoleStateRes, msg.m_nError);
        }
        #endregion

        /// <summary>
        /// 当玩家再房间中移动的时候被触发
        /// </summary>
        /// <param name="ntf"></param>
        private void NotifyPlayerMoveTo(GameMsg_S2C_PlayerMoveTo ntf)
        {
            // The stored position is updated when the player is known, but the move broadcast goes
            // out even for an unknown role.
            if (CurrRoomInfo != null)
            {
                RoomPlayerData tempData = CurrRoomInfo.GetPlayerById(ntf.m_nRoleID);
                if (tempData != null)
                {
                    tempData.spwanPosition = new Vector3(ntf.m_fPosX, ntf.m_fPosY, ntf.m_fPosZ);
                }
            }
            Messenger<uint, Vector3>.Broadcast("RoomPlayerMove", ntf.m_nRoleID,new Vector3(ntf.m_fPosX, ntf.m_fPosY, ntf.m_fPosZ));
        }

        /// <summary>
        /// Records the new position locally before sending, so later reads such as flight
        /// broadcasts use it without waiting for the server.
        /// </summary>
        public void ReqPlayerMoveTo(Vector3 pos)
        {
            GameMsg_C2S_PlayerMoveTo msg = new GameMsg_C2S_PlayerMoveTo();
            msg.m_fPosX = pos.x;
            msg.m_fPosY = pos.y;
            msg.m_fPosZ = pos.z;
            if (CurrRoomInfo != null)
            {
                RoomPlayerData tempData = CurrRoomInfo.meInfo;
                if (tempData != null)
                {
                    tempData.spwanPosition = pos;
                }
            }
            ClientHandle.SendMsgPlayerMoveTo(msg);
        }

        public void SendMsgChangeRoleMoveType(RoomRoleMoveType type)
        {
            // Vector3.zero means no position update.
            SendMsgChangeRoleMoveType(type, Vector3.zero);
        }
        public void SendMsgChangeRoleMoveType(RoomRoleMoveType type, Vector3 pos)
        {
            // Zero is the no-move marker, so a real move to the exact origin isn't sent.
            if (!pos.Equals(Vector3.zero))
            {
                ReqPlayerMoveTo(pos);
            }
            GameMsg_C2S_ChangeRoomMoveType msg = new GameMsg_C2S_ChangeRoomMoveType();
            msg.m_nMoveType = type;
            // The local move type is set at once, before any server reply, and baby and action UI
            // are told right away.
            currRoomInfo.meInfo.moveType = type;
            ClientHandle.SendMsgChangeRoomMoveType(msg);
            Messenger<RoomRoleMoveType>.Broadcast("OnChangeLocalBabyMoveType", type);
            Messenger.Broadcast("RefreshPlayerActionState");
        }

        /// <summary>
        /// Broadcasts after SendMsgChangeRoleMoveType has stored the new type, so IsFlight is read
        /// for the new state.
        /// </summary>
        public void ChangeFlightState(RoomRoleMoveType type, Vector3 pos)
        {
            SendMsgChangeRoleMoveType(type, pos);
            Messenger<bool, Vector3>.Broadcast(ClientRoom.str_ChangeSelfFlightState, CurrRoomInfo.meInfo.IsFlight, pos);
        }
        
        /// <summary>
        /// Flight puts the player into the single SceneFlighting action state. Drive-flight,
        /// sprite-flight, and car or sprite riding while not flying leave the action state
        /// unchanged. Every other type ends it.
        /// </summary>
        private void CheckCurMoveTypeIsSingle(RoomRoleMoveType type)
        {
            if (type == RoomRoleMoveType.Flight)
            {
                SendEnterCurActionStateForSingle(eActionRefuseState.SceneFlighting);//不能带人
            }
            else if (type == RoomRoleMoveType.DriveFlight)
            {

            }
            else if (type == RoomRoleMoveType.SpriteFlight)
            {

            }
            else if (type == RoomRoleMoveType.DriveCar && currRoomInfo.meInfo.IsFlight == false)
            {

            }
            else if (type == RoomRoleMoveType.Sprite && currRoomInfo.meInfo.IsFlight == false)
            {

            }
            else
            {
                SendExitCurActionStateForSingle();
            }
        }

        /// <summary>
        /// Compares the stored move type with the new one before overwriting. Leaving a flight type
        /// gives state 1 and a false flight broadcast; entering one gives 2 and a true broadcast,
        /// both with the last known position. Other changes are sent as ride status unless the
        /// player runs an action card.
        /// </summary>
        private void NotifyChangeRoleMoveTypeHandle(GameMsg_S2C_ChangeRoomMoveType msg) 
        {
            RoomPlayerData rpd = currRoomInfo.GetPlayerById (msg.m_nRoleID);

            if (rpd != null) {
                byte flightState = 0;
                if (RoomCommonDef.IsFlightMoveType (rpd.moveType) && !RoomCommonDef.IsFlightMoveType (msg.m_nMoveType)) {
                    flightState = 1;
                } else if (!RoomCommonDef.IsFlightMoveType (rpd.moveType) && RoomCommonDef.IsFlightMoveType (msg.m_nMoveType)) {
                    flightState = 2;
                }
                rpd.moveType = msg.m_nMoveType;
                if (flightState == 1) {
                    Messenger<uint, bool, Vector3>.Broadcast (ClientRoom.str_ChangeOtherFlightState, msg.m_nRoleID, false, rpd.spwanPosition);
                } else if (flightState == 2) {
                    Messenger<uint, bool, Vector3>.Broadcast (ClientRoom.str_ChangeOtherFlightState, msg.m_nRoleID, true, rpd.spwanPosition);
                }
                else
                {
                    if (!CurrRoomInfo.IsUseAnimCard(msg.m_nRoleID))
                    {
                        Messenger<uint,RoomRoleMoveType>.Broadcast("RoomRemotePlayerRideStatusChange", msg.m_nRoleID, rpd.moveType);
                    }
                }
            }
        }

        #region 房间相关接口
        #region 房间列表
        /// <summary>
        /// 请求房间列表
        /// </summary>
        /// <param name="isAll">全部房间与否</param>
        /// <param name="page">页码</param>
        public void SendMsgGetRoomList(bool isAll, int extend,ushort page)
        {            
            // Page and extend are passed through unchanged; GetRoomListHandle handles the reply.
            GameMsg_C2S_GetRoomList msg = new GameMsg_C2S_GetRoomList();
            msg.m_bAll = isAll;
            msg.m_nPage = page;
            msg.m_nExtend = extend;
            ClientHandle.SendMsgGetRoomList(msg, GetRoomListHandle);
        }

        private void GetRoomListHandle(GameMsg_S2C_GetRoomListRes msg)
        {
            m_RoomBriefInfoList = msg.m_RoomInfoList;
            Messenger<GameMsg_S2C_GetRoomListRes>.Broadcast(m_StringResponceQuestLobby, msg);
        }

        private bool isEnterLobby = false;
        /// <summary>
        /// 进入房间列表
        /// </summary>
        public void SendMsgEnterLobby(CreateRoomType type)
        {
            // Marks lobby entry so SendMsgExitLobby sends an exit only after an entry.
            isEnterLobby = true;
            GameMsg_C2S_EnterLobby msg=new GameMsg_C2S_EnterLobby();
            msg.m_nRoomType=(ERoomType)type;
            CSingletonBase<CClientCore>.Singleton.SendMsgEnterLobby(msg);            
        }
        /// <summary>
        /// 退出房间列表
        /// </summary>
        public void SendMsgExitLobby()
        {
            // Exit is sent only after an entry and while not in a room; otherwise the lobby flag
            // stays set.
            if (isEnterLobby)
            {
                if (CurrRoomInfo == null || !CurrRoomInfo.isInRoom)
                {
                    isEnterLobby = false;
                    GameMsg_C2S_ExitLobby msg = new GameMsg_C2S_ExitLobby();
                    CSingletonBase<CClientCore>.Singleton.SendMsgExitLobby(msg);
                }
            }
        }
        #endregion 房间列表
        #region 创建房间
        /// <summary>
        /// 请求创建房间
        /// </summary>
        /// <param name="msg"></param>
        public void SendMsgCreateRoom(GameMsg_C2S_CreateRoom msg)
        {
            // Success and failure go to CreateRoomSucHandle and CreateRoomFailedHandle, shared
            // with other ways of entering a room.
            ClientHandle.SendMsgCreateRoom(msg, CreateRoomSucHandle, CreateRoomFailedHandle);
        }

        /// <summary>
        /// Common landing point for create, enter, switch, quick enter and trace replies. It clears
        /// per-room world state and loads the room info. For room types other than 9 it restores
        /// sprite or vehicle movement. It broadcasts success unless a home flow has cached its
        /// message.
        /// </summary>
        public void CreateRoomSucHandle(GameMsg_S2C_CreateRoomSuc msg)
        {
            CSingleton<ClientSpirit>.Singleton.ClearSpiritPointData();
            CSingleton<ClientWorld>.Singleton.ClearFireworkRefreshPoint();
            CSingleton<ClientWorld>.Singleton.ClearnTaikoDancerPos();
            CurrRoomInfo.Serialize(msg.m_RoomInfo);
            //切换、加入时切换到有效的站立状态。
            if (msg.m_RoomInfo.m_nType != 9)
            {
                // A mount skill wins over a vehicle; a vehicle is used only when the avatar skill
                // isn't active.
                if (CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.SpiritMount))
                {
                    SendMsgChangeRoleMoveType(RoomRoleMoveType.Sprite);
                }
                else if (CSingleton<ClientItem>.Singleton.IsEquipCurrTypeEquip(ItemCloth_3rdType.Vehicle) && !CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.Avatar))
                {
                    SendMsgChangeRoleMoveType(RoomRoleMoveType.DriveCar);
                }
            }

            //家园进入时，Msg赋值给homeRomm
            if (this.homeRommMsg == null)
            {
                // Home flows set homeRommMsg before calling this method and broadcast from their
                // result callback, once the home data is loaded.
                Messenger<GameMsg_S2C_CreateRoomSuc>.Broadcast(ClientRoom.m_StringCallBackCreateRoomSuc, msg);
            }
        }

        /// <summary>
        /// 创建房间失败
        /// </summary>
        /// <param name="msg"></param>
        public void CreateRoomFailedHandle(GameMsg_S2C_CreateRoomFail msg)
        {
            Messenger<ECreateRoomRes>.Broadcast(str_CallbackCreateRoomFail, msg.m_nError);
        }

        #region 进入家园舞室

        /// <summary>
        /// 创建家园研舞室
        /// </summary>
        public void SendCreateHomeWaitRoom(GameMsg_C2S_CreateHomeDanceRoom msg)
        {
            // The first callback caches the room message and runs CreateRoomSucHandle, which then
            // skips the broadcast. The result callback fills CurHomeInfo and broadcasts the cached
            // message on success, or the failure code, then clears the cache. If the result came
            // first, the cache would be null and no success broadcast would be made.
            UIMessageMgr.ShowMsgWait(true, "");
            ClientHandle.SendCreateHomeWaitRoom(
                backinfo =>
                {
                    homeRommMsg = backinfo;
                    CreateRoomSucHandle(backinfo);
                    //进入成功后，直接置空
                    CGameClient.Singleton.roomProcesser.createRoomSucCallback = null;
                },
                msg,
                res =>
                {
                    UIMessageMgr.ShowMsgWait(false, "");
                    if (res.erroCode == ECreateRoomRes.ECreateRoomRes_Success)
                    {
                        if (homeRommMsg != null)
                        {
                            CSingleton<ClientCourtyard>.Singleton.CurHomeInfo = new HomeInfo();
                            CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nLevel = res.m_HomeLevel;
                            CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapRoom = res.homrRoom;
                            CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFurniture = res.furnitures;
                            Messenger<GameMsg_S2C_CreateRoomSuc>.Broadcast(m_StringCallBackCreateRoomSuc, homeRommMsg);
                        }
                    }
                    else
                    {
                        Messenger<ECreateRoomRes>.Broadcast(str_CallbackCreateRoomFail, res.erroCode);
                    }
                    homeRommMsg = null;
                });
        }


        #endregion 进入家园舞室

        #endregion 创建房间
        #region 进入房间
        /// <summary>
        /// 发送进入房间
        /// </summary>
        public void SendMsgEnterRoom(uint roomId, string pwd)
        {
            GameMsg_C2S_EnterRoom msg = new GameMsg_C2S_EnterRoom();
            msg.m_nRoomID = roomId;
            msg.m_strRoomPwd = pwd;
            ClientHandle.SendMsgEnterRoom(msg, CreateRoomSucHandle, EnterRoomFailHandle);
        }

        public void EnterRoomFailHandle(GameMsg_S2C_EnterRoomFail msg)
        {
            Messenger<EEnterRoomRes>.Broadcast(str_CallbackEnterRoomFail, msg.m_nError);
        }

        #region 进入家园
        /// <summary>
        /// 进入家园研舞室
        /// </summary>
        public void SendMsgEnterHomeRoom(uint roomId, uint roleId, string pwd)
        {
            // Same two-step pattern as home creation, but CurHomeInfo is filled on success even
            // when no room message was cached, and early failures go to EnterRoomFailHandle.
            GameMsg_C2S_EnterHomeDanceRoom broadCastMsg = new GameMsg_C2S_EnterHomeDanceRoom();
            broadCastMsg.roomId = roomId;
            broadCastMsg.roleId = roleId;
            broadCastMsg.password = pwd;

            ClientHandle.SendEnterHomeWaitRoom(
                enterHomeBack =>
                {
                    homeRommMsg = enterHomeBack;
                    CreateRoomSucHandle(enterHomeBack);
                },
                broadCastMsg,
                res =>
                {
                    if (res.errorCode == EEnterRoomRes.EEnterRoomRes_Success)
                    {
                    CSingleton<ClientCourtyard>.Singleton.CurHomeInfo = new HomeInfo ();
                        CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nLevel = res.m_HomeLevel;
                        CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapRoom = res.m_rRoomInfo;
                        CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFurniture = res.furnitures;
                        if (homeRommMsg != null)
                        {
                            Messenger<GameMsg_S2C_CreateRoomSuc>.Broadcast(m_StringCallBackCreateRoomSuc, homeRommMsg);
                        }
                    }
                    else
                    {
                        Messenger<EEnterRoomRes>.Broadcast(str_CallbackEnterRoomFail, res.errorCode);
                    }
                    homeRommMsg = null;

                },
                EnterRoomFailHandle);
        }
        /// <summary>
        /// 解散舞室
        /// </summary>
        public void DissHomeDanceRoom()
        {
            // Sends the disband request without a reply handler.
            GameMsg_C2S_DissHomeDdanceRoom msg=new GameMsg_C2S_DissHomeDdanceRoom();
            ClientHandle.SendDissHomeWaitRoom(msg);
        }

        #endregion 进入家园

        /// <summary>
        /// Push handler for room creation. A DanceBall room is broadcast directly. A PVP room adds
        /// each listed player with the team color from casual battle data. Other room types are
        /// ignored here.
        /// </summary>
        private void CreateRoomSuc(GameMsg_S2C_CreateRoomSuc msg)
        {
            CreateRoomType type = (CreateRoomType) msg.m_RoomInfo.m_nType;
            switch (type)
            {
                case CreateRoomType.DanceBall:
                    Messenger<GameMsg_S2C_CreateRoomSuc>.Broadcast(m_StringCallBackCreateRoomSuc, msg);
                    break;
                case CreateRoomType.PVP:
                    for (int i = 0, len = msg.m_RoomInfo.m_listPlayer.Count; i < len; i++)
                    {
                        CasualBattlePlayerInfo temp = CSingleton<ClientCasualBattle>.Singleton.GetRoleInfo(msg.m_RoomInfo.m_listPlayer[i].playerInfo.m_nRoleID);
                        msg.m_RoomInfo.m_listPlayer[i].m_nTeamColor = (byte)temp.m_TeamColor;
                        CurrRoomInfo.EnterPlayer(msg.m_RoomInfo.m_listPlayer[i]);
                    }
                    break;
            }
        }
        #endregion
        #region 快速进入房间
        public void SendMsgQuickEnterRoom()
        {
            GameMsg_C2S_QuickEnterRoom msg = new GameMsg_C2S_QuickEnterRoom();
            ClientHandle.SendMsgQuickEnterRoom(msg,
                                       enterHomeBack =>
                                       {
                                           // Only room type 8 is cached as a home room, so its
                                           // success broadcast waits for the home result callback;
                                           // other rooms broadcast inside CreateRoomSucHandle.
                                           if (enterHomeBack.m_RoomInfo.m_nType == 8)
                                           {
                                               homeRommMsg = enterHomeBack;
                                           }
                                           CreateRoomSucHandle(enterHomeBack);
                                       }, QuickEnterRoomFailHandle,
                                       res =>
                                       {
                                           if (res.errorCode == EEnterRoomRes.EEnterRoomRes_Success)
                                           {
                                            CSingleton<ClientCourtyard>.Singleton.CurHomeInfo = new HomeInfo ();
                                               CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nLevel = res.m_HomeLevel;
                                               CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapRoom = res.m_rRoomInfo;
                                               CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFurniture = res.furnitures;
                                               if (homeRommMsg != null)
                                               {
                                                   Messenger<GameMsg_S2C_CreateRoomSuc>.Broadcast(m_StringCallBackCreateRoomSuc, homeRommMsg);
                                               }
                                           }
                                           else
                                           {
                                               Messenger<EEnterRoomRes>.Broadcast(str_CallbackEnterRoomFail, res.errorCode);
                                           }
                                           homeRommMsg = null;
                                       });
        }

        public void QuickEnterRoomFailHandle(GameMsg_S2C_QuickEnterRoomFail msg)
        {
            Messenger<EQuickEnterRoomRes>.Broadcast(str_CallbackQuickEnterRoomFail, msg.m_nError);
        }
        #endregion
        #region 切换房间
        /// <summary>
        /// 发送切换房间
        /// </summary>
        /// <param name="roomID"></param>
        public void SendMsgSwitchRoom(uint roomID)
        {
            GameMsg_C2S_SwitchRoom msg = new GameMsg_C2S_SwitchRoom();
            msg.m_nRoomID = roomID;
            ClientHandle.SendMsgSwitchRoom(msg, CreateRoomSucHandle, SwitchRoomFailHandle);
        }


        private void SwitchRoomFailHandle(GameMsg_S2C_SwitchRoomFail msg)
        {
            Messenger<uint>.Broadcast(str_CallbackSwitchRoomFail, msg.m_nMsgCode);
        }

        #endregion
        #region 修改房间信息
        /// <summary>
        /// 发送修改房间名
        /// </summary>        
        public void SendMsgResetRoomInfo(string roomName, string pwd)
        {
            // Sends name and password together; the success push stores both plus the has-password
            // flag.
            GameMsg_C2S_ChangeRoomInfo msg = new GameMsg_C2S_ChangeRoomInfo();
            msg.m_strRoomName = roomName;
            msg.m_strRoomPwd = pwd;          
            ClientHandle.SendMsgChangeRoomInfo(msg, ResetRoomInfoFail);
        }

        private void NotifyResetRoomInfoSuc(GameMsg_S2C_ChangeRoomInfoSuc msg)
        {
            CurrRoomInfo.roomName = msg.m_strRoomName;
            CurrRoomInfo.roomPwd = msg.m_strRoomPwd;
            CurrRoomInfo.roomHasPwd=msg.m_bHasPwd;            
            Messenger.Broadcast("NotifyRoomNameAndPWd");
        }

        private void ResetRoomInfoFail(GameMsg_S2C_ChangeRoomInfoFail msg)
        {
            Messenger<EChangeRoomInfoRes>.Broadcast(str_CallbackChangeRoomInfoFail, msg.m_nError);
        }
        #endregion

        #region 变更房主
        public void SendMsgChangeRoomHost(short newHostPos)
        {
            GameMsg_C2S_ChangeRoomHost msg = new GameMsg_C2S_ChangeRoomHost();
            msg.m_nNewHostPos = newHostPos;
            ClientHandle.SendMsgChangeRoomHost(msg, ChangeRoomHostFail);
        }

        private void NotifyChangeRoomHostSuc(GameMsg_S2C_ChangeRoomHostSuc msg)
        {
            // A new host state of None skips the handover and its seat refresh, but the generic
            // host-change event is still broadcast.
            if (msg != null && msg.m_nNewHostState != (byte) RoleRoomState.None)
            {
                // The new host is set before the old one is dismissed.
                CurrRoomInfo.ReassignHost(msg.m_nNewHostPos, (RoleRoomState) msg.m_nNewHostState,msg.m_strPassword);
                CurrRoomInfo.DismissOldHost(msg.m_nOldHostPos,(RoleRoomState)msg.m_nOldHostState);
                Messenger.Broadcast(m_PromoteHost);                
                Messenger.Broadcast(str_RefreshRoomPosStatus);
            }
            Messenger.Broadcast(str_NotifyChangeRoomHostSucHandle);
        }

        private void ChangeRoomHostFail(GameMsg_S2C_ChangeRoomHostFail msg)
        {
            Messenger<EChangeRoomHostRes>.Broadcast(str_CallbackChangeRoomHostFail, msg.m_nError);
        }
        #endregion
        #region 房间位置开关设置

        /// <summary>
        /// The wait indicator is hidden right after sending; the success push and failure reply
        /// hide it again.
        /// </summary>
        public void SendMsgChangeRoomPosState(short pos, bool isOpen)
        {
            GameMsg_C2S_ChangeRoomPosState msg = new GameMsg_C2S_ChangeRoomPosState();
            msg.m_nPos = pos;
            msg.m_bOpen = isOpen;            
            ClientHandle.SendMsgChangeRoomPosState(msg,ChangeRoomPosStateFail);
            UIMessageMgr.ShowMsgWait(false, "");
        }

        private void ChangeRoomPosStateFail(GameMsg_S2C_ChangeRoomPosStateFail msg)
        {
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nError.ToString()));
            UIMessageMgr.ShowMsgWait(false, "");
        }

        private void ChangeRoomPosStateSuc(GameMsg_S2C_ChangeRoomPosStateSuc msg)
        {
            // Maps the open flag to Open or Close on that seat, then refreshes seat UI.
            CurrRoomInfo.ChangeRoomPosState(msg.m_nPos, msg.m_bOpen ? RoomPosState.Open : RoomPosState.Close);
            Messenger.Broadcast(str_RefreshRoomPosStatus);
            UIMessageMgr.ShowMsgWait(false, "");
        }
        #endregion
        #region 退出房间
        /// <summary>
        /// 退出房间
        /// </summary>
        public void SendMsgQuitRoom()
        {
            // The wait indicator is hidden by QuitRoomFailed or, for quit type 0, by the success
            // push.
            UIMessageMgr.ShowMsgWait(true, "");
            GameMsg_C2S_QuitRoom msg = new GameMsg_C2S_QuitRoom();
            ClientHandle.SendMsgQuitRoom(msg, QuitRoomFailed);
        }

        /// <summary>
        /// 祭坛里面跳转的逻辑
        /// </summary>
        /// <param name="musicMode"></param>
        /// <param name="id"></param>
        /// <param name="level"></param>
        public void SacrificeJump(byte musicMode, uint id, int level)
        {
            // Saved first because the flow may quit and create a room before the song is applied.
            // In a waiting room the song is set right there; in any other room the player quits
            // and continues once world UI has loaded; with no room a new one is created at once.
            m_currentMusicMode = musicMode;
            m_musicID = id;
            m_musicLevel = level;
            Room.RoomBase room = AppInterface.RoomModule.GetRoom();
            if (room != null)
            {
                if (room.EModel == Room.eRoomModel.Waite)
                {
                    SacrificeRealCreateRoomBack(null);
                }
                else
                {
                    SendMsgQuitRoom();
                    Messenger.AddListener("LoadWorldUIComplete", SacrificeRealJumpTo);
                }
            }
            else
            {
                SacrificeRealJumpTo();
            }
        }

        private void SacrificeRealJumpTo()
        {
            // Removed at the start so the jump runs once even when reached through the listener.
            Messenger.RemoveListener("LoadWorldUIComplete", SacrificeRealJumpTo);
            UIMessageMgr.ShowLoadingWnd(1.0f);
            Modules.UI.UIManager.ShowUISync(Modules.UI.UIFlag.ui_select_room);
            CreateRoomType createType = CreateRoomType.Normal;
            ERoomTeamType teamType = ERoomTeamType.ERoomTeamType_None;
            string roomName = Localization.Get("CreateRoom_DefaultName");
            GameMsg_C2S_CreateRoom msg = new GameMsg_C2S_CreateRoom();
            msg.m_info = new CreateRoomInfo();
            msg.m_info.m_strName = roomName;
            msg.m_info.m_strPassword = "";
            // Uses the scene of the first room data entry of type 1.
            msg.m_info.m_nScene =  (int)Config_t_scene.Singleton.GetRoomDatasByType(1)[0].f_SceneID;
            // createType is fixed to Normal above, so the Normal branch fills team type None and
            // the saved music mode.
            if (createType == CreateRoomType.StarSignRoom)
            {
                msg.m_info.m_nExtend = 0;
            }
            else if (createType == CreateRoomType.Normal||createType==CreateRoomType.DanceCompanyWar)
            {
                msg.m_info.m_nExtend = 0;
                msg.m_info.m_nTeamType = (byte) teamType;
                msg.m_info.m_nMusicMode = m_currentMusicMode;
            }
            IsEnterMarryRoom = false;
            UIMessageMgr.ShowMsgWait(true, "");
            SendMsgCreateRoom(msg);
            // SacrificeRealCreateRoomBack continues the flow when the create-success event is
            // broadcast.
            Messenger<GameMsg_S2C_CreateRoomSuc>.AddListener(m_StringCallBackCreateRoomSuc, SacrificeRealCreateRoomBack);
        }

        private void SacrificeRealCreateRoomBack(GameMsg_S2C_CreateRoomSuc msg)
        {
            // Removes itself first so later room creations don't rerun the flow; msg is null when
            // called from SacrificeJump.
            Messenger<GameMsg_S2C_CreateRoomSuc>.RemoveListener(m_StringCallBackCreateRoomSuc, SacrificeRealCreateRoomBack);
            GameDefine.Mono.StopCoroutine("DelaySetRoomInfo");
            GameDefine.Mono.StartCoroutine(DelaySetRoomInfo());
        }

        /// <summary>
        /// 等待房间界面打开后设置歌曲
        /// </summary>
        private IEnumerator DelaySetRoomInfo()
        {
            // Checks once per frame until the waiting-room window exists, then waits one more
            // second before changing the song.
            while (Modules.UI.UIManager.GetUIWnd(Modules.UI.UIFlag.ui_waite_room) == null)
            {
                yield return null;
            }
            yield return new WaitForSeconds(1f);
            // Sets the settings-window song before sending, so the success push keeps the new song
            // instead of treating the room as random.
            songIdOnSetWnd = m_musicID;
            DanceInfo info = new DanceInfo();
            info.m_nMusicID = m_musicID;
            info.m_nMusicLevel = (byte)m_musicLevel;
            info.m_nMusicMode = m_currentMusicMode;
            info.m_nScene = 0;
            info.m_nReverseKey = 0;
            SendMsgChangeMusic(info, ERoomTeamType.ERoomTeamType_None);
        }

        private void NotifyQuitRoomSucHandle(GameMsg_S2C_QuitRoomSuc msg)
        {
            // Only quit type 0 hides the wait indicator.
            if (msg.m_nQuitType == 0)
            {
                UIMessageMgr.ShowMsgWait(false, "");
            }
            // Room state is cleared before listeners run, and home info is dropped after them.
            CurrRoomInfo.QuitRoom();
            Messenger<GameMsg_S2C_QuitRoomSuc>.Broadcast(str_NotifyQuitRoomSucHandle, msg);
            Messenger.Broadcast("ResetCamState");
            CSingleton<ClientCourtyard>.Singleton.CurHomeInfo = null;
        }

        public void QuitRoomFailed(GameMsg_S2C_QuitRoomFail msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            Messenger<EQuitRoomRes>.Broadcast(str_CallbackQuitRoomFail, msg.m_nError);
        }

        public MusicSortType SortType
        {
            get { return sortType; }
            set
            {
                sortType = value;
            }
        }

        /// <summary>
        /// 设计的时候获取着都啥
        /// </summary>
        public string sortName { get; set; }

        /// <summary>
        /// 歌曲列表
        /// </summary>
        public List<UI_Cell_SongItem> SongItemList
        {
            get { return songItemList; }
        }

        /// <summary>
        /// 添加项
        /// </summary>
        /// <param name="item"></param>
        public void AddAllSong(UI_Cell_SongItem item)
        {
            // The Contains check keeps each cell in the list only once.
            if (!songItemList.Contains(item))
            {
                songItemList.Add(item);
            }
        }

        /// <summary>
        /// 回调，节点加载音频按钮资源
        /// </summary>
        private void SaveListeningTestAudionRes(AudioAssetItem item)
        {
            // Null results from the audio loader are skipped.
            if (item != null)
            {
                listSetRoomAudionAsset.Add(item);
            }
        }

        /// <summary>
        /// 退出房间的时候被调用，清理掉音频
        /// </summary>
        public void ClearListeningTestAudionRes()
        {
            // While background music plays, preview assets with its name are kept so the playing
            // track isn't released; otherwise every preview asset is released. The list is emptied
            // either way.
            if (CSingleton<ClientMusicPlayer>.Singleton.CurrBGAudioAssetItem != null)
            {
                for (int i = 0, len = listSetRoomAudionAsset.Count; i < len; i++)
                {
                    if (CSingleton<ClientMusicPlayer>.Singleton.CurrBGAudioAssetItem.Name != listSetRoomAudionAsset[i].Name)
                    {
                        AudioManager.ClearSongSource(listSetRoomAudionAsset[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < listSetRoomAudionAsset.Count; i++)
                {
                    AudioManager.ClearSongSource(listSetRoomAudionAsset[i]);
                }
            }
            listSetRoomAudionAsset.Clear();
        }

        /// <summary>
        /// 点击选择歌曲按钮----》播放改节点的音乐
        /// </summary>
        public void PlaySelectSong()
        {
            // Stops the current background music first; an unknown song ID leaves it silent.
            AudioManager.Stop(eAudioChannel.BGM);
            Item_t_music musicC = Config_t_music.Singleton.GetConfigById(songIdOnSetWnd);
            if (musicC != null)
            {
                AudioManager.PlayAudio(musicC.f_Resources, eAudioChannel.BGM, SaveListeningTestAudionRes);
            }
        }
        #region 预设歌曲数据

        public bool CheckContainSongDataByID(uint Id)
        {
            // Reads through the singleton rather than this instance; entries without music config
            // are skipped.
            if (CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData != null)
            {
                var tempList = CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData;
                for (int i = 0, length = tempList.Count; i < length; i++)
                {
                    if (tempList[i].musicConfig != null && tempList[i].musicConfig.f_MusicId == Id)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #endregion

        /// <summary>
        /// Resets statics, empties every cached list including all music lists, leaves the room,
        /// and clears collection and pending dance-info state. The music lists stay empty until
        /// InitMusicConfig runs again.
        /// </summary>
        public void ClearData()
        {
            selectDanceMode = Dance.eDanceGameMode.Bubble;
            selectSceneId = 0;
            if (m_RoomBriefInfoList != null)
            {
                m_RoomBriefInfoList.Clear();
            }
            if (songItemList != null)
            {
                songItemList.Clear();
            }
            if (m_AllMusicList != null)
            {
                m_AllMusicList.Clear();
            }
            if (m_ChineseMusicList != null)
            {
                m_ChineseMusicList.Clear();
            }
            if (m_JKMusicList != null)
            {
                m_JKMusicList.Clear();
            }
            if (m_EAMusicList != null)
            {
                m_EAMusicList.Clear();
            }
            if (m_DeathMusciList != null)
            {
                m_DeathMusciList.Clear();
            }
            if (inviteeFriendsList != null)
            {
                inviteeFriendsList.Clear();
            }
            if (inviteeLobbyPlayerList != null)
            {
                inviteeLobbyPlayerList.Clear();
            }
            if (inviteeTeamPlayerList != null)
            {
                inviteeTeamPlayerList.Clear();
            }
            if (ListStarBossReward != null)
            {
                ListStarBossReward.Clear();
            }
            if (CurrRoomInfo != null)
            {
                CurrRoomInfo.QuitRoom();
            }
            currDanceGameType = eDanceGameType.None;
            rewardPoints = 0;
            listCollectMusic.Clear();
            modifyMusicId = 0;
            isCollect = false;
            isChangeDanceInfo = false;
        }

        #region update

        public void Update()
        {
        }

        #endregion

        #region RoomList
        /// <summary>
        /// 判断该房间ID是否存在
        /// </summary>
        public bool IsRoomExist(uint roomId)
        {
            // Linear search of the last room list; false when the ID isn't listed.
            if (m_RoomBriefInfoList != null)
            {
                for (int i = 0, len = m_RoomBriefInfoList.Count; i < len; i++)
                {
                    if (roomId == m_RoomBriefInfoList[i].m_nRoomID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public RoomBriefInfo GetRoomBriefInfo(uint roomID)
        {
            // List.Find returns null when no entry has this room ID.
            return m_RoomBriefInfoList.Find((RoomBriefInfo info) => { return info.m_nRoomID == roomID; });
        }

        #endregion

        #region MusicInfo

        /// <summary>
        /// Rebuilds all five lists from the music config. Every entry goes into the all-list, and
        /// at most one language list; entries of other languages appear only in the all-list.
        /// </summary>
        public void InitMusicConfig()
        {
            m_AllMusicList.Clear();
            m_ChineseMusicList.Clear();
            m_JKMusicList.Clear();
            m_EAMusicList.Clear();
            m_DeathMusciList.Clear();

            var tInfo = Config_t_music.Singleton.configDic.Values;

            foreach (var information in tInfo)
            {
                m_AllMusicList.Add(information);
                MusicLanguage meta = (MusicLanguage)information.f_Languages;
                switch (meta)
                {
                    case MusicLanguage.Chinese:
                        m_ChineseMusicList.Add(information);
                        break;
                    case MusicLanguage.JapanessKorean:
                        m_JKMusicList.Add(information);
                        break;
                    case MusicLanguage.EuropeAmerica:
                        m_EAMusicList.Add(information);
                        break;
                    case MusicLanguage.Death:
                        m_DeathMusciList.Add(information);
                        break;
                }
            }
        }

        /// <summary>
        /// 随机选取
        /// </summary>
        public Item_t_music RandomSong(MusicLanguage language)
        {
            // Collect and Max keep this new empty list, so they always return null, as does any
            // empty language list.
            List<Item_t_music> tList = new List<Item_t_music>();
            switch (language)
            {
                case MusicLanguage.Death:
                    tList = m_DeathMusciList;
                    break;
                case MusicLanguage.Chinese:
                    tList = m_ChineseMusicList;
                    break;
                case MusicLanguage.JapanessKorean:
                    tList = m_JKMusicList;
                    break;
                case MusicLanguage.EuropeAmerica:
                    tList = m_EAMusicList;
                    break;
                case MusicLanguage.ALL:
                    tList = m_AllMusicList;
                    break;
                case MusicLanguage.Collect:
                    break;
                case MusicLanguage.Max:
                    break;
            }
            if (tList.Count > 0)
            {
                // Random.Range with int bounds excludes the upper bound: with 3 songs the index is
                // 0, 1 or 2.
                int i = UnityEngine.Random.Range(0, tList.Count);
                return tList[i];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 随机选取
        /// </summary>
        public Item_t_music RandomSong(List<Item_t_music> list)
        {
            if (list != null && list.Count > 0)
            {
                int i = UnityEngine.Random.Range(0, list.Count);
                return list[i];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A null config or empty icon name falls back to random. The result is trimmed, and
        /// IsNullOrEmpty doesn't catch an icon of only spaces, so that icon becomes an empty
        /// string.
        /// </summary>
        public string GetSongIconName(Item_t_music config)
        {
            string iconName = null;
            if (config != null)
            {
                iconName = config.f_Icon;
                if (string.IsNullOrEmpty(iconName))
                {
                    iconName = "random";
                }
            }
            else
            {
                iconName = "random";
            }
            return iconName.Trim();
        }

        /// <summary>
        /// Groups each mode's guide, theatre and idol variants under one localized name; unlisted
        /// modes return "????".
        /// </summary>
        public string GetModeNameByMode(Dance.eDanceGameMode mode)
        {
            string name = "";
            switch (mode)
            {
                case Dance.eDanceGameMode.All:
                    name = Localization.Get("全部模式");
                    break;
                case Dance.eDanceGameMode.Bubble:
                case Dance.eDanceGameMode.DanceBall:
                case Dance.eDanceGameMode.BubbleGuide:
                case Dance.eDanceGameMode.StarlightTheatreBubble:
                case Dance.eDanceGameMode.IdolBubble:
                    name = Localization.Get("泡泡模式");
                    break;
                case Dance.eDanceGameMode.Audition:
                case Dance.eDanceGameMode.AuditionGuide:
                case Dance.eDanceGameMode.StarlightTheatreAudition:
                case Dance.eDanceGameMode.IdolAudition:
                    name = Localization.Get("劲舞模式");
                    break;
                case Dance.eDanceGameMode.Dynamic:
                case Dance.eDanceGameMode.DynamicGuide:
                case Dance.eDanceGameMode.StarlightTheatreDynamic:
                case Dance.eDanceGameMode.IdolDynamic:
                    name = Localization.Get("动感模式");
                    break;
                case Dance.eDanceGameMode.Track:
                case Dance.eDanceGameMode.TrackGuide:
                case Dance.eDanceGameMode.StarlightTheatreTrack:
                case Dance.eDanceGameMode.IdolTrack:
                    name = Localization.Get("轨迹模式");
                    break;
                case Dance.eDanceGameMode.BurstAu:
                    name = Localization.Get("爆裂模式");
                    break;
                case Dance.eDanceGameMode.GALSAVAN:
                    name = Localization.Get("劲乐模式");
                    break;
                case Dance.eDanceGameMode.SpiritChallengeWith:
                    name = Localization.Get("挑战模式");
                    break;
                case Dance.eDanceGameMode.RoomDanceTaiko:
                    name = Localization.Get("太鼓模式");
                    break;
                default:
                    name = "????";
                    break;
            }
            return name;
        }

        #endregion

        #region 新手指引

        public const string Readied = "new/start";
        public const string unReady = "new/cancel";
        public const string maleSprName = "new/male";
        public const string femaleSprName = "new/female";

        #endregion
        #region 舞技特效处理
        /// <summary>
        /// 是否可以退出跳舞中
        /// </summary>
        public bool CanQuitHalfwayInDance
        {
            get { return canQuitHalfwayInDance; }
            set { canQuitHalfwayInDance = value; }
        }
        #endregion
        #region 开始跳舞的许多准备动作

        /// <summary>
        /// Success arrives as the preparing push; only failure is handled by StartGameFail.
        /// </summary>
        public void SendMsgStartGame()
        {
            GameMsg_C2S_RequestToStart msg = new GameMsg_C2S_RequestToStart();
            ClientHandle.SendMsgRequestToStart(msg, StartGameFail);
        }

        /// <summary>
        /// Copies the chosen dance and check code into room info. Quitting halfway is allowed
        /// outside PVP when at most one dancer is listed or this player is audience; for example,
        /// three dancers with this player dancing forbids it.
        /// </summary>
        private void NotifyDancePreparingHandle(GameMsg_S2C_Preparing msg)
        {
            CurrRoomInfo.checkKey = msg.m_strCheckCode;
            CurrRoomInfo.chooseGameLevel = (SongLevel) msg.m_info.m_nMusicLevel;
            CurrRoomInfo.chooseSongId = msg.m_info.m_nMusicID;
            CurrRoomInfo.chooseGameMode = (Dance.eDanceGameMode) msg.m_info.m_nMusicMode;
            CurrRoomInfo.chooseSceneId = msg.m_info.m_nScene;
            currRoomInfo.reverseKeyCount = msg.m_info.m_nReverseKey;
            //玩家可以中途退出,组队练习可以退出，被挑战者可以退出
            if (CurrRoomInfo.roomType != CreateRoomType.PVP && (CurrRoomInfo.GetListDancer().Count <= 1 || CurrRoomInfo.meInfo.roleRoomType == RoleRoomType.Audience))
            {
                CanQuitHalfwayInDance = true;
            }
            else
            {
                CanQuitHalfwayInDance = false;
            }
            Messenger<ERequestToStartRes>.Broadcast(str_CallbackRequestToStartRes, ERequestToStartRes.ERequestToStartRes_Success);
            Messenger.Broadcast ("RecardCamState");
        }
        /// <summary>
        /// PVP counterpart of NotifyDancePreparingHandle setting the same fields; in a PVP room the
        /// halfway check always forbids quitting.
        /// </summary>
        private void NotifyStartGame(GameMsg_P2C_PVP_StartGame msg)
        {
            CurrRoomInfo.checkKey = msg.m_strCheckCode;
            CurrRoomInfo.chooseGameLevel = (SongLevel)msg.m_info.m_nMusicLevel;
            CurrRoomInfo.chooseSongId = msg.m_info.m_nMusicID;
            CurrRoomInfo.chooseGameMode = (Dance.eDanceGameMode)msg.m_info.m_nMusicMode;
            CurrRoomInfo.chooseSceneId = msg.m_info.m_nScene;
            currRoomInfo.reverseKeyCount = msg.m_info.m_nReverseKey;
            //玩家可以中途退出,组队练习可以退出，被挑战者可以退出
            if (CurrRoomInfo.roomType != CreateRoomType.PVP && (CurrRoomInfo.GetListDancer().Count <= 1 || CurrRoomInfo.meInfo.roleRoomType == RoleRoomType.Audience))
            {
                CanQuitHalfwayInDance = true;
            }
            else
            {
                CanQuitHalfwayInDance = false;
            }
            Messenger<ERequestToStartRes>.Broadcast(str_CallbackRequestToStartRes, ERequestToStartRes.ERequestToStartRes_Success);
            Messenger.Broadcast("RecardCamState");
        }
        /// <summary>
        /// In company war rooms, three fight errors are shown here and not broadcast. Their
        /// parameters are joined with a leading space each, so [A, B] becomes " A B". Every other
        /// error is broadcast.
        /// </summary>
        private void StartGameFail(GameMsg_S2C_RequestToStartFail msg)
        {
            if (currRoomInfo.roomType == CreateRoomType.DanceCompanyWar)
            {
                string str = "";
                for (int i = 0; i < msg.m_listParam.Count; i++)
                {
                    str = str + " " + msg.m_listParam[i];
                }
                if (msg.m_nRes == ERequestToStartRes.ERequestToStartRes_FightNotGameNum)
                {
                    
                    UIMessageMgr.ShowMsgWait(false, "");
                    UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("玩家{0} 次数不足，无法开始"), str));
                    return;
                }
                else if (msg.m_nRes == ERequestToStartRes.ERequestTostartRes_FightstateError)
                {
                    UIMessageMgr.ShowMsgWait(false, "");
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("不在比赛时间内"));
                    return;
                }
                else if (msg.m_nRes == ERequestToStartRes.ERequestTostartRes_FightGroupNotApply)
                {
                    UIMessageMgr.ShowMsgWait(false, "");
                    UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("玩家{0} 未报名舞团战，无法开始"), str));
                    return;
                }

            }
            Messenger<ERequestToStartRes>.Broadcast(str_CallbackRequestToStartRes, msg.m_nRes);
        }

        /// <summary>
        /// 发送准备进度 
        /// </summary>
        /// <param name="rate"> int 准备进度</param>
        public void SendMsgDancePreparingProgress(byte rate)
        {
            // Records this player's own progress locally before sending it.
            CurrRoomInfo.meInfo.progressRate = rate;
            GameMsg_C2S_PreparingProgress msg = new GameMsg_C2S_PreparingProgress();
            msg.m_nRate = rate;
            ClientHandle.SendMsgPreparingProgress(msg);
        }

        /// <summary>
        /// Progress for unknown roles is dropped.
        /// </summary>
        private void NotifyOtherPreparingProgress(GameMsg_S2C_PreparingProgress msg)
        {
            RoomPlayerData rpd = CurrRoomInfo.GetPlayerById(msg.m_nRoleID);
            if (rpd != null)
            {
                rpd.progressRate = msg.m_nRate;
            }
        }

        /// <summary>
        /// 发送开始１
        /// </summary>
        public void SendMsgWaitToStart()
        {
            GameMsg_C2S_WaitToStart msg = new GameMsg_C2S_WaitToStart();
            ClientHandle.SendMsgWaitToStart(msg);
        }

        /// <summary>
        /// 进入舞台――push
        /// </summary>
        private void NotifyEnterDancingScene(GameMsg_S2C_EnterDancingScene msg)
        {
            // Vote counts start fresh for each dance.
            DicVoteCount.Clear();
            Messenger<bool>.Broadcast(str_NotifyEnterDancingScene, msg.m_bVoteOpen);            
        }

        /// <summary>
        /// 开始跳舞
        /// </summary>
        /// <param name="msg"></param>
        private void NotifyStartDancing(GameMsg_S2C_StartDancing msg)
        {
            Messenger.Broadcast(str_NotifyStartDancing);
        }

        /// <summary>
        /// 开始跳舞
        /// </summary>
        /// <param name="msg"></param>
        private void RegPVPStartToDance(GameMsg_P2C_PVP_StartToDancing msg)
        {
            // Emits the scene-entry event, with voting off, and the dance-start event in one step.
            Messenger<bool>.Broadcast(str_NotifyEnterDancingScene, false);
            Messenger.Broadcast(str_NotifyStartDancing);
        }


        #endregion
        #region 舞台投票
        /// <summary>
        /// 发送投票
        /// </summary>
        public void SendMsgDancingVote(int pos)
        {
            // Votes by seat position; an empty seat sends nothing.
            RoomPlayerData rpd = CurrRoomInfo.GetPlayerByPos(pos);
            if (rpd != null)
            {
                GameMsg_C2S_DancingVote msg = new GameMsg_C2S_DancingVote();
                msg.m_nTargetRoleID = rpd.roleId;
                ClientHandle.SendMsgDancingVote(msg);
            }
        }

        /// <summary>
        /// 投票 push
        /// </summary>
        private void NotifyDancingVote(GameMsg_S2C_NotifyDancingVote msg)
        {
            // Each vote push reports a dance-vote quest action, then adds one to that role's
            // count; a role's second vote broadcasts its seat with a count of 2.
            CSingleton<ClientTask>.Singleton.SendMsgGetQuestAction(EQuestAction.EQuestAction_DanceVote, 0);
            if (DicVoteCount.ContainsKey(msg.m_nUpdateRoleID))
            {
                DicVoteCount[msg.m_nUpdateRoleID] += 1;
            }
            else
            {
                DicVoteCount[msg.m_nUpdateRoleID] = 1;
            }
            RoomPlayerData rpd = CurrRoomInfo.GetDancerByRoleID(msg.m_nUpdateRoleID);
            Messenger<int, int>.Broadcast(str_NotifyDancingVote, rpd.rolePos, DicVoteCount[msg.m_nUpdateRoleID]);
        }

        /// <summary>
        /// 发送更改特效
        /// </summary>
        /// <param name="effectLv">特效等级</param>
        public void SendMsgDancingUpdateEffect(byte effectLv)
        {
            GameMsg_C2S_UpdateEffect msg = new GameMsg_C2S_UpdateEffect();
            msg.m_nEffectLv = effectLv;
            ClientHandle.SendMsgUpdateEffect(msg);
        }

        private void NotifyDancingUpdateEffect(GameMsg_S2C_UpdateEffect msg)
        {
            Messenger<uint, byte>.Broadcast(str_NotifyDancingUpdateEffect, msg.m_nRoleID, msg.m_nEffectLv);
        }

        #endregion

        public void SendMsgWaitToEnd()
        {
            // PvP goes through casual battle's own end request; other rooms send the normal
            // wait-to-end request.
            if (CSingleton<ClientCasualBattle>.Singleton.IsPvP())
            {
                CSingleton<ClientCasualBattle>.Singleton.SendPVPWaitToEnd();
            }
            else
            {
                GameMsg_C2S_WaitToEnd msg = new GameMsg_C2S_WaitToEnd();
                ClientHandle.SendMsgWaitToEnd(msg);
            }
        }

        private void NotifyDancingReward(GameMsg_S2C_DancingReward msg)
        {
            // Room rewards are broadcast at once; star-sign rewards are stored in
            // ListStarBossReward; other types are ignored.
            if (msg.m_nType == EDancingRewardType.EDancingRewardType_Room)
            {
                Messenger<List<RewardItemElem>>.Broadcast("PushRoomReward", msg.m_listItems);
            }
            else if (msg.m_nType == EDancingRewardType.EDancingRewardType_StarSign)
            {
                ListStarBossReward = msg.m_listItems;
            }
        }

        private void NotifyEndDancing(GameMsg_S2C_EndDancing msg)
        {
            Messenger<List<DancingResult>>.Broadcast(str_NotifyEndDancing, msg.m_listResult);
        }
        #region 退出跳舞
        /// <summary>
        /// 发送中途退出舞池
        /// </summary>
        public void SendMsgQuitHalfway()
        {
            GameMsg_C2S_QuitHalfway msg = new GameMsg_C2S_QuitHalfway();
            ClientHandle.SendMsgQuitHalfway(msg);
        }

        /// <summary>
        /// 收到退出舞池push
        /// </summary>
        private void NotifyQuitHalfway(GameMsg_S2C_QuitHalfway msg)
        {
            Messenger<uint>.Broadcast(str_NotifyQuitHalfwayPlayer, msg.m_nRoleID);
        }
        #endregion
        #region 踢出跳舞中
        private void NotifyDancingKick(GameMsg_S2C_NotifyDancingKick msg)
        {
            Messenger<List<uint>>.Broadcast(str_NotifyDancingKickPlayer, msg.m_listPlayers);
        }
        #endregion
        #region 星定报资

        public void SendMsgSyncRoundMark(GameMsg_C2S_SyncRoundMark msg)
        {
            ClientHandle.SendMsgReportRoundMark(msg);
        }
        public void SendPVPRoundMark(GameMsg_C2P_SyncRoundMark msg)
        {
            // Fills team and role IDs from local data before sending.
            msg.m_TeamID = CSingleton<ClientCasualBattle>.Singleton.m_nTeamID;
            msg.m_RoleID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            PVPClientHandle.SendPVPRoundMark(msg);
        }
        /// <summary>
        /// 服务端同步成绩
        /// </summary>
        /// <param name="msg"></param>
        private void NotifySyncRoundMark(GameMsg_S2C_SyncRoundMark msg)
        {
            // DanceBall rooms forward the raw message. Elsewhere the dancer's seat, score and
            // grade are broadcast, with love value only when non-zero. The score-sync event fires
            // in every case.
            if (currRoomInfo.roomType == CreateRoomType.DanceBall)
            {
                Messenger<GameMsg_S2C_SyncRoundMark>.Broadcast("SyncRoomPlayerRoundMark", msg);
            }
            else
            {
                RoomPlayerData rpd = CurrRoomInfo.GetDancerByRoleID(msg.m_nRoleID);
                if (rpd != null)
                {
                    byte pos = (byte)rpd.rolePos;
                    int totalScore = msg.m_nMark;
                    Messenger<byte, int, int>.Broadcast("SyncRoomPlayerRoundScore", pos, totalScore, msg.m_nRound);
                    Messenger<int, int>.Broadcast("ShowOtherPlayerGrade", (int)msg.m_nRoleID, msg.m_nKeyRank);
                    if (msg.m_nLoveHeart != 0)
                    {
                        Messenger<int, int>.Broadcast("SyncPlayersLoveValue", (int)msg.m_nRoleID, msg.m_nLoveHeart);
                    }
                }
            }
            Messenger<int>.Broadcast("OnDanceScoreSyncToServer", msg.m_nMark);
        }

        /// <summary>
        /// PVP version of the per-dancer branch, without the DanceBall case.
        /// </summary>
        private void NotifyPVPSyncRoundMark(GameMsg_P2C_SyncRoundMark msg)
        {
            RoomPlayerData rpd = CurrRoomInfo.GetDancerByRoleID(msg.m_nRoleID);
            if (rpd != null)
            {
                byte pos = (byte)rpd.rolePos;
                int totalScore = msg.m_nMark;
                Messenger<byte, int, int>.Broadcast("SyncRoomPlayerRoundScore", pos, totalScore, msg.m_nRound);
                Messenger<int, int>.Broadcast("ShowOtherPlayerGrade", (int)msg.m_nRoleID, msg.m_nKeyRank);
                if (msg.m_nLoveHeart != 0)
                {
                    Messenger<int, int>.Broadcast("SyncPlayersLoveValue", (int)msg.m_nRoleID, msg.m_nLoveHeart);
                }
            }
            Messenger<int>.Broadcast("OnDanceScoreSyncToServer", msg.m_nMark);
        }
        #endregion
        #endregion
        #region 收藏操作

        /// <summary>
        /// Adding an existing ID or removing a missing one changes nothing; the list is then sorted
        /// ascending, so adding 5 to [3, 8] gives [3, 5, 8].
        /// </summary>
        private void UpdateCollectMusic(uint id, bool isCollect)
        {
            if (isCollect)
            {
                if (!listCollectMusic.Contains(id))
                {
                    listCollectMusic.Add(id);
                }
            }
            else
            {
                if (listCollectMusic.Contains(id))
                {
                    listCollectMusic.Remove(id);
                }
            }
            listCollectMusic.Sort(
                delegate(uint a, uint b)
                {
                    return a.CompareTo(b);
                });
        }

        public bool CheckIsCollectMusicById(uint id)
        {
            return listCollectMusic.Contains(id);
        }

        /// <summary>
        /// 同步收藏的歌曲ID
        /// </summary>
        private void SyncCollectMusic(GameMsg_S2C_CollectMusic_Sync msg)
        {
            // A null message keeps the current list; otherwise it is replaced by the server's IDs.
            if (msg != null)
            {
                listCollectMusic.Clear();
                msg.m_CollectList.ForEach(
                    i =>
                    {
                        UpdateCollectMusic(i, true);
                    });
            }
        }

        public void SendMsgModifyCollectMusic(uint id, bool isCollect)
        {
            // Stores the request for ModifyCollectMusicRes to apply on success.
            modifyMusicId = id;
            this.isCollect = isCollect;
            ClientHandle.SendMsgModifyCollectMusic(id, isCollect, ModifyCollectMusicRes);
        }

        private void ModifyCollectMusicRes(GameMsg_S2C_CollectMusic_ModifyRes res)
        {
            // The list changes only on code 0, but the reply is broadcast in all cases, including
            // a null reply.
            if (res != null)
            {
                if (res.m_nMsgCode == 0)
                {
                    UpdateCollectMusic(modifyMusicId, isCollect);
                }
            }
            Messenger<GameMsg_S2C_CollectMusic_ModifyRes>.Broadcast("ModifyCollectMusicRes", res);
        }
        #endregion
        #region Wedding

        /// <summary>
        /// 发送开始婚礼++点击开始婚礼吧
        /// </summary>
        public void SendMsgStartWedding()
        {
            // Marks the request as this client's, so only it hides the wait indicator when the
            // success push arrives.
            isSendStartWedding = true;
            UIMessageMgr.ShowMsgWait(true, "");
            GameMsg_C2S_StartWedding msg=new GameMsg_C2S_StartWedding();
            ClientHandle.SendMsgStartWedding(msg,OnStartWeddingFail);
        }

        private void OnStartWeddingFail(GameMsg_S2C_StartWeddingFail fail)
        {
            isSendStartWedding = false;
            UIMessageMgr.ShowMsgWait(false, "");
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(fail.m_nError.ToString()));
        }

        /// <summary>
        /// 开始婚礼++点击开始婚礼吧---->成功
        /// </summary>
        /// <param name="suc"></param>
        private void NotifyStartWeddingSuc(GameMsg_S2C_StartWeddingSuc suc)
        {
            if (isSendStartWedding)
            {
                isSendStartWedding = false;
                UIMessageMgr.ShowMsgWait(false, "");
            }

            // Only the players at seats 0 and 1 store the wedding day data.
            if (CurrRoomInfo.meInfo.rolePos == 0 || CurrRoomInfo.meInfo.rolePos == 1)
            {
                CSingleton<ClientCouple>.Singleton.SetWeddingDay(suc.marryData);
            }
            // Sets bossId to 1 on every client.
            CurrRoomInfo.bossId = 1;
            Messenger.Broadcast(str_NotifyStartWeddingSuc);
        }
        #endregion
        #region 大神祝福

        public void SendMsgGodBlessJoin(byte blessPos)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            currBlessPos = blessPos;
            var msg=new GameMsg_C2S_GodBless_Join();
            msg.m_nBlessPos = blessPos;
            ClientHandle.SendMsgGodBlessJoin(msg, GodBlessJoinSuc, GodBlessJoinFail);
        }

        /// <summary>
        /// Copies the god's ID, level and points to dance group data, then records this player at
        /// the position saved when joining.
        /// </summary>
        private void GodBlessJoinSuc(GameMsg_S2C_GodBless_JoinSuc suc)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            CSingleton<ClientDanceRegiment>.Singleton.currBlessGodId = suc.m_nGodId;
            CSingleton<ClientDanceRegiment>.Singleton.currBlessGodLv = suc.m_nGodLevel;
            CSingleton<ClientDanceRegiment>.Singleton.currBlessPoint = suc.m_nBlessPoint;
            Messenger.Broadcast("JoinBlessSuc");

            CSingleton<ClientDanceRegiment>.Singleton.AddBleePosData(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, currBlessPos);
            Messenger<bool>.Broadcast("IsShowGodBlessUI",true);
            Messenger<uint,byte>.Broadcast ("SyncAddBlessPlayer",CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID,currBlessPos);
        }

        private void GodBlessJoinFail(GameMsg_S2C_GodBless_JoinFail fail)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            UIMessageMgr.ShowMessageTipsById(fail.m_nMsgCode.ToString());
        }

        public void SendMsgGodBlessCancle()
        {
            // Hides the bless UI right after sending, without waiting for a reply.
            ClientHandle.SendMsgGodBlessCancle(new GameMsg_C2S_GodBless_Cancel());
            Messenger<bool>.Broadcast("IsShowGodBlessUI", false);
        }
        #endregion
        #region 追踪

        public void TraceRoomRole(uint roleId, string pwd = null,bool isSkipTime=false)
        {
            // Rejects repeats less than 5 apart in SavedServerTime unless isSkipTime is set; last
            // 100 and now 103 shows a tip. The password retry passes isSkipTime, so it isn't
            // throttled.
            if (CSingleton<ClientPlayer>.Singleton.SavedServerTime - lastTraceTime < 5 && !isSkipTime)//5秒内不能反复请求
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("EGetInviteeListRes_TooFrequent"));//请求太频繁
                return;
            }
            // The time is stored before sending, so a failed trace also starts the wait.
            lastTraceTime = CSingleton<ClientPlayer>.Singleton.SavedServerTime;

            UIMessageMgr.ShowMsgWait(true, "");
            traceRoleID = roleId;
            GameMsg_C2S_TraceRoomRole msg=new GameMsg_C2S_TraceRoomRole();
            msg.m_nOtherID = roleId;
            if (!string.IsNullOrEmpty(pwd))
            {
                msg.m_strPwd = pwd;
            }
            ClientHandle.SendMsgTraceRoomRole(msg, OnTraceRoomRoleRes, OnTraceEnterRoomSuc);
        }

        /// <summary>
        /// On an error, shows its tip and, when a password is needed, opens the password window,
        /// whose callback retries the trace.
        /// </summary>
        private void OnTraceRoomRoleRes(GameMsg_S2C_TraceRoomRoleRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
                if (res.m_bNeedPwd)
                {
                    UI_Trace_RoomPwd.CreateUI(OnGetTraceRoomPwdCallback);
                }
            }
        }

        private void OnGetTraceRoomPwdCallback(string pwd)
        {
            // An empty password ends the flow without another request.
            if (!string.IsNullOrEmpty(pwd))
            {
                TraceRoomRole(traceRoleID, pwd,true);
            }
        }

        /// <summary>
        /// Leaves the current room module first so the traced room replaces it, then runs the
        /// common entry handling.
        /// </summary>
        private void OnTraceEnterRoomSuc(GameMsg_S2C_CreateRoomSuc msg)
        {
            if (AppInterface.RoomModule.GetRoom() != null)
            {
                AppInterface.RoomModule.QuitRoom();
            }
            CreateRoomSucHandle(msg);
        }
        #endregion

        #region 月光宝盒混浴

        public void EnterHotSpring(bool isEnter, Vector3 pos)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            // Sends enter or leave with the position; the reply handler updates this player.
            GameMsg_C2S_EnterHotSpring msg = new GameMsg_C2S_EnterHotSpring();
            msg.m_bEnter = isEnter;
            msg.m_nPosX = pos.x;
            msg.m_nPosY = pos.y;
            msg.m_nPosZ = pos.z;
            ClientHandle.SendMsg_EnterHotSpring(msg, OnEnterHotSpringRes);
        }

        /// <summary>
        /// A non-zero code shows the code as text and stops. Otherwise the enter flag is stored in
        /// isOldPlayer, entering reports a quest action, and the result is broadcast as 1 or 0 with
        /// the daily experience.
        /// </summary>
        private void OnEnterHotSpringRes(GameMsg_S2C_EnterHotSpringRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(res.m_nMsgCode.ToString());
                return;
            }
            if (CurrRoomInfo.meInfo != null)
            {
                CurrRoomInfo.meInfo.isOldPlayer = res.m_bEnter;
            }
            if (res.m_bEnter)
            {
                CSingleton<ClientTask>.Singleton.SendMsgGetQuestAction(EQuestAction.EQuestAction_EnterSpring, 0);
            }
            Messenger<int, int>.Broadcast(str_EnterHotSpringRes, res.m_bEnter ? 1 : 0, (int)res.m_nDailyExp);
        }

        /// <summary>
        /// Stores the flag and position for a known role; the broadcast goes out for any role.
        /// </summary>
        private void NotifyEnterHotSpring(GameMsg_S2C_NotifyEnterHotSpring res)
        {
            if (CurrRoomInfo != null)
            {
                Vector3 tempV = new Vector3(res.m_nPosX, res.m_nPosY, res.m_nPosZ);
                RoomPlayerData rpd = CurrRoomInfo.GetPlayerById(res.m_nRoleID);
                if (rpd != null)
                {
                    rpd.isOldPlayer = res.m_bEnter;
                    rpd.spwanPosition = tempV;
                }
                Messenger<uint, bool, Vector3>.Broadcast(ClientRoom.str_NotifyEnterHotSpring, res.m_nRoleID, res.m_bEnter, tempV);
            }
        }
        #endregion

        #region 薄暮合战

        public void SendMsgChangeDCWConsumeAll(bool isConsumeAll)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            GameMsg_C2S_Fight_ChangeConsumeAll msg = new GameMsg_C2S_Fight_ChangeConsumeAll(isConsumeAll);
            ClientHandle.SendMsgChangeDCWConsumeAll(msg, OnChangeDCWConsumeAllHandle);
        }

        /// <summary>
        /// Only success changes IsDCWConsumeAll; the broadcast always sends the current value, so
        /// listeners can revert a failed toggle.
        /// </summary>
        private void OnChangeDCWConsumeAllHandle(GameMsg_S2C_Fight_ChangeConsumeAllRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.m_nMsgCode == 0)
            {
                IsDCWConsumeAll = res.m_bConsumeA1l;
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
            Messenger<bool>.Broadcast(ClientRoom.RefreshDCWConsumeAll, IsDCWConsumeAll);
        }

        #endregion
        #region 进入bossRoundMark

        /// <summary>
        /// Stores ranks and reward ratio before announcing the boss dance start.
        /// </summary>
        private void notifyRoomBossRoundMarkInfoHandle(GameMsg_S2C_SyncStarSignBossInfo msg)
        {
            listBossRank = msg.listRankMark;
            CurBossRewardRatio = msg.m_nRewardRate;
            Messenger.Broadcast(str_StarSignBossDanceBegin);
        }
        #endregion

        #region 切换星定boss
        public void SendMsgChangeRoomStarSignBossID(byte bossID)
        {
            GameMsg_C2S_ChangeStarSignBoss msg=new GameMsg_C2S_ChangeStarSignBoss();
            msg.m_nBossID = bossID;
            ClientHandle.SendMsgChangeStarSignBoss(msg, OnChangeStarSignBossFail);
        }

        /// <summary>
        /// Shows the raw message code as the tip text.
        /// </summary>
        private void OnChangeStarSignBossFail(GameMsg_S2C_ChangeStarSignBossFail fail)
        {
            var tips= fail.m_nMsgCode.ToString();
            UIMessageMgr.ShowMessageTips(tips);
        }

        private void NotifyChangeStarSignBossSuc(GameMsg_S2C_ChangeStarSignBossSuc suc)
        {
            // Every client updates its boss ID.
            currRoomInfo.bossId = suc.m_nBossID;
            Messenger<byte>.Broadcast(str_NotifyChangeStarSignBossSuc, suc.m_nBossID);
        }

        /// <summary>
        /// 本轮幸运弹
        /// </summary>
        public int CurBossRewardRatio = 0;

        #endregion

        #region ObjectInterection

        public void SendMsgObjectInterection(uint index, bool isSitDown, byte playerIndex = 0)
        {
            // Drops requests less than 1 apart in SavedServerTime, so two taps at the same time
            // value send once.
            if (CSingleton<ClientPlayer>.Singleton.SavedServerTime - lastInterectionTime < 1)
            {
                return;
            }

            lastInterectionTime = CSingleton<ClientPlayer>.Singleton.SavedServerTime;

            // Sitting checks the seat first; standing up skips the check.
            if (isSitDown == true && CurrRoomInfo.CheckPosIsFree(index, playerIndex) == false)
            {
                UIMessageMgr.ShowMessageTipsById("Room_SelectAnotherPos");
                return;
            }

            GameMsg_C2S_ObjectInterection msg=new GameMsg_C2S_ObjectInterection();
            msg.index = index;
            msg.playerIndex = playerIndex;
            Item_t_scene_interaction config = Config_t_scene_interaction.Singleton.GetConfig((uint)CurrRoomInfo.roomSceneId, index);
            if (config != null && (config.f_Type == 1 || config.f_Type == 4))//互动为一次性。屏蔽位置的冲突检测
            {
                msg.m_nType = EInteractionType.EInteractionType_SittingOnce;
            }
            else
            {
                // Otherwise the type follows isSitDown.
                msg.m_nType = isSitDown
                              ? EInteractionType.EInteractionType_Sitting
                              : EInteractionType.EInteractionType_Up;
            }
            ClientHandle.SendMsgObjectInterection(msg);
        }

        /// <summary>
        /// One-time interactions are only broadcast; others update seat occupancy in room info and
        /// broadcast the new state.
        /// </summary>
        public void PushMsgResObjectInterection(GameMsg_S2C_NotifyObjectInterection msg)
        {
            if (msg.m_nType == EInteractionType.EInteractionType_SittingOnce)
            {
                Messenger<uint, uint>.Broadcast("RoomOnceInterection", msg.roleId, msg.index);
            }
            else
            {
                currRoomInfo.RefreshPosState(msg.index, msg.roleId, msg.m_nType == EInteractionType.EInteractionType_Sitting,msg.playerIndex);
                ObjectInterectionData newRefreshData = new ObjectInterectionData();
                newRefreshData.m_RoleID = msg.roleId;
                newRefreshData.m_Index = msg.index;
                newRefreshData.m_PlayerIndex = msg.playerIndex;
                newRefreshData.m_IsSetting = msg.m_nType == EInteractionType.EInteractionType_Sitting ? true : false;
                Messenger<ObjectInterectionData>.Broadcast("ResObjectInterection", newRefreshData);
            }
            
            //ktv位置检测
            if (ClientRoom.Singleton.CurrRoomInfo.roomType == CreateRoomType.DreamIsland && Config_t_scene_interaction.Singleton.GetConfig((uint)ClientRoom.Singleton.CurrRoomInfo.roomSceneId, msg.index).f_FurnitureName.IndexOf("ktv", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // In a DreamIsland room, a furniture name containing ktv in any case marks a KTV
                // seat. The event sends true on stand-up, and false when sitting, one-time
                // interactions included.
                bool isLandInKTV_New = msg.m_nType == EInteractionType.EInteractionType_Sitting || msg.m_nType == EInteractionType.EInteractionType_SittingOnce;
                Messenger<bool>.Broadcast("OnLandInKTV", !isLandInKTV_New);
            }
        }
        #endregion
        #region 婚礼相关请求位置等级请求
        /// <summary>
        /// isUp defaults to moving the seat up; success arrives as a push.
        /// </summary>
        public void SendMsgChangeRoomRolePosLevel(short changePos,bool isUp=true)
        {
            GameMsg_C2S_ChangeRoomRolePosLevel msg=new GameMsg_C2S_ChangeRoomRolePosLevel();
            msg.m_nPos = changePos;
            msg.m_bUp = isUp;
            ClientHandle.SendMsgChangeRoomRolePosLevel(msg, OnChangeRoomRolePosLevelFail);
        }

        private void OnChangeRoomRolePosLevelFail(GameMsg_S2C_ChangeRoomRolePosLevelFail fail)
        {
            Messenger<uint>.Broadcast(str_CallbackChangeRolePosLevelFail, fail.m_nError);
        }

        private void NotifyChangeRoomRolePosLevelSuc(GameMsg_S2C_ChangeRoomRolePosLevelSuc suc)
        {
            // Moves the player from the old seat to the new one on every client.
            currRoomInfo.MarryRoomLevelUpPos(suc.m_nOldPos, suc.m_nNewPos);
            Messenger.Broadcast(str_NotifyChangeRolePosLevelSuc);
        }
        #endregion
    }
}
