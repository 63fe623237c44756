/*
 * Keeps the client-side state of the home currently being visited (farmland, pets, rooms,
 * furniture, orders, help points and shop limits) and carries out every home request. Most
 * requests show the wait indicator, send a message through AppInterface.ClientHandle with a
 * response callback, and hide the indicator when that callback runs. On success the callback
 * updates CurHomeInfo or a cached collection, then broadcasts one of the string constants below
 * through Messenger so the UI can refresh. Server pushes reach the private handlers bound in
 * RegisterMessage. Entering a home runs SendCheckHomeVisit, VisitOtherCourtyard, GoToVisit,
 * SendHomeVisit and then the DoEnterRoomLogic coroutine; SendExitHome's response sets CurHomeInfo
 * back to null. Activity entries are posted to and read from a web log in a "template|args" text
 * format.
 */
using Common;
using Common.Messenger;
using Room;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine.Networking;
using SimpleJSON;
using Modules.UI;
namespace ClientData
{
    /// <summary>
    /// One shared instance through CSingleton holds all of this state, so values left by a previous
    /// visit stay until ClearData or the exit response resets them.
    /// </summary>
    public class ClientCourtyard : CSingleton<ClientCourtyard>, IClentDataProcesser
    {
        /// <summary>
        /// Ends with a slash so that a resource name can be appended to it directly.
        /// </summary>
        public const string Str_TxCourtyardFolderName = "Courtyard/";
        /// <summary>
        /// Invoked with Enter when a visit check succeeds and the visit is started. Invoked with
        /// Exit at the very start of SendExitHome, before the server has confirmed the exit.
        /// </summary>
        public Action<HomePlatform> homePlatform;
        /// <summary>
        /// The argument passed to homePlatform, which tells subscribers whether the player is
        /// entering or leaving a home.
        /// </summary>
        public enum HomePlatform
        {
            Exit,
            Enter,
        }

        /// <summary>
        /// Written only when the player enters their own home, by casting CurHomeInfo.m_nVisit to
        /// EHomeVisit; a visit to another player's home leaves the earlier value.
        /// </summary>
        public EHomeVisit mySelfVisitRoot;

        //当前家园状态
        public eCourtyardRoomState selfState = eCourtyardRoomState.none;
        /// <summary>
        /// Null until DoEnterRoomLogic assigns the visit response's home data, and null again after
        /// a successful exit; many members read it without a null check, so they may only be called
        /// during a visit.
        /// </summary>
        public HomeInfo CurHomeInfo { get; set; }

        #region 事件名

        /// <summary>
        /// Names for Messenger events; a listener must subscribe with the same string and the same
        /// generic argument types that the broadcast uses, e.g. str_OnChangeHomeLevel is sent with
        /// a byte level.
        /// </summary>
        public const string str_CallDecorationClose = "CallDecorationClose"; //家园装修控制主界面开关
        //  通知家园场景地面上玩家列表
        public const string str_OnCourtyPlayerChangeScene = "str_OnCourtyPlayerChangeScene";         //刷新地面玩家[NPC/统领/玩家]列表

        //  改家园名字发送成功
        public const string str_OnChangeHomeNameRes = "str_OnChangeHomeNameRes";
        //  宠物改名字发送成功
        public const string str_OnChangePetNameRes = "str_OnChangePetNameRes";
        //  购买宠物发送成功
        public const string str_OnBuyPetRes = "str_OnBuyPetRes";
        //  改变家园等级
        public const string str_OnChangeHomeLevel = "str_OnChangeHomeLevel";
        //  更新好友信息
        public const string str_OnUpdateFriendsInfo = "str_OnUpdateFriendsInfo";
        //  更新信息
        public const string str_OnUpdateDaySeedTimes = "str_OnUpdateDaySeedTimes";
        //  播种回复
        public const string str_OnPlanRes = "str_OnPlanRes";
        //  种植成功
        public const string str_OnOnePlantRes = "str_OnOnePlantRes";
        //  收获后刷新值
        public const string str_OnPlantColect = "str_OnPlantColect";
        //批量收获后刷新值
        public const string str_OnPlantOneColect = "str_OnPlantOneColect";
        //  单块田施肥返回
        public const string str_OnShiFeiRes = "str_OnShiFeiRes";
        //  一键施肥返回
        public const string str_OnOneShiFeiRes = "str_OnOneShiFeiRes";
        //  购买物品发送成功
        public const string str_OnBuyItemRes = "str_OnBuyItemRes";
        //  物品发生改变
        public const string OnItemUpdate = "OnItemUpdate";
        //  获得新物品
        public const string str_OnGetNewItemRes = "str_OnGetNewItemRes";
        public const string str_OnHideWarehouseRedPointExternal = "str_OnHideWarehouseRedPointExternal";
        public const string str_OnPlantPanelCanClick = "str_OnPlantPanelCanClick";
        // 浇水成功
        public const string str_OnPlantWaterRes = "str_OnPlantWaterRes";
        /// <summary>
        /// Broadcast with false after a single or one-click harvest, before the harvested cells are
        /// removed from view.
        /// </summary>
        public const string OnSelectCellEffectShow = "OnSelectCellEffectShow";
        // 显示物品奖励
        public const string OnShowRewardItem = "OnShowRewardItem";
        // 更新仓库物品信息
        public const string OnUpdateWarehouseItem = "OnUpdateWarehouseItem";
        // 关闭选择种子界面
        public const string OnCloseChooseSeedWnd = "OnCloseChooseSeedWnd";
        // 进入种植状态
        public const string OnEnterPlantingState = "OnEnterPlantingState";
        //购买id 返回
        public const string OnPurchaseShopInfoRes = "OnPurchaseShopInfoRes";
        //家园商店购买成功
        public const string OnPurchaseShopItemRes = "OnPurchaseShopItemRes";

        // 订单和协助
        public const string str_ModuleName = "Courtyard_HelpCountDown";
        //获取订单列表
        public const string str_GainOrderList = "str_GainOrderList";
        //刷新选中状态
        public const string str_RefreshOrderSelectedEffect = "str_RefreshOrderSelectedEffect";
        /// <summary>
        /// Broadcast after an order push, after submitting one's own order and after helping
        /// another player submit one.
        /// </summary>
        public const string str_UpdateOrderInfoList = "str_UpdateOrderInfoList";
        /// <summary>
        /// The string value has no On prefix, so listeners must subscribe through this constant
        /// rather than a name built from the constant's identifier.
        /// </summary>
        public const string str_OnRequestHelpPlayerListRes = "str_RequestHelpPlayerListRes";
        public const string str_OnBuyOrderTimesRes = "str_OnBuyOrderTimesRes";
        public const string str_OnCountDownRes = "str_OnCountDownRes";
        /// <summary>
        /// Broadcast after a help request succeeds; the countdown deadline is already saved in
        /// PlayerPrefs by then.
        /// </summary>
        public const string str_StartCountDown = "str_StartCountDown";

        //家园宠物掉落
        public const string str_IsHavePetDropReward = "str_IsHavePetDropReward";
        /// <summary>
        /// Broadcast with the reward list from a successful pet daily reward claim.
        /// </summary>
        public const string str_HomePetDropReward = "str_HomePetDropReward";

        //协助点
        public const string str_HomeUpdateHelpPoint = "str_HomeUpdateHelpPoint";
        /// <summary>
        /// This and the next event are broadcast with the whole server response as the argument.
        /// </summary>
        public const string str_HomeGetHelpPointRewardInfoRes = "str_HomeGetHelpPointRewardInfoRes";
        public const string str_HomeGetHelpPointRewardRes = "str_HomeGetHelpPointRewardRes";

        public const string str_LeaveCourtyardInternal = "str_LeaveCourtyardInternal";//离开家园内景
        /// <summary>
        /// Broadcast with the unchanged GameMsg_S2C_UpdatePetInfo push.
        /// </summary>
        public const string str_UpdataCurHomePetChangeRes = "str_UpdataCurHomePetChangeRes"; //发送当前家园宠物特效改变

        public const string str_CourtyardCloseMap = "str_CourtyardCloseMap"; //关闭地图
    #endregion

        #region 事件触发
        /// <summary> 更新家园豪华度
        public const string str_OnUpdateHomeMagnificence = "str_OnUpdateHomeMagnificence";
        #endregion

        #region 家园装修相关
        public const string str_OnFurnitureTitleClick = "str_OnFurnitureTitleClick";
        public const string str_OnFurnitureItemClick = "str_OnFurnitureItemClick";
        public const string str_OnFurnitureItemDragOut = "str_OnFurnitureItemDragOut";
        public const string str_OnFurnitureItemDragCreate = "str_OnFurnitureItemDragCreate";
        public const string str_OnChangeMeshVertical = "str_OnChangeMeshVertical";
		public const string str_OnFurnitureSelectModel = "str_OnFurnitureSelectModel";
		public const string str_OnFurnitureUsingClick = "str_OnFurnitureUsingClick";
        public const string str_OnFurnitureCreate = "str_OnFurnitureCreate";

        public const string str_OnChangeEditorWnd = "str_OnChangeEditorWnd";
        public const string str_OnCloseEditorWnd = "str_OnCloseEditorWnd";
        public const string str_OnNoteChange = "str_OnNoteChange";
        public const string str_OnFurnitureSaveAndExit = "str_OnFurnitureSaveAndExit";
        /// <summary>
        /// Broadcast with the selected room id and a success flag after both the build-style save
        /// and the furniture save, on failure as well as on success.
        /// </summary>
        public const string str_OnFurnitureSaveRes = "str_OnFurnitureSaveRes";
        public const string str_OnShowCamera = "str_OnShowCamera";
        public const string str_OnFurnitureRevertSpecial = "str_OnFurnitureRevertSpecial";
        public const string str_OnFurnitureRevertAll = "str_OnFurnitureRevertAll";
        public const string str_OnFurnitureClearAll = "str_OnFurnitureClearAll";
        public const string str_OnFurnitureUpdateCount = "str_OnFurnitureUpdateCount";
        public const string str_OnCameraControlSetOffsetY = "str_OnCameraControlSetOffsetY";

        public const string str_OnFiltrateRoomClick = "str_OnFiltrateRoomClick";
        public const string str_RefreshFiltrateRoom = "str_RefreshFiltrateRoom";
        public const string str_OnCameraMoveToRoomOut = "str_OnCameraMoveToRoomOut";
        public const string str_OnEditorCameraRot = "str_OnEditorCameraRot";
        public const string str_OnFurnitureClick = "str_OnFurnitureClick";
        public const string str_OnRefreshFurnitureItems = "str_OnRefreshFurnitureItems";
        public const string str_OnFilterSearchClick = "str_OnFilterSearchClick";
        public const string str_OnFilterToggleClick = "str_OnFilterToggleClick";
        public const string str_OnSortToggleClick = "str_OnSortToggleClick";
        #endregion

        #region keyvalue
        /// <summary>
        /// Rebuilt on every read of GetConfigSeedList, so it only holds the most recently sorted
        /// result.
        /// </summary>
        List<uint> m_allSeedList;
        List<uint> m_allfertilizerList;

        /// <summary>
        /// Builds a new list of all seed config ids on each read. Unlocked seeds come before locked
        /// ones, and unlocked seeds are ordered by owned count, highest first. For example,
        /// unlocked A owning 5, unlocked B owning 2 and locked C give A, B, C.
        /// </summary>
        public List<uint> GetConfigSeedList
        {
            get
            {
                m_allSeedList = new List<uint>();
                m_allSeedList = Config_t_home_seed.Singleton.configDic.Keys.ToList<uint>();
                // Two locked seeds compare as equal, so their relative order is whatever List.Sort
                // leaves; the sort is not stable.
                m_allSeedList.Sort((a, b) =>
                {
                    bool isLockA = CheckItemIsLock(EHomeItemType.EHomeItemType_Seed, a);
                    bool isLockB = CheckItemIsLock(EHomeItemType.EHomeItemType_Seed, b);
                    if (isLockA && !isLockB)
                    {
                        return 1;
                    }
                    else if (!isLockA && isLockB)
                    {
                        return -1;
                    }
                    else if (!isLockA && !isLockB)
                    {
                        // Negating the ascending CompareTo puts larger owned counts first: counts
                        // 5 and 2 compare as -1, so the seed owning 5 sorts earlier.
                        return -ClientItem.Singleton.GetItemAllCount(a).CompareTo(ClientItem.Singleton.GetItemAllCount(b));
                    }
                    return 0;
                });
                return m_allSeedList;
            }
        }


        /// <summary>
        /// Filled on first read in the config dictionary's enumeration order, unsorted, and never
        /// rebuilt afterwards.
        /// </summary>
        public List<uint> GetConfigfertilizerList
        {
            get
            {
                if (m_allfertilizerList == null)
                {
                    m_allfertilizerList = new List<uint>();
                    foreach (KeyValuePair<uint, Item_t_home_fertilizer> item in Config_t_home_fertilizer.Singleton.configDic)
                    {
                        m_allfertilizerList.Add(item.Key);
                    }
                    return m_allfertilizerList;
                }
                else
                {
                    return m_allfertilizerList;
                }
            }
        }
        /// <summary>
        /// Set to true only by OnGetNewItem; callers clear it through the IsGetNewItem setter.
        /// </summary>
        bool isGetNewItem;
        public bool IsGetNewItem
        {
            get { return isGetNewItem; }
            set { isGetNewItem = value; }
        }
        /// <summary>
        /// Total help points, replaced by the help-point push and by the reward-info response; it
        /// is never incremented locally.
        /// </summary>
        uint helpPoint;
        /// <summary>
        /// Replaced as a whole by the scene push and emptied by ClearData. A caller that kept the
        /// dictionary returned by the property keeps the old map after a replacement.
        /// </summary>
        Dictionary<uint, byte> courtyardScenePlayer = new Dictionary<uint, byte>();
        public Dictionary<uint, byte> CourtyardScenePlayer
        {
            get { return courtyardScenePlayer; }
        }
        public uint HelpPoint
        {
            get { return helpPoint; }
        }
        /// <summary>
        /// Maps a reward id to whether it has been claimed. Replaced by the reward-info response,
        /// and set to true for a single id when a claim succeeds.
        /// </summary>
        Dictionary<uint, bool> helpPointReward = new Dictionary<uint, bool>();
        public Dictionary<uint, bool> HelpPointReward
        {
            get { return helpPointReward; }
        }
        /// <summary>
        /// Gate polled by DoEnterRoomLogic. Set by the scene push and reset by ClearData, so every
        /// new entry waits for a fresh push.
        /// </summary>
        bool isGetCourtyardPlayerSceneInfo = false;
        public static float m_CourtyardOutViewMax = 30f;
        public static float m_CourtyardOutViewRate = 4f;
        public static bool isJumpRoom = false;
        /// <summary>
        /// Reads the unlock level from the level-lock config entry with id 204;
        /// RequestHelpPlayerListRes uses it to filter helper friends.
        /// </summary>
        public static uint GetCourtyardOpenLevel()
        {
            return Config_t_levellock.Singleton.GetConfig(204u).f_UnlockLevel;
        }
        /// <summary>
        /// True only when the cell has a crop and its fertilizer count is below the seed config's
        /// f_fertilizer limit. With a limit of 3, a count of 2 gives true and a count of 3 gives
        /// false; an empty cell gives false.
        /// </summary>
        public bool CheckPlantShiFeiTimes(byte cellid)
        {
            DBHomeFarmland land;
            if (CurHomeInfo.m_mapFarmland.TryGetValue(cellid, out land))
            {
                if (land.m_nFertilizerTimes < (Config_t_home_seed.Singleton.GetConfig(land.m_nSeedType).f_fertilizer))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary> 排序奖励
        public static void GetSortItemReward(ref List<RewardItemElem> list)
        {
            // Merges entries that share an item id, in place. Walking from the end means a removal
            // only shifts entries that were already visited. For [A1, B2, A3, A4]: A4 folds into
            // A1 to make A5, then A3 folds into it to make A8, leaving [A8, B2] in order of first
            // appearance.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                for (int j = 0; j < i; j++)
                {
                    if (list[i].m_nItemID == list[j].m_nItemID)
                    {
                        // The count is added to the earliest entry with the same id, and only the
                        // later duplicate is removed.
                        list[j].m_nCount += list[i].m_nCount;
                        list.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Ripe when the server time elapsed since planting is strictly greater than the grow time.
        /// With planting at 1000 and grow time 300, time 1300 is not ripe and 1301 is ripe. The
        /// subtraction is unsigned, so a start time later than the saved server time wraps to a
        /// large value and counts as ripe.
        /// </summary>
        public static bool CheckPlanIsRipe(uint _startTime, uint _growTime)
        {
            return (ClientPlayer.Singleton.SavedServerTime - _startTime) > _growTime;
        }
        /// <summary>
        /// Counts field config ids 1 through the array length whose unlock level is at or below the
        /// home level; ids are expected to run without gaps from 1. Unlock levels 1, 1, 3, 5 at
        /// home level 3 give 3.
        /// </summary>
        public uint GetAllUnLockField()
        {
            uint value = 0;
            uint homeLevel = CurHomeInfo.m_nLevel;
            for (uint i = 1; i <= Config_t_home_field.Singleton.Array.Length; i++)
            {
                value += Config_t_home_field.Singleton.GetConfig(i).f_HomeLevelOfUnlock <= homeLevel ? 1u : 0;
            }
            return value;
        }
        /// <summary>
        /// Unlocked fields minus planted fields, e.g. 3 - 1 = 2. The result is unsigned, so more
        /// planted fields than unlocked ones would wrap around.
        /// </summary>
        public uint GetFreeField()
        {
            return GetAllUnLockField() - (uint)CurHomeInfo.m_mapFarmland.Count;
        }
        /// <summary>
        /// True if at least one planted field is still growing; false when nothing is planted or
        /// every crop is ripe.
        /// </summary>
        public bool CheckCanField()
        {
            Dictionary<byte, DBHomeFarmland> dicfiels = CurHomeInfo.m_mapFarmland;
            if (dicfiels.Count <= 0)
            {
                return false;
            }
            var iter = dicfiels.GetEnumerator();
            while (iter.MoveNext())
            {
               if (!CheckPlanIsRipe(iter.Current.Value.m_nPlantTime, iter.Current.Value.m_nHarvestTime))
               {
                    return true;
               }
            }
            return false;
        }
         /// <summary>
         /// 是否有好友浇水,协助浇水次数
         /// </summary>
         /// <returns></returns>
        public bool CheckIsHaveHelpWaterRewardTimes()
        {
            ///一天协助浇水奖励次数
            uint DayWater = Config_t_home_constant.Singleton.Array[0].f_DailyWateringTimes;
            // True whenever the help-watering count differs from the daily limit. With a limit of
            // 5, a count of 3 gives true and 5 gives false; because the arithmetic is unsigned, a
            // count above the limit also gives true.
            return (DayWater - self_WaterHelpTimes) != 0? true:false;
        }

        /// <summary>
        /// Counts the planted fields that are not yet ripe, using the same test as CheckCanField; 0
        /// when nothing is planted.
        /// </summary>
        public uint GetCanFieldCount()
        {
            uint value = 0;
            Dictionary<byte, DBHomeFarmland> dicfiels = CurHomeInfo.m_mapFarmland;
            if (dicfiels.Count <= 0)
            {
                return value;
            }
            var iter = dicfiels.GetEnumerator();
            while (iter.MoveNext())
            {
                if (!CheckPlanIsRipe(iter.Current.Value.m_nPlantTime, iter.Current.Value.m_nHarvestTime))
                {
                    value++;
                }
            }
            return value;
         }
        /// <summary>
        /// True if any planted field is ripe; false when nothing is planted.
        /// </summary>
        public bool CheckCanHarvestAll()
        {
            Dictionary<byte, DBHomeFarmland> dicfiels = CurHomeInfo.m_mapFarmland;
            if (dicfiels.Count <= 0)
            {
                return false;
            }
            var iter = dicfiels.GetEnumerator();
            while (iter.MoveNext())
            {
                if (CheckPlanIsRipe(iter.Current.Value.m_nPlantTime, iter.Current.Value.m_nHarvestTime))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary> 剩余播种次数
        public uint DayPlantCount()
        {
            // Remaining sowings for the day, the config daily limit minus the count the server
            // reported, e.g. 10 - 4 = 6. The result is unsigned.
            return Config_t_home_constant.Singleton.Array[0].f_DailySeedingTimes - ClientCourtyard.Singleton.CurHomeInfo.m_nDailySeedingTimes;
        }
        /// <summary>
        /// Daily fertilization limit minus self_FeiHelpTimes, which the daily-info push and the
        /// help-fertilize responses update.
        /// </summary>
        public uint DayShifeiCount()
        {
            return Config_t_home_constant.Singleton.Array[0].f_DailyFertilizationTimes - ClientCourtyard.Singleton.self_FeiHelpTimes;
        }

        #endregion

        #region Action
        /// <summary> 一键种植成功
        System.Action onOnePlantAction;
        /// <summary> 一键施肥成功
        System.Action<int> onOneFertilizeAction;
        #endregion


        /// <summary> 物品是否解锁
        /// <param name="itemType"> 1种子 2肥料</param>
        public bool CheckItemIsLock(EHomeItemType itemType, uint m_CurID)
        {
            // Starts at 100 and is replaced by the seed or fertilizer unlock level; any other item
            // type is compared against 100. The config is read even when no home is loaded, in
            // which case the method reports unlocked. A seed unlocking at 3 is locked at SelfLevel
            // 2 and unlocked at 3. SelfLevel is used here, not CurHomeInfo.m_nLevel.
            uint levelLock = 100;
            switch (itemType)
            {
                case EHomeItemType.EHomeItemType_Seed:
                    levelLock = Config_t_home_seed.Singleton.GetConfig(m_CurID).f_HomeLevelOfUnlock;
                    break;
                case EHomeItemType.EHomeItemType_Feri:
                    levelLock = Config_t_home_fertilizer.Singleton.GetConfig(m_CurID).f_HomeLevelOfUnlock;
                    break;
            }
            if (CurHomeInfo == null)
            {
                return false;
            }
            return SelfLevel >= levelLock ? false : true;
        }
        #region 获取类的内部变量
        /// <summary>
        /// Role id of the home owner being visited. Set by SendHomeVisit and compared with the
        /// player's own role id to tell their own home from someone else's.
        /// </summary>
        private uint curHomeID;
        public uint CurHomeID
        {
            get { return curHomeID; }
            set { curHomeID = value; }
        }
        /// <summary>
        /// Set from the visit response and from the player's own level-up response. The home-level
        /// push does not change it.
        /// </summary>
        private byte selfLevel;
        public byte SelfLevel
        {
            get { return selfLevel; }
        }
        /// <summary>
        /// Remembered by SendCheckHomeVisit and read by GoToVisit, so a second check sent before
        /// the first finishes changes which home is visited.
        /// </summary>
        private uint checkVisitID;
        //  协助浇水/施肥次数
        public uint self_OrderHelpTimes { get; set; }
        /// <summary>
        /// Help-watering count for the day, taken from the visit response and the help-watering
        /// responses.
        /// </summary>
        public uint self_WaterHelpTimes { get; set; }
        /// <summary>
        /// Help-fertilizing count for the day, taken from the visit response, the daily-info push
        /// and the help-fertilize responses.
        /// </summary>
        public uint self_FeiHelpTimes { get; set; }

        /// <summary>
        /// Replaced by the pet data of every successful visit response.
        /// </summary>
        public Dictionary<uint, HomeShowPetInfoEx> m_OtherPlayerPetInfo { get; set; }

        #endregion
        #region 玩家显示变量推送
        /// <summary> 订阅获取推送事件
        private void OnGetNewItem()
        {
            // The flag is set before the broadcast so that listeners reading IsGetNewItem already
            // see true.
            IsGetNewItem = true;
            Messenger.Broadcast(str_OnGetNewItemRes);
        }
        #endregion
        #region 建房任务
        /// <summary>
        /// Returns the 1-based id of the first field whose unlock level is above the given level,
        /// which is the next field to unlock. Unlock levels 1, 1, 3, 5 at level 2 give 3; 0 means
        /// every field is unlocked.
        /// </summary>
        public byte GetLandLockTipShowID(int level)
        {
            int allLand = Config_t_home_field.Singleton.Array.Length;
            for (uint i = 1; i <= allLand; i++)
            {
                if (Config_t_home_field.Singleton.GetConfig(i).f_HomeLevelOfUnlock > level)
                {
                    return (byte)i;
                }
            }
            return 0;
        }
        /// <summary> 检查作物是否适合浇水 状态/已浇/已成熟
        public bool CheckPlantNeedWater(DBHomeFarmland land)
        {
            // Needs water when its reward has not been taken, a water event time is set (0 means
            // none), that time has passed on the saved server clock, and the crop is not yet ripe.
            return !land.m_bReward && (land.m_nWaterEventTime != 0) && land.m_nWaterEventTime < ClientPlayer.Singleton.SavedServerTime && !CheckPlanIsRipe(land.m_nPlantTime, land.m_nHarvestTime);
        }
        #endregion
        #region 功能开放等级
        /// <summary>
        /// Reads CurHomeInfo without a null check, so it needs a loaded home; the order and
        /// workshop checks return false when none is loaded.
        /// </summary>
        public bool CheckPurchaseLevel()
        {
            return PurchaseLevel <= CurHomeInfo.m_nLevel;
        }
        /// <summary>
        /// False when no home is loaded, otherwise true once the home level reaches the order
        /// threshold.
        /// </summary>
        public bool CheckOrderLevel()
        {
            return CurHomeInfo != null && orderLevel <= CurHomeInfo.m_nLevel;
        }
        /// <summary>
        /// Returns true once the home level reaches the pet threshold.
        /// </summary>
        public bool CheckPetIsLock()
        {
            return petLevel <= CurHomeInfo.m_nLevel;
        }
        /// <summary>
        /// These thresholds read the first row of the home constant config on every access, so
        /// config changes show up without any caching.
        /// </summary>
        public uint PurchaseLevel
        {
            get { return Config_t_home_constant.Singleton.Array[0].f_LimitedLevelPurchase; }
        }
        public uint petLevel
        {
            get { return Config_t_home_constant.Singleton.Array[0].f_LimitedLevelPet; }
        }
        public uint orderLevel
        {
            get { return Config_t_home_constant.Singleton.Array[0].f_LimitedLevelOrder; }
        }
        public uint WorkshopLevel
        {
            get { return Config_t_home_constant.Singleton.Array[0].f_LimitedLevelMake; }
        }
        public bool CheckWorkshopLevel()
        {
            return CurHomeInfo != null && WorkshopLevel <= CurHomeInfo.m_nLevel;
        }
        /// <summary> 当前所在房间名称
        public string GetCurRoomName()
        {
            // Outside, the home name is used, or the default name of room config 0 when the name
            // is empty. Inside, the active room is cast to CourtyardInternalRoom and asked for its
            // name. Any other state returns an empty string.
            switch (selfState)
            {
                case eCourtyardRoomState.SelfOutRoom:
                case eCourtyardRoomState.OtherOutRoom:
                    if (string.IsNullOrEmpty(CurHomeInfo.m_strHomeName))
                    {
                        return Config_t_home_room.Singleton.GetRoom(0).f_DefaultRoomName;
                    }
                    return CurHomeInfo.m_strHomeName;
                case eCourtyardRoomState.SelfInRoom:
                case eCourtyardRoomState.OtherInRoom:
                    return ((CourtyardInternalRoom)Common.AppInterface.RoomModule.GetRoom()).GetRoomName();
                default:
                    return "";
            }
        }
        /// <summary>
        /// The roomId argument is not used; the result is the whole home's magnificence, or 0 with
        /// no home loaded.
        /// </summary>
        public uint GetMagnificence(byte roomId)
        {
            if (CurHomeInfo != null)
            {
                return CurHomeInfo.m_nHomeMagnificence;
            }
            return 0;
        }
        /// <summary>
        /// Looks the pet up by key and returns null when it is missing; it needs a loaded home.
        /// </summary>
        public HomePetInfo GetOwnedPetData(uint singleID)
        {
            if (CurHomeInfo.m_mapPet.ContainsKey(singleID))
            {
                return CurHomeInfo.m_mapPet[singleID];
            }
            return null;
        }
        /// <summary>
        /// Returns the home's own list object, so changes a caller makes are seen by every other
        /// reader.
        /// </summary>
        public List<HomePetInfo> GetAllOwnedPetList()
        {
            return CurHomeInfo.petList;
        }
        #endregion
        #region 消息注册
        /// <summary>
        /// Binds each server push to its private handler and subscribes to the local item-refresh
        /// event that raises IsGetNewItem.
        /// </summary>
        public void RegisterMessage()
        {
            Common.AppInterface.ClientHandle.RegNotifyUpdateDailyInfo(RegNotifyUpdateDailyInfo);
            Common.AppInterface.ClientHandle.RegNotifyUpdateVisitInfo(RegNotifyUpdateVisitInfo);
            Common.AppInterface.ClientHandle.RegNotifyUpdateOrder(RegNotifyUpdateOrder);
            Common.AppInterface.ClientHandle.RegNotifyCourtyardPlayerScene(RegNotifyCourtyardPlayerScene);
            Common.AppInterface.ClientHandle.RegNotifyUpdateHomeName(RegNotifyUpdateHomeName);
            Common.AppInterface.ClientHandle.RegNotifyUpdateRoomVisit(RegNotifyUpdateRoomVisit);
            Common.AppInterface.ClientHandle.RegNotifyUpdateRoomBuildStyle(RegNotifyUpdateRoomBuildStyle);
            Common.AppInterface.ClientHandle.RegNotifyUpdateFurnitures(RegNotifyUpdateFurnitures);
            Common.AppInterface.ClientHandle.RegNotifyUpdateFarmlands(RegNotifyUpdateFarmlands);
            Common.AppInterface.ClientHandle.RegNotifyUpdateHomeLevel(RegNotifyUpdateHomeLevel);
            Common.AppInterface.ClientHandle.RegNotifyHelpOneOrderRes(RegNotifyHelpOneOrderRes);
            Common.AppInterface.ClientHandle.RegNotifyReFreshHomePetState(RegNotifyUpdateHomePetState);
            Common.AppInterface.ClientHandle.RegNotifyLoadFinishPetAction(RegNotifyLoadPetFinish);
            Common.AppInterface.ClientHandle.RegNotifyUpdateHelpPointRes(RegNotifyUpdateHelpPoint);
            Common.AppInterface.ClientHandle.RegNotifyUpdateCurHomePetRes(RegNotifyUpdateCurHomePet);
            Common.AppInterface.ClientHandle.RegNotifyUpdateHomeMagnificence(RegNotifyUpdateHomeMagnificence);
            Messenger.AddListener("Str_OnRefreshHomeItemInfo", OnGetNewItem);
        }

        /// <summary>
        /// Undoes the Messenger subscription made in RegisterMessage.
        /// </summary>
        public void RemoveMessage()
        {
            Messenger.RemoveListener("Str_OnRefreshHomeItemInfo", OnGetNewItem);
        }

        /// <summary>
        /// Empties the decoration shop, NPC shop and scene player caches, and resets the scene gate
        /// so the next DoEnterRoomLogic waits for a new push. CurHomeInfo is cleared separately by
        /// the exit response.
        /// </summary>
        public void ClearData()
        {
            furnitureSuitDataColl.Clear();
            m_NPCShopDataColl.Clear();
            courtyardScenePlayer.Clear();
            isGetCourtyardPlayerSceneInfo = false;
        }

        /// <summary>
        /// Empty per-frame hook.
        /// </summary>
        public void Update()
        {
        }

        /// <summary>
        /// Sets the gate, replaces the scene map with the pushed one and notifies listeners; this
        /// releases DoEnterRoomLogic's second wait.
        /// </summary>
        private void RegNotifyCourtyardPlayerScene(GameMsg_S2C_GetHomeTypeRes res)
        {
            isGetCourtyardPlayerSceneInfo = true;
            courtyardScenePlayer = res.m_mapType;
            Messenger.Broadcast(str_OnCourtyPlayerChangeScene);
        }

        /// <summary>
        /// Needs a loaded home. The pushed help count goes into self_FeiHelpTimes, which
        /// DayShifeiCount reads.
        /// </summary>
        private void RegNotifyUpdateDailyInfo(GameMsg_S2C_UpdateDailyInfoRes res)
        {
            self_FeiHelpTimes = res.m_nDailyHelpTimes;
            CurHomeInfo.m_nDailySeedingTimes = res.m_nDailySeedingTimes;
            Messenger.Broadcast(str_OnUpdateDaySeedTimes);
        }

        /// <summary>
        /// The visit-info push is accepted and ignored.
        /// </summary>
        private void RegNotifyUpdateVisitInfo(GameMsg_S2C_UpdateVisitInfoRes res)
        {
        }

        /// <summary>
        /// Only notifies listeners; the stored name changes only through SendHomeChangeNameRes.
        /// </summary>
        private void RegNotifyUpdateHomeName(GameMsg_S2C_UpdateHomeName res)
        {
            Messenger.Broadcast(str_OnChangeHomeNameRes);
        }

        /// <summary>
        /// Keeps the cached visit permission in step with the server.
        /// </summary>
        private void RegNotifyUpdateRoomVisit(GameMsg_S2C_UpdateRoomVisit res)
        {
            CurHomeInfo.m_nVisit = res.m_nVisit;
        }

        /// <summary>
        /// Outside, the cached room data is updated for a known room: build type 0 sets the floor
        /// and any other type sets the wall, so [(0,12),(1,7)] gives floor 12 and wall 7. An
        /// unknown room id is ignored. Inside, the change goes to the active internal room.
        /// </summary>
        private void RegNotifyUpdateRoomBuildStyle(GameMsg_S2C_UpdateRoomBuildStyle res)
        {
            if (selfState == eCourtyardRoomState.SelfOutRoom || selfState == eCourtyardRoomState.OtherOutRoom)
            {
                if (CurHomeInfo.m_mapRoom.ContainsKey(res.m_nRoomID))
                {
                    for (int i = 0, max = res.m_ListBuildType.Count; i < max; ++i)
                    {
                        if (res.m_ListBuildType[i].m_nBuildType == 0)
                        {
                            CurHomeInfo.m_mapRoom[res.m_nRoomID].m_FloorId = res.m_ListBuildType[i].m_nBuildId;
                        }
                        else
                        {
                            CurHomeInfo.m_mapRoom[res.m_nRoomID].m_WallId = res.m_ListBuildType[i].m_nBuildId;
                        }
                    }
                }
            }
            else
            {
                CourtyardInternalRoom _room = (CourtyardInternalRoom)Common.AppInterface.RoomModule.GetRoom();
                _room.RefreshChangeStyle(res.m_nRoomID, res.m_ListBuildType);
            }
        }

        /// <summary>
        /// Entries whose furniture id is 0 are removals matched by position, and all other entries
        /// are additions. Outside, the first cached furniture at each removal position is removed
        /// before the additions are appended, so [(0, pos 5), (9, pos 5)] replaces the item at
        /// position 5 with 9. Inside, both lists go to the active room.
        /// </summary>
        private void RegNotifyUpdateFurnitures(GameMsg_S2C_UpdateFurnitures res)
        {
            List<DBHomeFurniture> addList = new List<DBHomeFurniture>();
            List<DBHomeFurniture> removeList = new List<DBHomeFurniture>();
            for (int i = 0, max = res.m_listInfo.Count; i < max; ++i)
            {
                if (res.m_listInfo[i].m_nFurnitureID == 0)
                {
                    removeList.Add(res.m_listInfo[i]);
                }
                else
                {
                    addList.Add(res.m_listInfo[i]);
                }
            }
            if (selfState == eCourtyardRoomState.SelfOutRoom || selfState == eCourtyardRoomState.OtherOutRoom)
            {
                if (CurHomeInfo.m_mapFurniture.ContainsKey(res.m_nRoomID))
                {
                    var furnitures = CurHomeInfo.m_mapFurniture[res.m_nRoomID];
                    for (int i = 0, max = removeList.Count; i < max; ++i)
                    {
                        DBHomeFurniture removeItem = removeList[i];
                        DBHomeFurniture found = furnitures.Find(s => s.m_nFurniturePos == removeItem.m_nFurniturePos);
                        if (found != null)
                        {
                            furnitures.Remove(found);
                        }
                    }
                    for (int i = 0, max = addList.Count; i < max; ++i)
                    {
                        furnitures.Add(addList[i]);
                    }
                }
            }
            else
            {
                CourtyardInternalRoom _room = (CourtyardInternalRoom)Common.AppInterface.RoomModule.GetRoom();
                _room.RefreshChangeFurniture(res.m_nRoomID, removeList, addList);
            }
        }
        #endregion
        #region 装修商店
        #region 装修
        //装修商店储存的数据
        FurnitureSuitDataColl furnitureSuitDataColl = new FurnitureSuitDataColl();
        /// <summary>
        /// Clears the shared collection and parses the suit's '|' separated furniture ids with
        /// uint.Parse, so an empty or non-numeric entry throws. It keeps items whose unlock level
        /// is 0 or at or below the home level: "101|102|103", with 103 unlocking at 5 and the home
        /// at level 3, gives 101 and 102. The same instance is returned on every call.
        /// </summary>
        public FurnitureSuitDataColl GetFurnitureSuitData(uint id)
        {
            furnitureSuitDataColl.Clear();
            string[] furnitureIDlst = (Config_t_home_furniture_suit.Singleton.GetFurnitureSuit(id)).f_FurnitureList.Split('|');

            for (int index = 0, max = furnitureIDlst.Length; index < max; ++index)
            {
                Item_t_home_furniture cfgdata = Config_t_home_furniture.Singleton.GetFurnitureInfo(uint.Parse(furnitureIDlst[index]));
                if (cfgdata.f_HomeLevelOfUnlock == 0 || (CurHomeInfo.m_nLevel >= cfgdata.f_HomeLevelOfUnlock))
                {
                    FurnitureSuitItem suitItem = new FurnitureSuitItem();
                    suitItem.Init(cfgdata);
                    furnitureSuitDataColl.AddInformation(suitItem);
                }
            }
            return furnitureSuitDataColl;
        }
        /// <summary>
        /// dataIndex is a position in the collection built by the last GetFurnitureSuitData call;
        /// an out-of-range entry returning null is skipped.
        /// </summary>
        public void RefershFurnitureShopCount(bool isAdd, int dataIndex)
        {
            if (furnitureSuitDataColl.GetDataValueAt(dataIndex) != null)
            {
                if (isAdd)
                    furnitureSuitDataColl.GetDataValueAt(dataIndex).AddItemCount();
                else
                    furnitureSuitDataColl.GetDataValueAt(dataIndex).ReduceItemCount();
            }
        }

        /// <summary>
        /// Toggles or refreshes the selection of the item at that position; a missing entry is
        /// ignored.
        /// </summary>
        public void RefreshSelectItem(int dataIndex)
        {
            if (furnitureSuitDataColl.GetDataValueAt(dataIndex) != null)
            {
                furnitureSuitDataColl.GetDataValueAt(dataIndex).RefreshSelectItem();
            }
        }

        /// <summary>
        /// Adds up the Price of every selected item into four totals by cost type: 1 gold, 2 pt, 3
        /// gem, 90 courtyard. Selected items of type 1 priced 100 and type 90 priced 20 give gold
        /// 100 and courtyard 20. act runs for every selected item, including items whose cost type
        /// adds to no total.
        /// </summary>
        public void GetFurnitureShopPrice(out uint gold, out uint pt, out uint gem, out uint courtyard, Action<FurnitureSuitItem> act = null)
        {
            gold = 0;
            pt = 0;
            gem = 0;
            courtyard = 0;

            for (int index = 0, max = furnitureSuitDataColl.count; index < max; ++index)
            {
                FurnitureSuitItem datavalue = furnitureSuitDataColl.GetDataValueAt(index);
                if (datavalue.SelectItem)
                {
                    switch (datavalue.CostType)
                    {
                        case 1: gold += datavalue.Price; break;
                        case 2: pt += datavalue.Price; break;
                        case 3: gem += datavalue.Price; break;
                        case 90: courtyard += datavalue.Price; break;
                    }
                    if (act != null)
                    {
                        act(datavalue);
                    }
                }
            }
        }
        #endregion Fun
        #endregion 家园装修相关

        #region NPC购买
        //  购买商品的限购记录 nDaily 每日购买上限 nTotal 总购买上限
        Dictionary<uint, HomePurchaseShopLimite> m_PurchaseShopLimits = new Dictionary<uint, HomePurchaseShopLimite>();
        //  购买NPC商店列表 uint = itemId:CourtyardShopInfo
        CourtyardShopDataColl m_NPCShopDataColl = new CourtyardShopDataColl();
        /// <summary>
        /// Returns the collection last filled by GetNPCShopData, which ClearData empties.
        /// </summary>
        public CourtyardShopDataColl GetNPCShopDataColl()
        {
            return m_NPCShopDataColl;
        }
        /// <summary>
        /// Rebuilds the shop for one item type. A non-zero topId moves that item to the front of
        /// the config list, so [A, B, C] with topId C becomes [C, A, B]. Each entry is set up with
        /// the home level, then given its daily and total counts if a limit record is known.
        /// </summary>
        public void GetNPCShopData(EHomeItemType type, uint topId = 0)
        {
            m_NPCShopDataColl.Clear();
            List<Item_t_home_purchase> lstShopConfig = Config_t_home_purchase.Singleton.GetSelectPruchhase(type); ;
            if (topId > 0)
            {
                for (int i = 0, max = lstShopConfig.Count; i < max; ++i)
                {
                    if (lstShopConfig[i].f_ItemID == topId)
                    {
                        var data = lstShopConfig[i];
                        lstShopConfig.Remove(lstShopConfig[i]);
                        lstShopConfig.Insert(0, data);
                        break;
                    }
                }
            }

            foreach (var lstItemId in lstShopConfig)
            {
                CourtyardShopInfo _npcInfo = new CourtyardShopInfo();
                _npcInfo.Init(CurHomeInfo.m_nLevel, lstItemId);
                if (m_PurchaseShopLimits.ContainsKey(lstItemId.f_ItemID))
                {
                    HomePurchaseShopLimite shopLimite = m_PurchaseShopLimits[lstItemId.f_ItemID];
                    _npcInfo.UpdateCount(shopLimite.nDaily, shopLimite.nTotal);
                }
                m_NPCShopDataColl.AddInformation(lstItemId.f_ItemID, _npcInfo);
            }
        }

        /// <summary>
        /// Lookup by position; the uint overload looks up by item id, so callers must pass the
        /// matching type (an int literal selects this overload).
        /// </summary>
        public CourtyardShopInfo GetPurchaseInfo(int dataIndex)
        {
            return m_NPCShopDataColl.GetDataValueAt(dataIndex);
        }

        /// <summary>
        /// Returns null when the item is not in the current listing.
        /// </summary>
        public CourtyardShopInfo GetPurchaseInfo(uint itemId)
        {
            if (!m_NPCShopDataColl.ContainsKey(itemId))
            {
                return null;
            }
            return m_NPCShopDataColl[itemId];
        }
        #endregion

        #region 订单协助系统
        /// <summary>
        /// Own orders keyed by order instance id. Null until RequestOrderInfoRes runs.
        /// </summary>
        public Dictionary<long, DBHomeOrder> m_mapOrder { get; set; }
        /// <summary>
        /// Orders of the home being helped, replaced by every GetOtherOrderInfoRes.
        /// </summary>
        public Dictionary<long, DBHomeOrder> m_mapOrder_other { get; set; }
        /// <summary> 订单通知
        public List<DBHomeOrder> m_orderList { get; set; }

        /// <summary>
        /// Stored by RequestHelpPlayerList for later use; it is not part of the request itself.
        /// </summary>
        public long order_singleID_help { get; set; }
        DBHomeOrder order_temp;
        /// <summary>
        /// Last submitted order instance id, taken from the submit response.
        /// </summary>
        long order_singleID;
        public List<HomeFriendsInfo> m_playerList = new List<HomeFriendsInfo>();
        public List<uint> selected_playerID = new List<uint>();
        /// <summary> 检查任务
        public bool CheckNpcTaskHaveDone()
        {
            // In one's own outer home it reads one's own orders; in every other state it reads the
            // helped player's orders. It returns true when there are no orders or none has state
            // 1, and false as soon as one has state 1.
            if (selfState == eCourtyardRoomState.SelfOutRoom)
            {
                if (m_mapOrder == null || m_mapOrder.Count <= 0)
                {
                    return true;
                }
                var item = m_mapOrder.FirstOrDefault(x => x.Value.m_nState == 1);
                return item.Value == null;
            }
            else
            {
                if (m_mapOrder_other == null || m_mapOrder_other.Count <= 0)
                {
                    return true;
                }
                var item = m_mapOrder_other.FirstOrDefault(x => x.Value.m_nState == 1);
                return item.Value == null;
            }
        }
        /// <summary>
        /// 请求订单信息
        /// </summary>
        public void RequestOrderInfo()
        {
            // The wait indicator stays up until RequestOrderInfoRes runs.
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_GetOrderInfo req = new GameMsg_C2S_GetOrderInfo { };
            Common.AppInterface.ClientHandle.SendGetOrderInfoRes(req, RequestOrderInfoRes);
        }
        /// <summary>
        /// On success only m_mapOrder is replaced; m_orderList is rebuilt later, by the order push
        /// or by a submit.
        /// </summary>
        void RequestOrderInfoRes(GameMsg_S2C_GetOrderInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                m_mapOrder = res.m_mapOrder;
                Messenger.Broadcast(str_GainOrderList);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        /// <summary>
        /// Reads only element 0 of the pushed list, so each push is expected to carry exactly one
        /// order. The order is stored by its id and the cached list is rebuilt; without loaded
        /// orders the push is dropped but the broadcast still fires.
        /// </summary>
        void RegNotifyUpdateOrder(GameMsg_S2C_UpdateOrder res)
        {
            if (m_mapOrder != null)
            {
                m_mapOrder[res.m_listOrder [0].m_ID] = res.m_listOrder[0];

                m_orderList = OrderListInfo();
            }
            Messenger.Broadcast(str_UpdateOrderInfoList);
            UnityEngine.Debug.Log(res.m_listOrder.Count);
        }

        /// <summary>
        /// 提交订单
        /// </summary>
        /// <param name="order"></param>
        public void SubmitOrder(DBHomeOrder order)
        {
            // The instance id identifies the order the player holds, and the config order id
            // identifies its template.
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_SubmitOrder req = new GameMsg_C2S_SubmitOrder();
            req.m_nID = order.m_ID;
            req.m_nOrderID = order.m_nOrderID;
            Common.AppInterface.ClientHandle.SendSubmitOrder(req, SubmitOrderRes);
        }
        /// <summary>
        /// On success the stored order's state is updated (the order must already be in
        /// m_mapOrder), the list is rebuilt, rewards are shown, listeners are told, and a log entry
        /// is posted.
        /// </summary>
        void SubmitOrderRes(GameMsg_S2C_SubmitOrderRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                order_singleID = res.m_nID;
                m_mapOrder[res.m_nID].m_nState = res.m_nOrderState;
                m_orderList = OrderListInfo();
                UI_ItemRewardWnd.Create(res.m_listReward);
                Messenger.Broadcast(str_UpdateOrderInfoList);

                // Log content is the untranslated template, then '|', then its argument;
                // CourtyardDataLogFormat later splits this to localize the template and fill {0}.
                string s = "您提交了{0}|" + (Config_t_home_order.Singleton.GetConfig(m_mapOrder[res.m_nID].m_nOrderID).f_TaskName_old);
                uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
                // Passing one's own id twice files the entry in the player's own log, with the
                // player as the actor.
                PostLogData(roleId, roleId, s);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        /// <summary>
        /// 请求帮助
        /// </summary>
        /// <param name="m_nID"></param>
        /// <param name="m_nOrderRoleID"></param>
        /// <param name="m_setRoleID"></param>
        public void RequestHelpSingleOrder(long m_nID, uint m_nOrderRoleID, List<uint> m_setRoleID)
        {
            // Sends the order instance, its owner and the list of friend role ids to ask for help.
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_HelpOneOrder req = new GameMsg_C2S_HelpOneOrder();
            req.m_nID = m_nID;
            req.m_nOrderRoleID = m_nOrderRoleID;
            req.m_setRoleID = m_setRoleID;
            Common.AppInterface.ClientHandle.SendHelpSingleOrder(req, RequestHelpSingleOrderRes);
        }
        /// <summary>
        /// On success it saves a countdown deadline and starts the UI countdown; on failure it
        /// shows the localized error code.
        /// </summary>
        void RequestHelpSingleOrderRes(GameMsg_S2C_HelpOneOrderRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // Deadline is the server-given time plus 3 * 60 seconds, so 1000 becomes 1180.
                uint timerms = res.m_nTime + (3 * 60);
                uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
                // Keyed per role, so each account on the device keeps its own deadline across
                // sessions; the value is cast to int because PlayerPrefs stores ints.
                PlayerPrefs.SetInt(string.Format("{0}_{1}", roleId, str_ModuleName), (int)timerms);
                Messenger.Broadcast(str_StartCountDown);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        /// <summary>
        /// Owner of the order that most recently asked for help; JumptoCourtyardTalktoNPC visits
        /// this home.
        /// </summary>
        uint m_nOrderRoleID { get; set; }
        /// <summary>
        /// A friend's help request shows a confirmation box unless the player is dancing, in the
        /// tutorial, in a marriage or birthday room, already in the requester's home, or has one of
        /// the listed windows open.
        /// </summary>
        public void RegNotifyHelpOneOrderRes(GameMsg_S2C_BroadcastHelpOneOrder res)
        {
            //如果正在跳舞、新手引导、婚礼或生日房间中，请求来客提示框不出现
            if (AppInterface.DanceModule.DanceLogic != null)
            {
                return;
            }
            if (NoviceGuide.IsRunning)
            {
                return;
            }
            if (ClientRoom.Singleton.CurrRoomInfo.roomType == CreateRoomType.MarryRoom)
            {
                return;
            }
            if (ClientRoom.Singleton.CurrRoomInfo.roomType == CreateRoomType.Birthday)
            {
                return;
            }

            //自己帮助自己直接跳过
            if (CurHomeID == res.m_nOrderRoleID)
            {
                return;
            }
            //以下界面打开时不弹提示
            if (UIManager.GetUIWnd(UIFlag.ui_wishingwell) != null)
            {
                return;
            }
            if (UIManager.GetUIWnd(UIFlag.ui_star_exchange) != null)
            {
                return;
            }

            if (UIManager.GetUIWnd(UIFlag.ui_church_map) != null)
            {
                return;
            }
            if (UIManager.GetUIWnd(UIFlag.ui_baby_house) != null)
            {
                return;
            }

            if (UIManager.GetUIWnd(UIFlag.ui_dance_onhook) != null)
            {
                return;
            }

            if (UIManager.GetUIWnd(UIFlag.ui_dance_taiko) != null)
            {
                return;
            }
            if (UIManager.GetUIWnd(UIFlag.ui_hawaii_parachuting) != null)
            {
                return;
            }
            // The requester is saved before the box opens, because the OK callback takes no
            // arguments and reads m_nOrderRoleID.
            m_nOrderRoleID = res.m_nOrderRoleID;
            order_help_playerID = res.m_nOrderRoleID;
            string _name = res.m_strName;
            string _desc = string.Format(Localization.Get("您的好友 {0} 向您发起求助，请求帮忙提交玩家订单，是否前往家园帮助您的好友完成订单?"), _name);
            UIMessageMgr.ShowMessageBoxNew(MsgBoxType.OKAndCancel, Localization.Get("求助"), _desc, JumptoCourtyardTalktoNPC, null, null);
        }
        /// <summary>
        /// 帮助他人，提交订单
        /// </summary>
        /// <param name="order_singleID"></param>
        /// <param name="order_ID"></param>
        /// <param name="order_ownerID"></param>
        /// <param name="progress"></param>
        public void SubmitOrderForOthers(long order_singleID, byte order_ID, uint order_ownerID, List<RewardItemElem> progress)
        {
            // Hands in the listed items for another player's order, identified by its instance id,
            // its byte template id and its owner.
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_HelpSubmitOrder req = new GameMsg_C2S_HelpSubmitOrder();
            req.m_nID = order_singleID;
            req.m_nOrderID = order_ID;
            req.m_nOrderRoleID = order_ownerID;
            req.m_listItem = progress;
            Common.AppInterface.ClientHandle.SendHelpSubmitOrder(req, SubmitOrderForOthersRes);
        }

        /// <summary>
        /// On success the helped order's state is updated (it must be in m_mapOrder_other), the
        /// single reward is shown, and the help count goes up by one locally. The log entry goes to
        /// the home owner's log with this player as the actor.
        /// </summary>
        void SubmitOrderForOthersRes(GameMsg_S2C_HelpSubmitOrderRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                m_mapOrder_other[res.m_nID].m_nState = res.m_nOrderState;
                List<RewardItemElem> badcgItem = new List<RewardItemElem>();
                badcgItem.Add(res.m_rReward);
                UI_ItemRewardWnd.Create(badcgItem);
                ++self_OrderHelpTimes;
                Messenger.Broadcast(str_UpdateOrderInfoList);
                string s = "帮您提交了{0}|" + (Config_t_home_order.Singleton.GetConfig(m_mapOrder_other[res.m_nID].m_nOrderID).f_TaskName_old);
                uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
                PostLogData(CurHomeID, roleId, s);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        /// <summary> 删除
        public void DeleteOrder()
        {
            // No order id is sent, and the response only reports errors; neither local order map
            // is changed here.
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DeleteOrder req = new GameMsg_C2S_DeleteOrder();
            Common.AppInterface.ClientHandle.SendDeleteOrder(req, SendDeleteOrderRes);
        }
        void SendDeleteOrderRes(GameMsg_S2C_DeleteOrderRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        /// <summary> 购买订单
        public void SendBuyOrderTimes(uint count)
        {
            // The wait indicator stays up until SendBuyOrderTimesRes runs.
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_BuyOrderNumber req = new GameMsg_C2S_BuyOrderNumber { m_nNumber = count };
            Common.AppInterface.ClientHandle.SendBuyOrderNumber(req, SendBuyOrderTimesRes);
        }
        /// <summary>
        /// On success the weekly bought-order count rises by one, whatever count was requested.
        /// </summary>
        void SendBuyOrderTimesRes(GameMsg_S2C_BuyOrderNumberRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                CurHomeInfo.m_nWeekBuyOrders++;
                UIMessageMgr.ShowMessageTips(Localization.Get("购买成功"));

                Messenger.Broadcast(str_OnBuyOrderTimesRes);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        /// <summary> 帮助相关
        /// 请求帮助列表
        /// </summary>
        public void RequestHelpPlayerList(long id)
        {
            // The id is kept in order_singleID_help; the request itself carries no fields.
            UIMessageMgr.ShowMsgWait(true);
            order_singleID_help = id;
            GameMsg_C2S_GetHelpPlayerList req = new GameMsg_C2S_GetHelpPlayerList();
            Common.AppInterface.ClientHandle.SendHelpPlayerList(req, RequestHelpPlayerListRes);
        }
        /// <summary>
        /// Keeps only friends who are online and whose level has reached the home open level, then
        /// broadcasts that filtered list.
        /// </summary>
        void RequestHelpPlayerListRes(GameMsg_S2C_GetHelpPlayerListRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                //我这里做一次筛选，返回给UI，
                List<HomeFriendsInfo> helpPlayerList = res.HomeFriendsList.Where(s => s.m_bOnline && s.m_nFriendLevel >= GetCourtyardOpenLevel() ? true : false).ToList();
                Messenger<List<HomeFriendsInfo>>.Broadcast(str_OnRequestHelpPlayerListRes, helpPlayerList);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        /// <summary> 请求他人订单info
        /// </summary>
        public void GetOtherOrderInfo(GameMsg_C2S_GetOtherOrderInfo msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendGetOtherOrderInfo(msg, GetOtherOrderInfoRes);
        }

        /// <summary>
        /// The help-order map is replaced whatever m_nMsgCode says, and the gain-order event fires
        /// either way.
        /// </summary>
        void GetOtherOrderInfoRes(GameMsg_S2C_GetOtherOrderInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            //帮助他人，推送他人订单
            m_mapOrder_other = res.m_mapOrder;
            Messenger.Broadcast(str_GainOrderList);
        }

        /// <summary>
        /// Returns a new list of one's own orders in dictionary order, or an empty list when none
        /// are loaded.
        /// </summary>
        public List<DBHomeOrder> OrderListInfo()
        {
            List<DBHomeOrder> _list = new List<DBHomeOrder>();
            if (m_mapOrder != null)
            {
                _list = m_mapOrder.Values.ToList();
            }
            return _list;
        }

        /// <summary>
        /// Written by the help broadcast along with m_nOrderRoleID.
        /// </summary>
        long order_help_playerID;
        /// <summary> 跳转到家园NPC界面
        public void JumptoCourtyardTalktoNPC()
        {
            // Every branch checks a visit to the requester with isInvite true and no check
            // callback, so success continues into VisitOtherCourtyard. From a room other than a
            // home, pending UI is cleared and a room quit is broadcast first. isVisitorAHelper is
            // set as soon as the check is sent, before its result arrives.
            if (ClientRoom.Singleton.CurrRoomInfo.isInRoom)        //在房间中
            {
                if (ClientRoom.Singleton.CurrRoomInfo.roomType == CreateRoomType.HomeCourtyard)
                {
                    SendCheckHomeVisit(m_nOrderRoleID, null, true);
                    isVisitorAHelper = true;
                }
                else
                {
                    UI_WorldWnd.SetNeedOpenUI(UIFlag.none);
                    Messenger.Broadcast(ClientRoom.QuitRoomFun);
                    SendCheckHomeVisit(m_nOrderRoleID, null, true);
                    isVisitorAHelper = true;
                }
            }
            else   //在世界中
            {
                SendCheckHomeVisit(m_nOrderRoleID, null, true);
                isVisitorAHelper = true;
            }
        }
        #endregion
        /// <summary>
        /// Cleared by a successful exit response.
        /// </summary>
        public bool isVisitorAHelper = false;
        #region 订单日志
        /// <summary>
        /// Filled only by GetLogData, with day header entries placed between the log entries.
        /// </summary>
        CourtyardDataLogDataColl m_LogDataColl = new CourtyardDataLogDataColl();

        public CourtyardDataLogDataColl GetDataLogDataColl()
        {
            return m_LogDataColl;
        }

        public CourtyardDataLogInfo GetDataLogInfo(int dataIndex)
        {
            return m_LogDataColl.GetDataValueAt(dataIndex);
        }

        /// <summary>
        /// Returns the SwitchIndex of the log entry at that position.
        /// </summary>
        public int GetResouceIndex(int index)
        {
            return m_LogDataColl.GetDataValueAt(index).SwitchIndex;
        }


        /// <summary>
        /// Posts one activity entry to the web log. showLogRoleId chooses whose log receives it,
        /// and roleId records who acted. The entry body is JSON with the actor, the content and a
        /// time field. The request is not awaited: the result is only written to the debug log.
        /// </summary>
        public void PostLogData(uint showLogRoleId, uint roleId, string content)
        {
            JSONClass jClass = new JSONClass();
            jClass["roleId"] = roleId.ToString();
            jClass["content"] = content;
            // The literal text {time} is sent in place of a client timestamp.
            jClass["time"] = "{time}";

            Hashtable _hashtable = new Hashtable
            {
                { "serviceid", ClientPlayer.Singleton.RoleInfo.SereverID },
                { "roleid", showLogRoleId},
                { "secret", DESEncry.Encry(showLogRoleId.ToString()) },
                { "content", jClass.ToString() }
            };
            string _url_log = WebServer.instance.AddressLogUrl + "/log/courtyard/save";
            WebServer.instance.Post(_url_log, _hashtable, delegate (UnityEngine.WWW result)
            {
                string _error = result.error;
                if (string.IsNullOrEmpty(result.error))
                {
                    var _jsonData = JSON.Parse(result.text);
                    // int.Parse runs on the response code, so a reply without a numeric code
                    // throws inside this callback.
                    int code = int.Parse(_jsonData["code"]);
                    if (code != 0)
                    {
                        _error = _jsonData["msg"];
                        Debug.Log("code:" + code + "msg:" + _error);
                    }
                }
                else
                {
                    Debug.LogError("PostError:" + result.error);
                }
            });
        }

        /// <summary>
        /// Fetches the player's own log. Each element of the "courtyards" array is itself JSON text
        /// and is parsed a second time. Entries are sorted newest first with a date header before
        /// each new day, and names of other actors are requested. act receives true only when the
        /// request had no error.
        /// </summary>
        public void GetLogData(Action<bool> act)
        {
            StringBuilder _url = new StringBuilder();

            _url.Append(WebServer.instance.AddressLogUrl);
            _url.AppendFormat("/log/courtyard/get?serviceid={0}&roleid={1}",
                                                    ClientPlayer.Singleton.RoleInfo.SereverID,
                                                    ClientPlayer.Singleton.RoleInfo.RoleID);
            WebServer.instance.GetDataByUrl(_url.ToString(), delegate (UnityWebRequest result)
            {
                if (string.IsNullOrEmpty(result.error))
                {
                    JSONNode _jsonData = JSON.Parse(result.downloadHandler.text)["courtyards"];
                    int _length = _jsonData.Count;

                    m_LogDataColl.Clear();
                    // Starting from tomorrow makes the first, newest entry always get a header.
                    DateTime dateValue = DateTime.Now.AddDays(1);
                    List<CourtyardDataLogInfo> jsonList = new List<CourtyardDataLogInfo>();
                    for (int i = 0; i < _length; i++)
                    {
                        CourtyardDataLogInfo m_DataInfo = new CourtyardDataLogInfo();
                        var _jsonDataSub = JSON.Parse(_jsonData[i]);

                        uint roleId = uint.Parse(_jsonDataSub["roleId"]);
                        string content = CourtyardDataLogFormat(_jsonDataSub["content"].Value.ToString());
                        DateTime _time = CommonFunc.ConvertIntDateTime(ulong.Parse(_jsonDataSub["time"]));

                        m_DataInfo.SetInfo(roleId, _time, content, 1);
                        jsonList.Add(m_DataInfo);
                    }
                    jsonList.Sort((s1, s2) =>
                    {
                        return s2.ShowDateTime.CompareTo(s1.ShowDateTime);
                    });
                    for (int i = 0, max = jsonList.Count; i < max; ++i)
                    {
                        // A header is added whenever an entry falls on an earlier year or an
                        // earlier day of the year than the last header. Entries on days 120, 120
                        // and 119 give header 120, two entries, header 119, one entry.
                        if (jsonList[i].ShowDateTime.Year < dateValue.Year ||
                            jsonList[i].ShowDateTime.DayOfYear < dateValue.DayOfYear)
                        {
                            dateValue = jsonList[i].ShowDateTime;
                            CourtyardDataLogInfo m_DataInfo = new CourtyardDataLogInfo();
                            // A header entry has role id 0, empty content and type 0; real entries
                            // are added with type 1.
                            m_DataInfo.SetInfo(0, dateValue, "", 0);
                            m_LogDataColl.AddInformation(m_DataInfo);
                        }
                        m_LogDataColl.AddInformation(jsonList[i]);

                        if (ClientPlayer.Singleton.RoleInfo.RoleID != jsonList[i].RoleId)
                        {
                            ClientPlayer.Singleton.GetOtherPlayerInfoAsync(jsonList[i].RoleId);
                        }
                    }
                    m_LogDataColl.AcceptChanges();
                }
                if (act != null)
                {
                    act(string.IsNullOrEmpty(result.error));
                }
            });
        }

        /// <summary>
        /// Content is split into segments on '@'. A segment without '|' is localized as is.
        /// Otherwise the first part is the template, numeric arguments are kept, other arguments
        /// are localized, and string.Format fills the template. "T@F|3|X@F|2|Y" gives localized T,
        /// then F filled with 3 and X, a comma, then F filled with 2 and Y. Empty segments, such as
        /// one before a leading '@', are skipped.
        /// </summary>
        string CourtyardDataLogFormat(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return "";
            }
            StringBuilder value = new StringBuilder();
            string[] tempStr = content.Split('@');
            for (int i = 0; i < tempStr.Length; i++)
            {
                if (string.IsNullOrEmpty(tempStr[i]))
                {
                    continue;
                }
                var temStr1 = tempStr[i].Split('|');
                if (temStr1.Length == 1)
                {
                    value.Append(Localization.Get(temStr1[0]));
                }
                else
                {
                    var datas = new string[temStr1.Length - 1];
                    for (int j = 0; j < datas.Length; j++)
                    {
                        int jj;
                        if (int.TryParse(temStr1[j + 1], out jj))
                        {
                            datas[j] = temStr1[j + 1];
                        }
                        else
                        {
                            datas[j] = Localization.Get(temStr1[j + 1]);
                        }
                    }
                    value.Append(string.Format(Localization.Get(temStr1[0]), datas));
                    // Only formatted segments add a comma, and only when another segment follows.
                    if (i < tempStr.Length - 1)
                    {
                        value.Append(",");
                    }
                }
            }
            return value.ToString();
        }
        #endregion

        #region 协助点
        /// <summary>
        /// The pushed value replaces the total rather than adding to it, and the tip shows that
        /// total.
        /// </summary>
        private void RegNotifyUpdateHelpPoint(GameMsg_S2C_UpdateHelpPoint msg)
        {
            helpPoint = msg.m_nHelpPoit;
            UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("获得了{0}协助值"), msg.m_nHelpPoit));
            Messenger.Broadcast(str_HomeUpdateHelpPoint);
        }

        public void GetHelpPointRewardInfo()
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.GetHelpPointRewardInfo(GetHelpPointRewardInfoRes);
        }

        /// <summary>
        /// Help points and the claimed-reward map are replaced without checking the message code.
        /// </summary>
        void GetHelpPointRewardInfoRes(GameMsg_S2C_GetHelpPointRewardInfoRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            helpPoint = msg.m_nHelpPoint;
            helpPointReward = msg.m_Reward;
            Messenger<GameMsg_S2C_GetHelpPointRewardInfoRes>.Broadcast(str_HomeGetHelpPointRewardInfoRes, msg);
        }

        /// <summary>
        /// rechargeId is the key that is marked as claimed in helpPointReward when the response
        /// succeeds.
        /// </summary>
        public void GetHelpPointReward(uint rechargeId)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.GetHelpPointReward(rechargeId, GetHelpPointRewardRes);
        }

        /// <summary>
        /// A claimed id is marked true, or added if unknown, before rewards are shown and listeners
        /// receive the response.
        /// </summary>
        void GetHelpPointRewardRes(GameMsg_S2C_GetHelpPointRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (helpPointReward.ContainsKey(res.m_RechargeId))
                {
                    helpPointReward[res.m_RechargeId] = true;
                }
                else
                {
                    helpPointReward.Add(res.m_RechargeId, true);
                }
                UI_ItemRewardWnd.Create(res.m_Rewards);
                Messenger<GameMsg_S2C_GetHelpPointRewardRes>.Broadcast(str_HomeGetHelpPointRewardRes, res);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        #endregion

        /// <summary> 发送家园加载后的宠物状态
        public void SendLoadPetFinish(uint playerId, uint HomeRoleID)
        {
            // Sent without a callback and without the wait indicator.
            GameMsg_C2S_LoadFinish req = new GameMsg_C2S_LoadFinish(playerId, HomeRoleID);
            Common.AppInterface.ClientHandle.SendLoadFinishPet(req);
        }

        #region 收到服务器更改家园推送
        /// <summary>
        /// The cache is updated only when a home is loaded, but listeners are always told.
        /// </summary>
        private void RegNotifyUpdateHomeMagnificence(GameMsg_S2C_UpdateHomeMagnificence msg)
        {
            if (CurHomeInfo != null)
            {
                CurHomeInfo.m_nHomeMagnificence = msg.m_nMagnificence;
            }
            Messenger.Broadcast(str_OnUpdateHomeMagnificence);
        }
        #endregion

        #region 收到其他玩家改变家园宠物状态
        /// <summary> 收到其他玩家改变家园宠物状态推送
        void RegNotifyUpdateCurHomePet(GameMsg_S2C_UpdatePetInfo msg)
        {
            // Forwarded unchanged to the UI.
            Messenger<GameMsg_S2C_UpdatePetInfo>.Broadcast(str_UpdataCurHomePetChangeRes, msg);
        }
        #endregion

        #region 是否展示 Item红点
        /// <summary>
        /// Reused by RegNotifyUpdateFarmlands, which clears them on each push, so listeners get the
        /// same list objects and must not keep them past the next push.
        /// </summary>
        List<byte> m_delList = new List<byte>();
        List<DBHomeFarmland> m_addList = new List<DBHomeFarmland>();
        #endregion
        #region UI注册事件
        /// <summary> 检查当前家园是否能进入
        public bool CheckCanReceiveInvite()
        {
            // True with no home loaded; otherwise the active room decides, so a room must exist
            // while CurHomeInfo is set.
            return CurHomeInfo == null ? true : Common.AppInterface.RoomModule.GetRoom().CheckPlayerCanGetInviteForRoom();
        }

        /// <summary> 升级家园
        public void SendHomeLevelUp()
        {
            // The wait indicator stays up until SendHomeLevelUpRes runs.
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_HomeLevelUp req = new GameMsg_C2S_HomeLevelUp { };
            Common.AppInterface.ClientHandle.GetHomeLevelUp(req, SendHomeLevelUpRes);
        }
        /// <summary>
        /// Updates both CurHomeInfo.m_nLevel and selfLevel, so unlock checks and level checks agree
        /// after the player's own upgrade.
        /// </summary>
        private void SendHomeLevelUpRes(GameMsg_S2C_HomeLevelUpRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                CurHomeInfo.m_nLevel = res.m_nHomeLevel;
                selfLevel = res.m_nHomeLevel;

                Messenger<byte>.Broadcast(str_OnChangeHomeLevel, res.m_nHomeLevel);
                UIMessageMgr.ShowMessageTips(Localization.Get("家园升级成功"));
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        /// <summary>
        /// 修改家园名字
        /// </summary> 
        /// <param name="msg"></param>
        public void SendHomeChangeName(GameMsg_C2S_ChangeHomeName msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendHomeChangeName(msg, SendHomeChangeNameRes);
        }
        /// <summary>
        /// The new name is stored before the broadcast, so listeners read the updated name.
        /// </summary>
        private void SendHomeChangeNameRes(GameMsg_S2C_ChangeHomeNameRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                CurHomeInfo.m_strHomeName = res.m_strName;
                Messenger.Broadcast(str_OnChangeHomeNameRes);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        /// <summary> 修改家园权限
        /// <param name="msg"></param>
        /// <param name="onReturn"></param>
        public void SendHomeChangeCanVisit(GameMsg_C2S_ChangeHomeVisit msg, Action<bool> onReturn)
        {
            // onReturn gets the outcome; on failure it runs before the error box is shown.
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendHomeChangeCanVisit(msg, (GameMsg_S2C_ChangeHomeVisitRes res) =>
           {
               UIMessageMgr.ShowMsgWait(false);
               if (res.m_nMsgCode == 0)
               {
                   if (onReturn != null)
                   {
                       onReturn(true);
                   }
               }
               else
               {
                   if (onReturn != null)
                   {
                       onReturn(false);
                   }
                   UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
               }
           });
        }

        /// <summary> 修改房间名字
        /// <param name="roomID"></param>
        /// <param name="name"></param> 
        public void GetChangeHomeBuildingName(byte roomID, string name)
        {
            UIMessageMgr.ShowMsgWait(true);

            Common.AppInterface.ClientHandle.GetChangeHomeBuildingName(roomID, name, GetChangeHomeBuildingNameRes);
        }

        /// <summary>
        /// Needs the active room to be a CourtyardInternalRoom. An unknown room is added to the
        /// cache with the new name, a known one is renamed, and the room view is updated; listeners
        /// get the home-name event.
        /// </summary>
        private void GetChangeHomeBuildingNameRes(GameMsg_S2C_ChangeHomeBuildingNameRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                CourtyardInternalRoom _room = (CourtyardInternalRoom)Common.AppInterface.RoomModule.GetRoom();
                if (!CurHomeInfo.m_mapRoom.ContainsKey(res.m_nRoomID))
                {
                    DBHomeRoom m_CurRoom = new DBHomeRoom();
                    m_CurRoom.m_nRoomID = res.m_nRoomID;
                    m_CurRoom.m_strRoomName = res.m_strName;
                    CurHomeInfo.m_mapRoom.Add(res.m_nRoomID, m_CurRoom);
                }
                else
                {
                    CurHomeInfo.m_mapRoom[res.m_nRoomID].m_strRoomName = res.m_strName;
                }
                _room.UpdateRoomName(res.m_nRoomID, res.m_strName);

                Messenger.Broadcast(str_OnChangeHomeNameRes);
                UIMessageMgr.ShowMessageTips(Localization.Get("改名成功"));
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        /// <summary> 修改房间风格
        public void SendChangeHomeBuildingType(GameMsg_C2S_ChangeBuildType msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendChangeHomeBuildingType(msg, SendChangeHomeBuildingTypeRes);
        }
        /// <summary>
        /// SaveRes runs only on success, but the save result event fires for both outcomes with the
        /// selected room id.
        /// </summary>
        private void SendChangeHomeBuildingTypeRes(GameMsg_S2C_ChangeBuildTypeRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            CourtyardInternalRoom _room = (CourtyardInternalRoom)Common.AppInterface.RoomModule.GetRoom();
            if (res.m_nMsgCode == 0)
            {
                _room.SaveRes();
                UIMessageMgr.ShowMessageTips(Localization.Get("保存成功"));
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
            Messenger<byte, bool>.Broadcast(str_OnFurnitureSaveRes, _room.GetSelectRoomId(), res.m_nMsgCode == 0);
        }

        /// <summary> 布置家具
        public void SendChangeHomeChangeFurniture(GameMsg_C2S_ChangeFurniture msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendChangeHomeChangeFurniture(msg, SendChangeHomeChangeFurnitureRes);
        }
        /// <summary>
        /// Same flow as the build-style save: SaveRes only on success, the result event either way.
        /// </summary>
        private void SendChangeHomeChangeFurnitureRes(GameMsg_S2C_ChangeFurnitureRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            CourtyardInternalRoom _room = (CourtyardInternalRoom)Common.AppInterface.RoomModule.GetRoom();
            if (res.m_nMsgCode == 0)
            {
                _room.SaveRes();
                UIMessageMgr.ShowMessageTips(Localization.Get("保存成功"));
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
            Messenger<byte, bool>.Broadcast(str_OnFurnitureSaveRes, _room.GetSelectRoomId(), res.m_nMsgCode == 0);
        }

        /// <summary>
        /// 在家园购买道具，种子肥料
        /// </summary> 
        /// <param name="msg"></param>
        List<HomeItemInfo> buyList = new List<HomeItemInfo>();
        /// <summary>
        /// buyList refers to the request's own list object. HomePurchaseShopItemRes later clears
        /// and refills that same object.
        /// </summary>
        public void SendHomeBuyItems(GameMsg_C2S_HomeBuyItems msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            buyList = msg.m_listInfo;
            Common.AppInterface.ClientHandle.SendHomeBuyItems(msg, SendHomeBuyItemsRes);
        }
        /// <summary>
        /// On success the list sent with the request is broadcast, because the response does not
        /// repeat it.
        /// </summary>
        void SendHomeBuyItemsRes(GameMsg_S2C_HomeBuyItemsRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                Messenger<List<HomeItemInfo>>.Broadcast(str_OnBuyItemRes, buyList);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        /// <summary>
        ///  在家园出售道具，种子肥料
        /// </summary>
        /// <param name="msg"></param>
        List<HomeItemInfo> sellList = new List<HomeItemInfo>();
        public void SendHomeSellItems(GameMsg_C2S_HomeSellItems msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            sellList = msg.m_listInfo;
            Common.AppInterface.ClientHandle.SendHomeSellItems(msg, SendHomeSellItemsRes);
        }
        List<RewardItemElem> rewardlist = new List<RewardItemElem>();
        /// <summary>
        /// rewardlist takes the response items before the code is checked, but they are broadcast
        /// only on success.
        /// </summary>
        void SendHomeSellItemsRes(GameMsg_S2C_HomeSellItemsRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            rewardlist = res.m_listItems;
            if (res.m_nMsgCode == 0)
            {
                Messenger<List<RewardItemElem>>.Broadcast(OnShowRewardItem, rewardlist);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        #endregion
        #region 实现
        #region 作物种植
        /// <summary>
        /// 种植作物
        /// </summary>
        /// <param name="msg"></param>
        public void SendPlant(GameMsg_C2S_Plant msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendPlant(msg, SendPlantRes);
        }

        /// <summary>
        /// On success the seeding count is updated. An already known field is overwritten silently;
        /// a new field is added, with a tip and a log entry. Then the plant, seeding-count and
        /// item-update events fire in that order.
        /// </summary>
        void SendPlantRes(GameMsg_S2C_PlantRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                CurHomeInfo.m_nDailySeedingTimes = res.m_nDailySeedingTimes;
                if (CurHomeInfo.m_mapFarmland.ContainsKey(res.m_rInfo.m_nFarmlandID))
                {
                    CurHomeInfo.m_mapFarmland[res.m_rInfo.m_nFarmlandID] = res.m_rInfo;
                }
                else
                {
                    CurHomeInfo.m_mapFarmland.Add(res.m_rInfo.m_nFarmlandID, res.m_rInfo);

                    // The log keeps the untranslated template and the item name joined by '|',
                    // while the tip shows the localized template filled at once.
                    uint itemID = res.m_rInfo.m_nSeedType;
                    string s = "种植{0}成功";
                    string itemname = Config_t_item.Singleton.GetConfig(itemID).f_Name;
                    string strLog = s + "|" + itemname;
                    UIMessageMgr.ShowMessageTips(string.Format(Localization.Get(s), itemname));

                    uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
                    PostLogData(roleId, roleId, strLog);

                }
                Messenger<GameMsg_S2C_PlantRes>.Broadcast(str_OnPlanRes, res);
                Messenger.Broadcast(str_OnUpdateDaySeedTimes);
                Messenger.Broadcast(OnItemUpdate);

            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        /// <summary>
        /// 一键种植作物
        /// </summary>
        /// <param name="msg"></param>
        public void SendOneClick_Plant(GameMsg_C2S_OneClick_Plant msg, System.Action action = null)
        {
            // The callback is kept in a field; a second call before the response replaces it.
            UIMessageMgr.ShowMsgWait(true);
            onOnePlantAction = action;
            Common.AppInterface.ClientHandle.SendOneClick_Plant(msg, SendOneClick_PlantRes);
        }
        /// <summary>
        /// Only fields not already known are added, so known fields keep their cached data, while
        /// listeners still get the full response list. The stored callback runs last.
        /// </summary>
        void SendOneClick_PlantRes(GameMsg_S2C_OneClick_PlantRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                CurHomeInfo.m_nDailySeedingTimes = res.m_nDailySeedingTimes;
                for (int i = 0; i < res.m_listInfo.Count; i++)
                {
                    if (!CurHomeInfo.m_mapFarmland.ContainsKey(res.m_listInfo[i].m_nFarmlandID))
                    {
                        CurHomeInfo.m_mapFarmland[res.m_listInfo[i].m_nFarmlandID] = res.m_listInfo[i];
                    }
                }
                Messenger<List<DBHomeFarmland>>.Broadcast(str_OnOnePlantRes, res.m_listInfo);
                Messenger.Broadcast(str_OnUpdateDaySeedTimes);
                Messenger.Broadcast(OnItemUpdate);
                UIMessageMgr.ShowMessageTips(Localization.Get("一键种植成功"));
                if (onOnePlantAction != null)
                {
                    onOnePlantAction();
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        #region 施肥
        /// <summary>
        /// 施肥
        /// </summary>
        /// <param name="msg"></param>
        public void SendFertilize_Plant(GameMsg_C2S_Fertilize msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendFertilize_Plant(msg, SendFertilize_PlantRes);
        }
        /// <summary>
        /// On success, for a known field the remaining harvest time is shortened and the fertilizer
        /// count is set, and a log entry names the crop and fertilizer. The item and seeding-count
        /// events fire even for an unknown field.
        /// </summary>
        void SendFertilize_PlantRes(GameMsg_S2C_FertilizeRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (CurHomeInfo.m_mapFarmland.ContainsKey(res.m_nFarmlandID))
                {
                    // Reduced with a floor at zero: 600 reduced by 200 leaves 400, and 150 reduced
                    // by 200 leaves 0. A grow time of 0 makes the crop ripe as soon as any time
                    // has elapsed since planting.
                    CurHomeInfo.m_mapFarmland[res.m_nFarmlandID].m_nHarvestTime = CurHomeInfo.m_mapFarmland[res.m_nFarmlandID].m_nHarvestTime > res.m_nReduceTime ? (CurHomeInfo.m_mapFarmland[res.m_nFarmlandID].m_nHarvestTime - res.m_nReduceTime) : 0;
                    CurHomeInfo.m_mapFarmland[res.m_nFarmlandID].m_nFertilizerTimes = res.m_nShiFeiTimes;

                    Item_t_item item = Config_t_item.Singleton.GetConfig(CurHomeInfo.m_mapFarmland[res.m_nFarmlandID].m_nSeedType);
                    Item_t_item item1 = Config_t_item.Singleton.GetConfig(res.m_nFertillizerType);
                    string s = "您给{0}使用了{1}|" + item.f_Name_old + "|" + item1.f_Name_old;
                    uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
                    PostLogData(roleId, roleId, s);


                    UIMessageMgr.ShowMessageTips(Localization.Get("施肥成功"));
                    Messenger<byte>.Broadcast(str_OnShiFeiRes, res.m_nFarmlandID);
                }
                //发送刷新buff信息，要更新其他信息放后头发
                Messenger.Broadcast(OnItemUpdate);
                Messenger.Broadcast(str_OnUpdateDaySeedTimes);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        #endregion

        #region 一键施肥
        /// <summary>
        /// The callback is kept in a field and later receives the number of fields the server
        /// fertilized.
        /// </summary>
        public void SendOneClick_FertilizePlant(GameMsg_C2S_OneClick_Fertilize msg, System.Action<int> action = null)
        {
            UIMessageMgr.ShowMsgWait(true);
            onOneFertilizeAction = action;
            Common.AppInterface.ClientHandle.SendOneClick_FertilizePlant(msg, SendOneClick_FertilizePlantRes);
        }

        /// <summary>
        /// Only known fields are replaced with the server's data. The log records the quantity and
        /// the fertilizer name, and the callback runs before the seeding-count event.
        /// </summary>
        void SendOneClick_FertilizePlantRes(GameMsg_S2C_OneClick_FertilizeRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                for (int i = 0; i < res.m_listInfo.Count; i++)
                {
                    if (CurHomeInfo.m_mapFarmland.ContainsKey(res.m_listInfo[i].m_nFarmlandID))
                    {
                        CurHomeInfo.m_mapFarmland[res.m_listInfo[i].m_nFarmlandID] = res.m_listInfo[i];
                    }
                }

                Item_t_item _item = Config_t_item.Singleton.GetConfig(res.m_nFertilizeType);
                string s = "您给作物使用了{0}个{1}|" + res.m_nFertilizeNumber + "|" + _item.f_Name_old;
                uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
                PostLogData(roleId, roleId, s);

                Messenger<List<DBHomeFarmland>>.Broadcast(str_OnOneShiFeiRes, res.m_listInfo);
                Messenger.Broadcast(OnItemUpdate);
                if (onOneFertilizeAction != null)
                {
                    onOneFertilizeAction(res.m_listInfo.Count);
                }
                Messenger.Broadcast(str_OnUpdateDaySeedTimes);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        #endregion 一键施肥
        #endregion

        #region 收货
        /// <summary>
        /// 收货
        /// </summary> 
        /// <param name="msg"></param>
        public void SendCollectPlants(GameMsg_C2S_CollectPlants msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendCollectPlants(msg, SendCollectPlantsRes);
        }
        /// <summary>
        /// On success the cell highlight is hidden, the field is dropped from the cache, listeners
        /// get the field id, rewards are shown, and a multi-segment log entry is posted.
        /// </summary>
        void SendCollectPlantsRes(GameMsg_S2C_CollectPlantsRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (CurHomeInfo.m_mapFarmland.ContainsKey(res.m_nFarmlandID))
                {
                    Messenger<bool>.Broadcast(OnSelectCellEffectShow, false);
                    CurHomeInfo.m_mapFarmland.Remove(res.m_nFarmlandID);
                }
                Messenger<byte>.Broadcast(str_OnPlantColect, res.m_nFarmlandID);
                UI_ItemRewardWnd.Create(res.m_rInfo);

                #region 添加log日志
                // Each reward adds an '@' segment of template, '|', count, '|', name, so two
                // rewards give prefix@T|3|A@T|2|B. This is the format CourtyardDataLogFormat
                // expects.
                StringBuilder ss = new StringBuilder();
                ss.Append("您收获了");
                for (int i = 0, max = res.m_rInfo.Count; i < max; ++i)
                {
                    Item_t_item item = Config_t_item.Singleton.GetConfig(res.m_rInfo[i].m_nItemID);
                    ss.Append("@{0}个{1}");
                    ss.Append("|");
                    ss.Append(res.m_rInfo[i].m_nCount);
                    ss.Append("|");
                    ss.Append(item.f_Name_old);
                }
                uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
                PostLogData(roleId, roleId, ss.ToString());
                #endregion
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        public void SendOneClick_CollectPlants(GameMsg_C2S_OneClick_CollectPlants msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendOneClick_CollectPlants(msg, SendOneClick_CollectPlantsRes);
        }
        /// <summary>
        /// On success with an empty field list, an error is logged and nothing else happens.
        /// Otherwise the fields are removed, listeners are told, rewards are merged before display,
        /// and the highlight and seed window are closed.
        /// </summary>
        void SendOneClick_CollectPlantsRes(GameMsg_S2C_OneClick_CollectPlantsRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (res.m_listFieldID.Count == 0)
                {
                    Debug.LogError(("Msg_ListCountError"));
                    return;
                }

                for (int i = 0; i < res.m_listFieldID.Count; i++)
                {
                    if (CurHomeInfo.m_mapFarmland.ContainsKey(res.m_listFieldID[i]))
                    {
                        CurHomeInfo.m_mapFarmland.Remove(res.m_listFieldID[i]);
                    }
                }
                Messenger<List<byte>>.Broadcast(str_OnPlantOneColect, res.m_listFieldID);
                // Merging turns repeated item ids into one entry each, so the reward window shows
                // a single line per item.
                GetSortItemReward(ref res.m_listItems);
                UI_ItemRewardWnd.Create(res.m_listItems);
                Messenger<bool>.Broadcast(OnSelectCellEffectShow, false);
                Messenger<bool>.Broadcast(OnCloseChooseSeedWnd, false);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        #endregion

        #region 铲除

        public void SendDelPlant(GameMsg_C2S_DelCrops msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendDelPlant(msg, GetDelPlantRes);
        }

        /// <summary>
        /// Uses the same single-field removal event as a harvest, and takes the seeding count from
        /// the response.
        /// </summary>
        void GetDelPlantRes(GameMsg_S2C_DelCropsRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (CurHomeInfo.m_mapFarmland.ContainsKey(res.m_nFieldID))
                {
                    CurHomeInfo.m_mapFarmland.Remove(res.m_nFieldID);
                }
                CurHomeInfo.m_nDailySeedingTimes = res.m_DailyTimes;
                Messenger<byte>.Broadcast(str_OnPlantColect, res.m_nFieldID);
                Messenger.Broadcast(str_OnUpdateDaySeedTimes);
                UIMessageMgr.ShowMessageTips(Localization.Get("铲除成功"));
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        #endregion

        #region  一键铲除
        /// <summary>
        /// On success the ids of all cached fields are collected before the map is cleared, so
        /// listeners can remove exactly those cells through the batch-harvest event.
        /// </summary>
        public void SendOneClickDelPlant()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_OneClickDelCrops req = new GameMsg_C2S_OneClickDelCrops { };
            Common.AppInterface.ClientHandle.SendOneClickDelPlant(req, (GameMsg_S2C_OneClickDelCropsRes res) =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (res.m_nMsgCode == 0)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("一键铲除成功"));
                    List<byte> _list = new List<byte>();
                    var iter = CurHomeInfo.m_mapFarmland.GetEnumerator();
                    while (iter.MoveNext())
                    {
                        _list.Add(iter.Current.Key);
                    }
                    CurHomeInfo.m_mapFarmland.Clear();
                    CurHomeInfo.m_nDailySeedingTimes = res.m_nDailySeedingTimes;
                    Messenger.Broadcast(str_OnUpdateDaySeedTimes);
                    Messenger<List<byte>>.Broadcast(str_OnPlantOneColect, _list);
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
                }
            });
        }
        #endregion
        #region 浇水完成事件
        public void WaterPlant(GameMsg_C2S_WaterPlant msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendWaterPlant(msg, WaterPlanterRes);
        }

        /// <summary>
        /// On success the reward flag is set only when rewards came back. The log entry reads the
        /// field from the cache, so the field must still be there.
        /// </summary>
        void WaterPlanterRes(GameMsg_S2C_WaterPlantRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("浇水成功"));
                if (res.m_listReward.Count > 0)
                {
                    CurHomeInfo.m_mapFarmland[res.m_nFieldID].m_bReward = true;
                    UI_ItemRewardWnd.Create(res.m_listReward);
                }

                Messenger<byte, bool>.Broadcast(str_OnPlantWaterRes, res.m_nFieldID, false);

                #region 添加信息日志
                Item_t_item item = Config_t_item.Singleton.GetConfig(CurHomeInfo.m_mapFarmland[res.m_nFieldID].m_nSeedType);
                string s = "您给{0}进行了浇水|" + item.f_Name_old;
                uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
                PostLogData(roleId, roleId, s);
                #endregion
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        #region 一键浇水 
        /// <summary>
        /// When rewards come back, every cached crop that passes CheckPlantNeedWater on the client
        /// is marked rewarded.
        /// </summary>
        public void SendOneClickWaterPlant()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_OneClickWaterEvent req = new GameMsg_C2S_OneClickWaterEvent { };
            Common.AppInterface.ClientHandle.SendOneClickWaterPlant(req, (GameMsg_S2C_OneClickWaterEventRes res) =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (res.m_nMsgCode == 0)
                {
                    if (res.m_listReward.Count > 0)
                    {
                        var iter = CurHomeInfo.m_mapFarmland.GetEnumerator();
                        while (iter.MoveNext())
                        {
                            if (CheckPlantNeedWater(iter.Current.Value))
                            {
                                iter.Current.Value.m_bReward = true;
                            }
                        }
                        UI_ItemRewardWnd.Create(res.m_listReward);
                    }
                    // Broadcast with field id 0 and true, where the single-field path sends its
                    // field id and false.
                    Messenger<byte, bool>.Broadcast(str_OnPlantWaterRes, 0, true);
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
                }
            }
            );
        }
        #endregion
        #endregion

        #region 协助浇水
        //协助好友浇水
        public void SendHelpWaterPlant(GameMsg_C2S_HelpWaterPlant msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendHelpWaterPlant(msg, SendHelpWaterPlantRes);
        }
        /// <summary>
        /// On success a log entry goes to the home owner's log with this player as the actor, and
        /// the help count comes from the response.
        /// </summary>
        private void SendHelpWaterPlantRes(GameMsg_S2C_HelpWaterPlantRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                #region 添加信息日志
                Item_t_item item = Config_t_item.Singleton.GetConfig(CurHomeInfo.m_mapFarmland[res.m_nFarmlandID].m_nSeedType);
                string s = "给{0}进行了浇水|" + item.f_Name_old;
                uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
                PostLogData(CurHomeID, roleId, s);
                #endregion
                // Unlike one's own watering, the reward flag is set even when no reward items came
                // back.
                CurHomeInfo.m_mapFarmland[res.m_nFarmlandID].m_bReward = true;
                self_WaterHelpTimes = res.n_nDailyHelpNumber;
                if (res.m_rReward.Count > 0)
                {
                   UI_ItemRewardWnd.Create(res.m_rReward);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void SendHelpWaterOneClickPlant(GameMsg_C2S_OneClickHelpWaterEvent msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendHelpWaterOneClickPlant(msg, SendHelpWaterOneClickPlantRes);
        }

        /// <summary>
        /// Same flow as single help watering, but crops are marked by CheckPlantNeedWater and only
        /// when rewards came back.
        /// </summary>
        private void SendHelpWaterOneClickPlantRes(GameMsg_S2C_OneClickHelpWaterEventRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                #region 添加信息日志
                string s = "进行了一键浇水";
                uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
                PostLogData(CurHomeID, roleId, s);
                #endregion

                self_WaterHelpTimes = res.n_nDailyHelpNumber;
                if (res.m_rReward.Count > 0)
                {
                    var iter = CurHomeInfo.m_mapFarmland.GetEnumerator();
                    while (iter.MoveNext())
                    {
                        if (CheckPlantNeedWater(iter.Current.Value))
                        {
                            iter.Current.Value.m_bReward = true;
                        }
                    }
                    UI_ItemRewardWnd.Create(res.m_rReward);
                }
               
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        /// <summary>
        /// 协助好友施肥
        /// </summary>
        /// <param name="msg"></param>
        public void SendClickFertilizerOther(GameMsg_C2S_VisitFertilizer msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendClickFertilizerOther(msg, SendClickFertilizerOtherRes);
        }

        /// <summary>
        /// Only the fertilizer count changes; unlike one's own fertilizing, the cached harvest time
        /// is not shortened. The log entry goes to the home owner.
        /// </summary>
        void SendClickFertilizerOtherRes(GameMsg_S2C_VisitFertilizerRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                #region 添加信息日志
                Item_t_item plant = Config_t_item.Singleton.GetConfig(CurHomeInfo.m_mapFarmland[res.m_nFarmlandID].m_nSeedType);
                Item_t_item manure = Config_t_item.Singleton.GetConfig(res.m_nFertilizerType);
                string s = "对{0}使用了{1}|" + plant.f_Name_old + "|" + manure.f_Name_old;
                uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
                PostLogData(CurHomeID, roleId, s);
                #endregion
                CurHomeInfo.m_mapFarmland[res.m_nFarmlandID].m_nFertilizerTimes = res.m_nShiFeiTimes;
                // The success tip is shown only when the response does not set m_bHelpPoint.
                if (!res.m_bHelpPoint)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("施肥成功"));
                }
                self_FeiHelpTimes = res.n_nDailyHelpNumber;

                Messenger.Broadcast(OnItemUpdate);
                Messenger.Broadcast(str_OnUpdateDaySeedTimes);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        /// <summary>
        /// 一键施肥
        /// </summary>
        public void SendOneClickFertilizerOther(GameMsg_C2S_VisitOneClickFertilizer msg, System.Action action = null)
        {
            // Success with fertilizer type 0 means nothing was fertilized: a tip is shown and the
            // callback is not run.
            UIMessageMgr.ShowMsgWait(true);

            Common.AppInterface.ClientHandle.SendOneClickFertilizerOther(msg, (GameMsg_S2C_VisitOneClickFertilizer res) =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (res.m_nMsgCode == 0)
                {
                    if (res.m_nFertilizeType == 0)
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("没有可施肥的土地"));
                        return;
                    }
                    #region 添加信息日志
                    Item_t_item manure = Config_t_item.Singleton.GetConfig(res.m_nFertilizeType);
                    string s = "给作物使用了{0}个{1}|" + res.m_nFertilizeNumber + "|" + manure.f_Name_old;
                    uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
                    PostLogData(CurHomeID, roleId, s);

                    if (!res.m_bHelpPoint)
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("施肥成功"));
                    }
                    self_FeiHelpTimes = res.n_nDailyHelpNumber;
                    #endregion
                    Messenger.Broadcast(OnItemUpdate);
                    Messenger.Broadcast(str_OnUpdateDaySeedTimes);

                    if (action != null)
                    {
                        action();
                    }
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
                }
            }
            );
        }
        #endregion

        #region 玩家切线返回
        /// <summary>
        /// Gate polled by DoEnterRoomLogic, reset by SendHomeVisit and set by OnCreateRoomSuc.
        /// </summary>
        bool isInCourtyard = false;
        /// <summary>
        /// A one-shot listener added by SendChangeLine after a successful line switch. It removes
        /// itself, then reports success to the stored callback.
        /// </summary>
        void OnCreateRoleSuccess()
        {
            UIMessageMgr.ShowMsgWait(false);
            Messenger.RemoveListener("OnCreateRoleSuc", OnCreateRoleSuccess);
            if (onChangeLineRes != null)
            {
                onChangeLineRes(true);
            }
        }
        #endregion
        #region 宠物相关

        /// <summary>
        /// Lists players of the given type in the visited home, with no wait indicator. onGetRes
        /// runs only on success and must not be null.
        /// </summary>
        public void SendGetPlayerInfo(EHomePlayerType playerType, System.Action<GameMsg_S2C_GetHomePlayerListRes> onGetRes)
        {
            GameMsg_C2S_GetHomePlayerList req = new GameMsg_C2S_GetHomePlayerList();
            req.m_nType = (byte)playerType;
            req.m_nHomeRoleID = CurHomeID;
            Common.AppInterface.ClientHandle.SendGetCourtyardPlayerList(req, (GameMsg_S2C_GetHomePlayerListRes res) =>
            {
                if (res.m_nMsgCode == 0)
                {
                    onGetRes(res);
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
                }
            });
        }
        /// <summary>
        /// 进入家园的消息
        /// </summary> 
        /// <param name="msg"></param>
        public void SendHomeVisit(GameMsg_C2S_HomeVisit msg)
        {
            // Any current room is quit first. Then the target and the room-created callback are
            // set before sending, so the room creation that follows the visit is seen.
            UIMessageMgr.ShowMsgWait(true);
            if (Common.AppInterface.RoomModule.GetRoom() != null)
            {
                Common.AppInterface.RoomModule.QuitRoom();
            }
            curHomeID = msg.m_nVisitRoleID;
            isInCourtyard = false;
            // Replaces the room processor's shared create-room callback, so OnCreateRoomSuc also
            // catches later room creations until something else replaces it.
            CSingleton<CGameClient>.Singleton.roomProcesser.createRoomSucCallback = new CClientCore.MsgCallbackCreateRoomSuc(OnCreateRoomSuc);
            Common.AppInterface.ClientHandle.SendHomeVisit(msg, SendHomeVisitRes);
        }

        /// <summary>
        /// On success the help counts, other players' pet data and home level are copied, and entry
        /// continues in a coroutine. On failure the error is shown and the world UI is reloaded.
        /// </summary>
        void SendHomeVisitRes(GameMsg_S2C_HomeVisitRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                self_OrderHelpTimes = res.m_nDailyHelpOrderTimes;
                self_WaterHelpTimes = res.m_nDailyHelpWaterTimes;
                self_FeiHelpTimes = res.m_nDailyHelpFertilizationTimes;

                m_OtherPlayerPetInfo = res.m_OtherPlayerPetInfo;
                
                //进入家园页面
                selfLevel = res.m_nHomeLevel;
                GameDefine.Mono.StartCoroutine(DoEnterRoomLogic(res));
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
                CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
            }
        }

        /// <summary>
        /// Asks for the scene player list, waits for the room-created signal, installs the home
        /// data, waits for the scene push, then enters the external courtyard room as owner or
        /// visitor.
        /// </summary>
        IEnumerator DoEnterRoomLogic(GameMsg_S2C_HomeVisitRes res)
        {
            Common.AppInterface.ClientHandle.SendGetCourtyardPlayerScene(curHomeID);

            // Polls once per frame until OnCreateRoomSuc sets the flag.
            while (!isInCourtyard)
            {
                yield return null;
            }
            CurHomeInfo = res.m_rInfo;
            CurHomeInfo.m_nHomeMagnificence = res.m_nHomeMagnificence;
			// Polls once per frame until RegNotifyCourtyardPlayerScene sets the flag, so the scene
			// player map is filled before the room is entered.
			while (!isGetCourtyardPlayerSceneInfo ) {
				yield return null;
			}

            RoomParam _room = new RoomParam();
            _room.m_StageName = "CourtyardExternal";
            _room.m_StageID = 100003;
            if (CurHomeID == ClientPlayer.Singleton.RoleInfo.RoleID)        //在自己家
            {
                selfState = eCourtyardRoomState.SelfOutRoom;
                mySelfVisitRoot = (EHomeVisit)CurHomeInfo.m_nVisit;
            }
            else                     //在别人家
            {
                selfState = eCourtyardRoomState.OtherOutRoom;
                // A visit to another home writes an entry into the owner's log, with the visitor
                // as the actor.
                string s = "拜访了我的家园";
                uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
                PostLogData(CurHomeID, roleId, s);
            }
            Common.AppInterface.RoomModule.EnterRoom(eRoomModel.CourtyardExternal, _room);
        }

        /// <summary>
        /// The flag is raised before the normal room handling runs, which releases
        /// DoEnterRoomLogic's first wait.
        /// </summary>
        void OnCreateRoomSuc(GameMsg_S2C_CreateRoomSuc suc)
        {
            isInCourtyard = true;
            CSingleton<ClientRoom>.Singleton.CreateRoomSucHandle(suc);
        }

        /// <summary>
        /// 判断是否可以进入别人的家园
        /// </summary> 
        /// <param name="roleID"></param>
        public void SendCheckHomeVisit(uint roleID, System.Action<bool, int> onlyCheckRes = null, bool isInvite = false)
        {
            // Saves the target for GoToVisit. With onlyCheckRes, only (success, line) is reported.
            // Without it, success starts the visit and fires homePlatform Enter, and failure shows
            // the error.
            GameMsg_C2S_CheckHomeVisit req = new GameMsg_C2S_CheckHomeVisit();
            req.m_nVisitRoleID = roleID;
            req.m_bInvite = isInvite;
            checkVisitID = roleID;

            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendCheckVisit(req, (GameMsg_S2C_CheckHomeVisitRes res) =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (res.m_nMsgCode == 0)
                {
                    if (onlyCheckRes != null)
                    {
                        onlyCheckRes(true, res.m_nLine);
                    }
                    else
                    {
                        // The visit is started before Enter fires, so subscribers hear Enter while
                        // entry is still in progress.
                        VisitOtherCourtyard(res.m_nLine);

                        if (homePlatform != null)
                            homePlatform(HomePlatform.Enter);
                    }
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
                    if (onlyCheckRes != null)
                    {
                        onlyCheckRes(false, res.m_nLine);
                    }
                }
            }
            );
        }
        /// <summary>
        /// Passes the message and handler to ClientHandle without the wait indicator or any local
        /// state change.
        /// </summary>
        public void SendChangeHomeScene(GameMsg_C2S_ChangeHomeType msg, System.Action<GameMsg_S2C_ChangeHomeTypeRes> handle)
        {
            Common.AppInterface.ClientHandle.SendChangeHomeScene(msg, handle);
        }
        /// <summary>
        /// Continuation run by SendExitHomeRes on success; each exit call replaces it.
        /// </summary>
        System.Action exitHomeAction;
        /// <summary>
        /// 离开别人/自己的家园
        /// </summary>
        public void SendExitHome(System.Action _exitHomeAction)
        {
            // Exit is announced before the request is sent, whether or not the server accepts it.
            if (homePlatform != null)
            {
                homePlatform(HomePlatform.Exit);
            }
            GameMsg_C2S_ExitHome _msg = new GameMsg_C2S_ExitHome();
            // One's own role id is sent in either own-home state, and the visited owner in either
            // other-home state. In the none state the message keeps its default role id.
            if (selfState == eCourtyardRoomState.SelfOutRoom || selfState == eCourtyardRoomState.SelfInRoom)
            {
                _msg.m_nRoleID = ClientPlayer.Singleton.RoleInfo.RoleID;
            }
            else if (selfState == eCourtyardRoomState.OtherOutRoom || selfState == eCourtyardRoomState.OtherInRoom)
            {
                if (curHomeID != 0)
                {
                    _msg.m_nRoleID = curHomeID;
                }
            }
            UIMessageMgr.ShowMsgWait(true);
            exitHomeAction = _exitHomeAction;
            Common.AppInterface.ClientHandle.SendExitHome(_msg, SendExitHomeRes);
        }

        /// <summary>
        /// 处理离开家园
        /// </summary> 
        /// <param name="res"></param>
        void SendExitHomeRes(GameMsg_S2C_ExitHomeRes res)
        {
            // On success the caches are cleared and the continuation runs before CurHomeInfo is
            // nulled. GoToVisit's continuation only sends the next visit; that visit's coroutine
            // assigns CurHomeInfo later, after this null assignment.
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                ClearData();
                if (exitHomeAction != null)
                {
                    exitHomeAction();
                }
                CurHomeInfo = null;
                isVisitorAHelper = false;
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        #region 切线处理
        public void VisitOtherCourtyard(int line)
        {
            if (line == ClientLogin.Singleton.CurrentLine || line == -1)
            {
                GoToVisit();
            }
            else
            {
                SendChangeLine(line, (bool a) =>
                   {
                       if (a)
                       {
                           GoToVisit();
                       }
                   });
            }
        }
        /// <summary> 拜访检查
        void GoToVisit()
        {
            // Inside a room, the current home is exited first and the visit is sent from the exit
            // continuation; otherwise the visit is sent at once. Both read checkVisitID.
            if (Common.AppInterface.RoomModule.GetRoom() != null)
            {
                SendExitHome(() =>
                {
                    GameMsg_C2S_HomeVisit msg = new GameMsg_C2S_HomeVisit();
                    msg.m_nVisitRoleID = checkVisitID;
                    SendHomeVisit(msg);
                });
            }
            else
            {
                GameMsg_C2S_HomeVisit msg = new GameMsg_C2S_HomeVisit();
                msg.m_nVisitRoleID = checkVisitID;
                SendHomeVisit(msg);
            }
        }

        /// <summary>
        /// The callback is kept in a field. On a successful switch it runs only when the
        /// role-created event arrives. On failure the wait indicator is hidden, a message matching
        /// the result is shown, and the callback gets false.
        /// </summary>
        public void SendChangeLine(int targetLine, System.Action<bool> res = null)
        {
            onChangeLineRes = res;
            ClientLogin.Singleton.SwitchLine(targetLine, (SwitchLineResult r) =>
            {
                if (r == SwitchLineResult.Success)
                {
                    // Registered just before SwitchLineSuccess is broadcast, so
                    // OnCreateRoleSuccess catches the role creation that follows.
                    Messenger.AddListener("OnCreateRoleSuc", OnCreateRoleSuccess);
                    Messenger.Broadcast("SwitchLineSuccess");
                }
                else
                {
                    UIMessageMgr.ShowMsgWait(false);
                    if (r == SwitchLineResult.ServerFull)
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("切线失败，服务器已满"));
                    }
                    else if (r == SwitchLineResult.ServerNotExists)
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("切线失败，服务器不存在"));
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("未知错误，切线失败"));
                    }
                    if (onChangeLineRes != null)
                    {
                        onChangeLineRes(false);
                    }
                }
            });
        }
        /// <summary>
        /// Shared by SendChangeLine and OnCreateRoleSuccess; a new switch replaces it.
        /// </summary>
        private System.Action<bool> onChangeLineRes = null;
        #endregion

        /// <summary>
        /// 接受家园好友的拜访
        /// </summary> 
        /// <param name="msg"></param>
        public void SendRomeVisit(GameMsg_C2S_RoomVisit msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendRomeVisit(msg, SendRomeVisitRes);
        }
        /// <summary>
        /// On success the outer room is quit and the internal home scene from the scene config is
        /// entered.
        /// </summary>
        void SendRomeVisitRes(GameMsg_S2C_RoomVisitRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                Common.AppInterface.RoomModule.QuitRoom();

                // The state is set to OtherInRoom on every success of this request.
                selfState = eCourtyardRoomState.OtherInRoom;

                Item_t_scene _sceneDesc = Config_t_scene.Singleton.GetSceneByType(SceneType.CourtyardInternal);
                RoomParam _stage = new RoomParam();
                _stage.m_StageName = _sceneDesc.f_Resources;
                _stage.m_StageID = _sceneDesc.f_SceneID;

                Common.AppInterface.RoomModule.EnterRoom(eRoomModel.CourtyardInternal, _stage);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        /// <summary> 收到协助浇水/施肥
        public void SendPlantVisit(GameMsg_C2S_FieldVisiter msg)
        {
            // Sent without the wait indicator; the response handler is empty.
            Common.AppInterface.ClientHandle.SendPlantVisit(msg, SendPlantVisitRes);
        }

        void SendPlantVisitRes(GameMsg_S2C_FieldVisiterRes res)
        {

        }
        /// <summary>
        /// 家园被拜访时的信息
        /// </summary> 
        /// <param name="msg"></param>
        public void SendGetHomeVisitInfo(GameMsg_C2S_GetHomeVisitInfo msg)
        {
            // Sent without the wait indicator; the response handler is empty.
            Common.AppInterface.ClientHandle.SendGetHomeVisitInfo(msg, SendGetHomeVisitInfoRes);
        }

        void SendGetHomeVisitInfoRes(GameMsg_S2C_GetHomeVisitInfoRes res)
        {

        }
        #region 宠物家园在线相关
        /// <summary>
        /// 家园购买宠物
        /// </summary> 
        /// <param name="msg"></param>
        public void SendHomeBuyPet(GameMsg_C2S_HomePetBuy msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendHomePetBuy(msg, SendHomeBuyPetRes);
        }

        /// <summary>
        /// The new pet starts in state 0 and is added to both the list and the map keyed by type
        /// id; Dictionary.Add throws if that type id is already in the map.
        /// </summary>
        void SendHomeBuyPetRes(GameMsg_S2C_HomePetBuyRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                HomePetInfo info = new HomePetInfo();
                info.m_nState = 0;
                info.m_nTypeID = res.m_nType;
                info.m_strName = res.m_strName;
                CurHomeInfo.petList.Add(info);

                // The map key is the pet type id, which GetOwnedPetData and ChangeHomePetNameRes
                // look up by.
                CurHomeInfo.m_mapPet.Add(res.m_nType, info);
                Messenger<uint>.Broadcast(str_OnBuyPetRes, res.m_nType);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        /// <summary>
        /// 改变宠物名称
        /// </summary>
        /// <param name="msg"></param>
        public void ChangeHomePetName(GameMsg_C2S_ChangeHomePetName msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendChangeHomePetName(msg, ChangeHomePetNameRes);
        }

        /// <summary>
        /// Needs the pet type in the map, since the indexer throws for a missing key.
        /// </summary>
        void ChangeHomePetNameRes(GameMsg_S2C_ChangeHomePetNameRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                CurHomeInfo.m_mapPet[res.m_nType].m_strName = res.m_strName;
                Messenger<string, uint>.Broadcast(str_OnChangePetNameRes, res.m_strName, res.m_nType);
                UIMessageMgr.ShowMessageTips("修改宠物昵称成功");
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        /// <summary> 获取宠物原名
        public string GetWantChangePetOldName(uint petID)
        {
            // Returns the name of the first pet whose type id equals petID, but only if petID is
            // also a map key; otherwise it returns an empty string.
            if (CurHomeInfo != null)
            {
                if (CurHomeInfo.m_mapPet.ContainsKey(petID))
                {
                    foreach (var item in CurHomeInfo.m_mapPet)
                    {
                        if (item.Value.m_nTypeID == petID)
                        {
                            return item.Value.m_strName;
                        }
                    }
                }
            }
            return "";
        }
        /// <summary> 获取宠物列表
        public void GetHomePetList(GameMsg_C2S_GetHomePetList msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendGetHomePetList(msg, GetHomePetListRes);
        }
        /// <summary>
        /// Only errors are handled; a successful list response changes no local state.
        /// </summary>
        void GetHomePetListRes(GameMsg_S2C_GetHomePetListRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        /// <summary>
        /// 查询宠物奖励信息
        /// </summary>
        /// <param name="msg"></param>
        public void GetHomePetDropInfo(GameMsg_C2S_GetPetDropInfo msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendGetPetDropInfo(msg, GetHomePetDropInfoRes);
        }

        /// <summary>
        /// A failed query is silent: no message is shown and nothing is broadcast.
        /// </summary>
        void GetHomePetDropInfoRes(GameMsg_S2C_GetPetDropInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                Messenger<GameMsg_S2C_GetPetDropInfoRes>.Broadcast(str_IsHavePetDropReward, res);
            }
        }
        /// <summary>
        /// 领取宠物奖励
        /// </summary>
        /// <param name="msg"></param>
        public void GetHomePetDropReward(GameMsg_C2S_PetDailyReward msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendGetPetDailyReward(msg, GetHomePetDropRewardRes);
        }
        /// <summary>
        /// On success the reward list goes to listeners; on failure the error code is shown.
        /// </summary>
        void GetHomePetDropRewardRes(GameMsg_S2C_PetDailyRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                Messenger<List<RewardItemElem>>.Broadcast(str_HomePetDropReward, res.m_listReward);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
            return;
        }

        /// <summary>
        /// 改变宠物在线状态
        /// </summary>
        public void ChangeHomeShowState(uint petID, byte showType, byte state, int indexPos, float petPosX, float petPosY, float petPosZ, float petVecX, float petVecY, float petVecZ, uint roleID, uint interactRoleID, uint holdTime = 0)
        {
            // Sent without a callback, carrying position, direction, home owner, interacting role
            // and an optional hold time that defaults to 0.
            GameMsg_C2S_ChangeHomeShowState msg = new GameMsg_C2S_ChangeHomeShowState();
            msg.m_nShowTypeID = petID;
            msg.m_nShowType = showType;
            msg.m_nState = state;
            msg.m_nIndex = indexPos;
            msg.m_fX = petPosX;
            msg.m_fY = petPosY;
            msg.m_fZ = petPosZ;
            msg.m_fVecX = petVecX;
            msg.m_fVecY = petVecY;
            msg.m_fVecZ = petVecZ;
            msg.m_nHomeRoleID = roleID;
            msg.m_nInteractRoleID = interactRoleID;
            msg.m_nHoldTime = holdTime;
            Common.AppInterface.ClientHandle.SendChangeHomeShowState(msg);
        }
        //收到服务器更改家园推送
        void RegNotifyUpdateHomePetState(GameMsg_S2C_ChangeHomeShowState res)
        {
            // Forwarded unchanged under the "RefreshHomePetPos" event.
            Messenger<GameMsg_S2C_ChangeHomeShowState>.Broadcast("RefreshHomePetPos", res);
        }

        void RegNotifyLoadPetFinish(GameMsg_S2C_BroadcastLoadFinish res)
        {
            Messenger<GameMsg_S2C_BroadcastLoadFinish>.Broadcast("LoadPetFinish", res);
        }
        #endregion
        #region 购买
        /// <summary>
        /// The action always receives the response, whatever its message code.
        /// </summary>
        public void SendCheckPetState(GameMsg_C2S_CheckPetState msg, Action<GameMsg_S2C_CheckPetStateRes> action)
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.CheckPetState(msg, (GameMsg_S2C_CheckPetStateRes res) => 
            {
                UIMessageMgr.ShowMsgWait(false);
                if (action != null)
                {
                    action(res);
                }
            });
        }

        public void SendGetHomePurchaseShopInfo()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_GetHomePurchaseShopInfo req = new GameMsg_C2S_GetHomePurchaseShopInfo { };
            Common.AppInterface.ClientHandle.SendGetHomePurchaseShopInfo(req, GetHomePurchaseShopInfoRes);
        }
        /// <summary>
        /// On success the limits are replaced and each one is applied to the current shop listing,
        /// so displayed counts match the server.
        /// </summary>
        void GetHomePurchaseShopInfoRes(GameMsg_S2C_GetHomePurchaseShopInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                m_PurchaseShopLimits = res.dicHomePurchaseShopLimite;
                foreach (KeyValuePair<uint, HomePurchaseShopLimite> key in m_PurchaseShopLimits)
                {
                    m_NPCShopDataColl.UpdateCount(key.Key, key.Value.nDaily, key.Value.nTotal);
                }
                Messenger.Broadcast(OnPurchaseShopInfoRes);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        public void SendGetHomePurchaseShopItem(uint itemId, uint count)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_HomePurchaseShopItem req = new GameMsg_C2S_HomePurchaseShopItem(itemId, count);
            Common.AppInterface.ClientHandle.SendGetHomePurchaseShopItem(req, HomePurchaseShopItemRes);
        }

        /// <summary>
        /// On success the limit record is added or updated by purchase id and the listing is
        /// synced. Then either a gift window opens or the bought quantity is broadcast.
        /// </summary>
        void HomePurchaseShopItemRes(GameMsg_S2C_HomePurchaseShopItemRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                #region 更新限购并发放道具
                uint d_gold = res.m_rInfo.nPurchaseID;

                // A purchase id without a record gets a new one; an existing record is updated in
                // place.
                if (!m_PurchaseShopLimits.ContainsKey(d_gold))
                {
                    HomePurchaseShopLimite shopLimite = new HomePurchaseShopLimite();
                    shopLimite.nPurchaseID = d_gold;
                    shopLimite.nDaily = res.m_rInfo.nDaily;
                    shopLimite.nTotal = res.m_rInfo.nTotal;
                    m_PurchaseShopLimits.Add(d_gold, shopLimite);
                }
                else
                {
                    m_PurchaseShopLimits[d_gold].nDaily = res.m_rInfo.nDaily;
                    m_PurchaseShopLimits[d_gold].nTotal = res.m_rInfo.nTotal;
                }
                m_NPCShopDataColl.UpdateCount(d_gold, res.m_rInfo.nDaily, res.m_rInfo.nTotal);
                buyList.Clear();
                Item_t_home_purchase itemConfig = Config_t_home_purchase.Singleton.GetConfig(d_gold);
                // When f_ShowGift is 1 the gift window opens for the owned item, and no buy-item
                // event is sent.
                if (itemConfig.f_ShowGift == 1)
                {
                    UI_Bag_UseRandomGiftNew.CreateWndNew(ClientItem.Singleton.GetItemByItemID(d_gold));
                }
                else
                {
                    HomeItemInfo homeItem = new HomeItemInfo();
                    homeItem.m_nHomeItem = d_gold;
                    // Quantity is the bought count times the config's per-purchase count: 3
                    // purchases of 10 give 30. It goes into buyList, which also refers to the last
                    // SendHomeBuyItems request list.
                    homeItem.m_nItemNumber = res.m_nBuyCount * itemConfig.f_ItemCount; ;
                    buyList.Add(homeItem);
                    Messenger<List<HomeItemInfo>>.Broadcast(str_OnBuyItemRes, buyList);
                }
                Messenger.Broadcast(OnPurchaseShopItemRes);
                #endregion
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        /// <summary> 合成
        public void SendHomeSynthesize(uint itemId, ushort count)
        {
            // The wait indicator stays up until HomeSynthesizeRes runs.
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_HomeSynthesize req = new GameMsg_C2S_HomeSynthesize(itemId, count);
            Common.AppInterface.ClientHandle.SendHomeSynthesize(req, HomeSynthesizeRes);
        }

        /// <summary>
        /// The synthesis event fires only on success, so its argument is always true.
        /// </summary>
        void HomeSynthesizeRes(GameMsg_S2C_HomeSynthesizeRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                Messenger<bool>.Broadcast("OnSynthetiseRes", msg.m_nMsgCode == 0);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }
        }
        #endregion

        #endregion

        #endregion



        #region 家园订单
        /// <summary>
        /// For each pushed field: a known field that is no longer sown is removed, a known sown
        /// field is replaced, and an unknown field is added whether or not it is sown. Removals and
        /// additions are broadcast separately, and only when present.
        /// </summary>
        private void RegNotifyUpdateFarmlands(GameMsg_S2C_UpdateFarmlands res)
        {
            m_delList.Clear();
            m_addList.Clear();

            Debug.Log("房主作物更新啦");
            for (int i = 0; i < res.m_listFarmland.Count; i++)
            {

                // Add is safe here, since this branch is reached only when the id is missing from
                // the map.
                if (CurHomeInfo.m_mapFarmland.ContainsKey(res.m_listFarmland[i].m_nFarmlandID))
                {
                    if (!res.m_listFarmland[i].m_bSow)
                    {
                        CurHomeInfo.m_mapFarmland.Remove(res.m_listFarmland[i].m_nFarmlandID);
                        m_delList.Add(res.m_listFarmland[i].m_nFarmlandID);
                    }
                    else
                    {
                        CurHomeInfo.m_mapFarmland[res.m_listFarmland[i].m_nFarmlandID] = res.m_listFarmland[i];
                        m_addList.Add(res.m_listFarmland[i]);
                    }
                }

                else
                {
                    CurHomeInfo.m_mapFarmland.Add(res.m_listFarmland[i].m_nFarmlandID, res.m_listFarmland[i]);
                    m_addList.Add(res.m_listFarmland[i]);
                }
            }
            if (m_delList.Count > 0)
            {
                Messenger<List<byte>>.Broadcast(str_OnPlantOneColect, m_delList);
            }
            if (m_addList.Count > 0)
            {
                Messenger<List<DBHomeFarmland>>.Broadcast(str_OnOnePlantRes, m_addList);
            }

            Messenger.Broadcast(str_OnUpdateDaySeedTimes);
        }


        /// <summary>
        /// Updates only CurHomeInfo.m_nLevel; selfLevel, which CheckItemIsLock reads, keeps its
        /// earlier value.
        /// </summary>
        public void RegNotifyUpdateHomeLevel(GameMsg_S2C_UpdateHomeLevel res)
        {
            Debug.Log("房主升级啦");
            CurHomeInfo.m_nLevel = res.m_nLevel;
            Messenger<byte>.Broadcast(str_OnChangeHomeLevel, res.m_nLevel);
        }


        #endregion
	}
}
