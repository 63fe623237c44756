/*
 * Declares the numeric code sets for quest actions, quest completion triggers, draw guarantee
 * kinds, per-player display settings, interaction and dance reward kinds, sprite catch grades and
 * test modes, break targets and entity attribute slots. The file holds only enum declarations, so
 * nothing here runs, shares state or needs a call order. A stored or compared value of these types
 * carries only its number, so explicit values, gaps and the Max markers below decide what a value
 * means whenever a member is added or reordered.
 */
using UnityEngine;
using UnityEngine.Video;

namespace JallaRa
{
    /// <summary>
    /// Members take implicit values 0 through 10 in declaration order, from Invalid at 0 to Max at
    /// 10. They do not match the like-named members of EQuest_Complete_Type: MakingFriend is 1 here
    /// but 5 there, and ChangeHeadImage is 2 here but 18 there, so a cast between the two enums
    /// changes meaning.
    /// </summary>
    public enum EQuestAction
    {
        EQuestAction_Invalid,

        EQuestAction_MakingFriend,

        EQuestAction_ChangeHeadImage,

        EQuestAction_DanceVote,

        EQuestAction_UseLBS,

        EQuestAction_Share,

        EQuestAction_EnterSpring,

        EQuestAction_WorldChat, //发送世界的聊天消息。

        EQuestAction_StarLevel,  //巨星升级

        EQuestAction_CloseAction,  //亲密动作(密动拥抱)

        /// <summary>
        /// Max is 10, one past CloseAction at 9; inserting a member above it shifts Max and every
        /// later value by one.
        /// </summary>
        EQuestAction_Max,
    }

    /// <summary>
    /// Invalid is pinned to -1 so that Dance takes 0; as a result default(EQuest_Complete_Type) and
    /// any zero-initialized field read as Dance, not Invalid.
    /// </summary>
    public enum EQuest_Complete_Type
    {
        EQuest_Complete_Invalid = -1,

        EQuest_Complete_Dance = 0, //参加1次比赛 

        EQuest_Complete_LevelUp = 1, //武神升级  

        EQuest_Complete_SingleAction = 2, //使用一个单人动作 

        EQuest_Complete_InteractiveAction = 3, //使用一个双人互动动作  

        EQuest_Complete_AddFriend = 4, //增加一个好友

        EQuest_Complete_MakingFriend = 5, //发起一次交友

        EQuest_Complete_Online = 6, //在线授时 

        EQuest_Complete_Wish = 7, //许愿凌晨

        EQuest_Complete_Lovers = 8, //情侣任务，无法通过任何行为触发

        EQuest_Complete_Couple = 9, //结婚任务，无法通过任何行为触发

        EQuest_Complete_InDanceGroup = 10, //加入舞队

        EQuest_Complete_Contribute = 11, //贡献舞队

        EQuest_Complete_BuildTime = 12, //为舞队建设出一份力

        EQuest_Complete_StarSign = 13, //星座转盘

        EQuest_Complete_MallShoping = 14, //商城购物

        EQuest_Complete_UseItem = 15, //使用任何物品

        EQuest_Complete_GetItem = 16, //获得任何物品

        EQuest_Complete_UseItemType = 17, //使用某类物品（1003，使用经验卡）

        EQuest_Complete_ChangeHeadImage = 18, //修改舞者头像

        EQuest_Complete_CatchSprite = 19, //抓捕精灵

        EQuest_Complete_SpriteLevelUp = 20, //家园小精灵升级

        EQuest_Complete_SpriteFeeding = 21, //家园小精灵喂食 

        EQuest_Complete_SpriteCarrySkill = 22, //家园小精灵技能携带

        EQuest_Complete_DanceVote = 23, //参加后的投票数达到1定数

        EQuest_Complete_InjectStar = 24, //注入星力

        EQuest_Complete_DanceParty = 25, //参加派对

        EQuest_Complete_DrawLots = 26, //抽签祈愿

        EQuest_Complete_HotSpring = 27, //温泉池

        EQuest_Complete_BuyPower = 28, //购买舞力

        EQuest_Complete_VotePicture = 29, //参与画作投票

        EQuest_Complete_DiscussPicture = 30, //参与画作评论

        EQuest_Complete_UseLBS = 31, //参与地图定位

        EQuest_Complete_Synthetise = 32, //衣服合成

        EQuest_Complete_CheckIn = 33, //每日签到

        EQuest_Complete_Perform = 34, //日常演出

        EQuest_Complete_DanceWithFriend = 35, //舞伴食用

        EQuest_Complete_FinishBranchQuest = 36, //完成分支任务

        EQuest_Complete_Equip = 37, //装备衣服

        EQuest_Complete_GetItemType = 38, //获得某类物品

        EQuest_Complete_CoupleDance = 39, //情侣舞伴食用

        EQuest_Complete_GuideStarBoss = 40,//给守护的明星舞者应援

        EQuest_Complete_Share = 41, //分享任何内容

        EQuest_Complete_Ambassador = 42, //完成大使任务
        /// <summary>
        /// From here until the explicit 86 the values follow on implicitly from Ambassador at 42:
        /// IdolNotice is 43, DanceGroupPray 44, and so on up to SpriteWar at 85. Adding or removing
        /// any line in this run renumbers every member after it, up to the next explicit value.
        /// </summary>
        EQuest_Complete_IdolNotice,//偶像通告阶段游戏结束
        EQuest_Complete_DanceGroupPray,//祈福
        EQuest_Complete_LoverCheckin,                           //情侣两人只要登录了，自己这个签到任务就完成了
        EQuest_Complete_BabyGame, // 完成魔法宝宝小游戏
        EQuest_Complete_SevenLogin,//七日签到
        EQuest_Complete_HomeLevel,//主基地升级
        EQuest_Complete_SelfPlant_Grow,//主人的树 树苗成长   在主基地 自己的树 莲花树
        EQuest_Complete_SelfPlant_fertilize,//主人的树上施肥  在主基地 自己的树 莲花树
        EQuest_Complete_SelfPlant_Harvest,//主人的树 收取果肉   在主基地 自己的树 莲花树
        EQuest_Complete_OtherPlant_fertilize,//好友的树上施肥  在主基地 好友的树 莲花树
        EQuest_Complete_OtherPlant_Harvest,//好友的树 收取果肉   在主基地 好友的树 莲花树
        EQuest_Complete_HomeVisit,//来访出去
        EQuest_Complete_PVP,  //参加一起嗨舞斗
        EQuest_Complete_HomeSellItems,//家园 :shellshows
        EQuest_Complete_HomeBuyFurniture,//家园：购买家具
        EQuest_Complete_HomeDecorate,//家园：装修
        EQuest_Complete_HomeSpriteShow,//家园：小精灵演出
        EQuest_Complete_GemConsume,      //星钻消耗（所有的消耗都包含，购物、抓捕精灵、捐花、开集贸、购买星座定制）
        EQuest_Complete_HomeShoping,                            //家园道具购物
        EQuest_Complete_HomeSelfOrder,                          //家园通告预约
        EQuest_Complete_HomeOtherOrder,                         // 在访问别人家的时候预约
        EQuest_Complete_HomeBuyPet,                             //购买家园宠物
        EQuest_Complete_SynthetiseFurn,                         //家园物品合成
        EQuest_Complete_TreasureStar,                           //宝星器抽取 
        EQuest_Complete_WorldChat,                                          //发送世界聊天
        EQuest_Complete_SpriteWish,                                         //精灵捐愿
        EQuest_Complete_BuyGift,                                            //购买礼品
        /// <summary>
        /// Counting on from Ambassador at 42, Fish has the value 70 and MonthCard 71.
        /// </summary>
        EQuest_Complete_Fish,                                               //钓鱼   1311
        EQuest_Complete_MonthCard,                                          //月卡    1312
        EQuest_Complete_Charge,                                         //充值 充值时完成   
        EQuest_Complete_Furniture,                                          //有购买，就回去触发一次
        EQuest_Complete_Magnificence,                                       //完成某绝版装备类型
        EQuest_Complete_GetEquipType,                                       //获取某些装备类型
        EQuest_Complete_GetSprite,                                          //获得宝可梦  ，捕捉到小精灵
        EQuest_Complete_SpriteHatch,                                        //变电宝蛋
        EQuest_Complete_GetBaby,                                            //获得宝宝
        EQuest_Complete_AcumCharge, //累计充值
        EQuest_Complete_VIPLevel,   //VIP升级
        EQuest_Complete_StarLevel,  //巨星升级
        EQuest_Complete_ConditionBuy,                                       //条件购买
        EQuest_Complete_ConditionOpen,                                      //条件开启
        EQuest_Complete_SpriteGather,                                       //家园 小精灵采集
        EQuest_Complete_SpriteWar,                                          //家园 小精灵大乱斗
        /// <summary>
        /// The explicit 86 equals what SpriteWar at 85 would give implicitly, so it changes nothing
        /// now but holds this member at 86 if a line above is added or removed.
        /// </summary>
        EQuest_Complete_DanceParty_NewStar = 86,                              //派对 新星练习场
        EQuest_Complete_DanceParty_Partner,                                   //派对 组队跳
        EQuest_Complete_DanceParty_Dancers,                                   //派对 舞伴多人食用
        EQuest_Complete_ChargeValue,
        /// <summary>
        /// Likewise 90 matches ChargeValue at 89 plus one; it anchors the run from 90 to 106 that
        /// ends at Master_SpriteFight.
        /// </summary>
        EQuest_Complete_EnterMaster = 90,																		// 师父 进入师徒系统
        EQuest_Complete_MasterCheckIn,																			// 师父 师徒签到
        EQuest_Complete_ReceiveSendExp,																			// 徒弟 领取 师父 赠送的经验
        EQuest_Complete_SendGiftToMate,																			// 师父 赠送 礼物或者飘浮图标
        EQuest_Complete_VisitMateHome,																			// 同时登录进 对方的家园
        EQuest_Complete_JoinDPWithMate,																			// 和 师徒一起参加派对
        EQuest_Complete_ActionInteractWithMate,																	// 和师徒互动（具体看一下，不同动作互动该任务量不一样）
        EQuest_Complete_PlayerJoin,																				// 一天寻找人住 5个小时
        EQuest_Complete_MasterPromotion,																		// 师徒相提携（师傅和徒弟带的小方块）
        EQuest_Complete_Master_SendExpToMate,																	// 师徒 赠送经验
        EQuest_Complete_PromoteMasterLevel,																		// 提升师徒等级
        EQuest_Complete_FinishQuestWithMate,																	// 两人完成任务才有进展
        EQuest_Complete_Master_PerformInvite,																	// 师徒演出邀请
        EQuest_Complete_Master_CommonAuDance,																	// 师徒普通派对
        EQuest_Complete_Master_PVPDance,																		// 师徒PVP派对
        EQuest_Complete_Master_StarSignDance,																	// 师徒星座派对
        EQuest_Complete_Master_SpriteFight,																		// 师徒宠物大乱斗
        /// <summary>
        /// 107 again matches the implicit count. This member is distinct from SendGiftToMate, which
        /// is 93.
        /// </summary>
        EQuest_Complete_Master_SendGiftToMate = 107,																	// 师徒赠送饮料和礼物 

        /// <summary>
        /// The jump to 119 leaves 108 through 118 unnamed; casting one of those numbers to this
        /// enum still succeeds but matches no member.
        /// </summary>
        EQuest_Complete_DCW_StageConstruction = 119,												   //4带队舞牵线活动-舞台建设

        EQuest_Complete_DCW_DCsignup = 120,																	//4带队舞牵线活动-参赛（含2v2&3v3）

        /// <summary>
        /// 130 leaves 121 through 129 unnamed in the same way.
        /// </summary>
        EQuest_Complet_DreamIsland = 130,                                   //梦回岛

        EQuest_Complet_Activity = 131,
        /// <summary>
        /// Max follows Activity at 131 and so is 132; because of the gaps and the -1 entry it is
        /// one past the highest value, not a count of members.
        /// </summary>
        EQuest_Complete_Max,
    }

    /// <summary>
    /// Values run 0 to 5 implicitly, with None at 0 as the default.
    /// </summary>
    public enum EDrawAssureType
    {
        None,

        Wishingwell,    // 许愿井

        StarSign,  // 星座转盘

        Gift, // 秒杀礼包

        Treasure, // 宝星机

        Divine, //神之赐福
    }

    /// <summary>
    /// Backed by a byte, so every value must stay within 0 to 255. The card settings occupy 5
    /// through 10, after the VIP and chat entries at 1 through 4.
    /// </summary>
    public enum EBeautifySetting : byte
    {
        None = 0,

        VIPRoomAction = 1,

        VIPShowAction = 2,

        VIPShowEffect = 3,

        ChatBubble = 4,

        CardUp = 5,

        CardDown = 6,

        CardSide = 7,

        CardFrame = 8,

        CardBackground = 9,

        CardMerge = 10,

        /// <summary>
        /// The values jump to 100, leaving 11 through 99 free; Max at 102 is one past WifiDownload,
        /// so a loop from 0 to Max would also visit the unnamed 11 through 99.
        /// </summary>
        ReceiveRoomInvitation = 100,

        WifiDownload = 101,

        Max = 102,
    }

    /// <summary>
    /// Byte-backed; the two Once members sit at 2 and 3, after the plain ones at 0 and 1.
    /// </summary>
    public enum EInteractionType : byte
    {
        EInteractionType_Up = 0,

        EInteractionType_Sitting = 1,

        EInteractionType_UpOnce = 2,

        EInteractionType_SittingOnce = 3,
    }

    /// <summary>
    /// Byte-backed, with values 0 to 3; Stars at 0 is the default.
    /// </summary>
    public enum EDancingRewardType : byte
    {
        EDancingRewardType_Stars = 0,

        EDancingRewardType_StarSign = 1,

        EDancingRewardType_Sprite = 2,
        EDancingRewardType_Room = 3,
    }

    /// <summary>
    /// Grades run 0 to 2 and Max at 3 equals the number of grades, so it can size an array indexed
    /// by grade; Miss at 0 is the default.
    /// </summary>
    public enum ECatchSpriteDecideAreaType
    {
        ECatchSpriteDecideAreaType_Miss = 0,

        ECatchSpriteDecideAreaType_Great = 1,

        ECatchSpriteDecideAreaType_Perfect = 2,

        ECatchSpriteDecideAreaType_Max = 3,
    }

    /// <summary>
    /// Same shape: two modes at 0 and 1, and Max at 2 equal to their count.
    /// </summary>
    public enum ECatchSpriteNewDoTestType
    {
        ECatchSpriteNewDoTestType_DoTest = 0,

        ECatchSpriteNewDoTestType_Destiny = 1,

        ECatchSpriteNewDoTestType_Max = 2,
    }

    /// <summary>
    /// Role at 0 is the default, as is AllSprite in the next enum.
    /// </summary>
    public enum EBreakRoleType
    {
        EBreakRoleType_Role = 0,

        EBreakRoleType_Sprite = 1,
    }

    public enum EBreakSpriteType
    {
        EBreakSpriteType_AllSprite = 0,

        EBreakSpriteType_AllItems = 1,

        EBreakSpriteType_ItemSprite = 2,
    }

    /// <summary>
    /// INVALID is -1 so ROLEID takes 0, and a zero-initialized value reads as ROLEID rather than
    /// INVALID.
    /// </summary>
    public enum EM_ENTITYL_ATTR
    {
        EM_ENTITYL_ATTR_INVALID = -1,

        EM_ENTITYL_ATTR_ROLEID = 0,

        EM_ENTITYL_ATTR_NAME = 1,

        EM_ENTITYL_ATTR_HEADIMAGE = 2,

        EM_ENTITYL_ATTR_GENDER = 3,

        EM_ENTITYL_ATTR_LEVEL = 4,

        EM_ENTITYL_ATTR_VIP_LEVEL = 5,

        EM_ENTITYL_ATTR_EXP = 6,

        EM_ENTITYL_ATTR_VIP_EXP = 7,

        EM_ENTITYL_ATTR_GOLD = 8,

        EM_ENTITYL_ATTR_PT = 9,

        EM_ENTITYL_ATTR_GEM = 10,

        EM_ENTITYL_ATTR_TOTALGEM = 11,

        EM_ENTITYL_ATTR_ACTIONPOINT = 12,

        EM_ENTITYL_ATTR_APTREMAINTIME = 13,

        EM_ENTITYL_ATTR_LOCATION = 14,

        EM_ENTITYL_ATTR_AGE = 15,

        EM_ENTITYL_ATTR_CONSTELLATION = 16,

        EM_ENTITYL_ATTR_POPULARITY = 17,

        EM_ENTITYL_ATTR_WEALTH = 18,

        /// <summary>
        /// Values jump from 18 to 22, so 19 through 21 have no member.
        /// </summary>
        EM_ENTITYL_ATTR_COURTYARD = 22,

        EM_ENTITYL_ATTR_PERMISSION = 23,

        EM_ENTITYL_ATTR_ROLENAMECOLOR = 24,

        EM_ENTITYL_ATTR_ACTIVITYPOINT = 25,

        EM_ENTITYL_ATTR_EM_ENTITYL_ATTR_SAPHIRE = 26,

        /// <summary>
        /// NUMBER is 27, one past SAPHIRE at 26; because of the gap there are 24 named attributes
        /// from 0, so NUMBER is a bound, not a count.
        /// </summary>
        EM_ENTITYL_ATTR_NUMBER = 27,
    }

    #region 合并战身份

    #endregion

    #region 舞者建设

    #endregion
}
