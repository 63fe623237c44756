/*
 * Drives a two-tab star-light task panel: one tab lists daily quests, the other lists weekly
 * tasks. Each tab's rows come from a pooled wrap-content scroller. Choosing a tab sets
 * m_currentSelectType, re-sorts that tab's data and resets its scroller. The scroller then calls
 * back for each visible cell with a data index. The one-key claim button submits every claimable
 * quest on the current tab. The batch-submit response shows a reward tip and refreshes the same
 * tab. Show must run before RefreshExp, because the experience bar's max-level case reads
 * m_buyCost.
 */
using ClientData;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

class UI_StarLightTaskCtrl : MonoBehaviour
{
    [SerializeField]
    private UIWrapContentHelper m_WrapContentDay;
    [SerializeField]
    private GameObject dayItemPrefab;
    [SerializeField]
    private UIWrapContentHelper m_WrapContentWeek;
    [SerializeField]
    private GameObject weekItemPrefab;
    [SerializeField]
    private UIScrollView m_ScrollViewDay;
    [SerializeField]
    private UIScrollView m_ScrollViewWeek;
    [SerializeField]
    private UI_TagManager m_StarLightTagManager;
    [SerializeField]
    private UI_StarLightWnd m_wnd;
    [SerializeField]
    private UILabel m_LabelLevel;
    [SerializeField]
    private UISlider m_SliderLevel;
    [SerializeField]
    private UILabel m_LabelExp;
    [SerializeField]
    private UISprite m_oneKeyGetAward;
    [SerializeField]
    private List<Modules.UI.UI_CellDayTaskItem> m_ListDayTaskItem = new List<Modules.UI.UI_CellDayTaskItem>();
    [SerializeField]
    private List<Modules.UI.UI_CellWeekTaskItem> m_ListWeekTaskItem = new List<Modules.UI.UI_CellWeekTaskItem>();
    [SerializeField]
    private GameObject m_BtnRecharge;
    /// <summary>
    /// Sorted day quests. OnInitializeDayItem indexes this list by the scroller's data index.
    /// </summary>
    private List<ClientQuestData> m_dayQuestList;
    /// <summary>
    /// Weekly configs in display order, with one entry per config row, rebuilt on every
    /// SortWeekStarLightQuest.
    /// </summary>
    private List<Item_t_activity_Activeweeklytask> m_weekQuestList;
    /// <summary>
    /// Any value other than 1 is treated as the weekly tab by every branch below.
    /// </summary>
    private int m_currentSelectType = 1;//当前类型 1、日常任务 2、每周任务
    /// <summary>
    /// First row of the level-purchase table, set in Show; RefreshExp uses its per-level experience
    /// once the player is past the last goods row.
    /// </summary>
    private Item_t_activity_starlight_buylevel m_buyCost;
    public void Awake()
    {
        // Cell callbacks are assigned with "=", replacing any earlier handler. The tab and
        // batch-submit handlers are added with "+=".
        m_WrapContentDay.onInitItem = OnInitializeDayItem;
        m_WrapContentWeek.onInitItem = OnInitializeWeekItem;
        m_StarLightTagManager.onChooseHandle += OnChooseTagStarLightHandle;
        UIEventListener.Get(m_BtnRecharge).onClick = ClickRecharge;
        UIEventListener.Get(m_oneKeyGetAward.gameObject).onClick = OnCliekOneKeyGetAward;
        // This subscription outlives the panel until RemoveEvent takes it off.
        CSingleton<ClientData.ClientTask>.Singleton.BatchSubmitQuestRes += OnTaskChange;
    }

    // 星光任务列表排序
    public void SortByStarLightQuest(ref List<ClientData.ClientQuestData> list)
    {
        //首先对list进行排序，按照当前state进行排序
        list.Sort(delegate (ClientData.ClientQuestData a, ClientData.ClientQuestData b)
        {
            // Equal states fall back to quest ID, so quests that share a state appear in ascending
            // ID order.
            if (a.EState == b.EState)
            {
                return a.QuestID.CompareTo(b.QuestID);
            }

            //根据状态排序，按照：有奖励、未满足、已完成的优先级
            if (a.EState == eQuestState.eQuestState_HasReward
                || b.EState == eQuestState.eQuestState_HasReward)
            {
                // A pair involving HasReward is ordered by ascending enum value. A pair involving
                // Completed (but not HasReward) is ordered by descending enum value.
                return a.EState.CompareTo(b.EState);
            }

            if (a.EState == eQuestState.eQuestState_Completed
                || b.EState == eQuestState.eQuestState_Completed)
            {
                return -a.EState.CompareTo(b.EState);
            }

            // Any other pair of different states compares as equal.
            return 0;
        });
    }

    private void RefreshDayTask(bool isResetPanel)
    {
        m_dayQuestList = CSingleton<ClientData.ClientTask>.Singleton.StarLightDayQuestList;
        //日常任务列表 未完成、未领取
        SortByStarLightQuest(ref m_dayQuestList);

        // Cells are instantiated only on the first refresh. Later refreshes reuse them, so
        // m_ListDayTaskItem keeps exactly one entry per pooled cell.
        if (!m_WrapContentDay.WasInitPrefab)
        {
            var itemList = m_WrapContentDay.PrepareCell(dayItemPrefab);
            for (int i = 0, n = itemList.Count; i < n; i++)
            {
                Modules.UI.UI_CellDayTaskItem scoreItem = itemList[i].GetComponent<Modules.UI.UI_CellDayTaskItem>();
                m_ListDayTaskItem.Add(scoreItem);
            }
        }
        //滚动重置信息
        m_WrapContentDay.SetScrollBarValue(0);
        //设置所有可用项的数量
        m_WrapContentDay.SetItemRange(CSingleton<ClientData.ClientTask>.Singleton.StarLightDayQuestList.Count);
        // A tab switch passes true and resets the whole panel. A task-change refresh passes false
        // and only repositions the cells.
        if (isResetPanel) m_WrapContentDay.ResetPanelAndClildPos();
        else m_WrapContentDay.ResetChildPositions();
    }

    //按照完成情况进行排序
    private void SortWeekStarLightQuest(List<WeekTaskInfo> taskList)
    {
        // Resulting order: unlocked before locked. Within unlocked: entries with quest data before
        // those without. With data: Completed first, then other states, then HasReward last. Every
        // group is ordered by ascending task ID.
        taskList.Sort((a, b) =>
        {
            //先处理解锁未解锁
            if (a.openType != Item_t_activity_Activeweeklytask.OpenType.UnLock)
            {
                if (b.openType != Item_t_activity_Activeweeklytask.OpenType.UnLock) return a.m_config.f_TaskId >= b.m_config.f_TaskId ? 1 : -1;
                return 1;
            }
            else
            {
                if (b.openType != Item_t_activity_Activeweeklytask.OpenType.UnLock) return -1;

                //再处理对应的任务为空的情况
                if (a.taskInfo != null)
                {
                    if (b.taskInfo != null)
                    {
                        if (a.taskInfo.EState != eQuestState.eQuestState_Completed)
                        {
                            if (b.taskInfo.EState != eQuestState.eQuestState_Completed)
                            {
                                //增加对于领取过的排序
                                if (a.taskInfo.EState != eQuestState.eQuestState_HasReward)
                                {
                                    if (b.taskInfo.EState != eQuestState.eQuestState_HasReward)
                                    {
                                        return a.m_config.f_TaskId < b.m_config.f_TaskId ? -1 : 1;
                                    }
                                    else return -1;
                                }
                                else
                                {
                                    if (b.taskInfo.EState != eQuestState.eQuestState_HasReward) return 1;
                                    return a.m_config.f_TaskId < b.m_config.f_TaskId ? -1 : 1;
                                }
                            }
                            else
                            {
                                return 1;
                            }
                        }
                        else
                        {
                            if (b.taskInfo.EState != eQuestState.eQuestState_Completed) return -1;
                            return a.m_config.f_TaskId < b.m_config.f_TaskId ? -1 : 1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    if (b.taskInfo != null) return 1;
                    return a.m_config.f_TaskId < b.m_config.f_TaskId ? -1 : 1;
                }
            }
        });
        // Only the configs are kept. The week cells are initialised from config alone, not from
        // the paired quest data.
        m_weekQuestList = new List<Item_t_activity_Activeweeklytask>();
        for (int i = 0; i < taskList.Count; ++i)
        {
            m_weekQuestList.Add(taskList[i].m_config);
        }
    }

    private void RefreshWeekTask(bool isResetPanel)
    {
        //待办项信息列表
        List<WeekTaskInfo> taskList = new List<WeekTaskInfo>();
        // Open state is evaluated against the saved server time at each refresh, so a task that
        // unlocks while the panel is open moves only on the next refresh.
        foreach (Item_t_activity_Activeweeklytask config in Config_t_activity_Activeweeklytask.Singleton.configDic)
        {
            WeekTaskInfo info = new WeekTaskInfo();
            info.m_config = config;
            info.taskInfo = CSingleton<ClientData.ClientTask>.Singleton.GetQuestInfoById(config.f_TaskId);
            info.openType = config.IsOpen(CSingleton<ClientData.ClientPlayer>.Singleton.SavedServerTime);
            taskList.Add(info);
        }
        SortWeekStarLightQuest(taskList);

        if (!m_WrapContentWeek.WasInitPrefab)
        {
            var itemList = m_WrapContentWeek.PrepareCell(weekItemPrefab);
            for (int i = 0, n = itemList.Count; i < n; i++)
            {
                Modules.UI.UI_CellWeekTaskItem scoreItem = itemList[i].GetComponent<Modules.UI.UI_CellWeekTaskItem>();
                m_ListWeekTaskItem.Add(scoreItem);
            }
        }
        //滚动重置信息
        m_WrapContentWeek.SetScrollBarValue(0);
        //设置所有可用项的数量
        m_WrapContentWeek.SetItemRange(m_weekQuestList.Count);
        if (isResetPanel) m_WrapContentWeek.ResetPanelAndClildPos();
        else m_WrapContentWeek.ResetChildPositions();
    }

    /// <summary>
    /// wrapIndex picks the pooled cell and minIndex is the data row. Rows past the end hide the
    /// cell, so a short list leaves spare cells inactive.
    /// </summary>
    private void OnInitializeDayItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
    {
        if (m_dayQuestList.Count > minIndex)
        {
            m_ListDayTaskItem[wrapIndex].gameObject.SetActive(true);
            // Naming the cell object after the quest ID ties each reused cell to the row it
            // currently shows.
            go.name = m_dayQuestList[minIndex].QuestID.ToString();
            m_ListDayTaskItem[wrapIndex].InitData(m_dayQuestList[minIndex]);
        }
        else
        {
            m_ListDayTaskItem[wrapIndex].gameObject.SetActive(false);
        }
    }

    private void OnInitializeWeekItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
    {
        // Checking the config count works because m_weekQuestList holds one entry per config after
        // RefreshWeekTask.
        if (Config_t_activity_Activeweeklytask.Singleton.configDic.Count > minIndex)
        {
            m_ListWeekTaskItem[wrapIndex].gameObject.SetActive(true);
            go.name = m_weekQuestList[minIndex].f_TaskId.ToString();
            m_ListWeekTaskItem[wrapIndex].InitData(m_weekQuestList[minIndex]);
        }
        else
        {
            m_ListWeekTaskItem[wrapIndex].gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        // Must come before RefreshExp, whose max-level branch divides by this row's f_OneLevelExp.
        m_buyCost = Config_t_activity_starlight_buylevel.Singleton.Array[0];

        m_BtnRecharge.SetActive(CSingleton<ClientData.ClientActivity>.Singleton.StarRechargeBtnShow());
        m_StarLightTagManager.SetSelectedIndex(1);
        // Refreshes the list for the stored tab type and recolours the claim button.
        OnChooseTagStarLightHandle(m_currentSelectType);
        //如果等级已经大于最大等级了 规定展示最大经验条件
        RefreshExp();

    }

    public void ResetChildPos()
    {
    }

    /// <summary>
    /// Removes the handler that Awake added, so the singleton stops calling back into this panel.
    /// </summary>
    public void RemoveEvent()
    {
        CSingleton<ClientData.ClientTask>.Singleton.BatchSubmitQuestRes -= OnTaskChange;
    }

    public void Hide()
    {
        ResetChildPos();
        m_WrapContentDay.UpdateAllItem();
        m_WrapContentWeek.UpdateAllItem();
    }

    /// <summary>
    /// Lazily yields one red point per pooled cell, day cells first. A tab whose cells were never
    /// built contributes none.
    /// </summary>
    public IEnumerable<LittleRedPoint> GetRedPoint()
    {
        for (int i = 0, iMax = m_ListDayTaskItem.Count; i < iMax; i++)
        {
            yield return m_ListDayTaskItem[i].CreateRedPoint();
        }
        for (int i = 0, iMax = m_ListWeekTaskItem.Count; i < iMax; i++)
        {
            yield return m_ListWeekTaskItem[i].CreateRedPoint();
        }
    }

    #region StarLight
    private void OnChooseTagStarLightHandle(int index)
    {
        m_currentSelectType = index;
        if (index == 1) RefreshDayTask(true);
        else RefreshWeekTask(true);
        RefreshOneKeyBtnStatus();
    }

    // 刷新经验条
    private void RefreshExp()
    {
        // Below the cap, preIndex is Level-1 and curIndex is Level, so the bar spans from one
        // level's threshold to the next. At or above the last goods row, both point to that last
        // row.
        int preIndex = (int)(CSingleton<ClientData.ClientActivity>.Singleton.Level >= m_wnd.ListCurGoods.Count ? (uint)(m_wnd.ListCurGoods.Count - 1) : CSingleton<ClientData.ClientActivity>.Singleton.Level - 1);
        uint minExp = m_wnd.ListCurGoods[preIndex].f_StarlightExp;
        int curIndex = (int)(CSingleton<ClientData.ClientActivity>.Singleton.Level >= m_wnd.ListCurGoods.Count ? (uint)(m_wnd.ListCurGoods.Count - 1) : CSingleton<ClientData.ClientActivity>.Singleton.Level);
        // Example below the cap: Level 3, ListCurGoods[2]=200, ListCurGoods[3]=350, Exp 260. That
        // gives needExp 150 and curExp 60, so the slider shows 0.4.
        uint needExp = m_wnd.ListCurGoods[curIndex].f_StarlightExp - minExp;
        uint curExp = CSingleton<ClientData.ClientActivity>.Singleton.Exp - minExp;
        // Past the last row, the bar loops per purchased level. Example: last threshold 2000, Exp
        // 2450, f_OneLevelExp 300. curExp is 450 % 300 = 150, so the slider shows 0.5.
        if (CSingleton<ClientData.ClientActivity>.Singleton.Level >= m_wnd.ListCurGoods.Count)
        {
            needExp = m_buyCost.f_OneLevelExp;
            curExp = curExp % needExp;
        }
        else
        {
            // Experience above the next threshold is clamped so the label and slider stop at full.
            if (needExp != 0 && curExp > needExp)
                curExp = needExp;
            if (needExp == 0)
                needExp = m_wnd.ListCurGoods[curIndex].f_StarlightExp - m_wnd.ListCurGoods[curIndex - 1].f_StarlightExp;
        }

        m_LabelExp.text = string.Format(Localization.Get("经验值:{0}/{1}"), curExp, needExp);
        m_SliderLevel.value = (curExp / (float)needExp);
        //进度条点，没有经验的时候隐藏
        m_SliderLevel.thumb.gameObject.SetActive(m_SliderLevel.value != 0);
        m_LabelLevel.text = string.Format(Localization.Get("星光等级.{0}"), CSingleton<ClientData.ClientActivity>.Singleton.Level.ToString());
    }

    #region  CheckReward

    /// <summary>
    /// Collects the quest IDs that the one-key claim would submit for the current tab. Only quests
    /// in the Completed state qualify.
    /// </summary>
    private List<uint> GetOneKeyGetAwardList()
    {
        List<uint> getOneKeyQuestIds = new List<uint>();
        if (m_currentSelectType == 1)
        {
            foreach (ClientQuestData info in CSingleton<ClientData.ClientTask>.Singleton.StarLightDayQuestList)
            {
                if (info.EState == eQuestState.eQuestState_Completed)
                {
                    getOneKeyQuestIds.Add(info.QuestID);
                }
            }
        }
        else
        {
            foreach (Item_t_activity_Activeweeklytask config in Config_t_activity_Activeweeklytask.Singleton.configDic)
            {
                // Weekly quests are claimable only if their config is unlocked now and the player
                // has quest data for them.
                if (config.IsOpen(CSingleton<ClientData.ClientPlayer>.Singleton.SavedServerTime) == Item_t_activity_Activeweeklytask.OpenType.UnLock)
                {
                    ClientData.ClientQuestData data = CSingleton<ClientData.ClientTask>.Singleton.GetQuestInfoById(config.f_TaskId);
                    if (data != null && data.EState == eQuestState.eQuestState_Completed)
                    {
                        getOneKeyQuestIds.Add(data.QuestID);
                    }
                }
            }
        }
        return getOneKeyQuestIds;
    }

    /// <summary>
    /// Runs only when a tab is chosen, so the colour reflects claimability at that moment. White
    /// means at least one quest is claimable; black means none.
    /// </summary>
    private void RefreshOneKeyBtnStatus()
    {
        List<uint> getOneKeyQuestIds = GetOneKeyGetAwardList();
        if (getOneKeyQuestIds.Count > 0)
        {
            m_oneKeyGetAward.color = GameHelper.HexToColor("#FFFFFF");
        }
        else
        {
            m_oneKeyGetAward.color = GameHelper.HexToColor("#000000");
        }
    }

    /// <summary>
    /// The list is rebuilt on click, not taken from the button colour, so a stale tint cannot
    /// submit an empty batch.
    /// </summary>
    private void OnCliekOneKeyGetAward(GameObject go)
    {
        List<uint> getOneKeyQuestIds = GetOneKeyGetAwardList();
        if (getOneKeyQuestIds.Count > 0)
        {
            // The reply arrives through BatchSubmitQuestRes and is handled in OnTaskChange.
            CSingleton<ClientData.ClientTask>.Singleton.SendMsgBatchSubmitQuest(getOneKeyQuestIds);
        }
        else
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("您的任务奖励已全部领取！"));
        }
    }

    /// <summary>
    /// Shows one tip for the whole batch: the first quest's first reward name, plus the summed
    /// count of each quest's first reward. Example: three quests each granting 10 of their first
    /// item show "name+30".
    /// </summary>
    private void OnTaskChange(List<uint> questIds) {
        if (questIds!=null && questIds.Count>0)
        {
            string rewardItemName = "";
            int rewardItemCount = 0;
            for (int i = 0; i < questIds.Count; i++)
            {
                Item_t_quest config = Config_t_quest.Singleton.GetConfig(questIds[i]);
                // The reward string is chosen by the player's sex. Only the first parsed reward of
                // each quest is counted.
                List<GameHelper.RewardItem> tmpRewardItems = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? GameHelper.ParseRewards(config.f_MaleReward) : GameHelper.ParseRewards(config.f_FemaleReward);
                rewardItemCount += (int)tmpRewardItems[0].ItemCount;
                if (string.IsNullOrEmpty(rewardItemName))
                {
                    rewardItemName = Config_t_item.Singleton.GetConfig(tmpRewardItems[0].ItemID).f_Name;
                }
            }
            UIMessageMgr.ShowMessageTips($"{rewardItemName}+{rewardItemCount}");
        }
        // Refreshes only the current tab, without a full panel reset, so the re-sorted list shows
        // the claimed state.
        if (m_currentSelectType == 1) RefreshDayTask(false);
        else RefreshWeekTask(false);
    }
    #endregion
    public void ClickRecharge(GameObject go)
    {
        UI_StarLightVipWnd.Create();
    }
    #endregion
}
/// <summary>
/// Pairs a weekly config with its quest data, which is null when the player has none, and with its
/// open state at refresh time. This is the input to the weekly sort.
/// </summary>
public class WeekTaskInfo
{
    public Item_t_activity_Activeweeklytask m_config;
    public ClientQuestData taskInfo;
    public Item_t_activity_Activeweeklytask.OpenType openType;
}
