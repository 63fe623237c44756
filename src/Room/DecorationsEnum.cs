namespace Room
{
    public enum DecorationState//家具装饰的状态
    {
        None,
        Init,
        Preview,
        Style,
        Furniture,
        Wall,
    }
    public enum FurnitureFilter
    {
        /// <summary>
        /// The values are single bits, so filters can be combined with bitwise OR. For example,
        /// CanUse | Unlock is 0x05. The type has no [Flags] attribute, so ToString on a combined
        /// value prints the number rather than member names.
        /// </summary>
        None = 0x00,
        CanUse = 0x01,
        CanBuy = 0x02,
        Unlock = 0x04,
        CanNotBuy = 0x08
    }
    public enum FurnitureStyleType
    {
        /// <summary>
        /// Pos jumps to 21 to share its number with FurnitureType.Pos. Floor and Wallpaper likewise
        /// match FurnitureType.
        /// </summary>
        Floor = 0,
        Wallpaper = 1,
        Pos=21,
    }
    /// <summary>
    /// Backed by byte, so every value must fit in 0 to 255. The explicit numbers leave a gap
    /// between 21 and 99 and mark Other and Empty as 99 and 100.
    /// </summary>
    public enum FurnitureType : byte
    {
        Floor= 0,           //地板
        Wallpaper =1,       //墙纸
        Carpet =2,          //地毯

        TablesChairs =3,    //桌椅
        Bed =4,             //床
        Sofa =5,            //沙发
        Locker =6,          //柜子

        WallLocker=7,       //墙壁柜子
        Curtain =8,         //窗帘
        Mural =9,           //壁纸
        WallCecoration = 10,//壁饰
        Clock = 11,         //时钟

        Bath =12,           //浴室
        Electrical=13,      //电器
        Kitchenware=14,     //厨具
        Fireplace=15,       //壁炉
        Lamps=16,           //灯具

        Plant=17,           //植物
        Mirror=18,          //镜子
        MusicalInstrument=19,//乐器
        Luggage=20,         //行李
        Pos=21,

        Other = 99,
        Empty=100,          //空家具
        ShowBed = 101,
    }
    //派对屋-高级家具(带4个坐标)
   public enum FurnitureSpecialType
    {
        /// <summary>
        /// Same numbers as FurnitureType.Floor and Wallpaper.
        /// </summary>
        Floor = 0,           //地板
        Wallpaper = 1,       //墙纸
    }
    //挂载点家具子类型
    public enum FurnitureWall
    {       
        /// <summary>
        /// The numbers repeat those in FurnitureType for the same categories. A value can be cast
        /// between the two types only while the numbers stay in step.
        /// </summary>
        WallLocker = 7,       //墙壁柜子
        Curtain = 8,         //窗帘
        Mural = 9,           //壁纸
        WallCecoration = 10,//壁饰
        Clock = 11,         //时钟

        Bath = 12,           //浴室
        Electrical = 13,      //电器
        Kitchenware = 14,     //厨具
        Fireplace = 15,       //壁炉
        Lamps = 16,           //灯具

        Plant = 17,           //植物
        Mirror = 18,          //镜子
        MusicalInstrument = 19,//乐器
        Luggage = 20,         //行李
        Other = 99,
    }

    //筛选类型
    public enum FurnitureShow
    {
        /// <summary>
        /// Positional values from 0. These are not the FurnitureType numbers; for example,
        /// TablesChairs here is 5, not 3.
        /// </summary>
        StyleFloor,          //地板
        StyleWall,           //墙纸
        StylePos,            //坐标
        
        WallCecoration,      //墙饰
        Furniture,           //杂物
        TablesChairs,        //桌椅
        Electrical,          //电气
        Bath,                //浴室
        Kitchenware,         //厨房
        Decorations,         //装饰
        Other,               //其他
    }
    //装饰面板排列类型
    public enum FurnitureSort
    {
        Default =0,         //默认
        Down =1,            //降序
        Up=2,               //升序
    }
    //背包家具装饰筛选类型
    public enum ItemBagFilter_Furniture
    {
        /// <summary>
        /// Min is 0 and All is 1. The category entries start at 2, so they do not line up with
        /// FurnitureShow.
        /// </summary>
        Min,
        All,                //所有

        WallCecoration,     //墙饰
        Furniture,          //杂物
        TablesChairs,       //桌椅
        Electrical,         //电气
        Bath,               //浴室
        Kitchenware,        //厨房
        Decorations,        //装饰
        Other,              //其他
    }

    #region  鹿(公共逻辑)
    /// <summary>
    /// Uses the same numbers as PetFSMStateType for the shared states 0 to 4.
    /// </summary>
    public enum DeerFSMStateType
    {
        // 待机
        Idle = 0,
        // 移动
        Walk = 1,
        //休闲
        XiuXian = 2,
        //梳毛
        FuMo = 3,
        //喂食
        WeiShi = 4,
    }
    #endregion

    #region  浪浪地城
    //当前场景地图
    public enum SpiritCityScene
    {
        main = 0,           //主场景
        forest = 1,         //森林场景
        sea = 2,            //海洋馆
    }
    #endregion

    #region  浪浪相关动作状态机
    public enum eActionStatus
    {
        Swing = 0,    //点秋千
        KTV = 1,    //点KTV
    }

    public enum eSwingStatus
    {
        None = 0,    //无状态，
        Start = 1,    //进场景选中秋千播开始动画
        Idle = 2,    //开始以后循环站立动画
        End = 3,    //终点路径动画
    }
    #endregion

    #region 宠物(公共逻辑)
    /// <summary>
    /// States 0 to 4 match DeerFSMStateType; KeepStop adds 5.
    /// </summary>
    public enum PetFSMStateType
    {
        // 待机
        Idle = 0,
        // 移动
        Walk = 1,
        //休闲
        XiuXian = 2,
        //梳毛
        FuMo = 3,
        //喂食
        WeiShi = 4,
        //跳跃
        KeepStop = 5
    }
    #endregion


    //家园场景精灵状态
    public enum eRoomSpiritState
    {
        None = 0,    //初始
        SpiritIdle = 1,    //待机
        SpiritMove = 2,    //移动中
        SpiritOnceAnim = 3,    //只播一次的动画
        SpiritRangeIdle =4,    //限定范围内Idle
    }

}
