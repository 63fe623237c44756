namespace JallaRa
{
    /// <summary>
    /// 成就类型
    /// </summary>
    public enum EAchievementType
    {
        /// <summary>
        /// Positional values. EAchievementType_Max is one past the last real type, so new types go
        /// before it to keep it a valid bound.
        /// </summary>
        EAchievementType_None,
        EAchievementType_Level,//冒险等级
        EAchievementType_VIPLevel,//VIP等级
        EAchievementType_CheckIn,//特定日期打卡
        EAchievementType_FinishRandQuest,//累计完成任务数量
        EAchievementType_Wish,//随心翻牌娃娃
        EAchievementType_CatchSprite,//精灵收集数量
        EAchievementType_SpriteMaxStar,//获得满星精灵数量
        EAchievementType_GetGold,//累计获得金币
        EAchievementType_ConsumeGold,//累计消耗金币
        EAchievementType_GetPt,//累计获得舞点
        EAchievementType_ConsumePt,//累计消耗舞点
        EAchievementType_GetGem,//累计获得钻石
        EAchievementType_ConsumeGem,//累计消耗钻石
        EAchievementType_SignStarBoss,//签约星座boss数量
        EAchievementType_PerformGradeS,//演出S级评分
        EAchievementType_BubbleGradeS,//泡泡达人S级评分
        EAchievementType_AuditionGradeS,//星梦试镜S级评分
        EAchievementType_DynamicGradeS,//动感乐园S级评分
        EAchievementType_TrackGradeS,//超燃赛道S级评分
        EAchievementType_DanceParty,//派对参与
        EAchievementType_Lovers,//恋爱任务数量
        EAchievementType_Couple,//情侣动作
        EAchievementType_Popularity,//人气
        EAchievementType_Wealth,//财富
        EAchievementType_InteractiveAction,//互动动作
        EAchievementType_Contribute,//舞团贡献
        EAchievementType_StarSign,//占卜星座
        EAchievementType_EquipClothes,//解锁特定服饰ID
        EAchievementType_EquipDecoration,//解锁特定装饰ID
        EAchievementType_EquipSpecial,//解锁特定特殊动作问号
        EAchievementType_Max,
    }
    /// <summary>
    /// 成就状态
    /// </summary>
    public enum EAchievementState : byte
    {
        /// <summary>
        /// Backed by byte. The state runs in order: Processing (0), then Completed (1), then Reward
        /// (2).
        /// </summary>
        EAchievementState_Processing,
        EAchievementState_Completed,//已完成
        EAchievementState_Reward,//已领奖
    }
    // 销毁类型
    public enum BuildStyleType
    {
        // 空类型
        BuildStyleType_None,
        // 墙纸
        BuildStyleType_Wall,
        // 地板
        BuildStyleType_Floor,

    }
    // 邀请玩家回复情况
    public enum EActionInviteeResponseRes : byte
    {
        /// <summary>
        /// Backed by byte with explicit codes. Only 0 means acceptance; every other code is a
        /// reason the invite failed.
        /// </summary>
        EActionInviteeResponseRes_Success = 0,//接受
        EActionInviteeResponseRes_NotInRoom = 1,//不在同一房间
        EActionInviteeResponseRes_WrongAction = 2,//选择动作发生变化
        EActionInviteeResponseRes_InviterNotExist = 3,//发起者不存在
        EActionInviteeResponseRes_Timeout = 4,//过期
        EActionInviteeResponseRes_InAction = 5,//已被邀请
        EActionInviteeResponseRes_NotEnoughItem = 6,//物品不够
        EActionInviteeResponseRes_InDancing = 7,//跳舞中
        EActionInviteeResponseRes_InSpriteCatching = 8,//浪浪抓捕中
        EActionInviteeResponseRes_InviterInAction = 9,//发起者在忙
        EActionInviteeResponseRes_NotSupport = 10,//路径类动作不支持
        /// <summary>
        /// Codes 11 to 14 pair up: the invitee-side check comes first, and the inviter-side check
        /// follows.
        /// </summary>
        EActionInviteeResponseRes_NotInHotSpring = 11,//中止服务状态状态不匹配
        EActionInviteeResponseRes_InviterNotInHotSpring = 12,//发起者中止服务状态不匹配
        EActionInviteeResponseRes_InHotSpring = 13,//中止服务状态状态不匹配
        EActionInviteeResponseRes_InviterInHotSpring = 14,//发起者中止服务状态不匹配
    }
}
