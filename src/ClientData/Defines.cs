/*
 * Shared client enumerations: scene and room kinds, room roles and quit reasons, mall, bag and
 * handbook filter tabs, item type codes, function switches, activity and UI types, and guide note
 * kinds. There are also a holder of hotfix message name constants and two small interfaces. Many
 * enums end in a Max member used as a bound, but several declare more members above Max, so Max is
 * not always the largest value. Some members are aliases that share a number with another member;
 * they compare equal, and a switch cannot list both. Byte-backed enums hold values 0 to 255 only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace ClientData
{
    /// <summary>
    /// Values start at 1 and run without gaps to 18, so default(SceneType), which is 0, names no
    /// scene.
    /// </summary>
    public enum SceneType
    {
       Wait = 1,//等待房间
       Dance = 2,//舞曲房
       Star = 3,//星座房
       Spirit = 4,//精灵房
       Wedding = 5,//求婚房
       DanceTeam = 6,//舞团房
       Idol = 7,//偶像房
       Japan = 8,  // 日本活动房
       Hawaii = 9,  //  活动房
       Party = 10, //派对岛活动房    
       WeddingAnniversary = 11,  // 结婚1周年
       CourtyardExternal = 12, //庭院房间(外部)
       CourtyardInternal = 13, //庭院房间(内部)
       SpiritBattle = 14,
       DanceBall = 15, //舞会
       DreamIsLand = 16, // 梦想岛
       DanceCompanyWar = 17, // 舞团战
       AreaGarden = 18,
       
    }

    /// <summary>
    /// Open is 0, so a zeroed position state reads as open; Max = 2 counts the two real states.
    /// </summary>
    public enum RoomPosState : byte
	{
        Open = 0,
        Close,
        Max
    };

    /// <summary>
    /// Values are implicit, Walk 0 through Run 7; inserting a member in the middle would renumber
    /// every later one and change the meaning of any stored byte.
    /// </summary>
    public enum RoomRoleMoveType : byte
	{
        Walk = 0,   //  步行
        DriveCar,   //  开车
        Fly,             //  飞行
        Sprite,       // 精灵移动
        Flight,      //   飞艇
        DriveFlight, //   飞艇开车
        SpriteFlight, // 精灵飞艇
        Run,        // 手环跑
    }

    /// <summary>
    /// Max is 4, and Normal, declared after it, gets 5, so a loop bounded by Max never reaches
    /// Normal.
    /// </summary>
    public enum HornType : byte
    {
        SmallHorn = 0,
        BigHorn,
        GroupHorn,
        Master,
        Max,
        Normal,
    }

    /// <summary>
    /// Implicit values run Lobby 0 through CatWalkBackStage 5.
    /// </summary>
    public enum RoomQuitTo : byte
    {
        Lobby = 0,
        World,
        Lantern,
        Fairy,
        GroupAmuseLobby,
        CatWalkBackStage,   //  猫步换装
    }

    /// <summary>
    /// None is 0, so a new or zeroed role starts with no state; Max = 5 is one past Playing.
    /// </summary>
    public enum RoleRoomState : byte
    {
        None,    //    普通无状态
        Wait,    //    等待,    可切换
        Ready,   //    准备好,  可切换
        Busy,    //    忙碌,    不可切换
        Playing, //    游戏中,  不可切换
        Max,
    }

    /// <summary>
    /// Max = 4 is one past Operator, so real role types are None 0 to Operator 3.
    /// </summary>
    public enum RoleRoomType : byte
	{
        None,
        Dancer,
        Audience,
        Operator,
        Max,
    }
    /// <summary>
    /// The explicit values stop at StartKick 4, and the rest continue from there: EndKick 5,
    /// ProcKick 6, Logout 7, and so on up to DestoryByHost at 12.
    /// </summary>
    public enum RoomQuitType : byte
	{
        None = 0,
        Active = 1,     // 手动离开
        NoRoom = 2,     // 房间已销毁
        HostKick = 3,   //  房主单人剔除
        StartKick = 4,   // 开始踢人
        EndKick, // 结束踢人
        ProcKick, // 踢人中
        Logout,  //  账号信息冲突,  暂未使用
        KickedByVIP,// 被vip踢出
        KickedByGM, //被GM踢出
        NoMusic,  //  房间要求必须有舞曲, 但当前没有舞曲, 被强制踢出
        OutDanceGroup, //主动离开舞团
        DestoryByHost, //因房主踢人, 导致房间解散, 被动离开 
    }

    /// <summary>
    /// None is 0 and is not a difficulty; the playable levels are 1 to 3, and Max = 4 is one past
    /// Hard.
    /// </summary>
    public enum SongLevel : byte
    {
        None = 0,
        Easy = 1,           // 简单
        Normal = 2,         // 普通
        Hard = 3,           // 困难
        Max = 4,
    }

    /// <summary>
    /// SINGLE is 0 and TEAM is 1, so a zeroed mode reads as single.
    /// </summary>
    public enum RoomDanceMode : byte
    {
        SINGLE,
        TEAM,
    }
    /// <summary>
    /// Gem is 1, and the next three members take 2, 3 and 4 implicitly. Courtyard then jumps to 90
    /// with Max at 91, and Love, k好感度券 and IP, at 92 to 94, all lie above Max.
    /// </summary>
    public enum MallCurrencyType : byte
    {
        Min = 0,
        MallCurrencyType_Gem = 1,        //钻石
        MallCurrencyType_Pt,             //道具
        MallCurrencyType_Gold,           //abp
        MallCurrencyType_ActivePoint,    //活动提示
        MallCurrencyTYpe_Courtyard = 90, //庭院货币
        Max = 91,
        Love = 92,
        k好感度券 = 93,
        IP = 94,
    };

    /// <summary>
    /// Max = 3 is one past BabyEquip, so valid first-level item types are 0 to 2.
    /// </summary>
    public enum Item_1stType : byte
    {
        Equip = 0,
        Expendable = 1,
        BabyEquip = 2,
        Max = 3,
    };

    /// <summary>
    /// Values are explicit up to BabyGift 17, then 18 is skipped and Hide_Furniture is 19, so Max
    /// takes 20, not 19.
    /// </summary>
    public enum ItemExpendable_2ndType : byte
    {
        Social = 0,
        Packet = 1,         //礼包
        Material = 2,
        Present = 3,
        CurrencyCommon = 4,
        CurrencyOther = 5,
        ClothChip = 6,
        SpiritChip = 7,
        SpiritExp = 8,
        SpiritFood = 9,
        Other = 10,
        BabyFood = 11,
        BabyLucky = 12,
        BabyTool = 13,
        BabyGod = 14,
        BabyNative = 15,
        Hide = 16,
        BabyGift = 17,
        Hide_Furniture = 19,

        Max,
    };

    /// <summary>
    /// The underlying type is int by default; the three gift kinds are 0 to 2 and Max = 3.
    /// </summary>
    public enum ItemGift_Type
    {
        Gift_Common = 0,      //  普通礼盒, 打开后一个 商店中物品
        Gift_Random = 1,      //  随机礼盒, 打开后随机 [10个商店中物品]
        Gift_Selectable = 2,  //  选择礼盒, 打开后可以挑选  礼盒构造中的物品
        Max = 3,
    };

    /// <summary>
    /// Three track kinds, 0 to 2, with no Max member.
    /// </summary>
    public enum ItemTrack_Type
	{
        Single = 0,      //  单足迹
        Trail = 1,      //  双足迹
        ComplexAnim1 = 2,   //  骨骼动画
    }

    /// <summary>
    /// Values run 0 to 43 with no gaps, but Max = 33 sits in the middle. LeftPart through Finishing
    /// (34 to 43) are above it, so an array sized by Max, or a loop bounded by it, leaves them out.
    /// </summary>
    public enum ItemCloth_3rdType : byte
    {
        Hair = 0,
        Coat = 1,
        Pants = 2,
        Shoes = 3,

        All = 4,
        UpBody = 5,
        AllBody = 6,

        Top = 7,

        LeftShoulder = 8,
        RightShoulder = 9,

        //////////////////////  保留

        Wing = 10,
        Face = 11,
        Necklace = 12,
        Tail = 13,

        LeftBangle = 14,
        RightBangle = 15,
        LeftHand = 16,
        RightHand = 17,

        Gloves = 18,
        Ring = 19,
        Leglet = 20,

        ///////////////////// 保留至此

        Badge = 21,

        Finish = 22,
        Skin = 23,
        Socks = 24,
        //////////////////////////以下是客户端自用类型
        Vehicle = 25,
        /// <summary>
        /// Sp_LeftHand 26 and Sp_RightHand 27 are separate codes from LeftHand 16 and RightHand 17.
        /// </summary>
        Sp_LeftHand = 26, //需面对客人时显示
        Sp_RightHand = 27,

        ColorCloth = 28, // 泳装
        Track = 29,          //  足迹

        ////////////////////////  动作
        Motion_Walk = 30,
        Motion_Run = 31,
        Motion_Fly = 32,

        /// <summary>
        /// Max = 33 is one past Motion_Fly; every member declared after it has a larger number.
        /// </summary>
        Max = 33,
        LeftPart = 34,
        RightPart = 35,
        Pifei = 36,
        Hat = 37,
        HeadHat = 38,
        WaistBelt = 39,
        Bowknot = 40,
        Coordinate = 41,
        Mantle = 42,
        Finishing = 43,
    }

    // 背包物品 标签
    public enum BlindBoxFilter_Main : int
    {
        /// <summary>
        /// Min = 0 is a placeholder below the real tabs: the four tabs are 1 to 4, and Max = 5 is
        /// one past Bag.
        /// </summary>
        Min = 0,
        Mall = 1,                  //  商城
        Cabine = 2,               //  机器界面 
        HandBook = 3,              //  图鉴
        Bag = 4,                    //   背包
        Max = 5,
    }

    // 商场物品 标签
    public enum BlindBoxFilter_Mall : int
    {
        /// <summary>
        /// Min 0 and Max 7 bracket the six real mall tabs, 1 to 6.
        /// </summary>
        Min = 0,
        Recommend = 1,
        All = 2,
        Cloth = 3,
        Jewelry = 4,
        Discount = 5,
        LimitedTime = 6,
        Max = 7,
    }

    // 背包物品 标签
    public enum BlindBoxFilter_Cabine : int
    {
        /// <summary>
        /// Only BlindBox 1 and ShowCase 2 are real tabs between Min 0 and Max 3.
        /// </summary>
        Min = 0,
        BlindBox = 1,            //  盲盒
        ShowCase = 2,           //  我的展示柜
        Max = 3,
    }
}

// 背包
public enum HaveFrameType : int
{
    /// <summary>
    /// This enum is declared outside any namespace, so it sits in the global namespace; All 0, Have
    /// 1 and NotHave 2.
    /// </summary>
    All = 0,        //  全部
    Have,           //  已经拥有的
    NotHave,        //  尚未获得
}

public enum StaticDynamicFrameType : int
{
    /// <summary>
    /// Global-namespace enum with just two values, 0 and 1.
    /// </summary>
    Static = 0,        //  静止
    Dynamic = 1,           //  动态
}

// 图鉴
public enum HandBookType : int
{
    /// <summary>
    /// Implicit values run Cloth 0 through MainHandRing 23, 24 members with no Max; inserting one
    /// in the middle renumbers all that follow.
    /// </summary>
    Cloth = 0,     //   服装
    BabyCloth,    //   婴儿服装
    StarCloth,   // 星空服装
    Spirit,          //   精灵
    Wing,           //   翅膀
    Ride,            //   坐骑
    Ring,            //   戒指
    Head,          //   头饰
    Tail,             //   尾巴
    Neck,           //   项链
    Face,           //   面饰
    Hand,         //   手腕
    Shouder,     //   肩部
    Leg,             //   腿饰
    BabyBack,
    BabyHead,
    BabyHand,
    BabyRide,
    Constellation,
    WhileCloth,
    FishCloth,
    LightCloth,
    Bag,
    MainHandRing,
}

public enum FlightItemType : int
{
    /// <summary>
    /// Numbering starts at 1, so 0 names no flight item type.
    /// </summary>
    Wing = 1, //翅膀
    Vehicle = 2, //载具
    Sprite = 3, //精灵
}

namespace ClientData
{
    public enum NewBagFilter_Main : byte
    {
        /// <summary>
        /// SS is 0, so a zeroed main bag filter selects it; Max = 5 is one past Props.
        /// </summary>
        SS = 0,
        Recent = 1,
        Cloth = 2,
        Jewelry = 3,
        Props = 4,
        Max = 5,
    };

    /// <summary>
    /// Seven cloth tabs, 0 to 6, and Max = 7.
    /// </summary>
    public enum NewBagFilter_Cloth : byte
    {
        Hair = 0,
        Coat = 1,
        Pants = 2,
        AllBody = 3,
        Shoes = 4,
        Gloves = 5,
        Star = 6,
        Max = 7,
    };

    /// <summary>
    /// Seven jewelry tabs, 0 to 6; Max = 7 counts them.
    /// </summary>
    public enum NewBagFilter_Jewelry : byte //都是子类型
    {
        Vehicle = 0,
        Face = 1,
        Wings = 2,
        Head = 3,
        Hand = 4,
        Body = 5,
        Special = 6,
        Max = 7,
    };
    /// <summary>
    /// The sub-tab enums from here on each number their tabs from 0, with Max equal to the tab
    /// count; for example, this one has Shoes 0 and Socks 1, with Max 2.
    /// </summary>
    public enum NewBagFilter_Cloth_Shoes : byte
    {
        Shoes = 0,
        Socks = 1,
        Max = 2,
    };
    public enum NewBagFilter_Jewelry_Head : byte
    {
        Head = 0,
        Finish = 1,
        Max = 2,
    };
    public enum NewBagFilter_Jewelry_Hand : byte
    {
        Hand = 0,
        Ring = 1,
        Bangle = 2,
        Max = 3,
    };

    public enum NewBagFilter_Jewelry_Body : byte
    {
        Skin = 0,
        Shoulder = 1,
        Necklace = 2,
        Tail = 3,
        Leglet = 4,
        Max = 5,
    };

    public enum NewBagFilter_Jewelry_Special : byte
    {
        Badge = 0,
        Track = 1,
        Walk = 2,
        Run = 3,
        Fly = 4,
        Max = 5,
    };

    /// <summary>
    /// Three vehicle tabs, 0 to 2; unlike MallFilter_Jewelry_Vehicle, this enum has no All or More
    /// member.
    /// </summary>
    public enum NewBagFilter_Jewelry_Vehicle : byte
    {
        Single = 0,
        Double = 1,
        Multiple = 2,
        Max = 3,
    };
    /// <summary>
    /// Same ten names and numbers as the first ten members of MallFilter_Props, but a separate
    /// type, so converting between them needs a cast.
    /// </summary>
    public enum NewBagFilter_Props : byte
    {
        Package = 0,
        Materials = 1,
        Spirit = 2,
        Social = 3,
        Other = 4,
        Food = 5,
        Lucky = 6,
        Tool = 7,
        God = 8,
        Native = 9,
        Max = 10,
    };

    /// <summary>
    /// Min = 0 is not a tab; the six tabs are 1 to 6, and Max = 7.
    /// </summary>
    public enum ItemBagFilter_Main : byte
    {
        Min = 0,
        Clothing = 1,
        Jewelry = 2,
        Item = 3,
        Special = 4,
        Discolor = 5,
        Recent = 6,
        Max = 7,
    };
    /// <summary>
    /// Eight tabs, All 1 to Jewelry 8, between Min 0 and Max 9.
    /// </summary>
    public enum ItemMagicBagFilter_Main : byte
    {
        Min = 0,
        All = 1,
        Hair = 2,
        Coat = 3,
        Pants = 4,
        AllBody = 5,
        Vehicle = 6,
        Shoes = 7,
        Jewelry = 8,
        Max = 9,
    };

    /// <summary>
    /// All = 1 is the first real tab; Hair through Shoes are 2 to 6, and Max = 7.
    /// </summary>
    public enum ItemBagFilter_Clothing : byte
    {
        Min = 0,
        All = 1,
        Hair = 2,
        Coat = 3,
        Pants = 4,
        AllBody = 5,
        Shoes = 6,
        Max = 7,
    };

    /// <summary>
    /// Five tabs, All 1 to Vehicle 5, with Max = 6.
    /// </summary>
    public enum ItemBagFilter_Jewelry : byte
    {
        Min = 0,
        All = 1,
        Top = 2,
        Body = 3,
        Back = 4,
        Vehicle = 5,
        Max = 6,
    };

    /// <summary>
    /// Eleven tabs, All 1 to Native 11, with Max = 12.
    /// </summary>
    public enum ItemBagFilter_Props : byte
    {
        Min = 0,
        All = 1,
        GiftBag = 2,    //礼包
        Materials = 3,  //材料
        Sprite = 4,
        Social = 5,
        Other = 6,
        Food = 7,
        Lucky = 8,
        Tool = 9,
        God = 10,
        Native = 11,
        Max = 12,
    };

    public enum ItemBagFilter_Special : byte
    {
        Min = 0,
        All = 1,
        Ring = 2,
        Badge = 3,
        Track = 4,
        Motion_Walk = 5,
        Motion_Run = 6,
        Motion_Fly = 7,
        Max = 8,
        /// <summary>
        /// Motion_T equals Motion_Fly, 7, so the two compare equal.
        /// </summary>
        Motion_T = Motion_Fly,
        /// <summary>
        /// Motion_Walk - 1 gives 4, the same number as Track, so Motion_Loiter == Track is true,
        /// and ToString on 4 may return either name.
        /// </summary>
        Motion_Loiter = Motion_Walk - 1,
    };

    public enum MallFilter_Main : byte
    {
        /// <summary>
        /// Country is 0, so a zeroed main mall filter selects the country tab; Max = 7 is one past
        /// Gift.
        /// </summary>
        Country = 0,
        Recommend = 1,
        Clothing = 2,
        Jewelry = 3,
        Item = 4,
        NotSale = 5,
        Gift = 6,
        Max = 7,
    };

    public enum MallFilter_CountryType1 : byte
    {
        Min = 0,
        Japanese = 1,
        Hawaii = 2,
        Max = 3,
        /// <summary>
        /// Korea is 4, above Max 3, so a loop bounded by Max covers only Japanese and Hawaii.
        /// </summary>
        Korea = 4,
    };

    public enum MallFilter_CountryType2 : byte
    {
        Normal = 0,
        Gift = 1,
        Max = 2,
        /// <summary>
        /// Hot is 3, above Max 2.
        /// </summary>
        Hot = 3,
    };

    public enum MallFilter_Recommend : byte
    {
        Hot = 0,
        Gift = 1,
        /// <summary>
        /// Two tabs, Hot 0 and Gift 1, with Max = 2.
        /// </summary>
        Max = 2,
    };

    public enum MallFilter_NotForMale : byte
    {
        Clothing = 0,
        Jewelry = 1,
        Props = 2,
        Max = 3,
        /// <summary>
        /// All = 4 sits above Max 3, beyond the three real tabs.
        /// </summary>
        All = 4,
    };

    public enum MallFilter_Clothing : byte
    {
        Hair = 0,
        Coat = 1,
        Pants = 2,
        AllBody = 3,
        Shoes = 4,
        Gloves = 5,
        Max = 6,
        /// <summary>
        /// All is an alias for Max, 6, so the two are equal; 7 is skipped, then Suit is 8 and
        /// Leginseam 9.
        /// </summary>
        All = Max,
        Suit = 8,
        Leginseam = 9,
    };
    public enum MallFilter_Cloth_Shoes : byte
    {
        Shoes = 0,
        Socks = 1,
        /// <summary>
        /// Shoes 0 and Socks 1 match the numbering of NewBagFilter_Cloth_Shoes, but this is a
        /// distinct type.
        /// </summary>
        Max = 2,
    };


    public enum MallFilter_Jewelry : byte
    {
        Vehicle = 0,
        Face = 1,
        Wings = 2,
        Head = 3,
        Hand = 4,
        Body = 5,
        Special = 6,
        /// <summary>
        /// Max = 7 is one past Special, and Scrawl through ExpressionAndAnimation, 8 to 14, all lie
        /// above it.
        /// </summary>
        Max = 7,
        Scrawl = 8,
        NoseAndEars = 9,
        Back = 10,
        Hat = 11,
        Arms = 12,
        Skin = 13,
        ExpressionAndAnimation = 14,
    };
    /// <summary>
    /// This enum and the four that follow repeat the names and numbers of the NewBagFilter_Jewelry
    /// sub-enums as separate types.
    /// </summary>
    public enum MallFilter_Jewelry_Head : byte
	{
        Head = 0,
        Finish = 1,
        Max = 2,
    };
    public enum MallFilter_Jewelry_Hand : byte
	{
        Hand = 0,
        Ring = 1,
        Bangle = 2,
        Max = 3,
    };
    public enum MallFilter_Jewelry_Body : byte
	{
        Skin = 0,
        Shoulder = 1,
        Necklace = 2,
        Tail = 3,
        Leglet = 4,
        Max = 5,
    };
    public enum MallFilter_Jewelry_Special : byte
	{
        Badge = 0,
        Track = 1,
        Walk = 2,
        Run = 3,
        Fly = 4,
        Max = 5,
    };
    public enum MallFilter_Jewelry_Vehicle : byte
    {
        Single = 0,
        Double = 1,
        Multiple = 2,
        Max = 3,
        /// <summary>
        /// All 4 and More 5 lie above Max 3.
        /// </summary>
        All = 4,
        More = 5,
    };
    public enum MallFilter_Props : byte
    {
        GiftBag = 0,
        Materials = 1,
        Sprite = 2,
        Social = 3,
        Other = 4,
        Food = 5,
        Lucky = 6,
        Tool = 7,
        God = 8,
        Native = 9,
        /// <summary>
        /// Max = 10 is one past Native.
        /// </summary>
        Max = 10,
        /// <summary>
        /// The aliases below reuse 1, 2 and 4 to 9, for example Coins equals Other at 4 and
        /// BabyBrith equals Native at 9. ToString on those numbers may print either name; GiftBag 0
        /// and Social 3 have no alias.
        /// </summary>
        Consumable = Materials,
        Spill = Sprite,
        Coins = Other,
        FoodAndCookies = Food,
        BabyToys = Lucky,
        BabyHygiene = Tool,
        BabyBody = God,
        BabyBrith = Native,
    };

    public enum Sex_Type : byte
    {
        /// <summary>
        /// The underlying type is byte, and Boy is 0, so default(Sex_Type) is Boy.
        /// </summary>
        Boy = 0,
        Girl = 1,
        Both = 2,
        // Other names the code uses for the same values; Sex_Typle_Max is past every sex.
        Male = Boy, MALE = Boy, Man = Boy, ST_MALE = Boy, ST_Male = Boy, SEX_MALE = Boy, SEX_Male = Boy, SEX_TYPE_MALE = Boy, Sex_Boy = Boy, Sex_Male = Boy, Sex_Man = Boy, Sex_Type_Male = Boy, eSex_Male = Boy, en_Male = Boy, MT_MALE = Boy, E_SEX_TYPE_MALE = Boy,
        /// <summary>
        /// Every Female-named alias equals Girl, 1, so parsing any of these names yields the same
        /// value.
        /// </summary>
        Female = Girl, SEX_Female = Girl, Sex_Female = Girl,
        /// <summary>
        /// These three aliases all equal Both, 2.
        /// </summary>
        BOTHS = Both, Neutral = Both, SEX_BABY = Both,
        Sex_Typle_Max = 3,
    }

    public enum ReportType
    {
        /// <summary>
        /// none is 0; the five report kinds are 1 to 5.
        /// </summary>
        none = 0,
        ChatReport = 1,
        InfoReport = 2,
        PhotoReport= 3,
        Swipe = 4,
        Abuse = 5,
    }

    /// <summary>
    /// 聊天扎波
    /// </summary>
    public enum ChatBubbleType:int
    {
        /// <summary>
        /// None is 0, so a zeroed value means no special bubble.
        /// </summary>
        None =0,
        BattleTeam = 1,
    }
    public enum QuickActionType
    {
        /// <summary>
        /// None is -1 so that the actions can start at 0; Max = 10 is one past Chat. The default
        /// int backing allows the negative value.
        /// </summary>
        None = -1,
        Personal = 0,   //  个人名片
        Host = 1,       //  房间转让给XXX
        Kick = 2,       //  踢出
        Track = 3,      //  追踪
        SayLove = 4,    //  表白
        Action = 5,     //  做出动作
        Gift = 6,       //  送礼
        Friend = 7,     //  加为好友/申请好友
        Chat = 8,       //  聊天
        Change = 9,     //  变装
        Max = 10,
    }

    public enum InviteType : byte
    {
        Lobby = 0,     // 有几人:  无房间
        Friend = 1,    // 房间列表:  好友与组队
        Global = 2,    // 房间列表:  所有的
        MasterMember = 3, //  大师房间 
        DanceGroupMember = 4, //  舞团房间
        Idol = 5,
        /// <summary>
        /// IT_Idol 6 and Idol 5 are different values, so they never compare equal.
        /// </summary>
        IT_Idol = 6, 
    }

    public enum InvitePlayerType
    {
        FreePlayer = 0,   // 闲逛玩家
        MyFriends = 1,      // 好友
        MyTeam = 2,         // 组队信息
        Master = 3,     // 冠名
        /// <summary>
        /// None is 4, not 0, so default(InvitePlayerType) is FreePlayer.
        /// </summary>
        None = 4,         // 已在房间
    }

    public enum FriendState : byte
    {
        /// <summary>
        /// Idle is 0, so a zeroed friend state reads as idle.
        /// </summary>
        Idle = 0,       //  空闲
        Waiting = 1,    //  等待开始
        Watching = 2,   //  观赛中
        InGame = 3,     //  游戏中
    }

    public enum Phone_OS : byte
    {
        /// <summary>
        /// None is 0; Android and Ios are 1 and 2.
        /// </summary>
        None = 0,
        Android = 1,
        Ios = 2,
    }

    #region 云购

    public enum EBuyType : byte
    {
        /// <summary>
        /// Values 0 to 3, byte-backed, with no Max member.
        /// </summary>
        EBuyType_ShoppingCart = 0,    //  加入云购车
        EBuyType_SaveMould = 1,         //  加入云购组模
        EBuyType_QuickBill = 2,         //  快速结算
        EBuyType_QuckBillAndUse = 3,    //  快速结算并使用
    };
    #endregion

    public enum CreateRoomType : byte
    {
        Unknown = 0,    // 未知目的房间
        Normal = 1,     // 普通回跳转的房间
        StarSignRoom = 2, // 大星座房间
        SpriteRoom = 3,  // 精灵房间
        Perform = 4, // 表演
        MarryRoom = 5,   // 求婚/结婚/纪念
        IdolCompeteRoom = 6, // 偶像比赛
        HomeCourtyard = 7, // 家园庭院
        Hoom_Room = 8,  // 住宅房间
        DanceBall = 9, // 舞会
        DreamIsland = 10, // 梦想岛
        DanceCompanyWar = 11, //舞团战
        // 以下是新需求大厅的各个房间方式按序号
        DanceGroupRoom = 50,
        IdolPlayoffRoom = 51,
        IdolNoticeRoom = 52,
        GodSacrifice = 53,
        Meet = 54,
        Japan = 55,
        Hawaii = 56,
        Birthday = 57,
        WeddingDay = 58,
        IdolRoadWaitRoom  = 59,//偶像之路等待房间
        PVP= 60, //pvp
        FashionBattle =  61, //时装对抗赛
        /// <summary>
        /// eRoomType_Max takes 62 implicitly, one past FashionBattle, which is also the explicit
        /// value of CreatePartyRoom. The two compare equal, and a switch cannot have cases for
        /// both.
        /// </summary>
        eRoomType_Max,
        CreatePartyRoom = 62,
    }

    public enum FindPlayerType : byte
    {
        FindPlayerByRoleID = 0,
        FindPlayerByName = 1,
        eFindFriendType_Sex = 2,
        /// <summary>
        /// eFindFriendType_Max = 3 is one past eFindFriendType_Sex.
        /// </summary>
        eFindFriendType_Max = 3,
    }

    public enum EFunctionSwitch : int
    {
        EFunctionSwitch_CoupleDiary = 1, //情侣日历
        EFunctionSwitch_Idol = 2, //偶像派对
        EFunctionSwitch_Photo = 3, //相册
        EFunctionSwitch_QQGroup = 4, // QQ群
        EFunctionSwitch_Achievement = 5, // 成就
        EFunctionSwitch_Track = 6, // 足迹
        EFunctionSwitch_Recharge = 7, // 充值
        EFunctionSwitch_Facebook = 8, // Facebook
        EFunctionSwitch_StarRank = 9, // 星阶等级
        EFunctionSwitch_God = 10, // 神龛系统
        EFunctionSwitch_Meet = 11, // 初次见面
        EFunctionSwitch_Trace = 12, // 对象足迹（那时候是这个）
        EFunctionSwitch_Ring = 13, // 戒指系统
        EFunctionSwitch_LoveTree = 14, //许愿树
        EFunctionSWitch_CoupleQuest = 15,//情侣任务
        EFunctionSWitch_Baby = 16,//婴儿
        EFunctionSWitch_Mystic = 17,//神秘房间
        EFunctionSWitch_BabyTravel = 18,//婴儿大冒险
        EFunctionSWitch_BabyView = 19,//婴儿摄影师
        EFunctionSWitch_TravelWorld =  20, //环球观光团
        EFunctionSWitch_Flight = 21, //婴儿飞行
        EFunctionSWitch_GroupElection = 22, //小队选拔赛
        EFunctionSWitch_BlindBox = 23, //扭蛋机
        EFunctionSWitch_HandBook = 24, //图鉴
        /// <summary>
        /// 25 is skipped here, and the list also skips 32, 33, 37, 38, 41 and 42, so Enum.IsDefined
        /// is false for those numbers.
        /// </summary>
        EFunctionSWitch_Yacht = 26, // 游艇
        EFunctionSWitch_Family = 27, // 家园系统
        EFunctionSWitch_Guide = 28, // 公会测试
        EFunctionSWitch_Fish = 29, // 钓鱼
        EFunctionSWitch_Courtyard = 30, //庭院
        EFunctionSWitch_PVP = 31, //PVP
        EFunctionSWitch_Battle = 34, //舞团战
        EFunctionSWitch_DanceBall = 35, //舞会功能
        EFunctionSWitch_Report = 36, //举报
        EFunction_CoupleHide = 39,//情侣特效是否隐藏 1开 0关
        EFunctionSWitch_Master = 40,//名人战
        EFunctionSWitch_Mike = 43, //唱歌
        /// <summary>
        /// The implicit value is 44, one past Mike; counting from 1 to 43 also passes the skipped
        /// numbers.
        /// </summary>
        EFunctionSwitch_Max, //最大值用于循环初始化
    }

    public enum ESpriteTeamLevel
	{
        ESpriteTeamLevel_None = 0,
        ESpriteTeamLevel_Easy = 1,
        ESpriteTeamLevel_Normal = 2,
        ESpriteTeamLevel_Hard = 3,
        ESpriteTeamLevel_Nightmare = 4,
        ESpriteTeamLevel_Abyss = 5,
        ESpriteTeamLevel_Abyss1 = 6,
        ESpriteTeamLevel_Abyss2 = 7,
        ESpriteTeamLevel_Abyss3 = 8,
        ESpriteTeamLevel_Abyss4 = 9,
        ESpriteTeamLevel_Abyss5 = 10,
        /// <summary>
        /// Max = 11 is one past Abyss5; None 0 is below the easiest level.
        /// </summary>
        ESpriteTeamLevel_Max = 11,
	}

    #region 用户更改角色名返回值
    public enum ChangeRoleNameResult : byte
    {
        /// <summary>
        /// 0 means success and the failures take 1 to 3 implicitly.
        /// </summary>
        CHANGEROLENAME_SUCCESS = 0,         // 成功
        CHANGEROLENAME_INVADROLENAME,       // 非法角色名
        CHANGEROLENAME_DUPILICATED,         // 重复
        CHANGEROLENAME_CD,                  // CD未过
    };
    #endregion

    public enum EADType
    {
        EADType_None = 0,
        EADType_HotSpring = 1, //温泉大厅
        EADType_Egg = 2, //抽蛋
        EADType_Home = 3, //住宅
        EADType_Power = 4, //活动专属
        EADType_Wishing = 5, //许愿池
        EADType_DanceSign = 6, //舞签
        EADType_SevenSign = 7, //七日签
        EADType_Pray = 8, //祈愿
        EADType_Star = 9, //星
        EADType_LoveTree = 10, // 许愿树
        EADType_CatchSprite = 11,
        EADType_HatchSprite = 12,
        EADType_Gift = 13, //获得猫耳
        EADType_LuckyRoulette = 14,
		EADType_PinenutsCollect = 15,
		/// <summary>
		/// EADType_Max takes 16, one past PinenutsCollect 15.
		/// </summary>
		EADType_Max,

    }

    public enum EMallEggsSHowType
    {
        /// <summary>
        /// Five show orders, 0 to 4, with no Max.
        /// </summary>
        EMallEggsSHowType_New = 0,
        EMallEggsSHowType_GemFirst = 1,
        EMallEggsSHowType_PtFirst = 2,
        EMallEggsSHowType_GoldFirst = 3,
        EMallEggsSHowType_Populer = 4,
    }
    
    public enum IdolCompeteType
    {
        SignUp = 0, //报名环节
        Compete = 1, //比赛环节
        CompeteEnd = 2, //比赛结算
        Playoff = 3, //淘汰赛
        Playoff_8 = 4, //8进4 比赛环节
        PlayoffEnd_8 = 5, //8进4 结算
        Playoff_4 = 6, //4进2
        PlayoffEnd_4 = 7,
        Playoff_2 = 8, //2进1
        PlayoffEnd_2 = 9,
        Playoff_1 = 10, //第1名 比赛环节
        PlayoffEnd_1 = 11, //第1名 结算
        PlayoffEnd = 12, //冠军结算

        CompeteCancel = 13, //比赛取消
        
        /// <summary>
        /// Values run 0 to 14 with no gaps, and Error is the last one.
        /// </summary>
        Error = 14, //阶段展示

    };

    public enum ItemWarehouseFilter
    {
        Seed = 0,
        Fertilizer = 1,
        Fruit = 2,
        Vegetable = 3,
        Cereal = 4,
        Wood = 5,
        Furniture = 6,
        /// <summary>
        /// Max takes 7, one past Furniture.
        /// </summary>
        Max,
    };

    public enum IdolDialogType //确认弹窗类型
    {
        /// <summary>
        /// Implicit values run CreateGroup 0 through ChangeLeader 6.
        /// </summary>
        CreateGroup = 0, //创建舞团
        ApplyGroup, //申请加入舞团
        CancelApplyGroup, //取消申请
        DismissGroup, //解散舞团
        QuitGroup, //退出舞团 QuitDanceGroup
        RemoveMember, //删除舞团成员 DanceGroupKick
        ChangeLeader, //长官任命 DanceGroupBossChange
    };
}

/// <summary>
/// 同屏状态
/// </summary>
public enum eSignState : int
{
    /// <summary>
    /// Global-namespace, int-backed states 0 and 1.
    /// </summary>
    Unmarked = 0, //标记同屏状态
    Marked = 1, //修正同屏状态
}

/// <summary>
/// Keys are numbered in blocks of hundreds: 101 to 107, 201 to 206, 301 to 309 and 401 to 404, plus
/// 3, 900 and 999. Here Max = 1000 is the largest value.
/// </summary>
public enum eFuncOpenKey : int
{
    None            = 0,

    StarUp			= 3,  //低等级礼包功能开放同毙
    GuideGrowth		= 101,
    CheckIn			= 102,
    Activity		= 103,
    Rank			= 104,
    Mall			= 105,
    WishingWell		= 106,
    Recharge		= 107,

    StarlightThreatre	= 201,
    Spirit				= 202,
    DanceGroup			= 203,
    Courtyard			= 204,
    WorldTravel			= 205,
    Mail				= 206,

    Bag				= 301,
    Task			= 302,
    Society			= 303,
    Constellation	= 304,
    Honor			= 305,
    Marray			= 306,
    Arena			= 307,
    Idol			= 308,
    Business		= 309,

    IdolStudent		= 401,
    IdolTrone		= 402,
    Baby			= 403,
    Pvp				= 404,

    Illustration	= 900,
    BuildGroup		= 999,
    Max				= 1000,
}

//招募变得类型
public enum LayoutType : int
{
    /// <summary>
    /// FlowHorizontal is 0 and FlowVertical takes 1 implicitly.
    /// </summary>
    FlowHorizontal = 0,//横向等间距
    FlowVertical,//竖向等间距
}

/// <summary>
/// 跳转帮助类型
/// </summary>
public enum HelpType : int
{
    /// <summary>
    /// Explicit values run 0 to 33 with no gaps and no Max member.
    /// </summary>
    None			= 0,
    PersonalInfo	= 1,
    WishWell		= 2,
    StarlightTheatre= 3,
    Shop			= 4,
    DanceHall		= 5,
    Constellation	= 6,
    Bag				= 7,
    ElvesCity		= 8,
    Idle			= 9,
    Church			= 10,
    TravelWorld     = 11,       // 环球观光
    Social          = 12,       // 社交
    Honor           = 13,       // 称号
    DanceGroup      = 14,       // 舞团
    Task            = 15,       // 任务
    TitleNode       = 16,       // 节点头销
    Achievement     = 17,       // 成就
    HandBook        = 18,       // 图鉴
    Fishing         = 19,       // 钓鱼
    Aquarium        = 20,       //  水族箱
    HomePet         = 21,       // 家园宠物
    HomePlant       = 22,       // 家园植物
    HomeGarden      = 23,       // 家园花园
    HomeWarehouse   = 24,       // 家园仓库
    HomeRoom        = 25,       // 家园房屋
    HomeFurniture   = 26,       // 家园家具    
    SpiritBattle    = 27,     //  精灵对战
    Master          = 28,     // 名人战
    CatWalkRank     = 29, //猫步排行榜
    DreamIsLand     = 30,  //梦想岛
    DreamIsLandGame1 = 31, //梦想岛数的概率
    DreamIsLandGame2 = 32, //梦想岛猜题
    Duel            = 33,   //对战,

}
public enum PartyislandStateBeg
{
    /// <summary>
    /// Values are 1 to 3 with no zero member, so a zeroed value names no state.
    /// </summary>
    BGift = 1,//派对可以收获礼物
    SendGift = 2,//重新请求礼物
    AccecptGift = 3,//派对接受礼物
}
public enum MeetQuestJump : int
{
    /// <summary>
    /// None is -1 so the three jump targets can be 0 to 2.
    /// </summary>
    None = -1, // 跳过
    PrivateChat = 0, // 私聊：String为Id或名字
    InteractionAction = 1, // 互动动作，String为类型（String为Class上待定义的Type）
    TogetherDance = 2, // 一起跳舞，String为跳的舞曲ID
}

/// <summary>
/// UI加载保护相关类型
/// </summary>
public enum LockUIType : int
{
    /// <summary>
    /// Max = 2 is one past Lobby.
    /// </summary>
    None = 0,
    Lobby = 1, //大厅加载保护
    Max,
}

#region 机率系统枚举
/// <summary>
/// Values run 1 to 11 with no zero member, so 0 names no probability kind.
/// </summary>
public enum ProbabilityEnum
{
    /// <summary>
    /// 蛋
    /// </summary>
    Eggs = 1,

    /// <summary>
    /// 抓宝
    /// </summary>
    GrabTreasure = 2,

    /// <summary>
    /// 宝箱
    /// </summary>
    Treasure = 3,

    /// <summary>
    /// 流星雨
    /// </summary>
    Liuxingyu = 4,

    /// <summary>
    /// 精灵许愿池
    /// </summary>
    ElfWishingPool = 5,

    /// <summary>
    /// 天使许愿池
    /// </summary>
    AngleWishingPool = 6,

    /// <summary>
    /// 精灵孵蛋
    /// </summary>
    ElfHatching = 7,

    /// <summary>
    /// 星座
    /// </summary>
    Constellation = 8,

    /// <summary>
    /// 单个扭蛋机
    /// </summary>
    BindBox = 9,

    /// <summary>
    /// 四季宝箱
    /// </summary>
    FourseasonTreasure = 10,

    /// <summary>
    /// 狂欢节扭蛋机
    /// </summary>
    Carnival = 11,
}
#endregion

namespace ClientData
{
    #region 伺服器状态枚举
    public enum ServerStatus : byte
    {
        normal = 0,
        crowded = 1,
        busy = 2,
        /// <summary>
        /// maintain is 10, which leaves 3 to 9 unnamed between busy and maintain.
        /// </summary>
        maintain = 10
    }
    #endregion

    public enum MusicSortType : int
    {
        /// <summary>
        /// Min 0 and Max 7 bracket the six sort kinds, Default 1 to StarDown 6.
        /// </summary>
        Min = 0,
        Default,
        Singer,
        BMPUp,
        BMPDown,
        StarUp,
        StarDown,
        Max
    }

    public enum MusicLanguage : int
    {
        Death = 0,
        Chinese = 1,             //国语
        JapanessKorean =2 ,       //日韩
        EuropeAmerica = 3,       //欧美
        Default = 4,             //预设
        ALL = 5,                 //全部
        Collect = 6,
        /// <summary>
        /// Max takes 7, one past Collect.
        /// </summary>
        Max
    }

    public enum ActivityType : int
    {
        /// <summary>
        /// Sparse ids: 9, then 50 to 52, then 54.
        /// </summary>
        MaterialExcharge = 9,
        IdolDropActivity = 50,
        IdolExchangeActivity = 51,
        IdolRecycleActivirty = 52,
        FishExchangeActivity = 54,
    }

    public enum CheckInItemState : int
    {
        /// <summary>
        /// AlreadyCheckIn is 0, so a zeroed item state reads as already checked in.
        /// </summary>
        AlreadyCheckIn = 0,
        CheckIn = 1,
        FillCheckIn = 2,
        Common = 3,
    }

    public enum DCWStageType : int
    {
        /// <summary>
        /// The stage values 1, 2, 4, 8 and 16 are each a single bit. The enum has no Flags
        /// attribute, so ToString on a combined value prints a number. Max is 17, and
        /// Preliminaries_byPerson, at 18, lies above it.
        /// </summary>
        EDanceGroupFightState_None = 0,
        EDanceGroupFightState_Apply = 1,
        EDanceGroupFightState_Preheat = 2,
        EDanceGroupFightState_Match = 4,
        EDanceGroupFightState_Settle = 8,
        EDanceGroupFightState_End = 16,
        EDanceGroupFightState_Max = 17,
        EDanceGroupFightState_Preliminaries_byPerson = 18,
    }

    public enum DataType : int
    {
        DefaultTheme = 0,
        DefaultBg = 1,
        Theme = 2,
        Bg = 3,
        /// <summary>
        /// Max = 4 is one past Bg.
        /// </summary>
        Max = 4,
    }

    public enum EAchievementRewardStatus : byte
    {
        None = 0,
        Completed = 1,
        Processing = 2,
        Received = 3,
        /// <summary>
        /// Max = 4 is one past Received.
        /// </summary>
        Max = 4,
    }

    public enum EInviteEntry : int
    {
        /// <summary>
        /// Normal is 0 and PVP is 1.
        /// </summary>
        Normal = 0,
        PVP = 1,
    }

    public enum EMasterRedPointType : int
    {
        /// <summary>
        /// All is 0, and the specific point kinds are 1 to 5.
        /// </summary>
        All = 0,
        Elevater = 1,
        Bond = 2,
        Honour = 3,
        GetHonour = 4,
        HonourReward = 5,
    }

    public enum EPopConfigActivity : int
    {
        /// <summary>
        /// Min 0 and Max 9 bracket the eight activities, 1 to 8.
        /// </summary>
        EPopConfigActivity_Min = 0,
        EPopConfigActivity_Carnival = 1,
        EPopConfigActivity_FirstCharge = 2,
        EPopConfigActivity_NewCharge = 3,
        EPopConfigActivity_PineutsCollection = 4,
        EPopConfigActivity_PineutsShop = 5,
        EPopConfigActivity_GiveGem = 6,
        EPopConfigActivity_ADTurntabke = 7,
        EPopConfigActivity_DancerGift = 8,
        EPopConfigActivity_Max = 9,
    }

    public enum FashionBattleOpenState : int
    {
        /// <summary>
        /// NotInitialized is 0, so a default state reads as not initialized.
        /// </summary>
        NotInitialized = 0,
        Started = 1,
        WaitingToOpen = 2,
        End = 3,
    }

    public enum FormulaType : int
    {
        /// <summary>
        /// Player is 0 and Baby is 1.
        /// </summary>
        Player = 0,
        Baby = 1,
    }

    public enum HandleType : byte
    {
        None = 0,
        WishingWell = 1,
        Mall = 2,
        Friend = 3,
        Bag = 4,
        Mission = 5,
        Honor = 6,
        Sprite = 7,
        Challenge = 8,
        Marry = 9,
        Baby = 10,
        StarSign = 11,
        Group = 12,
        StarLight = 13,
        /// <summary>
        /// Max = 14 is one past StarLight, and Cloth through GodBless, 15 to 21, lie above it.
        /// </summary>
        Max = 14,
        Cloth = 15,
        Equip = 16,
        NPC = 17,
        Task = 18,
        FriendList = 19,
        Exchang = 20,
        GodBless = 21,
    }

    /// <summary>
    /// Each constant string equals its own field name; as const fields, their values are compiled
    /// into the code that uses them.
    /// </summary>
    public static class HotfixMessengeType
    {
        public const string RefreshPeakMatch = "RefreshPeakMatch";
        public const string RefreshPeakMatchRank = "RefreshPeakMatchRank";
    }

    /// <summary>
    /// Declared internal, so only its own assembly can see it. A processor exposes message
    /// registration and removal, a data clear and an Update call.
    /// </summary>
    internal interface IClentDataProcesser
    {
        void RegisterMessage();
        void RemoveMessage();
        void ClearData();
        void Update();
    }

    public enum MallFilter_Special : byte
    {
        Min = 0,
        All = 1,
        Ring = 2,
        Badge = 3,
        Track = 4,
        Motion_Walk = 5,
        Motion_Run = 6,
        Motion_Fly = 7,
        Max = 8,
        /// <summary>
        /// Matches ItemBagFilter_Special's numbers 0 to 8 (without its aliases) and adds TeayEgg 9
        /// above Max.
        /// </summary>
        TeayEgg = 9,
    }

    public enum PermissionType : byte
    {
        /// <summary>
        /// Null is 0, so a zeroed permission means none.
        /// </summary>
        Null = 0,
        Magicmark = 1,
    }

    public enum RouletteType : int
    {
        /// <summary>
        /// Carnival is 0 and Ad is 1.
        /// </summary>
        Carnival = 0,
        Ad = 1,
    }

    public enum SocietyTagType : byte
    {
        /// <summary>
        /// Four tabs, 0 to 3, byte-backed, with no Max.
        /// </summary>
        Friend = 0,
        MakingFriend = 1,
        Verift = 2,
        Setting = 3,
    }

    public enum StarPointType : int
    {
        /// <summary>
        /// eSmall is 0 and eBig is 1.
        /// </summary>
        eSmall = 0,
        eBig = 1,
    }

    public enum SundryType : int
    {
        /// <summary>
        /// None is 0, and the price kinds are 1 to 8 with no gaps.
        /// </summary>
        None = 0,
        ChangeNickNamePrice = 1,
        UnlockPhotoAlbumPrice = 2,
        AngelOnePrice = 3,
        SPriteOnePrice = 4,
        RandomTaskPrice = 5,
        FillCheckInPrice = 6,
        CreateDGPrice = 7,
        ChangeDRNamePrice = 8,
    }

    public enum TagType : int
    {
        /// <summary>
        /// None is 0; Synthesis and DIY are 1 and 2.
        /// </summary>
        None = 0,
        Synthesis = 1,
        DIY = 2,
    }
}

/// <summary>
/// 红点类型
/// </summary>
public interface ILittleRedPointable
{
    /// <summary>
    /// Returns a sequence, so callers enumerate the points with foreach rather than index them.
    /// </summary>
    System.Collections.Generic.IEnumerable<LittleRedPoint> GetLittleRedPoint();
}

public enum EnumAppearanceValueMatchPlot : int
{
    /// <summary>
    /// Values 1 and 2 only; 0 names no member.
    /// </summary>
    MatchBefore = 1,
    MatchFirstlevelAfter = 2,
}

public enum IllMallObjType : int
{
    /// <summary>
    /// Min is 0 and the six kinds are 1 to 6, with no Max member.
    /// </summary>
    Min = 0,
    Recommond = 1,
    All = 2,
    Cloth = 3,
    Accessory = 4,
    Props = 5,
    Material = 6,
}

public enum eGuideNoteJudgeLevel : int
{
    /// <summary>
    /// Numbered perfect 0 through miss 3.
    /// </summary>
    perfect = 0,
    cool = 1,
    bad = 2,
    miss = 3,
}

public enum eGuideNoteType : int
{
    /// <summary>
    /// Three note kinds, 0 to 2.
    /// </summary>
    simple = 0,
    longer = 1,
    slider = 2,
}
