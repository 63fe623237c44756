/*
 * Keeps the client's copy of quest state pushed by the server and answers the UI's questions about
 * it. Server pushes registered in RegisterMessage feed CheckQuest, which stores each quest in
 * m_DicAllQuest by id and, on its first arrival, also adds it to the category lists that match its
 * type; later pushes only update the stored object. Request methods send a message with a response
 * callback. The callback updates local state, such as quest states, removals or claimed-reward
 * records, and then broadcasts a Messenger event or raises TaskChangeEvent. Day and month info
 * objects are replaced whole by pushes, and monthly config lookups are cached per activity id.
 * ClearData empties the stored quests and lists.
 */
using static Common.AppInterface;
using Common.Messenger;
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;
using Modules;
using Modules.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using static JallaRa.CClientCore;
using XLua;

namespace ClientData
{
    /// <summary>
    /// 任务相关接口
    /// </summary>
    public class ClientTask : CSingleton<ClientTask>, IClentDataProcesser
    {
        /// <summary>
        /// Event names passed to Messenger.Broadcast; a listener must subscribe with the identical
        /// string. Several values carry the m_ prefix inside the string itself, so a listener that
        /// writes a literal must include it, e.g. "m_GetRewardRes".
        /// </summary>
        public const string m_RefreshActiveTaskUI = "RefreshActiveTaskUI";
        public const string m_GetBoxRewardRes = "GetBoxRewardRes";
        public const string m_RefreshQuestInfo = "RefreshQuestInfo";
        public const string m_RefreshTaskReward = "m_RefreshTaskReward";
        public const string m_RefreshActiveTaskReward = "m_RefreshActiveTaskReward";
        public const string m_RefreshMonthlyTaskWnd = "m_RefreshMonthlyTaskWnd";
        public const string m_BuyActivenessRes = "m_BuyActivenessRes";
        public const string m_GetRewardRes = "m_GetRewardRes";
        public const string m_GetOnlineQuestInfoRes = "m_GetOnlineQuestInfoRes";

        /// <summary>
        /// 任务表信息
        /// </summary>
        private Dictionary<uint, ClientQuestData> m_DicAllQuest = new Dictionary<uint, ClientQuestData>();//当前所有的任务

        /// <summary>
        /// Ids of active quests already seen as Completed. CheckIsTaskHaveDone opens a tip window
        /// only for ids not yet here. SetDayTaskData fills it without windows after a full list
        /// push, so quests completed before that push show no tip.
        /// </summary>
        private List<uint> m_TaskTipQuest = new List<uint>();

        /// <summary>
        /// 每日任务数据
        /// </summary>
        private List<ClientQuestData> m_randQuestList = new List<ClientQuestData>();//随机任务的列表

        /// <summary>
        /// Quests of type ActiveQuest, added by CheckQuest on first arrival; their Completed
        /// entries drive both the tip windows and the daily red point.
        /// </summary>
        private List<ClientQuestData> m_activeQuestList = new List<ClientQuestData>();

        /// <summary>
        /// Replaced whole by each quest-list or quest-day push. The random-quest counters and the
        /// active box records are read from and written into whichever object is current.
        /// </summary>
        private QuestDayInfo currQuestDayInfo = new QuestDayInfo();

        /// <summary>
        /// 情侣任务数据
        /// </summary>
        private List<ClientQuestData> m_coupleQuestList = new List<ClientQuestData>();
        /// <summary>
        /// Split lazily from sundry config entry 5 on first use of ResetRandQuestCostDemCount and
        /// kept afterwards; element n is the cost once n random quests have been taken.
        /// </summary>
        private string[] resetRandQuestCostDenArray;
        /// <summary>
        /// Id sent in the latest couple-quest refresh request, kept so the response can remove that
        /// quest locally; 0 means nothing is pending.
        /// </summary>
        private uint currRefreshCoupleQuestId;

        /// <summary>
        /// 活动任务
        /// </summary>
        private List<ClientQuestData> m_ActivityQuestList = new List<ClientQuestData>();
        /// <summary>
        /// Activity quests whose config ActivityId is 44; every entry is also in
        /// m_ActivityQuestList.
        /// </summary>
        private List<ClientQuestData> m_sevenDaysActivityQuestList = new List<ClientQuestData>();

        /// <summary>
        /// Activity quests with ActivityId 45; public, and also exposed through StarLightQuestList.
        /// </summary>
        public List<ClientQuestData> m_starLightQuestList = new List<ClientQuestData>();
        /// <summary>
        /// The ActivityId 45 quests whose config Type is 1; these also go into m_openQuestList.
        /// </summary>
        private List<ClientQuestData> m_starLightDayQuest = new List<ClientQuestData>();
        /// <summary>
        /// Type 1 quests with ActivityId 45, plus Type 2 ones whose weekly config reported UnLock
        /// when they first arrived; HasRewardsToReceive_StarLightTask scans only this list.
        /// </summary>
        private List<ClientQuestData> m_openQuestList = new List<ClientQuestData>();

        /// <summary>
        /// 家园任务
        /// </summary>
        private List<ClientQuestData> m_familyQuest = new List<ClientQuestData>();
        /// <summary>
        /// RemoveQuestById has no case for fish or courtyard quests, so within this class these
        /// lists are emptied only by ClearData.
        /// </summary>
        private List<ClientQuestData> m_fishQuest = new List<ClientQuestData>();
        private List<ClientQuestData> m_courtyardDailyQuest = new List<ClientQuestData>();
        private List<ClientQuestData> m_courtyardLevelQuest = new List<ClientQuestData>();

        /// <summary>
        /// 精灵任务
        /// </summary>
        private List<ClientQuestData> m_spiritCollectQuest = new List<ClientQuestData>();
        /// <summary>
        /// Spirit lists are each filled by CheckQuest from the quest type and pruned by
        /// RemoveQuestById.
        /// </summary>
        private List<ClientQuestData> m_spiritMainQuest = new List<ClientQuestData>();
        private List<ClientQuestData> m_spiritGrowthQuest = new List<ClientQuestData>();

        /// <summary>
        /// 师傅任务
        /// </summary>
        private List<ClientQuestData> m_masterQuest = new List<ClientQuestData>();
        /// <summary>
        /// 师傅声望任务
        /// </summary>
        private List<ClientQuestData> m_masterHonourQuest = new List<ClientQuestData>();

        /// <summary>
        /// 舞社联赛任务
        /// </summary>
        private List<ClientQuestData> m_DanceCompanyWarDayQuest_Perform = new List<ClientQuestData>();
        /// <summary>
        /// Both dance company war lists are re-sorted in place every time their public getters run.
        /// </summary>
        private List<ClientQuestData> m_DanceCompanyWarDayQuest_Support = new List<ClientQuestData>();

        /// <summary>
        /// 月度任务信息
        /// </summary>
        public QuestMonthInfo questMonthInfo;

        /// <summary>
        /// 主线任务列表索引
        /// </summary>
        public static int CurrSelectQuestIndex = 1;

        /// <summary>
        /// 当前查看的关键任务等级索引
        /// </summary>
        public static uint CurrSelectKeyLevel = 0;

        //监听任务变化的事件
        public event System.Action<bool> TaskChangeEvent;
        /// <summary>
        /// Raised with the server's returned id set after a successful batch submit, once those
        /// quests have been marked HasReward locally.
        /// </summary>
        public event System.Action<List<uint>> BatchSubmitQuestRes;                 //批量提交任务事件

        #region 主要流程

        /// <summary>
        /// 监听消息推送
        /// </summary>
        public void RegisterMessage()
        {
            // These four are pushes with no matching request. The quest-list push is the one that
            // builds the category lists, and the others update day info, single quests and month
            // info.
            ClientHandle.PushMsgQuestListHandle(this.PushMsgQuestListHandle);
            ClientHandle.PushMsgUpdateQuestDayHandle(this.PushMsgUpdateQuestDayHandle);
            ClientHandle.PushMsgUpdateQuestResHandle(this.PushMsgUpdateQuestResHandle);
            ClientHandle.PushMsgUpdateQuestMonthHandle(this.PushMsgUpdateQuestMonthHandle);
        }

        /// <summary>
        /// 移除监听
        /// </summary>
        public void RemoveMessage()
        {
            // The push handlers are dropped through a single ClientHandle call instead of one call
            // per handler.
            ClientHandle.RemoveAllTaskPushRegisterMsg();
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void ClearData()
        {
            // Empties the quest dictionary and category lists. The monthly caches are nulled so
            // the next lookup rebuilds them. currQuestDayInfo and questMonthInfo keep their
            // objects until the next push replaces them.
            CurrAllQuestDic.Clear();
            m_activeQuestList.Clear();
            m_ActivityQuestList.Clear();
            m_starLightQuestList.Clear();
            m_starLightDayQuest.Clear();
            m_openQuestList.Clear();
            m_coupleQuestList.Clear();
            m_randQuestList.Clear();
            m_familyQuest.Clear();
            m_fishQuest.Clear();
            m_sevenDaysActivityQuestList.Clear();

            m_spiritCollectQuest.Clear();
            m_spiritGrowthQuest.Clear();
            m_spiritMainQuest.Clear();

            m_courtyardDailyQuest.Clear();
            m_courtyardLevelQuest.Clear();

            m_masterQuest.Clear();
            m_masterHonourQuest.Clear();
            // The id caches are reset along with the lists. If an id were kept, a later call with
            // the same activity id would find no change and return the null list.
            monthlyTaskConfigInfoCache = null;
            monthlyTaskActivityIDCache = null;
            monthlyTaskSettingConfigInfoCache = null;
            monthlyTaskSettingIDCache = null;

            m_DanceCompanyWarDayQuest_Perform.Clear();
            m_DanceCompanyWarDayQuest_Support.Clear();
        }

        /// <summary>
        /// Empty; this class does no per-frame work.
        /// </summary>
        public void Update()
        { }

        /// <summary>
        /// Lets other classes raise TaskChangeEvent, which C# permits only from inside the
        /// declaring class. CheckQuest passes true when quests arrive; reward and state changes
        /// pass false.
        /// </summary>
        public void InvokeTaskChangeEvent(bool add)
        {
            TaskChangeEvent?.Invoke(add);
        }
        #endregion
        #region 源数据

        /// <summary>
        /// 当前所有的任务数据
        /// </summary>
        public Dictionary<uint, ClientQuestData> CurrAllQuestDic
        {
            // Returns the live dictionary. A caller that adds or removes entries here bypasses the
            // category lists that CheckQuest and RemoveQuestById keep in step.
            get
            {
                return m_DicAllQuest;
            }
        }

        /// <summary>
        /// 根据id寻找任务数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ClientQuestData GetQuestInfoById(uint id)
        {
            // Null when the quest has not been pushed yet or has been removed; callers check for
            // null instead of catching exceptions.
            if (m_DicAllQuest.ContainsKey(id))
            {
                return m_DicAllQuest[id];
            }
            return null;
        }
        /// <summary>
        /// 根据id寻找任务奖励
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<ClientItemData> GetQuestRewardById(uint id)
            {
                // Picks the male or female reward string by the player's sex, parses it, and turns
                // each entry into an item with its count and hold time. An id without config
                // yields an empty list, not null.
                List<ClientItemData> rewardList = new List<ClientItemData>();
            Item_t_quest configData = Config_t_quest.Singleton.GetConfig(id);
            if (configData != null)
            {
                //寻找性别
                List<GameHelper.RewardItem> list = GameHelper.ParseRewards(ClientPlayer.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy ? configData.f_MaleReward : configData.f_FemaleReward);
                for (int i = 0, imax = list.Count; i < imax; i++)
                {
                    var item = ClientItemData.CreateItem(list[i].ItemID, (uint)list[i].ItemCount, (int)list[i].HoldTime);
                    rewardList.Add(item);
                }
            }
            return rewardList;
        }

        /// <summary>
        /// 找到最接近的曾经领取过奖励的任务id
        /// </summary>
        public uint CalMinIndexHadReward()
        {
            // Searches MainList in three passes. First comes the earliest entry that is Completed,
            // or that has a Completed branch quest at its level. Next, from the last entry
            // backwards, an Accepted branch quest. Then a Completed branch quest at the last
            // entry's level. If all three fail, the method falls back to a config row recorded
            // during the second pass.
            var configList = Config_t_quest.Singleton.MainList;

            uint questLv = 0;
            ClientQuestData questdata = null;

            //如果表里有已完成的任务，则返回该任务id
            for (int i = 0, iMax = configList.Count; i < iMax; i++)
            {
                questdata = GetQuestInfoById(configList[i].f_TaskId);
                // Entries whose own quest is not in the dictionary are skipped whole, including
                // the branch quests at their level.
                if (questdata != null)
                {
                    //如果已完成
                    if (questdata.EState == eQuestState.eQuestState_Completed)
                    {
                        return questdata.QuestID;
                    }

                    questLv = configList[i].f_TaskLevel;

                    // Level rows are checked through GetLevelQuestDataById, so only BranchQuest
                    // entries can match here.
                    var list = Config_t_quest.Singleton.GetLevelConfigListByLevel(questLv);
                    for (int j = 0, jMax = list.Count; j < jMax; j++)
                    {
                        questdata = GetLevelQuestDataById(list[j].f_TaskId);
                        if (questdata != null && questdata.EState == eQuestState.eQuestState_Completed)
                        {
                            return questdata.QuestID;
                        }
                    }
                }
            }

            // 如果表里没有已完成的任务 ，那么根据等级，找到正在进行的任务
            Item_t_quest configInfo = null;
            // Walks MainList from the last entry, so the last listed level is checked first for a
            // quest in progress.
            for (int i = configList.Count - 1; i >= 0; i--)
            {
                questLv = configList[i].f_TaskLevel;
                var list = Config_t_quest.Singleton.GetLevelConfigListByLevel(questLv);
                for (int j = 0, jMax = list.Count; j < jMax; j++)
                {
                    questdata = GetLevelQuestDataById(list[j].f_TaskId);
                    if (questdata != null && questdata.EState == eQuestState.eQuestState_Accepted)
                    {
                        return questdata.QuestID;
                    }
                    // Records the fallback: the first row seen, replaced by a row from any level
                    // numerically higher than the one recorded.
                    if (configInfo == null)
                    {
                        configInfo = list[j];
                    }
                    else if (questLv > configInfo.f_TaskLevel)
                    {
                        configInfo = list[j];
                    }
                }
            }
            // Covers a case the first pass skips: a Completed branch quest at the last entry's
            // level when that entry's own quest is missing from the dictionary.
            var datalist = Config_t_quest.Singleton.GetLevelConfigListByLevel(configList[configList.Count - 1].f_TaskLevel);
            for (int i = 0, iMax = datalist.Count; i < iMax; i++)
            {
                questdata = GetLevelQuestDataById(datalist[i].f_TaskId);
                if (questdata != null && questdata.EState == eQuestState.eQuestState_Completed)
                {
                    return questdata.QuestID;
                }
            }
            //默认返回记录的任务
            return configInfo.f_TaskId;
        }

        /// <summary>
        /// 根据Id 获取相关任务
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ClientQuestData GetLevelQuestDataById(uint id)
        {
            // Returns the quest only when its type is BranchQuest. A missing id or any other type
            // gives null, so level lookups never pick up main or daily quests.
            ClientQuestData data = null;
            if (m_DicAllQuest.TryGetValue(id, out data))
            {
                if (data.EQuestType == eQuestType.BranchQuest)
                {
                    return data;
                }
                else
                {
                    return null;
                }
            }
            else
                //这里或许不应该为空，但出错的可能性存在
                return null;
        }

        #endregion
        #region 每日任务

        /// <summary>
        /// 已经接取的任务列表
        /// </summary>
        public List<ClientQuestData> RandQuestList
        {
            get
            {
                return m_randQuestList;
            }
        }

        /// <summary>
        /// 清除随机任务的列表
        /// </summary>
        public void ClearRandQuestList()
        {
            // The ids are removed from the dictionary as well, so CheckQuest treats the next push
            // of them as new and adds them back to m_randQuestList.
            for (int i = 0; i < m_randQuestList.Count; i++)
            {
                m_DicAllQuest.Remove(m_randQuestList[i].QuestID);
            }
            m_randQuestList.Clear();
        }

        /// <summary>
        /// 判断是否所有的随机任务都领取了奖励
        /// </summary>
        public bool IsAllRandomQuestGotReward
        {
            get
            {
                // An empty list yields true, since no entry fails the HasReward check.
                for (int i = 0,imax = m_randQuestList.Count; i < imax; i++)
                {
                    if (m_randQuestList[i].EState != eQuestState.eQuestState_HasReward)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 已经接取的任务列表
        /// </summary>
        public List<ClientQuestData> ActiveQuestList
        {
            get
            {
                return m_activeQuestList;
            }
        }

        /// <summary>
        /// 对活跃任务列表 进行状态排序
        /// </summary>
        /// <param name="list"></param>
        public void SortByActiveQuest(ref List<ClientQuestData> list)
        {
            // Equal states order by ascending QuestID. If either side is HasReward, states order
            // by ascending enum value; otherwise, if either is Completed, by descending enum
            // value. Any other pair compares equal, and List.Sort is unstable, so the order
            // between such entries is not kept.
            list.Sort((a, b) =>
            {
                if (a.EState == b.EState)
                {
                    return a.QuestID.CompareTo(b.QuestID);
                }
                else
                {
                    if (a.EState == eQuestState.eQuestState_HasReward || b.EState == eQuestState.eQuestState_HasReward)
                    {
                        return a.EState.CompareTo(b.EState);
                    }
                    else if (a.EState == eQuestState.eQuestState_Completed || b.EState == eQuestState.eQuestState_Completed)
                    {
                        return -a.EState.CompareTo(b.EState);
                    }
                    else return 0;
                }
            });
        }
        /// <summary>
        /// 返回随机任务上限
        /// </summary>
        public int ResetRandQuestUpper
        {
            get
            {
                // Reads the random-quest reset limit from the VIP config currently held by
                // ClientVIP.
                return (int)ClientVIP.Singleton.Config.f_RandomTaskNum;
            }
        }

        /// <summary>
        /// 当前重置消费的钻石数
        /// </summary>
        public int ResetRandQuestCostDemCount
        {
            get
            {
                // Cost of the next reset, found by indexing the split sundry value with
                // m_nRandNum. For example, a value of "10|20|40" with m_nRandNum 1 gives 20. A
                // negative count, or one at or above ResetRandQuestUpper, gives 0, as does a
                // missing day info.
                if (CurrQuestDayInfo != null)
                {
                    if (resetRandQuestCostDenArray == null)
                    {
                        // Parsed only once; later calls reuse the cached array.
                        var config = Config_t_sundry.Singleton.GetConfig(5);
                        if (config != null)
                            resetRandQuestCostDenArray = config.f_Value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    }
                    //如今已经接取随机任务的次数
                    int currNum = CurrQuestDayInfo.m_nRandNum;
                    if (currNum >= 0 && currNum < ResetRandQuestUpper)
                        return int.Parse(resetRandQuestCostDenArray[currNum]);
                }
                return 0;
            }
        }

        /// <summary>
        /// 每日任务日志信息
        /// </summary>
        public QuestDayInfo CurrQuestDayInfo
        {
            get
            {
                return currQuestDayInfo;
            }
        }

        /// <summary>
        /// 添加领取活跃宝箱的记录
        /// </summary>
        public void AddActiveBoxRecord(uint val)
        {
            // Rejects duplicates, so a repeated box response still leaves one record per
            // activeness score.
            if (CurrQuestDayInfo != null && !CurrQuestDayInfo.m_listRecord.Contains(val))
            {
                CurrQuestDayInfo.m_listRecord.Add(val);
            }
        }

        /// <summary>
        /// 是否存在可领取的活跃宝箱
        /// </summary>
        public bool HadActiveBoxReward()
        {
            // A box is claimable once today's activeness score reaches its threshold and that
            // threshold is not yet recorded. For example, score 60 with thresholds 20, 40 and 80
            // and records {20} gives true because of 40.
            for (int i = 0; i < Config_t_active.Singleton.Array.Length; i++)
            {
                Item_t_active info = Config_t_active.Singleton.Array[i];
                if (CurrQuestDayInfo.m_nActivenessScore >= info.f_VctiveValue && !CheckHadGotActiveBoxRewardByVal(info.f_VctiveValue))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 是否已经领取过活跃宝箱
        /// </summary>
        public bool CheckHadGotActiveBoxRewardByVal(uint value)
        {
            // Boxes are identified by their activeness threshold, the same value sent by
            // SendMsgGetQuestReward and recorded by AddActiveBoxRecord.
            return CurrQuestDayInfo.m_listRecord.Contains(value);
        }

        public bool MasterHadActiveBoxReward()
        {
            // Without a master there is no master box to claim.
            if (!ClientMaster.Singleton.HasMaster)
            {
                return false;
            }
            MasterPlayer master = ClientMaster.Singleton.MasterInfo.Player;
            for (int i = 0; i < Config_t_master_active.Singleton.Array.Length; i++)
            {
                Item_t_master_active info = Config_t_master_active.Singleton.Array[i];
                // Uses the same threshold rule as HadActiveBoxReward, but checks the master's
                // activity and claimed set. The set holds bytes, so each threshold is cast to byte
                // before the lookup.
                if (master.m_nActivity >= info.f_ActiveValue && !master.m_setActive.Contains((byte)info.f_ActiveValue))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 移除某个任务
        /// </summary>
        private void RemoveQuestById(uint id)
        {
            ClientQuestData quest = null;
            // Removes the quest from its category list, then from the dictionary; unknown ids are
            // ignored. Types with no case here stay in whatever list holds them.
            if (m_DicAllQuest.TryGetValue(id, out quest))
            {
                switch (quest.EQuestType)
                {
                    case eQuestType.RandQuest:
                        m_randQuestList.Remove(quest);
                        break;
                    case eQuestType.ActiveQuest:
                        m_activeQuestList.Remove(quest);
                        break;
                    case eQuestType.CoupleQuest:
                        m_coupleQuestList.Remove(quest);
                        break;
                    case eQuestType.ActivityQuest:
                        m_ActivityQuestList.Remove(quest);
                        // An activity quest can sit in several lists at once, so each ActivityId
                        // and Type condition is tested on its own rather than as else-if.
                        if(quest.ActivityQuestConfig.f_ActivityId == 44)
                        {
                            m_sevenDaysActivityQuestList.Remove(quest);
                        }
                        if (quest.ActivityQuestConfig.f_ActivityId == 45)
                        {
                            m_starLightQuestList.Remove(quest);
                        }
                        if (quest.ActivityQuestConfig.f_ActivityId == 45 && quest.ActivityQuestConfig.f_Type == 1)
                        {
                            m_starLightDayQuest.Remove(quest);
                        }
                        break;
                    case eQuestType.FamilyQuest:
                        m_familyQuest.Remove(quest);
                        break;
                    case eQuestType.SpiritMainQuest:
                        m_spiritMainQuest.Remove(quest);
                        break;
                    case eQuestType.SpiritCollect:
                        m_spiritCollectQuest.Remove(quest);
                        break;
                    case eQuestType.SpiritGrowth:
                        m_spiritGrowthQuest.Remove(quest);
                        break;
                    case eQuestType.MasterQuest:
                        m_masterQuest.Remove(quest);
                        break;
                    case eQuestType.MasterHonourQuest:
                        m_masterHonourQuest.Remove(quest);
                        break;
                    case eQuestType.DreamIsLandDayQuest:
                        DreamIsLandDayQuest.Remove(quest);
                        break;
                    case eQuestType.DreamIsLandDoubleQuest:
                        DreamIsLandDoubleQuest.Remove(quest);
                        break;
                    default:
                        break;
                }
                m_DicAllQuest.Remove(id);
            }
        }
        #endregion

        #region 消息处理

        /// <summary>
        /// 推送任务列表
        /// </summary>
        private void PushMsgQuestListHandle(GameMsg_S2C_GetQuestListRes msg)
        {
            if (msg != null)
            {
                // Each quest in the full list goes through CheckQuest; only after that are the day
                // and month info objects replaced with the ones in the message.
                for (int i = 0, imax = msg.m_listQuest.Count; i < imax; i++)
                {
                    CheckQuest(msg.m_listQuest[i]);
                }
                currQuestDayInfo = msg.m_questDayInfo;
                questMonthInfo = msg.m_rMonthInfo;
                // The stored random and couple red-point flags are switched off once the matching
                // list holds quests.
                if (ClientSetting.Singleton.IsShowRandomTaskRedPoint())
                {
                    if (m_randQuestList.Count > 0)
                    {
                        ClientSetting.Singleton.SetIsShowRandomTaskRedPoint(false);
                    }
                }

                if (ClientSetting.Singleton.IsShowCoupleQuestRedPoint())
                {
                    if (CoupleQuestList.Count > 0)
                    {
                        ClientSetting.Singleton.SetIsShowCoupleQuestRedPoint(false);
                    }
                }
            }

            // Runs even when msg is null. It records every currently Completed active quest as
            // already tipped, so a full list push never opens tip windows.
            SetDayTaskData();

            // Broadcast unconditionally so open windows redraw after any list push.
            Messenger.Broadcast("RefreshTaskInfo");
        }

        /// <summary>
        /// 推送任务日志
        /// </summary>
        private void PushMsgUpdateQuestDayHandle(GameMsg_S2C_UpdateQuestDayRes msg)
        {
            if (msg != null)
            {
                // Only the day info object is replaced; quests and lists are untouched.
                currQuestDayInfo = msg.m_nDayInfo;
            }
            Messenger.Broadcast("RefreshTaskInfo");
        }

        /// <summary>
        /// 推送单条任务数据
        /// </summary>
        private void PushMsgUpdateQuestResHandle(GameMsg_S2C_UpdateQuestRes msg)
        {
            // Single-quest pushes reuse CheckQuest. A known id is updated in place, and a new id
            // is put into lists just as at login.
            if (msg != null)
            {
                if (msg.m_listQuest != null)
                {
                    for (int i = 0, imax = msg.m_listQuest.Count; i < imax; i++)
                    {
                        CheckQuest(msg.m_listQuest[i]);
                    }

                    // When the carnival is open and Lua is enabled, calls RefreshSevenQuest on the
                    // Lua carnival window's table, provided both the table and the function exist.
                    if(ClientActivity.Singleton.CarnivalOpen && GameDefine.IsOpenLua)
                    {
                        LuaTable luaWnd = XLuaManager.Singleton.GetLuaTable("UI_Activity_CarnivalWnd");
                        if(luaWnd != null)
                        {
                            Action method = luaWnd.Get<Action>("RefreshSevenQuest");
                            if (method != null)
                            {
                                method();
                            }
                        }
                    }
                }
            }
            // Unlike the full-list push, this path opens a tip window for each active quest newly
            // seen as Completed.
            CheckIsTaskHaveDone();
            Messenger.Broadcast("RefreshTaskInfo");
            // Builds 05:00 of the current server day and compares the current time with it before
            // asking ClientDanceCompany for dance company war info.
            DateTime currentTime = ClientPlayer.Singleton.CurDtServerTime;
            DateTime refreshTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, 5, 0, 0);

            TimeSpan timepan = currentTime - refreshTime;
            if (timepan.Minutes < 30 || (refreshTime - currentTime).Minutes < 30)
            {
                ClientDanceCompany.Singleton.GetDCWInfo();
            }            
        }

        /// <summary>
        /// 发送消息 提交任务
        /// </summary>
        public void SendMsgSubmitQuest(uint id)
        {
            GameMsg_C2S_SubmitQuest req = new GameMsg_C2S_SubmitQuest();
            req.m_nQuestID = id;
            // Local state is left alone until SendMsgSubmitQuestRes receives the response.
            ClientHandle.SendMsgSubmitQuest(req, SendMsgSubmitQuestRes);
        }

        /// <summary>
        /// 收到消息 提交任务
        /// </summary>
        private void SendMsgSubmitQuestRes(GameMsg_S2C_SubmitQuestRes msg)
        {
            if (msg != null)
            {
                // A quest named in the response is marked HasReward locally, and
                // TaskChangeEvent(false) lets listeners recount red points. SubmitQuestRes is
                // broadcast even when msg is null.
                var questData = GetQuestInfoById(msg.m_nQuestID);
                if (questData != null)
                {
                    questData.EState = eQuestState.eQuestState_HasReward;
                    TaskChangeEvent?.Invoke(false);
                }
            }
            Messenger<GameMsg_S2C_SubmitQuestRes>.Broadcast("SubmitQuestRes", msg);
        }

        /// <summary>
        /// 发送消息 提交随机任务
        /// </summary>
        public void SendMsgRandQuest()
        {
            GameMsg_C2S_RandQuest req = new GameMsg_C2S_RandQuest();
            ClientHandle.SendMsgRandQuest(req, SendMsgRandQuestRes);
        }

        /// <summary>
        /// 收到消息 提交随机任务
        /// </summary>
        private void SendMsgRandQuestRes(GameMsg_S2C_RandQuestRes msg)
        {
            // On success the free counter goes down and the taken counter goes up, which moves
            // ResetRandQuestCostDemCount on to the next price. After the decrement, any free count
            // at or below zero is set to zero.
            if (msg.m_nMsgCode == 0 && CurrQuestDayInfo != null)
            {
                CurrQuestDayInfo.m_nFreeNum--;
                if (CurrQuestDayInfo.m_nFreeNum <= 0)
                {
                    CurrQuestDayInfo.m_nFreeNum = 0;
                }

                CurrQuestDayInfo.m_nRandNum++;
            }
            Messenger<GameMsg_S2C_RandQuestRes>.Broadcast("RandQuestRes", msg);
        }

        /// <summary>
        /// 发送消息 删除随机任务
        /// </summary>
        public void SendMsgDeleteRandQuest(uint id)
        {
            GameMsg_C2S_DeleteRandQuest req = new GameMsg_C2S_DeleteRandQuest();
            req.m_nQuestID = id;
            ClientHandle.SendMsgDeleteRandQuest(req, DeleteRandQuestRes);
        }

        /// <summary>
        /// 收到消息 删除随机任务
        /// </summary>
        private void DeleteRandQuestRes(GameMsg_S2C_DeleteRandQuestRes msg)
        {
            if (msg != null && msg.m_nMsgCode == 0)
            {
                // Only a successful response removes the quest. RemoveQuestById takes it out of
                // both m_randQuestList and the dictionary.
                RemoveQuestById(msg.m_nQuestID);
            }
            Messenger<GameMsg_S2C_DeleteRandQuestRes>.Broadcast("DeleteRandomTaskRes", msg);
        }

        /// <summary>
        /// 发送消息 领取宝箱
        /// </summary>
        public void SendMsgGetQuestReward(uint val)
        {
            GameMsg_C2S_GetQuestReward req = new GameMsg_C2S_GetQuestReward();
            // The box is named by its activeness threshold; on success the response's score is
            // what gets recorded.
            req.m_nActivenessScore = val;
            ClientHandle.SendMsgGetQuestReward(req, GetQuestRewardRes);
        }

        /// <summary>
        /// 收到消息 领取宝箱
        /// </summary>
        private void GetQuestRewardRes(GameMsg_S2C_GetQuestRewardRes msg)
        {
            if (msg != null)
            {
                if (msg.m_nMsgCode == 0)
                {
                    AddActiveBoxRecord(msg.m_nActivenessScore);
                }
            }
            // TaskChangeEvent(false) and the broadcast also fire on failure, so listeners need to
            // read the message's code themselves.
            TaskChangeEvent?.Invoke(false);
            Messenger<GameMsg_S2C_GetQuestRewardRes>.Broadcast("GetActiveBoxRewardRes", msg);
        }
        /// <summary>
        /// 发送一键批量提交任务
        /// </summary>
        /// <param name="questIds"></param>
        public void SendMsgBatchSubmitQuest(List<uint> questIds)
        {
            // Shows the wait indicator; the response handler hides it before checking the result.
            UIMessageMgr.ShowMsgWait(true);

            GameMsg_C2S_BatchSubmitQuest req = new GameMsg_C2S_BatchSubmitQuest();
            req.m_setQuestID = questIds;
            ClientHandle.SendMsgBatchSubmitQuest(req, SendMsgBatchSubmitQuestRes);
        }

        /// <summary>
        /// 一键批量提交任务返回
        /// </summary>
        /// <param name="msg"></param>
        private void SendMsgBatchSubmitQuestRes(GameMsg_S2C_BatchSubmitQuestRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);

            // On success, each id the server returned is marked HasReward, not the ids that were
            // sent, and ids unknown locally are skipped. On failure the localized text for the
            // result code is shown.
            if (msg.m_nMsgCode == 0)
            {
                foreach (var id in msg.m_setQuestID)
                {
                    var questData = GetQuestInfoById(id);
                    if (questData != null)
                    {
                        questData.EState = eQuestState.eQuestState_HasReward;
                    }
                }

                TaskChangeEvent?.Invoke(false);

                BatchSubmitQuestRes?.Invoke(msg.m_setQuestID);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }
        }
        #endregion

        #region 检查任务类型
        /// <summary>
        /// 是否有奖励可以领取
        /// </summary>
        public bool HasRewardsToReceive_MainTask()
        {
            // True when any MainList entry, or any quest at that entry's level, is Completed; each
            // entry is checked through HadKeyResPoint.
            var configList = Config_t_quest.Singleton.MainList;
            for (int i = 0, imax = configList.Count; i < imax; i++)
            {
                if (HadKeyResPoint(configList[i].f_TaskId))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 检查任务是否存在
        /// </summary>
        /// <param name="quest"></param>
        private void CheckQuest(QuestDataInfo quest)
        {
            bool isNewQuest = false;
            // New ids are built with ClientQuestData.CreateQuest. If that returns null, nothing is
            // stored and no list changes. Known ids are only updated in place, so a quest's list
            // membership is fixed when it first arrives.
            if (!m_DicAllQuest.ContainsKey(quest.m_nQuestID))
            {
                isNewQuest = true;
                ClientQuestData newData = ClientQuestData.CreateQuest(quest);
                if (newData != null)
                {
                    m_DicAllQuest.Add(quest.m_nQuestID, newData);

                    TaskChangeEvent?.Invoke(true); //加载时，每加载一个任务检测一下任务是否可接，该事件可能产生二义性
                }
            }
            else
            {
                isNewQuest = false;
                m_DicAllQuest[quest.m_nQuestID].UpdateData(quest);   
            }

            ClientQuestData data = null;
            m_DicAllQuest.TryGetValue(quest.m_nQuestID, out data);
            // Only newly created quests are put into category lists. The lookup yields null when
            // CreateQuest returned null.
            if (data != null && isNewQuest)
            {
                // Each type goes into at most one dedicated list, except activity quests, which
                // can join several. BranchQuest and MainQuest have empty branches and live only in
                // the dictionary.
                if (data.EQuestType == eQuestType.ActiveQuest)
                {
                    m_activeQuestList.Add(data);
                }
                else if (data.EQuestType == eQuestType.ActivityQuest)    //活动任务
                {
                    // An activity quest without config stays in the dictionary but enters no list,
                    // and the method returns before the second TaskChangeEvent.
                    if (data.ActivityQuestConfig == null)
                        return;
                    m_ActivityQuestList.Add(data);
                    // The ActivityId checks are independent. For example, an id 45 quest of Type 1
                    // lands in m_ActivityQuestList, m_starLightQuestList, m_starLightDayQuest and
                    // m_openQuestList.
                    if (data.ActivityQuestConfig.f_ActivityId == 45)
                    {
                        m_starLightQuestList.Add(data);
                    }
                    if (data.ActivityQuestConfig.f_ActivityId == 45 && data.ActivityQuestConfig.f_Type == 1)
                    {
                        m_starLightDayQuest.Add(data);
                        m_openQuestList.Add(data);
                    }
                    if (data.ActivityQuestConfig.f_ActivityId == 45 && data.ActivityQuestConfig.f_Type == 2)
                    {
                        // A Type 2 quest with ActivityId 45 joins the open list only if its weekly
                        // config reports UnLock at the saved server time when it first arrives;
                        // later updates do not check again.
                        Item_t_activity_Activeweeklytask cfg = Config_t_activity_Activeweeklytask.Singleton.GetConfig(data.QuestID);
                        if (cfg != null && cfg.IsOpen(ClientPlayer.Singleton.SavedServerTime) == Item_t_activity_Activeweeklytask.OpenType.UnLock)
                        {
                            m_openQuestList.Add(data);
                        }
                    }
                    if (data.ActivityQuestConfig != null && data.ActivityQuestConfig.f_ActivityId == 44)
                    {
                        m_sevenDaysActivityQuestList.Add(data);
                    }
                }
                else if (data.EQuestType == eQuestType.BranchQuest)
                {
                }
                else if (data.EQuestType == eQuestType.CoupleQuest)
                {
                    m_coupleQuestList.Add(data);
                }
                else if (data.EQuestType == eQuestType.MainQuest)
                {

                }
                else if (data.EQuestType == eQuestType.RandQuest)
                {
                    m_randQuestList.Add(data);
                }
                else if (data.EQuestType == eQuestType.FamilyQuest)
                {
                    m_familyQuest.Add(data);
                }
                else if (data.EQuestType == eQuestType.FishQuest)
                {
                    m_fishQuest.Add(data);
                }
                else if (data.EQuestType == eQuestType.Courtyard_LevelQuest)
                {
                    m_courtyardLevelQuest.Add(data);
                }
                else if (data.EQuestType == eQuestType.Courtyard_DailyQuest)
                {
                    m_courtyardDailyQuest.Add(data);
                }
                else if (data.EQuestType == eQuestType.SpiritCollect)
                {
                    m_spiritCollectQuest.Add(data);
                }
                else if (data.EQuestType == eQuestType.SpiritGrowth)
                {
                    m_spiritGrowthQuest.Add(data);
                }
                else if (data.EQuestType == eQuestType.SpiritMainQuest)
                {
                    m_spiritMainQuest.Add(data);
                }
                else if (data.EQuestType == eQuestType.MasterQuest)
                {
                    m_masterQuest.Add(data);
                }else if(data.EQuestType== eQuestType.MasterHonourQuest)
                {
                    m_masterHonourQuest.Add(data);
                }
                else if (data.EQuestType == eQuestType.DanceCompanyWarDayQuest_perform)
                {
                    m_DanceCompanyWarDayQuest_Perform.Add(data);
                }
                else if (data.EQuestType == eQuestType.DanceCompanyWarDayQuest_support)
                {
                    m_DanceCompanyWarDayQuest_Support.Add(data);
                }

                // A new quest gets a second notification here, after it has been put into its
                // list, so a listener running now finds it there.
                TaskChangeEvent?.Invoke(true);
            }
        }

        /// <summary>
        /// 检查是否有任务完成
        /// </summary>
        private void CheckIsTaskHaveDone()
        {
            // Opens one tip window for each active quest that is Completed and not yet recorded,
            // then records its id so the same quest never pops up twice.
            if (m_TaskTipQuest == null)
                return;
            for (int i = 0; i < m_activeQuestList.Count; i++)
            {
                if (m_activeQuestList[i].EState == eQuestState.eQuestState_Completed && !m_TaskTipQuest.Contains(m_activeQuestList[i].QuestID))
                {
                    UI_TaskTipWnd.CreateTaskTipWnd(m_activeQuestList[i]);
                    m_TaskTipQuest.Add(m_activeQuestList[i].QuestID);
                }
            }
        }

        /// <summary>
        /// 检查是否有任务完成，此方法为了检测离线时触发登陆检测信息
        /// </summary>
        private void SetDayTaskData()
        {
            // Runs the same scan as CheckIsTaskHaveDone but records the ids without creating
            // windows.
            for (int i = 0; i < m_activeQuestList.Count; i++)
            {
                if (m_activeQuestList[i].EState == eQuestState.eQuestState_Completed && !m_TaskTipQuest.Contains(m_activeQuestList[i].QuestID))
                {
                    m_TaskTipQuest.Add(m_activeQuestList[i].QuestID);
                }
            }
        }

        /// <summary>
        /// 日常任务
        /// </summary>
        public bool HasRewardsToReceive_ActiveTask()
        {
            // A claimable activeness box shows the daily point at any level; Completed active
            // quests count only at or above ActiveQuestMinLevel.
            if (HadActiveBoxReward())
            {
                return true;
            }

            if (ClientPlayer.Singleton.RoleInfo.Level >= Config_t_quest.Singleton.ActiveQuestMinLevel)
            {
                for (int i = 0, imax = m_activeQuestList.Count; i < imax; i++)
                {
                    if (m_activeQuestList[i].EState == eQuestState.eQuestState_Completed)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 随机任务
        /// </summary>
        public bool HasRewardsToReceive_RandomTask()
        {
            // Random quests count only at or above RandQuestMinLevel.
            if (ClientPlayer.Singleton.RoleInfo.Level >= Config_t_quest.Singleton.RandQuestMinLevel)
            {
                var list = m_randQuestList;
                for (int i = 0, imax = list.Count; i < imax; i++)
                {
                    if (list[i].EState == eQuestState.eQuestState_Completed)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 情侣任务
        /// </summary>
        public bool HasRewardsToReceive_CoupleTask()
        {
            // Needs the couple-quest switch open and the player married; then any Completed couple
            // quest shows the point.
            if (ClientPlayer.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_CoupleQuest))
            {
                if (ClientCouple.Singleton.IsMarried)
                {
                    for (int i = 0, imax = m_coupleQuestList.Count; i < imax; i++)
                    {
                        if (m_coupleQuestList[i].EState == eQuestState.eQuestState_Completed)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 家族任务
        /// </summary>
        public bool HasRewardsToReceive_FamilyTask()
        {
            if (ClientPlayer.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_CoupleQuest))
            {
                for (int i = 0, imax = m_familyQuest.Count; i < imax; i++)
                {
                    if (m_familyQuest[i].EState == eQuestState.eQuestState_Completed)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 七天活动任务
        /// </summary>
        public bool HasRewardsToReceive_ActivityTask()
        {
            // The seven-day list is filled only from ActivityId 44 quests.
            for (int i = 0, imax = m_sevenDaysActivityQuestList.Count; i < imax; i++)
            {
                if (m_sevenDaysActivityQuestList[i].EState == eQuestState.eQuestState_Completed)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// No response callback is registered. The action enum is narrowed to a byte for the
        /// message.
        /// </summary>
        public void SendMsgGetQuestAction(EQuestAction action, uint value = 0)
        {
            GameMsg_C2S_QuestAction request = new GameMsg_C2S_QuestAction();
            request.m_nQuestAction = (byte)action;
            request.m_nValue = value;
            ClientHandle.SendMsgGetQuestAction(request);
        }
        #endregion

        #region 关键任务和当前任务

        /// <summary>
        /// 是否存在已完成但是未领取奖励的任务
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool HadKeyResPoint(uint id)
        {
            // True when the quest itself or any quest in its level config list is Completed. A
            // null level list is allowed, and rows whose quests have not been pushed are skipped.
            var questData = GetQuestInfoById(id);
            if (questData != null && questData.EState == eQuestState.eQuestState_Completed)
            {
                return true;
            }

            var configList = Config_t_quest.Singleton.GetLevelConfigListById(id);
            if (configList != null)
            {
                for (int i = 0, imax = configList.Count; i < imax; i++)
                {
                    questData = GetQuestInfoById(configList[i].f_TaskId);
                    if (questData != null && questData.EState == eQuestState.eQuestState_Completed)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 根据等级显示正在进行的关键任务
        /// </summary>
        public bool HadKeyTasking(uint id)
        {
            // Uses the same search as HadKeyResPoint, but looks for the Accepted state instead of
            // Completed.
            var questData = GetQuestInfoById(id);
            if (questData != null && questData.EState == eQuestState.eQuestState_Accepted)
            {
                return true;
            }

            var configList = Config_t_quest.Singleton.GetLevelConfigListById(id);
            if (configList != null)
            {
                for (int i = 0, imax = configList.Count; i < imax; i++)
                {
                    questData = GetQuestInfoById(configList[i].f_TaskId);
                    if (questData != null && questData.EState == eQuestState.eQuestState_Accepted)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region 情侣任务

        /// <summary>
        /// 获取情侣任务数据
        /// </summary>
        public List<ClientQuestData> CoupleQuestList
        {
            get
            {
                return m_coupleQuestList;
            }
        }

        /// <summary>
        /// 清空情侣任务
        /// </summary>
        public void ClearCoupleQuestDatas()
        {
            // The ids are removed from the dictionary too, so the next push adds these couple
            // quests as new. Only that path puts them back into m_coupleQuestList.
            for (int i = m_coupleQuestList.Count - 1; i >= 0; i--)
            {
                if (m_DicAllQuest.ContainsKey(m_coupleQuestList[i].QuestID))
                {
                    m_DicAllQuest.Remove(m_coupleQuestList[i].QuestID);
                }
            }
            m_coupleQuestList.Clear();
        }

        /// <summary>
        /// 随机发布情侣任务
        /// </summary>
        public void SendMsgRandomCoupleQuest()
        {
            GameMsg_C2S_RandCoupleQuest req = new GameMsg_C2S_RandCoupleQuest();
            ClientHandle.SendMsgRandomCoupleQuest(req, RandomCoupleQuestRes);
        }

        /// <summary>
        /// 收到消息 - 随机生成情侣任务
        /// </summary>
        /// <param name="res"></param>
        private void RandomCoupleQuestRes(GameMsg_S2C_RandCoupleQuestRes res)
        {
            // No local state changes here; the response is only rebroadcast as
            // RandomCoupleQuestRes.
            Messenger<GameMsg_S2C_RandCoupleQuestRes>.Broadcast("RandomCoupleQuestRes", res);
        }

        /// <summary>
        /// 发送刷新情侣任务消息
        /// </summary>
        public void SendMsgRefreshCoupleQuest(GameMsg_C2S_RefreshCoupleQuest msg)
        {
            // Only one refresh is tracked; a second call before the first response overwrites the
            // stored id.
            currRefreshCoupleQuestId = msg.m_nQuestID;
            ClientHandle.SendMsgRefreshCoupleQuest(msg, RefreshCoupleQuestRes);
        }

        /// <summary>
        /// 收到消息 - 刷新情侣任务
        /// </summary>
        /// <param name="res"></param>
        private void RefreshCoupleQuestRes(GameMsg_S2C_RefreshCoupleQuestRes res)
        {
            // On success the stored quest is removed and the id reset to 0, so a repeated response
            // removes nothing more.
            if (res.m_nMsgCode == 0 && currRefreshCoupleQuestId != 0)
            {
                RemoveQuestById(currRefreshCoupleQuestId);
                currRefreshCoupleQuestId = 0;
            }
            Messenger<GameMsg_S2C_RefreshCoupleQuestRes>.Broadcast("RefreshCoupleQuestRes", res);
        }
        #endregion

        #region  百宝袋任务

        /// <summary>
        /// 发送百宝袋任务提交
        /// </summary>
        /// <param name="questId"></param>
        public void SendMsgSuitQuest(uint questId)
        {
            GameMsg_C2S_SubmitQuestSuit req = new GameMsg_C2S_SubmitQuestSuit();
            req.m_nID = questId;
            ClientHandle.SendMsgSuitQuest(req, SubmitSuitQuestRes);
        }

        /// <summary>
        /// 任务提交回调
        /// </summary>
        private void SubmitSuitQuestRes(GameMsg_S2C_SubmitQuestSuitRes res)
        {
            //前段缓存此任务状态为已领取
            if (res.m_nMsgCode == 0)
            {
                // Finds the suit by the response id and marks each quest id in its '|'-separated
                // group as HasReward, skipping ids not in the dictionary. The broadcast happens
                // only on success.
                Item_t_gain_quest_obtain_suit config = System.Linq.Enumerable.FirstOrDefault(Config_t_gain_quest_obtain_suit.Singleton.Array, x => x.f_Id == res.m_ID);
                string[] rid = config.f_QuestGroup.Split('|');
                for (int i = 0; i < rid.Length; i++)
                {
                    ClientQuestData questData = GetQuestInfoById(uint.Parse(rid[i]));
                    if (questData != null)
                        questData.EState = eQuestState.eQuestState_HasReward;
                }
                Messenger<GameMsg_S2C_SubmitQuestSuitRes>.Broadcast("SubmitSuitQuestRes", res);
            }
            else
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }

        /// <summary>
        /// 百宝袋奖励检测
        /// </summary>
        public void SendMsgGetRewardQuestID()
        {
            GameMsg_C2S_GetQuestSuitInfo req = new GameMsg_C2S_GetQuestSuitInfo();
            ClientHandle.SendMsgGetRewardQuestID(req, GetHasRewardQuestId);
        }

        private void GetHasRewardQuestId(GameMsg_S2C_GetQuestSuitInfoRes res)
        {
            if (res.m_nMsgCode == 0)
            {
                // Passes the server's suit info to listeners, then TaskChangeEvent(false) lets red
                // points be recomputed.
                Messenger<GameMsg_S2C_GetQuestSuitInfoRes>.Broadcast("GetAllHasRewardQuestId", res);
                TaskChangeEvent?.Invoke(false);
            }
            else
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
        }
        #endregion

        #region 百宝袋采集
        /// <summary>
        /// listQ is a scratch map from suit id to its quest ids, rebuilt on each GainQuestSuitID
        /// call; gainQuestSuitIDResult holds the last suit id chosen.
        /// </summary>
        private Dictionary<uint, List<uint>> listQ;
        uint gainQuestSuitIDResult = 0;


        /// <summary>
        /// 通过列表内任务确定套装优于百宝袋界面打开选中id
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public uint GainQuestSuitID(List<Item_t_gain_quest_obtain_suit> list)
        {
            if (listQ != null)
                listQ.Clear();
            // Add throws if two entries in the list share the same f_Id.
            listQ = new Dictionary<uint, List<uint>>();
            for (int i = 0; i < list.Count; i++)
                listQ.Add(list[i].f_Id, list[i].ListQuests);
            //未完成
            foreach (var item in listQ)
            {
                // First choice: the first suit, in the dictionary's enumeration order, that has a
                // pushed quest that is neither Completed nor HasReward. Quests not yet pushed do
                // not count.
                for (int i = 0; i < item.Value.Count; i++)
                {
                    ClientQuestData questData = GetQuestInfoById(item.Value[i]);
                    if (questData != null && questData.EState != eQuestState.eQuestState_Completed && questData.EState != eQuestState.eQuestState_HasReward)
                    {
                        gainQuestSuitIDResult = item.Key;
                        return gainQuestSuitIDResult;
                    }
                }
            }
            //可领取
            foreach (var item in listQ)
            {
                // Second choice: the first suit with a Completed quest still waiting for its
                // reward.
                foreach (uint value in item.Value)
                {
                    ClientQuestData questData = GetQuestInfoById(value);
                    if (questData != null && questData.EState == eQuestState.eQuestState_Completed)
                    {
                        gainQuestSuitIDResult = item.Key;
                        return gainQuestSuitIDResult;
                    }
                }
            }
            // Otherwise the first key. An empty input list leaves listQ empty, and indexing it
            // throws.
            return listQ.Keys.ToList<uint>()[0];
        }

        /// <summary>
        /// Scratch map from a row position in the big-group list to all quest ids of every suit
        /// sharing that row's f_SuitGroup.
        /// </summary>
        private Dictionary<int, List<uint>> w = new Dictionary<int, List<uint>>();

        /// <summary>
        /// 调整大组大类关于任务状态（颜色反馈）
        /// 说明：例套装-----如果存在未完成的任务优先弹出红色未完成，如果没有X任务，则弹出蓝色可领取。
        /// </summary>
        public int GainBigGroupIndex(List<Item_t_gain_quest_obtain> list)
        {
            if (w != null)
                w.Clear();
            w = new Dictionary<int, List<uint>>();
            {
                for (int i = 0; i < list.Count; i++)
                {
                    uint clothGroupID = list[i].f_SuitGroup;//组
                    // Gathers quests from every suit in the row's group. For example, rows for
                    // groups 7 and 9 give w[0] the quests of all group 7 suits and w[1] those of
                    // all group 9 suits.
                    var config = Config_t_gain_quest_obtain_suit.Singleton.Array.Where(c => c.f_SuitGroup == clothGroupID);
                    List<uint> listq = new List<uint>();
                    foreach (Item_t_gain_quest_obtain_suit c in config)
                    {
                        foreach (uint q in c.ListQuests)
                        {
                            listq.Add(q);
                        }
                    }
                    w[i] = listq;
                }
                //未完成
                foreach (var dic in w)
                {
                    // Uses the same priority as GainQuestSuitID but returns a row position:
                    // unfinished first, then claimable, otherwise 0, which is also the first row's
                    // index.
                    for (int i = 0; i < dic.Value.Count; i++)
                    {
                        var questData = GetQuestInfoById(dic.Value[i]);
                        if (questData != null && questData.EState != eQuestState.eQuestState_Completed && questData.EState != eQuestState.eQuestState_HasReward)
                        {
                            return dic.Key;
                        }
                    }
                }
                //可领取
                foreach (var item in w)
                {
                    foreach (uint value in item.Value)
                    {
                        ClientQuestData questData = GetQuestInfoById(value);
                        if (questData != null && questData.EState == eQuestState.eQuestState_Completed)
                        {
                            return item.Key;
                        }
                    }
                }
                return 0;
            }
        }

        private Dictionary<int, List<uint>> kList = new Dictionary<int, List<uint>>();

        /// <summary>
        /// 通过组名确定大组下的index
        /// </summary>
        /// <param name="listConfig"></param>
        /// <returns></returns>
        public int FromClothGroupFindIndex(List<Item_t_gain_quest_obtain_suit> listConfig)
        {
            if (kList != null)
                kList.Clear();
            // Keys are positions in listConfig, so the result can be used directly as an index
            // into that list.
            kList = new Dictionary<int, List<uint>>();
            for (int i = 0; i < listConfig.Count; i++)
                kList.Add(i, listConfig[i].ListQuests);
            //未完成
            foreach (var item in kList)
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    // Unfinished quests win over claimable ones; 0 is returned when neither kind
                    // exists.
                    ClientQuestData questData = GetQuestInfoById(item.Value[i]);
                    if (questData != null && questData.EState != eQuestState.eQuestState_Completed && questData.EState != eQuestState.eQuestState_HasReward)
                    {
                        return item.Key;
                    }
                }
            }
            //可领取
            foreach (var item in kList)
            {
                foreach (uint value in item.Value)
                {
                    ClientQuestData questData = GetQuestInfoById(value);
                    if (questData != null && questData.EState == eQuestState.eQuestState_Completed)
                    {
                        return item.Key;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// 检查百宝袋奖励是否有领取
        /// </summary>
        public bool IsGainTaskRedPointShow()
        {
            bool isShow = false;
            var config = Config_t_gain_quest_obtain_suit.Singleton.Array;

            // A suit qualifies only when every quest it lists has been pushed and is Completed;
            // one missing quest, or one in another state, rules it out. A suit with an empty quest
            // list qualifies, since nothing fails the check.
            foreach (var temp in config)
            {
                bool isFlag = true;
                foreach (var tempQues in temp.ListQuests)
                {
                    var ques = GetQuestInfoById(tempQues);
                    if (ques == null || ques.EState != eQuestState.eQuestState_Completed)
                    {
                        isFlag = false;
                        break;
                    }
                }

                if (isFlag)
                {
                    isShow = true;
                    break;
                }
            }

            return isShow;
        }

        /// <summary>
        /// 百宝袋任务是否已完成
        /// </summary>
        /// <returns></returns>
        public bool IsGainTaskAllDone()
        {
            // False as soon as any pushed suit quest is not HasReward. Quests missing from the
            // dictionary are ignored, so with no suit quests pushed the result is true.
            foreach (Item_t_gain_quest_obtain_suit temp in Config_t_gain_quest_obtain_suit.Singleton.Array)
            {
                foreach (uint tempQues in temp.ListQuests)
                {
                    var ques = GetQuestInfoById(tempQues);
                    if (ques != null && ques.EState != eQuestState.eQuestState_HasReward)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion
        #region 七日活动任务

        /// <summary>
        /// 七日活动任务
        /// </summary>
        public List<ClientQuestData> SevenDaysActivityQuestList
        {
            get
            {
                return m_sevenDaysActivityQuestList;
            }
        }
        #endregion

        #region  星光丛林

        public List<ClientQuestData> StarLightQuestList
        {
            get
            {
                return m_starLightQuestList;
            }
        }

        public List<ClientQuestData> StarLightDayQuestList
        {
            get
            {
                return m_starLightDayQuest;
            }
        }

        /// <summary>
        /// 对星光丛林每日任务列表 进行状态排序
        /// </summary>
        /// <param name="list"></param>
        public void SortByStarLightQuest(ref List<ClientQuestData> list)
        {
            // Sorts the star-light day list held by this class, using the same ordering as
            // SortByActiveQuest.
            m_starLightDayQuest.Sort((a, b) =>
            {
                if (a.EState == b.EState)
                {
                    return a.QuestID.CompareTo(b.QuestID);
                }
                else
                {
                    if (a.EState == eQuestState.eQuestState_HasReward || b.EState == eQuestState.eQuestState_HasReward)
                    {
                        return a.EState.CompareTo(b.EState);
                    }
                    else if (a.EState == eQuestState.eQuestState_Completed || b.EState == eQuestState.eQuestState_Completed)
                    {
                        return -a.EState.CompareTo(b.EState);
                    }
                    else return 0;
                }
            }); ;
        }

        public List<ClientQuestData> OpenQuestList
        {
            get
            {
                return m_openQuestList;
            }
        }

        /// <summary>
        /// 星光丛林任务
        /// </summary>
        public bool HasRewardsToReceive_StarLightTask()
        {
            // Only the open list is scanned, so Type 2 quests that were locked when they arrived
            // never raise this point.
            for (int i = 0, imax = OpenQuestList.Count; i < imax; i++)
            {
                if (m_openQuestList[i].EState == eQuestState.eQuestState_Completed)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region 月度任务

        /// <summary>
        /// 当前活动力
        /// </summary>
        public uint activeLevel
        {
            get
            {
                // 0 until a month info object has been received.
                if (questMonthInfo == null)
                {
                    return 0;
                }
                return questMonthInfo.m_nActiveness;
            }
        }

        /// <summary>
        /// 是否存在并且激活了等级礼包
        /// </summary>
        /// <returns></returns>
        public bool IsBuyActiveness()
        {
            // These three read questMonthInfo directly and need it non-null, which holds only
            // after a quest-list push, a month push or a month info response.
            return questMonthInfo.m_BuyActiveness;
        }

        /// <summary>
        /// 是否激活黄金通行证
        /// </summary>
        /// <returns></returns>
        public bool isGoldenRewardActive()
        {
            return questMonthInfo.m_bGoldCard;
        }

        /// <summary>
        /// 是否激活双倍奖励
        /// </summary>
        /// <returns></returns>
        public bool isDoubleCardRewardActive()
        {
            return questMonthInfo.m_bDoubleCard;
        }

        /// <summary>
        /// 获得当前的所属的月度任务id
        /// </summary>
        /// <returns></returns>
        public uint? GetMonthlyTaskActivityID()
        {
            // Picks the first monthly config row whose begin and end dates, parsed with
            // Convert.ToDateTime, strictly enclose server time; returns null outside every period.
            DateTime currentTime = ClientPlayer.Singleton.CurDtServerTime;

            var currentData = Config_t_quest_monthly_config.Singleton.Array.FirstOrDefault(x =>
                      currentTime > Convert.ToDateTime(x.f_BeginDate) && currentTime < Convert.ToDateTime(x.f_EndDate));

            if (currentData == null)
                return null;

            return currentData.f_ActivityNum;
        }
        #region 获取当前月度任务信息

        private List<Item_t_quest_monthly> monthlyTaskConfigInfoCache;
        private uint? monthlyTaskActivityIDCache;
        public List<Item_t_quest_monthly> GetCurrentMonthlyTaskConfigInfo()
        {
            // Rebuilds the stage-ordered list only when the activity id changes. With no active
            // period and an empty cache, both ids are null, so null is returned.
            var currentID = GetMonthlyTaskActivityID();
            if (monthlyTaskActivityIDCache != currentID)
            {
                monthlyTaskActivityIDCache = currentID;
                monthlyTaskConfigInfoCache = Config_t_quest_monthly.Singleton.Array.Where(s => s.f_ActivityNum == currentID).OrderBy(s => s.f_ActivityStage).ToList();
            }
            return monthlyTaskConfigInfoCache;
        }
        #endregion

        #region 获取月度任务设置信息
        List<Item_t_quest_monthly_config> monthlyTaskSettingConfigInfoCache;
        uint? monthlyTaskSettingIDCache;
        /// <summary>
        /// 月度任务配置数据
        /// </summary>
        /// <returns></returns>
        public List<Item_t_quest_monthly_config> GetCurrentMonthlyTaskSettingConfigInfo()
        {
            // Uses the same id-keyed cache as the stage list, here holding every config row of the
            // current activity.
            var currentID = GetMonthlyTaskActivityID();
            if (monthlyTaskSettingIDCache != currentID)
            {
                monthlyTaskSettingIDCache = currentID;
                monthlyTaskSettingConfigInfoCache = Config_t_quest_monthly_config.Singleton.Array.Where(s => s.f_ActivityNum == currentID).ToList();
            }
            return monthlyTaskSettingConfigInfoCache;
        }
        #endregion

        /// <summary>
        /// 获得可购买的最大活动力数值
        /// </summary>
        public uint GetMaxActiveLevelCanBuy()
        {
            // Needs an active period: outside one, FirstOrDefault yields null and reading the
            // field throws.
            return Config_t_quest_monthly_config.Singleton.Array.FirstOrDefault(x => x.f_ActivityNum == GetMonthlyTaskActivityID()).f_Activitylimit;
        }

        /// <summary>
        /// 每活动力价格
        /// </summary>
        /// <returns></returns>
        public uint GetEachActiveLevelPrice()
        {
            // Same lookup as GetMaxActiveLevelCanBuy, returning the price per activeness point.
            return Config_t_quest_monthly_config.Singleton.Array.FirstOrDefault(x => x.f_ActivityNum == GetMonthlyTaskActivityID()).f_ActivityPrice;
        }

        /// <summary>
        /// 获得程度奖励
        /// </summary>
        /// <returns></returns>
        public List<RewardItemElem> GetCoreRewardNeedShow(uint style)
        {
             var rewardList = new List<RewardItemElem>();
            // Only style 1 yields rewards. Rows whose display flag equals style are taken, and
            // each '|'-separated part of the display string picks a track: 1 common, 2 gold, 3
            // double card. For example, "1|3" adds the row's common and double-card rewards.
            if (ClientPlayer.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy)
            {
                if (style == 1)
                {
                    var tempData = GetCurrentMonthlyTaskConfigInfo().Where(x => x.f_DisplayM == style);
                    foreach (var itemConfig in tempData)
                    {
                        var rewardListM = itemConfig.f_DisplayPartM.Split('|');
                        foreach (var itemId in rewardListM)
                        {
                            // int.Parse throws on a non-numeric part; numbers other than 1, 2 and
                            // 3 add nothing.
                            switch (int.Parse(itemId))
                            {
                                case 1:
                                    var cc = new RewardItemElem(itemConfig.f_RewardM);
                                    rewardList.Add(cc);
                                    break;
                                case 2:
                                    var c2 = new RewardItemElem(itemConfig.f_GoldRewardM);
                                    rewardList.Add(c2);
                                    break;
                                case 3:
                                    var c3 = new RewardItemElem(itemConfig.f_DoubleCardRewardM);
                                    rewardList.Add(c3);
                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Female players filter on f_DisplayWM and take the WM reward strings.
                if (style == 1)
                {
                    var tempData = GetCurrentMonthlyTaskConfigInfo().Where(x => x.f_DisplayWM == style);
                    foreach (var itemConfig in tempData)
                    {
                        var rewardListM = itemConfig.f_DisplayPartM.Split('|');
                        foreach (var itemId in rewardListM)
                        {
                            switch (int.Parse(itemId))
                            {
                                case 1:
                                    var cc = new RewardItemElem(itemConfig.f_RewardWM);
                                    rewardList.Add(cc);
                                    break;
                                case 2:
                                    var c2 = new RewardItemElem(itemConfig.f_GoldRewardWM);
                                    rewardList.Add(c2);
                                    break;
                                case 3:
                                    var c3 = new RewardItemElem(itemConfig.f_DoubleCardRewardWM);
                                    rewardList.Add(c3);
                                    break;
                            }
                        }
                    }
                }
            }

            return rewardList;
        }

        /// <summary>
        /// 从月度任务配置中筛选奖励中的装饰物
        /// </summary>
        /// <param name="originLsit"></param>
        /// <returns></returns>
        public List<ClientItemData> GetEquipListFromRewardList(List<RewardItemElem> originLsit)
        {
            List<ClientItemData> equipList = new List<ClientItemData>();

            foreach (var rewardItem in originLsit)
            {
                // Keeps only rewards whose item id has an equip config entry, building each with
                // the one-argument CreateItem.
                if (Config_t_equip.Singleton.GetConfig(rewardItem.m_nItemID) != null)
                {
                    var itemData = ClientItemData.CreateItem(rewardItem.m_nItemID);
                    equipList.Add(itemData);
                }
            }
            return equipList;
        }

        /// <summary>
        /// 当前是否是活跃值双倍活动
        /// </summary>
        /// <returns></returns>
        public bool IsActivePointActivityOpen()
        {
            // Reads only the first double-point config row; both bounds are inclusive, unlike in
            // GetMonthlyTaskActivityID.
            DateTime currentTime = ClientPlayer.Singleton.CurDtServerTime;
            Item_t_activie_doublepoint activityInfo = Config_t_activie_doublepoint.Singleton.Array[0];
            return Convert.ToDateTime(activityInfo.f_BeginDate) <= currentTime && Convert.ToDateTime(activityInfo.f_EndDate) >= currentTime;
        }

        /// <summary>
        /// 所有奖励都已经领取？
        /// </summary>
        /// <returns></returns>
        public bool IsAllRewardGet()
        {
            // A stage counts as reached when it is at or below activeLevel. A reached stage is
            // unclaimed on a track when it is missing from that track's claimed list and its
            // reward string for the player's sex is non-empty; the gold and double-card tracks
            // count only when that card is owned. For example, activeLevel 30, stages 10, 20 and
            // 40, and common claimed {10}: stage 20 with a common reward makes this false.
            var tempData = GetCurrentMonthlyTaskConfigInfo().Where(x => x.f_ActivityStage <= activeLevel);
            // With no month info nothing is checked, and the result is true.
            if (questMonthInfo != null)
            {
                if (ClientPlayer.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy)
                {
                    var availableCommon = tempData.Where(x => !questMonthInfo.m_listCommon.Contains(x.f_ActivityStage));
                    foreach (var item in availableCommon)
                    {
                        if (item.f_RewardM != "")
                        {

                            return false;
                        }
                    }

                    if (questMonthInfo.m_bGoldCard)
                    {
                        var availableGold = tempData.Where(x => !questMonthInfo.m_listGold.Contains(x.f_ActivityStage));
                        foreach (var item in availableGold)
                        {
                            if (item.f_GoldRewardM != "")
                            {
                                return false;
                            }
                        }
                    }

                    if (questMonthInfo.m_bDoubleCard)
                    {
                        var availableDoubleCard = tempData.Where(x => !questMonthInfo.m_listDoubleCard.Contains(x.f_ActivityStage));
                        foreach (var item in availableDoubleCard)
                        {
                            if (item.f_DoubleCardRewardM != "")
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    var availableCommon = tempData.Where(x => !questMonthInfo.m_listCommon.Contains(x.f_ActivityStage));
                    foreach (var item in availableCommon)
                    {
                        if (item.f_RewardWM != "")
                        {
                            return false;
                        }
                    }

                    if (questMonthInfo.m_bGoldCard)
                    {
                        var availableGold = tempData.Where(x => !questMonthInfo.m_listGold.Contains(x.f_ActivityStage));
                        foreach (var item in availableGold)
                        {
                            if (item.f_GoldRewardWM != "")
                            {
                                return false;
                            }
                        }
                    }

                    if (questMonthInfo.m_bDoubleCard)
                    {
                        var availableDoubleCard = tempData.Where(x => !questMonthInfo.m_listDoubleCard.Contains(x.f_ActivityStage));
                        foreach (var item in availableDoubleCard)
                        {
                            if (item.f_DoubleCardRewardWM != "")
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 月度任务小红点
        /// </summary>
        /// <returns></returns>
        public bool IsMonthlyTaskRedPointShow()
        {
            // Needs month info and an active period. The point then shows when rewards are
            // unclaimed, or when activeness above the buyable cap has reached the first setting
            // row's f_RandomActive; for example, activeness 120, cap 100 and threshold 20 give 20
            // ≥ 20.
            if (questMonthInfo == null)
            {
                return false;
            }

            var id = GetMonthlyTaskActivityID();
            if (!id.HasValue)
                return false;

            //存在未领取的奖励，或者超出可购买上限的活动力达到随机活动力
            return !IsAllRewardGet() || (int)(questMonthInfo.m_nActiveness - GetMaxActiveLevelCanBuy()) >= (long)GetCurrentMonthlyTaskSettingConfigInfo()[0].f_RandomActive;
        }

        /// <summary>
        /// 获取最靠近的可以领取的月度任务次序
        /// </summary>
        /// <returns></returns>
        public int GetFirstCanReceiveRewardIndex()
        {
            // Collects the lowest unclaimed, non-empty stage on each owned track, takes the
            // smallest, and returns its position in the stage-ordered config list. For example,
            // common next at 20 and gold next at 10 give stage 10, which is index 0 when 10 is the
            // first stage. questMonthInfo must be non-null.
            var resultIndex = 0;
            //月度任务中 已经能领取的奖励阶段列表
            List<uint> availableStageList = new List<uint>();
            var tempData = GetCurrentMonthlyTaskConfigInfo().Where(x => x.f_ActivityStage <= activeLevel);
            if (ClientPlayer.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy)
            {
                var availableCommon = tempData.Where(x => !questMonthInfo.m_listCommon.Contains(x.f_ActivityStage)).OrderBy(x => x.f_ActivityStage);
                foreach (var item in availableCommon)
                {
                    if (item.f_RewardM != "")
                    {
                        availableStageList.Add(item.f_ActivityStage);
                        break;
                    }
                }

                if (questMonthInfo.m_bGoldCard)
                {
                    var availableGold = tempData.Where(x => !questMonthInfo.m_listGold.Contains(x.f_ActivityStage)).OrderBy(x => x.f_ActivityStage);
                    foreach (var item in availableGold)
                    {
                        if (item.f_GoldRewardM != "")
                        {
                            availableStageList.Add(item.f_ActivityStage);
                            break;
                        }
                    }
                }

                if (questMonthInfo.m_bDoubleCard)
                {
                    var availableDoubleCard = tempData.Where(x => !questMonthInfo.m_listDoubleCard.Contains(x.f_ActivityStage)).OrderBy(x => x.f_ActivityStage);
                    foreach (var item in availableDoubleCard)
                    {
                        if (item.f_DoubleCardRewardM != "")
                        {
                            availableStageList.Add(item.f_ActivityStage);
                            break;
                        }
                    }
                }
            }
            else
            {
                var availableCommon = tempData.Where(x => !questMonthInfo.m_listCommon.Contains(x.f_ActivityStage)).OrderBy(x => x.f_ActivityStage);
                foreach (var item in availableCommon)
                {
                    if (item.f_RewardWM != "")
                    {
                        availableStageList.Add(item.f_ActivityStage);
                        break;
                    }
                }

                if (questMonthInfo.m_bGoldCard)
                {
                    var availableGold = tempData.Where(x => !questMonthInfo.m_listGold.Contains(x.f_ActivityStage)).OrderBy(x => x.f_ActivityStage);
                    foreach (var item in availableGold)
                    {
                        if (item.f_GoldRewardWM != "")
                        {
                            availableStageList.Add(item.f_ActivityStage);
                            break;
                        }
                    }
                }

                if (questMonthInfo.m_bDoubleCard)
                {
                    var availableDoubleCard = tempData.Where(x => !questMonthInfo.m_listDoubleCard.Contains(x.f_ActivityStage)).OrderBy(x => x.f_ActivityStage);
                    foreach (var item in availableDoubleCard)
                    {
                        if (item.f_DoubleCardRewardWM != "")
                        {
                            availableStageList.Add(item.f_ActivityStage);
                            break;
                        }
                    }
                }
            }

            // 0 when nothing is claimable, which is also the first stage's index.
            if (availableStageList.Count == 0)
            {
                return 0;
            }
            else
            {
                var resultStage = availableStageList.OrderBy(x => x).ToList()[0];
                resultIndex = GetCurrentMonthlyTaskConfigInfo().FindIndex(x => x.f_ActivityStage == resultStage);
            }

            Debug.Log("Stage Index Is " + resultIndex);
            return resultIndex;
        }
        #endregion

        #region 消息
        /// <summary>
        /// 获得当前月度任务信息
        /// </summary>
        public void SendMsgGetMonthlyQuestInfo()
        {
            // The wait indicator shown here is hidden by the response handler before the result is
            // checked.
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_GetMonthQuestInfo req = new GameMsg_C2S_GetMonthQuestInfo();
            ClientHandle.SendMsgGetMonthlyQuestInfo(req, SendMsgGetMonthlyQuestInfoRes);
        }

        /// <summary>
        /// 获得当前月度任务信息返回
        /// </summary>
        /// <param name="res"></param>
        private void SendMsgGetMonthlyQuestInfoRes(GameMsg_S2C_GetMonthQuestInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // On success the month info object is replaced whole; on failure the old one is
                // kept and a tip is shown.
                questMonthInfo = res.m_rMonthInfo;
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        /// <summary>
        /// 物料领取
        /// </summary>
        public void SendMsgGetMonthQuestReward(MonthQuestRewardType type, uint stage)
        {
            GameMsg_C2S_GetMonthQuestReward req = new GameMsg_C2S_GetMonthQuestReward();
            req.m_nType = (byte)type;
            req.m_nStageID = stage;
            ClientHandle.SendMsgGetMonthQuestReward(req, SendMsgGetMonthQuestRewardRes);
        }

        /// <summary>
        /// 物料领取返回
        /// </summary>
        /// <param name="res"></param>
        private void SendMsgGetMonthQuestRewardRes(GameMsg_S2C_GetMonthQuestRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);

            if (res.m_nMsgCode == 0)
            {
                // The type byte selects the claimed list: 1 common, 2 gold, 3 double card. A stage
                // is added only once, even if a response repeats it.
                switch (res.m_nType)
                {
                    case 1:
                        {
                            if (!questMonthInfo.m_listCommon.Contains(res.m_nStageID))
                            {
                                questMonthInfo.m_listCommon.Add(res.m_nStageID);
                            }
                            break;
                        }
                    case 2:
                        {
                            if (!questMonthInfo.m_listGold.Contains(res.m_nStageID))
                            {
                                questMonthInfo.m_listGold.Add(res.m_nStageID);
                            }
                            break;
                        }
                    case 3:
                        {
                            if (!questMonthInfo.m_listDoubleCard.Contains(res.m_nStageID))
                            {
                                questMonthInfo.m_listDoubleCard.Add(res.m_nStageID);
                            }
                            break;
                        }
                }
                Messenger<List<RewardItemElem>>.Broadcast(m_GetRewardRes, res.m_listReward);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        /// <summary>
        ///  一键领取
        /// </summary>
        public void SendMsgOneClickReward()
        {
            GameMsg_C2S_OneClickReward req = new GameMsg_C2S_OneClickReward();
            ClientHandle.SendMsgOneClickReward(req, SendMsgOneClickRewardRes);
        }

        /// <summary>
        ///  一键领取返回
        /// </summary>
        /// <param name="res"></param>
        private void SendMsgOneClickRewardRes(GameMsg_S2C_OneClickRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);

            if (res.m_nMsgCode == 0)
            {
                // The response maps each type byte to the stages claimed on that track, using the
                // same 1, 2, 3 mapping as single claims; each stage is merged into its list
                // without duplicates.
                var tempdic = res.m_mapStage;
                if (tempdic.Keys.ToList().Contains(1))
                {
                    foreach (var item in tempdic[1])
                    {
                        if (!questMonthInfo.m_listCommon.Contains(item))
                        {
                            questMonthInfo.m_listCommon.Add(item);
                        }
                    }
                }

                if (tempdic.Keys.ToList().Contains(2))
                {
                    foreach (var item in tempdic[2])
                    {
                        if (!questMonthInfo.m_listGold.Contains(item))
                        {
                            questMonthInfo.m_listGold.Add(item);
                        }
                    }
                }

                if (tempdic.Keys.ToList().Contains(3))
                {
                    foreach (var item in tempdic[3])
                    {
                        if (!questMonthInfo.m_listDoubleCard.Contains(item))
                        {
                            questMonthInfo.m_listDoubleCard.Add(item);
                        }
                    }
                }
                Messenger<List<RewardItemElem>>.Broadcast(m_GetRewardRes, res.m_listReward);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        /// <summary>
        /// 购买活动力
        /// </summary>
        public void SendMsgBuyActiveness(uint amount)
        {
            GameMsg_C2S_BuyActiveness req = new GameMsg_C2S_BuyActiveness();
            req.m_nActiveness = amount;
            ClientHandle.SendMsgBuyActiveness(req, SendMsgBuyActivenessRes);
        }

        /// <summary>
        /// 购买活动力返回
        /// </summary>
        /// <param name="res"></param>
        private void SendMsgBuyActivenessRes(GameMsg_S2C_BuyActivenessRes res)
        {
            UIMessageMgr.ShowMsgWait(false);

            if (res.m_nMsgCode == 0)
            {
                // Takes the server's total instead of adding the bought amount locally, and marks
                // that activeness has been bought.
                questMonthInfo.m_nActiveness = res.m_nTotalActiveness;
                questMonthInfo.m_BuyActiveness = true;
                Messenger.Broadcast(m_BuyActivenessRes);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        /// <summary>
        /// 领取随机奖励
        /// </summary>
        public void SendMsgGetRandomReward()
        {
            GameMsg_C2S_GetRandReward req = new GameMsg_C2S_GetRandReward();
            ClientHandle.SendMsgGetRandomReward(req, SendMsgGetRandomRewardRes);
        }

        /// <summary>
        /// 收到 领取随机奖励返回
        /// </summary>
        /// <param name="res"></param>
        private void SendMsgGetRandomRewardRes(GameMsg_S2C_GetRandRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);

            if (res.m_nMsgCode == 0)
            {
                // Only activeness is updated from the total; the granted items go to listeners
                // with the broadcast.
                questMonthInfo.m_nActiveness = res.m_nTotalActiveness;
                Messenger<List<RewardItemElem>>.Broadcast(m_GetRewardRes, res.m_listReward);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        /// <summary>
        ///  推送月度任务基本信息
        /// </summary>
        public void PushMsgUpdateQuestMonthHandle(GameMsg_S2C_UpdateQuestMonthRes res)
        {
            // Replaces the month info whole and tells the monthly window to redraw.
            questMonthInfo = res.m_rMonthInfo;
            Messenger.Broadcast(m_RefreshMonthlyTaskWnd);
            Debug.Log("月度任务数据已更新");
        }

        /// <summary>
        /// 发送消息 -  获取在线状态 任务信息
        /// </summary>
        public void SendMsgGetOnlineQuestInfo()
        {
            // No local state changes; the response is rebroadcast under m_GetOnlineQuestInfoRes
            // after the wait indicator is hidden.
            ClientHandle.SendMsgGetOnlineQuestInfoRes(new GameMsg_C2S_GetOnlineQuestInfo(), SendMsgGetOnlineQuestInfoRes);
        }

        private void SendMsgGetOnlineQuestInfoRes(GameMsg_S2C_GetOnlineQuestInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            Messenger<GameMsg_S2C_GetOnlineQuestInfoRes>.Broadcast(m_GetOnlineQuestInfoRes, res);
        }
        #endregion
        #region 师傅任务
        public bool IsMasterTaskRedPointShow()
        {
            // The master point shows for a claimable master box or for any Completed master quest.
            if (MasterHadActiveBoxReward())
            {
                return true;
            }
            bool isShow = false;
            foreach (var item in m_masterQuest)
            {
                if (item.EState == eQuestState.eQuestState_Completed)
                {
                    isShow = true;
                    break;
                }
            }
            return isShow;
        }
        #endregion

        #region 家园任务

        /// <summary>
        /// Family, fish and courtyard getters return the live lists, so callers share the same
        /// instances that CheckQuest fills.
        /// </summary>
        public List<ClientQuestData> FamilyQuestList
        {
            get
            {
                return m_familyQuest;
            }
        }

        public List<ClientQuestData> FishQuestList
        {
            get
            {
                return m_fishQuest;
            }
        }

        public List<ClientQuestData> CourtyardDailyQuestList
        {
            get
            {
                return m_courtyardDailyQuest;
            }
        }

        public List<ClientQuestData> CourtyardLevelQuestList
        {
            get
            {
                return m_courtyardLevelQuest;
            }
        }
        #endregion

        #region 精灵任务
        public List<ClientQuestData> SpiritCollectQuestList
        {
            get
            {
                return m_spiritCollectQuest;
            }
        }

        public List<ClientQuestData> SpiritMainQuestList
        {
            get
            {
                return m_spiritMainQuest;
            }
        }

        public List<ClientQuestData> SpiritGrowthQuestList
        {
            get
            {
                return m_spiritGrowthQuest;
            }
        }
       
        #endregion

        #region 师傅
        public List<ClientQuestData> MasterQuest
        {
            get
            {
                return m_masterQuest;
            }
        }
        /// <summary>
        /// 师徒声望
        /// </summary>
        public List<ClientQuestData> MasterHonourQuest
        {
            get
            {
                return m_masterHonourQuest;
            }
        }
        #endregion
        #region 梦岛历险
        public List<ClientQuestData> DreamIsLandDayQuest
        {
            get
            {
                // Builds a new list on each call from every stored quest whose config f_Story is
                // 16, whatever its quest type. Each stored quest's ConfigData must be non-null,
                // and changing the returned list does not affect the stored quests.
                List<ClientQuestData> temp = new List<ClientQuestData>();
                foreach (var item in m_DicAllQuest)
                {
                    if (item.Value.ConfigData.f_Story == 16)
                    {
                        temp.Add(item.Value);
                    }
                }
                return temp;
            }
        }

        public List<ClientQuestData> DreamIsLandDoubleQuest
        {
             get
            {
                // Same scan as DreamIsLandDayQuest, matching f_Story 17.
                List<ClientQuestData> temp = new List<ClientQuestData>();
                foreach (var item in m_DicAllQuest)
                {
                    if (item.Value.ConfigData.f_Story == 17)
                    {
                        temp.Add(item.Value);
                    }
                }
                return temp;
            }
        }
        #endregion

        #region 舞社联赛
        public List<ClientQuestData> DanceCompanyWarDayQuest_Perform
        {
            get
            {
                // Sorts the stored list in place on every read. When b is Completed, a goes first
                // only if a is also Completed. When b is Accepted, a goes first if it is Accepted
                // or Completed. In any other case a goes first.
                m_DanceCompanyWarDayQuest_Perform.Sort((a, b) =>
                {
                    if (b.EState == eQuestState.eQuestState_Completed)
                    {
                        if (a.EState == eQuestState.eQuestState_Completed)
                            return -1;
                        else
                            return 1;
                    }
                    else if (b.EState == eQuestState.eQuestState_Accepted)
                    {
                        if (a.EState == eQuestState.eQuestState_Accepted || a.EState == eQuestState.eQuestState_Completed)
                            return -1;
                        else
                            return 1;
                    }
                    return -1;
                }); ;
                return m_DanceCompanyWarDayQuest_Perform;
            }
        }

        public List<ClientQuestData> DanceCompanyWarDayQuest_Support
        {
            get
            {
                // Applies the same in-place ordering as the perform getter, to the support list.
                m_DanceCompanyWarDayQuest_Support.Sort((a, b) =>
                {
                    if (b.EState == eQuestState.eQuestState_Completed)
                    {
                        if (a.EState == eQuestState.eQuestState_Completed)
                            return -1;
                        else
                            return 1;
                    }
                    else if (b.EState == eQuestState.eQuestState_Accepted)
                    {
                        if (a.EState == eQuestState.eQuestState_Accepted || a.EState == eQuestState.eQuestState_Completed)
                            return -1;
                        else
                            return 1;
                    }
                    return -1;
                }); ;
                return m_DanceCompanyWarDayQuest_Support;
            }
        }

        #endregion
    }
}
