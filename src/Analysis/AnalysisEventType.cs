namespace Analysis
{
    /// <summary>
    /// Codes 1 to 25 are sent as event identifiers, so an existing number must never be renumbered
    /// or reused.
    /// </summary>
    public enum AnalysisEventType
    {
        OPEN_GAME = 1,//打开游戏(点击游戏图标启动app)
        BEGIN_DOWNLOAD = 2, //开始下载
        DOWNLOAD_SUCCESS = 3, //下载成功
        ACCOUNT_REGIST_SUCCESS = 4, //账号首次创建成功
        CLICK_LOGIN_BUTTON = 5, //点击登陆/进入游戏
        CLICK_CREATE_ROLE = 6, //点击创建频道
        LOGIN_SUCCESS = 7,  //登陆成功
        COMPLETE_NOVICE_TUTORIAL = 8, //完成新手教程
        PAYMENT_SUCCESS = 9, //付款成功
        ENTER_MALL = 10, //进入商城
        CLICK_CREATE_ROLE_START = 11, //	主界面点击登陆按钮
        CLICK_NEW_GUIDE =12, //点击 我是新人按钮
        CLICK_OLD_GUIDE =13, //点击 我是老玩家按钮
        NEW_GUIDE_STEP =14, // 新手教程步骤
        ENTER_RECHARGE_MALL =15, //进入充值商城
        GET_VIRTUAL_SURRENCY =16,  //虚拟货币产出
        SPEND_VIRTUAL_SURRENCY =17,  //虚拟货币消耗
        SHARE = 18,  //分享
        LEVEL_UP = 19,  //等级提升
        SERVER_TIME = 20, //服务器时间
	/// <summary>
	/// The spelling of CLICL_RECHARGE and SURRENCY is part of the member names, so callers must use
	/// them as written.
	/// </summary>
	CLICK_VIP=21,  //点击 VIP图标按钮
	CLICK_MONTH_CARD =22, //点击 月卡图标按钮
	CLICL_RECHARGE=23, //点击 充值入口
	TWODAYS_FIRST_RECHARGE =24, //2日首充事件
	SEVENDAYS_RECHARGE =25,  //7日签到事件



    }
}
