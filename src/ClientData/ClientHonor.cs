/*
 * Keeps the client's copy of achievement, pokedex and title state for the current role and turns
 * server messages into UI broadcasts and popups. RegisterMessage attaches ClientHandle callbacks.
 * A full sync builds one item per configured achievement. Statistic updates are cached and applied
 * by Update about one second after the last batch, and each application compares completed IDs
 * before and after to show newly finished achievements. Reward tiers are checked against
 * newTotalScore and recorded in _scoreList, while titles are grouped by series and their "new"
 * red-point flags are kept both in memory and in PlayerPrefs keys built from the role ID.
 */
using static Common.AppInterface;
using Common.Messenger;
using Modules.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UIAnimation;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
    /// <summary>
    /// Achievement items, statistics and titles live in instance fields of this singleton, so every
    /// handler below reads and writes the same lists.
    /// </summary>
    public class ClientHonor : CSingleton<ClientHonor>, IClentDataProcesser
    {
        /// <summary>
        /// Storage key prefix built from the role ID on the first sync; it is only built while
        /// empty and nothing in this class clears it, so it keeps its first value.
        /// </summary>
        public static string AchievementKey = "";

        /// <summary>
        /// Raw per-achievement server records from the last sync; they are only read when
        /// CreateListAchievementItemInfo pairs them with configs.
        /// </summary>
        private List<AchievementInfo> _listAchievement = new List<AchievementInfo>();
        /// <summary>
        /// One entry per configured achievement, each holding its config and a non-null info (the
        /// server record or a placeholder); most queries below scan this list.
        /// </summary>
        private List<AchievementItemInfo> _listAchievementItemInfo = new List<AchievementItemInfo>();
        /// <summary>
        /// Accumulated count per statistic event; one entry drives the progress of every
        /// achievement that shares its event.
        /// </summary>
        private List<AchieveStatistics> _listStatistics = new List<AchieveStatistics>();

        private List<uint> _oldCompletedList = new List<uint>();                              //进入游戏时已完成的成就ID列表

        // 该列表中的数字分别为每个成就进度档的积分id
        public List<uint> _scoreList = new List<uint>();

        /// <summary>
        /// True while server statistic batches are waiting; Update only counts down while it is
        /// set.
        /// </summary>
        private bool _isStartCacheStatistic;
        /// <summary>
        /// Pending statistic deltas that have not yet been merged into _listStatistics.
        /// </summary>
        private readonly List<AchieveStatistics> _achieveStatisticsList = new List<AchieveStatistics>();
        /// <summary>
        /// Seconds left before pending statistics are applied; each new batch resets it to 1, so a
        /// burst of batches is applied once, one second after the last batch.
        /// </summary>
        private float _totalTime = 1;
        /// <summary>
        /// Per-type summary rows for the personal showcase; filled once by InitAchievementItemList
        /// and emptied by ClearData.
        /// </summary>
        public readonly List<PernalShowAchievementItem> PerAchievementItemList = new List<PernalShowAchievementItem>();
        /// <summary>
        /// Starts as the synced score, then is recomputed from completed achievements whenever
        /// cached statistics are applied.
        /// </summary>
        public uint totalScore { get; set; }

        /// <summary>
        /// Score compared against reward tiers: set by the sync and then raised by
        /// UpdateAchievementState with each reported achievement's point reward.
        /// </summary>
        public uint newTotalScore { get; set; }

        private List<uint> _newCompletedList = new List<uint>();                              //进入游戏后已完成的成就ID列表

        #region 成就相关的函数

        /// <summary>
        /// Handles the full achievement sync, and the order matters. _listAchievement must be in
        /// place before CreateListAchievementItemInfo pairs it with configs, and the items must
        /// exist before CreateListAchievementList(false) feeds statistics into them. Passing false
        /// leaves the completed-ID snapshots and totalScore alone, so the server's score is taken
        /// as is and the sync adds nothing to the before/after comparison.
        /// </summary>
        private void SyncAchievementList(GameMsg_S2C_GetAchievementListRes res)
        {
            if (string.IsNullOrEmpty(AchievementKey))
            {
                AchievementKey = string.Format("achievementKey_{0}", CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            }
            CSingleton<ClientSetting>.Singleton.hasChangeByAchievement = true;
            // The reset runs before the null check, so a null response leaves the achievement data
            // empty rather than stale.
            ResetAchievementData();
            if (res == null) return;

            _listAchievement = res._listAchievement;
            CreateListAchievementItemInfo();

            _listStatistics = res._listStatistics;
            CreateListAchievementList(false);
            totalScore = res.m_nTotalScore;
            newTotalScore = res.m_nTotalScore;
            // _scoreList now refers to the response's own list, and GetAchievementRewardRes
            // appends claimed tiers to it.
            _scoreList = res._setScores;
        }

        /// <summary>
        /// newTotalScore and the item list are left untouched here. SyncAchievementList sets the
        /// score and rebuilds the items right after this call, and ClearData clears the items
        /// itself.
        /// </summary>
        private void ResetAchievementData()
        {
            _listAchievement.Clear();
            _listStatistics.Clear();
            _scoreList.Clear();
            totalScore = 0;
        }

        /// <summary>
        /// Rebuilds the items type by type from CZZL through DTZL, in config order. Each config is
        /// matched to a server record by ID; a config the server did not report gets a placeholder
        /// with progress 0 in the Processing state, so every item has both config and info set.
        /// Server records without a config are dropped. Example: configs 101 and 102, server sends
        /// only 101, so 101 keeps its server record and 102 gets the placeholder.
        /// </summary>
        private void CreateListAchievementItemInfo()
        {
            _listAchievementItemInfo.Clear();
            for (eAhievementType achType = eAhievementType.CZZL; achType <= eAhievementType.DTZL; achType++)
            {
                var configList = Config_t_achievement.Singleton.GetAchievementListByType((uint)achType);

                for (int cfgIndex = 0; cfgIndex < configList.Count; cfgIndex++)
                {
                    AchievementItemInfo itemInfo = new AchievementItemInfo
                    {
                        config = configList[cfgIndex],
                    };

                    AchievementInfo serverInfo = _listAchievement.Find(x => x.m_nAchieveId == configList[cfgIndex].f_AchieveID);
                    if (serverInfo != null)
                    {
                        itemInfo.info = serverInfo;
                    }
                    else
                    {
                        itemInfo.info = new AchievementInfo
                        {
                            m_nAchieveId = configList[cfgIndex].f_AchieveID,
                            m_nProcess = 0,
                            m_nState = EAchievementState.EAchievementState_Processing,
                            m_nCompleteTime = 0
                        };
                    }

                    _listAchievementItemInfo.Add(itemInfo);
                }
            }
        }
        /// <summary>
        /// 计算当前总成就点，查看是否有新成就完成
        /// 将客户端的统计数据更新之后
        /// </summary>
        /// <param name="isRefreshPoint"></param>
        private void CreateListAchievementList(bool isRefreshPoint)
        {
            // When isRefreshPoint is set, the completed IDs are captured before and after the
            // statistics pass and totalScore is summed from zero. The pass hands each event's
            // count to every item that shares that event. Example: the old snapshot holds {3,5};
            // after the counts are applied, 3, 5 and 8 are Completed, so the later comparison
            // yields 8.
            if (isRefreshPoint)
            {
                _oldCompletedList.Clear();
                _oldCompletedList = GetAllCompletedAchievementId();//取出当前没领取奖励的已完成的成就id列表
                totalScore = 0;
            }

            var cnt = _listStatistics.Count;
            for (int statIndex = 0; statIndex < cnt; statIndex++) //遍历统计数据
            {
                //根据数据类型，查找对应的所有成就
                var list = GetAchievementItemInfoListByEventType((uint)_listStatistics[statIndex].m_nEvent);
                int achCount = list.Count;
                for (int achIndex = 0; achIndex < achCount; achIndex++)//刷新所有相关成就
                {
                    list[achIndex].RefreshInfoByProcess(_listStatistics[statIndex].m_nCount);
                    if (isRefreshPoint && list[achIndex].info.m_nState == EAchievementState.EAchievementState_Completed)
                    {
                        // Only items reached through a statistic that end up exactly in the
                        // Completed state add here, so claimed items and items with no statistic
                        // yet are not counted.
                        totalScore += list[achIndex].config.f_PointReward;
                    }
                }
            }

            // Both snapshots persist until GetNewCompletedAchList consumes them. If the popup
            // below is suppressed, a later "CheckIsGoeNewAchievement" message can still show the
            // same new completions.
            if (isRefreshPoint)
            {
                _newCompletedList.Clear();
                _newCompletedList = GetAllCompletedAchievementId();//取出最新的当前没领取奖励的已完成成就id列表
            }

            //检查有没有新完成成就，如果有，弹框显示
            //这里的_oldCompletedList和_newCompletedList是过滤掉已领取过的奖励的
            ShowNewAchievementInfo();
        }

        /// <summary>
        /// Returns the IDs of items whose state is exactly Completed, in item-list order; claimed
        /// items in the Reward state are left out.
        /// </summary>
        private List<uint> GetAllCompletedAchievementId()
        {
            List<uint> achIdList = new List<uint>();

            for (int cfgIndex = 0; cfgIndex < _listAchievementItemInfo.Count; cfgIndex++)
            {
                //没有领取奖励的数据
                if (_listAchievementItemInfo[cfgIndex].info != null && _listAchievementItemInfo[cfgIndex].info.m_nState == EAchievementState.EAchievementState_Completed)
                {
                    achIdList.Add(_listAchievementItemInfo[cfgIndex].info.m_nAchieveId);
                }
            }

            return achIdList;
        }

        /// <summary>
        /// Collects the items whose config event matches, then sorts them by state value and by
        /// achievement ID within a state, placing items without info after those with it.
        /// CreateListAchievementItemInfo gives every item an info, so for those items the order is
        /// state, then ID.
        /// </summary>
        private List<AchievementItemInfo> GetAchievementItemInfoListByEventType(uint eventType)
        {
            var list = new List<AchievementItemInfo>();
            list.Clear();
            _listAchievementItemInfo.ForEach(delegate (AchievementItemInfo itemInfo)
            {
                if (itemInfo.config == null) return;
                if (eventType == itemInfo.config.f_AchieveEvent) //是要处理的数据类型
                {
                    list.Add(itemInfo);
                }
            }
                );
            list.Sort((a, b) =>
            {
                if (a.info != null && b.info != null)
                {
                    if (a.info.m_nState == b.info.m_nState)
                    {
                        return a.config.f_AchieveID.CompareTo(b.config.f_AchieveID);
                    }
                    return a.info.m_nState.CompareTo(b.info.m_nState);
                }

                if (a.info != null && b.info == null)
                {
                    return -1;
                }
                else if (a.info == null && b.info != null)
                {
                    return 1;
                }
                else if (a.info == null && b.info == null)
                {
                    return a.config.f_AchieveID.CompareTo(b.config.f_AchieveID);
                }

                return a.config.f_AchieveID.CompareTo(b.config.f_AchieveID);
            }
                );

            return list;
        }

        private void ShowNewAchievementInfo()
        {
            // Returns while a level-up tip is showing or DanceModule.DanceLogic is set, leaving
            // the snapshots for a later call. The comparison still runs while the novice guide is
            // active, which consumes it and saves the statuses without showing the popup.
            if (CSingleton<ClientPlayer>.Singleton.IsShowingLevelUpTips) //外部调用检测，看有没有升级，尽量不重叠
            {
                return;
            }

            if (DanceModule.DanceLogic != null) return;

            List<AchievementItemInfo> newList = GetNewCompletedAchList();
            if (newList.Count > 0 && !NoviceGuide.IsRunning)
            {
                UIManager.ShowUISync(UIFlag.ui_achievement_achieve, newList);
            }
        }

        /// <summary>
        /// 取出新完成的成就
        /// </summary>
        /// <returns></returns>
        private List<AchievementItemInfo> GetNewCompletedAchList()
        {
            // IDs that are in _newCompletedList but not in _oldCompletedList count as new, and
            // each one is saved through ClientSetting.SaveAchievementStatus. Example: old {3,5},
            // new {3,5,8}, so 8 is new.
            List<uint> idList = new List<uint>();
            idList.Clear();
            for (int n = 0; n < _newCompletedList.Count; n++)
            {
                uint achItemId = _newCompletedList[n];
                bool isNew = true;
                for (int o = 0; o < _oldCompletedList.Count; o++)
                {
                    if (_oldCompletedList[o] == achItemId)
                    {
                        isNew = false;
                    }
                }

                if (isNew)
                {
                    idList.Add(achItemId);
                    CSingleton<ClientSetting>.Singleton.SaveAchievementStatus((int)achItemId);
                }
            }
            var list = new List<AchievementItemInfo>();
            for (int i = 0, iMax = idList.Count; i < iMax; i++)
            {
                AchievementItemInfo achievement = _listAchievementItemInfo.Find(x => x.config.f_AchieveID == idList[i]);
                if (achievement != null)
                {
                    list.Add(achievement);
                }
            }
            // Highest achievement ID first.
            list.Sort((a, b) => -a.config.f_AchieveID.CompareTo(b.config.f_AchieveID));

            // Clearing both lists means the same completions are reported only once; the next
            // comparison needs fresh snapshots from CreateListAchievementList(true).
            _oldCompletedList.Clear();
            _newCompletedList.Clear();

            return list;
        }

        /// <summary>
        /// 缓存客户端统计数据，稍后计算成就
        /// </summary>
        /// <param name="res"></param>
        private void UpdateAchieveStatistics(GameMsg_S2C_UpdateAchieveStatisticsRes res)
        {
            if (res == null) return;
            // Caching a batch restarts the one-second countdown, and Update later applies all
            // cached batches together. Several deltas for the same event are combined only when
            // RefreshAchieveStatistics merges them.
            _isStartCacheStatistic = true;
            _totalTime = 1;
            for (int a = 0, b = res.ListUpdateStatistics.Count; a < b; a++)
            {
                // Entries accumulate here until the next refresh applies and clears them.
                _achieveStatisticsList.Add(res.ListUpdateStatistics[a]);
            }
        }

        private void StopCacheData()
        {
            // This only halts the countdown; cached entries stay in _achieveStatisticsList.
            _isStartCacheStatistic = false;
        }


        private void SubmitAchievementIDandEventRes(GameMsg_S2C_GetFinishAchievementRewardRes res)
        {
            // Reply to a single-achievement reward claim. The wait indicator is hidden in both
            // outcomes. On code 0, the item with the returned ID takes the state sent by the
            // server and the reply is broadcast as "ShowAchievementSingleReward". Any other code
            // is shown in a message box whose text is looked up by the code's digits.
            UIMessageMgr.ShowMsgWait(false, "");
            uint code = res._nMsgCode;
            if (code == 0)
            {
                foreach (AchievementItemInfo itemInfo in _listAchievementItemInfo)
                {
                    if (itemInfo.config.f_AchieveID == res._nAchieveID)
                    {
                        itemInfo.info.m_nState = (EAchievementState)res._nState;
                    }
                }
                Messenger<GameMsg_S2C_GetFinishAchievementRewardRes>.Broadcast("ShowAchievementSingleReward", res);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(code.ToString()), null);
            }
        }

        private void UpdateAchievementState(GameMsg_S2C_UpdateAchieveState res)
        {
            // Applies server-pushed states. For each item and each map entry with the same ID, the
            // state is set from the byte, the config's point reward is added to newTotalScore, and
            // the item is queued for the popup. Example: entry for ID 12, whose config gives 10
            // points, with newTotalScore 40 makes it 50. The popup is skipped during the novice
            // guide, but the score broadcast still goes out.
            Dictionary<uint, byte> achieveID = res.m_mapAchieveID;
            var list = new List<AchievementItemInfo>();
            foreach (AchievementItemInfo itemInfo in _listAchievementItemInfo)
            {
                foreach (KeyValuePair<uint, byte> pair in achieveID)
                {
                    if (itemInfo.info.m_nAchieveId == pair.Key)
                    {
                        itemInfo.info.m_nState = (EAchievementState)pair.Value;
                        newTotalScore += Config_t_achievement.Singleton.GetConfig(pair.Key).f_PointReward;
                        list.Add(itemInfo);
                    }
                }
            }
            if (!NoviceGuide.IsRunning)
            {
                UIManager.ShowUISync(UIFlag.ui_achievement_achieve, list);
            }

            Messenger.Broadcast("UpdateAchievementTotalScore");
        }

        private void RefreshAchieveStatistics()
        {
            // Merges pending deltas. An event not yet known gets a new entry that copies the
            // count, and a known event is passed to AchieveStatistics.Update. tmpList is the same
            // list as _achieveStatisticsList, so it is cleared only after the loop. The full
            // refresh then recomputes progress and score and checks for new completions.
            var tmpList = _achieveStatisticsList;
            for (int a = 0, b = tmpList.Count; a < b; a++)
            {
                AchieveStatistics statistics = _listStatistics.Find(x => x.m_nEvent == tmpList[a].m_nEvent);
                if (statistics == null)
                {
                    statistics = new AchieveStatistics
                    {
                        m_nCount = tmpList[a].m_nCount,
                        m_nEvent = tmpList[a].m_nEvent
                    };
                    _listStatistics.Add(statistics);
                }
                else
                {
                    statistics.Update(tmpList[a]);
                }
            }
            _achieveStatisticsList.Clear();
            //传true表示获取到统计数据的更新，需要检查新成就
            CreateListAchievementList(true);
        }

        public void SendMsgGetAchievementRewardALL()
        {
            // Claims every tier that is unclaimed and reachable. Tiers are taken in ascending
            // points order, dropping those already in _scoreList or above newTotalScore. Example:
            // tiers 100, 200 and 300, claimed {100}, newTotalScore 250, so the request is [200].
            List<uint> selectAchievementList = new List<uint>();
            NextGetAchievementRewardPoints();
            var selectArray = Config_t_achievement_reward.Singleton.Array;
            var selectLinq = selectArray.OrderBy(x => x.f_Points).Where(x => !(_scoreList.Contains(x.f_Points) || x.f_Points > newTotalScore))
                .Select(x => x.f_Points);
            selectAchievementList.AddRange(selectLinq);
            ClientHandle.SendMsgGetAchievementReward(selectAchievementList, GetAchievementRewardRes);
        }

        public void SendMsgGetAchievementReward(uint score)
        {
            // Claims one tier by its points value; no reachability check is made here.
            List<uint> selectAchievementList = new List<uint>();
            selectAchievementList.Add(score);
            ClientHandle.SendMsgGetAchievementReward(selectAchievementList, GetAchievementRewardRes);
        }

        public void SubmitAchievementIDandEventGetSingleReward(uint m_nAchieveID, byte m_nAchieveEvent)
        {
            // The server's reply is routed to SubmitAchievementIDandEventRes.
            ClientHandle.SubmitAchievementIDandEventGetSingleReward(m_nAchieveID, m_nAchieveEvent, SubmitAchievementIDandEventRes);
        }

        private void GetAchievementRewardRes(GameMsg_S2C_GetAchievementRewardRes res)
        {
            // Appending the claimed tiers makes IsAllAchievemnetDone,
            // NextGetAchievementRewardPoints and the claim-all filter skip them from now on.
            _scoreList.AddRange(res.m_nLastScore);
            Messenger<GameMsg_S2C_GetAchievementRewardRes>.Broadcast("GetAchievementRewardRes", res);
        }

        /// <summary>
        /// 通过成就ID获取成就奖励
        /// </summary>
        /// <param name="achieveID"></param>
        /// <returns></returns>
        public List<ClientItemData> GetRewardPreviewDataByAchieveID(uint achieveID)
        {
            List<ClientItemData> list = new List<ClientItemData>();
            var cfg = Config_t_achievement.Singleton.GetConfig(achieveID);
            // An achievement with no config yields an empty list; otherwise there is one item per
            // parsed reward entry.
            if (cfg == null) return list;
            List<GameHelper.RewardItem> arrList = GameHelper.ParseRewards(cfg.f_itemreward);
            for (int i = 0, iMax = arrList.Count; i < iMax; i++)
            {
                ClientItemData itemInfo = ClientItemData.CreateItem(arrList[i].ItemID, (uint)arrList[i].ItemCount);
                list.Add(itemInfo);
            }
            return list;
        }

        public List<ClientItemData> GetRewardDatasByPoint(uint point)
        {
            List<ClientItemData> list = new List<ClientItemData>();
            Item_t_achievement_reward cfg = Config_t_achievement_reward.Singleton.GetConfig(point);
            if (cfg == null) return list;
            // Any sex other than Boy receives the female reward list.
            var arr = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? cfg.f_MaleReward : cfg.f_FemaleReward;
            var rewards = GameHelper.ParseRewards(arr);
            for (int i = 0; i < rewards.Count; i++)
            {
                var item = ClientItemData.CreateItem(rewards[i].ItemID, (uint)rewards[i].ItemCount);
                list.Add(item);
            }
            return list;
        }

        public bool IsAllAchievemnetDone
        {
            get
            {
                // True when no tier is missing from _scoreList, which also holds when the reward
                // table is empty.
                return Config_t_achievement_reward.Singleton.Array
                    .OrderBy(x => x.f_Points)
                    .ToArray()
                    .FirstOrDefault(x => !_scoreList.Contains(x.f_Points)) == null;
            }
        }

        /// <summary>
        /// 初始化个人展示的各类型成就数据
        /// </summary>
        public void InitAchievementItemList()
        {
            // The rows are built once; ClearData empties the list so that the next call rebuilds
            // it.
            if (PerAchievementItemList.Count != 0)
            {
                return;
            }

            uint totalPoint = 0;
            // This loop includes DTZL, like the other type loops.
            for (eAhievementType achType = eAhievementType.CZZL; achType <= eAhievementType.DTZL; achType++)
            {
                var perItem = new PernalShowAchievementItem();
                totalPoint = 0;
                string typeName = "";
                string iconRes = "";
                int count = 0;
                var configList = Config_t_achievement.Singleton.GetAchievementListByType((uint)achType);
                if (configList != null)
                {
                    for (int i = 0, iMax = configList.Count; i < iMax; i++)
                    {
                        // totalPoint is reset per type, so each entry holds only its own type's
                        // points.
                        totalPoint += configList[i].f_PointReward;
                        // The count flag keeps the name and icon of the first config of each type;
                        // a type with no configs still gets a row, with empty strings.
                        if (count == 0)
                        {
                            count++;
                            // Formatting an enum value yields its member name, so the key is
                            // "Achievement_Type_" followed by that name.
                            typeName = Localization.Get(string.Format("Achievement_Type_{0}", achType));
                            iconRes = configList[i].f_EventRes;
                        }
                    }
                }

                perItem.typeIndex = (uint)achType;
                perItem.name = typeName;
                perItem.iconRes = iconRes;
                perItem.totalPoint = totalPoint;
                PerAchievementItemList.Add(perItem);
            }
        }

        /// <summary>
        /// 根据其他玩家已完成的成就ID计算各类型成就数据及总积分
        /// </summary>
        public void SetOtherRoleAchDataList(List<uint> overAchIdList, ref List<PernalShowAchievementItem> list, ref uint point)
        {
            // The outputs are reset first, so a null ID list gives the caller an empty list and
            // zero points.
            point = 0;
            list.Clear();
            if (overAchIdList == null)
            {
                return;
            }

            // For each type, sums the points of the achievements the other player finished; the
            // name comes from f_TypeExplain rather than Localization. Example: IDs {10,11}, with
            // 10 in one type worth 5 and 11 in another worth 20, gives rows of 5 and 20 and a
            // point total of 25.
            for (eAhievementType achType = eAhievementType.CZZL; achType <= eAhievementType.DTZL; achType++)
            {
                string typeName = "";
                string iconRes = "";
                uint typePoint = 0;
                uint count = 0;
                var configList = Config_t_achievement.Singleton.GetAchievementListByType((uint)achType);
                if (configList != null)
                {
                    for (int i = 0, iMax = configList.Count; i < iMax; i++)
                    {
                        if (overAchIdList.Contains(configList[i].f_AchieveID))
                        {
                            typePoint += configList[i].f_PointReward;
                        }
                        if (count == 0)
                        {
                            count++;
                            typeName = configList[i].f_TypeExplain;
                            iconRes = configList[i].f_EventRes;
                        }
                    }
                }

                var perItem = new PernalShowAchievementItem();
                perItem.typeIndex = (uint)achType;
                perItem.name = typeName;
                perItem.iconRes = iconRes;
                perItem.totalPoint = typePoint;
                list.Add(perItem);
                point += typePoint;
            }
        }

        public List<AchievementItemInfo> GetAchievementItemInfoListByf_EventType(uint type)
        {
            // Keeps items of the requested type that are not in the Reward state.
            var list = _listAchievementItemInfo.FindAll(s =>
                s.config.f_AchieveType == type && s.info.m_nState != EAchievementState.EAchievementState_Reward);

            // Walking from the end and comparing each item with the one before it keeps only the
            // first of each run of adjacent same-event items. Non-adjacent duplicates survive.
            // Example: events [4,4,7,4] become [4,7,4].
            for (int i = list.Count - 1; i > 0; i--)
            {
                if (list[i].config.f_AchieveEvent == list[i - 1].config.f_AchieveEvent)
                {
                    list.RemoveAt(i);
                }
            }

            //已完成未领取的排在最前
            return list.OrderBy(itemInfo =>
            {
                // Completed maps to -1 so it sorts ahead of every other state, and the rest follow
                // by state value; OrderBy is stable, so config order holds among equal keys.
                if (itemInfo.info.m_nState == EAchievementState.EAchievementState_Completed)
                {
                    return -1;
                }
                return (int)itemInfo.info.m_nState;
            }).ToList();
        }

        public uint SumAchievementPointByType(uint type)
        {
            // Counts both the Completed and Reward states, unlike CalAchievementPointByType, which
            // counts only Completed.
            var doneList = _listAchievementItemInfo.Where(r => r.config.f_AchieveType == type
                && (r.info.m_nState == EAchievementState.EAchievementState_Completed || r.info.m_nState == EAchievementState.EAchievementState_Reward));
            return doneList.Aggregate(0u, (current, item) => current + item.config.f_PointReward);
        }

        public AchievementItemInfo GetNeedShowAchItemInfoByType(uint enentType)
        {
            // Among the items of one event, sorted by ID, returns the first one still in
            // Processing. If none is in Processing it returns the last item, and it returns null
            // if no item has that event. Example: IDs 1 (Reward), 2 (Processing) and 3 give 2.
            AchievementItemInfo showInfo = null;
            var list = new List<AchievementItemInfo>();
            _listAchievementItemInfo.ForEach(delegate (AchievementItemInfo itemInfo)
            {
                if (itemInfo.config == null) return;
                if (enentType == itemInfo.config.f_AchieveEvent)
                {
                    list.Add(itemInfo);
                }
            }
                );
            list.Sort((a, b) => a.config.f_AchieveID.CompareTo(b.config.f_AchieveID));

            for (int i = 0, iMax = list.Count; i < iMax; i++)
            {
                showInfo = list[i];
                if (list[i].info.m_nState == EAchievementState.EAchievementState_Processing)
                {
                    break;
                }
            }
            return showInfo;
        }

        public List<AchievementItemInfo> GetAchievementItemInfoListByType(uint typeIndex)
        {
            // Keeps the first item of each run of same-event items of the given type, in list
            // order. eventType starts at 0, so a leading item whose event is 0 is not added.
            var list = new List<AchievementItemInfo>();
            uint eventType = 0;
            _listAchievementItemInfo.ForEach(delegate (AchievementItemInfo itemInfo)
            {
                if (itemInfo.config == null || itemInfo.config.f_AchieveType != typeIndex) return;
                if (eventType == itemInfo.config.f_AchieveEvent) return;

                eventType = itemInfo.config.f_AchieveEvent;
                list.Add(itemInfo);
            }
                );
            return list;
        }

        public uint CalAchievementPointByType(uint typeIndex)
        {
            // Sums the point rewards of Completed items of one type, skipping items whose config
            // or info is null.
            uint point = 0;
            for (int i = 0, iMax = _listAchievementItemInfo.Count; i < iMax; i++)
            {
                var itemInfo = _listAchievementItemInfo[i];
                if (itemInfo.config != null && typeIndex == itemInfo.config.f_AchieveType
                    && itemInfo.info != null && itemInfo.info.m_nState == EAchievementState.EAchievementState_Completed)
                {
                    point += itemInfo.config.f_PointReward;
                }
            }
            return point;
        }

        public bool CanGetAchievementReward
        {
            get
            {
                // False once every tier is claimed; otherwise true when newTotalScore reaches the
                // lowest unclaimed tier. Example: tiers 100 and 200 with 100 claimed and
                // newTotalScore 180 gives false.
                uint nextPoints = NextGetAchievementRewardPoints();
                if (IsAllAchievemnetDone)
                {
                    return false;
                }
                return newTotalScore >= nextPoints;
            }
        }

        /// <summary>
        /// 获取下一个可领取奖励的积分档
        /// </summary>
        public uint NextGetAchievementRewardPoints()
        {
            // Takes the lowest tier not in _scoreList. When all are claimed it falls back to the
            // highest tier, so the reward table needs at least one row.
            var rewardArr = Config_t_achievement_reward.Singleton.Array.OrderBy(x => x.f_Points).ToArray();
            var nextReward = rewardArr.FirstOrDefault(x => !_scoreList.Contains(x.f_Points));
            return nextReward?.f_Points ?? rewardArr[rewardArr.Length - 1].f_Points;
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        public void RegisterMessage()
        {
            // The pokedex rows are set up and caching is stopped before the server handlers are
            // attached. Titles are grouped before UpdateTitle and SyncEquipedTitle are registered,
            // so incoming updates find their TitleInfo entries.
            InitPerPokedexItemList();
            StopCacheData();
            ClientHandle.SyncAchievementList(SyncAchievementList);
            ClientHandle.UpdateAchieveStatistics(UpdateAchieveStatistics);
            ClientHandle.UpdateAchieveState(UpdateAchievementState);
            //检查成就情况
            Messenger.AddListener("CheckIsGoeNewAchievement", ShowNewAchievementInfo);

            InitAllTitleInfo();
            ClientHandle.UpdateTitle(UpdateTitle);
            ClientHandle.SyncEquipedTitle(NotifyEquipedTitle);
            Messenger.AddListener("OnCreateRoleSuc", InitAllNewTitleData);
        }

        /// <summary>
        /// 移除消息
        /// </summary>
        public void RemoveMessage()
        {
            // Only the two Messenger listeners are detached here.
            Messenger.RemoveListener("CheckIsGoeNewAchievement", ShowNewAchievementInfo);
            Messenger.RemoveListener("OnCreateRoleSuc", InitAllNewTitleData);
        }

        /// <summary>
        /// 清理数据，退出房间或者切场景时调用
        /// </summary>
        public void ClearData()
        {
            // Clears the showcase rows, series titles and achievement lists, then stops the
            // countdown so Update does not apply cached statistics until a new batch arrives.
            PersonalShowPokedexItems.Clear();
            PerAchievementItemList.Clear();
            _seriesTitleDic.Clear();
            ResetAchievementData();
            _listAchievementItemInfo.Clear();
            _oldCompletedList.Clear();
            _listAchievementItemInfo.Clear();
            StopCacheData();
        }

        /// <summary>
        /// 预留待优化
        /// </summary>
        public void Update()
        {
            // Each call subtracts the frame's delta time. When the one-second window ends, the
            // countdown stops, cached statistics are applied, and the series of the equipped title
            // is checked again.
            if (!_isStartCacheStatistic) return;

            _totalTime -= Time.deltaTime;
            if (_totalTime <= 0)
            {
                StopCacheData();
                RefreshAchieveStatistics();
                SendMsgCoverTitle();
            }
        }

        /// <summary>
        /// 检测是否有可领取的图鉴奖励
        /// </summary>
        /// <returns></returns>
        public bool CanReceivePakedexRewards()
        {
            // Only pokedex types 0 to 4 are checked.
            for (int i = 0; i < 5; i++)
            {
                if (CanReceivePakedexRewards(i)) return true;
            }
            return false;
        }

        public bool CanReceivePakedexRewards(int index)
        {
            if (CheckPokedexOver((uint)index))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检测是否有可领取的成就点数
        /// </summary>
        /// <returns></returns>
        public bool CanReceiveAchievementRewards()
        {
            // Requires the achievement system switch to be open, plus either an unclaimed
            // completed achievement of any type or a reachable reward tier.
            return CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_Achievement) && (RedPointStateCheck_AchievementType(eAhievementType.All) || CanGetAchievementReward);
        }

        public bool RedPointStateCheck_AchievementType(eAhievementType achType)
        {
            // All matches every type; otherwise the item's config type must equal the enum's
            // numeric value. Only the Completed state counts, so claimed achievements do not light
            // the red point.
            var findIndex = _listAchievementItemInfo.FindIndex(s =>
                   (achType == eAhievementType.All || s.config.f_AchieveType == (uint)achType)
                   && s.info.m_nState == EAchievementState.EAchievementState_Completed);

            if (findIndex == -1)
            {
                return false;
            }

            return true;
        }

        #endregion 成就相关的函数

        #region 图鉴相关的函数

        public List<Item_t_pokedex> CurrPokdexList
        {
            get { return _currPokedexList; }
        }

        /// <summary>
        /// One row per pokedex type, each with a "0%" schedule; built once and cleared by
        /// ClearData.
        /// </summary>
        private readonly List<PersonalShowPokedexItem> PersonalShowPokedexItems = new List<PersonalShowPokedexItem>();
        private List<Item_t_pokedex> _currPokedexList = new List<Item_t_pokedex>();
        private void InitPerPokedexItemList()
        {
            if (PersonalShowPokedexItems.Count > 0)
            {
                return;
            }

            // Type values run from XZHX up to, but not including, Max.
            for (ePokedexType pokedexType = ePokedexType.XZHX; pokedexType < ePokedexType.Max; pokedexType++)
            {
                var perItem = new PersonalShowPokedexItem();
                perItem.pokedexType = pokedexType;
                perItem.schedule = "0%";

                PersonalShowPokedexItems.Add(perItem);
            }
        }

        public void RefreshCurrPokdexListByType(uint pokedexType)
        {
            // Replaces the list reference with whatever the config returns for that type.
            _currPokedexList = Config_t_pokedex.Singleton.GetSuitGather(pokedexType);
        }

        private bool CheckPokedexOver(uint pokedexType)
        {
            // Returns true as soon as one pokedex of the type can be claimed, according to
            // ClientItem.
            var pokedexList = Config_t_pokedex.Singleton.GetSuitGather(pokedexType);
            for (int i = 0, iMax = pokedexList.Count; i < iMax; i++)
            {
                if (CSingleton<ClientItem>.Singleton.CheckIsCanPokedexRewardById((ushort)pokedexList[i].f_PokedexID))
                {
                    return true;
                }
            }
            return false;
        }
        public void GetCanGetPokedexPages(uint pokedexType, ref List<int> pageList)
        {
            pageList.Clear();
            var pokedexList = Config_t_pokedex.Singleton.GetSuitGather(pokedexType);
            for (int i = 0, iMax = pokedexList.Count; i < iMax; i++)
            {
                Item_t_pokedex cfg = pokedexList[i];
                if (CSingleton<ClientItem>.Singleton.CheckIsCanPokedexRewardById((ushort)cfg.f_PokedexID))
                {
                    // Each page holds three entries: indexes 0 to 2 map to page 1 and indexes 3 to
                    // 5 map to page 2. Two claimable entries on one page add that page twice.
                    int page = Mathf.CeilToInt((1f * (i + 1)) / 3);
                    pageList.Add(page);
                }
            }
        }
        #endregion 图鉴相关的函数

        #region 称号模块
        public enum titleStyle
        {
            All = 0, //全部
            Static = 1, //静态
            Dynamic = 2 //动态
        }

        public titleStyle titleStyleFilterState { get; set; }
        public TitleInfo styleSelection_titleInfo { get; set; }
        public TitleInfo temp_titleInfo { get; set; }

        public static string[] SpriteName_TitleBG = { "title1_green", "title2_blue", "title3_pink", "title4_orange", "title5_red" };

        public Modules.UI.UI_TitleItemCtrl uI_TitleItemCtrl { get; set; }

        /// <summary>
        /// Maps a series ID to its titles, each list sorted by TitleInfoSortCompare.sortById;
        /// RefreshShowTitleDataList treats key 0 as titles without a series.
        /// </summary>
        private readonly Dictionary<uint, List<TitleInfo>> _seriesTitleDic = new Dictionary<uint, List<TitleInfo>>();

        private void InitAllTitleInfo()
        {
            // Each configured title gets a TitleInfo that starts out not past due, grouped by
            // f_SeriesTitle.
            foreach (var item in Config_t_title.Singleton.configDic)
            {
                TitleInfo dataInfo = new TitleInfo(item.Value) { IsPastDue = false, };
                uint serierID = item.Value.f_SeriesTitle;
                if (_seriesTitleDic.ContainsKey(serierID))
                {
                    _seriesTitleDic[serierID].Add(dataInfo);
                }
                else
                {
                    List<TitleInfo> dataInfoList = new List<TitleInfo> { dataInfo };
                    _seriesTitleDic.Add(serierID, dataInfoList);
                }
            }

            foreach (var dataInfoList in _seriesTitleDic)
            {
                dataInfoList.Value.Sort(TitleInfoSortCompare.sortById);
            }
        }

        /// <summary>
        /// 显示红点
        /// </summary>
        private readonly Dictionary<uint, bool> dicNewTitle = new Dictionary<uint, bool>();

        /// <summary>
        /// Stays true until the first UpdateTitle finishes. While it is true, RefreshTitleInfoList
        /// does not flag titles as new, so titles already held at login do not light the red point
        /// through that path.
        /// </summary>
        private bool _isFirstEnterGame = true;
        /// <summary>
        /// Cached format template for the per-title new flags; it is cleared on role creation so
        /// that it is rebuilt with the current role ID.
        /// </summary>
        private static string newTitleKey = "";

        private void InitAllNewTitleData()
        {
            // Runs on "OnCreateRoleSuc": clears the cached template, then reloads the in-memory
            // flags from PlayerPrefs for every configured title.
            dicNewTitle.Clear();
            newTitleKey = "";
            for (int a = 0, b = Config_t_title.Singleton.Array.Length; a < b; a++)
            {
                if (GetTitleStatus(Config_t_title.Singleton.Array[a].f_TitleID))
                {
                    dicNewTitle[Config_t_title.Singleton.Array[a].f_TitleID] = true;
                }
            }
        }

        private static string NewTitleKey
        {
            get
            {
                // The template is "newTitleKey_" + RoleID + "_{0}", later filled with a title ID
                // by string.Format. Example: role 42 and title 7 give "newTitleKey_42_7".
                if (string.IsNullOrEmpty(newTitleKey))
                {
                    newTitleKey = "newTitleKey_" + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID + "_{0}";
                }
                return newTitleKey;
            }
        }

        private void UpdateTitle(GameMsg_S2C_UpdateTitleRes res)
        {
            // Keeps two kinds of PlayerPrefs records per role: roleID+PlayerNewTitleIDDic holds a
            // '|'-separated list of title IDs, and roleID+PlayerNewTitleID+ID marks one title as
            // new. When the list exists, each updated ID missing from it gets a marker and is
            // appended; when it does not, the list is built from the update without markers.
            // Deleted IDs are then marked past due and dropped from the list. Example: stored
            // "3|5|", update 5 and 8, delete 3, giving a marker for 8 and the list "5|8|".
            if (res == null) return;

            string roleID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.ToString();
            string currTitleIdStr = "";
            if (PlayerPrefs.HasKey(roleID + PlayerNewTitleIDDic))
            {
                string getNewTitleIdStr = PlayerPrefs.GetString(roleID + PlayerNewTitleIDDic) + currTitleIdStr;
                string[] strArray = getNewTitleIdStr.Split(new char[1] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0, count = res._listUpdate.Count; i < count; i++)
                {
                    RefreshTitleInfoList(res._listUpdate[i]);

                    string currTitleIdStrItem = res._listUpdate[i].m_nTitleID.ToString();
                    if (strArray.Contains(res._listUpdate[i].m_nTitleID.ToString()) == false)
                    {
                        PlayerPrefs.SetString(roleID + PlayerNewTitleID + currTitleIdStrItem, "New title");
                        getNewTitleIdStr = getNewTitleIdStr + currTitleIdStrItem + "|";
                    }
                }
                PlayerPrefs.SetString(roleID + PlayerNewTitleIDDic, getNewTitleIdStr);
            }
            else
            {
                for (int i = 0, count = res._listUpdate.Count; i < count; i++)
                {
                    RefreshTitleInfoList(res._listUpdate[i]);
                    string currTitleIdStrItem = res._listUpdate[i].m_nTitleID.ToString();
                    currTitleIdStr = currTitleIdStr + currTitleIdStrItem + "|";
                    PlayerPrefs.SetString(roleID + PlayerNewTitleIDDic, currTitleIdStr);
                }
            }
            for (int i = 0, count = res.ListDelete.Count; i < count; i++)
            {
                RefreshTitlePastDueById(res.ListDelete[i]);
            }

            // Every stored entry must parse as a ushort, since each one is compared with
            // ListDelete by value.
            string[] getTitleCurrIdStr = (PlayerPrefs.GetString(roleID + PlayerNewTitleIDDic) + currTitleIdStr).Split(new char[1] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            string deletecurrTitleIdStrItem = "";
            foreach (string item in getTitleCurrIdStr)
            {
                if (res.ListDelete.Contains(ushort.Parse(item)) == false)
                {
                    deletecurrTitleIdStrItem += item + "|";
                }
            }
            PlayerPrefs.SetString(roleID + PlayerNewTitleIDDic, deletecurrTitleIdStrItem);
            Messenger.Broadcast("RefreshTitlePanel");

            if (_isFirstEnterGame == true)
            {
                _isFirstEnterGame = false;
            }
        }

        /// <summary>
        /// 称号装备
        /// </summary>
        /// <param name="m_nTitleID">称号ID</param>
        public void SendMsgEquipTitle(ushort m_nTitleID)
        {
            // The reply goes to EquipTitleRes; RefreshTitlePastDueById sends 0 here when the
            // equipped title expires.
            ClientHandle.SendMsgEquipTitle(m_nTitleID, EquipTitleRes);
        }

        private void EquipTitleRes(GameMsg_S2C_EquipTitleRes res)
        {
            // On success, every title is marked unequipped before the returned one is flagged, so
            // at most one local title stays equipped, and three broadcasts refresh the top UI and
            // the title displays. Any failure shows a tip keyed by the message code.
            UIMessageMgr.ShowMsgWait(false, "");
            if (res != null && res.m_nMsgCode == 0)
            {
                ResetAllTitleUnEquip();
                var info = GetTitleInfoById(res.m_nTitleID);
                if (info != null)
                {
                    info.IsEquiped = true;
                }
                Messenger.Broadcast("RefreshLocalPlayerTopUI");
                Messenger<Modules.UI.UI_TitleItemCtrl>.Broadcast("ChangeCharacterTitle", uI_TitleItemCtrl);
                Messenger<GameMsg_S2C_EquipTitleRes>.Broadcast("EquipTitleRes", res);
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(res.m_nMsgCode.ToString());
            }
        }

        private void NotifyEquipedTitle(GameMsg_S2C_NotifyEquipedTitle res)
        {
            // Updates another role's title when that role is in the current room; the top-UI
            // broadcast for that role goes out even outside a room.
            if (res == null) return;
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo != null)
            {
                RoomPlayerData roomplayerData = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(res.m_nRoleID);
                if (roomplayerData != null)
                {
                    roomplayerData.titleId = res.m_nCurTitleID;
                }
            }
            Messenger<uint>.Broadcast("RefreshOtherPlayerTopUI", res.m_nRoleID);
        }

        private void RefreshTitleInfoList(TitleData data)
        {
            // Copies the server data into the matching TitleInfo when it exists; after the first
            // title update, the title is also flagged as new.
            if (data == null) return;
            var info = GetTitleInfoById(data.m_nTitleID);
            if (info != null)
            {
                info.Update(data);
            }
            if (_isFirstEnterGame == false)
            {
                SaveNewTitleStatus(data.m_nTitleID);
            }
        }

        private void RefreshTitlePastDueById(uint id)
        {
            // An expired title is flagged past due with a zero get time. If it was equipped, an
            // equip request for title ID 0 is sent. Its new flag is removed either way, and the
            // cast to ushort holds IDs up to 65535.
            TitleInfo titleInfo = GetTitleInfoById(id);
            if (titleInfo == null || titleInfo.Data == null)
            {
                return;
            }
            titleInfo.IsPastDue = true;
            titleInfo.Data.m_nGetTime = 0;

            // 如果已装备的称号过期 发送请求变更
            if (titleInfo.IsEquiped)
            {
                SendMsgEquipTitle(0);
            }
            DeleteTitle((ushort)id);
        }

        private TitleInfo GetTitleInfoById(uint id)
        {
            // Linear search over every series; returns the first title whose config ID matches, or
            // null.
            foreach (var listAll in _seriesTitleDic)
            {
                for (int j = 0; j < listAll.Value.Count; j++)
                {
                    if (listAll.Value[j].Config != null && listAll.Value[j].Config.f_TitleID == id)
                    {
                        return listAll.Value[j];
                    }
                }
            }
            return null;
        }

        private void SaveNewTitleStatus(uint titleId)
        {
            // The PlayerPrefs flag is written only when absent, while the in-memory flag is set
            // every time.
            string key = string.Format(NewTitleKey, titleId);
            if (PlayerPrefs.HasKey(key) == false)
            {
                PlayerPrefs.SetInt(key, 1);
            }

            dicNewTitle[titleId] = true;
        }

        private void DeleteTitle(ushort titleId)
        {
            string key = string.Format(NewTitleKey, titleId);
            if (PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.DeleteKey(key);
            }

            if (dicNewTitle.ContainsKey(titleId))
            {
                dicNewTitle.Remove(titleId);
            }
        }

        private void ResetAllTitleUnEquip()
        {
            // Clears the equip flags locally only; no message is sent.
            foreach (var dic in _seriesTitleDic)
            {
                for (int i = 0, iMax = dic.Value.Count; i < iMax; i++)
                {
                    dic.Value[i].IsEquiped = false;
                }
            }
        }

        private static bool GetTitleStatus(uint titleId)
        {
            // PlayerPrefs.GetInt yields 0 for a missing key, so a title that was never flagged
            // reads as false.
            return PlayerPrefs.GetInt(string.Format(NewTitleKey, titleId)) == 1;
        }

        /// <summary>
        /// 检测覆盖了当前系列等级最高称呼的称呼
        /// </summary>
        private void SendMsgCoverTitle()
        {
            // Runs after cached statistics are applied. It finds the series of the equipped title
            // and requests equipping the title that GetCoverTitle picks from it. GetCoverTitle
            // returns a title whenever the list is non-empty, so a request goes out whenever a
            // title is equipped, even when the pick is the same title.
            if (CurrEquipTitle == null) return;
            if (!_seriesTitleDic.ContainsKey(CurrEquipTitle.Config.f_SeriesTitle)) return;
            var tInfo = GetCoverTitle(_seriesTitleDic[CurrEquipTitle.Config.f_SeriesTitle]);
            if (tInfo != null)
            {
                SendMsgEquipTitle((ushort)tInfo.Config.f_TitleID);
            }
        }

        //根据当前选择装备的称号数据
        private static TitleInfo GetCoverTitle(IList<TitleInfo> list)
        {
            // Starts from the first title and walks in list order. An equipped title is taken, and
            // a held title replaces the current pick when its ID is higher, so a later held title
            // can replace an earlier equipped one. Example: IDs 1 (equipped), 2 (not held) and 3
            // (held) give 3. The list must not be empty.
            if (list == null) return null;
            TitleInfo coverTitle = list[0];
            for (int i = 0, iMax = list.Count; i < iMax; i++)
            {
                if (list[i].IsEquiped)
                {
                    coverTitle = list[i]; //如果当前称号是装备了的 以此装备的的为覆盖称号
                }
                else if (list[i].IsGot && list[i].Config.f_TitleID > coverTitle.Config.f_TitleID)
                {
                    coverTitle = list[i];
                }
            }
            return coverTitle;
        }

        /// <summary>
        ///  根据系列称号获取该系列称号获取情况
        /// </summary>
        /// <param name="series"></param>
        private bool CheckSeriesTitleIsGot(uint series)
        {
            // A series counts as held when any of its titles is in the Equiped or UnEquiped
            // status; an unknown series returns false.
            if (_seriesTitleDic.ContainsKey(series) == false)
            {
                return false;
            }

            List<TitleInfo> infoList = _seriesTitleDic[series];
            for (int i = 0, iMax = infoList.Count; i < iMax; i++)
            {
                if (infoList[i].TitleStatus == eTitleStatus.Equiped)
                    return true;
                else if (infoList[i].TitleStatus == eTitleStatus.UnEquiped)
                    return true;
            }
            return false;
        }

        public bool HadNewTitle()
        {
            // True when any ID in the new-title list or in the can-activate list still has its
            // roleID+PlayerNewTitleID marker key.
            uint roleID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            string[] getTitleCurrIdStr = PlayerPrefs.GetString(roleID.ToString() + PlayerNewTitleIDDic)
                .Split(new char[1] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);

            string[] getCanActivateTitleCurrIdStr =
                PlayerPrefs.GetString(roleID.ToString() + PlayerCanActivateTitleIDDic).Split(new char[1] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < getTitleCurrIdStr.Length; i++)
            {
                if (PlayerPrefs.HasKey(roleID.ToString() + PlayerNewTitleID + getTitleCurrIdStr[i]))
                {
                    return true;
                }
            }

            for (int i = 0; i < getCanActivateTitleCurrIdStr.Length; i++)
            {
                if (PlayerPrefs.HasKey(roleID.ToString() + PlayerNewTitleID + getCanActivateTitleCurrIdStr[i]))
                {
                    return true;
                }
            }

            return false;
        }

        public void DeleteAllNewTitle()
        {
            // Removes the newTitleKey flags of every configured title and all in-memory flags; the
            // PlayerNewTitleID markers read by HadNewTitle are not touched.
            for (int ti = 0; ti < Config_t_title.Singleton.Array.Length; ti++)
            {
                DeleteTitle((ushort)Config_t_title.Singleton.Array[ti].f_TitleID);
            }

            dicNewTitle.Clear();
        }

        /// <summary>
        /// 根据称呼等级获取该称号的label应该向下移动的距离
        /// </summary>
        public int GetTitleLabelOffYByLevel(uint level)
        {
            // Levels 2 and 3 shift by -2, level 4 by -4, level 5 by -3, and any other level by 0.
            switch (level)
            {
                case 2:
                case 3:
                    return -2;

                case 4:
                    return -4;

                case 5:
                    return -3;

                default: return 0;
            }
        }

        public uint CurrTitleId
        {
            get
            {
                var info = CurrEquipTitle;
                // 0 stands for no equipped title.
                if (info == null) return 0;
                return info.Config.f_TitleID;
            }
        }

        public TitleInfo CurrEquipTitle
        {
            get
            {
                // The break only leaves the inner loop, so when several series hold an equipped
                // title, the last one enumerated wins.
                List<TitleInfo> list = null;
                foreach (var pair in _seriesTitleDic)
                {
                    for (int i = 0, iMax = pair.Value.Count; i < iMax; i++)
                    {
                        if (pair.Value[i].IsEquiped)
                        {
                            list = pair.Value;
                            break;
                        }
                    }
                }

                if (list == null) return null;
                TitleInfo info = null;
                // Sorts the shared series list in place, then returns the last title in it that is
                // both held and equipped, or null when the equipped title is not held.
                list.Sort(TitleInfoSortCompare.sortById);
                for (int i = 0, iMax = list.Count; i < iMax; i++)
                {
                    if (list[i].IsGot && list[i].IsEquiped)
                    {
                        info = list[i];
                    }
                }
                return info;
            }
        }

        public bool IsEquipTitle
        {
            get
            {
                return CurrEquipTitle != null;
            }
        }

        /// <summary>
        ///  刷新显示的称呼的称呼数据
        /// </summary>
        /// <param name="list"></param>
        public void RefreshShowTitleDataList(ref List<TitleInfo> list)
        {
            // A null list is replaced with a new one. Titles are appended and the list is not
            // cleared, so callers pass an empty list to get a fresh view.
            if (list == null)
            {
                list = new List<TitleInfo>();
            }

            if (_seriesTitleDic.Count <= 0)
            {
                return;
            }

            foreach (var item in _seriesTitleDic)
            {
                if (item.Key.Equals(0u))
                {//无系列的直接加入
                    for (int i = 0, iMax = item.Value.Count; i < iMax; i++)
                    {
                        list.Add(item.Value[i]);
                    }
                }
                else
                {
                    // A held series shows its equipped title, or GetCoverTitle's pick when none is
                    // equipped; a series with nothing held shows its first title after sorting.
                    if (CheckSeriesTitleIsGot(item.Key))
                    {
                        var ite = item.Value.Where(s => s.IsEquiped);
                        if (ite.ToList().Count != 0)
                        {
                            list.Add(ite.ToList()[0]);
                        }
                        else
                        {
                            list.Add(GetCoverTitle(item.Value)); //未装备，加入最大
                        }
                    }
                    else //未获得加入相对应系列中的level最低的那个
                    {
                        list.Add(item.Value[0]);
                    }
                }
            }
        }

        /// <summary>
        /// 列表通过第一层的称呼获得里面的称呼
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<TitleInfo> GetTitleSerieByTitle(TitleInfo list)
        {
            // Returns the shared series list, so changes to it affect _seriesTitleDic; an unknown
            // series makes the dictionary indexer throw KeyNotFoundException.
            return _seriesTitleDic[list.Config.f_SeriesTitle];
        }

        public static string GetStringDurationTime(int duration)
        {
            // Shows the largest whole unit, trying days, then hours, then minutes; anything under
            // a minute reads as 1 minute, and zero or a negative value gives an empty string.
            // Example: 5400 s has TotalHours 1.5, so the result is "1 " plus the hour text.
            string result = "";
            if (duration <= 0)
            {
                return result;
            }

            TimeSpan ts = new TimeSpan(0, 0, duration);
            if (ts.Days >= 1)
            {
                result = Math.Floor(ts.TotalDays) + " " + Localization.Get("ItemBag_Day");
            }
            else if (ts.TotalHours >= 1)
            {
                result = Math.Floor(ts.TotalHours) + " " + Localization.Get("ItemBag_Hour");
            }
            else if (ts.TotalMinutes >= 1)
            {
                result = Math.Floor(ts.TotalMinutes) + " " + Localization.Get("ItemBag_Minute");
            }
            else
            {
                result = "1 " + Localization.Get("ItemBag_Minute");
            }

            return result;
        }

        public static string GetStringOfLeftTime(int matureTimestamp, ref bool overdue)
        {
            // matureTimestamp is measured against the player's saved server time, and a value of
            // zero or less means no expiry, returning an empty string with overdue false. Example:
            // 7200 s left gives "2 " plus the hour text; zero or less left sets overdue and
            // returns the expired text.
            overdue = false;
            string result = "";
            if (matureTimestamp <= 0)
            {
                return result;
            }

            int leftTime = matureTimestamp - CSingleton<ClientPlayer>.Singleton.SavedServerTime;
            if (leftTime <= 0)
            {
                overdue = true;
                result = Localization.Get("ItemBag_HaveExpired");
            }
            else
            {
                TimeSpan ts = new TimeSpan(0, 0, leftTime);
                if (ts.Days >= 1)
                {
                    result = Math.Floor(ts.TotalDays) + " " + Localization.Get("ItemBag_Day");
                }
                else if (ts.TotalHours >= 1)
                {
                    result = Math.Floor(ts.TotalHours) + " " + Localization.Get("ItemBag_Hour");
                }
                else if (ts.TotalMinutes >= 1)
                {
                    result = Math.Floor(ts.TotalMinutes) + " " + Localization.Get("ItemBag_Minute");
                }
                else
                {
                    result = "1 " + Localization.Get("ItemBag_Minute");
                }
            }

            return result;
        }

        /// <summary>
        /// 刷新是否可进阶列表 用于可以提升称号时装备红点提示
        /// </summary>
        /// <param name="f_TitleID"></param>
        public void RefreshCanActiveRedPointList(string f_TitleID)
        {
            // Drops the title's marker when it holds "CanActivate", then rewrites the can-activate
            // list, keeping only IDs whose marker still exists. An empty result deletes the list
            // key instead of storing an empty string.
            uint roleID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            if (PlayerPrefs.GetString(roleID.ToString() + PlayerNewTitleID + f_TitleID) == "CanActivate")
            {
                PlayerPrefs.DeleteKey(roleID.ToString() + PlayerNewTitleID + f_TitleID);
            }

            string canActivateIDString = PlayerPrefs.GetString(roleID.ToString() + PlayerCanActivateTitleIDDic);
            string[] espDataArray =
                PlayerPrefs.GetString(roleID.ToString() + PlayerCanActivateTitleIDDic).Split(new char[1] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (var item in espDataArray)
            {
                if (!PlayerPrefs.HasKey(roleID.ToString() + PlayerNewTitleID + item))
                {
                    canActivateIDString = canActivateIDString.Replace(item + "|", "");
                }
            }

            if (canActivateIDString == "") // canActivateIDString为空是就要删除Key
            {
                PlayerPrefs.DeleteKey(roleID.ToString() + PlayerCanActivateTitleIDDic);
            }
            else
            {
                PlayerPrefs.SetString(roleID.ToString() + PlayerCanActivateTitleIDDic, canActivateIDString);
            }
        }

        public TitleInfo GetTitleInfo(uint f_TitleID)
        {
            return GetTitleInfoById(f_TitleID);
        }

        public const string PlayerNewTitleID = "PlayerNewTitleID";  // 用于保存该角色获取的称号红点
        public const string PlayerNewTitleIDDic = "PlayerNewTitleIDDic"; // 用于保存所获取过的titleID
        public const string PlayerCanActivateTitleIDDic = "PlayerCanActivateTitleID"; // 用于保存可进阶的称号id
        #endregion 称号模块
    }
}
