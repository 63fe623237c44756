/*
 * Routes player-related server messages to the client code that handles them. RegMsgConstruct
 * records in CGameClient.Singleton.msgMap which factory builds each message type. DispatchMsg then
 * takes a built GameMsgBase and compares its Type against a chain of tests. It casts the message
 * with as to the class registered for that type and calls the matching public delegate field if
 * one is assigned. ContainsMsgProcesser tells the caller whether a message id is in this
 * processer's range by looking only at its high byte. The delegate fields are the only state;
 * other code assigns them, and RemoveAllHandle resets a few of them.
 */
using System;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    /// <summary>
    /// The class holds one public handler field per message kind and keeps no other state. A
    /// handler assigned with = replaces whatever was there before, and DispatchMsg silently drops a
    /// message whose field is null. Adding a message kind takes three matching edits: a field here,
    /// a constructor registration in RegMsgConstruct and a branch in DispatchMsg.
    /// </summary>
    public class PlayerMsgProcesser : IMsgProcesser
    {
        #region 消息处理接口
        // 创建角色相关
        public CClientCore.PushMsgPlayerCreateRoleRequest pushCreateRoleRequest;
        /// <summary>
        /// DispatchMsg calls this with the GameMsg_S2C_CreateRoleSuc built for
        /// MSG_S2C_CreateRoleSuc. Its branch uses an explicit null test rather than ?.Invoke, which
        /// has the same effect when nothing is assigned.
        /// </summary>
        public CClientCore.MsgCallbackPlayerCreateRoleSucceed createRoleSucceedCallback;
        /// <summary>
        /// Failure arrives as its own message type, MSG_S2C_CreateRoleFail, separate from success.
        /// Code waiting on role creation has to assign both this field and
        /// createRoleSucceedCallback to hear either outcome.
        /// </summary>
        public CClientCore.MsgCallbackPlayerCreateRoleFail createRoleFailCallback;

        /// <summary>
        /// 修改昵称返回接口
        /// </summary>
        public CClientCore.MsgCallbackChangeRoleNameRes onPushMsgRefreshNickNameHandle;

        /// <summary>
        /// 推送角色捏脸信息回调接口
        /// </summary>
        public CClientCore.PushMsgSyncBeautifyInfoHandle onSyncBeautifyInfoHandle;

        /// <summary>
        /// 推送角色解锁捏脸数值回调接口
        /// </summary>
        public CClientCore.PushMsgUnlockBeautifyHandle onUnlockBeautifyHandle;

        /// <summary>
        /// 角色信息加载返回函数出口
        /// </summary>
        public CClientCore.MsgCallbackGetRoleInfo onGetRoleInfoCallback;

        /// <summary>
        /// 推送商店信息
        /// </summary>
        public CClientCore.PushMsgPurchaseShopInfo onPushMsgPurchaseShopInfo;

        /// <summary>
        /// 商店返回
        /// </summary>
        public CClientCore.MsgCallbackPurchaseShopItem onPurchaseShopItem;

        /// <summary>
        /// 刷新角色属性
        /// </summary>
        public CClientCore.PushMsgRefreshAttrChange onPushMsgRefreshAttrChange;
        /// <summary>
        /// 刷新角色权限
        /// </summary>
        public CClientCore.PushMsgUpdatePermission onPushMsgUpdatePermission;

        /// <summary>
        /// 修改个性签名返回函数出口
        /// </summary>
        public CClientCore.MsgCallbackChangeSignatureRes changeSignatureResCallback;

        /// <summary>
        /// 修改城市返回函数出口
        /// </summary>
        public CClientCore.MsgCallbackChangeCityRes changeCityCallback;

        /// <summary>
        /// 修改生日返回函数出口
        /// </summary>
        public CClientCore.MsgCallbackChangBirthdayRes changeBirthdayCallback;

        /// <summary>
        /// 保存捏脸配方返回
        /// </summary>
        public CClientCore.MsgCallbackBeautifyBuyRes beautifyBuyCallback;

        /// <summary>
        /// 形象保存回调
        /// </summary>
        public CClientCore.MsgCallbackBeautifySettingRes beautifySettingCallback;


        /// <summary>
        /// 个人主页许愿池信息
        /// </summary>
        public CClientCore.PushMsgWishingWellInfoHandel onPushMsgWishingWellInfo;
        /// <summary>
        /// 许愿池刷新道具回调函数
        /// </summary>
        public CClientCore.MsgCallbackWishingWellRefreshExchangeResHandel onWishingWellRefreshExchangeResCallback;
        /// <summary>
        /// 许愿池兑换道具回调函数
        /// </summary>
        public CClientCore.MsgCallbackWishingWellExchangeItemResHandel onWishingWellExchangeItemResCallback;
        /// <summary>
        /// 许愿池召唤返回函数
        /// </summary>
        public CClientCore.MsgCallbackWishingWellCallResHandel onWishingWellCallResCallback;
        /// <summary>
        /// PushPresent 信息同步
        /// </summary>
        public CClientCore.PushMsgPresentInfoHandle onPushPresentInfoCallback;
        /// <summary>
        /// MsgSendPresent返回接口
        /// </summary>
        public CClientCore.MsgSendPresentResultHandle onSendPresentMsgRet;

        // 播放礼物展示
        public Action<GameMSG_S2C_MSG_S2C_PlayPresentShow> OnPlayPresentShow;

        /// <summary>
        /// 要求切换线路响应
        /// </summary>
        public Action<GameMsg_S2C_SwitchLineRes> OnSwitchLineRet;

        /// <summary>
        /// 刷新充值信息响应
        /// </summary>
        public Action<GameMsg_S2C_GetChargeInfoRes> OnGetChargeInfoRes;

        /// <summary>
        /// 充值
        /// </summary>
        public Action<GameMsg_S2C_UpdateCharge> OnUpdateChargeRes;

        /// <summary>
        /// 首充奖励
        /// </summary>
        public Action<GameMsg_S2C_GetFirstChargeRewardRes> GetFirstChargeRewardRes;

        /// <summary>
        /// 激活传送地图
        /// </summary>
        public Action<GameMsg_S2C_ActivateSceneFlyRes> OnActivateSceneFlyRes;

        /// <summary>
        /// 新手跳转
        /// </summary>
        public Action<GameMsg_S2C_Item_SkipGuideRes> GetSkipGuideResHandler;

        /// <summary>
        /// 系统功能跳转
        /// </summary>
        public Action<GameMsg_S2C_SkipSystemGuideRes> GetSkipSystemGuideResHandler;

        /// <summary>
        /// 激活昵称竞属性皮肤
        /// </summary>
        public CClientCore.MsgCallBackActiveNoteSkinRes onActiveNoteResCallBack;

        /// <summary>
        /// 修改头像框
        /// </summary>
        public Action<GameMsg_S2C_ChangeHeadFrameRes> OnChangeHeadFrameRes;

        /// <summary>
        /// 修改心情
        /// </summary>
        public Action<GameMsg_S2C_ChangeMoodRes> OnChangeMoodRes;

        /// <summary>
        /// 更换动态背景
        /// </summary>
        public Action<GameMsg_S2C_ChangeThemeRes> OnChangeThemeRes;

        /// <summary>
        /// 更换背景
        /// </summary>
        public Action<GameMsg_S2C_ChangeBackgroundRes> OnChangeBackgroundRes;

        /// <summary>
        /// 人气排行榜
        /// </summary>
        public Action<GameMSG_S2C_GetPopularityRankRes> GetPopularityRankRes;

        /// <summary>
        /// 交换捏脸兑换券
        /// </summary>
        public Action<GameMSG_S2C_BeautifyExchangeRes> OnBeautifyExchangeRes;

        /// <summary>
        /// 设置骏马卯
        /// </summary>
        public Action<GameMsg_S2C_SetHorseCardIDRes> OnSetHorseCardIDRes;

        /// <summary>
        /// 修改名字颜色
        /// </summary>
        public Action<GameMsg_S2C_UpdateNameColorRes> OnChangeNameColorChangeState;

        /// <summary>
        /// 成长之路信息回包
        /// </summary>
        public Action<GameMsg_S2C_GetGrowthLineInfoRes> onGetGrowthLineInfoResHandle;

        /// <summary>
        /// 领取成长之路道具奖励回包
        /// </summary>
        public Action<GameMsg_S2C_GetGrowthLineRewardRes> onGetGrowthLineRewardResHandle;

        //动画播放接口
        public Action<GameMsg_S2C_PushPopConfigRes> WorldPopPopConfigRes;

        #endregion 消息处理接口

        #region 祈愿相关
        /// <summary>
        /// 蔷薇抽卡信息
        /// </summary>
        public Action<GameMsg_S2C_Pray_PrayPoolInfoRes> OnPrayInfoRes;

        /// <summary>
        /// 蔷薇抽卡免费通知
        /// </summary>
        public Action<GameMsg_S2C_Pray_SyncFreeDraw> OnPrayFree;

        /// <summary>
        /// 蔷薇抽卡抽卡结果
        /// </summary>
        public Action<GameMsg_S2C_Pray_DrawRes> OnPrayDrawRes;

        /// <summary>
        /// 蔷薇抽卡积分返回
        /// </summary>
        public Action<GameMsg_S2C_Pray_GetPointRewardRes> OnPrayPointRewardRes;

        /// <summary>
        /// 蔷薇抽卡重置返回
        /// </summary>
        public Action<GameMsg_S2C_Pray_ResetFlowerRewardRes> OnPrayResetFlowerRes;

        #endregion

        #region 折扣配置相关
        /// <summary>
        /// 折扣倒计时礼包信息
        /// </summary>
        public Action<GameMsg_S2C_SyncCountDownGiftInfo> OnSendMsg_SyncCountDownGiftInfo;
        /// <summary>
        /// 全部倒计时礼包信息
        /// </summary>
        public Action<GameMsg_S2C_GetCountDownGiftInfoRes> OnSendMsg_GetCountDownGiftInfoRes;
        /// <summary>
        /// 领取倒计时礼包奖励
        /// </summary>
        public Action<GameMsg_S2C_GetCountDownGiftRewardRes> OnSendMsg_GetCountDownGiftRewardRes;
        #endregion

        #region 福利大厅
        /// <summary>
        /// 推送利大厅信息
        /// </summary>
        public Action<GameMsg_S2C_SyncDailyRewardInfo> OnSyncDailyRewardInfo;
        /// <summary>
        /// 领取福利返回
        /// </summary>
        public Action<GameMsg_S2C_GetDailyRewardRes> OnGetDailyRewardRes;
        #endregion

        #region 舞团大乱斗相关

        /// <summary>
        /// 舞团大乱斗领取技能
        /// </summary>
        public Action<GameMsg_S2C_DanceGroupFight_UpgradeSkillRes> OnDanceGroupFightUpgradeSkillRes;

        #endregion


        #region 绑定账户
        /// <summary>
        ///  领取账户绑定奖励返回
        /// </summary>
        public Action<GameMsg_S2C_ClaimBindAccountRewardRes> OnSendMsg_ClaimBindAccountRewardRes;
        #endregion 绑定账户

        #region 周礼包
        /// <summary>
        /// 蓝宝石兑换返回
        /// </summary>
        public Action<GameMsg_S2C_SaphireExchangeGiftRes> OnSendMsg_SaphireExchangeGiftRes;
        #endregion

        #region 创建消息体映射函数(注册消息类型与它的构造函数的映射)
        //在消息队列接收到这个类型的消息队列时会将其构造出来并加入分发消息队列
        public void RegMsgConstruct()
        {
            // 请求创建角色
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RequireCreateRole, GameMsg_S2C_RequireCreateRole.CreateMsg);
            // 创建角色成功
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CreateRoleSuc, GameMsg_S2C_CreateRoleSuc.CreateMsg);
            // 创建角色失败
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CreateRoleFail, GameMsg_S2C_CreateRoleFail.CreateMsg);
            // 获取角色信息
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetRoleInfo, GameMsg_S2C_GetPlayerInfoRes.CreateMsg);
            // 获取角色商城信息 
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PurchaseShopInfo, GameMsg_S2C_PurchaseShopInfo.CreateMsg);
            // 获取商店购买物品
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PurchaseShopItem, GameMsg_S2C_PurchaseShopItem.CreateMsg);
            // 刷新属性
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RefreshAttrChange, GameMsg_S2C_RefreshAttrChange.CreateMsg);
            // 请求保存个签响应
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeSignatureRes, GameMsg_S2C_ChangeSignature.CreateMsg);
            // 请求保存城市响应
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeRoleCityRes, GameMsg_S2C_ChangeRoleCityRes.CreateMsg);
            // 请求保存生日响应
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeBirthdayRes, GameMsg_S2C_ChangeBirthdayRes.CreateMsg);
            // 请求修改昵称响应
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeRoleNameRes, GameMsg_S2C_ChangeRoleNameRes.CreateMsg);

            // 许愿池
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WishingWellInfo, GameMsg_S2C_WishingWellInfo.CreateMsg);
            // 刷新许愿池返回
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WishingWellRefreshExchangeItem, GameMsg_S2C_WishingWellRefreshExchangeItem.CreateMsg);
            // 兑换许愿池道具返回
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WishingWellExchangeItem, GameMsg_S2C_WishingWellExchangeItem.CreateMsg);
            // 许愿池召唤返回
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WishingWellCall, GameMsg_S2C_WishingWellCall.CreateMsg);

            // These are the gift messages: the present info push, the result of sending a present,
            // and the present display. Their class names begin with GameMSG rather than GameMsg,
            // and DispatchMsg casts to exactly these classes.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PushPresentInfo, GameMSG_S2C_PushPresentInfo.CreateMsg);
            // The factory registered here decides the runtime class of the message. The
            // MSG_S2C_SendPresentResult branch in DispatchMsg casts to
            // GameMSG_S2C_SendPresentResult, so if one is changed without the other, the as cast
            // yields null.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SendPresentResult, GameMSG_S2C_SendPresentResult.CreateMsg);
            // The class name GameMSG_S2C_MSG_S2C_PlayPresentShow is used exactly as declared. Its
            // handler is the Action field OnPlayPresentShow, not a CClientCore callback.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PlayPresentShow, GameMSG_S2C_MSG_S2C_PlayPresentShow.CreateMsg);

            // 同步玩家捏脸信息
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncBeautifyInfo, GameMSG_S2C_SyncBeautifyInfo.CreateMsg);
            // 请求保存捏脸系统响应
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BeautifySettingRes, GameMsg_S2C_BeautifySettingRes.CreateMsg);
            // 通知解锁捏脸节点响应
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyUnlockBeautify, MSG_S2C_NotifyUnlockBeautify.CreateMsg);
            // 捏脸商店购买
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BeautifyBuyRes, GameMsg_S2C_BeautifyBuyRes.CreateMsg);

            //请求切换线路结果
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SwitchLineRes, GameMsg_S2C_SwitchLineRes.CreateMsg);
            //充值功能刷新
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetChargeInfoRes, GameMsg_S2C_GetChargeInfoRes.CreateMsg);
            //充值
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateCharge, GameMsg_S2C_UpdateCharge.CreateMsg);
            //首充奖励
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetFirstChargeRewardRes, GameMsg_S2C_GetFirstChargeRewardRes.CreateMsg);
            //激活功能场景飞行
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ActivateSceneFlyRes, GameMsg_S2C_ActivateSceneFlyRes.CreateMsg);
            //请求跳转
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SkipGuideRes, GameMsg_S2C_Item_SkipGuideRes.CreateMsg);
            //系统功能跳转
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SkipSystemGuideRes, GameMsg_S2C_SkipSystemGuideRes.CreateMsg);
            //激活头像框
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ActivateNoteRes, GameMsg_S2C_ActivateNoteRes.CreateMsg);
            //修改头像框
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeHeadFrameRes, GameMsg_S2C_ChangeHeadFrameRes.CreateMsg);
            //修改心情
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeMoodRes, GameMsg_S2C_ChangeMoodRes.CreateMsg);
            //更换动态背景
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeThemeRes, GameMsg_S2C_ChangeThemeRes.CreateMsg);
            //更换背景
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeBackgroundRes, GameMsg_S2C_ChangeBackgroundRes.CreateMsg);
            //人气排行榜请求
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetPopularityRankRes, GameMSG_S2C_GetPopularityRankRes.CreateMsg);
            //交换形象兑换券
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BeautifyExchangeRes, GameMSG_S2C_BeautifyExchangeRes.CreateMsg);
            //完成主线召唤骏马
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SetHorseCardIDRes, GameMsg_S2C_SetHorseCardIDRes.CreateMsg);
            //成长之路信息回包
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetGrowthLineInfoRes, GameMsg_S2C_GetGrowthLineInfoRes.CreateMsg);
            //领取成长之路道具奖励回包
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetGrowthLineRewardRes, GameMsg_S2C_GetGrowthLineRewardRes.CreateMsg);
            //修改名字颜色
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeNameColorRes, GameMsg_S2C_UpdateNameColorRes.CreateMsg);
            //动画播放返回
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PushPopConfigRes, GameMsg_S2C_PushPopConfigRes.CreateMsg);


            //通知蔷薇抽卡基础信息
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Pray_PrayPoolInfoRes, GameMsg_S2C_Pray_PrayPoolInfoRes.CreateMsg);
            //通知蔷薇抽卡免费
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Pray_SyncFreeDraw, GameMsg_S2C_Pray_SyncFreeDraw.CreateMsg);
            //通知蔷薇抽卡抽卡请求
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Pray_DrawRes, GameMsg_S2C_Pray_DrawRes.CreateMsg);
            //通知蔷薇抽卡积分请求
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Pray_GetPointRewardRes, GameMsg_S2C_Pray_GetPointRewardRes.CreateMsg);
            //通知蔷薇抽卡重置请求
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Pray_ResetFlowerRewardRes, GameMsg_S2C_Pray_ResetFlowerRewardRes.CreateMsg);

            // 折扣倒计时礼包信息
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncCountDownGiftInfo, GameMsg_S2C_SyncCountDownGiftInfo.CreateMsg);
            // 全部倒计时礼包信息
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetCountDownGiftInfoRes, GameMsg_S2C_GetCountDownGiftInfoRes.CreateMsg);
            // 领取倒计时礼包奖励 
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetCountDownGiftRewardRes, GameMsg_S2C_GetCountDownGiftRewardRes.CreateMsg);

            // 福利大厅信息推送 
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncDailyRewardInfo, GameMsg_S2C_SyncDailyRewardInfo.CreateMsg);
            // 领取福利返回 
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetDailyRewardRes, GameMsg_S2C_GetDailyRewardRes.CreateMsg);

            // 舞团大乱斗升级技能
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroupFight_UpgradeSkillRes, GameMsg_S2C_DanceGroupFight_UpgradeSkillRes.CreateMsg);

            // 领取账号绑定奖励
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ClaimBindAccountRewardRes, GameMsg_S2C_ClaimBindAccountRewardRes.CreateMsg);

            // 蓝宝石兑换
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SaphireExchangeGiftRes, GameMsg_S2C_SaphireExchangeGiftRes.CreateMsg);
        }
        #endregion

        #region 实现基类接口
        /// <summary>
        /// 判断是否包含该类型的msg，协议号高字节为0x05的为玩家相关消息
        /// 否则不包含
        /// </summary>
        /// <param name="msgId"></param>
        /// <returns></returns>
        public bool ContainsMsgProcesser(ushort msgId)
        {
            // The mask keeps the high byte and drops the low byte, then compares the result with
            // 0x05. Example: msgId 0x0512 gives 0x0512 & 0xff00 = 0x0500, so it is accepted;
            // 0x0612 gives 0x0600, so it is refused. Because msgId is a ushort, exactly the 256
            // ids from 0x0500 through 0x05FF pass.
            if ((msgId & 0xff00) == 0x0500)
            {
                // A true result only says the id is in range; it does not mean DispatchMsg has a
                // branch for it. Types without a branch fall through to the warning at the end of
                // DispatchMsg.
                return true;
            }
            // Ids outside the 0x05xx block land here, including 0 and 0xFFFF.
            return false;
        }

        /// <summary>
        /// 从消息队列中分发消息
        /// </summary>
        /// <param name="msg"></param>
        public void DispatchMsg(GameMsgBase msg)
        {
            // Each branch compares msg.Type, not the numeric MsgId, and the chain stops at the
            // first match, so exactly one handler runs per message. Each type appears in only one
            // branch, so branch order only changes how many tests run before a match. msg is
            // dereferenced here with no null check, so a null msg throws before any branch is
            // tried.
            if (msg.Type == GameMsgType.MSG_S2C_RequireCreateRole)
            {
                // The as cast returns null instead of throwing when the object is not a
                // GameMsg_S2C_RequireCreateRole. Only the pairing with
                // GameMsg_S2C_RequireCreateRole.CreateMsg in RegMsgConstruct keeps the two in
                // step.
                GameMsg_S2C_RequireCreateRole recvResult = msg as GameMsg_S2C_RequireCreateRole;
                // This style reads the field twice, once for the test and once for the call. When
                // no handler is assigned the message is dropped without the fallback warning,
                // because a matched branch never reaches the final else.
                if (pushCreateRoleRequest != null)
                    pushCreateRoleRequest(recvResult);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_CreateRoleSuc)
            {
                // The success message object itself is passed to the callback; DispatchMsg neither
                // inspects it nor keeps a reference after the call returns.
                GameMsg_S2C_CreateRoleSuc recvResult = msg as GameMsg_S2C_CreateRoleSuc;
                if (createRoleSucceedCallback != null)
                    createRoleSucceedCallback(recvResult);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_CreateRoleFail)
            {
                GameMsg_S2C_CreateRoleFail recvResult = msg as GameMsg_S2C_CreateRoleFail;
                if (createRoleFailCallback != null)
                    createRoleFailCallback(recvResult);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetRoleInfo)
            {
                // MSG_S2C_GetRoleInfo is built as GameMsg_S2C_GetPlayerInfoRes, so the type
                // constant and the class name differ. The cast has to keep the class that is
                // registered for this type.
                var recvResult = msg as GameMsg_S2C_GetPlayerInfoRes;
                // ?.Invoke reads the delegate field once and calls it only when it is not null.
                // This replaces the explicit null test used by the three role-creation branches
                // above, with the same result when nothing is assigned.
                onGetRoleInfoCallback?.Invoke(recvResult);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_PurchaseShopInfo)
            {
                var recvResult = msg as GameMsg_S2C_PurchaseShopInfo;
                onPushMsgPurchaseShopInfo?.Invoke(recvResult);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_PurchaseShopItem)
            {
                var recvResult = msg as GameMsg_S2C_PurchaseShopItem;
                onPurchaseShopItem?.Invoke(recvResult);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_RefreshAttrChange)
            {
                var recvResult = msg as GameMsg_S2C_RefreshAttrChange;
                onPushMsgRefreshAttrChange?.Invoke(recvResult);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ChangeSignatureRes)
            {
                // MSG_S2C_ChangeSignatureRes is paired with the class GameMsg_S2C_ChangeSignature,
                // which has no Res suffix; this matches its registration.
                var recvResult = msg as GameMsg_S2C_ChangeSignature;
                changeSignatureResCallback?.Invoke(recvResult);
            }

            else if (msg.Type == GameMsgType.MSG_S2C_ChangeBirthdayRes)
            {
                var recvResult = msg as GameMsg_S2C_ChangeBirthdayRes;
                changeBirthdayCallback?.Invoke(recvResult);
            }

            else if (msg.Type == GameMsgType.MSG_S2C_ChangeRoleNameRes)
            {
                var recvResult = msg as GameMsg_S2C_ChangeRoleNameRes;
                // The change-name response goes to onPushMsgRefreshNickNameHandle. That field is
                // the only handler for this response type, even though its name says push.
                onPushMsgRefreshNickNameHandle?.Invoke(recvResult);
            }

            else if (msg.Type == GameMsgType.MSG_S2C_ChangeRoleCityRes)
            {
                var recvResult = msg as GameMsg_S2C_ChangeRoleCityRes;
                changeCityCallback?.Invoke(recvResult);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SyncBeautifyInfo)
            {
                var recvResult = msg as GameMSG_S2C_SyncBeautifyInfo;
                onSyncBeautifyInfoHandle?.Invoke(recvResult);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_NotifyUnlockBeautify)
            {
                // The class for MSG_S2C_NotifyUnlockBeautify is itself named
                // MSG_S2C_NotifyUnlockBeautify, with no GameMsg prefix, exactly as registered.
                var recvResult = msg as MSG_S2C_NotifyUnlockBeautify;
                onUnlockBeautifyHandle?.Invoke(recvResult);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BeautifyBuyRes)
            {
                var recvResult = msg as GameMsg_S2C_BeautifyBuyRes;
                beautifyBuyCallback?.Invoke(recvResult);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WishingWellInfo)
            {
                // The wishing-well info, refresh, exchange and call results each have their own
                // type and handler field. A screen that reacts to all four needs all four fields
                // set.
                var recvResult = msg as GameMsg_S2C_WishingWellInfo;
                onPushMsgWishingWellInfo?.Invoke(recvResult);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WishingWellRefreshExchangeItem)
            {
                var recvResult = msg as GameMsg_S2C_WishingWellRefreshExchangeItem;
                onWishingWellRefreshExchangeResCallback?.Invoke(recvResult);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WishingWellExchangeItem)
            {
                var recvResult = msg as GameMsg_S2C_WishingWellExchangeItem;
                onWishingWellExchangeItemResCallback?.Invoke(recvResult);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WishingWellCall)
            {
                var recvResult = msg as GameMsg_S2C_WishingWellCall;
                onWishingWellCallResCallback?.Invoke(recvResult);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_PushPresentInfo)
            {
                var recvResult = msg as GameMSG_S2C_PushPresentInfo;
                onPushPresentInfoCallback?.Invoke(recvResult);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SendPresentResult)
            {
                var recvResult = msg as GameMSG_S2C_SendPresentResult;
                onSendPresentMsgRet?.Invoke(recvResult);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_PlayPresentShow)
            {
                var recvResult = msg as GameMSG_S2C_MSG_S2C_PlayPresentShow;
                // This uses the same two-read null test as the role-creation branches.
                // OnPlayPresentShow is an Action, so subscribing with += adds a subscriber, and
                // each subscriber is called in the order it was added.
                if (OnPlayPresentShow != null)
                    OnPlayPresentShow(recvResult);
            }
            //保存捏脸
            else if (msg.Type == GameMsgType.MSG_S2C_BeautifySettingRes)
            {
                // From here on the branches cast inline inside the Invoke argument. If that cast
                // fails, the handler is still called, but with null.
                beautifySettingCallback?.Invoke(msg as GameMsg_S2C_BeautifySettingRes);
            }
            //切换线路结果
            else if (msg.Type == GameMsgType.MSG_S2C_SwitchLineRes)
            {
                OnSwitchLineRet?.Invoke(msg as GameMsg_S2C_SwitchLineRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetChargeInfoRes)
            {
                OnGetChargeInfoRes?.Invoke(msg as GameMsg_S2C_GetChargeInfoRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateCharge)
            {
                // Charge updates and charge-info responses are separate types with separate
                // handlers. MSG_S2C_UpdateCharge goes to OnUpdateChargeRes, and
                // MSG_S2C_GetChargeInfoRes goes to OnGetChargeInfoRes.
                OnUpdateChargeRes?.Invoke(msg as GameMsg_S2C_UpdateCharge);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetFirstChargeRewardRes)
            {
                GetFirstChargeRewardRes?.Invoke(msg as GameMsg_S2C_GetFirstChargeRewardRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ActivateSceneFlyRes)
            {
                OnActivateSceneFlyRes?.Invoke(msg as GameMsg_S2C_ActivateSceneFlyRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SkipGuideRes)
            {
                GetSkipGuideResHandler?.Invoke(msg as GameMsg_S2C_Item_SkipGuideRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ActivateNoteRes)
            {
                // MSG_S2C_ActivateNoteRes goes to onActiveNoteResCallBack, a CClientCore callback
                // type, although the branches around it use Action fields.
                onActiveNoteResCallBack?.Invoke(msg as GameMsg_S2C_ActivateNoteRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ChangeHeadFrameRes)
            {
                OnChangeHeadFrameRes?.Invoke(msg as GameMsg_S2C_ChangeHeadFrameRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ChangeMoodRes)
            {
                OnChangeMoodRes?.Invoke(msg as GameMsg_S2C_ChangeMoodRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ChangeThemeRes)
            {
                OnChangeThemeRes?.Invoke(msg as GameMsg_S2C_ChangeThemeRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ChangeBackgroundRes)
            {
                OnChangeBackgroundRes?.Invoke(msg as GameMsg_S2C_ChangeBackgroundRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetPopularityRankRes)
            {
                GetPopularityRankRes?.Invoke(msg as GameMSG_S2C_GetPopularityRankRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_BeautifyExchangeRes)
            {
                OnBeautifyExchangeRes?.Invoke(msg as GameMSG_S2C_BeautifyExchangeRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SetHorseCardIDRes)
            {
                OnSetHorseCardIDRes?.Invoke(msg as GameMsg_S2C_SetHorseCardIDRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SkipSystemGuideRes)
            {
                GetSkipSystemGuideResHandler?.Invoke(msg as GameMsg_S2C_SkipSystemGuideRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetGrowthLineInfoRes)
            {
                onGetGrowthLineInfoResHandle?.Invoke((msg as GameMsg_S2C_GetGrowthLineInfoRes));
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetGrowthLineRewardRes)
            {
                onGetGrowthLineRewardResHandle?.Invoke((msg as GameMsg_S2C_GetGrowthLineRewardRes));
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ChangeNameColorRes)
            {
                // MSG_S2C_ChangeNameColorRes is built as GameMsg_S2C_UpdateNameColorRes, and its
                // handler field is OnChangeNameColorChangeState.
                OnChangeNameColorChangeState?.Invoke(msg as GameMsg_S2C_UpdateNameColorRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_PushPopConfigRes)
            {
                // The handler field WorldPopPopConfigRes receives the GameMsg_S2C_PushPopConfigRes
                // built for MSG_S2C_PushPopConfigRes.
                WorldPopPopConfigRes?.Invoke(msg as GameMsg_S2C_PushPopConfigRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Pray_PrayPoolInfoRes)
            {
                // The pray branches are not in the same order as their registrations, and
                // OnPrayFree is tested last of them. This makes no difference to the result,
                // because only one type can match.
                OnPrayInfoRes?.Invoke(msg as GameMsg_S2C_Pray_PrayPoolInfoRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Pray_DrawRes)
            {
                OnPrayDrawRes?.Invoke(msg as GameMsg_S2C_Pray_DrawRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Pray_GetPointRewardRes)
            {
                OnPrayPointRewardRes?.Invoke(msg as GameMsg_S2C_Pray_GetPointRewardRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Pray_ResetFlowerRewardRes)
            {
                OnPrayResetFlowerRes?.Invoke(msg as GameMsg_S2C_Pray_ResetFlowerRewardRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Pray_SyncFreeDraw)
            {
                // OnPrayFree is the one pray handler that RemoveAllHandle leaves in place. A
                // subscriber assigned to it stays attached after the other pray handlers are
                // cleared.
                OnPrayFree?.Invoke(msg as GameMsg_S2C_Pray_SyncFreeDraw);
            }

            else if (msg.Type == GameMsgType.MSG_S2C_SyncCountDownGiftInfo)
            {
                OnSendMsg_SyncCountDownGiftInfo?.Invoke(msg as GameMsg_S2C_SyncCountDownGiftInfo);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetCountDownGiftInfoRes)
            {
                OnSendMsg_GetCountDownGiftInfoRes?.Invoke(msg as GameMsg_S2C_GetCountDownGiftInfoRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetCountDownGiftRewardRes)
            {
                OnSendMsg_GetCountDownGiftRewardRes?.Invoke(msg as GameMsg_S2C_GetCountDownGiftRewardRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_ClaimBindAccountRewardRes)
            {
                OnSendMsg_ClaimBindAccountRewardRes?.Invoke(msg as GameMsg_S2C_ClaimBindAccountRewardRes);

            }
            else if (msg.Type == GameMsgType.MSG_S2C_SyncDailyRewardInfo)
            {
                OnSyncDailyRewardInfo?.Invoke(msg as GameMsg_S2C_SyncDailyRewardInfo);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetDailyRewardRes)
            {
                OnGetDailyRewardRes?.Invoke(msg as GameMsg_S2C_GetDailyRewardRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_DanceGroupFight_UpgradeSkillRes)
            {
                // The cast result is held in a local before the call; this has the same effect as
                // the inline cast used in the branches above.
                var gameMsg = (msg as GameMsg_S2C_DanceGroupFight_UpgradeSkillRes);
                OnDanceGroupFightUpgradeSkillRes?.Invoke(gameMsg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SaphireExchangeGiftRes)
            {
                var gameMsg = (msg as GameMsg_S2C_SaphireExchangeGiftRes);
                OnSendMsg_SaphireExchangeGiftRes?.Invoke(gameMsg);
            }
            else
            {
                // This is reached for any Type without a branch, including ids that passed
                // ContainsMsgProcesser but were never given a handler. The message is logged as a
                // warning with its Type and MsgId and then discarded; no exception is raised.
                CSingleton<CTrace>.Singleton.warn("PlayerMsgProcesser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }

        /// <summary>
        /// 如果没有 Hotfix dll 别忘了在 closescene 的地方也加上
        /// </summary>
        public void RemoveAllHandle()
        {
            //祈愿
            OnPrayInfoRes = null;
            // Setting a delegate field to null drops all of its subscribers at once, whether one
            // handler or several combined ones were attached.
            OnPrayDrawRes = null;
            OnPrayPointRewardRes = null;
            // Only these handlers are reset; every other field, including OnPrayFree, keeps its
            // subscribers. After this returns, messages of the cleared types still reach
            // DispatchMsg but go to no handler. Because their branch still matches, no warning is
            // logged for them.
            OnPrayResetFlowerRes = null;

            //舞团大乱斗
            OnDanceGroupFightUpgradeSkillRes = null;
        }

        #endregion
    }
}
