/*
 * Quest categories numbered implicitly from MainQuest = 0 in declaration order, so each value
 * depends on its position, and inserting or reordering an entry shifts every number after it.
 */
namespace ClientData
{
    public enum eQuestType
    {
        MainQuest           ,//每日任务                                                                             
        BranchQuest         ,//单线任务                                                                             
        RandQuest           ,//随机任务                                                                             
        ActiveQuest         ,//活动任务                                                                             
        CoupleQuest         ,//情侣任务                                                                             
        ActivityQuest       ,//活动任务                                                                               
        FamilyQuest         ,//战队任务                                                                             
        FishQuest           ,//钓鱼任务                                                                            
        Courtyard_LevelQuest,//庭院等级任务                                                                               
        Courtyard_DailyQuest,//庭院每日任务                                                                               
        MultiQuest          ,//复刻但轴                                                                           
        /// <summary>
        /// SpiritCollect comes out as 11, and the remaining categories follow as 12 to 19.
        /// </summary>
        SpiritCollect       ,//精灵收集任务
        SpiritGrowth        ,//精灵成长任务
        SpiritMainQuest     ,//精灵主支线
        MasterQuest          ,//大师常规任务
        MasterHonourQuest   ,//大师荣誉任务
        DreamIsLandDayQuest ,//梦岛日常任务
        DreamIsLandDoubleQuest,//梦岛双倍任务
        DanceCompanyWarDayQuest_perform,//战队日常演出任务
        DanceCompanyWarDayQuest_support,//战队日常后援任务
        /// <summary>
        /// Max comes out as 20, one past DanceCompanyWarDayQuest_support at 19, so it equals the
        /// number of categories above it; one entry added just before Max raises it to 21.
        /// </summary>
        Max                 ,//最后任何枚举都不能超过这个枚举 后面和服务器有交互                                                                                                   
    }
}
