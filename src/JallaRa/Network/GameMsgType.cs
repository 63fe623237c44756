/*
 * Assigns a 16-bit numeric identifier to each message kind exchanged over the game connection,
 * grouped by feature into numbered ranges. Every range base apart from the system block is a
 * multiple of 256, so for most members the high byte picks the feature group and the low byte the
 * message within it. Inside a range, members either count up implicitly from the previous member
 * or are written as the base plus an explicit offset. Implicit numbering depends on position, so
 * adding, removing or reordering a line in such a block renumbers every member after it, while
 * explicit-offset blocks keep their values when lines move. The ranges are declared out of numeric
 * order, so a member's place in the source says nothing about its value.
 */
namespace JallaRa.Network{ 

	/// <summary>
	/// With ushort as the underlying type, every member must lie in 0..65535, and a member outside
	/// that range fails to compile; the largest base here is 0x8000. Casting a ushort to
	/// GameMsgType succeeds for any number, named or not, so 1024 converts without error even
	/// though no member holds it. Enum.IsDefined is the standard check when only named values
	/// should be accepted.
	/// </summary>
	public enum GameMsgType : ushort
    {

        #region SYSTEM

        /// <summary>
        /// The system group is the only range that starts at 1 rather than at a multiple of 256,
        /// and its seven members are numbered explicitly 1 through 7. No member anywhere equals 0,
        /// so default(GameMsgType), such as an unassigned field, holds an unnamed value and its
        /// ToString() returns the digits "0" rather than a name.
        /// </summary>
        MSG_SYSTEM_Connect = 0x0001,            // 创建与服务器的连接
        MSG_SYSTEM_Disconnect = 0x0002,         // 断开与服务器的连接
        MSG_SYSTEM_Ping = 0x0003,               // 用于客户端与服务器的 Ping 测试
        MSG_SYSTEM_Packet = 0x0004,             // 小包整理消息， 用来整理优化小包的发送， 在发送层和接受层使用
        /// <summary>
        /// The uppercase 0X prefix is an ordinary C# hexadecimal literal, identical in meaning to
        /// 0x, so this member is 5.
        /// </summary>
        MSG_SYSTEM_Slot = 0X0005,				// 用于进入服务的认证消息
        /// <summary>
        /// Invalid is an ordinary named value, 6, and is not the enum's default, which is the
        /// unnamed 0. Test follows as 7, closing the system range; the next value in numeric order
        /// is 256.
        /// </summary>
        MSG_SYSTEM_Invalid = 0x0006,
        MSG_SYSTEM_Test = 0x0007,
		
        #endregion  

        #region 帐号相关消息

        /// <summary>
        /// Account range: the base is 256 (0x100) and every member after it is implicit, taking the
        /// previous value plus one. Login is 257 and the last member,
        /// MSG_Account_S2C_DeleteAccountRes, is 270. A member inserted anywhere above the last line
        /// moves every later account member up by one, so only a member added after the last one
        /// leaves the existing values unchanged.
        /// </summary>
        MSG_ACCOUNT_MSGBEGIN = 256,
        /// <summary>
        /// Value 257. The Login and LoginResult pair at 257 and 258 shows the layout used in most
        /// implicit blocks: a request member directly followed by its result member, so the two
        /// differ by one as long as nothing is inserted between them.
        /// </summary>
        MSG_ACCOUNT_Login,							//C2S登入消息(帐号登入消息)
        MSG_ACCOUNT_LoginResult,					//S2C登入结果消息
        MSG_ACCOUNT_CreateAccount,					//C2S创建帐号消息
        MSG_ACCOUNT_CreateAccountResult,			//S2C创建帐号结果消息
        /// <summary>
        /// The heartbeat pair is 261 and 262. Its members end in Request and Response rather than
        /// the Res suffix used elsewhere, so a search for Res alone does not find them.
        /// </summary>
        MSG_ACCOUNT_HeartBeatRequest,				//客户端发送的心跳消息(请求)
        MSG_ACCOUNT_HeartBeatResponse,			    //服务器发送的心跳消息(应答)
        /// <summary>
        /// Value 263. No S2C member with the same stem follows; the next value, 264, belongs to
        /// ServerState.
        /// </summary>
        MSG_ACCOUNT_C2S_PlayerLogout,				//踢人下线，服务器断开该连接
        MSG_ACCOUNT_ServerState,					//客户端发送的服务区状态(繁忙，流畅)
        /// <summary>
        /// C# names are case-sensitive, and here the prefix switches to MSG_Account_ instead of
        /// MSG_ACCOUNT_, so references to 265 and 266 must match this casing exactly. The
        /// CheckCharge pair at 267 and 268 switches back to upper case.
        /// </summary>
        MSG_Account_C2S_GetGameServersInfo,			//C2S取得游戏服务器信息
        MSG_Account_S2C_GetGameServersInfoRes,		//S2C游戏服务器信息
        MSG_ACCOUNT_C2S_CheckCharge,                //在线检测漏单的请求 
        MSG_ACCOUNT_S2C_CheckChargeRes,             //在线检测漏单的请求返回
        
        /// <summary>
        /// DeleteAccount is 269 and DeleteAccountRes 270, the highest account value. No member uses
        /// 271 through 511, and 512 is the base of the Anti range declared near the end, so the
        /// account block has room for 241 more members before reaching it.
        /// </summary>
        MSG_Account_C2S_DeleteAccount,              //C2S被删帐号的管理员登录,发起删除帐号的请求(就是在账号界面(连接到服务器的消息处理)登录处理)
        MSG_Account_S2C_DeleteAccountRes,			//S2C被删帐号的管理员登录,请求删除帐号的返回(在账号界面登录返回)

        #endregion

        #region 玩家相关

        /// <summary>
        /// Player range: base 1280 (0x500), with every member written as MSG_PLAYER_MSGBEGIN plus
        /// an explicit offset. Values here do not depend on line order, but each new member needs
        /// its offset typed by hand. C# accepts two members with the same value, so a repeated
        /// offset compiles without error and gives one id two names. The highest offset in use is
        /// 103 (1383), and 1384 through 1535 are free before the quest base at 1536.
        /// </summary>
        MSG_PLAYER_MSGBEGIN                 = 1280,
        /// <summary>
        /// Offset 1 gives 1281. The success and failure results for this request are offsets 2 and
        /// 5 (1282, 1285), with the SwitchLine pair at 1283 and 1284 between them.
        /// </summary>
        MSG_C2S_CreateRole                  = MSG_PLAYER_MSGBEGIN + 1,      // 创建角色
        MSG_S2C_CreateRoleSuc               = MSG_PLAYER_MSGBEGIN + 2,      // 创建角色成功
        MSG_C2S_SwitchLine                  = MSG_PLAYER_MSGBEGIN + 3,      // 进入子场景
        MSG_S2C_SwitchLineRes               = MSG_PLAYER_MSGBEGIN + 4,      // 进入子场景返回
        MSG_S2C_CreateRoleFail              = MSG_PLAYER_MSGBEGIN + 5,      // 创建角色失败
        /// <summary>
        /// Value 1286, an S2C member with no C2S member of the same stem; the name-check pair that
        /// follows is 1287 and 1288.
        /// </summary>
        MSG_S2C_RequireCreateRole           = MSG_PLAYER_MSGBEGIN + 6,      // 服务器通知客户端这个账号没有角色需要创建角色
        MSG_C2S_CheckName                   = MSG_PLAYER_MSGBEGIN + 7,      // 角色名查重名
        MSG_S2C_CheckNameRes                = MSG_PLAYER_MSGBEGIN + 8,      // 角色名查重名返回
        /// <summary>
        /// GetRoleInfo uses the same stem in both directions without a Res suffix: the C2S member
        /// is 1289 and the S2C member 1290, so only the C2S or S2C part of the name tells the two
        /// apart.
        /// </summary>
        MSG_C2S_GetRoleInfo                 = MSG_PLAYER_MSGBEGIN + 9,      // 请求获取自己的角色信息
        MSG_S2C_GetRoleInfo                 = MSG_PLAYER_MSGBEGIN + 10,     // 请求获取自己角色信息的返回
        /// <summary>
        /// Value 1291, an S2C member with no request before it, between the role-info pair (1289,
        /// 1290) and the rename pair (1292, 1293).
        /// </summary>
        MSG_S2C_RefreshAttrChange           = MSG_PLAYER_MSGBEGIN + 11,     // 属性改变通知
        MSG_C2S_ChangeRoleName              = MSG_PLAYER_MSGBEGIN + 12,     // 请求改变角色名字
        MSG_S2C_ChangeRoleNameRes           = MSG_PLAYER_MSGBEGIN + 13,     // 请求改变角色名字返回
        MSG_C2S_ChangeSignature             = MSG_PLAYER_MSGBEGIN + 14,     // 修改玩家个性签名
        MSG_S2C_ChangeSignatureRes          = MSG_PLAYER_MSGBEGIN + 15,     // 修改玩家个性签名返回
        /// <summary>
        /// Offsets 16 and 17 give 1296 and 1297. From offset 12 through 23 every request lands on
        /// an even offset and its result on the next odd one; the pattern does not hold for the
        /// whole block.
        /// </summary>
        MSG_C2S_ChangeBirthday              = MSG_PLAYER_MSGBEGIN + 16,     // 修改玩家生日
        MSG_S2C_ChangeBirthdayRes           = MSG_PLAYER_MSGBEGIN + 17,     // 修改玩家生日返回
        MSG_C2S_ChangeRoelCity              = MSG_PLAYER_MSGBEGIN + 18,     // 修改玩家城市
        MSG_S2C_ChangeRoleCityRes           = MSG_PLAYER_MSGBEGIN + 19,     // 修改玩家城市返回
        /// <summary>
        /// Charge info is 1300 and 1301, first-charge reward 1302 and 1303, and 1304 is a lone S2C
        /// update. That lone member shifts the requests after it to odd offsets, for example
        /// EnterZone at offset 25 (1305).
        /// </summary>
        MSG_C2S_GetChargeInfo               = MSG_PLAYER_MSGBEGIN + 20,     // 请求玩家充值信息
        MSG_S2C_GetChargeInfoRes            = MSG_PLAYER_MSGBEGIN + 21,     // 请求玩家充值信息返回
        MSG_C2S_GetFirstChargeReward        = MSG_PLAYER_MSGBEGIN + 22,     // 请求领取首充奖励
        MSG_S2C_GetFirstChargeRewardRes     = MSG_PLAYER_MSGBEGIN + 23,     // 请求领取首充奖励返回
        MSG_S2C_UpdateCharge                = MSG_PLAYER_MSGBEGIN + 24,     // 通知充值信息更新
        /// <summary>
        /// Value 1305. No S2C member with the EnterZone stem follows; offset 26 is taken by
        /// SyncBeautifyInfo.
        /// </summary>
        MSG_C2S_EnterZone                   = MSG_PLAYER_MSGBEGIN + 25,     // 进入分区
        MSG_S2C_SyncBeautifyInfo            = MSG_PLAYER_MSGBEGIN + 26,     // 同步玩家美化信息
        MSG_C2S_BeautifySetting             = MSG_PLAYER_MSGBEGIN + 27,     // 请求玩家美化装配
        MSG_S2C_BeautifySettingRes          = MSG_PLAYER_MSGBEGIN + 28,     // 请求玩家美化装配返回
        MSG_C2S_BeautifyBuy                 = MSG_PLAYER_MSGBEGIN + 29,     // 请求玩家购买美化
        MSG_S2C_BeautifyBuyRes              = MSG_PLAYER_MSGBEGIN + 30,     // 请求玩家购买美化返回
        MSG_S2C_NotifyUnlockBeautify        = MSG_PLAYER_MSGBEGIN + 31,     // 解锁美化
        /// <summary>
        /// The wishing-well members reuse one stem for both directions, like GetRoleInfo: info at
        /// 1312 and 1313, refresh at 1314 and 1315, exchange at 1316 and 1317, and call at 1318 and
        /// 1319.
        /// </summary>
        MSG_C2S_WishingWellInfo             = MSG_PLAYER_MSGBEGIN + 32,     // 请求许愿池信息
        MSG_S2C_WishingWellInfo             = MSG_PLAYER_MSGBEGIN + 33,     // 返回许愿池信息
        MSG_C2S_WishingWellRefreshExchangeItem = MSG_PLAYER_MSGBEGIN + 34,     // 请求刷新兑换道具
        MSG_S2C_WishingWellRefreshExchangeItem = MSG_PLAYER_MSGBEGIN + 35,     // 返回刷新兑换道具
        MSG_C2S_WishingWellExchangeItem     = MSG_PLAYER_MSGBEGIN + 36,     // 请求兑换许愿池道具
        MSG_S2C_WishingWellExchangeItem     = MSG_PLAYER_MSGBEGIN + 37,     // 返回兑换许愿池道具
        MSG_C2S_WishingWellCall             = MSG_PLAYER_MSGBEGIN + 38,     // 请求精灵召唤
        MSG_S2C_WishingWellCall             = MSG_PLAYER_MSGBEGIN + 39,     // 精灵召唤返回
        /// <summary>
        /// Value 1320, an S2C member; the purchase request and its reply follow at 1321 and 1322
        /// under the stem PurchaseShopItem.
        /// </summary>
        MSG_S2C_PurchaseShopInfo            = MSG_PLAYER_MSGBEGIN + 40,     // 通知打折商店
        MSG_C2S_PurchaseShopItem            = MSG_PLAYER_MSGBEGIN + 41,     // 请求购买打折商店商品
        MSG_S2C_PurchaseShopItem            = MSG_PLAYER_MSGBEGIN + 42,     // 返回购买打折商店商品
        /// <summary>
        /// The present members take offsets 43 to 47 (1323 to 1327): a record request and push, a
        /// send request and result, then a show member with no request.
        /// </summary>
        MSG_C2S_RequirePresentInfo          = MSG_PLAYER_MSGBEGIN + 43,     // 请求送礼表白记录
        MSG_S2C_PushPresentInfo             = MSG_PLAYER_MSGBEGIN + 44,     // 送礼表白记录返回
        MSG_C2S_SendPresent                 = MSG_PLAYER_MSGBEGIN + 45,     // 送礼请求
        MSG_S2C_SendPresentResult           = MSG_PLAYER_MSGBEGIN + 46,     // 送礼请求返回
        MSG_S2C_PlayPresentShow             = MSG_PLAYER_MSGBEGIN + 47,     // 送礼动画通知

        /// <summary>
        /// Offset 48 gives 1328. This is the only player member with the GameMsg_ prefix instead of
        /// MSG_, which matters for Enum.Parse and other lookups by name string but not for the
        /// numeric value.
        /// </summary>
        GameMsg_C2S_NewPlayerGuide          = MSG_PLAYER_MSGBEGIN + 48,     // 新手引导动作
        
        /// <summary>
        /// Offsets 49 through 70 (1329 to 1350) are all request and result pairs, so each C2S
        /// member in this stretch has an odd offset and its result the next even one; for example
        /// ChangeMood is 57 (1337) and ChangeMoodRes 58 (1338).
        /// </summary>
        MSG_C2S_ActivateSceneFly            = MSG_PLAYER_MSGBEGIN + 49,     // 请求激活飞行点   
        MSG_S2C_ActivateSceneFlyRes         = MSG_PLAYER_MSGBEGIN + 50,     // 请求激活飞行点返回    
        MSG_C2S_SkipGuide                   = MSG_PLAYER_MSGBEGIN + 51,     //  跳过引导   
        MSG_S2C_SkipGuideRes                = MSG_PLAYER_MSGBEGIN + 52,     //  跳过引导返回           
        MSG_C2S_ActivateNote                = MSG_PLAYER_MSGBEGIN + 53,     //  激活图鉴   
        MSG_S2C_ActivateNoteRes             = MSG_PLAYER_MSGBEGIN + 54,     //  激活图鉴返回   
        MSG_C2S_ChangeHeadFrame             = MSG_PLAYER_MSGBEGIN + 55,     //  更换头像框   
        MSG_S2C_ChangeHeadFrameRes          = MSG_PLAYER_MSGBEGIN + 56,     //  更换头像框返回
        MSG_C2S_ChangeMood                  = MSG_PLAYER_MSGBEGIN + 57,     //  更换心情  
        MSG_S2C_ChangeMoodRes               = MSG_PLAYER_MSGBEGIN + 58,     //  更换心情返回  
        MSG_C2S_ChangeTheme                 = MSG_PLAYER_MSGBEGIN + 59,     //  更换特殊装扮  
        MSG_S2C_ChangeThemeRes              = MSG_PLAYER_MSGBEGIN + 60,     //  更换特殊装扮返回    
        MSG_C2S_ChangeBackground            = MSG_PLAYER_MSGBEGIN + 61,     //  更换人物背景   
        MSG_S2C_ChangeBackgroundRes         = MSG_PLAYER_MSGBEGIN + 62,     //  更换人物背景返回    
        MSG_C2S_GetPopularityRank           = MSG_PLAYER_MSGBEGIN + 63,     //  获取人气榜信息   
        MSG_S2C_GetPopularityRankRes        = MSG_PLAYER_MSGBEGIN + 64,     //  获取人气榜信息返回    
        MSG_C2S_BeautifyExchange            = MSG_PLAYER_MSGBEGIN + 65,     //  兑换美化   
        MSG_S2C_BeautifyExchangeRes         = MSG_PLAYER_MSGBEGIN + 66,     //  兑换美化返回   
        MSG_C2S_SetHorseCardID              = MSG_PLAYER_MSGBEGIN + 67,     //  设置马卡ID
        MSG_S2C_SetHorseCardIDRes           = MSG_PLAYER_MSGBEGIN + 68,     //  设置马卡ID返回
        MSG_C2S_SkipSystemGuide             = MSG_PLAYER_MSGBEGIN + 69,     //  跳过指定系统引导  
        MSG_S2C_SkipSystemGuideRes          = MSG_PLAYER_MSGBEGIN + 70,     //  跳过指定系统引导 返回  
        /// <summary>
        /// The growth-line pairs keep the odd and even layout at 1351 to 1354. UpdatePermission at
        /// offset 75 (1355) is a lone S2C member, after which requests move to even offsets,
        /// starting with ChangeNameColor at 76 (1356).
        /// </summary>
        MSG_C2S_GetGrowthLineInfo           = MSG_PLAYER_MSGBEGIN + 71,     // 获取成长之路信息
        MSG_S2C_GetGrowthLineInfoRes        = MSG_PLAYER_MSGBEGIN + 72,     // 获取成长之路信息返回
        MSG_C2S_GetGrowthLineReward         = MSG_PLAYER_MSGBEGIN + 73,     // 领取成长礼包
        MSG_S2C_GetGrowthLineRewardRes      = MSG_PLAYER_MSGBEGIN + 74,     // 领取成长礼包返回
        MSG_S2C_UpdatePermission            = MSG_PLAYER_MSGBEGIN + 75,     // 更新权限
        MSG_C2S_ChangeNameColor             = MSG_PLAYER_MSGBEGIN + 76,     // 请求更换昵称颜色
        MSG_S2C_ChangeNameColorRes          = MSG_PLAYER_MSGBEGIN + 77,     // 请求更换昵称颜色返回
        MSG_C2S_PushPopConfig               = MSG_PLAYER_MSGBEGIN + 78,     // 请求DIY设置弹窗开关
        MSG_S2C_PushPopConfigRes            = MSG_PLAYER_MSGBEGIN + 79,     // 请求DIY设置弹窗开关返回
        /// <summary>
        /// The pray members span offsets 80 to 88 (1360 to 1368). Offset 82 (1362) is an extra S2C
        /// member placed between the pool-info reply and the draw request.
        /// </summary>
        MSG_C2S_Pray_PrayPoolInfo           = MSG_PLAYER_MSGBEGIN + 80,     //  请求奇幻祈愿池信息    
        MSG_S2C_Pray_PrayPoolInfoRes        = MSG_PLAYER_MSGBEGIN + 81,     //  请求奇幻祈愿池信息返回    
        MSG_S2C_Pray_SyncFreeDraw           = MSG_PLAYER_MSGBEGIN + 82,     //  请求奇幻祈愿池信息返回通知的倒计时   
        MSG_C2S_Pray_Draw                   = MSG_PLAYER_MSGBEGIN + 83,     //  请求祈愿   
        MSG_S2C_Pray_DrawRes                = MSG_PLAYER_MSGBEGIN + 84,     //  请求祈愿返回    
        MSG_C2S_Pray_GetPointReward         = MSG_PLAYER_MSGBEGIN + 85,     //  祈愿积分领取奖励   
        MSG_S2C_Pray_GetPointRewardRes      = MSG_PLAYER_MSGBEGIN + 86,     //  祈愿积分领取奖励返回   
        MSG_C2S_Pray_ResetFlowerReward      = MSG_PLAYER_MSGBEGIN + 87,     //  重置形象奖励
        MSG_S2C_Pray_ResetFlowerRewardRes   = MSG_PLAYER_MSGBEGIN + 88,     //  重置形象奖励返回
        /// <summary>
        /// Offsets 89 to 96 (1369 to 1376) form two groups that each open with an S2C sync member:
        /// the countdown gift takes 1369 to 1373 and the daily reward 1374 to 1376.
        /// </summary>
        MSG_S2C_SyncCountDownGiftInfo       = MSG_PLAYER_MSGBEGIN + 89,     //  同步限时礼包信息(首冲信息)
        MSG_C2S_GetCountDownGiftInfo        = MSG_PLAYER_MSGBEGIN + 90,     //  查看限时礼包信息
        MSG_S2C_GetCountDownGiftInfoRes     = MSG_PLAYER_MSGBEGIN + 91,     //  返回查看限时礼包信息
        MSG_C2S_GetCountDownGiftReward      = MSG_PLAYER_MSGBEGIN + 92,     //  领取限时礼包奖励
        MSG_S2C_GetCountDownGiftRewardRes   = MSG_PLAYER_MSGBEGIN + 93,     //  返回领取限时礼包奖励
        MSG_S2C_SyncDailyRewardInfo         = MSG_PLAYER_MSGBEGIN + 94,     //  请求领取每日奖励信息
        MSG_C2S_GetDailyReward              = MSG_PLAYER_MSGBEGIN + 95,     //  领取每日登录奖励
        MSG_S2C_GetDailyRewardRes           = MSG_PLAYER_MSGBEGIN + 96,     //  返回领取每日登录奖励奖励
        /// <summary>
        /// Offsets 97 and 98 (1377, 1378) carry the DanceGroupFight stem but sit in the player
        /// range, not in the fight range based at 0x3E00. Their values come only from
        /// MSG_PLAYER_MSGBEGIN, so moving the lines into the other region would not change them.
        /// </summary>
        MSG_C2S_DanceGroupFight_UpgradeSkill= MSG_PLAYER_MSGBEGIN + 97,     //  请求更新技能等级
        MSG_S2C_DanceGroupFight_UpgradeSkillRes = MSG_PLAYER_MSGBEGIN + 98, //  返回更新技能等级
        MSG_C2S_ClaimBindAccountReward      = MSG_PLAYER_MSGBEGIN + 99,     //  请求领取账号绑定奖励
        MSG_S2C_ClaimBindAccountRewardRes   = MSG_PLAYER_MSGBEGIN + 100,    //  返回请求领取账号绑定奖励
        /// <summary>
        /// Offsets 101 to 103 (1381 to 1383) are the highest in the player block. While these three
        /// stay declared, a new player member has to start at offset 104 (1384) to avoid sharing a
        /// value with them.
        /// </summary>
        MSG_C2S_ReportPackType              = MSG_PLAYER_MSGBEGIN + 101,    //  上报路径(弃用) 
        MSG_C2S_SaphireExchangeGift         = MSG_PLAYER_MSGBEGIN + 102,    //  蓝钻兑换(弃用)
        MSG_S2C_SaphireExchangeGiftRes      = MSG_PLAYER_MSGBEGIN + 103,    //  蓝钻兑换返回(弃用)
        #endregion 

        #region 好友相关协议

        /// <summary>
        /// Friend range: base 2304 (0x900) with implicit numbering, so each member is 2304 plus its
        /// position in the block: FriendList is 2305 and the last member, ChangeCommentRes, is
        /// 2342. No member uses 1833 through 2303, between the end of the item range and this base.
        /// </summary>
        MSG_Friend_MsgBegin = 2304,
		MSG_S2C_FriendList,                         // S2C 好友列表
        MSG_S2C_FriendApplicationList,              // S2C 好友申请列表
        /// <summary>
        /// Value 2307. The two application members after it are 2308 and 2309, so the three
        /// application messages have consecutive ids.
        /// </summary>
        MSG_C2S_FriendApplication,                  // C2S 好友申请
        MSG_S2C_FriendApplicationForward,           // S2W 好友申请转发给友好服务器
        MSG_S2C_FriendApplication,                  // S2C 好友申请转发给会话所在的服务器
        MSG_C2S_BatchFriendApplication,             // C2S 批量加好友
        MSG_S2C_BatchFriendApplication,             // S2C 批量加好友
        /// <summary>
        /// Accepting an application splits its outcome into separate members instead of one result:
        /// the C2S request is 2312, Suc 2313, Fail 2314, and 2315 is the notice to the other side.
        /// </summary>
        MSG_C2S_AcceptApplication,                  // C2S 接受某玩家的好友申请
        MSG_S2C_AcceptApplicationSuc,               // S2C 接受某玩家的好友申请成功
        MSG_S2C_AcceptApplicationFail,              // S2C 接受某玩家的好友申请失败
        MSG_S2C_NotityHasBeenAccepted,              // S2C 被接受者被通知已经添加好友
        /// <summary>
        /// Refusal uses one reply at 2317 and a separate BeRefuse member at 2318, so the refuse
        /// stem covers three ids, 2316 to 2318.
        /// </summary>
        MSG_C2S_RefuseApplication,                  // C2S 拒绝某玩家的好友申请
        MSG_S2C_RefuseApplication,                  // S2C 拒绝某玩家的好友申请
        MSG_S2C_BeRefuseApplication,                // S2C 拒绝某玩家的好友申请
        MSG_C2S_RemoveFriend,                       // C2S 请求删除好友
        MSG_S2C_RemoveFriend,                       // S2C 回应删除好友请求
        MSG_S2C_HasBeenRemovedFriend,               // S2C被某玩家从好友关系列表中移除
        /// <summary>
        /// Value 2322, with FindPlayerRes at 2323. The dance-mate lookup after it again splits its
        /// outcome into Suc and Fail (2325, 2326) following the request at 2324.
        /// </summary>
        MSG_C2S_FindPlayer,                         // C2S 通过playerid号码查找玩家
        MSG_S2C_FindPlayerRes,                      // S2C 查找玩家服务端返回
        MSG_C2S_GetRecentlyDanceMate,                // C2S 获取最近舞伴
        MSG_S2C_GetRecentlyDanceMateSuc,             // S2C 获取最近舞伴返回
        MSG_S2C_GetRecentlyDanceMateFail,            // S2C 获取最近舞伴返回
        MSG_S2C_UpdateFriendInfo,                   // S2C 更新某个玩家信息
        /// <summary>
        /// Value 2328, with its result at 2329. The like and dislike request and result reuse the
        /// stem MakeLikeOrDislike at 2330 and 2331, and 2332 is an S2C member with no request.
        /// </summary>
        MSG_C2S_GetRecommendFriends,                // C2S 获取推荐的舞伴
        MSG_S2C_GetRecommendFriendsResult,          // S2C 获取推荐的舞伴
        MSG_C2S_MakeLikeOrDislike,                  // C2S 点喜欢/不喜欢某玩家
        MSG_S2C_MakeLikeOrDislike,                  // S2C 点喜欢/不喜欢某玩家结果
        MSG_S2C_NotityHasMakePair,                  // S2C通知玩家与另一名玩家互相喜欢
        MSG_C2S_BatchReplyApplication,              // C2S 批量回复某玩家好友申请
        MSG_S2C_BatchReplyApplicationRes,           // S2C 批量回复某玩家好友申请结果
        /// <summary>
        /// The blacklist members run 2335 to 2340: a sync member, the add request and reply, a
        /// notice, then the remove request and reply. The comment pair closes the range at 2341 and
        /// 2342.
        /// </summary>
        MSG_S2C_SyncBlacklist,                        // S2C 同步黑名单
        MSG_C2S_AddBlacklist,                         // C2S 添加黑名单
        MSG_S2C_AddBlacklistRes,                      // S2C 添加黑名单回复
        MSG_S2C_NotifyAddBlacklist,                   // S2C 通知玩家被添加进黑名单
        MSG_C2S_RemoveBlacklist,                      // C2S 移除黑名单
        MSG_S2C_RemoveBlacklistRes,                   // S2C 移除黑名单回复
        MSG_C2S_ChangeComment,                      // C2S 修改备注姓名
        MSG_S2C_ChangeCommentRes,                   // S2C 修改备注姓名

        #endregion

        #region 聊天、GM消息

        //聊天( 0x0;0300; <= msgid < 0x0;0400 )
        MSG_CHAT_BEGIN = 0x300,
        /// <summary>
        /// Chat range: base 0x300 (768) with implicit numbering, so this member is 769. The highest
        /// member, WChatMsg_EndID, is 802, so up to 221 more members fit below 0x400 (1024).
        /// </summary>
        MSG_CHAT_CHAT,                 // 聊天( 0x0;0300; <= msgid < 0x0;0400 )
        /// <summary>
        /// The GM members are 770 and 771. They share the chat range numerically despite the
        /// MSG_GM_ prefix, so a numeric test for 768 to 1023 includes them.
        /// </summary>
        MSG_GM_Quest,                  // GM指令
        MSG_GM_GetQuest,               // 客户端通过localhost自动域名解析 获取GM指令
        /// <summary>
        /// Value 772. It is a different member from MSG_SYSTEM_Disconnect (2), so the two
        /// disconnect messages have unrelated ids.
        /// </summary>
        MSG_S2C_Disconnect,            // 服务器请求断开客户端的链接
        MSG_S2C_SysChat,               // 系统聊天
        /// <summary>
        /// The plain and private chat members run 774 to 777: C2S_CHAT 774, C2S_CHAT_PRIV 775,
        /// S2C_CHAT 776, S2C_CHAT_PRIV 777. Unlike most groups, both C2S members come first and
        /// both S2C members after, so members of the same stem differ by two.
        /// </summary>
        MSG_C2S_CHAT,
        MSG_C2S_CHAT_PRIV,
        MSG_S2C_CHAT,
        MSG_S2C_CHAT_PRIV,
        MSG_S2C_CHAT_PRIVTOSELF,       // 私聊自己所发内容
        /// <summary>
        /// The offline-message members are 779 and 780. The role-id lookup after them uses one stem
        /// for both directions, at 781 and 782.
        /// </summary>
        MSG_S2C_Chat_OfflineMsg,      //  新的离线消息
        MSG_S2C_Chat_SyncOfflineMsg,   // 请求离线消息列表
        MSG_C2S_AskAllFriendsInfoByRoleId,       // 根据角色ID请求单个玩家的详细信息
        MSG_S2C_AskAllFriendsInfoByRoleId,       // 获取详细信息的回复
        MSG_S2C_SyncAutoChatInfo,      // 同步自动应答信息
        MSG_S2C_AutoChatResponse,      // 自动应答消息回应

        /// <summary>
        /// The quick-phrase and report members occupy 785 to 792 in request and reply pairs, so
        /// each C2S member here is odd and each reply even.
        /// </summary>
        MSG_C2S_Chat_FastInfo,        // 请求常用语信息
        MSG_S2C_Chat_FastInfoRes,     // 请求常用语信息返回
        MSG_C2S_Chat_UpdateFast,      // 更新常用语信息
        MSG_S2C_Chat_UpdateFastRes,   // 更新常用语信息返回
        MSG_C2S_Chat_UpdateReport,    // 更新举报信息
        MSG_S2C_Chat_UpdateReportRes,  // 更新举报信息返回
        MSG_C2S_Chat_ReportInfo,       // 请求举报信息
        MSG_S2C_Chat_ReportInfoRes,    // 请求举报信息返回
        
        /// <summary>
        /// The chat emote pairs take 793 to 796, the last plain chat members before the forwarding
        /// markers.
        /// </summary>
        MSG_C2S_GetChatEmote,          // 请求拥有的聊天泡泡
        MSG_S2C_GetChatEmoteRes,       // 返回拥有的聊天泡泡
        MSG_C2S_BuyChatEmote,          // 购买聊天泡泡
        MSG_S2C_BuyChatEmoteRes,       // 购买聊天泡泡返回

        /// <summary>
        /// WChatMsg_BeginID is itself a value, 797, not a base that restarts numbering, so the next
        /// member is simply 798. Together with WChatMsg_EndID (802) it brackets the four forwarding
        /// members 798 to 801: a test that excludes both markers matches exactly those four ids.
        /// </summary>
        WChatMsg_BeginID,//2P协议起始点

        /// <summary>
        /// The forward and backward members sit at 798 and 799, then 800 and 801. A member added
        /// before WChatMsg_EndID would push the end marker to 803 and still fall inside the
        /// bracket, while one added after it would lie outside.
        /// </summary>
        MSG_S2G_ChatForward,           // 众域私聊->华东
        MSG_S2G_ChatBackward,
        MSG_G2S_ChatForward,           // 华东私聊->众域
        MSG_G2S_ChatBackward,          //众域私聊(局域网)->众域私聊(广域网)

        /// <summary>
        /// Value 802, the highest value in the chat range.
        /// </summary>
        WChatMsg_EndID,
        #endregion

        #region 邮件消息
        /// <summary>
        /// Mail range: base 0x1200 (4608) with implicit numbering. Sync is 4609 and the last
        /// member, G2S_Mail_NotifyReceive, is 4620. No member of the enum uses 2343 through 4607,
        /// between the end of the friend range and this base.
        /// </summary>
        Mail_Msg_BeginID               = 0x1200,
        MSG_S2C_Mail_Sync,             // 同步邮件所有(常态化10分钟)
        MSG_S2C_Mail_Receive,          // 收到新的邮件
        /// <summary>
        /// Read, get-item, get-all and delete each have a C2S member followed by its reply: 4611
        /// and 4612, 4613 and 4614, 4615 and 4616, 4617 and 4618.
        /// </summary>
        MSG_C2S_Mail_Read,             // 读邮件
        MSG_S2C_Mail_ReadRes,          // 读邮件返回
        MSG_C2S_Mail_GetItem,          // 领取邮件附件
        MSG_S2C_Mail_GetItemRes,       // 领取邮件附件返回
        MSG_C2S_Mail_GetAllItems,      // 一键领取所有附件
        MSG_S2C_Mail_GetAllItemsRes,   // 一键领取所有附件返回
        MSG_C2S_Mail_Delete,           // 删除邮件
        MSG_S2C_Mail_DeleteRes,        // 删除邮件返回
        /// <summary>
        /// The two NotifyReceive members share a stem and differ only in the S2G and G2S prefixes;
        /// they are 4619 and 4620.
        /// </summary>
        MSG_S2G_Mail_NotifyReceive,    // 通知离线玩家接受邮件
        MSG_G2S_Mail_NotifyReceive,    // 通知离线玩家接受邮件
        #endregion

        #region 商城协议
        /// <summary>
        /// Mall range: base 0x1300 (4864). Sync is 4865, the buy pair 4866 and 4867, the send pair
        /// 4868 and 4869. Only five members are used, so 4870 through 5119 are free below the room
        /// base.
        /// </summary>
        Mall_Msg_BeginID               = 0x1300,
        MSG_S2C_Mall_Sync,             // 商城同步
        MSG_C2S_Mall_Buy,              // 商城购买
        MSG_S2C_Mall_BuyRes,           // 商城购买返回
        MSG_C2S_Mall_Send,             // 商城赠送
        MSG_S2C_Mall_SendRes,          // 商城赠送返回
        #endregion

        #region 房间协议
        /// <summary>
        /// Room range: base 0x1400 (5120) with implicit numbering over 140 members, so EnterLobby
        /// is 5121 and Room_Msg_EndID is 5260. Each value is 5120 plus the member's position in the
        /// block, so a member inserted near the top would shift well over a hundred ids.
        /// </summary>
        Room_Msg_BeginID               = 0x1400,
        /// <summary>
        /// Value 5121. Lobby entry and exit (5121, 5122) are both C2S and have no reply members;
        /// the room-list pair follows at 5123 and 5124.
        /// </summary>
        MSG_C2S_EnterLobby,            // 请求进入房间大厅(请求进入房间)
        MSG_C2S_ExitLobby,             // 退出房间大厅(退出房间)
        MSG_C2S_GetRoomList,           // 请求房间列表
        MSG_S2C_GetRoomListRes,        // 请求房间列表返回
        /// <summary>
        /// Creation and entry split results by outcome: CreateRoom 5125 is followed by
        /// CreateRoomSuc 5126 and CreateRoomFail 5127, while EnterRoom 5128 has only a failure id,
        /// 5129, before NotifyEnterPlayer at 5130.
        /// </summary>
        MSG_C2S_CreateRoom,            // 创建房间(组队)
        MSG_S2C_CreateRoomSuc,         // 创建房间成功(玩家创建队伍成功)
        MSG_S2C_CreateRoomFail,        // 创建房间失败
        MSG_C2S_EnterRoom,             // 进入房间(玩家是否进入队伍消息处理)
        MSG_S2C_EnterRoomFail,         // 进入房间失败、进入房间广播(玩家进入队伍失败返回)
        MSG_S2C_NotifyEnterPlayer,     // 通知玩家有玩家进入房间(玩家进入队伍成功后，广播给所有队伍玩家)
        /// <summary>
        /// Quick entry (5131, 5132) and room switching (5133, 5134) each have only a failure
        /// member, while the quit request at 5135 has both QuitRoomSuc 5136 and QuitRoomFail 5137.
        /// </summary>
        MSG_C2S_QuickEnterRoom,        // 快速进入房间(玩家是否进入快速队伍消息处理)
        MSG_S2C_QuickEnterRoomFail,    // 快速进入房间失败(玩家进入快速队伍失败返回)
        MSG_C2S_SwitchRoom,            // 快速切换房间
        MSG_S2C_SwitchRoomFail,        // 快速切换房间失败
        MSG_C2S_QuitRoom,              // 退出房间(玩家退出队伍消息处理)
        MSG_S2C_QuitRoomSuc,           // 退出房间成功(玩家退出队伍成功返回)
        MSG_S2C_QuitRoomFail,          // 退出房间失败
        /// <summary>
        /// KickPlayer is 5138 and KickPlayerFail 5139; the quit notice for other players is 5140.
        /// </summary>
        MSG_C2S_KickPlayer,            // 踢人(玩家是否接收踢人消息处理)
        MSG_S2C_KickPlayerFail,
        MSG_S2C_NotifyQuitePlayer,     // 通知房间玩家有退出
        /// <summary>
        /// From 5141 the room-setting requests mostly come in threes, request then Suc then Fail:
        /// room info 5141 to 5143, host 5144 to 5146, position state 5147 to 5149.
        /// </summary>
        MSG_C2S_ChangeRoomInfo,        // 修改房间(boss/pk)信息
        MSG_S2C_ChangeRoomInfoSuc,     // 修改房间(boss/pk)信息成功
        MSG_S2C_ChangeRoomInfoFail,    // 修改房间(boss/pk)信息失败
        MSG_C2S_ChangeRoomHost,        // 更换房主
        MSG_S2C_ChangeRoomHostSuc,     // 更换房主成功
        MSG_S2C_ChangeRoomHostFail,    // 更换房主失败
        MSG_C2S_ChangeRoomPosState,    // 更改位置状态
        MSG_S2C_ChangeRoomPosStateSuc, // 更改位置状态成功
        MSG_S2C_ChangeRoomPosStateFail,// 更改位置状态失败
        /// <summary>
        /// The dance-info group breaks the three-member pattern: ChangeDanceInfo is 5150 and Suc
        /// 5151, then ChangeTeamTypeSuc 5152 sits before ChangeDanceInfoFail 5153, so here the
        /// failure id is Suc plus two, not plus one.
        /// </summary>
        MSG_C2S_ChangeDanceInfo,       // 修改房间(舞曲"难度")信息
        MSG_S2C_ChangeDanceInfoSuc,    // 修改房间(舞曲"难度")信息成功
        MSG_S2C_ChangeTeamTypeSuc,     // 修改房间team信息成功
        MSG_S2C_ChangeDanceInfoFail,   // 修改房间(舞曲"难度")信息失败
        MSG_C2S_ChangeRoomRoleType,    // 选择角色
        MSG_S2C_ChangeRoomRoleTypeSuc, // 选择角色成功
        MSG_S2C_ChangeRoomRoleTypeFail,// 选择角色失败
        /// <summary>
        /// Values 5157 to 5159. Removing these three lines would lower every later room member by
        /// three, including Room_Msg_EndID from 5260 to 5257.
        /// </summary>
        MSG_C2S_ChangeRoomTeamColor,   // 已弃用    // 更换颜色
        MSG_S2C_ChangeRoomTeamColorSuc,// 已弃用    // 更换颜色成功
        MSG_S2C_ChangeRoomTeamColorFail,// 已弃用   // 更换颜色失败
        MSG_C2S_ChangeRoomRoleState,   // 更换准备状态
        MSG_S2C_ChangeRoomRoleStateSuc,// 更换准备状态成功
        MSG_S2C_ChangeRoomRoleStateFail,// 更换准备状态失败
        /// <summary>
        /// The difficulty change is 5163 with Suc 5164 and Fail 5165; the invitee list uses the
        /// same three-id form at 5166 to 5168.
        /// </summary>
        MSG_C2S_ChangeRoomRolePosLevel,//修改难度
        MSG_S2C_ChangeRoomRolePosLevelSuc,// 修改难度成功
        MSG_S2C_ChangeRoomRolePosLevelFail,//修改难度失败
        MSG_C2S_GetInviteeList,        // 获取可邀请列表(Ep同队)
        MSG_S2C_GetInviteeListSuc,     // 获取可邀请列表(Ep同队)成功
        MSG_S2C_GetInviteeListFail,    // 获取可邀请列表(Ep同队)失败
        /// <summary>
        /// The invitation uses a request at 5169, a reply at 5170 and a notice to the invitee at
        /// 5171. The movement sync after it uses one stem for both directions at 5172 and 5173.
        /// </summary>
        MSG_C2S_InvitePlayer,          // 邀请玩家(Ep同队)
        MSG_S2C_InvitePlayerRes,       // 邀请玩家回应(Ep同队)
        MSG_S2C_NotifyInvitee,         // 通知被邀请者被邀请(Ep同队)
        MSG_C2S_PlayerMoveTo,          // 玩家移动(同步)
        MSG_S2C_PlayerMoveTo,          // 玩家移动返回(同步)
        /// <summary>
        /// Value 5174, with 5175 on the next line; while both stay declared, the room members after
        /// them keep their values.
        /// </summary>
        MSG_C2S_ChangeRoomMoveType,    // 已弃用, 不需要修改舞曲选择方式    // 更换选曲方式
        MSG_S2C_ChangeRoomMoveType,    // 已弃用    // 更换选曲方式返回
        /// <summary>
        /// Interaction is 5176 and 5177, drop-star settings 5178 and 5179, then a drop-star notice
        /// at 5180 with no request.
        /// </summary>
        MSG_C2S_ObjectInterection,     // 客户端发送交互消息
        MSG_S2C_NotifyObjectInterection,// 客户端发送交互消息返回 
        MSG_C2S_ChangeDropSettings,    // 修改掉星设置
        MSG_S2C_ChangeDropSettingsRes, // 修改掉星设置返回
        MSG_S2C_NotifyDropStars,       // 服务器通知掉星
        /// <summary>
        /// The action members run 5181 to 5188: request, result, notice, invitee notice, the
        /// invitee's answer and its result, the end request and the end notice.
        /// </summary>
        MSG_C2S_ExecuteAction,         // 客户端发送行为请求
        MSG_S2C_ExecuteActionRes,      // 客户端发送行为请求返回
        MSG_S2C_NotifyExecuteAction,   // 服务器响应请求执行行为
        MSG_S2C_NotifyActionInvitee,   // 客户端收到行为邀请
        MSG_C2S_ActionInviteeResponse, // 被邀请者答复邀请
        MSG_S2C_ActionInviteeResponseRes,// 被邀请者答复邀请返回
        MSG_C2S_EndAction,             // 客户端通知服务器行为结束
        MSG_S2C_NotifyEndAction,       // 服务器通告行为结束
        /// <summary>
        /// The dance-round members are declared in sequence: start request 5189, start failure
        /// 5190, preparing 5191, progress in both directions 5192 and 5193, wait-to-start 5194,
        /// dancing scene 5195 and start 5196. The numbers only label these messages and do not
        /// enforce any order between them.
        /// </summary>
        MSG_C2S_RequestToStart,        // 发起开始舞蹈
        MSG_S2C_RequestToStartFail,    // 发起开始舞蹈失败
        MSG_S2C_Preparing,             // 跳转喝彩场景
        MSG_C2S_PreparingProgress,     // 通知服务器喝彩场景加载完成，以及各个机器的加载进度
        MSG_S2C_PreparingProgress,     // 通知客户端玩家的加载进度
        MSG_C2S_WaitToStart,           // 通知服务器等待开始消息
        MSG_S2C_EnterDancingScene,     // 进入舞蹈场景
        MSG_S2C_StartDancing,          // 开始舞蹈
        /// <summary>
        /// The vote is 5197 with its notice at 5198, round marks 5199 and 5200, effects 5201 and
        /// 5202, then WaitToEnd 5203, the reward 5204 and EndDancing 5205.
        /// </summary>
        MSG_C2S_DancingVote,           // 队长投票，告诉服务器是否结束
        MSG_S2C_NotifyDancingVote,     // 通知玩家队长的投票结果
        MSG_C2S_SyncRoundMark,         // 客户端推送分数信息
        MSG_S2C_SyncRoundMark,         // 服务器转发其他玩家分数，同步
        MSG_C2S_UpdateEffect,          // 客户端推送角色喝彩buff
        MSG_S2C_UpdateEffect,          // 服务器转发喝彩buff
        MSG_C2S_WaitToEnd,             // 客户端通知服务器舞蹈结束
        MSG_S2C_DancingReward,         // 服务器尝试告诉客户端，给出舞蹈奖励->红钻/蓝钻/经验
        MSG_S2C_EndDancing,            // 服务器通知客户端舞蹈结束
        /// <summary>
        /// The halfway quit uses one stem for both directions at 5206 and 5207, followed by the
        /// kick notice 5208 and the target result 5209.
        /// </summary>
        MSG_C2S_QuitHalfway,           // 玩家中途退出舞曲
        MSG_S2C_QuitHalfway,           // 玩家中途退出舞曲返回
        MSG_S2C_NotifyDancingKick,     // 玩家中途掉出房间，舞曲异常处理
        MSG_S2C_DancingTargetResult,   // 任务结果
        /// <summary>
        /// Value 5210. The wedding start after it takes three ids, 5211 to 5213, in request, Suc,
        /// Fail form, and the StarSign boss settings repeat that form at 5214 to 5216.
        /// </summary>
        MSG_S2C_SyncStarSignBossInfo,  // 同步轮回结界信息
        MSG_C2S_StartWedding,          // 开始婚礼
        MSG_S2C_StartWeddingSuc,       // 开始婚礼返回
        MSG_S2C_StartWeddingFail,      // 开始婚礼失败返回
        MSG_C2S_ChangeStarSignBoss,    // 修改轮回结界配置
        MSG_S2C_ChangeStarSignBossSuc, // 修改轮回结界配置成功
        MSG_S2C_ChangeStarSignBossFail,// 修改轮回结界配置失败
        /// <summary>
        /// Hot-spring entry is 5217 to 5219, then the co-dance join request at 5220 with Suc 5221
        /// and Fail 5222, and a cancel request at 5223 with no reply member.
        /// </summary>
        MSG_C2S_EnterHotSpring,        // 进入温泉房间，观察
        MSG_S2C_EnterHotSpringRes,     // 进入温泉房间，观察返回
        MSG_S2C_NotifyEnterHotSpring,  // 进入温泉房间通知其他玩家
        MSG_C2S_GodBless_Join,         // 请求加入共舞状态
        MSG_S2C_GodBless_JoinSuc,      // 加入共舞状态成功返回
        MSG_S2C_GodBless_JoinFail,     // 加入共舞状态失败返回
        MSG_C2S_GodBless_Cancel,       // 请求退出共舞状态
        /// <summary>
        /// The collection sync is 5224. The modify member at 5225 is the only member with a C2C
        /// prefix, and its S2C reply follows at 5226.
        /// </summary>
        MSG_S2C_CollectMusic_Sync,     // 同步收藏
        MSG_C2C_CollectMusic_Modify,   // 修改收藏
        MSG_S2C_CollectMusic_ModifyRes,// 修改收藏返回
        /// <summary>
        /// Trace is 5227 and 5228, baby action 5229 and 5230, baby view 5231 and 5232, then taiko
        /// entry in the hot-spring form at 5233 to 5235.
        /// </summary>
        MSG_C2S_TraceRoomRole,         // 跟踪好友
        MSG_S2C_TraceRoomRoleRes,      // 跟踪好友返回
        MSG_C2S_BabyExecuteAction,     // 请求执行行为
        MSG_S2C_BabyExecuteActionRes,  // 执行行为返回
        MSG_C2S_ChangeBabyView,        // 请求换装
        MSG_S2C_ChangeBabyViewRes,     // 换装返回
        MSG_C2S_EnterTaiko,            // 进入大鼓房间，观察
        MSG_S2C_EnterTaikoRes,         // 进入大鼓房间，观察返回
        MSG_S2C_NotifyEnterTaiko,      // 进入大鼓房间通知其他玩家
        /// <summary>
        /// The party members run 5236 to 5252. Several features here use triples of request, reply
        /// and broadcast: party start 5236 to 5238, party game start 5239 to 5241, wish 5242 to
        /// 5244, bullet screen 5246 to 5248 and fly 5250 to 5252.
        /// </summary>
        MSG_C2S_PartyStart,            // 派对开始
        MSG_S2C_PartyStartRes,         // 派对开始返回
        MSG_S2C_NotifyPartyStart,      // 派对开始通知
        MSG_C2S_PartyGameStart,        // 派对游戏开始
        MSG_S2C_PartyGameStartRes,     // 派对游戏开始信息
        MSG_S2C_NotifyPartyGameStart,  // 派对游戏开始广播
        MSG_C2S_PartyGameWish,         // 派对游戏祝福
        MSG_S2C_PartyGameWishRes,      // 派对游戏祝福返回
        MSG_S2C_NotifyPartyGameWish,   // 派对游戏祝福广播
        MSG_S2C_NotifyPartyGameEnd,    // 派对游戏结束广播
        MSG_C2S_PartyBulletScreen,     // 发送弹幕
        MSG_S2C_PartyBulletScreenRes,  // 发送弹幕返回
        MSG_S2C_NotifyPartyBulletScreen,// 弹幕广播
        MSG_S2C_NotifyPartyPlayer,     // 派对进入与退出通知
        MSG_C2S_PartyFly,              // 派对飞行
        MSG_S2C_PartyFlyRes,           // 派对飞行返回
        MSG_S2C_NotifyPartyFly,        // 派对飞行通知
        /// <summary>
        /// The awaken request is 5253 and its broadcast 5254, then the card-replacement pair is
        /// 5255 and 5256.
        /// </summary>
        MSG_C2S_AwakenStart,           // 请求开始唤醒
        MSG_S2C_NotifyAwakenStart,     // 开始唤醒广播
        MSG_C2S_Fight_ChangeConsumeAll,        // 请求一键替换第N个卡牌上场
        MSG_S2C_Fight_ChangeConsumeAllRes,     // 请求一键替换第N个卡牌上场返回
        /// <summary>
        /// The match apply 5257 and cancel 5258 have no reply members; the prepare-match member is
        /// 5259.
        /// </summary>
        MSG_C2S_DancePartyApplyMatch,           // 请求开始快速匹配
        MSG_C2S_DancePartyCancelMatch,          // 请求取消快速匹配
        MSG_S2C_DancePartyPrepareMatch,         // 前往多频道舞会房间
        /// <summary>
        /// Value 5260, one past the last room message. Used as an exclusive bound, Room_Msg_BeginID
        /// (5120) &lt; id &lt; Room_Msg_EndID selects exactly the room members, and a member
        /// declared after this line would fall outside that test.
        /// </summary>
        Room_Msg_EndID,                         //房间协议结束
        #endregion

        #region 签到

        // 签到
        MSG_CHECKIN_BEGIN = 0x1900,
        /// <summary>
        /// Check-in range: base 0x1900 (6400), so this member is 6401. The act and renew pairs are
        /// 6402 and 6403, then 6404 and 6405, and the target-reward pair closes the range at 6406
        /// and 6407.
        /// </summary>
        MSG_S2C_GetCheckInInfo,                         //返回签到信息
        MSG_C2S_CheckIn_Act,                            //执行每日签到
        MSG_S2C_CheckIn_ActRes,                         //执行每日签到返回
        MSG_C2S_CheckIn_Renew,                          //执行补领
        MSG_S2C_CheckIn_RenewRes,                       //执行补领返回
        MSG_C2S_CheckIn_GetTargetReward,                //获取累计签到目标奖励
        MSG_S2C_CheckIn_GetTargetRewardRes,             //获取累计签到目标奖励返回
        #endregion

        #region 活动

         //活动
        MSG_ACTIVITY_BEGIN = 0x1A00,
        /// <summary>
        /// Activity range: base 0x1A00 (6656). This member pins itself to base plus one, 6657, and
        /// every member after it is implicit, so the 230 members run from 6657 to 6886. Changing
        /// this one explicit value would move all 229 members after it.
        /// </summary>
        MSG_C2S_Activity_GetOpenInfo = MSG_ACTIVITY_BEGIN + 1,                  // 请求活动开启信息
        MSG_S2C_Activity_GetOpenInfo,                                                 // 请求活动开启信息返回
        /// <summary>
        /// The accumulated-login pairs reuse one stem for both directions: info at 6659 and 6660,
        /// reward at 6661 and 6662.
        /// </summary>
        MSG_C2S_Activity_GetAcumLoginInfo,                                            // 累计登录信息请求
        MSG_S2C_Activity_GetAcumLoginInfo,                                            // 累计登录信息请求返回
        MSG_C2S_Activity_GetAcumLoginReward,                                          // 累计登录奖励领取请求
        MSG_S2C_Activity_GetAcumLoginReward,                                          // 累计登录奖励领取请求返回
        /// <summary>
        /// Seven-day info is 6663 and 6664 and its reward 6665 and 6666; the level-info pair
        /// follows at 6667 and 6668.
        /// </summary>
        MSG_C2S_Activity_GetSevenDayInfo,                                             // 七日签到信息请求
        MSG_S2C_Activity_GetSevenDayInfoRes,                                          // 七日签到信息请求返回
        MSG_C2S_Activity_GetSevenDayReward,                                           // 七日签到奖励领取请求
        MSG_S2C_Activity_GetSevenDayRewardRes,                                        // 七日签到奖励领取请求返回
        MSG_C2S_Activity_GetActivityLevelInfo,                                        // 活动达等级信息请求
        MSG_S2C_Activity_GetActivityLevelInfoRes,                                     // 活动达等级信息请求返回
        MSG_C2S_Activity_GetActivityLevelReward,                                      // 活动达等级奖励领取请求
        MSG_C2S_Activity_GetActivityLevelRewardRes,                                   // 活动达等级奖励领取请求返回
        /// <summary>
        /// Values 6671 to 6682 cover three feature groups. While they stay declared, every later
        /// activity member, up to 6886, keeps its value, since each takes its number from the count
        /// above it.
        /// </summary>
        MSG_C2S_Activity_GetActivityPowerInfo,                                        // 战力提升活动信息请求（废弃）
        MSG_S2C_Activity_GetActivityPowerInfoRes,                                     // 战力提升活动信息请求返回（废弃）
        MSG_C2S_Activity_GetActivityPowerReward,                                      // 战力提升活动奖励领取请求（废弃）
        MSG_S2C_Activity_GetActivityPowerRewardRes,                                   // 战力提升活动奖励领取请求返回 （废弃）
        MSG_C2S_Activity_GetActivityExchangeInfo,                                     // 大兑换活动信息请求（废弃）
        MSG_S2C_Activity_GetActivityExchangeInfoRes,                                  // 大兑换活动信息请求返回（废弃）
        MSG_C2S_Activity_GetActivityExchangeReward,                                   // 大兑换活动奖励领取请求（废弃）
        MSG_S2C_Activity_GetActivityExchangeRewardRes,                                // 大兑换活动奖励领取请求返回（废弃）
        MSG_C2S_Activity_GetActivityConsumeInfo,                                      // 消费回馈活动信息请求（废弃）
        MSG_S2C_Activity_GetActivityConsumeInfoRes,                                   // 消费回馈活动信息返回（废弃）
        MSG_C2S_Activity_GetActivityConsumeReward,                                    // 消费回馈活动奖励领取请求（废弃）
        MSG_S2C_Activity_GetActivityConsumeRewardRes,                                 // 消费回馈活动奖励领取请求返回 （废弃）
        /// <summary>
        /// Value 6683, an S2C member with no request. The share-reward pair follows at 6684 and
        /// 6685 and the gift-code pair at 6686 and 6687.
        /// </summary>
        MSG_S2C_Facebook_SyncInfo,                                                    // 同步facebook上传信息
        MSG_C2S_GetFacebookShareReward,                                               // 领取facebook分享奖励
        MSG_S2C_GetFacebookShareRewardRes,                                            // 领取facebook分享奖励返回
        MSG_C2S_GetGiftCodeReward,                                                    // 领取礼包码奖励
        MSG_S2C_GetGiftCodeRewardRes,                                                 // 领取礼包码奖励返回
        /// <summary>
        /// The charge gift takes 6688 to 6691, the online gift 6692 to 6695 and the text info 6696
        /// and 6697, each opening with an info request followed by its reply.
        /// </summary>
        MSG_C2S_GetActivityChargeInfo,                                                //领取充值礼包界面请求
        MSG_S2C_GetActivityChargeInfoRes,                                             //领取充值礼包界面请求返回
        MSG_C2S_GetActivityChargeReward,                                              //领取充值礼包
        MSG_S2C_GetActivityChargeRewardRes,                                           //领取充值礼包返回
        MSG_C2S_GetActivityOnlineInfo,                                                //领取在线礼包界面请求
        MSG_S2C_GetActivityOnlineInfoRes,                                             //领取在线礼包界面请求返回
        MSG_C2S_GetActivityOnlineReward,                                              //领取在线礼包
        MSG_S2C_GetActivityOnlineRewardRes,                                           //领取在线礼包返回
        MSG_C2S_GetActivityTextInfo,                                                  //领取在线活动界面请求
        MSG_S2C_GetActivityTextInfoRes,                                               //领取在线活动界面请求返回
        /// <summary>
        /// Daily charge takes 6698 to 6701 and compensation 6702 to 6705, both in the same
        /// info-then-reward layout.
        /// </summary>
        MSG_C2S_GetDailyChargeInfo,                                                   //请求每日充值界面
        MSG_S2C_GetDailyChargeInfoRes,                                                //请求每日充值界面返回
        MSG_C2S_GetDailyChargeReward,                                                 //请求领取每日充值奖励
        MSG_S2C_GetDailyChargeRewardRes,                                              //请求领取每日充值奖励返回
        MSG_C2S_GetActivityCompensationInfo,                                          //请求补偿领取界面
        MSG_S2C_GetActivityCompensationInfoRes,                                       //请求补偿领取界面返回
        MSG_C2S_GetActivityCompensation,                                              //请求补偿领取
        MSG_S2C_GetActivityCompensationRes,                                           //请求补偿领取返回
        /// <summary>
        /// Values 6706 to 6709 use the GameMsg_ prefix instead of MSG_, which changes only the name
        /// string that Enum.Parse or ToString works with, not the number.
        /// </summary>
        GameMsg_C2S_GetActivityTimeLimitBuy,                                          //请求限时购买界面
        GameMsg_S2C_GetActivityTimeLimitBuyRes,                                       //请求限时购买界面返回
        GameMsg_C2S_DoActivityTimeLimitBuy,                                           //购买限时物品界面
        GameMsg_S2C_DoActivityTimeLimitBuyRes,                                        //购买限时物品界面返回
        /// <summary>
        /// Lucky-star info is 6710 and 6711, the horn 6712 and 6713, and the horn reward 6714 and
        /// 6715.
        /// </summary>
        MSG_C2S_GetActivityLuckyInfo,                                                 //请求幸运星界面
        MSG_S2C_GetActivityLuckyInfoRes,                                              //请求幸运星界面返回
        MSG_C2S_GetActivityHorn,                                                      //请求领取喇叭
        MSG_S2C_GetActivityHornRes,                                                   //请求领取喇叭返回
        MSG_C2S_GetActivityHornReward,                                                //请求开启喇叭礼包
        MSG_S2C_GetActivityHornRewardRes,                                             //请求开启喇叭礼包返回
        /// <summary>
        /// The day-login members run 6716 to 6721 in three request and reply pairs: info, reward
        /// and selection.
        /// </summary>
        MSG_C2S_GetDayLoginInfo,                                                      //请求天天登录界面
        MSG_S2C_GetDayLoginInfoRes,                                                   //请求天天登录界面返回
        MSG_C2S_GetDayLoginReward,                                                    //请求領取天天登录獎勵
        MSG_S2C_GetDayLoginRewardRes,                                                 //请求領取天天登录獎勵返回
        MSG_C2S_GetDayLoginSelect,                                                    //请求天天登録选择奖励
        MSG_S2C_GetDayLoginSelectRes,                                                 //请求天天登録选择奖励返回
        /// <summary>
        /// The puzzle members run 6722 to 6727 in three pairs: info, open a cell and reward.
        /// </summary>
        MSG_C2S_GetActivityPuzzle,                                                    //请求拼图探索界面
        MSG_S2C_GetActivityPuzzleRes,                                                 //请求拼图探索界面返回
        MSG_C2S_GetActivityPuzzleOpen,                                                //请求拼图探索开格子
        MSG_S2C_GetActivityPuzzleOpenRes,                                             //请求拼图探索开格子返回
        MSG_C2S_GetActivityPuzzleReward,                                              //请求拼图探索领取
        MSG_S2C_GetActivityPuzzleRewardRes,                                           //请求拼图探索领取返回
        /// <summary>
        /// The card update 6728 precedes its reward pair 6729 and 6730; the recharge-buy sync 6731
        /// likewise precedes its pair 6732 and 6733.
        /// </summary>
        MSG_S2C_UpdateActivityCardInfo,                                               //神灵召唤更新
        MSG_C2S_GetActivityCardReward,                                                //神灵召唤奖励
        MSG_S2C_GetActivityCardRewardRes,                                             //神灵召唤奖励返回
        MSG_S2C_RechargeBuy_SyncInfo,                                                 //好礼直购信息同步
        MSG_C2S_GetActivityRechargeBuy,                                               //请求领取好礼直购界面
        MSG_S2C_GetActivityRechargeBuyRes,                                            //请求领取好礼直购界面返回
        /// <summary>
        /// The treasure members run 6734 to 6743 in five pairs: info, call, reward, exchange and
        /// rank.
        /// </summary>
        MSG_C2S_GetActivityTreasure,                                                  //请求夺宝任务界面
        MSG_S2C_GetActivityTreasureRes,                                               //请求夺宝任务界面返回
        MSG_C2S_GetActivityTreasureCall,                                              //请求夺宝任务召唤请求
        MSG_S2C_GetActivityTreasureCallRes,                                           //请求夺宝任务召唤请求界面返回
        MSG_C2S_GetActivityTreasureReward,                                            //请求夺宝任务领取
        MSG_C2S_GetActivityTreasureRewardRes,                                         //请求夺宝任务领取返回
        MSG_C2S_GetActivityTreasureExchange,                                          //请求夺宝任务兑换
        MSG_S2C_GetActivityTreasureExchangeRes,                                       //请求夺宝任务兑换返回
        MSG_C2S_GetActivityTreasureRank,                                              //请求夺宝任务排行榜
        MSG_S2C_GetActivityTreasureRankRes,                                           //请求夺宝任务排行榜返回
        /// <summary>
        /// The divine members take 6744 to 6751 in four pairs, the seal members 6752 to 6757 in
        /// three, and the wish members 6758 to 6765 in four.
        /// </summary>
        MSG_C2S_GetActivityDivine,                                                    //请求许愿池界面
        MSG_S2C_GetActivityDivineRes,                                                 //请求许愿池界面返回
        MSG_C2S_GetActivityDivineCall,                                                //请求许愿池召唤
        MSG_S2C_GetActivityDivineCallRes,                                             //请求许愿池召唤返回
        MSG_C2S_GetActivityDivineReward,                                              //请求许愿池领取
        MSG_S2C_GetActivityDivineRewardRes,                                           //请求许愿池领取返回
        MSG_C2S_ActivityDivineSend,                                                   //请求许愿池送礼
        MSG_S2C_ActivityDivineSendRes,                                                //请求许愿池送礼返回
        MSG_C2S_GetActivitySealInfo,                                                  //请求封印活动界面
        MSG_S2C_GetActivitySealInfoRes,                                               //请求封印活动界面返回
        MSG_C2S_GetActivitySeal,                                                      //请求封印活动刷新印记
        MSG_S2C_GetActivitySealRes,                                                   //请求封印活动刷新印记返回
        MSG_C2S_GetActivitySealReward,                                                //请求封印活动领取奖励
        MSG_S2C_GetActivitySealRewardRes,                                             //请求封印活动领取奖励返回
        MSG_C2S_GetActivityWishInfo,                                                  //请求许愿星活动界面
        MSG_S2C_GetActivityWishInfoRes,                                               //请求许愿星活动界面返回
        MSG_C2S_GetActivityWishCall,                                                  //请求许愿星活动召唤
        MSG_S2C_GetActivityWishCallRes,                                               //请求许愿星活动召唤返回
        MSG_C2S_GetActivityWishDayReward,                                             //请求许愿星活动登陆领取
        MSG_S2C_GetActivityWishDayRewardRes,                                          //请求许愿星活动登陆领取返回
        MSG_C2S_GetActivityWishBottleReward,                                          //请求许愿星活动许愿瓶领取
        MSG_S2C_GetActivityWishBottleRewardRes,                                       //请求许愿星活动许愿瓶领取返回
        /// <summary>
        /// The music members take 6766 to 6773 in four pairs, old-player 6774 to 6777, wish-pool
        /// 6778 to 6781 and egg 6782 to 6785.
        /// </summary>
        MSG_C2S_GetActivityMusicInfo,                                                 //请求创意谱活动界面
        MSG_S2C_GetActivityMusicInfoRes,                                              //请求创意谱活动界面返回
        MSG_C2S_GetActivityMusicFinish,                                               //请求创意谱协助完成自己的
        MSG_S2C_GetActivityMusicFinishRes,                                            //请求创意谱协助完成自己的返回
        MSG_C2S_GetActivityMusicBuy,                                                  //请求创意谱全部乐谱购买
        MSG_S2C_GetActivityMusicBuyRes,                                               //请求创意谱全部乐谱购买返回
        MSG_C2S_GetActivityMusicExchange,                                             //请求创意谱全部乐谱兑换
        MSG_S2C_GetActivityMusicExchangeRes,                                          //请求创意谱全部乐谱兑换返回
        MSG_C2S_GetActivityOldPlayer,                                                 //请求老玩家活动界面
        MSG_S2C_GetActivityOldPlayerRes,                                              //请求老玩家活动界面返回
        MSG_C2S_GetActivityOldPlayerReward,                                           //给予老玩家夺魂卡励
        MSG_S2C_GetActivityOldPlayerRewardRes,                                        //给予老玩家夺魂卡励返回
        MSG_C2S_GetActivityWishPool,                                                  //请求许愿池活动界面
        MSG_S2C_GetActivityWishPoolRes,                                               //请求许愿池活动界面返回
        MSG_C2S_GetActivityWishPoolReward,                                            //请求领取许愿池活动界面
        MSG_S2C_GetActivityWishPoolRewardRes,                                         //请求领取许愿池活动界面返回
        MSG_C2S_GetActivityEgg,                                                       //请求彩蛋活动界面
        MSG_S2C_GetActivityEggRes,                                                    //请求彩蛋活动界面返回
        MSG_C2S_GetActivityEggReward,                                                 //白送全部彩蛋
        MSG_S2C_GetActivityEggRewardRes,                                              //白送全部彩蛋返回
        /// <summary>
        /// The ambassador members take 6786 to 6791 in three pairs. The medal members follow at
        /// 6792 to 6796, where the fifth, 6796, is an S2C member with no request of its own.
        /// </summary>
        MSG_C2S_GetActivityAmbassador,                                                //请求天猫引擎活动界面
        MSG_S2C_GetActivityAmbassadorRes,                                             //请求天猫引擎活动界面返回
        MSG_C2S_GetActivityAmbassadorInvite,                                          //请求天猫引擎活动邀请
        MSG_S2C_GetActivityAmbassadorInviteRes,                                       //请求天猫引擎活动邀请返回
        MSG_C2S_GetActivityAmbassadorReward,                                          //请求天猫引擎活动领取
        MSG_S2C_GetActivityAmbassadorRewardRes,                                       //请求天猫引擎活动领取返回
        MSG_C2S_GetActivityMedal,                                                     //活动请求勋章
        MSG_S2C_GetActivityMedalRes,                                                  //活动请求勋章返回
        MSG_C2S_GetActivityMedalExchange,                                             //活动请求兑换勋章
        MSG_S2C_GetActivityMedalExchangeRes,                                          //活动请求兑换勋章返回
        MSG_S2C_GetActivityMedalRewardRes,                                            //活动请求兑换勋章奖励
        /// <summary>
        /// The mystic members are 6797 to 6801: two pairs and a trailing sync member. The
        /// seven-fight members follow at 6802 to 6807 in three pairs.
        /// </summary>
        MSG_C2S_GetActivityMystic,                                                    //请求神秘祈福界面
        MSG_S2C_GetActivityMysticRes,                                                 //请求神秘祈福界面返回
        MSG_C2S_ActivityMysticBuy,                                                    //请求购买神秘祈福祝福值
        MSG_S2C_ActivityMysticBuyRes,                                                 //请求购买神秘祈福祝福值返回
        MSG_S2C_SynActivityMystic,                                                    //同步神秘祈福信息
        MSG_C2S_GetActivitySevenFight,                                                //请求七日战力活动界面
        MSG_S2C_GetActivitySevenFightRes,                                             //请求七日战力活动界面返回
        MSG_C2S_ActivitySevenFightLight,                                              //七日战力活动点亮
        MSG_S2C_ActivitySevenFightLightRes,                                           //七日战力活动点亮返回
        MSG_C2S_ActivitySevenFightReward,                                             //七日战力活动领取
        MSG_S2C_ActivitySevenFightRewardRes,                                          //七日战力活动领取返回
        /// <summary>
        /// The discount gift member 6808 precedes its pair 6809 and 6810. The star-avenue group
        /// then takes 6811 to 6821, with a sync member at 6813 between its info pair and its reward
        /// pair.
        /// </summary>
        MSG_S2C_DiscountGift_NotifyInfo,                                              //打折礼包信息通知
        MSG_C2S_GetActivityDiscountGift,                                              //请求领取打折礼包界面
        MSG_S2C_GetActivityDiscountGiftRes,                                           //请求领取打折礼包界面返回
        MSG_C2S_Activity_GetStarAvenue,                                               //请求探秘星途活动界面
        MSG_S2C_Activity_GetStarAvenueRes,                                            //请求探秘星途活动界面返回
        MSG_S2C_Activity_SynStarAvenue,                                               //同步探秘星途信息
        MSG_C2S_Activity_StarAvenueReward,                                            //探秘星途领奖
        MSG_S2C_Activity_StarAvenueRewardRes,                                         //探秘星途领奖
        MSG_C2S_Activity_StarAvenueRank,                                              //探秘星途排行榜
        MSG_S2C_Activity_StarAvenueRankRes,                                           //探秘星途排行榜返回
        MSG_C2S_Activity_StarAvenueBuyLevel,                                          //探秘星途购买等级
        MSG_S2C_Activity_StarAvenueBuyLevelRes,                                       //探秘星途购买等级返回
        MSG_C2S_Activity_StarAvenueBatchReward,                                       //领取探秘星途指定等级或者全部领取
        MSG_S2C_Activity_StarAvenueBatchRewardRes,                                    //领取探秘星途指定等级或者全部领取
        /// <summary>
        /// Item recycle takes 6822 to 6825 and the cumulative-charge reward 6826 and 6827.
        /// </summary>
        MSG_C2S_Activity_GetItemRecyle,                                               //请求物品回收
        MSG_S2C_Activity_GetItemRecyleRes,                                            //请求物品回收返回
        MSG_C2S_Activity_ItemRecyle,                                                  //物品回收
        MSG_S2C_Activity_ItemRecyleRes,                                               //物品回收返回
        MSG_C2S_GetCumulativDailyChargeReward,                                        //请求领取累充礼包奖励
        MSG_S2C_GetCumulativDailyChargeRewardRes,                                     //请求领取累充礼包奖励返回
        /// <summary>
        /// Values 6828 to 6831 carry an Item_ stem but are numbered in the activity range, not in
        /// the item range based at 1792, so a numeric range test classifies them as activity
        /// messages.
        /// </summary>
        MSG_C2S_Item_WitchshopExchange,                                               //商店兑换
        MSG_S2C_Item_WitchshopExchangeRes,                                            //商店兑换返回
        MSG_C2S_Item_GetWitchshopExchange,                                            //请求(兑换)商店信息
        MSG_S2C_Item_GetWitchshopExchangeRes,				 				         //请求(兑换)商店信息返回
        /// <summary>
        /// Sprite hatch pool takes 6832 to 6835, carnival 6836 to 6839, purchase shop info 6840 and
        /// 6841, refresh 6842 and 6843, and purchase exchange 6844 and 6845.
        /// </summary>
        MSG_C2S_GetActivitySpriteHatchPool,                                           //请求灵石孵化池活动界面
        MSG_S2C_GetActivitySpriteHatchPoolRes,                                        //请求灵石孵化池活动界面返回
        MSG_C2S_GetActivitySpriteHatchPoolReward,                                     //请求灵石孵化池领取
        MSG_S2C_GetActivitySpriteHatchPoolRewardRes,                                  //请求灵石孵化池领取返回
        MSG_C2S_Activity_CarnivalInfo,                                                //请求嘉年华界面
        MSG_S2C_Activity_CarnivalInfoRes,                                             //请求嘉年华界面返回
        MSG_C2S_Activity_OpenCarnival,                                                //打开嘉年华
        MSG_S2C_Activity_OpenCarnivalRes,                                             //打开嘉年华返回
        MSG_C2S_GetActivityPurchaseShopInfo,                                          //请求获取打折促销界面
        MSG_S2C_GetActivityPurchaseShopInfoRes,                                       //请求获取打折促销界面返回
        MSG_C2S_RefreshExchange,                                                      //主动刷新兑换商店
        MSG_S2C_RefreshExchangeRes,                                                   //主动刷新兑换商店返回
        MSG_C2S_ActivityPurchaseShopExchange,                                         //打折促销兑换
        MSG_S2C_ActivityPurchaseShopExchangeRes,                                      //打折促销兑换返回
        /// <summary>
        /// The ad members take 6846 to 6851 in three pairs. Blank lines do not take values in
        /// implicit numbering, so the dancer gift member below the blank line is 6852.
        /// </summary>
        MSG_C2S_GetActivityADType,                                                    //请求看广告点击数
        MSG_S2C_GetActivityADTypeRes,                                                 //请求看广告点击数返回
        MSG_C2S_GetActivityADReward,                                                  //请求领取普通类型广告奖励
        MSG_S2C_GetActivityADRewardRes,                                               //请求领取普通类型广告奖励返回
        MSG_C2S_GetActivityADExtra,                                                   //请求领取额外类型广告奖励
        MSG_S2C_GetActivityADExtraRes,                                                //请求领取额外类型广告奖励返回

        /// <summary>
        /// Values 6852 to 6854: an S2C member followed by a request and reply pair.
        /// </summary>
        MSG_S2C_PushDancerGiftOpenInfo,                                               // 服务器推送舞者任务礼包剩余领取时间
        MSG_C2S_GetDancerGiftReward,                                                  // 请求领取舞者限免礼包奖励
        MSG_S2C_GetDancerGiftRewardRes,                                               // 返回领取舞者限免礼包请求

        /// <summary>
        /// Values 6855 to 6861: three request and reply pairs and a closing reward member at 6861
        /// with no request.
        /// </summary>
        MSG_C2S_GetPinenutsCollectionInfo,                                            // 请求皮皮果丰收活动的采集者活动信息
        MSG_S2C_GetPinenutsCollectionInfoRes,                                         // 返回皮皮果丰收活动的采集者活动信息
        MSG_C2S_ExtractMagnification,                                                // 使用倍率留存获取额外倍率
        MSG_S2C_ExtractMagnificationRes,                                              // 使用倍率留存获取额外倍率返回
        MSG_C2S_RebateMagCharge,                                                      // 高额返利魔力充值
        MSG_S2C_RebateMagChargeRes,                                                   // 高额返利魔力充值返回
        MSG_S2C_SendPinenutsCollectReward,                                            // 皮皮果丰收采集者奖励

        /// <summary>
        /// The roulette members are 6862 to 6866; the last, 6866, is an S2C member with no request
        /// directly before it.
        /// </summary>
        MSG_C2S_GetLuckyRouletteInfo,                                                 // 请求全民赢大奖界面
        MSG_S2C_GetLuckyRouletteInfoRes,                                              // 返回全民赢大奖界面
        MSG_C2S_GetRouletteCountReward,                                               // 请求领取全民赢大奖次数礼包
        MSG_S2C_GetRouletteCountRewardRes,                                            // 返回领取全民赢大奖次数
        MSG_S2C_GetRouletteResultReward,                                              // 模拟客户端算中的奖励返回

        /// <summary>
        /// The ad gift member 6867 precedes its pair 6868 and 6869.
        /// </summary>
        MSG_S2C_SyncADGiftInfo,                                                       // 活动广告礼包信息通知
        MSG_C2S_GetADGiftReward,                                                      // 请求领取活动广告礼包奖励
        MSG_S2C_GetADGiftRewardRes,                                                   // 请求领取活动广告礼包奖励返回

        /// <summary>
        /// Values 6870 to 6875 in three pairs: rebate charge, welfare info and welfare reward.
        /// </summary>
        MSG_C2S_NationRebateCharge,                                                   // 全民返利活动充值
        MSG_S2C_NationRebateChargeRes,                                                // 全民返利活动充值返回
        MSG_C2S_ItemWelfareInfo,                                                      // 请求商品减负界面
        MSG_S2C_ItemWelfareInfoRes,                                                   // 请求商品减负界面返回
        MSG_C2S_GetItemWelfareReward,                                                 // 领取商品减负福利奖励
        MSG_S2C_GetItemWelfareRewardRes,                                              // 领取商品减负福利奖励返回

        /// <summary>
        /// The catwalk members take 6876 to 6883 in four pairs, then the esteem-guide sync and pair
        /// take 6884 to 6886. 6886 is the last activity value, so the block can grow by 25 members
        /// (6887 to 6911) before reaching the dance-group base at 6912.
        /// </summary>
        MSG_C2S_CatWalk_Info,                                                         // 请求猫步表演界面
        MSG_S2C_CatWalk_InfoRes,                                                      // 请求猫步表演界面返回
        MSG_C2S_CatWalk_Result,                                                       // 投票结算
        MSG_S2C_CatWalk_ResultRes,                                                    // 投票结算返回
        MSG_C2S_CatWalk_Action,                                                       // 猫步表演动画开始/结束
        MSG_S2C_CatWalk_ActionRes,                                                    // 猫步表演动画开始/结束返回
        MSG_C2S_CatWalk_Rank,                                                         // 请求排行榜
        MSG_S2C_CatWalk_RankRes,                                                      // 请求排行榜返回
        MSG_S2C_SyncEsteemGuide,                                                      // 同步弹窗新手引导 
        MSG_C2S_EsteemGuide,                                                          // 弹窗新手引导请求发送      
        MSG_S2C_EsteemGuideRes,                                                       // 弹窗新手引导请求返回发送   

        #endregion

        #region 演奏小晨光相关消息
        /// <summary>
        /// Perform range: base 0x1c00 (7168), holding five request and reply pairs at 7169 to 7178.
        /// </summary>
        MSG_PERFORM_BEGIN               =0x1c00,
        MSG_C2S_Perform_GetAlbumInfo               ,  //  请求专辑信息
        MSG_S2C_Perform_GetAlbumInfoRes            ,  //  请求专辑返回
        MSG_C2S_Perform_GetMusicInfo               ,  //  请求乐谱信息
        MSG_S2C_Perform_GetMusicInfoRes            ,  //  请求乐谱信息返回
        MSG_C2S_Perform_GetAlbumReward             ,  //  请求领取奖励
        MSG_S2C_Perform_GetAlbumRewardRes          ,  //  请求领取奖励返回
        MSG_C2S_Perform_GetAssisted                ,  //  请求协助消息
        MSG_S2C_Perform_GetAssistedRes             ,  //  请求协助消息返回
        MSG_C2S_Perform_StartMusic                 ,  //  请求开始演奏
        MSG_S2C_Perform_StartMusicRes              ,  //  请求开始演奏返回

        #endregion

        #region 世界巡礼协议
        /*
         *          世界巡礼
         */
        MSG_TYPE_WORLDTOUR_BEGIN        = 0x1d00,
        /// <summary>
        /// World-tour range: base 0x1d00 (7424) with implicit numbering, so this request is 7425
        /// and its reply 7426; the range ends at 7461 with the parachuting finish reply.
        /// </summary>
        MSG_C2S_WorldTour_GetExchangeList   , // 花灵商店查看商品
        MSG_S2C_WorldTour_GetExchangeListRes, // 返回花灵商店查看商品

        MSG_C2S_WorldTour_ExchangeRefresh   , // 花灵商店刷新商品
        MSG_S2C_WorldTour_ExchangeRefreshRes, // 返回花灵商店刷新商品
        MSG_C2S_WorldTour_Exchange          , // 花灵商店兑换商品
        MSG_S2C_WorldTour_ExchangeRes       , // 返回花灵商店兑换商品

        /// <summary>
        /// The firework pair is 7431 and 7432 and the soul update 7433 and 7434.
        /// </summary>
        MSG_C2S_WorldTour_LightFirework     , // 请求点亮场景烟花
        MSG_S2C_WorldTour_LightFireworkRes  , // 返回请求点亮场景烟花
        MSG_C2S_WorldTour_UpdateSoul        , // 请求恢复前往场景心情
        MSG_S2C_WorldTour_UpdateSoulRes     , // 返回恢复前往场景心情

        /// <summary>
        /// The jigsaw members are seven request and reply pairs, 7435 to 7448.
        /// </summary>
        MSG_C2S_WorldTour_Jigsaw            , // 请求触发拼图
        MSG_S2C_WorldTour_JigsawRes         , // 返回请求触发拼图
        MSG_C2S_WorldTour_JigsawOpen        , // 请求解锁拼图
        MSG_S2C_WorldTour_JigsawOpenRes     , // 返回请求解锁拼图
        MSG_C2S_WorldTour_JigsawLock        , // 请求战士拼图
        MSG_S2C_WorldTour_JigsawLockRes     , // 返回请求战士拼图
        MSG_C2S_WorldTour_GetJigsawDaily    , // 请求今日拼图
        MSG_S2C_WorldTour_GetJigsawDailyRes , // 返回请求今日拼图
        MSG_C2S_WorldTour_JigsawInteraction , // 请求拼图交互
        MSG_S2C_WorldTour_JigsawInteractionRes, // 返回请求拼图交互
        MSG_C2S_WorldTour_JigsawExchange    , // 请求拼图纹样兑换
        MSG_S2C_WorldTour_JigsawExchangeRes , // 返回请求拼图纹样兑换
        MSG_C2S_WorldTour_JigsawSend        , // 请求拼图赠送    
        MSG_S2C_WorldTour_JigsawSendRes     , // 返回请求拼图赠送

        /// <summary>
        /// Scene pay is 7449 and 7450 and ticket use 7451 and 7452, then the invite request, reply
        /// and notice take 7453 to 7455.
        /// </summary>
        MSG_C2S_WorldTour_GetScenePay       , // 请求场景信息
        MSG_S2C_WorldTour_GetScenePayRes    , // 返回请求场景信息
        MSG_C2S_WorldTour_UseTicket         , // 使用拼图纹样
        MSG_S2C_WorldTour_UseTicketRes      , // 返回请求拼图纹样

        MSG_C2S_WorldTour_InviteUser        , // 发起组队邀请
        MSG_S2C_WorldTour_InviteUserRes     , // 返回组队邀请
        MSG_S2C_WorldTour_NotifyInviteUser  , // 通知用户拿到的组队邀请

        /// <summary>
        /// The scene check is 7456 and 7457, then the parachuting start and finish pairs take 7458
        /// to 7461.
        /// </summary>
        MSG_C2S_WorldTour_CheckPayScene     , // 前置服检测场景内容
        MSG_S2C_WorldTour_CheckPaySceneRes  , // 返回前置服检测场景内容

        MSG_C2S_WorldTour_Parachuting       , // 请求跳伞 - 开始
        MSG_S2C_WorldTour_ParachutingRes    , // 返回跳伞 - 开始
        MSG_C2S_WorldTour_ParachutingFinish , // 请求跳伞 - 结束
        MSG_S2C_WorldTour_ParachutingFinishRes, // 返回跳伞 - 结束

        #endregion

        #region 轮回圣殿的消息
       /*
         *                 轮回圣殿的消息
         */
        MSG_STARSIGN_BEGIN              = 0x2D00,

        /// <summary>
        /// StarSign range: base 0x2D00 (11520). This sync member is 11521, the switch pair 11522
        /// and 11523, inject 11524 and 11525, and open chart 11526 and 11527.
        /// </summary>
        MSG_S2C_StarSign_SyncInfo       , // 同步轮回圣殿信息
        MSG_C2S_StarSign_Switch         , // 请求切换副本信息
        MSG_S2C_StarSign_SwitchRes      , // 返回切换副本信息

        MSG_C2S_StarSign_InjectSand     , // 请求洒下月灵花之露
        MSG_S2C_StarSign_InjectSandRes  , // 返回洒下月灵花之露

        MSG_C2S_StarSign_OpenChart      , // 请求解锁全图
        MSG_S2C_StarSign_OpenChartRes   , // 返回解锁全图

        #endregion

        #region 任务相关

        /// <summary>
        /// Quest range: base 1536 (0x600), every member an explicit offset from 1 to 38, so the
        /// range covers 1537 to 1574. Offsets 1 through 12 keep request and reply order apart from
        /// two update members at 3 and 4 (1539, 1540).
        /// </summary>
        MSG_QUEST_BEGIN                     = 1536,
        MSG_C2S_GetQuestList                = MSG_QUEST_BEGIN + 1,    //--获取任务列表
        MSG_S2C_GetQuestListRes             = MSG_QUEST_BEGIN + 2,    //--获取任务列表返回
        MSG_S2C_UpdateQuestDayRes           = MSG_QUEST_BEGIN + 3,    //--任务更新每日
        MSG_S2C_UpdateQuestRes              = MSG_QUEST_BEGIN + 4,    //--更新任务信息
        MSG_C2S_SubmitQuest                 = MSG_QUEST_BEGIN + 5,    //--提交任务
        MSG_S2C_SubmitQuestRes              = MSG_QUEST_BEGIN + 6,    //--提交任务返回
        MSG_C2S_RandQuest                   = MSG_QUEST_BEGIN + 7,    //--随机任务
        MSG_S2C_RandQuestRes                = MSG_QUEST_BEGIN + 8,    //--随机任务返回
        MSG_C2S_DeleteRandQuest             = MSG_QUEST_BEGIN + 9,    //--删除随机任务
        MSG_S2C_DeleteRandQuestRes          = MSG_QUEST_BEGIN + 10,    //--删除随机任务返回
        MSG_C2S_GetQuestReward              = MSG_QUEST_BEGIN + 11,    //--获取奖励
        MSG_S2C_GetQuestRewardRes           = MSG_QUEST_BEGIN + 12,    //--获取奖励返回
        /// <summary>
        /// Offset 13 (1549) is a C2S member with no reply, so requests from offset 14 to 31 fall on
        /// even offsets. The lone S2C member at 32 (1568) moves requests back to odd offsets for 33
        /// to 38.
        /// </summary>
        MSG_C2S_QuestAction                 = MSG_QUEST_BEGIN + 13,    //--CD U 生活技能行为
        MSG_C2S_RandCoupleQuest             = MSG_QUEST_BEGIN + 14,    //--情侣任务随机
        MSG_S2C_RandCoupleQuestRes          = MSG_QUEST_BEGIN + 15,    //--情侣任务随机返回
        MSG_C2S_RefreshCoupleQuest          = MSG_QUEST_BEGIN + 16,    //--请求刷新情侣任务信息
        MSG_S2C_RefreshCoupleQuestRes       = MSG_QUEST_BEGIN + 17,    //--请求刷新情侣任务信息返回
        MSG_C2S_HomeQuest                   = MSG_QUEST_BEGIN + 18,    //--家园任务
        MSG_S2C_HomeQuestRes                = MSG_QUEST_BEGIN + 19,    //--家园任务返回
        MSG_C2S_SubmitQuestSuit             = MSG_QUEST_BEGIN + 20,     //--一键提交
        MSG_S2C_SubmitQuestSuitRes          = MSG_QUEST_BEGIN + 21,     //--一键提交返回
        MSG_C2S_GetMonthQuestInfo           = MSG_QUEST_BEGIN + 22,     //--获取月度任务信息
        MSG_S2C_GetMonthQuestInfoRes        = MSG_QUEST_BEGIN + 23,     //--获取月度任务信息返回
        MSG_C2S_GetMonthQuestReward         = MSG_QUEST_BEGIN + 24,     //--领取月度任务奖励
        MSG_S2C_GetMonthQuestRewardRes      = MSG_QUEST_BEGIN + 25,     //--领取月度任务奖励返回
        MSG_C2S_OneClickReward              = MSG_QUEST_BEGIN + 26,     //--一键领取
        MSG_S2C_OneClickRewardRes           = MSG_QUEST_BEGIN + 27,     //--一键领取返回
        MSG_C2S_BuyActiveness               = MSG_QUEST_BEGIN + 28,     //--购买月度活跃度
        MSG_S2C_BuyActivenessRes            = MSG_QUEST_BEGIN + 29,     //--购买月度活跃度返回
        MSG_C2S_GetRandReward               = MSG_QUEST_BEGIN + 30,    //--领取随机任务奖励
        MSG_S2C_GetRandRewardRes            = MSG_QUEST_BEGIN + 31,    //--领取随机任务奖励返回
        MSG_S2C_UpdateQuestMonthRes         = MSG_QUEST_BEGIN + 32,    //--月度活跃度变化
        MSG_C2S_GetQuestSuitInfo            = MSG_QUEST_BEGIN + 33,    //--请求成就任务套装信息
        MSG_S2C_GetQuestSuitInfoRes         = MSG_QUEST_BEGIN + 34,    //--请求成就任务套装信息返回
        MSG_C2S_GetOnlineQuestInfo          = MSG_QUEST_BEGIN + 35,    //--请求在线任务信息
        MSG_S2C_GetOnlineQuestInfoRes       = MSG_QUEST_BEGIN + 36,    //--请求在线任务信息返回
        MSG_C2S_BatchSubmitQuest            = MSG_QUEST_BEGIN + 37,     //--请求提交多个任务信息
        MSG_S2C_BatchSubmitQuestRes         = MSG_QUEST_BEGIN + 38,     //--请求提交多个任务信息返回
        #endregion

        #region 排行相关
        /// <summary>
        /// Rank range: base 5632 (0x1600) with implicit numbering, holding two request and result
        /// pairs at 5633 to 5636. It shares no values with the marriage range at 0x1500, whose
        /// members end at 5444.
        /// </summary>
        Msg_Rank_Begin = 5632,
        MSG_C2S_Rank_GetHall, //排行榜请求一级界面
        MSG_S2C_Rank_GetHallResult, //排行榜请求一级界面返回
        MSG_C2S_Rank_GetDatas, //排行榜请求具体排行数据
        MSG_S2C_Rank_GetDatasResult, //排行榜请求具体排行数据返回
        #endregion

        #region 会员相关
        /// <summary>
        /// VIP range: base 0x1800 (6144) with explicit offsets 1 to 8, giving 6145 to 6152. The
        /// update at offset 1 and the gift member at offset 8 are S2C members without requests, and
        /// the three request pairs between them occupy 6146 to 6151.
        /// </summary>
        MSG_VIP_BEGIN                  = 0x1800,
        MSG_S2C_UpdateVIPInfo          = MSG_VIP_BEGIN + 1,      //- 更新VIP信息
        MSG_C2S_VIPLevelUpReward       = MSG_VIP_BEGIN + 2,      //- 领取VIP成长奖励
        MSG_S2C_VIPLevelUpRewardResult = MSG_VIP_BEGIN + 3,      //- 领取VIP成长奖励结果
        MSG_C2S_GetVIPDailyReward      = MSG_VIP_BEGIN + 4,      //- 领取VIP每日奖励
        MSG_S2C_GetVIPDailyRewardResult= MSG_VIP_BEGIN + 5,      //- 领取VIP每日奖励结果
        MSG_C2S_SetHideVIP             = MSG_VIP_BEGIN + 6,      //- 设置是否隐藏VIP
        MSG_S2C_SetHideVIPRes          = MSG_VIP_BEGIN + 7,      //- 设置是否隐藏VIP
        MSG_S2C_SendVIPGiftReward      = MSG_VIP_BEGIN + 8,      //- 领取赠送礼包
        #endregion

        #region 舞会相关
        /*
        *          舞会
        */
        MSG_DANCEGROUP_BEGIN           = 0x1B00,
        /// <summary>
        /// Dance-group range: base 0x1B00 (6912). Only this member is written with an offset
        /// (6913); every later member, including the God and auto-apply members declared further
        /// down, counts on implicitly, so the block runs to 7017.
        /// </summary>
        MSG_S2C_DanceGroup_SyncInfo    = MSG_DANCEGROUP_BEGIN + 1,          	// 同步舞会信息
        MSG_S2C_DanceGroup_SyncFacility, 									// 同步设施信息

        /// <summary>
        /// The list pair is 6915 and 6916, the self-apply list 6917 and 6918, and search 6919 and
        /// 6920.
        /// </summary>
        MSG_C2S_DanceGroup_GetList,                                         	// 请求舞会列表
        MSG_S2C_DanceGroup_GetListRes,                                      	// 返回舞会列表
        MSG_C2S_DanceGroup_GetSelfApplyList,                                // 请求已经申请的舞会列表
        MSG_S2C_DanceGroup_GetSelfApplyListRes,                             // 返回已经申请的舞会列表
        MSG_C2S_DanceGroup_SearchGroup, 									// 搜索舞会
        MSG_S2C_DanceGroup_SearchGroupRes, 									// 搜索舞会返回

        /// <summary>
        /// Apply is 6921 and 6922 and cancel 6923 and 6924.
        /// </summary>
        MSG_C2S_DanceGroup_Apply,                                           	// 请求申请加入舞会
        MSG_S2C_DanceGroup_ApplyRes,                                        	// 返回申请加入舞会
        MSG_C2S_DanceGroup_CancelApply,                                     	// 请求取消已经申请
        MSG_S2C_DanceGroup_CancelApplyRes,                                  	// 返回取消已经申请

        /// <summary>
        /// Create is 6925 and 6926. The photo change at 6927 is a C2S member with no reply, so the
        /// rename pair is 6928 and 6929 with its broadcast at 6930, and the announcement triple is
        /// 6931 to 6933.
        /// </summary>
        MSG_C2S_DanceGroup_Create,                                          	// 创建舞会
        MSG_S2C_DanceGroup_CreateRes,                                       	// 创建舞会返回
        MSG_C2S_DanceGroup_ChangedPhoto,                                    	// 更换队标
        MSG_C2S_DanceGroup_Rename,                                          	// 请求重命名
        MSG_S2C_DanceGroup_RenameRes,                                       	// 重命名返回
        MSG_S2C_DanceGroup_NotifyRename,                                    	// 广播重命名舞会
        MSG_C2S_DanceGroup_UpdateAnnouncement,                              // 修改舞会深蓝宣言
        MSG_S2C_DanceGroup_UpdateAnnouncementRes,
        MSG_S2C_DanceGroup_NotifyUpdateAnnouncement,

        /// <summary>
        /// Title management spans 6934 to 6941: an add pair, an update pair plus notice, and a
        /// remove pair plus notice. Leadership change and dismissal each use request, reply and
        /// notice, at 6942 to 6944 and 6945 to 6947.
        /// </summary>
        MSG_C2S_DanceGroup_AddTitle,                                        	// 请求添加自定义头衔
        MSG_S2C_DanceGroup_AddTitleRes,                                     	// 请求添加自定义头衔返回
        MSG_C2S_DanceGroup_UpdateTitle,                                     	// 请求修改自定义头衔
        MSG_S2C_DanceGroup_UpdateTitleRes,                                  	// 请求修改自定义头衔返回
        MSG_S2C_DanceGroup_NotifyUpdateTitle,                               	// 通知舞会头衔数据改变
        MSG_C2S_DanceGroup_RemoveTitle,                                     	// 请求删除自定义头衔
        MSG_S2C_DanceGroup_RemoveTitleRes,                                  	// 请求删除自定义头衔返回
        MSG_S2C_DanceGroup_NotifyRemoveTitle,                               	// 通知舞会头衔数据改变
        MSG_C2S_DanceGroup_ChangeLeader,                                    	// 请求会长移交
        MSG_S2C_DanceGroup_ChangeLeaderRes,                                 	// 请求会长移交 返回
        MSG_S2C_DanceGroup_NotifyChangeLeader,                              	// 通知会长觉察生
        MSG_C2S_DanceGroup_Dismiss,                                         	// 请求解散舞会
        MSG_S2C_DanceGroup_DismissRes,                                      	// 请求解散舞会返回
        MSG_S2C_DanceGroup_NotifyDismiss,                                   	// 舞会解散通知
        /// <summary>
        /// Mail is 6948 and 6949, title assignment 6950 to 6952 with its notice, and the member
        /// kick 6953 and 6954.
        /// </summary>
        MSG_C2S_DanceGroup_SendMail,                                        	// 请求群发邮件
        MSG_S2C_DanceGroup_SendMailRes,                                     	// 请求群发邮件返回
        MSG_C2S_DanceGroup_AssignTitle,                                     	// 请求任免头衔
        MSG_S2C_DanceGroup_AssignTitleRes,                                  	// 请求任免头衔返回
        MSG_S2C_DanceGroup_NotifyAssignTitle,                               	// 任免通知
        MSG_C2S_DanceGroup_KickMember,                                      	// 踢出成员
        MSG_S2C_DanceGroup_KickMemberRes,                                   	// 踢出成员返回

        /// <summary>
        /// Application handling spans 6955 to 6963. The members at 6962 and 6963 use a mixed-case
        /// Msg_ prefix rather than MSG_, which only affects lookups by name. Member updates and the
        /// in and out notices follow at 6964 to 6966.
        /// </summary>
        MSG_C2S_DanceGroup_GetApplyList,                                    	// 请求申请列表
        MSG_S2C_DanceGroup_GetApplyListRes,                                 	// 返回申请列表
        MSG_C2S_DanceGroup_ReplyApply,                                      	// 审批申请
        MSG_S2C_DanceGroup_ReplyApplyRes,                                   	// 返回审批申请
        MSG_C2S_DanceGroup_BatchReplyApply,                                 	// 批量审批申请
        MSG_S2C_DanceGroup_BatchReplyApplyRes,                              	// 返回批量审批申请
        MSG_S2C_DanceGroup_NotifyApplyInvalid,                              	// 申请失效通知
        Msg_S2C_DanceGroup_NotifyApply,                                     	// 申请通知
        Msg_S2C_DanceGroup_NotifyCancelApply,                               		// 取消申请广播
        MSG_S2C_DanceGroup_UpdateMemberInfo,                                	//更新成员信息
        MSG_S2C_DanceGroup_NotifyMemberIn,                                  	// 通知进入
        MSG_S2C_DanceGroup_NotifyMemberOut,                                 	// 通知退出

        /// <summary>
        /// Value 6967, an S2C member with no request.
        /// </summary>
        MSG_S2C_DanceGroup_NotifyResetContribute,                           // 通知重置本日贡献度       

        /// <summary>
        /// The apply-setting get and update pairs take 6968 to 6971, then the record-list, sign and
        /// draw-lots pairs take 6972 to 6977.
        /// </summary>
        MSG_C2S_DanceGroup_GetApplySetting,                                 //请求获取申请限制
        MSG_S2C_DanceGroup_GetApplySettingRes,                              //返回获取申请限制
        MSG_C2S_DanceGroup_UpdateApplySetting,                              //请求修改申请限制
        MSG_S2C_DanceGroup_UpdateApplySettingRes,                           //返回修改申请限制

        MSG_C2S_DanceGroup_GetRecordList,                                   // 请求获取舞会大事记
        MSG_S2C_DanceGroup_GetRecordListRes,                                // 反馈获取舞会大事记
        MSG_C2S_DanceGroup_Sign,                                            // 请求签到
        MSG_S2C_DanceGroup_SignRes,                                         // 反馈签到
        MSG_C2S_DanceGroup_DrawLots,                                        // 请求抽签
        MSG_S2C_DanceGroup_DrawLotsRes,                                     // 反馈抽签

        /// <summary>
        /// The facility update triple is 6978 to 6980 and the quit pair 6981 and 6982. The two soap
        /// pairs at 6983 to 6986 are indented with tabs, which has no effect on their values.
        /// </summary>
        MSG_C2S_DanceGroup_UpdateFacility,                                  // 请求修改设施
        MSG_S2C_DanceGroup_UpdateFacilityRes,                               // 返回修改设施
        MSG_S2C_DanceGroup_NotifyUpdateFacility,                            // 广播修改设施

        MSG_C2S_DanceGroup_Quit,                                            //请求退出舞会
        MSG_S2C_DanceGroup_QuitRes,                                         //反馈退出舞会
		MSG_C2S_DanceGroup_ThrowSoap,                                       //请求丢肥皂
		MSG_S2C_DanceGroup_ThrowSoapRes,                                    //返回丢肥皂
		MSG_C2S_DanceGroup_PickUpSoap,                                      //请求捡肥皂
		MSG_S2C_DanceGroup_PickUpSoapRes,                                   //返回捡肥皂

        /// <summary>
        /// The voting pairs take 6987 to 6990. The blank lines after them take no values, so the
        /// first God member below is 6991.
        /// </summary>
        MSG_C2S_DanceGroup_Voting,                                          //请求投票
        MSG_S2C_DanceGroup_VotingRes,                                       //返回投票
        MSG_C2S_DanceGroup_RequestVotes,                                    //请求查看投票情况 
        MSG_S2C_DanceGroup_RequestVotesRes,                                 //返回查看投票情况 


        /// <summary>
        /// The God members occupy 6991 to 7014 inside the dance-group range, since nothing resets
        /// the numbering before them, so a numeric test against 6912 and 7168 counts them as
        /// dance-group messages.
        /// </summary>
        MSG_C2S_God_AddExp,                                                 // 请求增加神的经验的请求
        MSG_S2C_God_AddExpRes,                                              // 请求增加神的经验的结果
        MSG_S2C_God_SyncLevel,                                              // 同步等级
        MSG_C2S_God_Upgrade,                                                // 请求神升级
        MSG_S2C_God_UpgradeRes,                                             // 神升级结果

        /// <summary>
        /// God sync is 6996, the sacrifice info pair 6997 and 6998 with a sync at 6999, the rank
        /// pair 7000 and 7001, and the buy-count pair 7002 and 7003.
        /// </summary>
        MSG_S2C_God_SyncID,                                                 // 同步神ID
        MSG_C2S_God_GetSacrificeInfo,                                       // 请求获取祭祀信息   
        MSG_S2C_God_GetSacrificeInfoRes,                                    // 返回祭祀信息获取
        MSG_S2C_God_SyncSacrificeInfo,                                      // 同祭祀信息
        MSG_C2S_GodSacrificeRank,                                           // 请求祭祀排行
        MSG_S2C_GodSacrificeRankRes,                                        // 返回祭祀排行
        MSG_C2S_God_BuySacrificeCount,                                      // 请求购买祭祀次数
        MSG_S2C_God_BuySacrificeCountRes,                                   // 返回购买祭祀次数

        /// <summary>
        /// Stage info is 7004 and 7005, sacrifice 7006 and 7007, and the stage reward member 7008.
        /// </summary>
        MSG_C2S_God_GetStageInfo,                                           // 请求获取阶段信息
        MSG_S2C_God_GetStageInfoRes,                                        // 返回获取阶段信息
        MSG_C2S_God_Sacrifice,                                              // 请求祭祀
        MSG_S2C_God_SacrificeRes,                                           // 返回祭祀
        MSG_S2C_God_SendStageReward,                                        // 模拟服务端返回完成阶段奖励

        /// <summary>
        /// Pray info is 7009 and 7010 and pray 7011 and 7012, then two bless sync members take 7013
        /// and 7014.
        /// </summary>
        MSG_C2S_God_GetPrayInfo,                                            // 请求获取祈祷信息
        MSG_S2C_God_GetPrayInfoRes,                                         // 返回获取祈祷信息
        MSG_C2S_God_Pray,                                                   // 请求祈祷
        MSG_S2C_GodPrayRes,                                                 // 返回请求祈祷
        MSG_S2C_God_SyncBlessRewardID,                                      // 同步祝福奖励ID
        MSG_S2C_God_SyncBlessPoint,                                         // 同步祝福点数


        /*
         *          新版舞会
         */
        MSG_C2S_DanceGroup_AutoApply,                                       // 请求自动申请加入
        /// <summary>
        /// Value 7016, after the auto-apply request at 7015 declared just above. The photo
        /// broadcast ends the dance-group range at 7017, leaving 7018 to 7167 unused before the
        /// perform base.
        /// </summary>
        MSG_S2C_DanceGroup_AutoApplyRes,                                    // 返回自动申请加入
        MSG_S2C_DanceGroup_NotifyChangedPhoto,                              // 广播更换队标

        #endregion

        #region 舞会对战相关协议
        /// <summary>
        /// Dance-group fight range: base 0x3E00 (15872), explicit offsets 1 to 10 giving 15873 to
        /// 15882. It is the highest range below the separate 0x8000 block even though it is
        /// declared in the middle of the source.
        /// </summary>
        MSG_TYPE_DANCEGROUP_FIGHT_Begin  = 0x3E00,
        MSG_C2S_DanceGroupFight_GetInfo  = MSG_TYPE_DANCEGROUP_FIGHT_Begin + 1, // 请求获取团队战信息
        MSG_S2C_DanceGroupFight_SyncInfo = MSG_TYPE_DANCEGROUP_FIGHT_Begin + 2, // 同步团队战信息
        MSG_C2S_DanceGroupFight_Apply = MSG_TYPE_DANCEGROUP_FIGHT_Begin + 3, // 舞会申请参与团队对战
        MSG_S2C_DanceGroupFight_ApplyRes = MSG_TYPE_DANCEGROUP_FIGHT_Begin + 4,// 舞会申请参与团队对战返回
        MSG_C2S_DanceGroupFight_PersonalScoreReward = MSG_TYPE_DANCEGROUP_FIGHT_Begin + 5,                      // 请求领取个人胜场奖励
        MSG_S2C_DanceGroupFight_PersonalScoreRewardRes = MSG_TYPE_DANCEGROUP_FIGHT_Begin + 6,                   // 请求领取个人胜场奖励返回
        MSG_C2S_DanceGroupFight_GroupRankList = MSG_TYPE_DANCEGROUP_FIGHT_Begin + 7,                            // 请求获取家族排名列表
        MSG_S2C_DanceGroupFight_GroupRankListRes = MSG_TYPE_DANCEGROUP_FIGHT_Begin + 8,                         // 请求获取家族排名列表返回
        MSG_C2S_DanceGroupFight_RoleRankList = MSG_TYPE_DANCEGROUP_FIGHT_Begin + 9,                             // 请求获取角色排名列表
        MSG_S2C_DanceGroupFight_RoleRankListRes = MSG_TYPE_DANCEGROUP_FIGHT_Begin + 10,                         // 请求获取角色排名列表返回
     
        #endregion

        #region 成就

        /// <summary>
        /// Achievement range: base 0x2F00 (12032), explicit offsets 1 to 10 giving 12033 to 12042.
        /// The list reply at offset 1 has no request member in the block.
        /// </summary>
        MSG_Achievement_BEGIN           = 0x2F00,
        MSG_S2C_GetAchievementListRes   = MSG_Achievement_BEGIN + 1,    // S2C 返回成就列表
        MSG_C2S_GetAchievementReward    = MSG_Achievement_BEGIN + 2,    // C2S 领取奖励
        MSG_S2C_GetAchievementRewardRes = MSG_Achievement_BEGIN + 3,    // S2C 领取奖励返回
        MSG_S2C_UpdateAchieveStatisticsRes = MSG_Achievement_BEGIN + 4, // S2C 更新统计条件达成情况
        /// <summary>
        /// The equip-title pair is offsets 5 and 6 (12037, 12038). The title update at 7 (12039)
        /// has no request, so the finish-reward request falls on offset 8 (12040).
        /// </summary>
        MSG_C2S_EquipTitle             = MSG_Achievement_BEGIN + 5,     // C2S 佩戴或取消佩戴称号
        MSG_S2C_EquipTitleRes          = MSG_Achievement_BEGIN + 6,     // S2C 应答佩戴或取消佩戴称号请求
        MSG_S2C_UpdateTitleRes         = MSG_Achievement_BEGIN + 7,     // S2C 更新称号
        MSG_C2S_GetFinishAchievementReward = MSG_Achievement_BEGIN + 8, // C2S 领取累计成就完成点奖励
        MSG_S2C_GetFinishAchievementRewardRes = MSG_Achievement_BEGIN + 9, // S2C 领取累计成就完成点奖励返回
        MSG_S2C_UpdateAchieveState      = MSG_Achievement_BEGIN + 10,     // S2C 更新成就状态
        #endregion

        #region 其他玩家更新消息
        /// <summary>
        /// Broadcast range: base 0x2B00 (11008) with implicit numbering. Its 28 members run 11009
        /// to 11036 and every one carries the S2C prefix; none is a request.
        /// </summary>
        MSG_NEWROOMBROADCAST_BEGIN      = 0x2B00,
        MSG_S2C_UpdateRoleName,                 //- 更新自己的名字
        MSG_S2C_UpdateRoleLevel,                //- 更新自己的等级
        MSG_S2C_RefreshItemForOtherNew,         //- 刷新物品信息
        MSG_S2C_NotifyRoleVIPInfoChangedNew,    //- 通知玩家会员类型改变
        MSG_S2C_SyncSpriteRefreshPoint,         //- 同步精灵刷新点信息
        MSG_S2C_SyncSpriteRefreshPointState,    //- 同步精灵刷新点状态
        /// <summary>
        /// The sprite sync is 11015 and the star skill 11016; the four GodBless members take 11019
        /// to 11022.
        /// </summary>
        MSG_S2C_SyncSpriteInfo,                 //- 同步环境中的精灵信息
        MSG_S2C_SyncSpriteStarSkill,            //- 广播场景中精灵发动联动技
        MSG_S2C_UpdateDanceGroupName,           //- 更新舞会名称
        MSG_S2C_NotifyRoleTitleChanged,         //- 通知称号改变
        MSG_S2C_GodBless_SyncInfo,              //- 神明祝福，同步信息
        MSG_S2C_GodBless_SyncClose,             //- 神明祝福，祝福结束
        MSG_S2C_GodBless_SyncJoin,              //- 神明祝福，有新玩家参与
        MSG_S2C_GodBless_SyncCancel,            //- 神明祝福，有玩家退出
        MSG_S2C_UpdateEquipedRing,              //- 通知周边玩家佩戴的戒指更改
        MSG_S2C_UpdateEquipedRingEffect,        //- 通知周边玩家佩戴的戒指特效更改
        MSG_S2C_UpdateCarriedBaby,              //- 通知周边玩家背上生灵更改
        MSG_S2C_NotifyThrowSoap,                //- 广播丢撒肥皂泡
        /// <summary>
        /// The firework refresh is 11027, firework light 11028, taiko 11029 and name colour 11030,
        /// then the sprite destroy and gather members take 11031 to 11033 and the three
        /// magnificence members 11034 to 11036.
        /// </summary>
        MSG_S2C_SyncFireworkRefreshPoint,       //- 同步烟花刷新点信息
        MSG_S2C_NotifyLightFirework,            //- 广播点亮烟花
        MSG_S2C_SyncTaikoInfo,                  //- 同步大鼓信息
        MSG_S2C_UpdateNameColor,                //- 更新昵称颜色
        MSG_S2C_SyncSpriteDestroy,              //- 同步环境中的精灵消失信息 
        MSG_S2C_SyncRefreshGather,              //- 同步采集点信息
        MSG_S2C_SyncRefreshGatherPointState,    //- 同步采集点状态
        MSG_S2C_UpdateMaxClothMagnificence,     //- 刷新打折活动最高装扮分值
        MSG_S2C_UpdateCurClothMagnificence,     //- 刷新打折活动当前装扮分值
        MSG_S2C_UpdateTotalClothMagnificence,   //- 刷新打折活动当前总装扮分值

        #endregion

        #region 情缘

        /// <summary>
        /// Marriage range: base 0x1500 (5376) with implicit numbering; members run 5377 to 5444.
        /// Blank lines between groups are only layout, and each value is 5376 plus the count of
        /// members up to and including it.
        /// </summary>
        MSG_MARRIAGE_Begin = 0x1500,
        MSG_S2C_PushCoupleInfo,                     // 推送情侣信息
        MSG_S2C_SyncUsedRing,                       // 同步佩戴和正在申购中的戒指信息

        MSG_C2S_RequestSingleList,                  // 查看可求婚对象
        MSG_S2C_RequestSingleListResult,            // 查看可求婚对象返回

        /// <summary>
        /// The couple request is 5381 with Suc 5382 and Fail 5383; the receive member 5384 and the
        /// letter pair 5385 and 5386 follow.
        /// </summary>
        MSG_C2S_SendCoupleRequest,                  // 发送情缘请求
        MSG_S2C_SendCoupleRequestSuc,               // 发送情缘请求成功
        MSG_S2C_SendCoupleRequestFail,              // 发送情缘请求失败

        MSG_S2C_ReceiveCoupleRequest,               // 收到求恋请求

        MSG_C2S_ProcessLoveLetter,                  // 处理求恋请求
        MSG_S2C_LoveLetterReply,                    // 求恋请求处理结果

        MSG_C2S_GetCoupleInfo,                      // 请求查看情侣信息
        MSG_S2C_GetCoupleInfoResult,                // 返回查看情侣信息结果

        MSG_S2C_UpdateCoupleIntimacy,               // 更新好感度
        MSG_S2C_UpdateCoupleName,                   // 更新昵称

        MSG_C2S_ChangeLoveDeclaration,              // 更新爱情宣言
        MSG_S2C_NotifyChangeLoveDeclaration,        // 通知更新爱情宣言

        /// <summary>
        /// Separation takes 5393 to 5396 as request, Suc, Fail and notice, then the wedding-room
        /// notice is 5397, the divorce pair 5398 and 5399, and the divorce notice 5400.
        /// </summary>
        MSG_C2S_CoupleSeparateRequest,              // 请求分手
        MSG_S2C_CoupleSeparateRequestSuc,           // 请求分手结果
        MSG_S2C_CoupleSeparateRequestFail,          // 请求分手错误
        MSG_S2C_NotifyHasBeenSeparated,             // 通知被分手
        MSG_S2C_NotifyCreateWeddingRoom,            // 通知婚礼房创建
        MSG_C2S_ApplyForDivorce,                    // 请求离婚
        MSG_S2C_ApplyForDivorceRes,                 // 请求离婚结果
        MSG_S2C_NotifyDivorced,                     // 通知对方离婚

        /// <summary>
        /// Values 5401 to 5404 use the GameMsg_ prefix: the couple-action sync and remove at 5401
        /// and 5402 are S2C members, and the state-change pair is 5403 and 5404.
        /// </summary>
        GameMsg_S2C_CoupleAction_Sync,              //同步情侣动作信息(从前置服返回给游戏服)
        GameMsg_S2C_CoupleAction_Remove,            //删除情侣动作信息(从前置服返回给游戏服)
        GameMsg_C2S_CoupleAction_ChangeState,       //修改情侣动作开关信息(客户端到游戏服)
        GameMsg_S2C_CoupleAction_ChangeStateRes,    //修改情侣动作开关信息返回

        /// <summary>
        /// The diary members are 5405 to 5409: a check-in pair, a publish pair and a sync member.
        /// </summary>
        MSG_C2S_CoupleDiary_CheckIn,                //请求情侣签到
        MSG_S2C_CoupleDiary_CheckInRes,             //请求情侣签到返回
        MSG_C2S_CoupleDiary_Publish,                //请求发布心情随笔
        MSG_S2C_CoupleDiary_PublishRes,             //请求发布心情随笔返回
        MSG_S2C_CoupleDiary_SynInfo,                //心情随笔信息同步

        /// <summary>
        /// The tree-water pair is 5410 and 5411 and the ring sync 5412, then the ring members run
        /// to 5422: an equip pair, a level-up pair and star notice, an effect pair and effect
        /// notice, and a keep-level pair.
        /// </summary>
        MSG_C2S_WaterMarryTree,                     //水晶婚树播水浇
        MSG_S2C_WaterMarryTreeRes,                  //水晶婚树播水浇返回
        MSG_S2C_Ring_SyncInfo,                      //同步戒指信息
        MSG_C2S_Ring_Equip,                         //选择戒指装备请求
        MSG_S2C_Ring_EquipRes,                      //选择戒指装备返回
        MSG_C2S_Ring_LevelUp,                       //戒指星级培养请求
        MSG_S2C_Ring_LevelUpRes,                    //戒指星级培养返回
        MSG_S2C_Ring_NotifyStarChange,              //通知星级更新
        MSG_C2S_Ring_EquipEffect,                   //戒指特效装备请求
        MSG_S2C_Ring_EquipEffectRes,                //戒指特效装备返回
        MSG_S2C_Ring_NotifyEquipEffect,             //通知戒指特效更新
        MSG_C2S_Ring_KeepLevel,                     //戒指等级保持请求
        MSG_S2C_Ring_KeepLevelRes,                  //戒指等级保持返回
        /// <summary>
        /// The meet members take 5423 to 5440, with names switching between the MSG_ and Msg_
        /// prefixes; C# treats these as distinct identifiers, so references must match the casing
        /// of each member.
        /// </summary>
        MSG_S2C_Meet_Sync,                          //同步Meet数据            
        MSG_C2S_Meet_ChangeSex,                     //修改Meet期待性别   
        MSG_S2C_Meet_ChangeSexRes,                  //修改Meet期待性别返回     
        MSG_C2S_Meet_ChangeAuto,                    //修改Meet自动派任务    
        MSG_S2C_Meet_ChangeAutoRes,                 //修改Meet自动派发任务返回   
        MSG_C2S_Meet_Match,                         //开始Meet
        MSG_S2C_Meet_MatchRes,                      //开始Meet返回
        MSG_C2S_Meet_Cancel,                        //取消Meet
        MSG_S2C_Meet_CancelRes,                     //取消Meet返回
        MSG_C2S_Meet_GiveUp,                        //放弃Meet
        MSG_S2C_Meet_GiveUpRes,                     //放弃Meet返回   
        MSG_S2C_Meet_NotifyEndMatch,                //通知某个玩家结束偶遇
        Msg_S2C_Meet_NotifyQuestFinished,           //通知某个玩家任务完成
        Msg_S2C_Meet_NotifyNewQuest,                //通知新的任务派发
        Msg_C2S_Meet_Like,                          //偶遇心动
        MSG_S2C_Meet_LikeRes,                       //偶遇心动返回
        Msg_S2C_Meet_NotifyBeLiked,                 //情侣被心动通知
        Msg_S2C_Meet_NotifyMeetRes,                 //遇到情侣的通知
        /// <summary>
        /// The hide pair is 5441 and 5442 and the make-up check-in pair 5443 and 5444. 5444 is the
        /// highest marriage value, leaving 5445 to 5631 unused before the rank base.
        /// </summary>
        Msg_C2S_CoupleHide,                         //情侣秘密派对
        Msg_S2C_CoupleHideRes,                      //情侣秘密派对返回
        Msg_C2S_CoupleDiary_MakeUpCheckIn,          //补签到
        Msg_S2C_CoupleDiary_MakeUpCheckInRes,       //补签到返回
        #endregion

        #region 精灵
        /// <summary>
        /// Sprite range: base 0x2400 (9216) with implicit numbering; members run 9217 to 9310.
        /// </summary>
        MSG_SPRITE_BEGIN = 0x2400,
        MSG_S2C_Sprite_SyncSelfSprites,    // 返回所有精灵信息
        MSG_C2S_Sprite_Summon,            // 请求召唤自己某个灵卡
        MSG_S2C_Sprite_SummonRes,         // 返回: 召唤自己某个灵卡
        MSG_C2S_Sprite_ChangeCarried,		// 请求换到另一个携带灵卡
        MSG_S2C_Sprite_ChangeCarriedRes,	// 返回换到另一个携带灵卡
        MSG_C2S_Sprite_ChangeName,		    // 请求更改精灵昵称
        MSG_S2C_Sprite_ChangeNameRes,     // 返回请求更改精灵昵称

        /// <summary>
        /// The carry-skill trigger is 9224, followed by its reward pair at 9225 and 9226.
        /// </summary>
        MSG_S2C_Sprite_CarrySkillTrigger,  // 携带技能触发
        MSG_C2S_Sprite_GetCarrySkillReward,// 领取携带技能发动累计的奖励数据
        MSG_S2C_Sprite_GetCarrySkillRewardRes,// 领取case 返回

        /// <summary>
        /// The feeding, level-up, evolve, hatch, exchange-list, refresh, unlock and exchange pairs
        /// take 9227 to 9242 in that order.
        /// </summary>
        MSG_C2S_Sprite_Feeding,           //精灵喂食
        MSG_S2C_Sprite_FeedingRes,        //精灵喂食返回
        MSG_C2S_Sprite_LevelUp,           //精灵等级突破
        MSG_S2C_Sprite_LevelUpRes,        //精灵等级突破返回
        MSG_C2S_Sprite_Evolve,                //精灵进化
        MSG_S2C_Sprite_EvolveRes,             //精灵进化返回
        MSG_C2S_Sprite_Hatch,                     //精灵孵化请求
        MSG_S2C_Sprite_HatchRes,              //精灵孵化返回
        MSG_C2S_Sprite_GetExchangeList,       //请求查看可兑换灵卡
        MSG_S2C_Sprite_GetExchangeListRes,    //返回请求查看可兑换灵卡
        MSG_C2S_Sprite_ExchangeRefresh,   //请求刷新兑换道具
        MSG_S2C_Sprite_ExchangeRefreshRes,    //返回多职业作用域刷新兑换道具
        MSG_C2S_Sprite_ExchangeUnlock,        //请求解锁可兑换灵卡
        MSG_S2C_Sprite_ExchangeUnlockRes,     //返回请求解锁可兑换灵卡
        MSG_C2S_Sprite_Exchange,              //请求兑换灵卡
        MSG_S2C_Sprite_ExchangeRes,           //返回请求兑换灵卡

        /// <summary>
        /// The magic-array members are five request and reply pairs, 9243 to 9252.
        /// </summary>
        MSG_C2S_Sprite_GetMagicArrayList,     //请求查看魔法阵信息
        MSG_S2C_Sprite_GetMagicArrayListRes,  //返回查看魔法阵信息返回
        MSG_C2S_Sprite_MagicArrayUnlock,      //请求解锁魔法阵孔位
        MSG_S2C_Sprite_MagicArrayUnlockRes,   //返回请求解锁魔法阵孔位
        MSG_C2S_Sprite_MagicArrayReplace,     //请求更换魔法阵精灵
        MSG_S2C_Sprite_MagicArrayReplaceRes,  //返回请求更换魔法阵精灵
        MSG_C2S_Sprite_MagicArraySpeedUp,     //请求魔法阵加速
        MSG_S2C_Sprite_MagicArraySpeedUpRes,  //返回请求魔法阵加速
        MSG_C2S_Sprite_MagicArrayReceive,     //请求领取魔法阵获取的奖励
        MSG_S2C_Sprite_MagicArrayReceiveRes,  //返回请求领取魔法阵获取的奖励

        MSG_C2S_Sprite_Catch,                     //捕捉请求
        MSG_S2C_Sprite_CatchRes,              //捕捉返回

        /// <summary>
        /// Values 9255 to 9278. The witch challenge takes three ids, 9265 to 9267, with its result
        /// sent under a C2S member; the catch-end request 9268 has no reply, and the star-skill
        /// request 9269 is followed by an S2S-prefixed reply at 9270.
        /// </summary>
        MSG_C2S_Sprite_DoSlotMachine,         //支付不可预知金币
        MSG_S2C_Sprite_DoSlotMachineRes,      //支付不可预知金币返回
        MSG_C2S_Sprite_DoSportsMeeting,       //支付不可预知兰钻
        MSG_S2C_Sprite_DoSportsMeetingRes,    //支付不可预知兰钻返回
        MSG_C2S_Sprite_DoTest,                       //开始占卜
        MSG_S2C_Sprite_DoTestRes,                //开始占卜返回
        MSG_C2S_Sprite_DestinyRandom,                //命运转盘
        MSG_S2C_Sprite_DestinyRandomRes,         //命运转盘返回
        MSG_C2S_Sprite_DestinyOpenBox,           //命运转盘开宝箱
        MSG_S2C_Sprite_DestinyOpenBoxRes,        //命运转盘开宝箱返回
        MSG_C2S_Sprite_ChallengeWitch,               //挑战女巫
        MSG_S2C_Sprite_ChallengeWitchRes,            //挑战女巫返回
        MSG_C2S_Sprite_ChallengeWitchResult,         //挑战女巫结果
        MSG_C2S_Sprite_EndCatching,               //请求捕捉结束
        MSG_C2S_Sprite_UseStarSkill,              //使用星星技能
        MSG_S2S_Sprite_UseStarSkillRes,           //服务器返回使用星星技能  
        MSG_C2S_Sprite_SportsBetting,             //客户端请求竞猜信息
        MSG_S2c_Sprite_SportsBettingRes,          //服务器返回竞猜信息
        /// <summary>
        /// The new test pair is 9273 and 9274, the new test box pair 9275 and 9276, and the area
        /// change pair 9277 and 9278.
        /// </summary>
        MSG_C2S_Sprite_NewDoTest,                 //开始占卜
        MSG_S2C_Sprite_NewDoTestRes,              //开始占卜返回
        MSG_C2S_Sprite_NewDoTestOpenBox,          //开占卜宝箱
        MSG_S2C_Sprite_NewDoTestOpenBoxRes,       //开占卜宝箱返回
        MSG_C2S_Sprite_ChangeArea,                //请求换到魔法阵精灵
        MSG_S2C_Sprite_ChangeAreaRes,             //请求换到魔法阵精灵返回

        /// <summary>
        /// The team and lock members take 9279 to 9290 and the shop exchange 9291 to 9294.
        /// </summary>
        MSG_C2S_GetRoleSpriteTeamInfo,            //请求获取角色灵卡队伍信息
        MSG_S2C_GetRoleSpriteTeamInfoRes,         //请求获取角色灵卡队伍信息返回
        MSG_C2S_BreakRole,                        //精灵保底突破
        MSG_S2C_BreakRoleRes,                     //精灵保底突破返回
        MSG_C2S_EditSpriteTeam,                   //编辑精灵队伍信息
        MSG_S2C_EditSpriteTeamRes,                //编辑精灵队伍信息返回
        MSG_C2S_ChoiceSpriteTeam,                 //选择精灵队伍信息
        MSG_S2C_ChoiceSpriteTeamRes,              //选择精灵队伍信息返回
        MSG_C2S_UseSpriteItem,                 //使用精灵试用道具
        MSG_S2C_UseSpriteItemRes,              //使用精灵试用道具返回
        MSG_C2S_LockSprite,                    //精灵上锁与解锁
        MSG_S2C_LockSpriteRes,                 //精灵上锁与解锁返回

        MSG_C2S_GetSpriteShopExchangeInfo,     //请求查看灵石商店
        MSG_S2C_GetSpriteShopExchangeInfoRes,  //请求查看灵石商店返回
        MSG_C2S_SpriteShopExchangeItem,        //请求灵石精灵兑换道具
        MSG_S2C_SpriteShopExchangeItemRes,     //灵石精灵兑换道具返回

        /// <summary>
        /// The skill and gather pairs take 9295 to 9302, then the role-info member is 9303, the
        /// break-skill member 9304, the other-role pair 9305 and 9306, summon success 9307, the
        /// power pair 9308 and 9309, and the hatch sync 9310, the last sprite value.
        /// </summary>
        MSG_C2S_LearnSpriteSkill,              //请求学习精灵技能
        MSG_S2C_LearnSpriteSkillRes,          //请求学习精灵技能返回
        MSG_C2S_SpriteSkillUpLevel,           //请求升级精灵技能
        MSG_S2C_SpriteSkillUpLevelRes,        //请求升级精灵技能返回
        MSG_C2S_SpriteGather,                 //请求采集精灵
        MSG_S2C_SpriteGatherRes,              //请求采集精灵返回
        MSG_C2S_EndGather,                    //结束采集请求
        MSG_S2C_EndGatherRes,                 //结束采集请求返回
        MSG_S2C_UpdateSpriteRoleInfo,     //推送精灵角色信息
        MSG_S2C_SyncBreakSkill,           //推送精灵解锁技能结果
        MSG_C2S_GetOtherSpriteRoleInfo,       //请求观察他人精灵角色信息
        MSG_S2C_GetOtherSpriteRoleInfoRes,     //请求观察他人精灵角色信息返回
        MSG_S2C_Sprite_SummonSuc,             //服务器返回请求召唤成功
        MSG_C2S_GetSpriteRolePowerInfo,           //请求精灵观星镜力量信息
        MSG_S2C_GetSpriteRolePowerInfoRes,        //请求精灵观星镜力量信息返回
        MSG_S2C_Sprite_SyncHatchInfo,             // 同步孵化信息
        #endregion

        #region 物品消息
        /// <summary>
        /// Item range: base 1792 (0x700) with implicit numbering, running 1793 to 1832 between the
        /// quest range (last value 1574) and the friend base at 2304. Its first five members are
        /// sync 1793, use 1794, use result 1795, gift-open result 1796 and update 1797.
        /// </summary>
        MSG_ITEM_BEGIN    = 1792,
        MSG_S2C_Item_Sync,
        MSG_C2S_Item_Use,
        MSG_S2C_Item_UseRes,
        MSG_S2C_Item_OpenGiftRes,
        MSG_S2C_Item_Update,

        /// <summary>
        /// The cloth-group members take 1798 to 1804, then synthesize 1805 and 1806, decompose 1807
        /// and 1808, and the handbook sync 1809.
        /// </summary>
        MSG_S2C_Item_SyncClothGroup,     //同步
        MSG_C2S_Item_SelectClothGroup,   //请求选择服装组合
        MSG_S2C_Item_SelectClothGroupRes,//选择服装组合返回
        MSG_C2S_Item_UpdateClothGroup,   //请求更新服装组合
        MSG_S2C_Item_UpdateClothGroupRes,//更新服装组合返回
        MSG_C2S_Item_RenameClothGroup,   //请求更新服装组合名字
        MSG_S2C_Item_RenameClothGroupRes,//更新服装组合名字返回
        MSG_C2S_Item_Synthesize,         //请求合成物品
        MSG_S2C_Item_SynthesizeRes,      //合成物品返回
        MSG_C2S_Item_Decompose,          //请求分解物品
        MSG_S2C_Item_DecomposeRes,       //分解物品返回       
        MSG_S2C_Item_SyncFinishHandbook, //服务器同步图鉴已经集齐

        /// <summary>
        /// The handbook reward, activity reward and mall exchange pairs take 1810 to 1815, gene
        /// sync and removal 1816 and 1817, the decompose-code sync 1818 and its pair 1819 and 1820.
        /// </summary>
        MSG_C2S_Item_GetFinishHandbookReward, //请求领取集齐图鉴至宝
        MSG_S2C_Item_GetFinishHandbookRewardRes, //请求领取集齐图鉴至宝返回
        MSG_C2S_Item_GetHandBookActivityReward,      //图鉴活动领取
        MSG_S2C_Item_GetHandBookActivityRewardRes,  //图鉴活动领取返回
        MSG_C2S_Item_HandBookMallExchange,          //图鉴活动商店兑换
        MSG_S2C_Item_HandBookMallExchangeRes,       //图鉴活动商店兑换返回
        MSG_S2C_Item_SyncGene,                      //同步图鉴活动CODE
        MSG_S2C_Item_RemoveGene,                    //去除图鉴活动CODE
        MSG_S2C_Item_SyncDecomposeCode,             //同步分解CODE
        MSG_C2S_Item_DecomposeCode,                 //CODE分解
        MSG_S2C_Item_DecomposeCodeRes,              //CODE分解返回
        /// <summary>
        /// The additional-info pair is 1821 and 1822, the open-limit member 1823, the unlock pair
        /// 1824 and 1825, the exchange pair 1826 and 1827 with an automatic-exchange member at
        /// 1828, the cloth-rate pair 1829 and 1830, and the draw-count pair 1831 and 1832.
        /// </summary>
        MSG_C2S_Item_GetHandBookAdditional,         // 请求图鉴加成
        MSG_S2C_Item_GetHandBookAdditionalRes,      // 请求图鉴加成返回
        MSG_S2C_Item_SyncGiftOpenLimit,             // 推送礼包开启限制
        MSG_C2S_Item_UnlockClothGroup,              //请求碎片彩通
        MSG_S2C_Item_UnlockClothGroupRes,           //请求碎片彩通返回
        MSG_C2S_Item_ExChange,                 //物品兑换
        MSG_S2C_Item_ExChangeRes,              //物品兑换返回
        MSG_S2C_Item_AutoExChangeItemRes,      //服务器通知物品兑换返回（自动）
        MSG_C2S_Item_UpGradeClothRate,             //服装评选升级
        MSG_S2C_Item_UpGradeClothRateRes,          //服装评选升级返回
        MSG_C2S_Item_GetDrawCount,                 //获得祈愿次数
        MSG_S2C_Item_GetDrawCountRes,              //获得祈愿次数返回
        #endregion

        #region 偶像相关
        /*
        *          偶像
        */
        MSG_IDOL_BEGIN = 0x2500,
        //同步和更新
        MSG_S2C_Idol_UpdateBaseInfo, //更新偶像基础信息，不包含角色
        /// <summary>
        /// Idol range: base 0x2500 (9472). The base-info member declared above is 9473, so this
        /// role sync is 9474 and the group sync 9475. Comment lines between members take no value,
        /// and the range ends at 9554.
        /// </summary>
        MSG_S2C_Idol_SyncRoleInfo,
        MSG_S2C_Idol_SyncGroupInfo,	//同步单个偶像战队具体信息

        /// <summary>
        /// The list pair is 9476 and 9477 and the search pair 9478 and 9479; the apply request
        /// declared after the next comment line is 9480.
        /// </summary>
        MSG_C2S_Idol_GetList,   //请求获取战队/粉丝团列表
        MSG_S2C_Idol_GetListRes,    //返回战队/粉丝团列表

        MSG_C2S_Idol_SearchGroup,
        MSG_S2C_Idol_SearchGroupRes,

        // 操作
        MSG_C2S_Idol_Apply,     //请求申请加入
        /// <summary>
        /// Values 9481 to 9511: the apply reply, auto-apply pair, cancel pair, create pair, a logo
        /// change with no reply at 9488, then rename, leader, dismiss, kick, apply-list, reply,
        /// batch reply and member notices, ending with the quit pair at 9510 and 9511.
        /// </summary>
        MSG_S2C_Idol_ApplyRes,
        MSG_C2S_Idol_AutoApply,     //请求自动申请加入
        MSG_S2C_Idol_AutoApplyRes,
        MSG_C2S_Idol_CancelApply,   //请求取消申请
        MSG_S2C_Idol_CancelApplyRes,
        MSG_C2S_Idol_Create,    //请求创建
        MSG_S2C_Idol_CreateRes,
        MSG_C2S_Idol_ChangedLogo,   //请求更换队标
        MSG_C2S_Idol_Rename,    //请求重命名
        MSG_S2C_Idol_RenameRes,
        MSG_S2C_Idol_NotifyRename,  //广播重命名
        MSG_C2S_Idol_ChangeLeader,  //请求会长移交
        MSG_S2C_Idol_ChangeLeaderRes,
        MSG_S2C_Idol_NotifyChangeLeader, //通知会长变化
        MSG_C2S_Idol_Dismiss,   //请求解散战队/粉丝团
        MSG_S2C_Idol_DismissRes,
        MSG_S2C_Idol_NotifyDismiss, //通知解散战队/粉丝团
        MSG_C2S_Idol_KickMember,    //踢出成员
        MSG_S2C_Idol_KickMemberRes,
        MSG_C2S_Idol_GetApplyList, //请求申请列表
        MSG_S2C_Idol_GetApplyListRes,   //返回申请列表
        MSG_C2S_Idol_ReplyApply,    //审批申请
        MSG_S2C_Idol_ReplyApplyRes,
        MSG_C2S_Idol_BatchReplyApply,   //批量审批申请
        MSG_S2C_Idol_BatchReplyApplyRes,
        MSG_S2C_Idol_NotifyApplyInvalid, //申请失效通知
        MSG_S2C_Idol_UpdateMemberInfo,  //更新成员信息
        MSG_S2C_Idol_NotifyMemberIn,    //通知进入战队/粉丝团
        MSG_S2C_Idol_NotifyMemberOut,    //通知退出战队/粉丝团
        MSG_C2S_Idol_Quit,  //请求退出战队/粉丝团
        MSG_S2C_Idol_QuitRes,

        //战队获得公告
        MSG_C2S_Idol_GetNoticeList, //请求公告列表
        /// <summary>
        /// The notice-list request above is 9512 and its reply 9513, followed by the reward-check
        /// pair 9514 and 9515 and the receive pair 9516 and 9517.
        /// </summary>
        MSG_S2C_Idol_GetNoticeListRes,  //返回公告列表
        MSG_C2S_Idol_GetNoticeReward,   //请求是否可以领奖
        MSG_S2C_Idol_GetNoticeRewardRes,    //返回是否可以领奖
        MSG_C2S_Idol_ReceiveNotice , //接取公告
        MSG_S2C_Idol_ReceiveNoticeRes, //接取公告返回

        //兑换
        MSG_C2S_Idol_GetExchangeInfo,   //请求兑换信息
        /// <summary>
        /// The exchange-info reply is 9519 after the request at 9518, then refresh is 9520 and 9521
        /// and exchange 9522 and 9523.
        /// </summary>
        MSG_S2C_Idol_GetExchangeInfoRes,   //返回兑换信息

        MSG_C2S_Idol_ExchangeRefresh,  //请求刷新兑换道具
        MSG_S2C_Idol_ExchangeRefreshRes,  //返回刷新兑换道具
        MSG_C2S_Idol_ExchangeItem,    //请求兑换道具
        MSG_S2C_Idol_ExchangeItemRes,    //返回兑换道具

        //战队战
        MSG_C2S_Idol_BattleInfo,    //请求战队战信息
        /// <summary>
        /// The battle-info reply is 9525 after the request at 9524, then join 9526 and 9527,
        /// weed-out 9528 and 9529, champion 9530 and 9531, and group search 9532 and 9533; both
        /// members of the champion and search pairs carry the S2C prefix.
        /// </summary>
        MSG_S2C_Idol_BattleInfoRes, //返回战队战信息
        MSG_C2S_Idol_BattleJoin,    //请求战队战报名
        MSG_S2C_Idol_BattleJoinRes, //返回战队战报名
        MSG_C2S_Idol_BattleWeedOut, //请求淘汰赛信息
        MSG_S2C_Idol_BattleWeedOutRes,      //返回淘汰赛信息
        MSG_S2C_Idol_BattleChampion,	//服务器通知冠军形成
        MSG_S2C_Idol_BattleChampionRes,      //返回冠军形成接收
        MSG_S2C_Idol_SearchBattleGroup,	//服务器通知查询某一战队
        MSG_S2C_Idol_SearchBattleGroupRes,  //服务器通知查询某一战队返回

        //聚光灯
        MSG_C2S_Idol_ChampionInfo,  //请求聚光灯信息
        /// <summary>
        /// The champion-info reply is 9535 after 9534, worship 9536 and 9537, then the apply notice
        /// 9538 and the notice-finished member 9539; the road-info request declared after the next
        /// comment line is 9540.
        /// </summary>
        MSG_S2C_Idol_ChampionInfoRes,   //返回聚光灯信息
        MSG_C2S_Idol_Worship,   //请求膜拜
        MSG_S2C_Idol_WorshipRes,    //返回膜拜

        MSG_S2C_Idol_NotifyApply,  //申请通知
        MSG_S2C_NotifyFinishNotice,  //公告完成通知

        //荣耀之路
        MSG_C2S_Idol_RoadInfo,		// 请求荣耀之路信息
        /// <summary>
        /// The road members take 9541 to 9554: the info reply, enter, start, speed and reward
        /// pairs, a point-reduction member at 9550, the event-reward pair 9551 and 9552, and the
        /// buy-point pair 9553 and 9554.
        /// </summary>
        MSG_S2C_Idol_RoadInfoRes,	// 请求荣耀之路信息
        MSG_C2S_Idol_RoadEnter,		// 请求进入荣耀之路
        MSG_S2C_Idol_RoadEnterRes,	// 请求进入荣耀之路返回
        MSG_C2S_Idol_RoadStart,		// 请求荣耀之路开始领取收益
        MSG_S2C_Idol_RoadStartRes,	// 请求开始领取荣耀之路收益返回
        MSG_C2S_Idol_RoadSpeed,		// 请求荣耀之路加速
        MSG_S2C_Idol_RoadSpeedRes,	// 请求荣耀之路加速返回
        MSG_C2S_Idol_RoadReward,	// 请求领取荣耀之路奖励
        MSG_S2C_Idol_RoadRewardRes,	// 请求领取荣耀之路奖励返回
        MSG_S2C_Idol_RoadReducePoint, // 通知扣点数
        MSG_C2S_Idol_EventReward,	// 请求完成领取承包事件奖励
        MSG_S2C_Idol_EventRewardRes,	// 请求完成领取承包事件奖励返回
        MSG_C2S_Idol_BuyPoint,		// 请求支付购买点数
        MSG_S2C_Idol_BuyPointRes,	// 请求支付购买点数返回


        #endregion

        #region 宝宝消息
        /// <summary>
        /// Baby range: base 0x3100 (12544) with implicit numbering; members run 12545 to 12601.
        /// </summary>
        MSG_TYPE_BABY_BEGIN             = 0x3100,

        MSG_C2S_GetBaby                 ,//  请求获取宝宝信息
        MSG_S2C_GetBabyRes              ,//  请求获取宝宝信息返回
        MSG_C2S_BabyBreed               ,//  请求宝宝孵化
        MSG_S2C_BabyBreedRes            ,//  请求宝宝孵化返回
        MSG_C2S_BabyBreedSpeed          ,//  请求宝宝孵化消除
        MSG_S2C_BabyBreedSpeedRes       ,//  请求宝宝孵化消除返回
        MSG_C2S_BabyBreedSex            ,//  请求宝宝孵化设置性别
        MSG_S2C_BabyBreedSexRes         ,//  请求宝宝孵化设置性别返回
        MSG_C2S_BabyBorn                ,//  请求宝宝出蛋
        MSG_S2C_BabyBornRes             ,//  请求宝宝出蛋返回
        /// <summary>
        /// The delete member 12555 and the update member 12556 sit between request pairs, so the
        /// rename request after them is 12557.
        /// </summary>
        MSG_S2C_BabyDeleteRes           ,//  宝宝满足条件自动闭壳
        MSG_S2C_UpdateBabyRes           ,//  宝宝信息更新
        MSG_C2S_BabyChangeName          ,//  请求更改宝宝昵称
        MSG_S2C_BabyChangeNameRes       ,//  请求更改宝宝昵称返回
        MSG_C2S_BabyForget              ,//  请求宝宝遗忘技能
        MSG_S2C_BabyForgetRes           ,//  请求宝宝遗忘技能返回
        MSG_C2S_BabyCarry               ,//  请求宝宝带走
        MSG_S2C_BabyCarryRes            ,//  请求宝宝带走返回
        /// <summary>
        /// The intimacy broadcast 12563 ends the first group, and the feed and game pairs follow at
        /// 12564 to 12567.
        /// </summary>
        MSG_S2C_BabyIntimacyRes         ,//  广播宝宝好感度变化

        MSG_C2S_BabyFeed                ,//  请求宝宝喂食
        MSG_S2C_BabyFeedRes             ,//  请求宝宝喂食返回
        MSG_C2S_BabyGame                ,//  请求宝宝玩耍
        MSG_S2C_BabyGameRes             ,//  请求宝宝玩耍返回

        /// <summary>
        /// The bag pair is 12568 and 12569 and the bag update 12570, then the cloth, synthesize,
        /// decompose, study and study-speed pairs take 12571 to 12580.
        /// </summary>
        MSG_C2S_GetBabyBag              ,//  请求宝宝背包信息
        MSG_S2C_GetBabyBagRes           ,//  请求宝宝背包信息返回
        MSG_S2C_UpdateBabyBag           ,//  宝宝背包信息更新
        MSG_C2S_UpdateBabyCloth         ,//  请求更新宝宝衣柜装扮
        MSG_S2C_UpdateBabyClothRes      ,//  请求更新宝宝衣柜装扮返回
        MSG_C2S_BabySynthesize          ,//  请求宝宝装扮合成
        MSG_S2C_BabySynthesizeRes       ,//  请求宝宝装扮合成返回
        MSG_C2S_BabyDecompose           ,//  请求宝宝装扮分解
        MSG_S2C_BabyDecomposeRes        ,//  请求宝宝装扮分解返回
        MSG_C2S_BabyStudy               ,//  请求学习技能
        MSG_S2C_BabyStudyRes            ,//  请求学习技能返回
        MSG_C2S_BabyStudySpeed          ,//  请求学习技能加速
        MSG_S2C_BabyStudySpeedRes       ,//  请求学习技能加速返回


        /// <summary>
        /// The rank, travel and photo members take 12581 to 12591 and the handbook members 12592 to
        /// 12596.
        /// </summary>
        MSG_C2S_GetBabyRank             ,//  请求宝宝排行
        MSG_S2C_GetBabyRankRes          ,//  请求宝宝排行返回
        MSG_C2S_BabyTravel              ,//  请求宝宝出行
        MSG_S2C_BabyTravelRes           ,//  请求宝宝出行返回
        MSG_C2S_BabyTravelPhoto         ,//  请求拍照
        MSG_S2C_BabyTravelPhotoRes      ,//  请求拍照返回
        MSG_S2C_UpdateBabyTravelPhoto   ,//  照片信息更新
        MSG_C2S_DeleteBabyTravelPhoto   ,//  请求删除照片
        MSG_S2C_DeleteBabyTravelPhotoRes,//  请求删除照片返回
        MSG_C2S_ShareBabyTravelPhoto    ,//  请求照片分享
        MSG_S2C_ShareBabyTravelPhotoRes ,//  请求照片分享返回
        MSG_C2S_GetBabyHandbook         ,//  请求图鉴
        MSG_S2C_GetBabyHandbookRes      ,//  请求图鉴返回
        MSG_S2C_UpdateBabyHandbook      ,//  图鉴信息更新
        MSG_C2S_BabyHandbookReward      ,//  请求图鉴形象解锁奖励
        MSG_S2C_BabyHandbookRewardRes   ,//  请求图鉴形象解锁奖励返回

        /// <summary>
        /// The travel-item pair is 12597 and 12598, the forget-confirm pair 12599 and 12600, and
        /// the forget notice 12601, the last baby value.
        /// </summary>
        MSG_C2S_SendBabyTravelItem      ,//  请求投喂旅行道具
        MSG_S2C_SendBabyTravelItemRes   ,//  请求投喂旅行道具返回
        MSG_C2S_BabyForgetConfirm       ,//  请求遗忘提示确认
        MSG_S2C_BabyForgetConfirmRes    ,//  请求遗忘提示确认返回
        MSG_S2C_NotifyBabyForget        ,//  遗忘提示确认信息
        #endregion

        #region 盲盒相关
        /// <summary>
        /// Blind-box range: base 0x3200 (12800) with implicit numbering. Sync is 12801, the
        /// refresh, lucky, buy, open, send and destroy pairs take 12802 to 12813, and two add
        /// members follow at 12814 and 12815.
        /// </summary>
        MSG_BLINDBOX_BEGIN          = 0x3200,
        MSG_S2C_Blindbox_SyncInfo,      // 返回盲盒数据
        MSG_C2S_Blindbox_Refresh,       // 请求商店刷新
        MSG_S2C_Blindbox_RefreshRes,        // 返回商店刷新
        MSG_C2S_Blindbox_UseLucky,      // 请求使用附加卡刷新
        MSG_S2C_Blindbox_UseLuckyRes,       // 返回使用附加卡刷新
        MSG_C2S_Blindbox_Buy,       // 请求购买盲盒
        MSG_S2C_Blindbox_BuyRes,        // 返回购买盲盒
        MSG_C2S_Blindbox_Open,      // 请求打开盲盒
        MSG_S2C_Blindbox_OpenRes,       // 返回打开盲盒
        MSG_C2S_Blindbox_Send,      // 请求赠送盲盒
        MSG_S2C_Blindbox_SendRes,       // 返回请求赠送盲盒
        MSG_C2S_Blindbox_Destroy,       // 请求销毁盲盒
        MSG_S2C_Blindbox_DestroyRes,        // 返回销毁盲盒
        MSG_S2C_Blindbox_AddBadge,      // 返回增加徽记
        MSG_S2C_Blindbox_AddBlindbox,       // 返回增加盲盒
        #endregion

        #region 派对
        /*
       *          派对
       */
        MSG_PARTY_BEGIN                 = 0x1F00,

        /// <summary>
        /// Party range: base 0x1F00 (7936). The info pair is 7937 and 7938 and the quick-enter pair
        /// 7958 and 7959, with the invite notice at 7955 as the only unpaired member.
        /// </summary>
        MSG_C2S_Party_Info              ,  //  请求派对界面
        MSG_S2C_Party_InfoRes           ,  //  派对界面
        MSG_C2S_Party_List              ,  //  请求派对列表
        MSG_S2C_Party_ListRes           ,  //  派对列表
        MSG_C2S_Party_Search            ,  //  请求派对搜索
        MSG_S2C_Party_SearchRes         ,  //  派对搜索
        MSG_C2S_Party_Join              ,  //  请求加入派对
        MSG_S2C_Party_JoinRes           ,  //  加入派对
        MSG_C2S_Party_Buy               ,  //  请求购买派对
        MSG_S2C_Party_BuyRes            ,  //  购买派对
        MSG_C2S_Party_Create            ,  //  请求创建派对
        MSG_S2C_Party_CreateRes         ,  //  创建派对
        MSG_C2S_Party_Set               ,  //  请求修改等级
        MSG_S2C_Party_SetRes            ,  //  修改等级
        MSG_C2S_Party_Storage           ,  //  请求派对商店
        MSG_S2C_Party_StorageRes        ,  //  派对商店
        MSG_C2S_Party_InviteRole        ,  //  请求邀请玩家
        MSG_S2C_Party_InviteRoleRes     ,  //  邀请玩家
        MSG_S2C_Party_NotifyInviteRole  ,  //  通知被邀请
        MSG_C2S_Party_InviteList        ,  //  请求获取好友列表
        MSG_S2C_Party_InviteListRes     ,  //  获取好友列表
        MSG_C2S_Party_QuickEnter        ,  //  请求快速加入其他派对
        MSG_S2C_Party_QuickEnterRes     ,  //  快速加入其他派对
        #endregion

        #region 家族

        /// <summary>
        /// Family range: base 0x3400 (13312) with implicit numbering; members run 13313 to 13333.
        /// </summary>
        MSG_FAMILY_BEGIN                = 0x3400,
        
        MSG_C2S_GetFamilyInfo           , //  请求获取家族信息
        MSG_S2C_GetFamilyInfoRes        , //  获取家族信息
        
        MSG_C2S_UpdateFamilyMemberRemark , //  请求修改备注
        MSG_S2C_UpdateFamilyMemberRemarkRes, //  修改备注信息
        
        MSG_C2S_UpdateFamilyMemberPosition, //  请求修改职位
        MSG_S2C_UpdateFamilyMemberPositionRes,  //  修改职位
        
        MSG_C2S_SendFamilyMemberKinshipGift,  //  请求赠送血缘系统礼包
        MSG_S2C_SendFamilyMemberKinshipGiftRes,  //  赠送血缘系统礼包
        
        MSG_C2S_SendFamilyMemberExchangeGift,    //  赠送血亲兑换商店
        MSG_S2C_SendFamilyMemberExchangeGiftRes, //  赠送血亲兑换商店
        
        /// <summary>
        /// The application members take 13323 to 13329: request and reply, a received member at
        /// 13325, the process pair 13326 and 13327, and the delete pair 13328 and 13329.
        /// </summary>
        MSG_C2S_FamilyApplication,   //  请求申请家族
        MSG_S2C_FamilyApplicationRes,    //  申请家族
        MSG_S2C_RecvFamilyApplication,   //  收到申请家族
        MSG_C2S_ProcessFamilyApplication,       //  请求处理家族申请
        MSG_S2C_ProcessFamilyApplicationRes,    //  处理家族申请
        MSG_C2S_DeleteFamily,   //  请求删除
        MSG_S2C_DeleteFamilyRes,    //  删除家族

        MSG_C2S_GetFamilyMemberSuggestionList, //  收到可添加血亲名单
        MSG_S2C_GetFamilyMemberSuggestionListRes,   //  可添加血亲名单
        
        MSG_C2S_GetFamilyHeadFrame, //  请求家族头像框信息
        MSG_S2C_GetFamilyHeadFrameRes,  //  家族头像框信息

        #endregion

        #region 钓鱼相关协议
        /// <summary>
        /// Fish range: base 0x3500 (13568) with implicit numbering, holding sixteen request and
        /// reply pairs and one daily member. GetFish is 13569, the daily member 13599 and the batch
        /// pair 13600 and 13601.
        /// </summary>
        MSG_FISH_BEGIN  = 0x3500, //13568强制起点
        MSG_C2S_GetFish, //请求鱼信息
        MSG_S2C_GetFishRes, //请求是否存在返回
        MSG_C2S_FishHandbook, //请求鱼类图鉴领取
        MSG_S2C_FishHandbookRes, //请求鱼类图鉴领取返回
        MSG_C2S_StartFishing, //请求开始钓鱼
        MSG_S2C_StartFishingRes, //请求开始钓鱼返回
        MSG_C2S_EndFishing, //请求结束钓鱼
        MSG_S2C_EndFishingRes, //请求结束钓鱼返回
        MSG_C2S_ExtendAquarium, //请求鱼缸扩容
        MSG_S2C_ExtendAquariumRes, //请求鱼缸扩容返回
        MSG_C2S_IntoAquarium, //请求鱼放入鱼缸
        MSG_S2C_IntoAquariumRes, //请求鱼放入鱼缸返回
        MSG_C2S_SendFamily, //请求赠送血亲
        MSG_S2C_SendFamilyRes, //请求赠送血亲返回
        MSG_C2S_Recycle, //请求回收进度点
        MSG_S2C_RecycleRes, //请求回收进度点返回
        /// <summary>
        /// MSG_C2S_Exchange is 13585. Short names such as Exchange, Feed and Reward carry no
        /// feature word, and member names must be unique across the whole enum, so another group
        /// cannot declare the same short name.
        /// </summary>
        MSG_C2S_Exchange, //请求兑换海洋宝藏
        MSG_S2C_ExchangeRes, //请求兑换海洋宝藏返回
        MSG_C2S_DeleteAquarium, //请求删除鱼缸
        MSG_S2C_DeleteAquariumRes, //请求删除鱼缸返回
        MSG_C2S_Feed, //请求喂食
        MSG_S2C_FeedRes, //请求喂食返回
        MSG_C2S_Eat, //去除喂食
        MSG_S2C_EatRes, //去除喂食返回
        MSG_C2S_Reward, //鱼产出礼物
        MSG_S2C_RewardRes, //鱼产出礼物返回
        MSG_C2S_Visit, //进入鱼缸界面
        MSG_S2C_VisitRes, //进入鱼缸界面返回
        MSG_C2S_Collect, //收取或者丢弃一条鱼
        MSG_S2C_CollectRes, //收取或者丢弃一条鱼返回
        MSG_S2C_Daily, //每日更新
        MSG_C2S_RewardAll, //批量收取(弃用)
        MSG_S2C_RewardAllRes, //批量收取返回(弃用)
        #endregion

        #region 染色活动

        /// <summary>
        /// Dyeing range: base 13824 (0x3600). The first member is pinned to base plus one, 13825,
        /// and the rest count on implicitly to 13828.
        /// </summary>
        MSG_DISCOLOR_BEGIN          = 13824,
        MSG_C2S_Item_UpdateDiscolor = MSG_DISCOLOR_BEGIN + 1,     //染色
        MSG_S2C_Item_UpdateDiscolorRes,      //染色返回
        MSG_C2S_Item_GetDiscolorInfo,        //查看分享页信息
        MSG_S2C_Item_GetDiscolorInfoRes,     //查看分享页信息返回

        #endregion

        #region 家园消息

        /// <summary>
        /// Home range: the base is written as 13824+256, which is 14080 (0x3700), one 256-value
        /// block above the dyeing base. Members are implicit and run 14081 to 14221; several are
        /// declared on lines after comments and still take one value each in order.
        /// </summary>
        MSG_HOME_BEGIN              =13824+256,

        MSG_C2S_CheckHomeVisit      ,                   //  请求进入家园
        MSG_S2C_CheckHomeVisitRes   ,                   //  家园创建成功返回
        MSG_C2S_HomeLevelUp         ,                   //  请求家园等级
        MSG_S2C_HomeLevelUpRes      ,                   //  家园等级
        MSG_C2S_ChangeHomeVisit     ,                   //  请求修改访问权限
        MSG_S2C_ChangeHomeVisitRes  ,                   //  修改访问权限
        MSG_C2S_ChangeHomeName      ,                   //  请求修改家园名称
        MSG_S2C_ChangeHomeNameRes   ,                   //  修改家园名称
        MSG_C2S_ChangeHomeBuildingName,                 //  请求修改建筑名称
        MSG_S2C_ChangeHomeBuildingNameRes,              //  修改建筑名称
        MSG_C2S_ChangeHomeSpriteShow,                   //  请求修改座上客
        MSG_S2C_ChangeHomeSpriteShowRes,                //  修改座上客
        /// <summary>
        /// Values 14093 and 14094; the decoration pair after them is 14095 and 14096 and the plant
        /// pair 14097 and 14098.
        /// </summary>
        MSG_C2S_ChangeBuildType,                        //  切换建筑样式（弃用）
        MSG_S2C_ChangeBuildTypeRes,                     //  切换建筑样式（弃用）  
        //  装饰
        MSG_C2S_ChangeFurniture,                        // 修改装饰
        MSG_S2C_ChangeFurnitureRes,                     // 修改装饰

        //种植
        MSG_C2S_Plant,                                  //种植
        MSG_S2C_PlantRes,                               //返回种植

        /// <summary>
        /// One-click plant is 14099 and 14100, fertilize 14101 and 14102, and one-click fertilize
        /// 14103 and 14104; collect follows at 14105 and 14106 and one-click collect at 14107 and
        /// 14108.
        /// </summary>
        MSG_C2S_OneClick_Plant      ,                   //一键种植
        MSG_S2C_OneClick_PlantRes   ,                   //一键种植返回
        MSG_C2S_Fertilize           ,                   //施肥请求
        MSG_S2C_FertilizeRes        ,                   //施肥返回
        MSG_C2S_OneClick_Fertilize  ,                   //一键施肥
        MSG_S2C_OneClick_FertilizeRes,
        //收取结果
        MSG_C2S_CollectPlants       ,                   //收取植物
        MSG_S2C_CollectPlantsRes    ,                   //返回收取植物
        MSG_C2S_OneClick_Collect    ,                   //一键收取
        MSG_S2C_OneClick_CollectRes ,


        /// <summary>
        /// The visit members take 14109 to 14116 in four pairs, the visit info 14117 and 14118,
        /// then the daily and config updates 14119 and 14120.
        /// </summary>
        MSG_C2S_HomeVisit                      ,        //家园访问 点击家园访问按钮，请求访问指定南瓜面包的家园
        MSG_S2C_HomeVisitRes                   ,        //家园访问返回
        MSG_C2S_RoomVisit                      ,        //房间信息访问
        MSG_S2C_RoomVisitRes                   ,        //房间信息访问返回
        MSG_C2S_FeildVisit                     ,        //播种地访问
        MSG_S2C_FeildVisitRes                  ,        //播种地访问返回
        MSG_C2S_HelpFertilizer                 ,        //帮忙施肥
        MSG_S2C_HelpFertilizerRes              ,        //帮忙施肥返回

        MSG_C2S_GetHomeVisitInfo               ,        //获取打点信息
        MSG_S2C_GetHomeVisitInfoRes            ,        //获取打点信息返回

        MSG_S2C_UpdateDailyInfoRes             ,        //更新每日信息返回
        MSG_S2C_UpdateVisitInfoRes             ,        //更新配置信息返回

        /// <summary>
        /// The buy and sell pairs take 14121 to 14124, then five update members take 14125 to
        /// 14129.
        /// </summary>
        MSG_C2S_HomeBuyItems                   ,        //请求家园物品购买
        MSG_S2C_HomeBuyItemsRes                ,        //家园物品购买返回
        MSG_C2S_HomeSellItems                  ,        //请求家园物品出售
        MSG_S2C_HomeSellItemsRes               ,        //家园物品出售返回

        MSG_S2C_UpdateHomeName                 ,        //更新家园名称
        MSG_S2C_UpdateRoomVisit                ,        //更新房间访问
        MSG_S2C_UpdateRoomBuildStyle           ,        //更新房间装饰样式
        MSG_S2C_UpdateFurnitures               ,        //更新房间装饰物品
        MSG_S2C_UpdateFarmlands                ,        //更新农田种植信息

        /// <summary>
        /// The room members take 14130 to 14146. The dissolve request at 14134 has no reply, so the
        /// exit pair after it is 14135 and 14136; QuickEnterHomeRoomRes at 14144 is a reply with no
        /// request directly before it.
        /// </summary>
        MSG_C2S_CreateHomeRoom                 ,        //请求创建房间
        MSG_S2C_CreateHomeRoomRes              ,        //创建房间返回
        MSG_C2S_EnterHomeRoom                  ,        //请求进入房间
        MSG_S2C_EnterHomeRoomRes               ,        //进入房间返回
        MSG_C2S_DissHomeRoom                   ,        //请求解散房间(弃用)
        MSG_C2S_ExitHome                       ,        //请求退出
        MSG_S2C_ExitHomeRes                    ,        //请求退出返回
        MSG_C2S_GetHomeRoom                    ,        //请求房间列表
        MSG_S2C_GetHomeRoomRes                 ,        //请求房间列表返回
        MSG_C2S_HelpOneFertilizer              ,        //帮忙一键施肥
        MSG_S2C_HelpOneFertilizerRes           ,        //帮忙一键施肥返回
        MSG_C2S_DelCrops                       ,        //请求铲除所有死亡作物，然后创建废土
        MSG_S2C_DelCropsRes                    ,        //请求铲除所有死亡作物返回
        MSG_S2C_UpdateHomeLevel                ,        //更新家园等级
        MSG_S2C_QuickEnterHomeRoomRes          ,        //请求进入房间返回
        MSG_C2S_HomeVote                       ,        //投票
        MSG_S2C_HomeVoteRes                    ,        //投票返回

        /// <summary>
        /// The pet members take 14147 to 14158 in six pairs and the purchase members 14159 to
        /// 14162.
        /// </summary>
        MSG_C2S_HomePetBuy                     ,        //请求购买家园宠物
        MSG_S2C_HomePetBuyRes                  ,        //购买家园宠物返回
        MSG_C2S_ChangePetName                  ,        //请求修改宠物名字
        MSG_S2C_ChangePetNameRes               ,        //修改宠物名字返回
        MSG_C2S_ChangePetShow                  ,        //请求修改出战宠物
        MSG_S2C_ChangePetShowRes               ,        //修改出战宠物返回
        MSG_C2S_GetPetList                     ,        //请求获取家园宠物列表
        MSG_S2C_GetPetListRes                  ,        //获取家园宠物列表返回
        MSG_C2S_GetPetDropInfo                 ,        //请求获取宠物投放物信息
        MSG_S2C_GetPetDropInfoRes              ,        //获取宠物投放物信息返回
        MSG_C2S_PetDailyReward                 ,        //请求领取当前宠物每日领取信息
        MSG_S2C_PetDailyRewardRes              ,        //领取当前宠物每日领取信息返回

        MSG_C2S_GetHomePurchase                ,        //请求家园代购
        MSG_S2C_GetHomePurchaseRes             ,        //家园代购返回
        MSG_C2S_HomePurchaseShopItem           ,        //请求家园代购购买
        MSG_S2C_HomePurchaseShopItemRes        ,        //家园代购购买返回

        /// <summary>
        /// The order members take 14163 to 14179. The update member 14165 follows the info pair,
        /// the help-order pair 14168 and 14169 is followed by a broadcast at 14170, and the
        /// one-click help pair 14171 and 14172 by its broadcast at 14173.
        /// </summary>
        MSG_C2S_GetOrderInfo                   ,        //请求订单信息
        MSG_S2C_GetOrderInfoRes                ,        //订单信息返回
        MSG_S2C_UpdateOrderInfo                ,        //订单信息更新
        MSG_C2S_SubmitOrder                    ,        //请求提交订单
        MSG_S2C_SubmitOrderRes                 ,        //提交订单返回
        MSG_C2S_HelpOrder                      ,        //请求帮助提交订单
        MSG_S2C_HelpOrderRes                   ,        //帮助提交订单返回
        MSG_S2C_BroadcastHelpOrderRes          ,        //广播帮助提交订单
        MSG_C2S_HelpOneOrder                   ,        //请求一键帮助订单提交
        MSG_S2C_HelpOneOrderRes                ,        //一键帮助订单提交[返回]见MSG_S2C_BroadcastHelpOneOrderRes 
        MSG_S2C_BroadcastHelpOneOrderRes       ,        //广播帮助一键提交订单
        MSG_C2S_HelpSubmitOrder                ,        //请求帮助日常订单
        MSG_S2C_HelpSubmitOrderRes             ,        //帮助日常订单返回
        MSG_C2S_DeleteOrder                    ,        //请求删除日常订单
        MSG_S2C_DeleteOrderRes                 ,        //删除日常订单返回
        MSG_C2S_BuyOrderNumber                 ,        //请求购买订单序号
        MSG_S2C_BuyOrderNumberRes              ,        //购买订单序号返回

        /// <summary>
        /// The synthesize, help-list, home-list, water, one-click remove and one-click water pairs
        /// take 14180 to 14191, and the show-state pair 14192 and 14193 uses the same stem for both
        /// directions.
        /// </summary>
        MSG_C2S_HomeSynthesize                 ,        //请求家园合成
        MSG_S2C_HomeSynthesizeRes              ,        //家园合成返回
        MSG_C2S_GetHelpPlayerList              ,        //请求帮助玩家列表
        MSG_S2C_GetHelpPlayerListRes           ,        //帮助玩家列表返回
        MSG_C2S_GetHomePlayerList              ,        //请求访问玩家家园列表
        MSG_S2C_GetHomePlayerListRes           ,        //访问玩家家园列表返回
        MSG_C2S_WaterPlant                     ,        //请求洒水
        MSG_S2C_WaterPlantRes                  ,        //洒水返回
        MSG_C2S_OneClickDelCrops               ,        //请求一键铲除
        MSG_S2C_OneClickDelCropsRes            ,        //一键铲除返回
        MSG_C2S_OneClickWaterEvent             ,        //一键洒水
        MSG_S2C_OneClickWaterEventRes          ,        //一键洒水返回
        MSG_C2S_ChangeHomeShowState            ,        //改变家园对访客开放接口
        MSG_S2C_ChangeHomeShowState            ,        //改变家园对访客开放接口返回


        MSG_C2S_GetOtherOrderInfo              ,        //请求获取其他订单
        MSG_S2C_GetOtherOrderInfoRes           ,        //返回其他订单信息
        MSG_C2S_ChangeHomeType                 ,        //请求改变家园类型
        MSG_S2C_ChangeHomeTypeRes              ,        //请求改变家园类型返回

        MSG_C2S_GetHomeType                    ,        //请求家园类型
        MSG_S2C_GetHomeTypeRes                 ,        //家园类型返回
        MSG_C2S_CheckPetState                  ,        //请求检查宠物状态
        MSG_S2C_CheckPetStateRes               ,        //检查宠物状态返回
        MSG_C2S_GetMiniMapInfo                 ,        //请求小地图信息
        MSG_S2C_GetMiniMapInfoRes              ,        //小地图信息返回

        /// <summary>
        /// The minimap fog members 14204 to 14206 share one stem for a C2S request, its reply and
        /// an S2C member, so the three differ only by prefix and suffix; 14207 and 14208 are
        /// further S2C members.
        /// </summary>
        MSG_C2S_UpdateMiniMapInfo              ,        //请求更新小地图迷雾信息
        MSG_S2C_UpdateMiniMapInfoRes           ,        //更新小地图迷雾信息返回
        MSG_S2C_UpdateMiniMapInfo              ,        //更新小地图迷雾信息
        MSG_S2C_UnlockMinimapRegion            ,        //解锁小地图区域
        MSG_S2C_HomeAnnounce                   ,        //偶遇

        /// <summary>
        /// The help-point update is 14209, the info and reward pairs 14210 to 14213, and the
        /// help-water pairs 14214 to 14217.
        /// </summary>
        MSG_S2C_UpdateHelpPoint                ,        //更新看望积分
        MSG_C2S_GetHelpPointRewardInfo         ,        //获取看望积分信息
        MSG_S2C_GetHelpPointRewardInfoRes      ,        //返回获取看望积分信息
        MSG_C2S_GetHelpPointReward             ,        //请求领取看望积分奖励
        MSG_S2C_GetHelpPointRewardRes          ,        //返回领取看望积分奖励
        MSG_C2S_HelpWaterPlant                 ,        //帮忙浇水
        MSG_S2C_HelpWaterPlantRes              ,        //帮忙浇水返回
        MSG_C2S_OneClickHelpWaterEvent         ,        //一键帮忙浇水
        MSG_S2C_OneClickHelpWaterEventRes      ,        //一键帮忙浇水返回

        /// <summary>
        /// The load-finish request is 14218 and its broadcast 14219, and the pet-show update 14220.
        /// The magnificence member declared after the comment line is 14221, the last home value,
        /// leaving 14222 to 14335 unused before the PVP base.
        /// </summary>
        MSG_C2S_LoadFinish                     ,        // 客户端告知服务器加载完成
        MSG_S2C_BroadcastLoadFinish            ,        // 广播客户端加载完成

        MSG_S2C_UpdatePetShow                  ,        //更换宠物返回
        //炫美相关
        MSG_S2C_UpdateHomeMagnificence         ,        //通知家园分值刷新
        #endregion

        #region 互动消息
        /// <summary>
        /// PVP range: base 0x3800 (14336), every member an explicit offset from 1 to 54, giving
        /// 14337 to 14390. With explicit offsets a member can be moved without changing its number.
        /// </summary>
        MSG_PVP_BEGIN = 0x3800,//14336
        MSG_C2S_PVP_CreateTeam = MSG_PVP_BEGIN + 1, //请求创建队伍
        MSG_S2C_PVP_CreateTeamRes = MSG_PVP_BEGIN + 2,//创建队伍返回
        MSG_C2S_PVP_EnterTeam = MSG_PVP_BEGIN + 3,//请求加入队伍
        MSG_S2C_PVP_EnterTeamRes = MSG_PVP_BEGIN + 4,//加入队伍返回
        MSG_C2S_PVP_LeaveTeam = MSG_PVP_BEGIN + 5,//请求退出队伍
        MSG_S2C_PVP_LeaveTeamRes = MSG_PVP_BEGIN + 6,//退出队伍返回

        MSG_C2S_PVP_GetInviteeList = MSG_PVP_BEGIN + 7,//看可邀请列表
        MSG_S2C_PVP_GetInviteeListRes = MSG_PVP_BEGIN + 8,//看可邀请列表返回
        MSG_C2S_PVP_InvitePlayer = MSG_PVP_BEGIN + 9,//请求邀请
        MSG_S2C_PVP_InvitePlayerRes = MSG_PVP_BEGIN + 10,//邀请返回
        MSG_S2C_PVP_NotifyInvited = MSG_PVP_BEGIN + 11,//通知被邀请者被邀请

        MSG_C2S_PVP_StartMatch = MSG_PVP_BEGIN + 12,//请求开始匹配
        MSG_S2C_PVP_StartMatchRes = MSG_PVP_BEGIN + 13,//开始匹配返回
        MSG_C2S_PVP_CancelMatch = MSG_PVP_BEGIN + 14,//请求取消匹配
        MSG_S2C_PVP_CancelMatchRes = MSG_PVP_BEGIN + 15,//取消匹配返回

        MSG_S2C_PVP_NotifyTeam = MSG_PVP_BEGIN + 16,//通知玩家具体情况
        MSG_C2S_PVP_SelectMusic = MSG_PVP_BEGIN + 17,//请求选择音乐
        MSG_S2C_PVP_SelectMusicRes = MSG_PVP_BEGIN + 18,//选择音乐返回
        MSG_C2S_PVP_EnterRoom = MSG_PVP_BEGIN + 19,//请求进入房间
        MSG_S2C_PVP_EnterRoomRes = MSG_PVP_BEGIN + 20,//进入房间返回
        /// <summary>
        /// Offsets 21 and 22 (14357, 14358) use the Msg_ prefix, which C# treats as a different
        /// spelling from MSG_, so only lookups by name are affected.
        /// </summary>
        Msg_C2S_PVP_DissRoom = MSG_PVP_BEGIN + 21,  //解散房间时增加解散房间消息
        Msg_S2C_PVP_DissRoomRes = MSG_PVP_BEGIN + 22,  //解散房间时增加解散房间消息返回
        MSG_C2S_PVP_SyncRobotScore = MSG_PVP_BEGIN + 23,//查看机器人喝彩信息
        MSG_S2C_PVP_SyncRobotScoreRes = MSG_PVP_BEGIN + 24,//查看机器人喝彩信息返回
        MSG_S2C_PVP_Reward = MSG_PVP_BEGIN + 25,//服务器给客户端库拉奖励物

        //精灵类型对战
        MSG_C2S_PVP_Sprite_TeamList = MSG_PVP_BEGIN + 26,   //请求精灵同队的队伍信息
        MSG_S2C_PVP_Sprite_TeamListRes = MSG_PVP_BEGIN + 27,//请求精灵同队的队伍信息返回
        MSG_C2S_PVP_Sprite_CreateTeam = MSG_PVP_BEGIN + 28, //请求创建队伍
        MSG_S2C_PVP_Sprite_CreateTeamRes = MSG_PVP_BEGIN + 29,  //请求创建队伍返回
        MSG_C2S_PVP_Sprite_EnterTeam = MSG_PVP_BEGIN + 30,  //请求进入队伍
        MSG_S2C_PVP_Sprite_EnterTeamRes = MSG_PVP_BEGIN + 31,   //请求进入队伍返回
        MSG_C2S_PVP_Sprite_QuickTeam = MSG_PVP_BEGIN + 32,  //请求快速组队
        MSG_S2C_PVP_Sprite_QuickTeamRes = MSG_PVP_BEGIN + 33,   //请求快速组队返回
        MSG_C2S_PVP_Sprite_QuitTeam = MSG_PVP_BEGIN + 34,   //请求退出队伍
        MSG_S2C_PVP_Sprite_QuitTeamRes = MSG_PVP_BEGIN + 35,    //请求退出队伍返回
        MSG_C2S_PVP_Sprite_ChangeState = MSG_PVP_BEGIN + 36,    //请求更改准备状态
        MSG_S2C_PVP_Sprite_ChangeStateRes = MSG_PVP_BEGIN + 37, //请求更改准备状态返回
        MSG_C2S_PVP_Sprite_ChangePreset = MSG_PVP_BEGIN + 38,   //请求更改预置信息
        MSG_S2C_PVP_Sprite_ChangePresetRes = MSG_PVP_BEGIN + 39,    //请求更改预置信息返回
        MSG_C2S_PVP_Sprite_ChangeTeam = MSG_PVP_BEGIN + 40, //请求更改难度
        MSG_S2C_PVP_Sprite_ChangeTeamRes = MSG_PVP_BEGIN + 41,  //请求更改难度返回
        MSG_C2S_PVP_Sprite_GetInviteeList = MSG_PVP_BEGIN + 42, //请求邀请列表
        MSG_S2C_PVP_Sprite_GetInviteeListRes = MSG_PVP_BEGIN + 43,  //请求邀请列表返回
        MSG_C2S_PVP_Sprite_InvitePlayer = MSG_PVP_BEGIN + 44,   //邀请玩家
        MSG_S2C_PVP_Sprite_InvitePlayerRes = MSG_PVP_BEGIN + 45,    //邀请玩家返回
        MSG_S2C_PVP_Sprite_NotifyInvited = MSG_PVP_BEGIN + 46,  //通知没超时的被邀请者
        MSG_C2S_PVP_Sprite_Start = MSG_PVP_BEGIN + 47,  //探讨开始
        MSG_S2C_PVP_Sprite_StartRes = MSG_PVP_BEGIN + 48,   //探讨开始返回
        MSG_S2C_PVP_Sprite_NotifyTeam = MSG_PVP_BEGIN + 49, //通知玩家队长开始
        MSG_C2S_PVP_Sprite_DissTeam = MSG_PVP_BEGIN + 50,   //解散队伍
        MSG_S2C_PVP_Sprite_DissRoomRes = MSG_PVP_BEGIN + 51,    //解散队伍返回
        MSG_S2C_PVP_Sprite_Reward = MSG_PVP_BEGIN + 52, //游戏结束返回奖励

        /// <summary>
        /// Offsets 53 and 54 (14389, 14390) are the highest PVP values, and 14391 to 14591 are
        /// unused before the hot-update base at 0x3900.
        /// </summary>
        MSG_C2S_PVP_Sprite_GetRoleSprite = MSG_PVP_BEGIN + 53,//获取角色精灵
        MSG_S2C_PVP_Sprite_GetRoleSpriteRes = MSG_PVP_BEGIN + 54,
        #endregion

        #region PVP的服务器的协议

        /// <summary>
        /// PVP server range: base 0x8000 (32768), explicit offsets 1 to 52, giving 32769 to 32820.
        /// It is the only range with the top bit of the 16-bit value set, so an unchecked
        /// conversion of 32769 to short gives -32767.
        /// </summary>
        MSG_PVP_SERVER_BEGIN = 0x8000,//32768
        /// <summary>
        /// Offset 1 gives 32769 and offset 2 gives 32770. This range uses C2P and P2C prefixes
        /// where the other ranges use C2S and S2C.
        /// </summary>
        MSG_C2P_PVP_GameLogin = MSG_PVP_SERVER_BEGIN + 1,//请求进入游戏 32769
        MSG_P2C_PVP_GameLoginRes = MSG_PVP_SERVER_BEGIN + 2,//进入游戏返回32770
        MSG_C2P_PVP_SyncRobot = MSG_PVP_SERVER_BEGIN + 3,//同步机器人由客户端发给前置服务器
        MSG_P2C_PVP_SyncRobot = MSG_PVP_SERVER_BEGIN + 4,//同步机器人 前置服务器告诉其他玩家
        MSG_C2P_PVP_SyncRoundScore = MSG_PVP_SERVER_BEGIN + 5,//同步玩家分数
        MSG_P2C_PVP_SyncRoundScore = MSG_PVP_SERVER_BEGIN + 6,//同步玩家分数返回
        MSG_P2C_PVP_GameFinish = MSG_PVP_SERVER_BEGIN + 7,//判定玩家游戏结束时，由前置服务器的逻辑返回
        MSG_P2C_PVP_StartGame = MSG_PVP_SERVER_BEGIN + 8,//向玩家发送 选择背景音乐的消息
        MSG_C2P_PVP_WaitToStart = MSG_PVP_SERVER_BEGIN + 9,//玩家准备完毕
        MSG_P2C_PVP_StartToDancing = MSG_PVP_SERVER_BEGIN + 10,//发送玩家游戏过程 
        MSG_C2P_PVP_WaitToEnd = MSG_PVP_SERVER_BEGIN + 11,//玩家发送过程得分
        /// <summary>
        /// The ping request and reply are offsets 12 and 13 (32780, 32781), separate from
        /// MSG_SYSTEM_Ping (3).
        /// </summary>
        MSG_C2P_PVP_Ping = MSG_PVP_SERVER_BEGIN + 12,//开始PING
        MSG_P2C_PVP_Ping = MSG_PVP_SERVER_BEGIN + 13,//开PING返回

        //PVP 精灵类型服务器的 协议
        MSG_C2P_PVP_Sprite_GameLogin = MSG_PVP_SERVER_BEGIN + 14,//请求进入游戏
        MSG_P2C_PVP_Sprite_GameLoginRes = MSG_PVP_SERVER_BEGIN + 15,//请求进入游戏返回
        MSG_P2C_PVP_Sprite_StartGame = MSG_PVP_SERVER_BEGIN + 16,//开始游戏
        MSG_C2P_PVP_Sprite_WaitToStart = MSG_PVP_SERVER_BEGIN + 17, //客户端开始了的客户端推送
        MSG_P2C_PVP_Sprite_StartToBattle = MSG_PVP_SERVER_BEGIN + 18,   //准备完成通知服务器进入退化
        MSG_C2P_PVP_Sprite_SkillAtc = MSG_PVP_SERVER_BEGIN + 19,//技能结果
        MSG_C2P_PVP_Sprite_Reborn = MSG_PVP_SERVER_BEGIN + 20,  //玩家重生
        MSG_P2C_PVP_Sprite_RebornRes = MSG_PVP_SERVER_BEGIN + 21,   //玩家重生返回
        MSG_C2P_PVP_Sprite_BossShowTimeQTE = MSG_PVP_SERVER_BEGIN + 22, //bossshow同步到服务器
        MSG_C2P_PVP_Sprite_RoleShowTimeStart = MSG_PVP_SERVER_BEGIN + 23,   //客户端rolescoreshowtime就绪，发送消息
        MSG_P2C_PVP_Sprite_RoleShowTimeStartRes = MSG_PVP_SERVER_BEGIN + 24,    //客户端主角score时间就绪消息返回
        MSG_C2P_PVP_Sprite_RoleShowTimeAttack = MSG_PVP_SERVER_BEGIN + 25,  //rolescoretime打击攻击点
        MSG_C2P_PVP_Sprite_SetGameSpeed = MSG_PVP_SERVER_BEGIN + 26,    //设置游戏速度加速
        MSG_P2C_PVP_Sprite_SetGameSpeedRes = MSG_PVP_SERVER_BEGIN + 27, //设置加速返回
        MSG_C2P_PVP_Sprite_AutoGame = MSG_PVP_SERVER_BEGIN + 28,  //设置自动游戏
        MSG_P2C_PVP_Sprite_AutoGameRes = MSG_PVP_SERVER_BEGIN + 29,   //设置自动游戏返回
        MSG_C2P_PVP_Sprite_RoleShowTimeLongAtk = MSG_PVP_SERVER_BEGIN + 30, //长音短休音的qte判定
        MSG_P2C_PVP_Sprite_SyncWarRankNpc = MSG_PVP_SERVER_BEGIN + 31,  //服务器给客户端广播npc信息
        MSG_P2C_PVP_Sprite_SyncWarRank = MSG_PVP_SERVER_BEGIN + 32, //推送新战败状态信息到客户端
        MSG_P2C_PVP_Sprite_SyncSyncTeamRole = MSG_PVP_SERVER_BEGIN + 33,    //服务器向客户端推送队伍信息
        MSG_P2C_PVP_Sprite_SyncDelBuff = MSG_PVP_SERVER_BEGIN + 34, //推送删除bufff
        MSG_P2C_PVP_Sprite_SyncAddBuff = MSG_PVP_SERVER_BEGIN + 35, //推送增加bufff
        MSG_P2C_PVP_Sprite_SyncBossShowTimeStart = MSG_PVP_SERVER_BEGIN + 36,   //推送服务器进入boss_showtime
        MSG_P2C_PVP_Sprite_SyncRoleShowTimeEnd = MSG_PVP_SERVER_BEGIN + 37, //推送服务器结束rolescoretime
        MSG_P2C_PVP_Sprite_SyncSetGameSpeed = MSG_PVP_SERVER_BEGIN + 38,    //推送服务器游戏加速
        MSG_P2C_PVP_Sprite_SyncAutoGame = MSG_PVP_SERVER_BEGIN + 39,    //推送服务器自动战斗
        MSG_P2C_PVP_Sprite_SyncGameEnd = MSG_PVP_SERVER_BEGIN + 40, //推送服务器发消息，告诉客户端游戏结束
        MSG_C2P_PVP_Sprite_WaitToEnd = MSG_PVP_SERVER_BEGIN + 41,   //客户端个人判定大结束时推送
        MSG_P2C_PVP_Sprite_GameFinish = MSG_PVP_SERVER_BEGIN + 42,  //个人判定结果
        MSG_C2P_PVP_Sprite_ExitGame = MSG_PVP_SERVER_BEGIN + 43,    //发送exitgame推送
        MSG_P2C_PVP_Sprite_SyncExitGame = MSG_PVP_SERVER_BEGIN + 44,    //服务器推送玩家退出
        MSG_P2C_PVP_Sprite_SyncAutoGameShowtimeStart = MSG_PVP_SERVER_BEGIN + 45,   //推送服务器要进入showtime
        MSG_P2C_PVP_Sprite_SyncBossShowTimeEnd = MSG_PVP_SERVER_BEGIN + 46, //推送服务器结束show_time进入战斗
        MSG_P2C_PVP_Sprite_SyncRoleReplyBlood = MSG_PVP_SERVER_BEGIN + 47,  //推送服务器主角加血
        MSG_P2C_PVP_Sprite_SyncAssistSkill = MSG_PVP_SERVER_BEGIN + 48, //推送服务器辅助技能
        MSG_P2C_PVP_Sprite_SyncBossReplayBlood = MSG_PVP_SERVER_BEGIN + 49, //推送服务器boss恢复生命值
        MSG_P2C_PVP_Sprite_SyncBossMpChange = MSG_PVP_SERVER_BEGIN + 50,    //推送服务器boss怒气值
        MSG_P2C_PVP_Sprite_SyncRoleDoSkillAtk = MSG_PVP_SERVER_BEGIN + 51,  //推送服务器发动技能的结果
        MSG_P2C_PVP_Sprite_SyncStartAtk = MSG_PVP_SERVER_BEGIN + 52,    //推送服务器通知角色受到
        #endregion

        #region Anti类型的消息

        /// <summary>
        /// Anti range: base 512 (0x200), declared near the end of the source though it lies
        /// numerically between the account range (256 to 270) and the chat range (768 to 802); its
        /// single member is 513.
        /// </summary>
        MSG_Anti_SERVER_BEGIN = 512,
        GameMsg_Server_AntiIndulgence = MSG_Anti_SERVER_BEGIN + 1,

        #endregion

        #region 热更消息
        /// <summary>
        /// Hot-update range: base 0x3900 (14592), six implicit members at 14593 to 14598: an S2C
        /// member, two request and reply pairs, and a final S2C member at 14598 with no request
        /// before it.
        /// </summary>
        MSG_HOTRENEWAL_BEGIN        = 0x3900,
        MSG_S2C_PushPineutsShopInfo, // 推送皮皮果商店信息
        MSG_C2S_RefreshPineutsShopInfo, // 请求皮皮果商店刷新信息
        MSG_S2C_RefreshPineutsShopInfoRes, // 返回皮皮果商店刷新信息
        MSG_C2S_FirstOpenPinenutsShop, // 请求设置中点击皮皮果商店图标的记录
        MSG_S2C_FirstOpenPinenutsShopRes, // 返回设置中点击皮皮果商店的记录
        MSG_S2C_BuyPinenutsShopGiftRes, // 返回购买皮皮果商店礼包
        #endregion

        #region 对外活动消息
        /// <summary>
        /// Dance-party range: base 0x3a00 (14848) with implicit numbering; its 45 members run 14849
        /// to 14893 with no blank lines between them.
        /// </summary>
        MSG_DANCEPARTY_BEGIN                = 0x3a00,

        MSG_C2S_DanceParty_Status,                  //  请求多频道舞会状态
        MSG_S2C_DanceParty_StatusRes,               //  返回多频道舞会状态
        MSG_C2S_DanceParty_Info,                    //  请求多频道舞会界面
        MSG_S2C_DanceParty_InfoRes,                 //  返回多频道舞会界面
        MSG_C2S_DanceParty_EnterWait,               //  请求进入预备场
        MSG_S2C_DanceParty_EnterWaitRes,            //  返回进入预备场
        MSG_C2S_DanceParty_QuitWait,                //  请求撤销预备场
        MSG_S2C_DanceParty_QuitWaitRes,             //  返回撤销预备场
        MSG_C2S_DanceParty_TeamInviteList,          //  请求可同队邀请名单
        MSG_S2C_DanceParty_TeamInviteListRes,       //  返回可同队邀请名单
        /// <summary>
        /// The team-invite request is 14859, its reply 14860 and notice 14861, then the accept pair
        /// 14862 and 14863 and the team-info member 14864.
        /// </summary>
        MSG_C2S_DanceParty_TeamInvite,              //  请求同队邀请
        MSG_S2C_DanceParty_TeamInviteRes,           //  返回同队邀请
        MSG_S2C_DanceParty_NotifyTeamInvite,        //  接收同队邀请
        MSG_C2S_DanceParty_AcceptTeamInvite,        //  请求答复同队邀请
        MSG_S2C_DanceParty_AcceptTeamInviteRes,     //  返回答复同队邀请
        MSG_S2C_DanceParty_NotifyTeamInfo,          //  收到队伍信息     
        MSG_C2S_DanceParty_TeamReady,               //  请求队伍准备
        MSG_S2C_DanceParty_TeamReadyRes,            //  返回队伍准备
        MSG_C2S_DanceParty_TeamLobby,               //  请求创建中场英雄队伍
        MSG_S2C_DanceParty_TeamLobbyRes,            //  返回创建中场英雄队伍
        MSG_C2S_DanceParty_LobbyInvite,             //  请求中场邀请
        MSG_S2C_DanceParty_LobbyInviteRes,          //  返回中场邀请
        MSG_S2C_DanceParty_NotifyLobbyInvite,       //  收到中场邀请
        /// <summary>
        /// The dance invitation takes six ids, 14872 to 14877: request, reply, notice, answer
        /// request, answer reply and answer notice.
        /// </summary>
        MSG_C2S_DanceParty_DanceInvite,             //  请求舞场邀请
        MSG_S2C_DanceParty_DanceInviteRes,          //  返回舞场邀请
        MSG_S2C_DanceParty_NotifyDanceInvite,       //  收到舞场邀请
        MSG_C2S_DanceParty_ReplyDanceInvite,        //  请求答复舞场邀请
        MSG_S2C_DanceParty_ReplyDanceInviteRes,     //  返回答复舞场邀请
        MSG_S2C_DanceParty_NotifyReplyDanceInvite,  //  收到舞场邀请反馈
        MSG_C2S_DanceParty_ChangeArea,              //  请求切换区域
        MSG_S2C_DanceParty_ChangeAreaRes,           //  返回切换区域
        MSG_S2C_DanceParty_NotifyChangeArea,        //  收到切换区域通知
        MSG_C2S_DanceParty_SelectMusic,             //  请求选择乐曲
        MSG_S2C_DanceParty_SelectMusicRes,          //  返回选择乐曲
        MSG_S2C_DanceParty_NotifyDanceTeam,         //  舞场压入队伍
        MSG_C2S_DanceParty_GiftReward,              //  请求领取礼包寻宝
        MSG_S2C_DanceParty_GiftRewardRes,           //  返回领取礼包寻宝
        MSG_C2S_DanceParty_Rank,                    //  请求本局排行榜
        MSG_S2C_DanceParty_RankRes,                 //  返回本局排行榜
        MSG_C2S_DanceParty_NpcScore,                //  请求课程小气泡消息
        MSG_S2C_DanceParty_NpcScoreRes,             //  返回课程小气泡消息
        MSG_C2S_DanceParty_Record,                  //  请求投影仪消息
        MSG_S2C_DanceParty_RecordRes,               //  返回投影仪消息
        /// <summary>
        /// The last two members, 14892 and 14893, are a C2S member and an S2C member with different
        /// stems.
        /// </summary>
        MSG_C2S_DanceParty_DancePowerChange,        //  请求舞力变动
        MSG_S2C_DanceParty_DancePowerState,         //  请求舞力状态
        #endregion
        #region 师徒消息
        /*
       *          师徒
       */
        MSG_MASTER_BEGIN           = 0x3B00,
        /// <summary>
        /// Master range: base 0x3B00 (15104), explicit offsets 1 to 75, giving 15105 to 15179. Each
        /// value is written out, so the blank lines and grouping here are only layout.
        /// </summary>
        MSG_C2S_Master_Info        =  MSG_MASTER_BEGIN + 1,   // 请求查看师门信息
        MSG_S2C_Master_InfoRes     =  MSG_MASTER_BEGIN + 2,   // 返回查看师门信息
        MSG_C2S_Master_Create      =  MSG_MASTER_BEGIN + 3,   // 请求创建师门   
        MSG_S2C_Master_CreateRes   =  MSG_MASTER_BEGIN + 4,   // 返回创建师门   
        MSG_C2S_Master_ChangeInfo  =  MSG_MASTER_BEGIN + 5,   // 请求修改师门     
        MSG_S2C_Master_ChangeInfoRes  =  MSG_MASTER_BEGIN + 6,   // 返回修改师门         
        MSG_C2S_Master_SetCityInfo =  MSG_MASTER_BEGIN + 7,   // 请求设置所在城市     
        MSG_S2C_Master_SetCityInfoRes = MSG_MASTER_BEGIN + 8,   // 返回设置所在城市      
        /// <summary>
        /// Offsets 9 to 11 (15113 to 15115) are S2C sync members with no requests.
        /// </summary>
        MSG_S2C_Master_SyncMasterBaseInfo = MSG_MASTER_BEGIN + 9,   // 同步师门信息(打包)     
        MSG_S2C_Master_SyncInfo           = MSG_MASTER_BEGIN + 10,   // 同步师门信息        
        MSG_S2C_Master_SyncMemberInfo     = MSG_MASTER_BEGIN + 11,   // 同步成员信息      
       
        MSG_C2S_Master_List         = MSG_MASTER_BEGIN + 12,   // 请求师门列表     
        MSG_S2C_Master_ListRes      = MSG_MASTER_BEGIN + 13,   // 返回师门列表         
        MSG_C2S_Master_InviteList   = MSG_MASTER_BEGIN + 14,   // 请求师门邀请列表      
        MSG_S2C_Master_InviteListRes= MSG_MASTER_BEGIN + 15,   // 返回师门邀请列表                 
        /// <summary>
        /// Offset 16 (15120) is a dismiss notice declared before the dismiss request at 17 (15121),
        /// so in this block a notice can sit numerically before its request.
        /// </summary>
        MSG_S2C_Master_NotifyDismiss= MSG_MASTER_BEGIN + 16,   // 通知解散                      
        MSG_C2S_Master_Dismiss      = MSG_MASTER_BEGIN + 17,   // 请求解散    
        MSG_S2C_Master_DismissRes   = MSG_MASTER_BEGIN + 18,   // 返回解散      
        MSG_C2S_Master_Exit         = MSG_MASTER_BEGIN + 19,   // 请求退出      
        MSG_S2C_Master_ExitRes      = MSG_MASTER_BEGIN + 20,   // 返回解散
        MSG_C2S_Master_Fire         = MSG_MASTER_BEGIN + 21,   // 请求踢人 
        MSG_S2C_Master_FireRes      = MSG_MASTER_BEGIN + 22,   // 返回踢人  
        MSG_C2S_Master_Search      = MSG_MASTER_BEGIN + 23,   // 请求搜索   
        MSG_S2C_Master_SearchRes   = MSG_MASTER_BEGIN + 24,   // 返回搜索
        MSG_C2S_Master_Apply        = MSG_MASTER_BEGIN + 25,   // 请求申请    
        MSG_S2C_Master_ApplyRes     = MSG_MASTER_BEGIN + 26,   // 返回申请 
        MSG_C2S_Master_ReplyApply   = MSG_MASTER_BEGIN + 27,   // 回应申请   
        MSG_S2C_Master_ReplyApplyRes= MSG_MASTER_BEGIN + 28,   // 返回申请

        /// <summary>
        /// Offsets 29 to 33 (15133 to 15137) are five consecutive S2C members with no requests.
        /// </summary>
        MSG_S2C_Master_NotifyApply  = MSG_MASTER_BEGIN + 29,   // 通知申请
        MSG_S2C_Master_NotifyApplyInvalid = MSG_MASTER_BEGIN + 30,   // 申请失效
        MSG_S2C_Master_NotifyCancelApply   = MSG_MASTER_BEGIN + 31,   //通知玩家某玩家取消申请
        MSG_S2C_Master_NotifyMemberIn      = MSG_MASTER_BEGIN + 32,   // 通知成员进入
        MSG_S2C_Master_NotifyChangeName    = MSG_MASTER_BEGIN + 33,   // 通知改名
         
        MSG_C2S_Master_GetPromotePlayerInfo = MSG_MASTER_BEGIN + 34, //    请求获取得可以提拔的名单
        MSG_S2C_Master_GetPromotePlayerInfoRes = MSG_MASTER_BEGIN + 35, //    返回可以提拔的名单

        MSG_C2S_Master_GetMasterMailInfo = MSG_MASTER_BEGIN + 36, //    请求获取师门邮件信息
        MSG_S2C_Master_GetMasterMailInfoRes = MSG_MASTER_BEGIN + 37, //    返回师门邮件信息

        MSG_C2S_Master_GetMasterMailReward = MSG_MASTER_BEGIN + 38, //    请求领取师门邮件奖励
        MSG_S2C_Master_GetMasterMailRewardRes = MSG_MASTER_BEGIN + 39, //    返回领取师门邮件奖励 

        MSG_C2S_Master_Apprentice      = MSG_MASTER_BEGIN + 40, //    请求收徒
        MSG_S2C_Master_ApprenticeRes   = MSG_MASTER_BEGIN + 41, //    收徒返回

        MSG_S2C_Master_NotifyBeInvited = MSG_MASTER_BEGIN + 42, //    通知被邀请
        MSG_C2S_Master_ReplyApprentice = MSG_MASTER_BEGIN + 43, //    邀请回复
        MSG_S2C_Master_ReplyApprenticeRes = MSG_MASTER_BEGIN + 44, //    邀请回复返回
        MSG_S2C_Master_NotifyApprentInvalid = MSG_MASTER_BEGIN + 45, //    邀请失效

        MSG_C2S_Master_SendMemberExp     = MSG_MASTER_BEGIN + 46, //    请求分贡献
        MSG_S2C_Master_SendMemberExpRes  = MSG_MASTER_BEGIN + 47, //    请求分贡献返回

        MSG_C2S_Master_BeLike            = MSG_MASTER_BEGIN + 48, //    请求点赞
        MSG_S2C_Master_BeLikeRes         = MSG_MASTER_BEGIN + 49, //    请求点赞返回

        MSG_C2S_Master_SendGift          = MSG_MASTER_BEGIN + 50, //    请求赠送师门礼物
        MSG_S2C_Master_SendGiftRes       = MSG_MASTER_BEGIN + 51, //    请求赠送师门礼物返回

        /// <summary>
        /// Offset 52 (15156), an S2C member with no request.
        /// </summary>
        MSG_S2C_Master_NotifyGiftInvalid = MSG_MASTER_BEGIN + 52,  // 通知弟子礼物失效(弟子连续3天没有登陆)

        MSG_C2S_Master_CheckIn           = MSG_MASTER_BEGIN + 53, //    请求师门签到
        MSG_S2C_Master_CheckInRes        = MSG_MASTER_BEGIN + 54, //    师门签到返回

        MSG_C2S_Master_SetTag            = MSG_MASTER_BEGIN + 55, //    请求师门设置备注
        MSG_S2C_Master_SetTagRes         = MSG_MASTER_BEGIN + 56, //    师门设置备注返回

        MSG_C2S_Master_Promote          = MSG_MASTER_BEGIN + 57, //    请求升级
        MSG_S2C_Master_PromoteRes       = MSG_MASTER_BEGIN + 58, //    请求升级返回

        MSG_C2S_Master_GetPromoteReward     = MSG_MASTER_BEGIN + 59, //    请求领取提升奖励
        MSG_S2C_Master_GetPromoteRewardRes  = MSG_MASTER_BEGIN + 60, //    请求领取提升奖励返回

        MSG_C2S_Master_GetMasterPromoteReward = MSG_MASTER_BEGIN + 61, //    请求领取师门提升奖励=
        MSG_S2C_Master_GetMasterPromoteRewardRes = MSG_MASTER_BEGIN + 62, //    请求领取师门提升奖励=返回

        MSG_C2S_Master_GetAccumuActiveReward = MSG_MASTER_BEGIN + 63, // 请求领取每日师徒活跃奖励
        MSG_S2C_Master_GetAccumuActiveRewardRes = MSG_MASTER_BEGIN + 64,  // 请求领取每日师徒活跃奖励返回

        MSG_C2S_Master_GetReputationReward = MSG_MASTER_BEGIN + 65,  // 请求领取声望奖励
        MSG_S2C_Master_GetReputationRewardRes =MSG_MASTER_BEGIN + 66,  // 请求领取声望奖励返回

        MSG_C2S_Master_GetBondReward = MSG_MASTER_BEGIN + 67,  // 请求领取师徒情谊奖励
        MSG_S2C_Master_GetBondRewardRes = MSG_MASTER_BEGIN + 68,  // 请求领取师徒情谊奖励返回

        /// <summary>
        /// Offsets 69 and 70 (15173, 15174) are an S2C member and an S2G member. The member-limit
        /// pair follows at 71 and 72, and three S2C members end the range at 73 to 75 (15177 to
        /// 15179).
        /// </summary>
        MSG_S2C_Master_NotifyMasterConsume=MSG_MASTER_BEGIN + 69,   // 推送师门日常消费
        MSG_S2G_Master_UpdateMasterConsume=MSG_MASTER_BEGIN + 70,   // 更新师门消费

        MSG_C2S_Master_AddMemeberLimit = MSG_MASTER_BEGIN + 71,  // 请求购买师门人数
        MSG_S2C_Master_AddMemeberLimitRes = MSG_MASTER_BEGIN + 72,  // 请求购买师门人数返回

        MSG_S2C_Master_NotifyMemberPromote= MSG_MASTER_BEGIN + 73,   // 推送成员信息

        MSG_S2C_Master_NotifyMemberOut = MSG_MASTER_BEGIN + 74, //    通知成员退出

        MSG_S2C_Master_NotifyReceiveGift = MSG_MASTER_BEGIN + 75, //    通知领取了礼物

        #endregion

        #region 梦幻小岛消息
        /// <summary>
        /// Dream-island range: base 0x3c00 (15360) with implicit numbering. The numbers written at
        /// the end of each member's line count up from 15361 and match the implicit values, ending
        /// at 15461; the compiler does not check them, so an inserted member would leave every
        /// later written number off by one.
        /// </summary>
        MSG_DREAMISLAND_BEGIN                = 0x3c00, //60

        MSG_C2S_DreamIsland_GetIdleInviteList,                  // 请求自由邀请对象        15361
        MSG_S2C_DreamIsland_GetIdleInviteListRes,               // 返回自由邀请对象       15362
        MSG_C2S_DreamIsland_RoomInvite,                         // 请求舞间邀请       15363
        MSG_S2C_DreamIsland_RoomInviteRes,                      // 返回舞间邀请      15364
        MSG_C2S_DreamIsland_EnterRoom,                          // 请求进入房间      15365
        MSG_C2S_DreamIsland_QuickEnterRoom,                     // 请求快速进入房间   15366
        MSG_C2S_DreamIsland_QuitRoom,                           // 请求退出房间      15367
        MSG_C2S_DreamIsland_InvitePlayer,                       // 请求邀请玩家      15368
        MSG_S2C_DreamIsland_InvitePlayerRes,                    // 返回邀请玩家      15369
        MSG_C2S_DreamIsland_RespondInvite,                      // 请求响应邀请      15370
        MSG_S2C_DreamIsland_RespondInviteRes,                   // 返回响应邀请      15371
        /// <summary>
        /// Value 15372, a C2S request whose reply at 15373 carries an S2S prefix; the tab
        /// indentation on these lines does not affect numbering.
        /// </summary>
        MSG_C2S_DreamIsland_CancelPullHands,					// 请求停止拉手   	15372
        MSG_S2S_DreamIsland_CancelPullHandsRes,    				// 返回停止拉手队伍	15373
        MSG_C2S_DreamIsland_ChangeState,                        // 请求改变玩家舞伴状态   15374
        MSG_S2C_DreamIsland_ChangeStateRes,                     // 返回改变玩家舞伴状态   15375
        MSG_C2S_DreamIsland_PerformMusic,                       // 请求演奏乐器       15376
        MSG_S2C_DreamIsland_PerformMusicRes,                    // 返回演奏乐器      15377
        MSG_C2S_DreamIsland_SayHello,                           // 请求招呼玩家       15378
        MSG_S2C_DreamIsland_SayHelloRes,                        // 返回招呼玩家      15379
        MSG_C2S_DreamIsland_SwitchKowtowState,                  // 请求切换拜佛     15380
        MSG_S2C_DreamIsland_SwitchKowtowStateRes,               // 返回切换拜佛     15381
        MSG_C2S_DreamIsland_BegReward,                          // 请求乞讨奖励      15382
        MSG_S2C_DreamIsland_BegRewardRes,                       // 返回乞讨奖励      15383
        /// <summary>
        /// Values 15384 to 15394 are eleven S2C members with no requests between them.
        /// </summary>
        MSG_S2C_DreamIsland_NotifyRoomInvite,                   // 收到舞间邀请      15384
        MSG_S2C_DreamIsland_NotifyInvited,                      // 收到邀请       15385
        MSG_S2C_DreamIsland_NotifyRespondInvited,               // 收到的响应邀请     15386
        MSG_S2C_DreamIsland_NotifyRoomPlayerInfo,               // 房间玩家信息推送     15387
        MSG_S2C_DreamIsland_NotifySayHello,                     // 招呼提醒       15388
        MSG_S2C_DreamIsland_NotifyPullHands,                    // 拉手提醒       15389
        MSG_S2C_DreamIsland_NotifyStateChange,                  // 舞伴状态更改      15390
        MSG_S2C_DreamIsland_NotifyPerformMusic,                 // 演奏乐器提醒      15391
        MSG_S2C_DreamIsland_NotifySwitchKowtowState,            // 切换拜佛状态提醒    15392
        MSG_S2C_DreamIsland_NotifyBegReward,                    // 乞讨奖励提醒      15393
        MSG_S2C_DreamIsland_NotifyBegToAll,                     // 乞讨全岛提醒      15394
        /// <summary>
        /// The bite game takes 15395 to 15406. BiteNext (15403) is followed by BiteInfo (15404) and
        /// BiteFinish (15405) rather than a Res member, and BiteExit (15406) has no reply.
        /// </summary>
        MSG_C2S_DreamIsland_BiteStart,                          // 请求开始互动      15395
        MSG_S2C_DreamIsland_BiteStartRes,                       // 返回开始互动      15396
        MSG_C2S_DreamIsland_BiteRotate,                         // 请求转动杯子       15397
        MSG_S2C_DreamIsland_BiterRotateRes,                     // 返回转动杯子       15398
        MSG_C2S_DreamIsland_BiteSelect,                         // 请求选择杯子       15399
        MSG_S2C_DreamIsland_BiteSelectRes,                      // 返回选择杯子       15400
        MSG_C2S_DreamIsland_BiteEnsure,                         // 请求确认选择杯子      15401
        MSG_S2C_DreamIsland_BiteEnsureRes,                      // 返回确认选择杯子      15402
        MSG_C2S_DreamIsland_BiteNext,                           // 请求进入下一回合     15403
        MSG_S2C_DreamIsland_BiteInfo,                           // 返回下一回合信息     15404
        MSG_S2C_DreamIsland_BiteFinish,                         // 下一回合结束     15405
        MSG_C2S_DreamIsland_BiteExit,                           // 退出咬一口  15406
        /// <summary>
        /// Value 15407, a reply with no request of the same stem before it; the link members then
        /// run 15408 to 15417 in five pairs.
        /// </summary>
        MSG_S2C_DreamIsland_LinkInviteRes,                      // 返回牵手邀请 15407
        MSG_C2S_DreamIsland_LinkStart,                          // 请求开始爱心 15408
        MSG_S2C_DreamIsland_LinkStartRes,                       // 返回开始爱心 15409
        MSG_C2S_DreamIsland_LinkOpen,                           // 请求一人打开宝箱 15410
        MSG_S2C_DreamIsland_LinkOpenRes,                        // 返回一人打开宝箱 15411
        MSG_C2S_DreamIsland_LinkTip,                            // 请求使用道具打开宝箱 15412
        MSG_S2C_DreamIsland_LinkTipRes,                         // 返回使用道具打开宝箱 15413
        MSG_C2S_DreamIsland_LinkFinish,                         // 请求完成爱心 15414
        MSG_S2C_DreamIsland_LinkFinishRes,                      // 返回完成爱心 15415
        MSG_C2S_DreamIsland_LinkExit,                           // 请求退出爱心 15416
        MSG_S2C_DreamIsland_LinkExitRes,                        // 返回退出爱心 15417
        MSG_C2S_DreamIsland_ChangeInteractionAngle,             // 请求修改交互角色 15418
        MSG_S2C_DreamIsland_ChangeInteractionAngleRes,          // 返回修改交互角色 15419
        MSG_S2C_DreamIsland_NotifyInteractionAngleChange,       // 通知修改交互角色 15420
        /// <summary>
        /// The firework start pair is 15421 and 15422, the team notice 15423, and the exit request
        /// 15424 with no reply.
        /// </summary>
        MSG_C2S_DreamIsland_FireWorkStart,                      // 请求开始烟花 15421
        MSG_S2C_DreamIsland_FireWorkStartRes,                   // 返回开始烟花 15422
        MSG_S2C_DreamIsland_NotifyFireWorkTeam,                 // 通知压入分享队伍信息 15423
        MSG_C2S_DreamIsland_FireWorkExit,                       // 请求退出烟花 15424
        MSG_C2S_DreamIsland_Rank,                               // 请求梦幻岛排行榜 15425
        MSG_S2C_DreamIsland_RankRes,                            // 返回梦幻岛排行榜 15426
        MSG_C2S_DreamIsland_PreRank,                            // 请求上期梦幻岛排行榜 15427
        MSG_S2C_DreamIsland_PreRankRes,                         // 返回上期梦幻岛排行榜 15428
        MSG_C2S_DreamIsland_UnlockChat,                         // 请求解锁尊贵权限 15429
        MSG_S2C_DreamIsland_UnlockChatRes,                      // 返回解锁尊贵权限 15430
        MSG_C2S_DreamIsland_FireWork_Match,                     // 请求匹配烟花对象 15431
        MSG_S2C_DreamIsland_FireWork_MatchRes,                  // 返回匹配烟花对象 15432
        MSG_C2S_DreamIsland_Drink,                              // 请求喝茶   15433
        MSG_S2C_DreamIsland_DrinkRes,                           // 返回喝茶  15434
        MSG_S2C_DreamIsland_NotifyDrink,                        // 通知喝茶  15435
        /// <summary>
        /// The guess members take 15436 to 15444: bet-info, gamble and record pairs, a result sync
        /// at 15442, and the rank pair 15443 and 15444.
        /// </summary>
        MSG_C2S_DreamIsland_GetGuessBetInfo,                    // 请求竞猜投注栏信息 15436
        MSG_S2C_DreamIsland_GetGuessBetInfoRes,                 // 返回竞猜投注栏信息 15437
        MSG_C2S_DreamIsland_GuessGamble,                        // 请求竞猜投注 15438
        MSG_S2C_DreamIsland_GuessGambleRes,                     // 返回竞猜投注 15439
        MSG_C2S_DreamIsland_GetGuessRecord,                     // 请求竞猜记录 15440
        MSG_S2C_DreamIsland_GetGuessRecordRes,                  // 返回竞猜记录 15441
        MSG_S2C_DreamIsland_SyncGuessResult,                    // 同步竞猜结果 15442
        MSG_C2S_DreamIsland_GuessBetRank,                       // 请求全服竞猜金额排名 15443
        MSG_S2C_DreamIsland_GuessBetRankRes,                    // 请求全服竞猜金额排名 15444
        MSG_C2S_DreamIsland_ClapToFriend,                       // 请求给好友拍拍手加经验  15445
        MSG_S2C_DreamIsland_ClapToFriendRes,                    // 返回给好友拍拍手加经验  15446
        MSG_C2S_DreamIsland_ChangeClapChoice,                   // 请求修改拍手选项 15447
        MSG_S2C_DreamIsland_ChangeClapChoiceRes,                // 返回修改拍手选项  15448
        MSG_S2C_DreamIsland_NotifyClap,                         // 通知拍手 15449
        MSG_S2C_DreamIsland_NotifyAddExp,                       // 通知加经验 15450
        MSG_C2S_DreamIsland_GetGiftInfo,                        // 请求舞间宝盒信息  15451
        MSG_S2C_DreamIsland_GetGiftInfoRes,                     // 返回舞间宝盒信息  15452
        MSG_C2S_DreamIsland_PickGift,                           // 请求挑选舞间礼品 15453
        MSG_S2C_DreamIsland_PickGiftRes,                        // 返回挑选舞间礼品 15454
        MSG_S2C_DreamIsland_NotifyGiftInfo,                     // 通知是否有待挑选舞间宝盒  15455
        /// <summary>
        /// The last six members, 15456 to 15461, use S2G and G2S prefixes. 15461 is the highest
        /// dream-island value, leaving 15462 to 15615 unused before the summit base at 0x3d00.
        /// </summary>
        MSG_S2G_DreamIsland_NotifyIslandAccessInfo,             // 通知全服梦幻岛信息     15456
        MSG_S2G_DreamIsland_LinkFinish,                         // 通知使用连心树道具 15457
        MSG_S2G_DreamIsland_GetFireWorkInfo,                    // 请求烟花信息  15458
        MSG_G2S_DreamIsland_GetFireWorkInfoRes,                 // 返回烟花信息 15459
        MSG_S2G_DreamIsland_NotifyFireWorkInfo,                 // 推送烟花信息  15460
        MSG_S2G_DreamIsland_GetRankDatas,                       // 支持跨场景服  15461

        #endregion

        #region 巅峰舞会消息

        /// <summary>
        /// Summit range: base 0x3d00 (15616), holding three implicit request and reply pairs at
        /// 15617 to 15622.
        /// </summary>
        MSG_TYPE_SUMMITDUEL_BEGIN = 0x3d00,   // 61 * 256

        MSG_C2S_SummitDuel_Info,  //  请求活动界面
        MSG_S2C_SummitDuel_InfoRes,     // 返回活动界面
        MSG_C2S_SummitDuel_StartMusic,  //  请求开始游戏
        MSG_S2C_SummitDuel_StartMusicRes,   // 返回开始游戏
        /// <summary>
        /// The rank request is 15621 and its reply 15622, the last members declared in the enum.
        /// </summary>
        MSG_C2S_SummitDuel_GetMusicRankData,    //  请求榜单
        MSG_S2C_SummitDuel_GetMusicRanekDataRes,    // 返回榜单

        #endregion
    }
}
