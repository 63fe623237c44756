/*
 * Client-side state for many timed activities. It registers server push handlers, sends requests
 * through AppInterface.ClientHandle and caches what the responses carry. It announces changes
 * through Messenger broadcasts or public Action fields that UI code subscribes to. RegisterMessage
 * must run first: it wires the push handlers, picks activity config entry 45 and starts a
 * repeating timer that polls that activity's open state. Most request methods show a wait mask
 * that their response handler hides; the handler then stores data and broadcasts, or shows the
 * localized text for a nonzero m_nMsgCode. Open-state, red-point and progress queries read only
 * cached fields and config tables, so they reflect the latest stored response.
 */
using System.Linq;
using Common;
using Modules.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Analysis;
using Common.Messenger;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using JallaRa;
using JallaRa.Network.Utility;
using Random = UnityEngine.Random;




namespace ClientData
{
    /// <summary>
    /// Implements the IClentDataProcesser hooks RegisterMessage, RemoveMessage, ClearData and
    /// Update. Update is empty, so state changes only through message handlers, explicit calls and
    /// the timer started in RegisterMessage. Several methods reach this same state through
    /// CSingleton&lt;ClientActivity&gt;.Singleton instead of this.
    /// </summary>
    public class ClientActivity : CSingleton<ClientActivity>,
        IClentDataProcesser
    {
        #region 特惠礼包

        /// <summary>
        /// Broadcast with the charge ID after each purchase notification has been counted in
        /// m_mapSpecialGiftChargeCount.
        /// </summary>
        public static string Activity_OnBuySpecialGiftFinished = "Activity_OnBuySpecialGiftFinished";

        /// <summary>
        /// Set only from the discount-gift response; zero means no discount-gift activity, which is
        /// exactly what SpecialGiftIsOpen tests.
        /// </summary>
        private ushort m_specialGiftActivityID = 0;
        private uint m_specialGiftStartTime = 0;
        /// <summary>
        /// End time in the same seconds scale as ClientPlayer.SavedServerTime; both
        /// SpecialGiftNotEnded overloads subtract the current server time from it.
        /// </summary>
        private uint m_specialGiftEndTime = 0;
        /// <summary>
        /// Purchase count keyed by recharge ID, not by gift config ID; GetSpecialGiftChargeCount
        /// converts between the two. Null until a discount-gift response replaces it or the first
        /// purchase notification creates it.
        /// </summary>
        private Dictionary<uint, uint> m_mapSpecialGiftChargeCount;

        public bool SpecialGiftIsOpen
        {
            get { return m_specialGiftActivityID > 0; }
        }

        // 开启的活动ids
        private List<ushort> openActivityIds = null;

        public ushort SpecialGiftActivityID
        {
            get { return m_specialGiftActivityID; }
        }

        #endregion


        #region 星辰之旅

        // 活动 星辰之旅
        public static string Activity_GetStarAvenueInfo = "Activity_GetStarAvenueInfo";
        public static string Activity_OnSynStarAvenueInfo = "Activity_OnSynStarAvenueInfo";
        public static string Activity_StarAvenueRewardRes = "Activity_StarAvenueRewardRes";
        public static string Activity_OnGetStarAvenueRankRes = "Activity_OnGetStarAvenueRankRes";


        /// <summary>
        /// CheckIsClose broadcasts this with the new state, and only when the open state of config
        /// entry 45 changes.
        /// </summary>
        public static string Activity_StarLightIsShow = "Activity_StarLightIsShow";
        public static string Activity_BusinessStreetIsShow = "Activity_BusinessStreetIsShow";
        /// <summary>
        /// Sent with true and the gift ID when the server pushes a dancer gift, and with false and
        /// the gift ID after its reward has been claimed and shown.
        /// </summary>
        public static string Activity_DancerGiftIsShow = "Activity_DancerGiftIsShow";
        public static string Activity_StarAvenueBuyLevelRes = "Activity_StarAvenueBuyLevelRes";

        /// <summary>
        /// On a successful exchange reward both this and the parameterless name below are
        /// broadcast; this one carries activity ID, exchange ID and count.
        /// </summary>
        public const string Str_GetActivityExchangeRewardSuccess = "Str_GetActivityExchangeRewardSuccess";
        public const string Str_GetActivityExchangeRewardSuccessWithoutParam = "Str_GetActivityExchangeRewardSuccessWithoutParam";
        public const string Str_RecycleIdolItemsSuccess = "Str_RecycleIdolItemsSuccess";
        /// <summary>
        /// Invoked with no data when the server pushes a recharge-buy update; the pushed payload is
        /// dropped, so listeners obtain the data only by calling SendMsgGetActRechargeBuyInfo.
        /// </summary>
        public Action UpdateActRechargeBuyInfo;
        /// <summary>
        /// Invoked after every recharge-buy info response, success or failure, and after the
        /// caller's own callback.
        /// </summary>
        public Action RechargeBuyActivity;
        public const string Activity_BusinessExchangeRes = "Activity_BusinessExchangeRes";

        public const string Activity_SirenShopWndIsOpen = "Activity_SirenShopWndIsOpen";
        public const string Activity_DancerGiftRewards = "Activity_DancerGiftRewards";

        public const string MsgGetBusinessExchangeListRes = "GetBusinessExchangeListRes";
        public const string Str_GetHatchPoolInfoRes = "Str_GetHatchPoolInfoRes";
        public const string Str_GetHatchPoolRewardRes = "Str_GetHatchPoolRewardRes";

        public const string Str_ReceiveReward = "Str_ReceiveReward";

        public const string Str_ActivePointExchangeRes = "Str_ActivePointExchangeRes";
        public const string Str_ActivePointRefreshRes = "Str_ActivePointRefreshRes";
        public const string Str_ActivityADRes = "Str_ActivityADRes";

        public const string Str_GetPinenutsCollectionInfoRes = "Str_GetPinenutsCollectionInfoRes";
        public const string Str_ExtractMagnificationRes = "Str_ExtractMagnificationRes";
        public const string Str_ShowSongZiTreasureMask = "Str_ShowSongZiTreasureMask";
        public const string Str_ShowSongZiTreasureStrMagnification = "Str_ShowSongZiTreasureStrMagnification";
        public const string Str_ShowSongZiTreasureSureCharge = "Str_ShowSongZiTreasureSureCharge";
        public const string Str_ClearSongZiMag = "Str_ClearSongZiMag";

        public const string Str_GetRouletteCountRewardRes = "Str_GetRouletteCountRewardRes";
        public const string Str_GetRouletteResultRewardRes = "Str_GetRouletteResultRewardRes";
        public const string Str_GetActivityADRewardRes = "Str_GetActivityADRewardRes";

        public const string Str_OnOpenActivityTuanZiGift = "Str_OnOpenActivityTuanZiGift";
        public const string Str_OnOpenActivityTuanZiGiftReward = "Str_OnOpenActivityTuanZiGiftReward";

        public const string Str_OnRefreshEggWelfareInfo = "Str_OnRefreshEggWelfareInfo";
        public const string Str_OnGetEggWelfareInfoRes = "Str_OnGetEggWelfareInfoRes";
        public const string Str_OnReceiveEggWelfareRewardRes = "Str_OnReceiveEggWelfareRewardRes";
        public const string Str_CheckEggWelfareRedPointState = "Str_CheckEggWelfareRedPointState";

        /// <summary>
        /// Latest timed gift pushed by the server; set back to null after its reward is claimed,
        /// which makes IsOpenTuanZiGift false.
        /// </summary>
        private ActivityADGifit activityADGifit;

        public ActivityADGifit ActivityTuanZiGifit => activityADGifit;

        public bool IsOpenTuanZiGift
        {
            get
            {
                // The window includes m_nOpenTime and excludes m_nEndTime. With open 100 and end
                // 200, server time 199 counts as open and 200 as closed; a null gift is always
                // closed.
                if (activityADGifit == null || CSingleton<ClientPlayer>.Singleton.SavedServerTime <
                    activityADGifit.m_nOpenTime ||
                    CSingleton<ClientPlayer>.Singleton.SavedServerTime >= activityADGifit.m_nEndTime)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Broadcast after a discount-gift response has replaced the activity ID, end time and
        /// counts.
        /// </summary>
        public const string Str_RefreshSpecialGiftTime = "Str_RefreshSpecialGiftTime";

        public uint Exp => m_nExp;
        public uint Level => m_nLevel;
        public uint Light => m_nLight;
        public List<byte> NormalRecord => m_setNormalRecord;
        public List<byte> RedRecord => m_setRedRecord;
        public uint MyRank => m_nMyRank;
        public List<StarLightRankItemData> CurrRowItemDataList => currRowItemDataList;

        public const int perPageMaxCount = 10;
        /// <summary>
        /// Overwritten by every rank response with the page number the server returned, so it
        /// follows the last answer rather than the last request.
        /// </summary>
        private int currPage = 0;
        public int CurrPage
        {
            set
            {
                currPage = value;
            }
            get
            {
                return currPage;
            }
        }

        /// <summary>
        /// Experience, level and light from the full star-avenue response; the incremental sync
        /// updates only experience and level. A nonzero m_nLight makes the reward checks include
        /// the luxury track.
        /// </summary>
        private uint m_nExp = 0;
        private uint m_nLevel = 0;
        private uint m_nLight = 0;

        private uint m_nMyRank = 0;

        // 星辰之旅
        private byte m_CurrBuyLevel;
        /// <summary>
        /// Bought-level counter from the full response, then raised locally by each successful
        /// level purchase.
        /// </summary>
        public byte CurrBuyLevel => m_CurrBuyLevel;

        private uint m_CurrLevelUpCount;
        /// <summary>
        /// Added to m_CurrBuyLevel when a level purchase succeeds. The response does not carry this
        /// amount, so the caller must set it before SendMsg_ActivityStarAvenueBuyLevel.
        /// </summary>
        public uint CurrLevelUpCount
        {
            set
            {
                m_CurrLevelUpCount = value;
            }
            get
            {
                return m_CurrLevelUpCount;
            }
        }

        /// <summary>
        /// Each full info response replaces both lists with the server's lists and appends 0 to
        /// them, so level 0 always counts as claimed in the reward scans below.
        /// </summary>
        private List<byte> m_setNormalRecord = new List<byte>(); //已领取的普通奖励
        private List<byte> m_setRedRecord = new List<byte>(); //已领取的豪华奖励

        private List<Item_t_quest> m_StarLightQuest = new List<Item_t_quest>();

        /// <summary>
        /// Rebuilt from scratch on each rank response; rows start unselected.
        /// </summary>
        private List<StarLightRankItemData> currRowItemDataList = new List<StarLightRankItemData>();

        /// <summary>
        /// Last reward request sent; the response handler broadcasts this stored request because
        /// the response itself is not used to identify the level. Only the most recent request is
        /// kept.
        /// </summary>
        private GameMsg_C2S_ActivityStarAvenueReward m_msg;

        /// <summary>
        /// Reads the first row of the current rank page. With an empty page it logs an error and
        /// returns 0, so callers cannot tell that case from a real role ID of 0 except through the
        /// log.
        /// </summary>
        public uint GetFirstRoleID()
        {
            if (currRowItemDataList.Count > 0)
            {
                return currRowItemDataList[0].rowInfo.m_nRoleID;
            }

            Debug.LogError("rank player count = 0");
            return 0;
        }
        #endregion

        #region 夏日兑换
        /// <summary>
        /// Filled only by SetOpenActIds. It is separate from openActivityIds, which the server's
        /// open-info response fills and GetOpenContains reads.
        /// </summary>
        private List<ushort> m_OpenActIds;

        public void SetOpenActIds(ushort[] ls)
        {
            // Copies the array into a new list that replaces the previous one; a null array makes
            // the List constructor throw.
            m_OpenActIds = new List<ushort>(ls);
        }

        public bool ContainsOpenActId(ushort id)
        {
            // Before SetOpenActIds is called, every ID reports as not open.
            if (m_OpenActIds == null)
                return false;
            return m_OpenActIds.Contains(id);
        }
        /// <summary>
        /// Exchange state per activity ID. Only SendMsgGetActivityExchangeInfo responses add
        /// entries, keyed by the activity ID inside the response.
        /// </summary>
        public Dictionary<ushort, ActivityExchange> ActivityExchangeDict = new Dictionary<ushort, ActivityExchange>();
        /// <summary>
        /// Invoked with true after both the full and the incremental star-avenue updates.
        /// </summary>
        public Action<bool> StarLightEvent;
        #endregion

        #region 狂欢基金

        public const string Str_OpenCarnivalActivityHandle = "Str_OpenCarnivalActivityHandle";

        /// <summary>
        /// Set by the carnival info response: true only when its m_nMsgCode is 0, and any error
        /// code makes it false.
        /// </summary>
        private bool m_CarnivalOpen;
        public bool CarnivalOpen
        {
            get
            {
                return m_CarnivalOpen;
            }
        }
        #endregion

        #region 星耀之路
        /// <summary>
        /// Activity config entry with ID 45, chosen in RegisterMessage. Null until then, so
        /// IsOpenStarLight is false and CheckIsClose broadcasts nothing before registration.
        /// </summary>
        private Item_t_activity config; 
        /// <summary>
        /// Last open state seen by CheckIsClose. It starts false, so the first tick after the
        /// activity becomes open broadcasts true.
        /// </summary>
        private bool isOpenStarLight;

        private byte m_CommUnreceived;
        private byte m_VipUnreceived;

        /// <summary>
        /// Handle of the polling timer, kept so that a repeated RegisterMessage can remove the old
        /// timer before adding a new one.
        /// </summary>
        private Common.Timer timer;

        #endregion

        /// <summary>
        /// Registers push handlers, picks config entry 45 and restarts the polling timer. The
        /// handlers stay attached until they are replaced or nulled in RemoveMessage.
        /// </summary>
        public void RegisterMessage()
        {

            // The stored open-activity list drives GetOpenContains and, through it,
            // IsOpenSongZiTreasure, IsOpenLuckyRoulette and IsActivityLevelOpen.
            AppInterface.ClientHandle.RegMsg_Activity_GetOpenInfoRes(RegMsg_Activity_GetOpenInfoRes);

            // 特惠礼包 START
            AppInterface.ClientHandle.RegMsg_DiscountGift_NotifyInfo(OnSpecialGiftBuySucceed);
            AppInterface.ClientHandle.RegMsg_GetActivityDiscountGiftRes(RegMsg_GetActivityDiscountGiftRes);
            // 特惠礼包 END

            // 星辰之旅
            AppInterface.ClientHandle.RegMsg_ActivitySynStarAvenue(OnSynStarAvenueInfo);

            // 舞娘活动
            AppInterface.ClientHandle.RegMsg_GetActivityDancerGiftInfo(OnSynDancerGiftInfo);
            AppInterface.ClientHandle.RegMsg_GetDancerGiftRewardRes(GetDancerGiftRewardRes);

            // 松子收集活动
            AppInterface.ClientHandle.RegMsg_SendPinenutsCollectionReward(OnSynSendPinenutsCollectionReward);

            //转盘活动
            AppInterface.ClientHandle.RegMsg_GetRouletteCountReward(RegMsg_GetRouletteCountReward);

            //时段推送团子的礼物活动
            AppInterface.ClientHandle.OnPushMsg_GetADGiftInfo(OnPushSendMsg_GetADGiftInfo);

            //狂欢活动
            AppInterface.ClientHandle.RegOpenCarnivalActivityHandle(RegOpenCarnivalActivityHandle);

            //祈愿活动
            AppInterface.ClientHandle.RegPushMsgPrayFree(OnPrayFreeRes);
            AppInterface.ClientHandle.RegPushMsgPrayInfo(OnPrayInfoRes);

            AppInterface.ClientHandle.OnSyncEsteemGuide(OnSyncEsteemGuideRes);

            // 直充回归活动
            AppInterface.ClientHandle.RegisterMsg_UpdateActRechargeBuyInfo(RegisterMsg_UpdateActRechargeBuyInfo);

            // 星耀之路
            foreach (Item_t_activity i in Config_t_activity.Singleton.Array)
            {
                if (i.f_ID == 45)
                {
                    config = i;
                    break;
                }
            }

            // Without this removal, each repeated registration would add another timer calling
            // CheckIsClose.
            if (timer != null)
            {
                Common.TimerManager.Remove(timer);
                timer = null;
            }

            // Calls CheckIsClose on each tick with an interval of 2 and a repeat count of
            // Int32.MaxValue - 1; the returned handle is what the removal above relies on.
            timer = Common.TimerManager.AddTimerReturn(2, CheckIsClose, Int32.MaxValue - 1);
        }

        /// <summary>
        /// Passing null replaces each handler named here. The VIP push and pray groups are cleared
        /// through their bulk removal calls.
        /// </summary>
        public void RemoveMessage()
        {
            AppInterface.ClientHandle.RegMsg_Activity_GetOpenInfoRes(null);
            // 特惠礼包 START
            AppInterface.ClientHandle.RegMsg_DiscountGift_NotifyInfo(null);
            // 特惠礼包 END

            //星辰之旅
            AppInterface.ClientHandle.RegMsg_ActivitySynStarAvenue(null);

            AppInterface.ClientHandle.RegMsg_GetDancerGiftRewardRes(null);
            AppInterface.ClientHandle.RegMsg_GetActivityDancerGiftInfo(null);

            AppInterface.ClientHandle.RegMsg_SendPinenutsCollectionReward(null);

            AppInterface.ClientHandle.RemoveAllVIPPushRegisterMsg();
            AppInterface.ClientHandle.RemoveAllPrayMsg();
        }

        /// <summary>
        /// Resets only the dancer gift flag; every other cached field keeps its value across this
        /// call.
        /// </summary>
        public void ClearData()
        {
           
            dancerGiftIsOpen = false;
        }

        /// <summary>
        /// Intentionally empty per-frame hook; periodic work runs through the timer started in
        /// RegisterMessage.
        /// </summary>
        void IClentDataProcesser.Update()
        {
        }

        #region 特惠礼包

        /// <summary>
        /// 这个是活动的协议
        /// </summary>
        /// <param name="onReturn"></param>
        private void RegMsg_Activity_GetOpenInfoRes(object onReturn)
        {
            // The payload arrives untyped, so the direct cast throws InvalidCastException if any
            // other message type is delivered. The whole open list is replaced on each response.
            GameMsg_S2C_Activity_GetOpenInfo msg = (GameMsg_S2C_Activity_GetOpenInfo) onReturn;
            openActivityIds = new List<ushort>(msg.OpeningActiviesIds);
        }

        /// <summary>
        /// Returns false for every ID until the first open-info response arrives.
        /// </summary>
        public bool GetOpenContains(ushort id)
        {
            if (openActivityIds == null)
                return false;
            return openActivityIds.Contains(id);
        }

        private uint dancerGiftId;
        private bool dancerGiftIsOpen;

        public uint DancerGiftId => dancerGiftId;

        public bool DancerGiftIsOpen => dancerGiftIsOpen;

        /// <summary>
        /// Pushed when a dancer gift becomes available. It marks the gift open and remembers its ID
        /// until GetDancerGiftRewardRes clears both.
        /// </summary>
        private void OnSynDancerGiftInfo(GameMsg_S2C_PushDancerGiftOpenInfo msg)
        {
            dancerGiftIsOpen = true;
            dancerGiftId = msg.m_nGiftID;
            Messenger<bool, uint>.Broadcast(Activity_DancerGiftIsShow, true, msg.m_nGiftID);
        }

        /// <summary>
        /// Clears the magnification display first, then shows the single pushed reward item in the
        /// reward window.
        /// </summary>
        private void OnSynSendPinenutsCollectionReward(GameMsg_S2C_SendPinenutsCollectionReward msg)
        {
            Messenger<bool>.Broadcast(Str_ClearSongZiMag, true);
            List<RewardItemElem> rewardsList = new List<RewardItemElem>();
            rewardsList.Add(msg.m_Item);
            UI_ItemRewardWnd.Create(rewardsList, UIFlag.none);
        }

        /// <summary>
        /// Counts a purchase per charge ID. The map is created on the first notification; an
        /// existing key is incremented and a new key starts at 1. Charge 7 arriving twice gives a
        /// count of 2.
        /// </summary>
        private void OnSpecialGiftBuySucceed(GameMsg_S2C_DiscountGift_NotifyInfo msg)
        {
            if(m_mapSpecialGiftChargeCount == null)
            {
                m_mapSpecialGiftChargeCount = new Dictionary<uint, uint>();
                m_mapSpecialGiftChargeCount[msg.m_chargeID] = 1;
            }
            else if(m_mapSpecialGiftChargeCount.ContainsKey(msg.m_chargeID))
            {
                m_mapSpecialGiftChargeCount[msg.m_chargeID]++;
            }
            else
            {
                m_mapSpecialGiftChargeCount[msg.m_chargeID] = 1;
            }
            Messenger<uint>.Broadcast(Activity_OnBuySpecialGiftFinished, msg.m_chargeID);
        }

        /// <summary>
        /// Returns the cached exchange for the activity, or a new empty ActivityExchange that is
        /// not added to the dictionary, so changes made to that fallback object are not kept.
        /// </summary>
        public ActivityExchange GetActivityExchangeByType(ActivityType activityType)
        {
            ushort id = (ushort) activityType;
            if (ActivityExchangeDict.ContainsKey(id))
            {
                return ActivityExchangeDict[id];
            }

            return new ActivityExchange();
        }

        /// <summary>
        /// On success the response's exchange is stored under the activity ID it carries, not under
        /// the requested ID, and only then is the callback invoked. On failure the callback is
        /// skipped and a localized error box is shown.
        /// </summary>
        public void SendMsgGetActivityExchangeInfo(uint activityID, Action callback)
        {
            UIMessageMgr.ShowMsgWait(true);

            AppInterface.ClientHandle.SendMsg_Activity_GetActivityExchangeInfo(activityID,
                delegate(GameMsg_S2C_Activity_GetActivityExchangeInfoRes res)
                {
                    UIMessageMgr.ShowMsgWait(false);
                    if (res.m_nMsgCode == 0)
                    {
                        ActivityExchangeDict[res.m_exchange.m_nActivityId] = res.m_exchange;
                        if (callback != null)
                        {
                            callback();
                        }
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
                    }
                }
            );
        }


        /// <summary>
        /// On success the claimed amount is added to the activity's exchange record, both success
        /// events are broadcast and the callback receives the claimed count.
        /// </summary>
        public void SendMsgGetActivityExchangeReward(ushort activityID, ushort exchangeID, byte exchargeCount, Action<int> callback)
        {
            UIMessageMgr.ShowMsgWait(true);

            AppInterface.ClientHandle.SendMsg_Activity_GetActivityExchangeReward(activityID, exchangeID, exchargeCount,
                delegate(GameMsg_S2C_Activity_GetActivityExchangeRewardRes res)
                {
                    UIMessageMgr.ShowMsgWait(false);
                    if (res.m_nMsgCode == 0)
                    {
                        // The response's activity ID is cast to ActivityType and back to ushort
                        // inside GetActivityExchangeByType. If no info was fetched for it, the
                        // record update lands in a throwaway object.
                        ActivityExchange activityExchange = CSingleton<ClientActivity>.Singleton.GetActivityExchangeByType((ActivityType) res.m_nActivityId);
                        // Counts accumulate per exchange ID: a record of 3 plus m_nNum 2 becomes
                        // 5, while an absent ID starts at m_nNum.
                        if (activityExchange.m_mapRecord.ContainsKey(res.m_nId))
                        {
                            activityExchange.m_mapRecord[res.m_nId] += res.m_nNum;
                        }
                        else
                        {
                            activityExchange.m_mapRecord[res.m_nId] = res.m_nNum;
                        }

                        Messenger.Broadcast(Str_GetActivityExchangeRewardSuccessWithoutParam);
                        Messenger<int,int,int>.Broadcast(Str_GetActivityExchangeRewardSuccess, res.m_nActivityId,res.m_nId,res.m_nNum);
                        if (callback != null)
                        {
                            callback(res.m_nNum);
                        }
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
                    }
                }
            );
        }

        /// <summary>
        /// Fire-and-forget request; the answer is handled by RegMsg_GetActivityDiscountGiftRes,
        /// which RegisterMessage attached.
        /// </summary>
        public void GetSpecialGiftInfo()
        {
            AppInterface.ClientHandle.SendMsg_GetActivityDiscountGift();
        }

        /// <summary>
        /// Replaces the activity ID, the end time and the whole count map with the server's values,
        /// discarding counts accumulated from purchase notifications.
        /// </summary>
        private void RegMsg_GetActivityDiscountGiftRes(GameMsg_S2C_GetActivityDiscountGiftRes msg)
        {
            m_specialGiftActivityID = msg.m_nActivityID;
            m_specialGiftEndTime = msg.m_nEndTime;
            m_mapSpecialGiftChargeCount = msg.m_mapChargeCount;
            Messenger.Broadcast(Str_RefreshSpecialGiftTime);
        }

        /// <summary>
        /// Resolves the gift config ID to its recharge ID before the lookup, because counts are
        /// keyed by recharge ID. It returns 0 when no map exists yet or the recharge ID has no
        /// entry.
        /// </summary>
        public uint GetSpecialGiftChargeCount(uint id)
        {
            var item = Array.Find(Config_t_activity_recharge_shopping1.Singleton.Array,i => i.f_ID == id);

            uint chargeCount;
            if (m_mapSpecialGiftChargeCount != null && m_mapSpecialGiftChargeCount.TryGetValue(item.f_RechargeID, out chargeCount))
            {
                return chargeCount;
            }

            return 0;
        }

        /// <summary>
        /// Resolves the config entry and hands the purchase to ClientVIP.Charge with its recharge
        /// ID. An unknown ID only logs an error.
        /// </summary>
        public void BuySpecialGift(uint id)
        {
            var item = Array.Find(Config_t_activity_recharge_shopping1.Singleton.Array,i => i.f_ID == id);
            if (item == null)
            {
                Debug.LogError($"此特惠礼包不存在，id: {id}");
                return;
            }
            CSingleton<ClientVIP>.Singleton.Charge(item.f_RechargeID);
        }

        /// <summary>
        /// 判断是否还在倒计时期，用于陈列处的显示
        /// </summary>
        /// <returns></returns>
        public (bool, bool) SpecialGiftNotEnded(string strDay, string strHours, out int leftSeconds,
            out string leftTimeString)
        {
            // Seconds left are the end time minus server time, with the end time cast to int. End
            // 1000 and now 400 give 600. The returned pair means still counting down and more than
            // one full day left.
            int severerTime = CSingleton<ClientPlayer>.Singleton.SavedServerTime;
            leftSeconds = (int) m_specialGiftEndTime - severerTime;

            if (leftSeconds > 0)
            {
                // 200000 seconds gives 2 days 7:33:20, so days is 2 and the day format is filled
                // with 2. hours is TotalHours truncated and therefore already includes the days.
                TimeSpan ts = TimeSpan.FromSeconds(leftSeconds);
                int days = ts.Days;
                int hours = (int)ts.TotalHours;
                int minutes = ts.Minutes;
                int seconds = ts.Seconds;

                // Over one full day the day format is used; otherwise the hours, minutes and
                // seconds format. Exactly one day and some hours uses the hour format, with the day
                // counted in the hours, e.g. 1 day 3 hours gives 27 hours.
                if (days > 1)
                {
                    leftTimeString = string.Format(strDay, days);
                }
                else
                {
                    leftTimeString = string.Format(strHours, hours, minutes, seconds);
                }

                // The second flag is true exactly when the day format was chosen above.
                return (true, days > 1);
            }

            // An expired or never-set end time (end 0) lands here. leftSeconds still returns the
            // zero or negative difference, and the string is null.
            leftTimeString = null;
            return (false, false);
        }

        /// <summary>
        /// Always uses the hours, minutes and seconds format with the days folded into the hours.
        /// Otherwise it matches the overload above, including the more-than-one-day flag in the
        /// result.
        /// </summary>
        public (bool, bool) SpecialGiftNotEnded(string strHours, out int leftSeconds, out string leftTimeString)
        {
            int severerTime = CSingleton<ClientPlayer>.Singleton.SavedServerTime;
            leftSeconds = (int)m_specialGiftEndTime - severerTime;

            if (leftSeconds > 0)
            {
                TimeSpan ts = TimeSpan.FromSeconds(leftSeconds);
                int days = ts.Days;
                int hours = ts.Hours;
                int minutes = ts.Minutes;
                int seconds = ts.Seconds;

                // 100000 seconds is 1 day 3:46:40, so hours becomes 3 + 24 = 27 and the text shows
                // 27 hours, 46 minutes and 40 seconds.
                hours += days * 24;
                leftTimeString = string.Format(strHours, hours, minutes, seconds);

                return (true, days > 1);
            }
            leftTimeString = null;
            return (false, false);
        }

        #endregion

        #region 五彩残卷

        public bool StarRechargeBtnShow()
        {
            // Reads the star-light recharge config entries with IDs 3 and 4. The button is hidden
            // when m_nLight equals the recharge ID of either one.
            Item_t_activity_starlight_recharge level6 = Array.Find(Config_t_activity_starlight_recharge.Singleton.Array, i => i.f_ID == 3);
            Item_t_activity_starlight_recharge level20 = Array.Find(Config_t_activity_starlight_recharge.Singleton.Array, i => i.f_ID == 4);

            if (m_nLight == level6.f_RechargeID || m_nLight == level20.f_RechargeID)
            {
                return false;
            }

            return true;
        }

        #endregion
        #region 星辰之旅

        /// <summary>
        /// The wait mask stays up until OnGetStarAvenueRes hides it.
        /// </summary>
        public void GetStarAvenueInfo()
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsg_GetActivityStarAvenue(OnGetStarAvenueRes);
        }

        private void OnGetStarAvenueRes(GameMsg_S2C_ActivityGetStarAvenueRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
            }
            else
            {
                {
                    // Clears the old lists, then points the fields at the server's lists. The
                    // appended zeros therefore also appear in the res.m_starAvenue object that is
                    // broadcast below.
                    m_setNormalRecord.Clear();
                    m_setRedRecord.Clear();
                    m_nExp = res.m_starAvenue.m_nExp;
                    m_nLevel = res.m_starAvenue.m_nLevel;
                    m_nLight = res.m_starAvenue.m_nLight;
                    m_setNormalRecord = res.m_starAvenue.m_setNormalRecord;
                    m_setRedRecord = res.m_starAvenue.m_setRedRecord;
                    m_CurrBuyLevel = res.m_starAvenue.m_nBuyLevelTimes;
                    // Adding level 0 to both records means the reward scans, which start at level
                    // 0, never report level 0 as unclaimed.
                    m_setNormalRecord.Add(0);
                    m_setRedRecord.Add(0);
                    Messenger<ActivityStarAvenue>.Broadcast(Activity_GetStarAvenueInfo, res.m_starAvenue);
                    StarLightEvent?.Invoke(true);
                }
            }
        }

        /// <summary>
        /// Server push with only experience and level. Claimed records, light and bought levels
        /// keep their values from the last full response.
        /// </summary>
        private void OnSynStarAvenueInfo(GameMsg_S2C_ActivitySynStarAvenue res)
        {
            m_nExp = res.m_nExp;
            m_nLevel = res.m_nLevel;
            StarLightEvent?.Invoke(true);
            Messenger<GameMsg_S2C_ActivitySynStarAvenue>.Broadcast(Activity_OnSynStarAvenueInfo, res);
        }

        /// <summary>
        /// The request is remembered in m_msg so that OnGetStarAvenueRewardRes can broadcast which
        /// level and track were claimed.
        /// </summary>
        public void GetStarAvenueRewardInfo(byte level, bool isLight)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_ActivityStarAvenueReward msg = new GameMsg_C2S_ActivityStarAvenueReward();
            msg.m_nLevel = level;
            msg.m_bLight = isLight;
            m_msg = msg;
            AppInterface.ClientHandle.SendMsg_GetActivityStarAvenueRewardRes(msg, OnGetStarAvenueRewardRes);
        }


        /// <summary>
        /// On success it broadcasts the stored request rather than data from the response. Records
        /// are not updated here; listeners or a later full info response must do that.
        /// </summary>
        private void OnGetStarAvenueRewardRes(GameMsg_S2C_ActivityStarAvenueRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
            }
            else
            {
                {
                    Messenger<GameMsg_C2S_ActivityStarAvenueReward>.Broadcast(ClientActivity.Activity_StarAvenueRewardRes, m_msg);
                }
            }
        }

        /// <summary>
        /// The response handler replaces the current rank page, the player's own rank and CurrPage.
        /// </summary>
        public void GetStarAvenueRankInfo(byte m_nCount, ushort m_nPage)
        {
            GameMsg_C2S_ActivityStarAvenueRank msg = new GameMsg_C2S_ActivityStarAvenueRank();

            msg.m_nCount = m_nCount;
            msg.m_nPage = m_nPage;
            AppInterface.ClientHandle.SendMsg_GetActivityStarAvenueRankRes(msg, OnGetStarAvenueRankRes);
        }

        /// <summary>
        /// Same as GetStarAvenueRankInfo, but for a request message the caller has already built;
        /// both share the same response handler.
        /// </summary>
        public void SendMsg_GetActivityStarAvenueRank(GameMsg_C2S_ActivityStarAvenueRank msg)
        {
            AppInterface.ClientHandle.SendMsg_GetActivityStarAvenueRankRes(msg, OnGetStarAvenueRankRes);
        }
        
        
        /// <summary>
        /// Copies each returned row into a fresh StarLightRankItemData with isSelected false, then
        /// broadcasts a parameterless event so listeners read CurrRowItemDataList.
        /// </summary>
        private void OnGetStarAvenueRankRes(GameMsg_S2C_ActivityStarAvenueRankRes res)
        {
            m_nMyRank = res.m_nMyRank;
            currPage = res.m_nPage;
            currRowItemDataList.Clear();
            for (int i = 0, max = res.m_mapRank.Count; i < max; i++)
            {
                StarLightRankItemData rowItemData = new StarLightRankItemData();
                rowItemData.rowInfo = res.m_mapRank[i];
                rowItemData.isSelected = false;
                currRowItemDataList.Add(rowItemData);
            }

            Messenger.Broadcast(Activity_OnGetStarAvenueRankRes);
        }

        /// <summary>
        /// CurrLevelUpCount must already hold the number of levels being bought, because the
        /// response handler adds it to m_CurrBuyLevel.
        /// </summary>
        public void SendMsg_ActivityStarAvenueBuyLevel(byte index)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            AppInterface.ClientHandle.SendMsg_ActivityStarAvenueBuyLevel(index, ActivityStarAvenueBuyLevelRes);
        }

        public void ActivityStarAvenueBuyLevelRes(GameMsg_S2C_ActivityStarAvenueBuyLevelRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // Each purchase queued in GameHelper.buyGoodsDataForStats is reported as a
                // virtual-currency spend, and the queue is then emptied. This happens only on
                // success; after a failure the queue keeps its entries.
                var listDatas = GameHelper.buyGoodsDataForStats;
                for (int i = 0; i < listDatas.Count; i++)
                {
                    AnalysisManager.FireBaseVirtual(AnalysisEventType.SPEND_VIRTUAL_SURRENCY, listDatas[i].costCount, "3",
                        listDatas[i].buyItemIDs.ToString()
                    );
                }
                
                GameHelper.buyGoodsDataForStats.Clear();
                // The sum is cast to byte, so only the low 8 bits remain: 3 + 2 gives 5, but 250 +
                // 10 gives 4.
                m_CurrBuyLevel = (byte)(m_CurrBuyLevel + m_CurrLevelUpCount);

                Messenger.Broadcast(ClientActivity.Activity_StarAvenueBuyLevelRes);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
            }
        }

        /// <summary>
        /// Colour components are given as value over 255 because Unity Color takes floats from 0 to
        /// 1; together with the sizes below they style rank rows, with white and size 24 as the
        /// common case.
        /// </summary>
        public static Color firColor = new Color(251 / 255.0f, 238 / 255.0f, 40 / 255.0f);
        public static Color secColor = new Color(196 / 255.0f, 1, 245 / 255.0f);
        public static Color thirdColor = new Color(1, 221 / 255.0f, 190 / 255.0f);

        public static Color commonColor = new Color(1, 1, 1);

        public static int firRankSize = 30;
        public static int secRankSize = 26;
        public static int commonRankSize = 24;

        /// <summary>
        /// Does not check m_nMsgCode. Whatever level sets the response carries are appended to the
        /// records, and then the callback receives the response.
        /// </summary>
        public void SendMsgActivityStarAvenueBatchReward(GameMsg_C2S_Activity_StarAvenueBatchReward msg, Action<GameMsg_S2C_Activity_StarAvenueBatchRewardRes> back)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            AppInterface.ClientHandle.SendMsgActivityStarAvenueBatchReward(msg,
                delegate(GameMsg_S2C_Activity_StarAvenueBatchRewardRes res)
            {
                UIMessageMgr.ShowMsgWait(false);
                if (res.m_setNormalLevel.Count > 0)
                {
                    // NormalRecord and RedRecord return the same list objects as the private
                    // fields, so AddRange updates the cached records directly; duplicates are not
                    // filtered.
                    NormalRecord.AddRange(res.m_setNormalLevel);
                }
                
                if (res.m_setLuxuryLevel.Count > 0)
                {
                    RedRecord.AddRange(res.m_setLuxuryLevel);
                }

                back?.Invoke(res);
            });
        }

        #endregion
        #region 星耀之路
        /// <summary>
        /// False before RegisterMessage has picked config entry 45; otherwise it asks that entry
        /// whether the current server DateTime lies in its open period.
        /// </summary>
        public bool IsOpenStarLight
        {
            get
            {
                if (config == null)
                {
                    return false;
                }

                return config.IsOpen(CSingleton<ClientPlayer>.Singleton.CurDtServerTime);
            }
        }

        /// <summary>
        /// Requires both activity 67 in the server's open list and a role level at or above the
        /// unlock level of levellock config 2; the negated comparison is the same as level &gt;=
        /// unlock.
        /// </summary>
        public bool IsOpenSongZiTreasure
        {
            get
            {
                return GetOpenContains(67)
                       && !(CSingleton<ClientPlayer>.Singleton.RoleInfo.Level <
                            Config_t_levellock.Singleton.GetConfig(2).f_UnlockLevel);
            }
        }

        /// <summary>
        /// Same pattern as IsOpenSongZiTreasure, but with activity 68 and levellock config 1.
        /// </summary>
        public bool IsOpenLuckyRoulette
        {
            get
            {
                return (GetOpenContains(68) &&
                        !(CSingleton<ClientPlayer>.Singleton.RoleInfo.Level <
                          Config_t_levellock.Singleton.GetConfig(1)
                              .f_UnlockLevel));
            }
        }

        public bool IsActivityLevelOpen(uint id)
        {
            // Only ID 68 is gated: it returns false when the lucky roulette is closed. Every other
            // ID returns true whatever its open state.
            return !(id == 68 && !IsOpenLuckyRoulette);
        }

        public bool IsOpenMagicMark
        {
            get
            {
                if (magicMark_activity == null)
                {
                    return false;
                }

                return magicMark_activity.IsOpen(CSingleton<ClientPlayer>.Singleton.CurDtServerTime);
            }
        }

        public bool IsOpenCarnival
        {
            get
            {
                // Constant: the carnival is always treated as open here; the server-driven flag is
                // CarnivalOpen.
                return true;
            }
        }

        public bool IsOpenFishExchange
        {
            get
            {
                if (fish_exchange_activity == null)
                {
                    return false;
                }

                return fish_exchange_activity.IsOpen(CSingleton<ClientPlayer>.Singleton.CurDtServerTime);
            }
        }

        /// <summary>
        /// Both fields are looked up once when the instance is created. The IdolRoad_* properties
        /// instead look up their entries on every read.
        /// </summary>
        private Item_t_activity magicMark_activity = Config_t_activity.Singleton.GetConfig(58);
        private Item_t_activity fish_exchange_activity = Config_t_activity.Singleton.GetConfig(54);

        /// <summary>
        /// Timer callback. It broadcasts only on a change of state, so listeners receive one event
        /// per open or close transition instead of one per tick.
        /// </summary>
        private void CheckIsClose()
        {
            var temp = IsOpenStarLight;
            if (isOpenStarLight != temp)
            {
                isOpenStarLight = temp;
                Messenger<bool>.Broadcast(Activity_StarLightIsShow, temp);
            }
        }


        /// <summary>
        /// Scratch lists that are cleared and refilled on each call rather than allocated anew;
        /// their contents are only meaningful inside the call that fills them.
        /// </summary>
        private List<byte> tempList = new List<byte>();
        private List<byte> m_commTempList = new List<byte>();
        private List<byte> m_vipTempList = new List<byte>();

        /// <summary>
        /// 返回是否有奖励可以领取,并且赋赋值已经领取的等级
        /// </summary>
        /// <returns>true有可以领取，false没有可以领取</returns>
        public bool HasRewardsToReceive_StarLightRoad()
        {
            // Builds the levels 0 through m_nLevel inclusive; level 3 gives [0, 1, 2, 3].
            tempList.Clear();
            for (int i = 0; i <= m_nLevel; i++)
            {
                tempList.Add((byte) i);
            }

            // With light set, both tracks count: any level missing from the normal record, or else
            // from the luxury record, returns true. m_CommUnreceived is not touched in this
            // branch.
            if (m_nLight != 0)
            {
                for (int i = 0, j = tempList.Count; i < j; i++)
                {
                    if (!m_setNormalRecord.Contains(tempList[i]))
                    {
                        return true;
                    }
                }

                for (int i = 0, j = tempList.Count; i < j; i++)
                {
                    if (!m_setRedRecord.Contains(tempList[i]))
                    {
                        return true;
                    }
                }

                return false;
            }
            else
            {
                // Without light, only the normal track is checked. The first unclaimed level is
                // stored: level 3 with normal record [0, 1] stores 2 and returns true.
                for (int i = 0, j = tempList.Count; i < j; i++)
                {
                    if (!m_setNormalRecord.Contains(tempList[i]))
                    {
                        m_CommUnreceived = tempList[i];
                        return true;
                    }
                }

                // Every level up to the current one is claimed, so the stored position is the
                // current level itself.
                m_CommUnreceived = (byte) CSingleton<ClientActivity>.Singleton.m_nLevel;
                return false;
            }
        }


        /// <summary>
        /// Returns one less than the first unclaimed normal level, which is the last level of the
        /// claimed run from 0. With record [0, 1, 2] and level 5, the first gap is 3 and it returns
        /// 2; with nothing unclaimed it returns the level.
        /// </summary>
        public byte GetCommUnreceived
        {
            get
            {
                m_commTempList.Clear();
                for (int i = 0; i <= m_nLevel; i++)
                {
                    m_commTempList.Add((byte) i);
                }

                for (int i = 0, j = m_commTempList.Count; i < j; i++)
                {
                    if (!m_setNormalRecord.Contains(m_commTempList[i]))
                    {
                        m_CommUnreceived = (byte) (m_commTempList[i] - 1);
                        return m_CommUnreceived;
                    }
                }

                m_CommUnreceived = (byte) CSingleton<ClientActivity>.Singleton.m_nLevel;
                return m_CommUnreceived;
            }
        }
        
        /// <summary>
        /// Same scan as GetCommUnreceived over the luxury record, but only when light is set;
        /// otherwise it stores and returns 0. When everything is claimed it returns the level
        /// without updating m_VipUnreceived.
        /// </summary>
        public byte GetVipUnreceived
        {
            get
            {
                m_vipTempList.Clear();
                for (int i = 0; i <= m_nLevel; i++)
                {
                    m_vipTempList.Add((byte)i);
                }

                if (m_nLight != 0)
                {
                    for (int i = 0, j = m_vipTempList.Count; i < j; i++)
                    {
                        if (!m_setRedRecord.Contains(m_vipTempList[i]))
                        {
                            m_VipUnreceived = (byte)(m_vipTempList[i] - 1);
                            return m_VipUnreceived;
                        }
                    }

                    return (byte)m_nLevel;
                }
                return (m_VipUnreceived = 0);
            }
        }

        /// <summary>
        /// The road check runs first and can also update m_CommUnreceived as a side effect; the
        /// task check runs only if the road check finds nothing.
        /// </summary>
        public bool isNeedShowRedPoint()
        {
            return HasRewardsToReceive_StarLightRoad() ||
                   CSingleton<ClientTask>.Singleton.HasRewardsToReceive_StarLightTask();
        }
        #endregion

        /// <summary>
        /// These three properties look up config entries 50, 51 and 52 on each read and test them
        /// against the current server DateTime.
        /// </summary>
        public bool IdolRoad_DropIsOpen
        {
            get
            {
                return Config_t_activity.Singleton.GetConfig(50)
                    .IsOpen(CSingleton<ClientPlayer>.Singleton.CurDtServerTime);
            }
        }

        public bool IdolRoad_ExchangeIsOpen
        {
            get
            {
                return Config_t_activity.Singleton.GetConfig(51)
                    .IsOpen(CSingleton<ClientPlayer>.Singleton.CurDtServerTime);
            }
        }

        public bool IdolRoad_RecycleIsOpen
        {
            get
            {
                return Config_t_activity.Singleton.GetConfig(52)
                    .IsOpen(CSingleton<ClientPlayer>.Singleton.CurDtServerTime);
            }
        }

        /// <summary>
        /// Updated by both recycle responses: from the info request and after each successful
        /// recycle.
        /// </summary>
        public uint HasRecycleRewardCount { get; private set; }

        public void SendMsgGetRecycleInfo()
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsg_Idol_Activity_GetItemRecyle(new GameMsg_C2S_GetItemRecyle(),
                SendMsgGetRecycleInfoRes);
        }

        /// <summary>
        /// On failure HasRecycleRewardCount keeps its previous value and a localized error box is
        /// shown.
        /// </summary>
        private void SendMsgGetRecycleInfoRes(GameMsg_S2C_GetItemRecyleRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                HasRecycleRewardCount = msg.rewardCount;
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
            }
        }

        public void SendMsgRecycleItems(List<RewardItemElem> recycleList)
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsg_Idol_Activity_ItemRecyle(new GameMsg_C2S_ItemRecyle(recycleList),
                SendMsgRecycleItemsRes);
        }

        /// <summary>
        /// On success the new recycle count is stored before the reward list is broadcast, so
        /// listeners already see the updated count.
        /// </summary>
        private void SendMsgRecycleItemsRes(GameMsg_S2C_ItemRecyleRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                HasRecycleRewardCount = msg.m_nRecyleNum;
                Messenger<List<RewardItemElem>>.Broadcast(Str_RecycleIdolItemsSuccess, msg.m_listRewards);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
            }
        }

        public void SendMsgGetBusinessExchangeInfo()
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsg_Business_GetExchangeInfo(new GameMsg_C2S_GetWitchshopExchange(),
                OnGetBusinessExchangeResHandle);
        }

        /// <summary>
        /// A successful response without exchange info leaves _BusineExchangeInfo unchanged and
        /// broadcasts nothing.
        /// </summary>
        private void OnGetBusinessExchangeResHandle(GameMsg_S2C_GetWitchshopExchangeRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                if (msg.m_exchangeInfo != null)
                {
                    _BusineExchangeInfo = msg.m_exchangeInfo;
                    Messenger.Broadcast(MsgGetBusinessExchangeListRes);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
            }
        }

        /// <summary>
        /// Exchange state; m_mapTotal counts exchanges per byte-sized exchange key and is updated
        /// locally after each successful exchange.
        /// </summary>
        public BusinessExchangeInfo _BusineExchangeInfo;
        private ushort CurrExchangeId;
        private byte ExchangeNum;

        /// <summary>
        /// The ID and count are stored because OnExchangeResHandle does not take the exchange ID
        /// from the response; overlapping requests share these fields.
        /// </summary>
        public void SendMsgExchange(ushort exchangeID, byte changeNum)
        {
            UIMessageMgr.ShowMsgWait(true);
            CurrExchangeId = exchangeID;
            ExchangeNum = changeNum;
            AppInterface.ClientHandle.SendMsgBusinessExchangeItems(new GameMsg_C2S_WitchshopExchange(exchangeID, changeNum), OnExchangeResHandle);
        }

        private void OnExchangeResHandle(GameMsg_S2C_WitchshopExchangeRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                Item_t_Witchshop config = Config_t_Witchshop.Singleton.GetConfig(CurrExchangeId);
                if (config != null)
                {
                    // The record is keyed by byte, so the ushort ID keeps only its low 8 bits: 12
                    // stays 12, while 300 would become 44.
                    byte changeId = (byte) CurrExchangeId;
                    // Only exchanges with a positive limit are tracked. Each successful request
                    // adds 1, not ExchangeNum, so exchanging 5 at once still raises the count by
                    // one.
                    if (config.f_ExchangeLimit > 0)
                    {
                        if (CSingleton<ClientActivity>.Singleton._BusineExchangeInfo.m_mapTotal
                            .ContainsKey(changeId))
                        {
                            byte _changeNum = CSingleton<ClientActivity>.Singleton._BusineExchangeInfo.m_mapTotal[changeId];
                            CSingleton<ClientActivity>.Singleton._BusineExchangeInfo.m_mapTotal[changeId] =
                                ++_changeNum;
                        }
                        else
                        {
                            CSingleton<ClientActivity>.Singleton._BusineExchangeInfo.m_mapTotal[changeId] = 1;
                        }
                    }
                }

                // Two broadcasts follow: a parameterless refresh under a literal event name, then
                // the response together with the exchange ID stored when the request was sent.
                Messenger.Broadcast("Str_OnRefreshFishMeat");
                Messenger<GameMsg_S2C_WitchshopExchangeRes, ushort>.Broadcast(Activity_BusinessExchangeRes, msg,
                    CurrExchangeId);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
            }
        }

        /// <summary>
        /// The untyped response is cast with as and used without a null check. onReturn runs only
        /// on success and is not null-checked either.
        /// </summary>
        public void BuyLimitedTimePurchaseGoods(byte id, byte count, Action onReturn)
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsg_GetActTimeLimitBuyReward(id, count, (object ret) =>
            {
                UIMessageMgr.ShowMsgWait(false);
                GameMsg_S2C_DoActivityTimeLimitBuyRes resMsg = ret as GameMsg_S2C_DoActivityTimeLimitBuyRes;
                if (resMsg.m_nMsgCode == 0)
                {
                    onReturn();
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resMsg.m_nMsgCode.ToString()), null, null);
                }
            });
        }

        // 发送请求 是否开启狂欢活动
        public void SendMsg_ISOpenCarnivalActivityHandle(GameMsg_C2S_ActivityCarnivalInfo msg)
        {
            // The server's answer comes back through RegOpenCarnivalActivityHandle, registered in
            // RegisterMessage, rather than through a callback.
            AppInterface.ClientHandle.SendMsg_ISOpenCarnivalActivityHandle(new GameMsg_C2S_ActivityCarnivalInfo());
        }

        private void RegOpenCarnivalActivityHandle(GameMsg_S2C_ActivityCarnivalInfoRes onReturn)
        {
            // Open means the response code was 0; the whole response is broadcast either way so
            // listeners can react to the code.
            m_CarnivalOpen = onReturn.m_nMsgCode != 0 ? false : true;
            Messenger<GameMsg_S2C_ActivityCarnivalInfoRes>.Broadcast(Str_OpenCarnivalActivityHandle, onReturn);
        }

        // 发送开启 狂欢基金活动
        public void SendMsg_OpenCarnivalActivity(Action onReturn)
        {
            // Errors here appear as a transient tip rather than a modal box, and onReturn runs
            // only on success.
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsg_OpenCarnivalActivity(new GameMsg_C2S_OpenCarnival(),
                delegate(GameMsg_S2C_OpenCarnivalRes res)
                {
                    UIMessageMgr.ShowMsgWait(false);
                    if (res.m_nMsgCode == 0)
                    {
                        onReturn();
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
                    }
                });
        }


        public void GetActivitySpriteHatchPool()
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsg_GetActivitySpriteHatchPool(new GameMsg_C2S_GetActivitySpriteHatchPool(),
                GetActivitySpriteHatchPoolRes);
        }

        /// <summary>
        /// On success the pool is cached for CheckIsHatchRewardCanReceive and broadcast. Code 1280
        /// is not displayed; any other error shows a prefixed tip, and the old cache stays.
        /// </summary>
        private void GetActivitySpriteHatchPoolRes(GameMsg_S2C_GetActivitySpriteHatchPoolRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                playerHatchPoolInfo = res.m_hatchPool;
                Messenger<ActivitySpriteHatchPool>.Broadcast(Str_GetHatchPoolInfoRes, res.m_hatchPool);
            }
            else if (res.m_nMsgCode != 1280)
            {
                UIMessageMgr.ShowMessageTips("精灵孵化池: " + Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void GetActivitySpriteHatchPoolReward(GameMsg_C2S_GetActivitySpriteHatchPoolReward msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsg_GetActivitySpriteHatchPoolReward(msg,
                GetActivitySpriteHatchPoolRewardRes);
        }

        /// <summary>
        /// Logs the claimed index and each item, then broadcasts the index and rewards. A second
        /// refresh event is sent when the rewards contain item ID 15.
        /// </summary>
        private void GetActivitySpriteHatchPoolRewardRes(GameMsg_S2C_GetActivitySpriteHatchPoolRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                UnityEngine.Debug.Log(res.m_nID);
                foreach (var l in res.m_listReward)
                {
                    UnityEngine.Debug.Log("ID: " + l.m_nItemID);
                }

                Messenger<byte, List<RewardItemElem>>.Broadcast(Str_GetHatchPoolRewardRes, res.m_nID,
                    res.m_listReward);
                if (res.m_listReward.FirstOrDefault(x => x.m_nItemID == 15) != null)
                {
                    Messenger.Broadcast("OnRefreshSpriteHatchCoin");
                }
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        private ActivitySpriteHatchPool playerHatchPoolInfo;

        /// <summary>
        /// Decides whether a hatch reward can be claimed from the cached pool. m_setRecord holds
        /// claimed indexes and the first value of m_mapSpriteHatch is the hatch progress. There is
        /// no pool or no progress entry: the answer is false. Nothing has been claimed: the
        /// progress is compared with the first config row. A gap in the claims, or claims not
        /// starting at 1: true. Otherwise the row for the next index after the highest claim
        /// decides.
        /// </summary>
        public bool CheckIsHatchRewardCanReceive()
        {
            if (playerHatchPoolInfo != null)
            {
                if (playerHatchPoolInfo.m_mapSpriteHatch.Count == 0)
                {
                    return false;
                }

                if (playerHatchPoolInfo.m_setRecord.Count == 0)
                {
                    // Only the first value the dictionary enumerates is used as the progress,
                    // compared with the first config row's threshold.
                    if (playerHatchPoolInfo.m_mapSpriteHatch.Values.ToList()[0] >=
                        Config_t_activity_welfare_spirithatch.Singleton.Array[0].f_HatchNum)
                    {
                        return true;
                    }

                    return false;
                }

                // With claims {1, 2, 4} sorted ascending, the pair 2 and 4 is not consecutive, so
                // an earlier index is still claimable and the method returns true.
                List<byte> sortedList = playerHatchPoolInfo.m_setRecord.ToList().OrderBy(x => x).ToList();
                if (sortedList[0] != 1)
                {
                    return true;
                }

                for (var i = 0; i < sortedList.Count; i++)
                {
                    if (i + 1 < sortedList.Count)
                    {
                        if (sortedList[i] + 1 != sortedList[i + 1])
                        {
                            return true;
                        }
                    }
                }

                // With claims {1, 2}, the row with index 3 is the next one. A progress of 50
                // against a threshold of 40 returns true; no such row means everything is claimed
                // and the method returns false.
                Item_t_activity_welfare_spirithatch item = Config_t_activity_welfare_spirithatch.Singleton.Array
                    .FirstOrDefault(x => x.f_Index == playerHatchPoolInfo.m_setRecord.Max() + 1);
                if (item == null)
                {
                    return false;
                }
                else
                {
                    if (item.f_HatchNum <= playerHatchPoolInfo.m_mapSpriteHatch.Values.ToList()[0])
                    {
                        return true;
                    }

                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Re-requests the pool; the cache and broadcast update in GetActivitySpriteHatchPoolRes.
        /// </summary>
        public void RefreshActivityHatchPoolInfo()
        {
            GetActivitySpriteHatchPool();
        }

        /// <summary>
        /// Posts a roulette log entry to the web log server. A roulette type other than the two
        /// handled leaves the path empty, so the post goes to the base log address.
        /// </summary>
        public void PostLogData(RouletteType rouletteType, string content)
        {
            string url = "";
            switch (rouletteType)
            {
                case RouletteType.Carnival:
                    url = "/log/turnluck/save";
                    break;
                case RouletteType.Ad:
                    url = "/log/ad/save";
                    break;
            }

            uint roleId = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            JSONClass logJson = new JSONClass();
            logJson["roleId"] = roleId.ToString();
            logJson["content"] = content;
            // The literal text {time} is stored in the entry, not a formatted current time.
            logJson["time"] = "{time}";

            Hashtable form = new Hashtable();
            // The form carries server ID, role ID, a DESEncry value of the role ID and the JSON
            // entry as a string.
            form.Add("serviceid", CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID);
            form.Add("roleid", roleId);
            form.Add("secret", DESEncry.Encry(roleId.ToString()));
            form.Add("content", logJson.ToString());

            string address = WebServer.instance.AddressLogUrl + url;
            // A transport error is logged as an error. A successful transport with a nonzero code
            // field logs the code and message; nothing is returned to the caller in either case.
            WebServer.instance.Post(address, form, (www) =>
            {
                string error = www.error;
                if (string.IsNullOrEmpty(www.error))
                {
                    JSONNode json = SimpleJSON.JSON.Parse(www.text);
                    int code = int.Parse(json["code"]);
                    if (code != 0)
                    {
                        error = json["msg"];
                        Debug.Log("code:" + code + "msg:" + error);
                    }
                }
                else
                    Debug.LogError("PostError:" + www.error);
            });
        }

        /// <summary>
        /// Fetches roulette log entries for this role and server. The array key depends on the
        /// roulette type, and the path placeholders {0} and {1} are filled with the server ID and
        /// role ID.
        /// </summary>
        public void GetLogData(RouletteType rouletteType, Action<List<CarnivalRouletteLogInfo>> act)
        {
            string url = "";
            string jsonKey = "";
            switch (rouletteType)
            {
                case RouletteType.Carnival:
                    url = "/log/turnluck/get?serviceid={0}&roleid={1}";
                    jsonKey = "turnlucks";
                    break;
                case RouletteType.Ad:
                    url = "/log/ad/get?serviceid={0}&roleid={1}";
                    jsonKey = "adLog";
                    break;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(WebServer.instance.AddressLogUrl);
            sb.AppendFormat(url, CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
                CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            WebServer.instance.GetDataByUrl(sb.ToString(), (www) =>
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    // The entries are replaced only when the request succeeds. act runs even on
                    // error and then receives the list as it stood after the previous successful
                    // fetch.
                    JSONNode logArray = SimpleJSON.JSON.Parse(www.downloadHandler.text)[jsonKey];
                    int count = logArray.Count;
                    m_CarnivalRouletteLogList.Clear();
                    for (int i = 0; i < count; i++)
                    {
                        CarnivalRouletteLogInfo info = new CarnivalRouletteLogInfo();
                        // Each array element is itself parsed as JSON text. Its time is a numeric
                        // string converted with CommonFunc.ConvertIntDateTime.
                        JSONNode json = SimpleJSON.JSON.Parse(logArray[i]);
                        info.Content = json["content"];
                        info.Time = CommonFunc.ConvertIntDateTime(ulong.Parse(json["time"]));
                        m_CarnivalRouletteLogList.Add(info);
                    }

                    // The sort is newest first: s2 is compared with s1, which reverses ascending
                    // order.
                    m_CarnivalRouletteLogList.Sort((CarnivalRouletteLogInfo s1, CarnivalRouletteLogInfo s2) =>
                    {
                        return s2.Time.CompareTo(s1.Time);
                    });
                }

                if (act != null)
                {
                    act(m_CarnivalRouletteLogList);
                }
            });
        }


        /// <summary>
        /// The optional callback receives the response whatever its code; no error is shown here.
        /// </summary>
        public void SendGetActivityPurchaseShopInfo(Action<GameMsg_S2C_GetActivityPurchaseShopInfoRes> act = null)
        {
            UIMessageMgr.ShowMsgWait(true);
            var msg = new GameMsg_C2S_GetActivityPurchaseShopInfo();
            AppInterface.ClientHandle.SendMsg_GetActivityPurchaseShopInfo(msg,
                delegate(GameMsg_S2C_GetActivityPurchaseShopInfoRes res)
                {
                    UIMessageMgr.ShowMsgWait(false);

                    if (act != null)
                    {
                        act(res);
                    }
                });
        }

        public void SendRefreshActivityPurchaseShopInfo()
        {
            UIMessageMgr.ShowMsgWait(true);
            var msg = new GameMsg_C2S_RefreshExchange();
            AppInterface.ClientHandle.SendMsg_RefreshActivityPurchaseShopInfo(msg, OnSendRefreshActivityPurchaseShopInfoRes);
        }
        
        
        
        /// <summary>
        /// On success the response is broadcast for the shop view; otherwise a localized error box
        /// is shown.
        /// </summary>
        private void OnSendRefreshActivityPurchaseShopInfoRes(GameMsg_S2C_RefreshExchangeRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                Messenger<GameMsg_S2C_RefreshExchangeRes>.Broadcast(Str_ActivePointRefreshRes, res);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
            }

        }
        
        /// <summary>
        /// 活动商店兑换
        /// </summary>
        /// <param name="msg"></param>
        public void SendExchangeActivityPurchaseShopInfo(GameMsg_C2S_ActivityPurchaseShopExchange msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsg_ExchangeActivityPurchaseShopInfo(msg, OnSendExchangeActivityPurchaseShopInfoRes);
        }
        
        private void OnSendExchangeActivityPurchaseShopInfoRes(GameMsg_S2C_ActivityPurchaseShopExchangeRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                Messenger<GameMsg_S2C_ActivityPurchaseShopExchangeRes>.Broadcast(Str_ActivePointExchangeRes, res);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
            }
        }

        /// <summary>
        /// On success the callback gets the remaining counts from the response; it is invoked
        /// without a null check, so callers must pass one.
        /// </summary>
        public void SendNationRebateCharge(GameMsg_C2S_NationRebateCharge msg, Action<Dictionary<uint, ushort>> callback)
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsg_NationRebateCharge(msg,
                delegate(GameMsg_S2C_NationRebateChargeRes res)
                {
                    UIMessageMgr.ShowMsgWait(false);
                    if (res.m_nMsgCode == 0)
                    {
                        callback(res.m_nMsgResidueDegree);
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
                    }
                });
        }

        /// <summary>
        /// m_DicAdInfos holds every ad by ID regardless of type, while m_DicAdIds lists which IDs
        /// belong to each type, in the order they were added.
        /// </summary>
        private Dictionary<uint, AdDataInfo> m_DicAdInfos = new Dictionary<uint, AdDataInfo>();
        private Dictionary<EADType, List<uint>> m_DicAdIds = new Dictionary<EADType, List<uint>>();

        public bool ContainsAd(EADType type)
        {
            return GetAdInfo(type) != null;
        }

        /// <summary>
        /// Returns the first ID in the type's list whose info reports Can. IDs [5, 9], where only 9
        /// can play, return the info for 9. An ID of 0 is never returned because of the subIds &gt;
        /// 0 test.
        /// </summary>
        public AdDataInfo GetAdInfo(EADType type)
        {
            var ids = m_DicAdIds.ContainsKey(type) ? m_DicAdIds[type] : new List<uint>();
            uint subIds = 0;
            if (ids.Count > 0)
            {
                for (int i = 0; i < ids.Count; i++)
                {
                    if (m_DicAdInfos.ContainsKey(ids[i]) && m_DicAdInfos[ids[i]].Can)
                    {
                        subIds = ids[i];
                        break;
                    }
                }
            }

            if (subIds > 0 && m_DicAdInfos.ContainsKey(subIds))
            {
                return m_DicAdInfos[subIds];
            }

            return null;
        }

        public AdDataInfo GetAdInfo(uint id)
        {
            if (!m_DicAdInfos.ContainsKey(id))
                return null;
            return m_DicAdInfos[id];
        }
        
        /// <summary>
        /// Only ads already known are updated: the VIP remainder, plus count and update time in the
        /// role data, which is created if absent. Unknown IDs are ignored.
        /// </summary>
        public void UpdateAdInfo(GameMsg_S2C_GetActivityADRewardRes res)
        {
            if (m_DicAdInfos.ContainsKey(res.m_nID))
            {
                m_DicAdInfos[res.m_nID].m_nVIPLeft = res.m_nVIPLeft;
                if (m_DicAdInfos[res.m_nID].m_RoleData == null)
                {
                    m_DicAdInfos[res.m_nID].m_RoleData = new RoleAdDataInfo();
                }
                m_DicAdInfos[res.m_nID].m_RoleData.m_nNum = res.m_nNum;
                m_DicAdInfos[res.m_nID].m_RoleData.m_nUpdateTime = res.m_nUpdateTime;
            }
        }

        /// <summary>
        /// Merges an ad-type response. When m_bChange is set, config entries are rebuilt first;
        /// role data is merged afterwards in either case.
        /// </summary>
        public void AddAdInfo(GameMsg_S2C_GetActivityADTypeRes res)
        {
            EADType type = (EADType)res.m_nType;
            if (!m_DicAdIds.ContainsKey(type))
            {
                m_DicAdIds.Add(type, new List<uint>());
            }

            if (res.m_bChange)
            {
                m_DicAdIds[type].Clear();
                // This clears the infos of every type, not just this one. Other types keep their
                // ID lists but have no infos until their own responses arrive, so GetAdInfo
                // returns null for them meanwhile.
                m_DicAdInfos.Clear();
                for (int i = 0, j = res.m_listConfig.Count; i < j; i++)
                {
                    if (!m_DicAdIds[type].Contains(res.m_listConfig[i].m_nID))
                    {
                        m_DicAdIds[type].Add(res.m_listConfig[i].m_nID);
                        if (!m_DicAdInfos.ContainsKey(res.m_listConfig[i].m_nID))
                        {
                            AdDataInfo info = new AdDataInfo();
                            info.m_AdConfig = res.m_listConfig[i];
                            info.SetBase(res.m_nType, res.m_nVIPLeft, res.m_nConfigTime, res.m_bChange);
                            m_DicAdInfos.Add(res.m_listConfig[i].m_nID, info);
                        }
                        else
                        {
                            m_DicAdInfos[res.m_listConfig[i].m_nID].m_AdConfig = res.m_listConfig[i];
                            m_DicAdInfos[res.m_listConfig[i].m_nID].SetBase(res.m_nType, res.m_nVIPLeft, res.m_nConfigTime, res.m_bChange);
                        }
                    }
                }
            }

            // Role data may name IDs with no config. Such an ID is added to this type's list with
            // an info that has role data only.
            int count = res.m_listRoleData.Count;
            for (int i = 0, j = count; i < j; i++)
            {
                var roleData = res.m_listRoleData[i];
                if (!m_DicAdIds[type].Contains(roleData.m_nID))
                {
                    m_DicAdIds[type].Add(roleData.m_nID);
                }

                if (!m_DicAdInfos.ContainsKey(roleData.m_nID))
                {
                    AdDataInfo info = new AdDataInfo();
                    info.m_RoleData = roleData;

                    m_DicAdInfos.Add(roleData.m_nID, info);
                }
                else
                {
                    m_DicAdInfos[roleData.m_nID].m_RoleData = res.m_listRoleData[i];
                }
            }
        }

        /// <summary>
        /// Always forwards the response to handle, without checking its code; handle must not be
        /// null.
        /// </summary>
        public void SendGetActivityADTypeRes(byte type, uint configTime, Action<GameMsg_S2C_GetActivityADTypeRes> handle)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_GetActivityADType msg = new GameMsg_C2S_GetActivityADType(type, configTime);
            AppInterface.ClientHandle.SendMsg_GetActivityADType(msg, (onReturn) =>
            {
                UIMessageMgr.ShowMsgWait(false);

                handle(onReturn);
            });
        }

        /// <summary>
        /// Success is only broadcast; updating the cached ad data from that response is left to the
        /// listeners, for example through UpdateAdInfo.
        /// </summary>
        public void SendGetActivityADReward(uint id, bool useVip, uint option)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_GetActivityADReward msg = new GameMsg_C2S_GetActivityADReward(id, useVip, option);
            AppInterface.ClientHandle.SendMsg_GetActivityADReward(msg, (onReturn) =>
            {
                UIMessageMgr.ShowMsgWait(false);

                if (onReturn.m_nMsgCode == 0)
                {
                    Messenger<GameMsg_S2C_GetActivityADRewardRes>.Broadcast(Str_GetActivityADRewardRes, onReturn);

                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(onReturn.m_nMsgCode.ToString()), null, null);
                }
            });
        }

        /// <summary>
        /// handle runs only on success; on failure the wait mask closes with no message.
        /// </summary>
        public void SendGetActivityADExtra(uint id, Action<GameMsg_S2C_GetActivityADExtraRes> handle)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_GetActivityADExtra msg = new GameMsg_C2S_GetActivityADExtra(id);
            AppInterface.ClientHandle.SendMsg_GetActivityADExtra(msg, (onReturn) =>
            {
                UIMessageMgr.ShowMsgWait(false);

                if (onReturn.m_nMsgCode == 0)
                {
                    handle(onReturn);
                }

            });
        }

        #region 舞娘活动

        /// <summary>
        /// No callback is passed; the result arrives through GetDancerGiftRewardRes, registered in
        /// RegisterMessage, which also hides the wait mask.
        /// </summary>
        public void SendMsgGetDancerGiftReward(uint giftID)
        {
            UIMessageMgr.ShowMsgWait(true);
            var msg = new GameMsg_C2S_GetDancerGiftReward();
            msg.m_nGiftID = giftID;
            AppInterface.ClientHandle.SendMsg_GetDancerGiftReward(msg);
        }

        /// <summary>
        /// On success the gift state is cleared and the claim broadcast before the config lookup.
        /// So even with a missing config the gift counts as claimed; only the reward window is
        /// skipped.
        /// </summary>
        private void GetDancerGiftRewardRes(GameMsg_S2C_GetDancerGiftRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
            }
            else
            {
                dancerGiftIsOpen = false;
                dancerGiftId = 0;
                Messenger<uint>.Broadcast(Activity_DancerGiftRewards, res.m_nGiftID);
                Item_t_dancer_gift config = Config_t_dancer_gift.Singleton.GetConfig(res.m_nGiftID);
                if (config == null)
                {
                    Debug.LogError($"DancerGiftRewardRes config not found m_nGiftID:{res.m_nGiftID}");
                    return;
                }

                // The male reward list is parsed first and replaced for girls. The window and the
                // hide event appear only when the chosen list is not empty.
                List<RewardItemElem> rewardList = GameHelper.ParseRewardItems(config.f_FinalRewardMale);
                if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Girl)
                {
                    rewardList = GameHelper.ParseRewardItems(config.f_FinalRewardFemale);
                }

                if (rewardList.Count > 0)
                {
                    UI_ItemRewardWnd.Create(rewardList, UIFlag.none);
                    Common.Messenger.Messenger<bool, uint>.Broadcast(Activity_DancerGiftIsShow, false,
                        res.m_nGiftID);
                }
            }
        }

        #endregion
 
        #region 松子收集

        public void SendMsgGetPinenutsCollectionInfo()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_GetPinenutsCollectionInfo msg = new GameMsg_C2S_GetPinenutsCollectionInfo();
            AppInterface.ClientHandle.SendMsg_GetPinenutsCollectionInfo(msg, GetPinenutsCollectionInfoRes);
        }

        /// <summary>
        /// The response is broadcast whole; no collection state is cached in this class.
        /// </summary>
        private void GetPinenutsCollectionInfoRes(GameMsg_S2C_GetPinenutsCollectionInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                Messenger<GameMsg_S2C_GetPinenutsCollectionInfoRes>.Broadcast(Str_GetPinenutsCollectionInfoRes, res);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
            }
        }


        public void SendMsgExtractMagnification(byte index)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_ExtractMagnification msg = new GameMsg_C2S_ExtractMagnification();
            msg.m_nIndex = index;
            AppInterface.ClientHandle.SendMsg_ExtractMagnification(msg, ExtractMagnificationRes);
        }

        private void ExtractMagnificationRes(GameMsg_S2C_ExtractMagnificationRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                Messenger<GameMsg_S2C_ExtractMagnificationRes>.Broadcast(Str_ExtractMagnificationRes, res);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
            }
        }

        /// <summary>
        /// Unlike the other requests here, no wait mask is shown, so nothing needs hiding in the
        /// response.
        /// </summary>
        public void SendMsgGetRebateMagChange(uint times)
        {
            GameMsg_C2S_RebateMagChange msg = new GameMsg_C2S_RebateMagChange();
            msg.m_nMag = times;
            AppInterface.ClientHandle.SendMsg_GetRebateMagChange(msg, GetRebateMagChangeRes);
        }

        private void GetRebateMagChangeRes(GameMsg_S2C_RebateMagChangeRes res)
        {
            if (res.m_nMsgCode == 0)
            {
                Messenger<bool>.Broadcast(Str_ShowSongZiTreasureSureCharge, true);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
            }
        }
       

        #endregion

        #region 幸运转盘
        /// <summary>
        /// Shared by GetLogData for both roulette types; each successful fetch replaces its
        /// contents.
        /// </summary>
        private List<CarnivalRouletteLogInfo> m_CarnivalRouletteLogList =
            new List<CarnivalRouletteLogInfo>();

        /// <summary>
        /// act receives the count and reward list only on success.
        /// </summary>
        public void SendMsgGetLuckyRouletteInfo(Action<ushort, List<byte>> act)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_GetLuckyRouletteInfo msg = new GameMsg_C2S_GetLuckyRouletteInfo();
            AppInterface.ClientHandle.SendMsg_GetLuckyRouletteInfo(msg,
                delegate(GameMsg_S2C_GetLuckyRouletteInfoRes res)
                {
                    UIMessageMgr.ShowMsgWait(false);
                    if (res.m_nMsgCode == 0)
                    {
                        if (act != null)
                        {
                            act(res.m_nCount, res.m_listReward);
                        }
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
                    }
                });
        }
        public void SendMsgGetRouletteCountReward(byte questGroup)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_GetRouletteCountReward msg = new GameMsg_C2S_GetRouletteCountReward(questGroup);
            AppInterface.ClientHandle.SendMsg_GetRouletteCountReward(msg,
                (GameMsg_S2C_GetRouletteCountRewardRes res) =>
                {
                    UIMessageMgr.ShowMsgWait(false);
                    if (res.m_nMsgCode == 0)
                    {
                        Messenger<byte, List<RewardItemElem>>.Broadcast(Str_GetRouletteCountRewardRes,
                            res.m_nQuestGroup, res.m_listReward);
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
                    }
                });
        }

        /// <summary>
        /// Push handler registered in RegisterMessage; it only relays the count and rewards to
        /// listeners.
        /// </summary>
        public void RegMsg_GetRouletteCountReward(GameMsg_S2C_GetRouletteResultReward res)
        {
            Messenger<ushort, List<RewardItemElem>>.Broadcast(Str_GetRouletteResultRewardRes,
                res.m_nCount, res.m_listReward);
        }
        #endregion

        #region 时段推送团子的礼物活动
        /// <summary>
        /// Stores the pushed gift and announces it only if the current server time already falls
        /// inside its open window.
        /// </summary>
        private void OnPushSendMsg_GetADGiftInfo(GameMsg_S2C_SyncADGiftInfo res)
        {
            activityADGifit = res.m_adGift;
            Debug.Log("团子的礼物活动开启状态：" + IsOpenTuanZiGift);
            if (IsOpenTuanZiGift)
                Messenger<bool>.Broadcast(Str_OnOpenActivityTuanZiGift, true);
        }

        public void SendMsg_GetADGiftReward(GameMsg_C2S_GetADGiftReward msg)
        {
            AppInterface.ClientHandle.SendMsg_GetADGiftReward(msg, OnSendMsg_GetADGiftRewardRes);
        }

        /// <summary>
        /// Clearing the gift on success makes IsOpenTuanZiGift false until the next push.
        /// </summary>
        private void OnSendMsg_GetADGiftRewardRes(GameMsg_S2C_GetADGiftRewardRes res)
        {
            if (res.m_nMsgCode == 0)
            {
                activityADGifit = null;
                Messenger<GameMsg_S2C_GetADGiftRewardRes>.Broadcast(Str_OnOpenActivityTuanZiGiftReward, res);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        #endregion

        #region 转盘活动相关
        public ActivityEgg EggWelfareInfo => eggWelfareInfo;
        private ActivityEgg eggWelfareInfo = new ActivityEgg();

        public Dictionary<uint, bool> EggWelfareRedPoint => eggWelfareRedPoint;
        /// <summary>
        /// The same dictionary is reachable through the property and the public field. It is
        /// rebuilt by isShowEggWelfareRedPoint whenever a refresh asks for it.
        /// </summary>
        public Dictionary<uint, bool> eggWelfareRedPoint = new Dictionary<uint, bool>();

        /// <summary>
        /// A null or empty text yields one fixed fallback DateTime instead of throwing. Other text
        /// goes to Convert.ToDateTime, which parses with the current culture and throws
        /// FormatException on bad input.
        /// </summary>
        public DateTime ConvertStringToDateTime(string str)
        {
            if (str == null || str == "")
            {
                return Convert.ToDateTime("2222-09-06 00:00:00");
            }

            return Convert.ToDateTime(str);
        }

        /// <summary>
        // 增加积分道具
        /// </summary>
        public void AddEggWelfareCount(uint itemId, ushort count)
        {
            // The stored count is replaced, not added to, and only for items whose configs are
            // currently open. The red point is refreshed either way.
            if (GetOpenIds().ContainsKey(itemId))
            {
                if (!eggWelfareInfo.m_mapUse.ContainsKey(itemId))
                {
                    eggWelfareInfo.m_mapUse.Add(itemId, count);
                }
                else 
                {
                    eggWelfareInfo.m_mapUse[itemId] = count;
                }
                
            }
            RefreshEggWelfareRedPoint(true);
        }
        
        
        /// <summary>
        /// Groups the config keys of currently open entries by item ID. Two open entries 1 and 2
        /// for item 500 give {500: [1, 2]}. Begin and end dates are both inclusive.
        /// </summary>
        private Dictionary<uint, List<uint>> GetOpenIds()
        {
            Dictionary<uint, List<uint>> result = new Dictionary<uint, List<uint>>();
            DateTime currTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            List<KeyValuePair<uint, Item_t_activity_welfare_egg>> isOpenData =
                new List<KeyValuePair<uint, Item_t_activity_welfare_egg>>();
            foreach (var kv in Config_t_activity_welfare_egg.Singleton.configDic)
            {
                if (this.ConvertStringToDateTime(kv.Value.f_BeginDate) <= currTime &&
                    this.ConvertStringToDateTime(kv.Value.f_EndDate) >= currTime)
                {
                    isOpenData.Add(kv);
                }
            }

            foreach (var kv in isOpenData)
            {
                if (!result.ContainsKey(kv.Value.f_ItemID))
                {
                    result.Add(kv.Value.f_ItemID, new List<uint>());
                }

                result[kv.Value.f_ItemID].Add(kv.Key);
            }

            return result;
        }

        public bool IsOpenMailGift(uint id)
        {
            return GetOpenIds().ContainsKey(id);
        }

        // 根据itemId查所持有的道具所对应的配置表
        public List<Item_t_activity_welfare_egg> GetEggWelfareInfoByID(uint ID)
        {
            List<Item_t_activity_welfare_egg> activityWelfareEggList = new List<Item_t_activity_welfare_egg>();
            // Returns every config row for the item regardless of dates; the new list created on
            // the line above is discarded.
            activityWelfareEggList = Config_t_activity_welfare_egg.Singleton.Array.Where(x => x.f_ItemID == ID).ToList();
            return activityWelfareEggList;
        }

        public List<Item_t_activity_welfare_egg> GetEggWelfareInfoByID(uint ID, uint numCount)
        {
            List<Item_t_activity_welfare_egg> activityWelfareEggList = new List<Item_t_activity_welfare_egg>();
            // Keeps only thresholds already reached: with a count of 30, rows needing 10 and 20
            // are returned but not one needing 50.
            activityWelfareEggList = Config_t_activity_welfare_egg.Singleton.Array
                .Where(x => (x.f_ItemID == ID && x.f_UseNum <= numCount)).ToList();
            return activityWelfareEggList;
        }

        public void GetEggWelfareInfo()
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsg_GetActivityEgg(GetEggWelfareInfoRes);
        }

        /// <summary>
        /// No code check: the whole egg info is replaced by the response before the red point is
        /// recomputed and the response broadcast.
        /// </summary>
        private void GetEggWelfareInfoRes(GameMsg_S2C_GetActivityEggRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            eggWelfareInfo = res.m_egg;
            RefreshEggWelfareRedPoint(true);
            Messenger<GameMsg_S2C_GetActivityEggRes>.Broadcast(Str_OnGetEggWelfareInfoRes, res);
        }

        /// <summary>
        /// Recomputes the per-item flags only when bChange is true; otherwise the existing flags
        /// are broadcast. The broadcast is true if any item is flagged.
        /// </summary>
        public void RefreshEggWelfareRedPoint(bool bChange = false)
        {
            if (bChange)
            {
                isShowEggWelfareRedPoint();
            }

            bool IsShow = false;
            foreach (KeyValuePair<uint, bool> kv in eggWelfareRedPoint)
            {
                if (kv.Value)
                {
                    IsShow = true;
                    break;
                }
            }

            Messenger<bool>.Broadcast(Str_CheckEggWelfareRedPointState, IsShow);
        }

        public void SendMsgReceiveEggWelfare(byte id)
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsg_GetActivityEggReward(id, SendMsgReceiveEggWelfareRes);
        }

        /// <summary>
        /// On success the config's use count is recorded under its item ID, skipping duplicates, so
        /// the red-point scan stops treating that threshold as pending.
        /// </summary>
        private void SendMsgReceiveEggWelfareRes(GameMsg_S2C_GetActivityEggRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
            }
            else
            {
                Item_t_activity_welfare_egg egg_t = Config_t_activity_welfare_egg.Singleton.GetConfig(res.m_nID);
                if (!eggWelfareInfo.m_mapRecord.ContainsKey(egg_t.f_ItemID))
                {
                    eggWelfareInfo.m_mapRecord.Add(egg_t.f_ItemID, new List<ushort>());
                }

                if (!eggWelfareInfo.m_mapRecord[egg_t.f_ItemID].Contains((ushort) egg_t.f_UseNum))
                {
                    eggWelfareInfo.m_mapRecord[egg_t.f_ItemID].Add((ushort) egg_t.f_UseNum);
                }

                Messenger<byte>.Broadcast(Str_OnReceiveEggWelfareRewardRes, res.m_nID);
                RefreshEggWelfareRedPoint(true);
            }
        }

        /// <summary>
        /// Flags items with an unclaimed reached threshold. Every used item starts unflagged.
        /// Candidates are the rows whose threshold the use count reaches, limited to rows open now.
        /// An item with a record is flagged if some candidate's use count is not recorded. Item 500
        /// used 30, thresholds 10, 20 and 50 open, record [10]: 20 is reached but not recorded, so
        /// 500 is flagged.
        /// </summary>
        private void isShowEggWelfareRedPoint()
        {
            eggWelfareRedPoint.Clear();
            foreach (KeyValuePair<uint, ushort> kv in eggWelfareInfo.m_mapUse)
            {
                eggWelfareRedPoint.Add(kv.Key, false);
            }

            var ordData = new List<Item_t_activity_welfare_egg>();
            foreach (KeyValuePair<uint, ushort> kv in eggWelfareInfo.m_mapUse)
            {
                ordData.AddRange(this.GetEggWelfareInfoByID(kv.Key, kv.Value));
            }

            Dictionary<uint, List<uint>> openIds = GetOpenIds();
            foreach (KeyValuePair<uint, ushort> kv in eggWelfareInfo.m_mapUse)
            {
                List<uint> listIds = openIds.ContainsKey(kv.Key) ? openIds[kv.Key] : new List<uint>();
                // ordData mixes rows of all items; this filter keeps the rows whose f_Index is
                // among this item's open config keys.
                List<Item_t_activity_welfare_egg> listData = ordData.FindAll(s => listIds.Contains(s.f_Index));
                if (eggWelfareInfo.m_mapRecord.ContainsKey(kv.Key))
                {
                    List<ushort> records = eggWelfareInfo.m_mapRecord[kv.Key];
                    foreach (var data in listData)
                    {
                        if (!records.Contains((ushort) data.f_UseNum))
                        {
                            eggWelfareRedPoint[kv.Key] = true;
                            break;
                        }
                    }
                }
                else
                {
                    // For an item with no record yet, any reached open row flags it.
                    if (eggWelfareRedPoint.ContainsKey(kv.Key))
                    {
                        for (int i = 0, j = listData.Count; i < j; i++)
                        {
                            if (kv.Value >= listData[i].f_UseNum)
                            {
                                eggWelfareRedPoint[kv.Key] = true;
                                break;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 娱乐活动相关

        public ActivityEgg WelfareInfo => welfareInfo;
        private ActivityEgg welfareInfo = new ActivityEgg();

        public void SendMsgItemWelfareInfo()
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsg_ItemWelfareInfo(ItemWelfareInfoRes);
        }

        /// <summary>
        /// Replaces the welfare info whatever the response code; nothing is broadcast.
        /// </summary>
        private void ItemWelfareInfoRes(GameMsg_S2C_ItemWelfareInfoRes res)
        {
            welfareInfo = res.m_welfare;
            UIMessageMgr.ShowMsgWait(false);
        }

        public void SendMsgGetItemWelfareReward(uint id)
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsg_GetItemWelfareReward(id, GetItemWelfareRewardRes);
        }

        /// <summary>
        /// The response only closes the wait mask; no cached state changes after claiming.
        /// </summary>
        private void GetItemWelfareRewardRes(GameMsg_S2C_GetItemWelfareRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
        }

        #endregion

        #region 祈愿
        public delegate void OnPrayChanged(PrayParam param);

        public Action<uint> OnRefreshPrayTag;
        public Action<int, Vector3> OnSyncPos;
        public Action<int> RequestPos;
        public Action OnPrayInfoRefresh;
        public Action OnPrayFlyListRes;
        public Action<bool, List<RewardItemElem>> OnPrayRes;
        public Action<uint> OnPrayBoxRewardRes;
        public Action<uint> OnResetPray;
        public Action OnRefreshPrayFree;
        public Action<int, int> OnSyncBubbleCount;
        public Action<int> OnChangeBubble;
        public Action<int> OnRecivedItem;

        /// <summary>
        /// Flower counts from the last draw that produced flowers; read through GetMapFlowerCount.
        /// </summary>
        private Dictionary<byte, byte> mapFlowerCount;
        /// <summary>
        /// Set by the first pray info response; RefreshPray does nothing before then.
        /// </summary>
        private bool m_hasInitData;
        private PrayInfo m_Prayinfo;
        public bool isReset;
        /// <summary>
        /// Points at the cached pool's gift-box list, so AddActiveBoxRecord also changes
        /// m_PrayPoll's data. It is null until RefreshPray finds a pool.
        /// </summary>
        public List<byte> BoxList;
        private List<uint> m_isFreeList = new List<uint>();

        public Dictionary<byte, byte> GetMapFlowerCount() { return this.mapFlowerCount; }
        public event Action BoxChangeEvent;//奖励状态修改

        private Dictionary<uint, PrayPoolInfo> m_PrayPoll = new Dictionary<uint, PrayPoolInfo>();//所有的祈愿主题信息
        /// <summary>
        /// Seven slots indexed by flower key; a key of 7 or more makes the assignment in
        /// RefreshPray throw IndexOutOfRangeException.
        /// </summary>
        private byte[] m_FlowerList = new byte[7];//气泡信息

        private uint showIndex = 0;//用来展示不同时间段的不同祈愿界面的，进入到祈愿界面会默认将当前索引取出

        public uint ShowPrayIndex
        {
            set { showIndex = value; }
            get { return showIndex; }
        }
        public uint PrayTimes { get { return m_PrayTimes; } }
        public uint LuckyTimes { get { return m_LuckyTimes; } }
        public byte[] FlowerList { get { return m_FlowerList; } }
        public List<uint> FreeList { get { return m_isFreeList; } }
        /// <summary>
        /// True if any pray theme is in its up time. A key whose config cannot be fetched logs an
        /// error and ends the scan with false, even if a later theme is open.
        /// </summary>
        public bool IsOpenPray
        {
            get
            {
                foreach (var pair in Config_t_pray.Singleton.configDic)
                {
                    Item_t_pray info = Config_t_pray.Singleton.GetConfig(pair.Key);
                    if (info == null)
                    {
                        Debug.LogError("IsOpenPray() is Error, because ShowThemeIndex:"+ pair.Key +" is not in Config");
                        return false;
                    }

                    if (info.IsInUpTime())
                    {
                        return true;
                    }
                }

                return false;
            }
        }


        /// <summary>
        /// Copies the shown theme's totals, box list and flowers into the fields the UI reads, and
        /// notifies each flower slot. For a theme with no pool the counts are zeroed but BoxList
        /// keeps its old value.
        /// </summary>
        public void RefreshPray()
        {
            if (m_hasInitData)
            {
                if (m_PrayPoll.ContainsKey(showIndex))
                {
                    this.m_PrayTimes = m_PrayPoll[showIndex].m_nSumCount;
                    this.m_LuckyTimes = m_PrayPoll[showIndex].m_nLuckyValue;
                    this.BoxList = m_PrayPoll[showIndex].m_setGiftBox;

                    this.m_FlowerList = new byte[7];
                    foreach (KeyValuePair<byte, byte> kv in m_PrayPoll[showIndex].m_mapFlower)
                    {
                        m_FlowerList[kv.Key] = kv.Value;
                        OnSyncBubbleCount?.Invoke(kv.Key, kv.Value);
                    }
                }
                else
                {
                    this.m_PrayTimes = 0;
                    this.m_LuckyTimes = 0;
                    this.m_FlowerList = new byte[7];
                }

                // Recomputed after the flower array is rebuilt, because IsResetFlower reads
                // m_FlowerList.
                this.isReset = IsResetFlower(showIndex);
            }
            else
            {
                Debug.Log("======还没有加载呢====="+showIndex);
            }
        }

        public void AddActiveBoxRecord(uint val)
        {
            // The guard tests m_PrayPoll, while BoxList itself is only assigned when RefreshPray
            // found a pool for the shown theme. The value is truncated to byte.
            if (m_PrayPoll != null)
            {
                BoxList.Add((byte) val);
            }
        }

        private uint m_flowerItemID = 0;

        public uint FlowerItemID
        {
            get
            {
                // Zero marks not yet loaded; the first read parses system config 239, and later
                // reads return the cached ID.
                if (m_flowerItemID == 0)
                {
                    Item_t_system_config config = Config_t_system_config.Singleton.GetConfig(239);
                    m_flowerItemID = uint.Parse(config.f_value);
                    return m_flowerItemID;
                }

                return m_flowerItemID;
            }
        }

        /// <summary>
        /// Read live from the item store on each access; nothing is cached.
        /// </summary>
        public uint myPrayCoinCount
        {
            get { return CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.PrayCoin)); }
        }

        /// <summary>
        /// No callback is passed; the answer arrives through OnPrayInfoRes, registered in
        /// RegisterMessage, which hides the mask.
        /// </summary>
        public void SendMsgGetInfo()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Pray_PrayPoolInfo msg = new GameMsg_C2S_Pray_PrayPoolInfo();
            AppInterface.ClientHandle.SendMsgPrayPoolGetInfo(msg);
        }

        private uint m_PrayTimes;//祈愿次数统计
        private uint m_LuckyTimes;//大祈愿值统计

        /// <summary>
        /// Order matters: pools are stored and a default theme chosen before RefreshPray, so the
        /// refresh reads the right pool before the change events fire.
        /// </summary>
        private void OnPrayInfoRes(GameMsg_S2C_Pray_PrayPoolInfoRes msg)
        {
            m_hasInitData = true;
            m_Prayinfo = msg.m_pray;
            m_PrayPoll = m_Prayinfo.m_mapPray;
            // When no theme has been chosen yet, the first current theme from config becomes the
            // shown one; with none current, showIndex stays 0.
            if (showIndex == 0)
            {
                List<Item_t_pray> lst_pray = Config_t_pray.Singleton.GetCurThems();
                if (lst_pray != null && lst_pray.Count > 0)
                {
                    showIndex = lst_pray[0].f_PreyID;
                }
            }

            RefreshPray();
            this.BoxChangeEvent?.Invoke();
            this.OnPrayInfoRefresh?.Invoke();
            this.OnRefreshPrayFree?.Invoke();
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// The server list replaces the local one, including the optimistic removal done in
        /// SendPrayDraw.
        /// </summary>
        private void OnPrayFreeRes(GameMsg_S2C_Pray_SyncFreeDraw msg)
        {
            m_isFreeList = msg.m_listPrayID;
            this.OnRefreshPrayFree?.Invoke();
        }

        public void SendMsgGetQuestReward(uint val)
        {
            GameMsg_C2S_Pray_GetPointReward msg = new GameMsg_C2S_Pray_GetPointReward();
            msg.m_nIndex = (byte) val;
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsgPrayGetPointReward(msg, GetQuestRewardRes);
        }

        private void GetQuestRewardRes(GameMsg_S2C_Pray_GetPointRewardRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg != null && msg.m_nMsgCode == 0)
            {
                // The claimed box index is added to BoxList, which is shared with the cached pool,
                // and then both box events fire.
                AddActiveBoxRecord(msg.m_nIndex);
                this.BoxChangeEvent?.Invoke();
                this.OnPrayBoxRewardRes?.Invoke(msg.m_nIndex);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(msg.m_nMsgCode.ToString()));
            }

        }


        public void SendPrayDraw(uint PrayID, EPrayPollDrawType callType)
        {
            // The draw type is sent as its byte value; a free draw also updates the local free
            // list before sending.
            GameMsg_C2S_Pray_Draw msg = new GameMsg_C2S_Pray_Draw();
            msg.m_nPoolID = PrayID;
            msg.m_nType = (byte) callType;
            if (callType == EPrayPollDrawType.EPrayPollDrawType_Free)
            {
                m_isFreeList.Remove(PrayID); //点击以后，自己把免费的状态给置为收费状态，不然要三次之后才开启计时
            }

            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsgPrayDraw(msg, OnPrayDrawResHandel);
        }

        /// <summary>
        /// On success with no flower counts, only the reward list is reported and mapFlowerCount is
        /// left unchanged.
        /// </summary>
        private void OnPrayDrawResHandel(GameMsg_S2C_Pray_DrawRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                //因为大众心愿值和这个兑换券是配在一个条目上的，所以要把多个值合在一个列表中
                if (msg.m_nCount == 0 && msg.m_nExCount==0)
                {
                    this.OnPrayRes?.Invoke(false, msg.m_listReward);
                }
                else
                {
                    // Nonzero flower counts become extra reward entries for FlowerItemID.
                    // m_nMatune is 0 for the normal count and -1 for the extra count. isEx is true
                    // when the extra part is present, and server rewards follow the flower
                    // entries.
                    List<RewardItemElem> list_tempReward = new List<RewardItemElem>();
                    bool isEx = false; 
                    if (msg.m_nCount != 0)
                    {
                        RewardItemElem it = new RewardItemElem();
                        it.m_nCount = msg.m_nCount;
                        it.m_nItemID = this.FlowerItemID;
                        it.m_nMatune = 0;
                        list_tempReward.Add(it);
                    }

                    if (msg.m_nExCount != 0)
                    {
                        RewardItemElem it = new RewardItemElem();
                        it.m_nCount = msg.m_nExCount;
                        it.m_nItemID = this.FlowerItemID;
                        it.m_nMatune = -1;
                        list_tempReward.Add(it);
                        isEx = true;
                    }

                    for (int i = 0; i < msg.m_listReward.Count; i++)
                    {
                        list_tempReward.Add(msg.m_listReward[i]);
                    }

                    this.OnPrayRes?.Invoke(isEx, list_tempReward);

                    mapFlowerCount = msg.m_mapFlowerCount;
                    this.OnPrayFlyListRes?.Invoke();
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
            }
        }


        /// <summary>
        /// True only when all seven slots are nonzero and each equals the matching TimesArray entry
        /// of the theme config. One zero or mismatched slot, or a missing config, gives false.
        /// TimesArray needs at least seven entries.
        /// </summary>
        public bool IsResetFlower(uint PreyID)
        {
            Item_t_pray config = Config_t_pray.Singleton.GetConfig(PreyID);
            if (config == null)
            {
                return false;
            }

            for (int i = 0; i < m_FlowerList.Length; i++)
            {
                if (m_FlowerList[i] == 0)
                {
                    return false;
                }
                else
                {
                    if (m_FlowerList[i] != uint.Parse(config.TimesArray[i]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public void SendMsgPrayResetFlower(uint PrayID)
        {
            GameMsg_C2S_Pray_ResetFlowerReward msg = new GameMsg_C2S_Pray_ResetFlowerReward();
            msg.m_nPrayID = PrayID;
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsgPrayResetFlower(msg, OnPrayResetFlower);
        }

        /// <summary>
        /// After a successful reset the local array and the cached pool's flower map are both
        /// rebuilt with seven zero slots, and each slot is reported. The pool must already exist in
        /// m_PrayPoll.
        /// </summary>
        private void OnPrayResetFlower(GameMsg_S2C_Pray_ResetFlowerRewardRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                m_PrayPoll[msg.m_nPrayID].m_mapFlower = new Dictionary<byte, byte>(7);
                m_FlowerList = new byte[7];
                isReset = false;
                for (int i = 0; i < m_FlowerList.Length; i++)
                {
                    OnSyncBubbleCount?.Invoke(i, m_FlowerList[i]);
                    m_PrayPoll[msg.m_nPrayID].m_mapFlower.Add((byte) i, m_FlowerList[i]);
                }

                OnResetPray?.Invoke(msg.m_nPrayID);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
            }
        }

        /// <summary>
        /// Maps pray count to a 0 to 1 bar split into Count + 1 equal segments. Thresholds [10, 30,
        /// 60] with 20 draws pick index 1: ProcessBar(2, 4, 10, 20) gives 0.5 - 0.125 = 0.375.
        /// Exactly 60 gives 0.75, above 60 gives 1, and the list must not be empty.
        /// </summary>
        public float GetProcessCriticalValue(uint PrayID)
        {
            List<Item_t_pray_point> themsBoxes = Config_t_pray_point.Singleton.GetThemesBox(PrayID);
            if (themsBoxes == null)
            {
                Debug.LogError(String.Format("在Config_t_pray_point中并未找到PrayID：{0}；", PrayID));
                return 0;
            }

            if (PrayTimes > themsBoxes[themsBoxes.Count - 1].f_Number)
            {
                return 1;
            }

            for (int i = 0; i < themsBoxes.Count; i++)
            {
                if (themsBoxes[i].f_Number >= PrayTimes)
                {
                    uint denominator = themsBoxes[i].f_Number;
                    uint molecule;
                    if (i == 0)
                    {
                        molecule = 0;
                    }
                    else
                    {
                        molecule = themsBoxes[i - 1].f_Number;
                    }

                    return ProcessBar(i + 1, themsBoxes.Count + 1, denominator - PrayTimes, denominator - molecule);
                }
            }

            return 1;
        }


        /// <summary>
        /// Segment biggerid ends at biggerid / totalcount. The part still missing in the segment,
        /// molecule / denominator, is scaled by one segment width and subtracted.
        /// </summary>
        public float ProcessBar(float biggerid, float totalcount, float molecule, float denominator)
        {
            return (biggerid / totalcount) - (molecule / denominator / totalcount);
        }


        /// <summary>
        /// True when config lists more current themes than the server has pools, meaning some theme
        /// was never drawn, or when any configured theme is in the server's free list.
        /// </summary>
        public bool isPrayHasFree
        {
            get
            {
                if (Config_t_pray.Singleton.GetCurThems().Count > m_PrayPoll.Count)
                {
                    return true;
                }

                foreach (var pair in Config_t_pray.Singleton.configDic)
                {
                    if (m_isFreeList.Contains(pair.Value.f_PreyID))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// A theme without a pool, with zero draws, or in the free list counts as free.
        /// </summary>
        public bool isPrayFree(uint showIndex)
        {
            if (!m_PrayPoll.ContainsKey(showIndex))
            {
                return true;
            }

            return (m_PrayPoll[showIndex].m_nSumCount == 0 || m_isFreeList.Contains(showIndex));
        }
        #endregion

        #region 评价相关
        private bool m_isShow = false;

        public bool IsShowEsteemGuide
        {
            get
            {
                return m_isShow;
            }
            set
            {
                m_isShow = value;
            }
        }

        /// <summary>
        /// Any nonzero code shows one fixed text looked up through Localization and keeps the
        /// prompt flag. On success the caller is notified, then the flag is cleared.
        /// </summary>
        public void SendEsteemGuide(uint starCount, Action<GameMsg_S2C_EsteemGuideRes> OnReturn)
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsg_EsteemGuide(starCount, delegate (GameMsg_S2C_EsteemGuideRes onRes)
            {
                UIMessageMgr.ShowMsgWait(false);
                if (onRes.m_nMsgCode != 0)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("评价失败，请重试"), null, null);
                    return;
                }
                
                OnReturn?.Invoke(onRes);
                IsShowEsteemGuide = false;

            });
        }

        /// <summary>
        /// Server push: it only raises the flag that IsShowEsteemGuide reports; the payload is not
        /// read.
        /// </summary>
        public void OnSyncEsteemGuideRes(GameMsg_S2C_SyncEsteemGuide onReturn)
        {
            IsShowEsteemGuide = true;
        }
        #endregion
        
        #region 直充回归活动相关

        /// <summary>
        /// Filled only by a successful SendMsgGetActRechargeBuyInfo response; it keeps older values
        /// after an error.
        /// </summary>
        public Dictionary<uint, uint> m_mapChargeCount;
        public ushort rechargeBuyDays;
        public ushort rechargeBuyActivityID;

        private void RegisterMsg_UpdateActRechargeBuyInfo(object onReturn)
        {
            UpdateActRechargeBuyInfo?.Invoke();
        }

        /// <summary>
        /// The response is cast with as and used without a null check. onReturn gets it even on
        /// error and must not be null; RechargeBuyActivity fires afterwards in both cases.
        /// </summary>
        public void SendMsgGetActRechargeBuyInfo(Action<object> onReturn)
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsg_GetActRechargeBuyInfo(res=>
            {
                UIMessageMgr.ShowMsgWait(false);
                var resMgs = res as GameMsg_S2C_GetActivityRechargeBuyRes;
                if (resMgs.m_nMsgCode == 0)
                {
                    rechargeBuyActivityID = resMgs.m_nActivityID;
                    m_mapChargeCount = resMgs.m_mapChargeCount;
                    rechargeBuyDays = resMgs.m_nDays;
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get(resMgs.m_nMsgCode.ToString()));
                }
                onReturn(resMgs);
                RechargeBuyActivity?.Invoke();
            });
        }
        

        #endregion
        /// <summary>
        /// These helpers only fetch components from the given transform; a missing component yields
        /// null.
        /// </summary>
        public UICharacterTextureCtrl GetUICharacterTextureCtrl(Transform tran)
        {
            return tran.GetComponent<UICharacterTextureCtrl>();
        }
        public UIWrapContentHelper GetUIWrapContentHelper(Transform tran)
        {
            return tran.GetComponent<UIWrapContentHelper>();
        }
        
        /// <summary>
        /// Replaces any existing onInitItem with a wrapper that forwards all four arguments. The
        /// component must exist on the transform, or the assignment throws.
        /// </summary>
        public UIWrapContentHelper GetUIWrapContentHelper(Transform tran, Action<GameObject, int, int,int> action)
        {
            var helper = tran.GetComponent<UIWrapContentHelper>();
            helper.onInitItem = (GameObject go, int wrapIndex, int minIndex, int maxIndex)=>{ action(go, wrapIndex, minIndex, maxIndex); };
            return helper;
        }
        
        public GoodsItemCtrl GetGoodsItemCtrl(Transform tran)
        {
            return tran.GetComponent<GoodsItemCtrl>();
        }

        
        /// <summary>
        /// Only when jump config 8 exists and has a jump ID is a copy of the UI manager's
        /// back-button node created under obj, activated and initialised with that config and obj's
        /// transform.
        /// </summary>
        public void CreateJumpNote(GameObject obj)
        {
            var configLum = Config_t_jump.Singleton.GetConfig(8);
            if (configLum != null && configLum.CheckHasJumpId())
            {
                GameObject gameObjectLum = GameObject.Instantiate(UIManager.SingleUIMgr.BackBtnNode, obj.transform);
                gameObjectLum.gameObject.SetActive(true);
                gameObjectLum.GetComponent<UI_Back_Btn_Node>().InitLumJump(configLum, obj.transform);
                gameObjectLum.gameObject.SetActive(true);
            }
        }
    }
}
