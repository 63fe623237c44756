/*
 * Shows the courtyard quest popup with two tabs, level quests and daily quests, and opens on the
 * daily tab every time it is shown. A tab click updates both tab sprites and label colours and
 * calls ShowTask. ShowTask reads that tab's quest list from ClientTask, sorts it, and fills a pool
 * of cell objects kept in list_TaskCells, reusing cells across tab switches instead of recreating
 * them. Each cell's content comes from the quest config row for its quest ID plus the player's
 * progress, state and role sex. Update polls every half second and shows the red point while any
 * level quest is in the completed state.
 */
using System;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;
using Cinemachine;
using NewPlayer;
using System.Collections.Generic;
using Room;
using System.Linq;
using Common.Messenger;
namespace Modules.UI
{
    /// <summary>
    /// 掌上家园任务界面
    /// </summary>
    public class UI_CourtyardTaskWnd : UI_PopupWnd
    {
        [SerializeField] UISprite m_LevelTask;
        [SerializeField] UISprite m_DailyTask;
        [SerializeField] GameObject m_CellRoot;
        [SerializeField] GameObject m_TaskCell;
        [SerializeField] UITextureEx m_bg;
        [SerializeField] GameObject redPoint;
        /// <summary>
        /// Filled only by ShowTask_old; ShowTask keeps its sorted list in a local variable instead.
        /// </summary>
        List<ClientData.ClientQuestData> CourtyardLevelQuestDataList = new List<ClientData.ClientQuestData>();
        List<ClientData.ClientQuestData> CourtyardDailyQuestDataList = new List<ClientData.ClientQuestData>();
        UI_Cell_CourtyardTask cell;
        //现在选中类型的task
        bool isNowInLevelTask = false;
        int taskAmount;

        List<Item_t_quest> tasklist;
        HomeInfo curInfo;
        /// <summary>
        /// Holds the state of the quest most recently handed to a cell. It is overwritten for each
        /// quest and only forwarded to LoadTask.
        /// </summary>
        eQuestState state;
        /// <summary>
        /// Pool of instantiated cells in grid order. Entries are never removed, only hidden and
        /// reused, so its size is the largest quest count shown so far.
        /// </summary>
        List<GameObject> list_TaskCells = new List<GameObject>();

        /// <summary>
        /// 设置窗口ID
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_courtyard_task;
        }

        public enum TaskStyle
        {
            Level,
            Daily,
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_bg.SetMainTexture("CommonTex", "panel_bg_new");
            // Cached once when the window awakes; here it only feeds the level log on the next
            // line.
            curInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            Debug.Log("家园等级：" + curInfo.m_nLevel);
            // The tab handlers are bound once at awake, so showing the window again does not stack
            // extra handlers.
            UIEventListener.Get(m_LevelTask.gameObject).onClick = OnClickLevelTask;
            UIEventListener.Get(m_DailyTask.gameObject).onClick = OnClickDailyTask;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The flag is reset before ShowTask, so a later click on the level tab passes the
            // guard in OnClickLevelTask.
            isNowInLevelTask = false;
            //启动时候设置为每日任务界面
            ShowTask(TaskStyle.Daily);
        }


        public override void OnReadShow()
        {
            base.OnReadShow();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        void OnClickLevelTask(GameObject go)
        {
            // Guard: clicking the tab that is already selected does nothing, so the list is not
            // rebuilt. The unselected tab's label gets the blue colour (94, 118, 210)/255 and the
            // selected one gets white.
            if (isNowInLevelTask == false)
            {
                isNowInLevelTask = true;
                m_DailyTask.spriteName = "btn_task_unselected";
                m_DailyTask.GetComponentInChildren<UILabel>().color = new Color(94f / 255f, 118f / 255f, 210f / 255f);
                m_LevelTask.spriteName = "btn_task_selected";
                m_LevelTask.GetComponentInChildren<UILabel>().color = Color.white;
                ShowTask(TaskStyle.Level);
            }

        }
        void OnClickDailyTask(GameObject go)
        {
            // Mirror of OnClickLevelTask for the daily tab, with the same guard and colours.
            if (isNowInLevelTask == true)
            {
                isNowInLevelTask = false;
                m_LevelTask.spriteName = "btn_task_unselected";
                m_LevelTask.GetComponentInChildren<UILabel>().color = new Color(94f / 255f, 118f / 255f, 210f / 255f);
                m_DailyTask.spriteName = "btn_task_selected";
                m_DailyTask.GetComponentInChildren<UILabel>().color = Color.white;
                ShowTask(TaskStyle.Daily);
            }
        }

        #region OLD任务展示

        /// <summary>
        /// Older way of building the list: it destroys every grid child and instantiates a fresh
        /// cell per quest, rather than pooling as ShowTask does.
        /// </summary>
        void ShowTask_old(TaskStyle style)
        {
            string s_TaskProgress = "0";
            //需要重置UIScrollview才能让UIScrollViewIndicator重新匹配一次
            m_CellRoot.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
            switch (style)
            {
                case TaskStyle.Level:
                    s_TaskProgress = "1";
                    tasklist = Config_t_quest.Singleton.LevelList;
                    taskAmount = tasklist.Count;

                    // Same ordering as ShowTask: completed quests first, then accepted ones, then
                    // the rest by state value.
                    var courtyardLevelQuestList = CSingleton<ClientTask>.Singleton.CourtyardLevelQuestList.OrderBy(task => ((task.EState == eQuestState.eQuestState_Completed) ? -1 : ((task.EState == eQuestState.eQuestState_Accepted) ? 0 : (int)task.EState)));
                    CourtyardLevelQuestDataList = courtyardLevelQuestList.ToList();

                    //先移除所有
                    foreach (Transform item in this.m_CellRoot.GetComponent<UIGrid>().transform)
                    {
                        // Destroy only takes effect after the current frame's update loop, so the
                        // old children are still under the grid during this call.
                        GameObject.Destroy(item.gameObject);
                    }
                    foreach (var taskData in CourtyardLevelQuestDataList)
                    {
                        GameObject Job_Cell = NGUITools.AddChild(m_CellRoot, m_TaskCell);
                        Job_Cell.SetActive(true);
                        cell = Job_Cell.GetComponent<UI_Cell_CourtyardTask>();
                        Item_t_quest task = Config_t_quest.Singleton.GetConfig(taskData.QuestID);
                        s_TaskProgress = taskData.Progress.ToString();
                        state = taskData.EState;
                        cell.LoadTask(task, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex, s_TaskProgress, style, state);
                    }
                    break;
                case TaskStyle.Daily:
                    s_TaskProgress = "0";
                    tasklist = Config_t_quest.Singleton.DailyList;
                    taskAmount = tasklist.Count;
                    var courtyardDailyQuestList = CSingleton<ClientTask>.Singleton.CourtyardDailyQuestList.OrderBy(task => ((task.EState == eQuestState.eQuestState_Completed) ? -1 : ((task.EState == eQuestState.eQuestState_Accepted) ? 0 : (int)task.EState)));
                    CourtyardDailyQuestDataList = courtyardDailyQuestList.ToList();

                    //先移除所有
                    foreach (Transform item in this.m_CellRoot.GetComponent<UIGrid>().transform)
                    {
                        GameObject.Destroy(item.gameObject);
                    }
                    foreach (var taskData in CourtyardDailyQuestDataList)
                    {
                        GameObject Job_Cell = NGUITools.AddChild(m_CellRoot, m_TaskCell);
                        Job_Cell.SetActive(true);
                        cell = Job_Cell.GetComponent<UI_Cell_CourtyardTask>();
                        Item_t_quest task = Config_t_quest.Singleton.GetConfig(taskData.QuestID);
                        s_TaskProgress = taskData.Progress.ToString();
                        state = taskData.EState;
                        cell.LoadTask(task, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex, s_TaskProgress, style, state);
                    }
                    break;
                default:
                    taskAmount = 0;
                    Debug.LogError("something wrong with the task selection");
                    break;
            }
            // Reposition lays the grid out immediately; repositionNow asks UIGrid to lay it out
            // again on its next update.
            m_CellRoot.GetComponent<UIGrid>().Reposition();
            m_CellRoot.GetComponent<UIGrid>().repositionNow = true;
        }

        #endregion

        void ShowTask(TaskStyle taskStyle)
        {
            string s_TaskProgress;
            //需要重置UIScrollview才能让UIScrollViewIndicator重新匹配一次
            m_CellRoot.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();

            // Filled by the switch; an unknown style returns before any cell is touched.
            List<ClientData.ClientQuestData> questDataList;
            switch (taskStyle)
            {
                case TaskStyle.Level:
                    tasklist = Config_t_quest.Singleton.LevelList;
                    // Sort key: completed quests get -1, accepted ones 0, and every other state
                    // its enum integer. OrderBy is stable, so quests with equal keys keep their
                    // ClientTask order. For example, states Accepted, Completed, Accepted come out
                    // as Completed, Accepted, Accepted. The daily case uses the same key.
                    questDataList = CSingleton<ClientTask>.Singleton.CourtyardLevelQuestList.OrderBy(task => ((task.EState == eQuestState.eQuestState_Completed) ? -1 : ((task.EState == eQuestState.eQuestState_Accepted) ? 0 : (int)task.EState))).ToList();
                    break;
                case TaskStyle.Daily:
                    tasklist = Config_t_quest.Singleton.DailyList;
                    taskAmount = tasklist.Count;
                    questDataList = CSingleton<ClientTask>.Singleton.CourtyardDailyQuestList.OrderBy(task => ((task.EState == eQuestState.eQuestState_Completed) ? -1 : ((task.EState == eQuestState.eQuestState_Accepted) ? 0 : (int)task.EState))).ToList();
                    break;
                default:
                    return;
            }

            //先把所有的cell都隐藏起来
            foreach (var item in list_TaskCells)
            {
                item.SetActive(false);
            }
            //for循环把需要显示的cell数据填进去
            for (int i = 0; i < questDataList.Count; i++)
            {
                // Cells beyond questDataList.Count stay hidden by the loop above. For example,
                // with five pooled cells and three quests, cells 0–2 are reloaded and shown while
                // cells 3–4 remain inactive.
                var taskData = questDataList[i];
                // The config row is looked up by quest ID for every quest, and progress is passed
                // to the cell as a string.
                Item_t_quest task = Config_t_quest.Singleton.GetConfig(taskData.QuestID);
                s_TaskProgress = taskData.Progress.ToString();
                state = taskData.EState;
                // Reuses the pooled cell at the same index when one exists, so cell order follows
                // the sorted quest order.
                if (list_TaskCells.Count > i)
                {
                    list_TaskCells[i].SetActive(true);
                    list_TaskCells[i].GetComponent<UI_Cell_CourtyardTask>().LoadTask(task, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex, s_TaskProgress, taskStyle, state);
                }
                else
                {
                    //如果没有的话生成新的添加进去
                    GameObject go = NGUITools.AddChild(m_CellRoot, m_TaskCell);
                    // Added to the pool before loading, so the next ShowTask call reuses it.
                    list_TaskCells.Add(go);
                    go.SetActive(true);
                    go.GetComponent<UI_Cell_CourtyardTask>().LoadTask(task, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex, s_TaskProgress, taskStyle, state);
                }
            }
            // Lays the grid out now and again on its next update, so hidden and reactivated cells
            // end up in order.
            m_CellRoot.GetComponent<UIGrid>().Reposition();
            m_CellRoot.GetComponent<UIGrid>().repositionNow = true;
        }

        /// <summary>
        /// The new modifier hides an inherited member with the same name; this field counts seconds
        /// since the last red point check.
        /// </summary>
        private new float timer;
        private void Update()
        {
            timer += Time.deltaTime;
            // Checks twice a second rather than every frame. Because the timer is reset to 0, any
            // time past 0.5 is dropped, so the interval is never shorter than half a second.
            if (timer >= 0.5)
            {
                redPoint.SetActive(CheckDailyTaskRedPointState());
                timer = 0;
            }

        }

        /// <summary>
        /// 每日任务中有空余奖励可以领则显示红点
        /// </summary>
        bool CheckDailyTaskRedPointState()
        {
            // True when at least one quest in CourtyardLevelQuestList is in the completed state.
            // Count walks the whole list even after the first match.
            return CSingleton<ClientTask>.Singleton.CourtyardLevelQuestList.Count(x => x.EState == eQuestState.eQuestState_Completed) > 0;
        }

        protected override void CloseWnd()
        {
            base.CloseWnd();
        }
    }
}
