/*
 * Declares the code sets used around dance rooms, mentor groups, dance groups, homes and the dream
 * island: states, options and request result codes, most of them byte-backed. The result enums
 * share a shape, with Success at 0 and each failure reason as its own number. The same reason does
 * not carry the same number across them, so each value must be read with its own type. The file
 * holds only enum declarations, with no state and no call order, and renumbering a member changes
 * what any stored or compared value of that type means.
 */
using UnityEngine;

namespace JallaRa
{
    /// <summary>
    /// None at 0 is distinct from All at 1; the three day periods take 2 to 4 and Max at 5 is one
    /// past Night.
    /// </summary>
    public enum EMasterApplyTimeTag : byte
    {
        EMasterApplyTimeTag_None = 0,

        EMasterApplyTimeTag_All = 1,

        EMasterApplyTimeTag_Morning = 2,

        EMasterApplyTimeTag_Afternoon = 3,

        EMasterApplyTimeTag_Night = 4,

        EMasterApplyTimeTag_Max = 5,
    }

    /// <summary>
    /// Same pattern as the time tags: None at 0, real choices from 1, and Max one past the last.
    /// </summary>
    public enum EMasterInviteType : byte
    {
        EMasterInviteType_None = 0,

        EMasterInviteType_Friend = 1,

        EMasterInviteType_Other = 2,

        EMasterInviteType_Max = 3,
    }

    /// <summary>
    /// Leader is 1 and Member 2, with Max at 3 bounding them.
    /// </summary>
    public enum EMasterMemberDuty : byte
    {
        EMasterMemberDuty_None = 0,

        EMasterMemberDuty_Leader = 1,

        EMasterMemberDuty_Member = 2,

        EMasterMemberDuty_Max = 3,
    }

    /// <summary>
    /// ID is 1 and Name 2; None at 0 is the default.
    /// </summary>
    public enum EMasterSearchType : byte
    {
        EMasterSearchType_None = 0,

        EMasterSearchType_ID = 1,

        EMasterSearchType_Name = 2,

        EMasterSearchType_Max = 3,
    }

    /// <summary>
    /// Name and Declaration are 1 and 2, with Max at 3.
    /// </summary>
    public enum EMasterChangeInfoType : byte
    {
        EMasterChangeInfoType_None = 0,

        EMasterChangeInfoType_Name = 1,

        EMasterChangeInfoType_Declaration = 2,

        EMasterChangeInfoType_Max = 3,
    }
    //舞队设施类型
    public enum EDanceGroupFacilityType
    {
        /// <summary>
        /// MainBase at 0 is the default; the four facilities take 0 to 3 and Max at 4 equals their
        /// count.
        /// </summary>
        EDanceGroupFacilityType_MainBase = 0,

        EDanceGroupFacilityType_Tree = 1,

        EDanceGroupFacilityType_HotSpring = 2,

        EDanceGroupFacilityType_Stage = 3,

        EDanceGroupFacilityType_Max = 4,
    }

    /// <summary>
    /// States take implicit values 0 to 6 in declaration order, from None through Apply, Preheat,
    /// Match and Settle to End at 5 and Max at 6; reordering lines changes their numbers.
    /// </summary>
    public enum EDanceGroupFightstate
    {
        EDanceGroupFightState_None,

        EDanceGroupFightState_Apply,

        EDanceGroupFightState_Preheat,

        EDanceGroupFightState_Match,

        EDanceGroupFightState_Settle,

        EDanceGroupFightState_End,

        EDanceGroupFightState_Max,
    }

    /// <summary>
    /// Auto at 0 is the default, and Max at 2 equals the number of modes.
    /// </summary>
    public enum EDanceGroupApplyType
    {
        EDanceGroupApplyType_Auto = 0,

        EDanceGroupApplyType_Reply = 1,

        EDanceGroupApplyType_Max = 2,
    }

    /// <summary>
    /// Seven rights are numbered 0 to 6 with no gaps, and Max at 7 equals their count, so the
    /// values can index a fixed-size table of rights.
    /// </summary>
    public enum EDanceGroupRight
    {
        EDanceGroupRight_ModifyTitle = 0,

        EDanceGroupRight_AssignTitle = 1,

        EDanceGroupRight_SendMail = 2,

        EDanceGroupRight_KickMember = 3,

        EDanceGroupRight_ReplyApply = 4,

        EDanceGroupRight_Rename = 5,

        EDanceGroupRight_UpdateAnnouncement = 6,

        EDanceGroupRight_Max = 7,
    }

    /// <summary>
    /// ENone at 0 is outside the titles, so the default value names no title; the built-in titles
    /// are 1 to 3 and Custom is 4.
    /// </summary>
    public enum EDanceGroupDefaultTitleID
    {
        ENone = 0,

        EDanceGroupDefaultTitleID_Leader = 1,

        EDanceGroupDefaultTitleID_ViceLeader = 2,

        EDanceGroupDefaultTitleID_Member = 3,

        EDanceGroupDefaultTitleID_Custom = 4,
    }

    /// <summary>
    /// Byte-backed. After None at 0 the members count up implicitly: Sign 1, MainBase 2, Tree 3,
    /// Spring 4, ThrowSoap 5, PickUpSoap 6 and BuildStage 7. There is no Max member.
    /// </summary>
    public enum EDanceGroupOperationType : byte
    {

        EDanceGroupOperationType_None = 0,
        EDanceGroupOperationType_Sign,
        EDanceGroupOperationType_MainBase,
        EDanceGroupOperationType_Tree,
        EDanceGroupOperationType_Spring,//洗澡
        EDanceGroupOperationType_ThrowSoap,//丢香皂 洗完的结输动作
        EDanceGroupOperationType_PickUpSoap,//捡香皂还香皂动作
        EDanceGroupOperationType_BuildStage,//舞台建设
    }

    /// <summary>
    /// Success is 0, which is also the default, so a zero-initialized result reads as success; the
    /// failure reasons take 1 to 14 with no gaps.
    /// </summary>
    public enum ECreateRoomRes : byte
    {
        ECreateRoomRes_Success = 0,

        ECreateRoomRes_NotInLobby = 1,

        ECreateRoomRes_InRoom = 2,

        ECreateRoomRes_EmptyRoomName = 3,

        ECreateRoomRes_NameTooLong = 4,

        ECreateRoomRes_PasswordTooLong = 5,

        ECreateRoomRes_WrongScene = 6,

        ECreateRoomRes_WrongBossID = 7,

        ECreateRoomRes_NoSupport = 8,

        ECreateRoomRes_IsSingle = 9,

        ECreateRoomRes_IsMarried = 10,

        ECreateRoomRes_NotEquipedRing = 11,

        ECreateRoomRes_CoupleNotOnline = 12,

        ECreateRoomRes_LowCoupleLevel = 13,

        ECreateRoomRes_LockedBossID = 14,
    }

    /// <summary>
    /// Success 0 and failures 1 to 9. InRoom is 2 here as in ECreateRoomRes, but InDancing is 6
    /// here and 5 in EInvitePlayerRes.
    /// </summary>
    public enum EEnterRoomRes : byte
    {
        EEnterRoomRes_Success = 0,

        EEnterRoomRes_NoRoom = 1,

        EEnterRoomRes_InRoom = 2,

        EEnterRoomRes_RequirePassword = 3,

        EEnterRoomRes_IncorrectPassword = 4,

        EEnterRoomRes_Full = 5,

        EEnterRoomRes_InDancing = 6,

        EEnterRoomRes_NotSupport = 7,

        EEnterRoomRes_NotGroup = 8,

        EEnterRoomRes_GroupNotApply = 9,
    }

    /// <summary>
    /// Four outcomes, numbered 0 to 3.
    /// </summary>
    public enum EQuickEnterRoomRes : byte
    {
        EQuickEnterRoomRes_Success = 0,

        EQuickEnterRoomRes_InRoom = 1,

        EQuickEnterRoomRes_NotSupport = 2,

        EQuickEnterRoomRes_NoEmptyRoom = 3,
    }

    /// <summary>
    /// Lobby at 0 is the default, and Max at 3 equals the count of invite kinds.
    /// </summary>
    public enum ERoomInviteType : byte
    {
        ERoomInviteType_Lobby = 0,

        ERoomInviteType_Friend = 1,

        ERoomInviteType_Global = 2,

        ERoomInviteType_Max = 3,
    }

    /// <summary>
    /// Success 0 and failures 1 to 8; the two group reasons take 7 and 8 here but 8 and 9 in
    /// EEnterRoomRes.
    /// </summary>
    public enum EInvitePlayerRes : byte
    {
        EInvitePlayerRes_Success = 0,

        EInvitePlayerRes_NotInRoom = 1,

        EInvitePlayerRes_NoPrivilege = 2,

        EInvitePlayerRes_WrongInviteType = 3,

        EInvitePlayerRes_TooManyInvitee = 4,

        EInvitePlayerRes_InDancing = 5,

        EInvitePlayerRes_NotSupport = 6,

        EInvitePlayerRes_NotGroup = 7,

        EInvitePlayerRes_GroupNotApply = 8,
    }

    /// <summary>
    /// Success 0 and failures 1 to 3.
    /// </summary>
    public enum EGetInviteeListRes : byte
    {
        EGetInviteeListRes_Success = 0,

        EGetInviteeListRes_NotInRoom = 1,

        EGetInviteeListRes_NoPrivilege = 2,

        EGetInviteeListRes_TooFrequent = 3,
    }

    /// <summary>
    /// Unlike EEnterRoomRes, InRoom is 1 here and NoRoom 2.
    /// </summary>
    public enum EInviteeResponseRes : byte
    {
        EInviteeResponseRes_Success = 0,

        EInviteeResponseRes_InRoom = 1,

        EInviteeResponseRes_NoRoom = 2,

        EInviteeResponseRes_NotInvited = 3,

        EInviteeResponseRes_Full = 4,

        EInviteeResponseRes_InDancing = 5,
    }

    /// <summary>
    /// Success 0 and failures 1 to 7, with NotSupport at 6.
    /// </summary>
    public enum EKickPlayerRes : byte
    {
        EKickPlayerRes_Success = 0,

        EKickPlayerRes_NotInRoom = 1,

        EKickPlayerRes_NoPrivilege = 2,

        EKickPlayerRes_IsSelf = 3,

        EKickPlayerRes_NoPlayer = 4,

        EKickPlayerRes_InDancing = 5,

        EKickPlayerRes_NotSupport = 6,

        EKickPlayerRes_VIPProtection = 7,
    }

    /// <summary>
    /// Only three outcomes; InDancing is 2 here, lower than in any other result set in this file.
    /// </summary>
    public enum EQuitRoomRes : byte
    {
        EQuitRoomRes_Success = 0,

        EQuitRoomRes_NotInRoom = 1,

        EQuitRoomRes_InDancing = 2,
    }

    /// <summary>
    /// The largest result set, with failures 1 to 16; the four hot spring reasons take 13 to 16.
    /// </summary>
    public enum EExecuteActionRes : byte
    {
        EExecuteActionRes_Success = 0,

        EExecuteActionRes_NotInRoom = 1,

        EExecuteActionRes_WrongAction = 2,

        EExecuteActionRes_NotEnoughItem = 3,

        EExecuteActionRes_TargetNotExist = 4,

        EExecuteActionRes_DuplicateInvite = 5,

        EExecuteActionRes_TargetInAction = 6,

        EExecuteActionRes_InDancing = 7,

        EExecuteActionRes_InSpriteCatching = 8,

        EExecuteActionRes_InGodBlessing = 9,

        EExecuteActionRes_BabyNotCarry = 10,

        EExecuteActionRes_InAction = 11,

        EExecuteActionRes_NotSupport = 12,

        EExecuteActionRes_NotInHotSpring = 13,

        EExecuteActionRes_TargetNotInHotSpring = 14,

        EExecuteActionRes_InHotSpring = 15,

        EExecuteActionRes_TargetInHotSpring = 16,
    }

    /// <summary>
    /// Success 0 and failures 1 to 7.
    /// </summary>
    public enum EChangeRoomInfoRes : byte
    {
        EChangeRoomInfoRes_Success = 0,

        EChangeRoomInfoRes_NotInRoom = 1,

        EChangeRoomInfoRes_NoPrivilege = 2,

        EChangeRoomInfoRes_EmptyName = 3,

        EChangeRoomInfoRes_NameTooLong = 4,

        EChangeRoomInfoRes_PasswordTooLong = 5,

        EChangeRoomInfoRes_InDancing = 6,

        EChangeRoomInfoRes_NotSupport = 7,
    }

    /// <summary>
    /// Here EchangeRoomHostRes_NotSupport takes 1 and NotInRoom moves to 2, as in
    /// EChangeDropSettingsRes; the other result sets that have NotInRoom put it at 1.
    /// </summary>
    public enum EChangeRoomHostRes : byte
    {
        EChangeRoomHostRes_Success = 0,

        EchangeRoomHostRes_NotSupport = 1,

        EChangeRoomHostRes_NotInRoom = 2,

        EChangeRoomHostRes_NoPrivilege = 3,

        EChangeRoomHostRes_IsSelf = 4,

        EChangeRoomHostRes_NoPlayer = 5,

        EChangeRoomHostRes_NotDancer = 6,

        EChangeRoomHostRes_InDancing = 7,
    }

    /// <summary>
    /// Success 0 and failures 1 to 5.
    /// </summary>
    public enum EChangeRoomPosStateRes : byte
    {
        EChangeRoomPosStateRes_Success = 0,

        EChangeRoomPosStateRes_NotInRoom = 1,

        EChangeRoomPosStateRes_NoPrivilege = 2,

        EChangeRoomPosStateRes_HasPlayer = 3,

        EChangeRoomPosStateRes_NotChanged = 4,

        EChangeRoomPosStateRes_InDancing = 5,
    }

    public enum EChangeRoomRoleStateRes : byte
    {
        EChangeRoomRoleStateRes_Success = 0,

        EChangeRoomRoleStateRes_NotInRoom = 1,

        EChangeRoomRoleStateRes_IsHost = 2,

        EChangeRoomRoleStateRes_InDancing = 3,

        EChangeRoomRoleStateRes_WrongState = 4,

        EChangeRoomRoleStateRes_NoPrivilege = 5,

        EChangeRoomRoleStateRes_NotChanged = 6,
    }

    /// <summary>
    /// IsReady is 5 and NoPos 6; IsHost and InDancing take 2 and 3, the same numbers as in
    /// EChangeRoomRoleStateRes.
    /// </summary>
    public enum EChangeRoomRoleTypeRes : byte
    {
        EChangeRoomRoleTypeRes_Success = 0,

        EChangeRoomRoleTypeRes_NotInRoom = 1,

        EChangeRoomRoleTypeRes_IsHost = 2,

        EChangeRoomRoleTypeRes_InDancing = 3,

        EChangeRoomRoleTypeRes_NotChanged = 4,

        EChangeRoomRoleTypeRes_IsReady = 5,

        EChangeRoomRoleTypeRes_NoPos = 6,
    }

    /// <summary>
    /// Success 0 and failures 1 to 4.
    /// </summary>
    public enum EChangeDropSettingsRes : byte
    {
        EChangeDropSettingsRes_Success = 0,

        EChangeDropSettingsRes_NotSupport = 1,

        EChangeDropSettingsRes_NotInRoom = 2,

        EChangeDropSettingsRes_InDancing = 3,

        EChangeDropSettingsRes_NotEnoughApt = 4,
    }

    /// <summary>
    /// Failures run 1 to 10, with the three music checks at 6 to 8.
    /// </summary>
    public enum EChangeDanceInfoRes : byte
    {
        EChangeDanceInfoRes_Success = 0,

        EChangeDanceInfoRes_NotInRoom = 1,

        EChangeDanceInfoRes_NoPrivilege = 2,

        EChangeDanceInfoRes_InDancing = 3,

        EChangeDanceInfoRes_NotChanged = 4,

        EChangeDanceInfoRes_WrongScene = 5,

        EChangeDanceInfoRes_WrongMusicLevel = 6,

        EChangeDanceInfoRes_WrongMusicMode = 7,

        EChangeDanceInfoRes_WrongMusicID = 8,

        EChangeDanceInfoRes_NoSupport = 9,

        EChangeDanceInfoRes_WrongTeamType = 10,
    }

    /// <summary>
    /// Failures run 1 to 9; the members at 8 and 9 are named with Tostart, so any lookup by name
    /// must use that form.
    /// </summary>
    public enum ERequestToStartRes : byte
    {
        ERequestToStartRes_Success = 0,

        ERequestToStartRes_NotInRoom = 1,

        ERequestToStartRes_NoPrivilege = 2,

        ERequestToStartRes_InDancing = 3,

        ERequestToStartRes_NotAllReady = 4,

        ERequestToStartRes_NotEnoughDancer = 5,

        ERequestToStartRes_TeamPlayerNumNotEqual = 6,

        ERequestToStartRes_FightNotGameNum = 7,

        ERequestTostartRes_FightstateError = 8,

        ERequestTostartRes_FightGroupNotApply = 9,
    }

    //房间角色状态
    public enum ERoomRoleState : byte
    {
        /// <summary>
        /// None at 0 is the default; the states the comments mark as occupied run from Wait at 1 to
        /// Playing at 4.
        /// </summary>
        ERoomRoleState_None = 0,

        //有人，等待

        ERoomRoleState_Wait = 1,

        //有人，准备

        ERoomRoleState_Ready = 2,

        //有人，繁忙中（亲密动作、精灵捕捉等）

        ERoomRoleState_Busy = 3,

        //有人，跳舞中

        ERoomRoleState_Playing = 4,

        /// <summary>
        /// Max at 5 is one past Playing.
        /// </summary>
        ERoomRoleState_Max = 5,
    }

    // 队伍类型
    public enum ERoomTeamType : byte
    {
        /// <summary>
        /// None at 0 is the default team type.
        /// </summary>
        ERoomTeamType_None = 0,     // 正常

        ERoomTeamType_Couple = 1,   // 情侣
    }

    // 队伍颜色（只有多人有）
    public enum ERoomTeamColor : byte
    {
        /// <summary>
        /// None at 0 is the default, so a team has no color unless it is set to Red or Blue.
        /// </summary>
        ERoomTeamColor_None = 0,

        ERoomTeamColor_Red = 1,     // red
        ERoomTeamColor_Blue = 2,    // blue
    }
    //房间移动方式
    public enum ERoomMoveType : byte
    {
        /// <summary>
        /// Walk at 0 is the default; the seven modes take 0 to 6 and Max at 7 equals their count.
        /// </summary>
        ERoomMoveType_Walk = 0,

        ERoomMoveType_DriveCar = 1,

        ERoomMoveType_Fly = 2,

        ERoomMoveType_Sprite = 3,

        ERoomMoveType_Flight = 4,

        ERoomMoveType_DriveFlight = 5,

        ERoomMoveType_SpriteFlight = 6,

        ERoomMoveType_Max = 7,
    }

    //房间退出去哪
    public enum ERoomQuitTo : byte
    {
        /// <summary>
        /// Lobby at 0 is the default destination.
        /// </summary>
        ERoomQuitTo_Lobby = 0,
        ERoomQuitTo_World = 1,
    }
    //房间退出原因
    public enum ERoomQuitType : byte
    {
        /// <summary>
        /// Reasons are explicit and contiguous from 0 to 10, with no Max member.
        /// </summary>
        ERoomQuitType_Active = 0,       //主动退出
        ERoomQuitType_SwitchRoom = 1,       //转场被动推出
        ERoomQuitType_Logout = 2,       //退出登录
        ERoomQuitType_HostKick = 3,     //房主踢
        ERoomQuitType_RoomDestroy = 4,      //房间解散或销毁
        ERoomQuitType_DancingKick = 5,      //舞蹈中被踢掉
        ERoomQuitType_WeddingCancelled = 6,     //婚礼取消
        ERoomQuitType_QuitDanceGroup = 7,        //退出舞队
        ERoomQuitType_DanceGroupDismiss = 8,  //舞队解散
        ERoomQuitType_NoticeRefresh = 9,    //偶像通告过期刷新，舞者都退出
        ERoomQuitType_PartyExpired = 10,    //派对过期，舞者退出
    }

    /// <summary>
    /// All at 0 is the default, so a zero-initialized value is All rather than None, which sits at
    /// 3.
    /// </summary>
    public enum EHomeVisit
    {
        EHomeVisit_All = 0,

        EHomeVisit_Acquaint = 1,

        EHomeVisit_Friends = 2,

        EHomeVisit_None = 3,
    }

    /// <summary>
    /// All at 0 is the default; the item kinds take 1 to 7.
    /// </summary>
    public enum EHomeItemType
    {
        EHomeItemType_All = 0,

        EHomeItemType_Seed = 1,

        EHomeItemType_Furn = 2,

        EHomeItemType_Feri = 3,

        EHomeItemType_Crop = 4,

        EHomeItemType_FurnSuit = 5,

        EHomeItemType_Material = 6,

        EHomeItemType_Timber = 7,
    }

    /// <summary>
    /// All sits at 3, after the three specific kinds, unlike EHomeItemType where All is 0.
    /// </summary>
    public enum EHomePlayerType
    {
        EHomePlayerType_Idle = 0,

        EHomePlayerType_Friend = 1,

        EHomePlayerType_Home = 2,

        EHomePlayerType_All = 3,
    }

    /// <summary>
    /// Each of the next three sets starts at 0, so Sprite, Idl and None are their defaults.
    /// </summary>
    public enum EHomeShowType
    {
        EHomeShowType_Sprite = 0,

        EHomeShowType_Pet = 1,
    }

    public enum EHomeShowState
    {
        EHomeShowState_Idl = 0,

        EHomeShowState_Move = 1,

        EHomeShowState_Action = 2,
    }

    public enum EHomePetState
    {
        EHomePetState_None = 0,

        EHomePetState_Show = 1,
    }

    /// <summary>
    /// After None at 0 the members count up implicitly: PullHands 1, TeasePlayer 2, GameBite 3,
    /// GameLink 4, GameFireWorkNormal 5, GameFireWorkLuxury 6, SitDown 7 and GetGift 8.
    /// </summary>
    public enum EDreamIslandInviteType
    {
        EDreamIslandInviteType_None = 0,
        EDreamIslandInviteType_PullHands,//拉手
        EDreamIslandInviteType_TeasePlayer,//调戏
        EDreamIslandInviteType_GameBite,//游戏：咬
        EDreamIslandInviteType_GameLink,//游戏仙女棒
        EDreamIslandInviteType_GameFireWorkNormal,//普通烟花游戏
        EDreamIslandInviteType_GameFireWorkLuxury,//豪华烟花
        EDreamIslandInviteType_SitDown,//背对背坐下
        EDreamIslandInviteType_GetGift,//赠送礼物
        /// <summary>
        /// Max is 9, one past GetGift.
        /// </summary>
        EDreamIslandInviteType_Max

    }

    #region 梦回岛数据

    #endregion
}
