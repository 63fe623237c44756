/*
 * Declares, inside the partial CClientCore class derived from CSingletonBase<CClientCore>, one
 * callback delegate type per message class. Most of these are S2C types. Each delegate returns
 * void and takes exactly one decoded message object, so any void method with that single parameter
 * type can serve as its handler. As nested types they are named CClientCore.X from outside the
 * class. A field of any of these types can combine several handlers with += and remove them with
 * -=.
 */
using System.Security.Cryptography;
using System.Timers;

using UnityEngine;

using JallaRa.Network;
using JallaRa.Network.Utility;



namespace JallaRa
{
    public partial class CClientCore : CSingletonBase<CClientCore>
    {
        // Idol_SearchGroupRes
        public delegate void MsgCallbackIdolSearchGroupRes(GameMsg_S2C_Idol_SearchGroupRes msg);

        // 投入沙漏结果
        public delegate void MsgCallbackInjectStarSandHandle(GameMsg_S2C_StarSign_InjectSandRes msg);

        /// <summary>
        /// Takes the reply message for a player invitation.
        /// </summary>
        public delegate void MsgCallbackInviteePlayerRes(GameMsg_S2C_InvitePlayerRes msg);

        /// <summary>
        /// A kick failure has a message type of its own. The parameter name fail only matters to
        /// callers that pass arguments by name.
        /// </summary>
        public delegate void MsgCallbackKickPlayerFail(GameMsg_S2C_KickPlayerFail fail);

        /// <summary>
        /// Create-role failure and success (the next delegate) arrive as two message types, so
        /// listening for both needs one handler of each delegate type.
        /// </summary>
        public delegate void MsgCallbackPlayerCreateRoleFail(GameMsg_S2C_CreateRoleFail msg);

        public delegate void MsgCallbackPlayerCreateRoleSucceed(GameMsg_S2C_CreateRoleSuc msg);

        //购买商城物品结果
        public delegate void MsgCallbackPurchaseShopItem(GameMsg_S2C_PurchaseShopItem msg);

        /// <summary>
        /// Quick-enter failure. Quitting, switching and starting have their own failure delegates.
        /// </summary>
        public delegate void MsgCallbackQuickEnterRoomFail(GameMsg_S2C_QuickEnterRoomFail msg);

        /// <summary>
        /// Room quit failure; the success case uses NotifyQuitRoomSuc.
        /// </summary>
        public delegate void MsgCallbackQuitRoomFailed(GameMsg_S2C_QuitRoomFail msg);

        /// <summary>
        /// Random-quest reply. Submitting is handled through MsgCallbackSubmitQuest, and the list
        /// and progress pushes through the PushMsgQuestList and PushMsgUpdateQuest delegates.
        /// </summary>
        public delegate void MsgCallbackRandQuest(GameMsg_S2C_RandQuestRes msg);

        /// <summary>
        /// Answer to an action-card invitation; the invitation itself arrives through
        /// PushMsgRecvAniCardInviteHandle.
        /// </summary>
        public delegate void MsgCallbackRecvAniCardInviteResHandle(GameMsg_S2C_ActionInviteeResponseRes msg);

        /// <summary>
        /// Blacklist removal reply. Additions use NotifyAddBlacklistHandle and the full list uses
        /// SyncBlacklistHandle.
        /// </summary>
        public delegate void MsgCallbackRemoveBlackListResHandle(GameMsg_S2C_RemoveBlacklistRes msg);

        /// <summary>
        /// 内部协议
        /// </summary>
        public delegate void MsgCallbackRequestToStartFail(GameMsg_S2C_RequestToStartFail msg);

        //在房间中执行动作卡
        public delegate void MsgCallbackRoomExecAniCard(GameMsg_S2C_ExecuteActionRes msg);

        //精灵命运新测试
        public delegate void MsgCallbackSpiritDoNewTest(GameMsg_S2C_Sprite_NewDoTestRes msg);

        //精灵捕获精灵结果
        public delegate void MsgCallbackSpriteCatchRes(GameMsg_S2C_Sprite_CatchRes msg);

        //精灵挑战精灵结果
        public delegate void MsgCallbackSpriteChallengeWithchRes(GameMsg_S2C_Sprite_ChallengeWitchRes msg);

        //更改精灵作用区域
        public delegate void MsgCallbackSpriteChangeArea(GameMsg_S2C_Sprite_ChangeAreaRes msg);

        //精灵更换携带结果
        public delegate void MsgCallbackSpriteChangeCarriedRes(GameMsg_S2C_Sprite_ChangeCarriedRes msg);

        //精灵更改名字结果
        public delegate void MsgCallbackSpriteChangeNameRes(GameMsg_S2C_Sprite_ChangeNameRes msg);

        //精灵尝试命运宝箱
        public delegate void MsgCallbackSpriteDestinyOpenBox(GameMsg_S2C_Sprite_DestinyOpenBoxRes msg);

        //精灵命运随机
        public delegate void MsgCallbackSpriteDestinyRandom(GameMsg_S2C_Sprite_DestinyRandomRes msg);

        //精灵操作老虎机
        public delegate void MsgCallbackSpriteDoSlotMachineRes(GameMsg_S2C_Sprite_DoSlotMachineRes msg);

        //精灵进行运动会
        public delegate void MsgCallbackSpriteDoSportsMeeting(GameMsg_S2C_Sprite_DoSportsMeetingRes msg);

        //精灵尝试结果
        public delegate void MsgCallbackSpriteDoTest(GameMsg_S2C_Sprite_DoTestRes msg);

        //精灵驯化结果
        public delegate void MsgCallbackSpriteEvolveRes(GameMsg_S2C_Sprite_EvolveRes msg);

        //精灵更新兑换物品
        public delegate void MsgCallbackSpriteExchangeRefreshRes(GameMsg_S2C_Sprite_ExchangeRefreshRes msg);

        //精灵进行兑换
        public delegate void MsgCallbackSpriteExchangeRes(GameMsg_S2C_Sprite_ExchangeRes msg);

        //精灵解锁兑换
        public delegate void MsgCallbackSpriteExchangeUnlockRes(GameMsg_S2C_Sprite_ExchangeUnlockRes msg);

        //精灵喂食结果
        public delegate void MsgCallbackSpriteFeedingRes(GameMsg_S2C_Sprite_FeedingRes msg);

        //精灵领取携带技能奖励
        public delegate void MsgCallbackSpriteGetCarrySkillRewardRes(GameMsg_S2C_Sprite_GetCarrySkillRewardRes msg);

        //精灵请求交易栏兑换
        public delegate void MsgCallbackSpriteGetExchangeListRes(GameMsg_S2C_Sprite_GetExchangeListRes msg);

        //精灵获取魔法阵列表
        public delegate void MsgCallbackSpriteGetMagicArrayListRes(GameMsg_S2C_Sprite_GetMagicArrayListRes msg);

        //精灵孵化结果
        public delegate void MsgCallbackSpriteHatchRes(GameMsg_S2C_Sprite_HatchRes msg);

        //精灵升级结果
        public delegate void MsgCallbackSpriteLevelUpRes(GameMsg_S2C_Sprite_LevelUpRes msg);

        //精灵领取魔法阵奖励
        public delegate void MsgCallbackSpriteMagicArrayReceiveRes(GameMsg_S2C_Sprite_MagicArrayReceiveRes msg);

        //精灵替换魔法阵
        public delegate void MsgCallbackSpriteMagicArrayReplaceRes(GameMsg_S2C_Sprite_MagicArrayReplaceRes msg);

        //加速魔法阵
        public delegate void MsgCallbackSpriteMagicArraySpeedUpRes(GameMsg_S2C_Sprite_MagicArraySpeedUpRes msg);

        //精灵解锁魔法阵
        public delegate void MsgCallbackSpriteMagicArrayUnlockRes(GameMsg_S2C_Sprite_MagicArrayUnlockRes msg);

        //精灵进行押注
        public delegate void MsgCallbackSpriteSportsBettingRes(GameMsg_S2C_Sprite_SportsBettingRes msg);

        //精灵召唤结果
        public delegate void MsgCallbackSpriteSummonRes(GameMsg_S2C_Sprite_SummonRes msg);

        //通知精灵使用了星宿技
        public delegate void MsgCallbackSpriteUseStarSkill(GameMsg_S2C_Sprite_UseStarSkillRes msg);

        //开始婚礼失败
        public delegate void MsgCallbackStartWeddingFailHandle(GameMsg_S2C_StartWeddingFail handle);

        public delegate void MsgCallbackSubmitQuest(GameMsg_S2C_SubmitQuestRes msg);

        public delegate void MsgCallbackSwitchRoomFail(GameMsg_S2C_SwitchRoomFail msg);

        //祈愿井_抽奖
        public delegate void MsgCallbackWishingWellCallResHandel(GameMsg_S2C_WishingWellCall msg);

        //祈愿井_兑换礼物奖励
        public delegate void MsgCallbackWishingWellExchangeItemResHandel(GameMsg_S2C_WishingWellExchangeItem msg);

        //祈愿井_刷新礼物
        public delegate void MsgCallbackWishingWellRefreshExchangeResHandel(GameMsg_S2C_WishingWellRefreshExchangeItem msg);

        /// <summary>
        /// The home delegates for visit permission, rename and level-up each take their own message
        /// type. The parameter name handle has no effect beyond named arguments.
        /// </summary>
        public delegate void MsgHomeChangeCanVisit(GameMsg_S2C_ChangeHomeVisitRes handle);

        public delegate void MsgHomeChangeName(GameMsg_S2C_ChangeHomeNameRes handle);

        /// <summary>
        /// 房间非通用协议
        /// </summary>
        public delegate void MsgHomeLevelUpRes(GameMsg_S2C_HomeLevelUpRes handle);

        /// <summary>
        /// Takes the result of sending a present; present info pushes use PushMsgPresentInfoHandle.
        /// </summary>
        public delegate void MsgSendPresentResultHandle(GameMSG_S2C_SendPresentResult msg);

        // Blacklist
        public delegate void NotifyAddBlacklistHandle(GameMsg_S2C_NotifyAddBlacklist msg);

        /// <summary>
        /// Notice that a friend application was refused. Lists, applications and updates come
        /// through the PushMsgFriend delegates.
        /// </summary>
        public delegate void NotifyBeFriendRefuseApplicationHandle(GameMSG_S2C_BeRefuseApplication msg);

        //舞队改变舞宣言结果
        public delegate void NotifyChangeDanceInfoSuc(GameMsg_S2C_ChangeDanceInfoSuc msg);

        //改变房间房主
        public delegate void NotifyChangeRoomHostSuc(GameMsg_S2C_ChangeRoomHostSuc msg);

        /// <summary>
        /// Carries changed room info. Separate delegates cover the host, move type, position state,
        /// role state, role type, team color and role level.
        /// </summary>
        public delegate void NotifyChangeRoomInfoSuc(GameMsg_S2C_ChangeRoomInfoSuc msg);

        //改变房间转圈方式结果
        public delegate void NotifyChangeRoomMoveType(GameMsg_S2C_ChangeRoomMoveType msg);

        public delegate void NotifyChangeRoomPosStateSuc(GameMsg_S2C_ChangeRoomPosStateSuc msg);

        //改变角色等级
        public delegate void NotifyChangeRoomRolePosLevelSucHandle(GameMsg_S2C_ChangeRoomRolePosLevelSuc suc);

        public delegate void NotifyChangeRoomRoleStateSuc(GameMsg_S2C_ChangeRoomRoleStateSuc msg);

        //改变角色形象结果
        public delegate void NotifyChangeRoomRoleTypeSuc(GameMsg_S2C_ChangeRoomRoleTypeSuc handle);

        //改变房间阵营结果
        public delegate void NotifyChangeRoomTeamColorSuc(GameMsg_S2C_ChangeRoomTeamColorSuc handle);

        //变更BOSS结果
        public delegate void NotifyChangeStarSignBossSuc(GameMsg_S2C_ChangeStarSignBossSuc handle);

        // 队伍改变类型成功，只有队伍创建玩家能改变队伍类型
        public delegate void NotifyChangeTeamTypeSuc(GameMsg_S2C_ChangeTeamTypeSuc msg);

        // 通知 舞蹈准备阶段 开始读条
        public delegate void NotifyDancePreparing(GameMsg_S2C_Preparing msg);

        /// <summary>
        /// The dancing notifications each have their own message type and delegate: kick, reward,
        /// vote, round result, start, end, preparation and progress.
        /// </summary>
        public delegate void NotifyDancingKick(GameMsg_S2C_NotifyDancingKick msg);

        public delegate void NotifyDancingReward(GameMsg_S2C_DancingReward msg);

        // 某轮次归属决定
        public delegate void NotifyDancingTargetResultHandle(GameMsg_S2C_DancingTargetResult handle);

        //某人举手
        public delegate void NotifyDancingVote(GameMsg_S2C_NotifyDancingVote msg);

        //收集星星结果
        public delegate void NotifyDropStarsHandle(GameMsg_S2C_NotifyDropStars msg);

        public delegate void NotifyEndDancing(GameMsg_S2C_EndDancing msg);

        //当进入演出界面时 一个人进入
        public delegate void NotifyEnterDancingScene(GameMsg_S2C_EnterDancingScene msg);

        /// <summary>
        /// A player entering; players leaving use NotifyQuitPlayer.
        /// </summary>
        public delegate void NotifyEnterPlayer(GameMsg_S2C_NotifyEnterPlayer msg);

        //新玩家被邀请
        public delegate void NotifyInvitee(GameMsg_S2C_NotifyInvitee msg);

        public delegate void NotifyPlayerMoveToHandle(GameMsg_S2C_PlayerMoveTo msg);

        /// <summary>
        /// Progress of the preparation phase; its start has its own delegate, NotifyDancePreparing.
        /// </summary>
        public delegate void NotifyPreparingProgress(GameMsg_S2C_PreparingProgress msg);

        //中途5秒拒绝 此时玩家没有退出房间
        public delegate void NotifyQuitHalfway(GameMsg_S2C_QuitHalfway msg);

        // 主动请求退出房间
        public delegate void NotifyQuitPlayer(GameMsg_S2C_NotifyQuitePlayer msg);

        /// <summary>
        /// A successful room quit, kept apart from the NotifyQuitHalfway and NotifyQuitPlayer
        /// messages.
        /// </summary>
        public delegate void NotifyQuitRoomSuc(GameMsg_S2C_QuitRoomSuc msg);

        //同步精灵信息
        public delegate void NotifySpriteInfo(GameMsg_S2C_SyncSpriteInfo handle);

        //刷新数量
        public delegate void NotifySpriteRefreshPoint(GameMsg_S2C_SyncSpriteRefreshPoint handle);

        //刷新点位状态
        public delegate void NotifySpriteRefreshPointState(GameMsg_S2C_SyncSpriteRefreshPointState handle);

        //继续使用魔法阵
        public delegate void NotifySpriteUsingStarSkill(GameMsg_S2C_SyncSpriteStarSkill handle);

        /// <summary>
        /// Dance start; the matching end message goes to NotifyEndDancing.
        /// </summary>
        public delegate void NotifyStartDancing(GameMsg_S2C_StartDancing msg);

        //开始婚礼成功
        public delegate void NotifyStartWeddingSucHandle(GameMsg_S2C_StartWeddingSuc handle);

        /// <summary>
        /// Round mark sync. Boss round information uses PushMsgRoomBossRoundMarkInfoHandle instead.
        /// </summary>
        public delegate void NotifySyncRoundMark(GameMsg_S2C_SyncRoundMark msg);

        public delegate void NotifyUpdateEffect(GameMsg_S2C_UpdateEffect msg);

        //改变角色等级结果
        public delegate void NotifyUpdateRoomRoleLevel(GameMsg_S2C_UpdateRoleLevel handle);

        //改变废话名字
        public delegate void NotifyUpdateRoomRoleName(GameMsg_S2C_UpdateRoleName handle);

        // 舞队同步
        public delegate void PushDanceGroup_SyncInfo(GameMsg_S2C_DanceGroup_SyncInfo msg);

        /// <summary>
        /// Auto-speech reply; the auto-chat settings sync uses PushMsgSyncAutoChatInfo.
        /// </summary>
        public delegate void PushMsgChatAutoSpeechRes(GameMsg_S2C_AutoSpeechResponse msg);

        //聊天 请求离线信息返回_限20条
        public delegate void PushMsgChatOfflineMsgRes(GameMsg_S2C_Chat_OfflineMsg msg);

        /// <summary>
        /// Takes a GameMsg_S2C_Chat_PrivateSelf message. Offline chat uses PushMsgChatOfflineMsgRes
        /// and PushMsgSyncOfflineMsg.
        /// </summary>
        public delegate void PushMsgChatPrivToSelfHandle(GameMsg_S2C_Chat_PrivateSelf msg);

        //舞队称号 任命
        public delegate void PushMsgDanceGroupAssignTitle(GameMsg_S2C_DanceGroup_NotifyAssignTitle msg);

        // 通知转让队长
        public delegate void PushMsgDanceGroupChangeLeader(GameMsg_S2C_DanceGroup_NotifyChangeLeader msg);

        //通知解散舞队
        public delegate void PushMsgDanceGroupDismiss(GameMsg_S2C_DanceGroup_NotifyDismiss msg);

        //舞队称号 罢免
        public delegate void PushMsgDanceGroupRemoveTitle(GameMsg_S2C_DanceGroup_NotifyRemoveTitle msg);

        //通知修改舞队名称
        public delegate void PushMsgDanceGroupRename(GameMsg_S2C_DanceGroup_NotifyRename msg);

        //重置周贡献
        public delegate void PushMsgDanceGroupResetContribute(GameMsg_S2C_DanceGroup_NotifyResetContribute msg);

        //通知修改公告信息
        public delegate void PushMsgDanceGroupUpdateAnnouncement(GameMsg_S2C_DanceGroup_NotifyUpdateAnnouncement msg);

        //通知修改舞队设施
        public delegate void PushMsgDanceGroupUpdateFacility(GameMsg_S2C_DanceGroup_NotifyUpdateFacility msg);

        //通知修改舞队头衔
        public delegate void PushMsgDanceGroupUpdateTitle(GameMsg_S2C_DanceGroup_NotifyUpdateTitle msg);

        // 同步舞队设施信息
        public delegate void PushMsgDanceGroup_SyncFacility(GameMsg_S2C_DanceGroup_SyncFacility msg);

        // 申请作废
        public delegate void PushMsgDanceGroupeApplyApplyInvalid(GameMsg_S2C_DanceGroup_NotifyApplyInvalid msg);

        //新成员成员
        public delegate void PushMsgDanceGroupeMemberIn(GameMsg_S2C_DanceGroup_NotifyMemberIn msg);

        //更新成员信息
        public delegate void PushMsgDanceGroupeUpdateMemberInfo(GameMsg_S2C_DanceGroup_UpdateMemberInfo msg);

        // 成员退出舞队
        public delegate void PushMsgDanceGroupemberOut(GameMsg_S2C_DanceGroup_NotifyMemberOut msg);

        /// <summary>
        /// The friend delegates each take their own message type: a forwarded application, the
        /// application list, acceptance, removal, the full friend list, pairing and info updates.
        /// </summary>
        public delegate void PushMsgFriendApplyHandle(GameMsg_S2C_FriendApplicationForward msg);

        public delegate void PushMsgFriendApplyListHandle(GameMsg_S2C_FriendApplicationList msg);

        public delegate void PushMsgFriendHasBeenAcceptedHandle(GameMsg_S2C_NotifyHasBeenAccepted msg);

        public delegate void PushMsgFriendHasBeenRemoveHandle(GameMsg_S2C_HasBeenRemovedFriend msg);

        public delegate void PushMsgFriendListHandle(GameMsg_S2C_FriendList msg);

        public delegate void PushMsgFriendNotityHasMakePairHandel(GameMsg_S2C_NotityHasMakePair msg);

        public delegate void PushMsgFriendUpdateInfoHandel(GameMsg_S2C_UpdateFriendInfo msg);

        public delegate void PushMsgGetCheckInInfoHandle(GameMsg_S2C_GetCheckInInfo msg);

        /// <summary>
        /// Star sign sync push; the sand injection reply uses MsgCallbackInjectStarSandHandle.
        /// </summary>
        public delegate void PushMsgGetStarSignInfoHandle(GameMsg_S2C_StarSign_SyncInfo msg);

        //偶像协会 触发信息_此时会有一条红点提示，点击消除
        public delegate void PushMsgIdolNotifyApply(GameMsg_S2C_Idol_NotifyApply msg);

        //偶像协会 申请被处理
        public delegate void PushMsgIdolNotifyApplyInvalid(GameMsg_S2C_Idol_NotifyApplyInvalid msg);

        //偶像协会 转让会长
        public delegate void PushMsgIdolNotifyChangeLeader(GameMsg_S2C_Idol_NotifyChangeLeader msg);

        //偶像协会 解散通知
        public delegate void PushMsgIdolNotifyDismiss(GameMsg_S2C_Idol_NotifyDismiss msg);

        //偶像协会 通知新成员入会
        public delegate void PushMsgIdolNotifyMemberIn(GameMsg_S2C_Idol_NotifyMemberIn msg);

        //偶像协会 成员离开
        public delegate void PushMsgIdolNotifyMemberOut(GameMsg_S2C_Idol_NotifyMemberOut msg);

        //偶像协会 修改名称
        public delegate void PushMsgIdolNotifyRename(GameMsg_S2C_Idol_NotifyRename msg);

        //偶像协会 同步偶像协会信息
        public delegate void PushMsgIdolSyncGroupInfo(GameMsg_S2C_Idol_SyncGroupInfo msg);

        //偶像协会 同步角色偶像协会信息
        public delegate void PushMsgIdolSyncRoleInfo(GameMsg_S2C_Idol_SyncRoleInfo msg);

        //偶像协会 更新偶像协会概要信息
        public delegate void PushMsgIdolUpdateBaseInfo(GameMsg_S2C_Idol_UpdateBaseInfo msg);

        //偶像协会 更新成员信息
        public delegate void PushMsgIdolUpdateMemberInfo(GameMsg_S2C_Idol_UpdateMemberInfo msg);

        /// <summary>
        /// The only delegate here whose message type name has no S2C part.
        /// </summary>
        public delegate void PushMsgLoginHeartBeatRequest(GameMsg_HeartBeatRequest msg);

        //匹配舞会中玩家结果
        public delegate void PushMsgMatchDanPartyPlayerSuc(GameMsg_S2C_DancePartyPrepareMatch msg);

        public delegate void PushMsgObjectInterection(GameMsg_S2C_NotifyObjectInterection msg);

        /// <summary>
        /// Takes GameMsg_S2C_RequireCreateRole. Creation success and failure each have a separate
        /// MsgCallback delegate.
        /// </summary>
        public delegate void PushMsgPlayerCreateRoleRequest(GameMsg_S2C_RequireCreateRole msg);

        public delegate void PushMsgPresentInfoHandle(GameMSG_S2C_PushPresentInfo msg);

        //购买商城物品结果
        public delegate void PushMsgPurchaseShopInfo(GameMsg_S2C_PurchaseShopInfo msg);

        /// <summary>
        /// Quest list push. Day, month and general progress updates use PushMsgUpdateQuestDay,
        /// PushMsgUpdateQuestMonth and PushMsgUpdateQuestRes.
        /// </summary>
        public delegate void PushMsgQuestList(GameMsg_S2C_GetQuestListRes msg);

        /// <summary>
        /// Action-card invitation push. The end of an action goes to PushMsgRemoveAniCardHandle and
        /// its execution to PushMsgRoomNotifyExecAniCardHandle.
        /// </summary>
        public delegate void PushMsgRecvAniCardInviteHandle(GameMsg_S2C_NotifyActionInvitee msg);

        //属性变更
        public delegate void PushMsgRefreshAttrChange(GameMsg_S2C_RefreshAttrChange msg);

        //通知给其他人同步刷新背包
        public delegate void PushMsgRefreshItemForOther(GameMsg_S2C_RefreshItemForOther handle);

        public delegate void PushMsgRemoveAniCardHandle(GameMsg_S2C_NotifyEndAction msg);

        public delegate void PushMsgRoleVIPInfoChangedNew(GameMsg_S2C_NotifyRoleVIPInfoChanged handle);

        //Boss回合对应的一轮事件
        public delegate void PushMsgRoomBossRoundMarkInfoHandle(GameMsg_S2C_SyncStarSignBossInfo handle);

        public delegate void PushMsgRoomNotifyExecAniCardHandle(GameMsg_S2C_NotifyExecuteAction msg);

        // 精灵主动触发了追随技能
        public delegate void PushMsgSpriteCarrySkillTrigger(GameMsg_S2C_Sprite_CarrySkillTrigger msg);

        //通知所有已有精灵
        public delegate void PushMsgSpriteSelfSprites(GameMsg_S2C_Sprite_SyncSelfSprites msg);

        public delegate void PushMsgSyncAutoChatInfo(GameMsg_S2C_SyncAutoChatInfo msg);

        /// <summary>
        /// Beautify info sync. Unlocking a decoration uses PushMsgUnlockBeautifyHandle, whose
        /// message type MSG_S2C_NotifyUnlockBeautify has no GameMsg prefix.
        /// </summary>
        public delegate void PushMsgSyncBeautifyInfoHandle(GameMSG_S2C_SyncBeautifyInfo msg);

        //聊天 同步聊天离线消息
        public delegate void PushMsgSyncOfflineMsg(GameMsg_S2C_Chat_SyncOfflineMsg msg);

        //解锁美化装饰成功
        public delegate void PushMsgUnlockBeautifyHandle(MSG_S2C_NotifyUnlockBeautify msg);

        //通知返回权限更新_有待更新
        public delegate void PushMsgUpdatePermission(GameMsg_S2C_UpdatePermission msg);

        // 更新任务进度_3
        public delegate void PushMsgUpdateQuestDay(GameMsg_S2C_UpdateQuestDayRes msg);

        public delegate void PushMsgUpdateQuestMonth(GameMsg_S2C_UpdateQuestMonthRes msg);

        // 推送任务
        public delegate void PushMsgUpdateQuestRes(GameMsg_S2C_UpdateQuestRes msg);

        //祈愿井 推送信息
        public delegate void PushMsgWishingWellInfoHandel(GameMsg_S2C_WishingWellInfo msg);

        /// <summary>
        /// Full blacklist sync, as opposed to the single-entry add notification.
        /// </summary>
        public delegate void SyncBlacklistHandle(GameMsg_S2C_SyncBlacklist msg);

        /// <summary>
        /// Takes GameMsg_S2C_UpdateDanceGroupName. PushMsgDanceGroupRename takes a different type,
        /// GameMsg_S2C_DanceGroup_NotifyRename.
        /// </summary>
        public delegate void UpdateDanceGroupName(GameMsg_S2C_UpdateDanceGroupName handle);
    }
}
