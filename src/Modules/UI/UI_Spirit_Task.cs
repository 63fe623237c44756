/*
 * Drives a spirit-quest window with a main tab that holds main-line and growth sub-tabs, and a
 * daily tab that holds collect and fight sub-tabs. InitData pulls quest lists from the ClientTask
 * singleton. The Show methods then pick one quest into curChooseTask, and ShowTaskProcessInfo
 * fills the detail panel, buttons and rewards from it. Claiming a reward sends a submit request.
 * On success, the reply re-reads the lists one second later and redraws the current tab. Red dots
 * on each tab are keyed by widget hash strings, lit on task changes and removed on hide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// Implements ILittleRedPointable so a red-point manager can take this window's dots through
    /// GetLittleRedPoint.
    /// </summary>
    public class UI_Spirit_Task : UIWndBase,ILittleRedPointable
    {
        /// <summary>
        /// Three reward slots, so ShowRewardsInfo can show at most three rewards. Extra rewards are
        /// dropped.
        /// </summary>
        [SerializeField] private UI_Spirit_TaskRewardCell[] m_RewardsArr = new UI_Spirit_TaskRewardCell[3];
        [SerializeField] private GameObject m_Btn_Close;
        [SerializeField] private UITextureEx m_Tex_BG;
        [SerializeField] private UITextureEx m_Tex_TuanZi;
        /// <summary>
        /// Index 0 is the main tab and index 1 is the daily tab. OnModeChange, the red-point keys
        /// and OnShowWnd all depend on this order.
        /// </summary>
        [SerializeField] private UICheckBox[] tagCheckBox;//切换日常与主线任务

        [SerializeField] private GameObject m_Root_Main;
        [SerializeField] private GameObject m_Root_Daily;
        [SerializeField] private GameObject m_Root_NoTaskToot;

        [Header("主线任务")]
        [SerializeField] private UILabel m_Label_Main_Line_FirstTitle;
        [SerializeField] private UILabel m_Label_Main_Line_SecondTitle;
        [SerializeField] private UISprite m_Spr_Main_Line;//主线任务
        [SerializeField] private GameObject m_Obj_Main_Line_SecondObj;

        [SerializeField] private UILabel m_Label_Growth_Line_FirstTitle;
        [SerializeField] private UILabel m_Label_Growth_Line_SecondTitle;
        [SerializeField] private UISprite m_Spr_Main_Growth;//成长
        [SerializeField] private GameObject m_Obj_Growth_Line_SecondObj;
        [SerializeField] private GameObject m_Obj_Main_Arrow_Main; //展开主线任务的箭头
        [SerializeField] private GameObject m_Obj_Main_Arrow_Growth; //展开成长任务的箭头

        [Header("每日任务")]
        [SerializeField] private UISprite m_Spr_Daily_Collect;//每日采集
        [SerializeField] private UISprite m_Spr_Daily_Fight;//每日战斗
        [SerializeField] private UILabel m_Label_Daily_Collect;
        [SerializeField] private UILabel m_Label_Daily_Fight;
        [SerializeField] private UILabel m_Label_Daily_CollectNum;//今日采集次数

        [Header("任务信息")]
        [SerializeField] private GameObject m_Root_TaskRoot;
        [SerializeField] private UILabel m_Label_TaskInfo_Title;//任务标题
        [SerializeField] private UILabel m_Label_TaskInfo_Discrib;//任务描述
        [SerializeField] private UILabel m_Label_TaskInfo_TaskInfo;//任务信息
        [SerializeField] private UILabel m_Label_TaskInfo_Process;//任务进度
        [SerializeField] private GameObject m_Obj_TaskInfo_State;//任务状态

        [SerializeField] private GameObject m_Btn_TaskInfo_Go;//前往
        [SerializeField] private GameObject m_Btn_TaskInfo_GetReward;//奖励


        /// <summary>
        /// Label colour for the selected sub-tab. unChooseColor is used for the other sub-tab.
        /// </summary>
        private Color chooseColor = new Color(0.9529412f,0.6156863f,0.3137255f);
        private Color unChooseColor = new Color(0.3764706f,0.5921569f,0.8352941f);

        private List<ClientData.ClientQuestData> m_SpiritMainList = new List<ClientData.ClientQuestData>();
        private List<ClientData.ClientQuestData> m_SpiritCollectList = new List<ClientData.ClientQuestData>();
        private List<ClientData.ClientQuestData> m_SpiritGrowthList = new List<ClientData.ClientQuestData>();
        /// <summary>
        /// Read by RefreshData to decide which tab to redraw after a reward is claimed.
        /// </summary>
        private eSpiritTaskMode curMode = eSpiritTaskMode.Daily;
        /// <summary>
        /// Main-tab sub-tab. ShowMainTaskTitleInfo resets it to MainLine when no growth quest is
        /// active, and to Growing otherwise.
        /// </summary>
        private eSpiritTaskMain curMainTaskMode = eSpiritTaskMain.Growing;
        private eSpiritTaskCollect curDailyTaskMode;
        /// <summary>
        /// Local position the expanded second-line object tweens to. Collapsed objects tween back
        /// to the origin.
        /// </summary>
        private Vector3 tweenEndPos = new Vector3(0, -66, 0);
        /// <summary>
        /// The quest shown in the detail panel. It can be null when the chosen list has no matching
        /// quest, and the Go and GetReward clicks act on it.
        /// </summary>
        private ClientData.ClientQuestData curChooseTask;
        /// <summary>
        /// Config row of curChooseTask, set only when ShowTaskProcessInfo finds one. OnGetRewardRes
        /// reads its reward strings, so it must reflect the task that was submitted.
        /// </summary>
        private Item_t_spirit_quest curTaskConfig;

        /// <summary>
        /// Null when the current room is not a SpiritCityRoom. In that case the go-to button cannot
        /// move the player.
        /// </summary>
        private Room.SpiritCityRoom room;

        public static void Create()
        {
            // Opens the window under ui_spirit_task_collect, the same flag SetWndFlag assigns to
            // m_UIID.
            UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_spirit_task_collect, UIFlag.none, false);
        }

        #region UI 基础

        /// <summary>
        /// Wires every click and checkbox handler once per instance, loads the quest lists and
        /// caches the room. Show and hide only handle the task-change subscriptions.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_Btn_Close).onClick = x =>
            {
                Close();
            };
            UIEventListener.Get(m_Btn_TaskInfo_Go).onClick = OnClickGoToTask;
            UIEventListener.Get(m_Btn_TaskInfo_GetReward).onClick = OnClickGetReward;

            UIEventListener.Get(m_Spr_Daily_Collect.gameObject).onClick = OnClickDailyCollectMode;
            UIEventListener.Get(m_Spr_Daily_Fight.gameObject).onClick = OnClickDailyFightMode;
            UIEventListener.Get(m_Spr_Main_Line.gameObject).onClick = OnClickMainLineMode;
            UIEventListener.Get(m_Spr_Main_Growth.gameObject).onClick = OnClickMainGrowthMode;
            for (int i = 0; i < tagCheckBox.Length; i++)
            {
                tagCheckBox[i].onChange = OnModeChange;
            }
            // Loaded here so the lists exist before OnShowWnd calls AutoChooseMode.
            InitData();
            room = AppInterface.RoomModule.GetRoom() as Room.SpiritCityRoom;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Three handlers are added on every show and removed in OnHideWnd. Each one recomputes
            // its dots from the lists, so the bool it receives is not used for the result.
            CSingleton<ClientData.ClientTask>.Singleton.TaskChangeEvent += OnSpiritMainTaskChage;
            CSingleton<ClientData.ClientTask>.Singleton.TaskChangeEvent += OnSpiritDailyTaskChage;
            CSingleton<ClientData.ClientTask>.Singleton.TaskChangeEvent += OnSpiritGrowthTaskChange;
            m_Tex_BG.SetMainTexture("UI_BG/", "Bg_Spirit_Task");
            // Selects the daily tab only if its checkbox is already checked, because OnModeChange
            // ignores unchecked boxes.
            OnModeChange(tagCheckBox[1]);
            // Runs after OnModeChange so it can replace the daily sub-tab that OnModeChange reset
            // to Collect.
            AutoChooseMode();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // The reply to SendMsgSubmitQuest arrives here. RemoveMessage must remove the same
            // handler under the same key.
            Messenger<GameMsg_S2C_SubmitQuestRes>.AddListener("SubmitQuestRes", OnGetRewardRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_SubmitQuestRes>.RemoveListener("SubmitQuestRes", OnGetRewardRes);
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // The fields are reassigned to whatever the singleton currently exposes. Callers run
            // this again before redrawing to pick up server changes.
            m_SpiritMainList = CSingleton<ClientData.ClientTask>.Singleton.SpiritMainQuestList;
            m_SpiritCollectList = CSingleton<ClientData.ClientTask>.Singleton.SpiritCollectQuestList;
            m_SpiritGrowthList = CSingleton<ClientData.ClientTask>.Singleton.SpiritGrowthQuestList;
        }

        /// <summary>
        /// 自动选择日常还是主线
        /// </summary>
        private void AutoChooseMode()
        {
            // With fewer than two daily quests, the selection already made by OnModeChange is kept
            // and nothing is redrawn.
            if (m_SpiritCollectList == null || m_SpiritCollectList.Count < 2)
            {
                return;
            }
            // Defaults to the collect sub-tab, then overrides it only when exactly one quest
            // decides it.
            curMode = eSpiritTaskMode.Daily;
            curDailyTaskMode = eSpiritTaskCollect.Collect;
            // Example: if one MonsterInvation quest is Completed, the count is 1 and Battle is
            // chosen. If both quests are Completed, the count is 2 and Collect stays.
            var canSummentList = m_SpiritCollectList.FindAll(x => x.EState == eQuestState.eQuestState_Completed);
            if (canSummentList.Count == 0)
            {
                // With nothing to claim, a single accepted quest decides the sub-tab. Zero or two
                // accepted quests leave Collect.
                var acceptList = m_SpiritCollectList.FindAll(x => x.EState == eQuestState.eQuestState_Accepted);
                if (acceptList.Count == 1)
                {
                    // Any event other than PetInvation maps to Battle.
                    curDailyTaskMode =  acceptList[0].ConfigData.f_Event == (uint)eReason.PetInvation ? eSpiritTaskCollect.Collect : eSpiritTaskCollect.Battle;
                }
            }
            else if(canSummentList.Count == 1)
            {
                curDailyTaskMode = canSummentList[0].ConfigData.f_Event == (uint) eReason.PetInvation
                    ? eSpiritTaskCollect.Collect
                    : eSpiritTaskCollect.Battle;
            }
            // Always redraws, even when Collect was kept, so the panel matches curDailyTaskMode.
            ShowDailyTask(curDailyTaskMode);
        }

        /// <summary>
        /// 选择模式
        /// </summary>
        /// <param name="box"></param>
        private void OnModeChange(UICheckBox box)
        {
            // Checkbox change events also fire when a box is unchecked, and those are ignored
            // here.
            if (box.value)
            {
                switch (box.mIndex)
                {
                    case 0:
                        {
                            curMode = eSpiritTaskMode.Main;
                            m_Root_Main.SetActive(true);
                            m_Root_Daily.SetActive(false);
                            // Must come before ShowMainTask because it re-reads the lists and sets
                            // curMainTaskMode, which ShowMainTask then uses.
                            ShowMainTaskTitleInfo();
                            ShowMainTask(curMainTaskMode);
                            m_Label_Daily_CollectNum.gameObject.SetActive(false);
                            // The selected tab's sprite is hidden and the other tab's is shown.
                            tagCheckBox[0].GetComponent<UISprite>().enabled = false;
                            tagCheckBox[1].GetComponent<UISprite>().enabled = true;
                        }
                        break;
                    case 1:
                        {
                            curMode = eSpiritTaskMode.Daily;
                            // Picking the daily tab always returns to the collect sub-tab.
                            curDailyTaskMode = eSpiritTaskCollect.Collect;
                            m_Root_Main.SetActive(false);
                            m_Root_Daily.SetActive(true);
                            ShowDailyTask(curDailyTaskMode);
                            m_Label_Daily_CollectNum.gameObject.SetActive(true);
                            tagCheckBox[0].GetComponent<UISprite>().enabled = true;
                            tagCheckBox[1].GetComponent<UISprite>().enabled = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Hides the detail panel when no quest is chosen. Otherwise it sets the buttons by quest
        /// state, looks up the config row and fills the labels and rewards.
        /// </summary>
        private void ShowTaskProcessInfo()
        {
            if (curChooseTask != null)
            {
                m_Root_TaskRoot.SetActive(true); 
                m_Root_NoTaskToot.SetActive(false);
                // Completed means the reward is ready to claim, so only the claim button is shown.
                if (curChooseTask.EState == eQuestState.eQuestState_Completed)
                {
                    m_Btn_TaskInfo_GetReward.SetActive(true);
                    m_Btn_TaskInfo_Go.SetActive(false);
                }
                else if (curChooseTask.EState == eQuestState.eQuestState_HasReward)
                {
                    m_Btn_TaskInfo_GetReward.SetActive(false);
                    m_Btn_TaskInfo_Go.SetActive(false);
                    // The state marker is only ever turned on here. The Show methods turn it off
                    // before each redraw.
                    m_Obj_TaskInfo_State.SetActive(true);
                }
                else
                {
                    m_Btn_TaskInfo_GetReward.SetActive(false);
                    m_Btn_TaskInfo_Go.SetActive(true);
                    // For unfinished quests, Go stays visible only for the two invasion events,
                    // which are the only ones OnClickGoToTask can route.
                    if (curChooseTask.ConfigData.f_Event == (uint)eReason.PetInvation || curChooseTask.ConfigData.f_Event ==(uint)eReason.MonsterInvation)
                    {
                        m_Btn_TaskInfo_Go.SetActive(true);
                    }
                    else
                    {
                        m_Btn_TaskInfo_Go.SetActive(false);
                    }
                }
                // Matched by QuestID. OnClickGoToTask matches by ConfigData.f_TaskId instead.
                curTaskConfig =  Config_t_spirit_quest.Singleton.Array.FirstOrDefault(x => x.f_TaskId == curChooseTask.QuestID);
                if (curTaskConfig != null)
                {
                    m_Label_TaskInfo_Title.text = curTaskConfig.f_Describe;
                    m_Label_TaskInfo_Discrib.text = curTaskConfig.f_StoryDescription;
                    m_Label_TaskInfo_TaskInfo.text = string.Format("[3075B3FF]{0}[-][f3731e]{1}[-]", Localization.Get("任务要求："), curTaskConfig.f_TaskDescription);
                    // Example: Progress 3 and f_Value 10 give a ratio of 3/10 after the
                    // f_TaskProgress text.
                    m_Label_TaskInfo_Process.text = string.Format(Localization.Get("进度： {0}：{1}/{2}"),curTaskConfig.f_TaskProgress, curChooseTask.Progress, curTaskConfig.f_Value);
                    //奖励道具
                    string reward = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy ? curTaskConfig.f_MaleReward : curTaskConfig.f_FemaleReward;
                    // The reward string depends on the player's sex, and OnGetRewardRes makes the
                    // same choice.
                    ShowRewardsInfo(GameHelper.ParseRewardItems(reward));
                }
            }
            else
            {
                m_Root_TaskRoot.SetActive(false);
            }
        }

        /// <summary>
        /// Redraws the daily sub-tab strip, swaps the selected sprite and colours, and chooses the
        /// first collect-list quest whose event matches the sub-tab.
        /// </summary>
        private void ShowDailyTask(eSpiritTaskCollect eCollect)
        {
            // Cleared first so a has-reward marker from the previous task does not remain.
            // ShowTaskProcessInfo turns it back on if needed.
            m_Obj_TaskInfo_State.SetActive(false);
            m_Label_Daily_CollectNum.text =
                string.Format(Localization.Get("今日采集次数{0}/{1}"), CSingleton<ClientData.ClientSpirit>.Singleton.SelfCollectGatherTimes,
                    CSingleton<ClientData.ClientSpirit>.Singleton.DayCollectGatherTimes);
            if (eCollect == eSpiritTaskCollect.Collect)
            {
                // "tag_task_3" marks the selected sub-tab and "tag_task_4" marks the unselected
                // one, matching ShowMainTask.
                m_Spr_Daily_Collect.spriteName = "tag_task_3";
                m_Spr_Daily_Fight.spriteName = "tag_task_4";
                m_Label_Daily_Collect.color = chooseColor;
                m_Label_Daily_Fight.color = unChooseColor;
                // Find returns null if no PetInvation quest exists, and ShowTaskProcessInfo then
                // hides the detail panel.
                curChooseTask = m_SpiritCollectList.Find(x =>x.ConfigData.f_Event == (uint)eReason.PetInvation);
                
            }
            else
            {
                m_Spr_Daily_Collect.spriteName = "tag_task_4";
                m_Spr_Daily_Fight.spriteName = "tag_task_3";
                m_Label_Daily_Collect.color = unChooseColor;
                m_Label_Daily_Fight.color = chooseColor;
                curChooseTask = m_SpiritCollectList.Find(x =>x.ConfigData.f_Event ==  (uint)eReason.MonsterInvation);
            }
            ShowTaskProcessInfo();
        }

        /// <summary>
        /// Same pattern for the main tab. The chosen list's first Accepted or Completed quest
        /// becomes current, and its second-line object slides open while the other slides closed.
        /// </summary>
        private void ShowMainTask(eSpiritTaskMain taskMain)
        {
            m_Obj_TaskInfo_State.SetActive(false);
            if (taskMain ==eSpiritTaskMain.Growing)
            {
                m_Spr_Main_Line.spriteName = "tag_task_4";
                m_Spr_Main_Growth.spriteName = "tag_task_3";
                m_Label_Main_Line_FirstTitle.color = unChooseColor;
                m_Label_Main_Line_SecondTitle.color = unChooseColor;
                m_Label_Growth_Line_FirstTitle.color = chooseColor;
                m_Label_Growth_Line_SecondTitle.color = chooseColor;
                // Quests in other states, such as HasReward, are skipped. If none qualify,
                // curChooseTask is null.
                curChooseTask = m_SpiritGrowthList.Count > 0 ? m_SpiritGrowthList.FirstOrDefault(x => x.EState == eQuestState.eQuestState_Accepted || x.EState == eQuestState.eQuestState_Completed) : null;
                // Tween duration is 0.1 seconds. The open target is tweenEndPos and the closed
                // target is the origin.
                AnimationTween(m_Obj_Growth_Line_SecondObj, true);
                AnimationTween(m_Obj_Main_Line_SecondObj, false);
            }
            else
            {
                m_Spr_Main_Line.spriteName = "tag_task_3";
                m_Spr_Main_Growth.spriteName = "tag_task_4";
                m_Label_Main_Line_FirstTitle.color = chooseColor;
                m_Label_Main_Line_SecondTitle.color = chooseColor;
                m_Label_Growth_Line_FirstTitle.color = unChooseColor;
                m_Label_Growth_Line_SecondTitle.color = unChooseColor;
                curChooseTask = m_SpiritMainList.Count > 0 ? m_SpiritMainList.FirstOrDefault(x => x.EState == eQuestState.eQuestState_Accepted || x.EState == eQuestState.eQuestState_Completed) : null;
                AnimationTween(m_Obj_Main_Line_SecondObj, true);
                AnimationTween(m_Obj_Growth_Line_SecondObj, false);
            }
            ShowTaskProcessInfo();
        }

        /// <summary>
        /// 根据主线任务装备任务显示任务标题
        /// </summary>
        private void ShowMainTaskTitleInfo()
        {
            //刷新数据
            InitData();

            m_Spr_Main_Growth.gameObject.SetActive(false);
            m_Spr_Main_Line.gameObject.SetActive(false);
            var curGrowthTask = m_SpiritGrowthList.FirstOrDefault(x => x.EState == eQuestState.eQuestState_Accepted || x.EState == eQuestState.eQuestState_Completed);
            var curMainTask = m_SpiritMainList.FirstOrDefault(x => x.EState == eQuestState.eQuestState_Accepted || x.EState == eQuestState.eQuestState_Completed);

            // The growth sub-tab is preferred when it has an active quest.
            curMainTaskMode = curGrowthTask == null ? eSpiritTaskMain.MainLine : eSpiritTaskMain.Growing;
            // With no active quest in either list, the no-task root is shown and the titles are
            // left unchanged. The following ShowMainTask then finds no quest and hides the detail
            // panel.
            if (curGrowthTask ==null && curMainTask == null)
            {
                m_Root_TaskRoot.SetActive(false);
                m_Root_NoTaskToot.SetActive(true);
                return;
            }
            if (curGrowthTask != null)
            {
                m_Spr_Main_Growth.gameObject.SetActive(true);
                var growthConfig = Config_t_spirit_quest.Singleton.Array.FirstOrDefault(x => x.f_TaskId == curGrowthTask.QuestID);
                m_Label_Growth_Line_FirstTitle.text = growthConfig.f_TaskTitleOne;
                m_Label_Growth_Line_SecondTitle.text = growthConfig.f_TaskTitleTwo;
            }
            if (curMainTask != null)
            {
                m_Spr_Main_Line.gameObject.SetActive(true);
                var mainConfig = Config_t_spirit_quest.Singleton.Array.FirstOrDefault(x => x.f_TaskId == curMainTask.QuestID);
                m_Label_Main_Line_FirstTitle.text = mainConfig.f_TaskTitleOne;
                m_Label_Main_Line_SecondTitle.text = mainConfig.f_TaskTitleTwo;
            }
        }

        #endregion

        #region 点击

        /// <summary>
        /// Returns early when the sub-tab is already selected, so repeated clicks do not redraw.
        /// </summary>
        private void OnClickDailyCollectMode(GameObject go)
        {
            if (curDailyTaskMode == eSpiritTaskCollect.Collect)
            {
                return;
            }
            curDailyTaskMode = eSpiritTaskCollect.Collect;
            ShowDailyTask(curDailyTaskMode);
        }

        private void OnClickDailyFightMode(GameObject go)
        {
            if (curDailyTaskMode == eSpiritTaskCollect.Battle)
            {
                return;
            }
            curDailyTaskMode = eSpiritTaskCollect.Battle;
            ShowDailyTask(curDailyTaskMode);
        }

        /// <summary>
        /// The expand arrows are switched only on clicks, not when the tab is entered through
        /// OnModeChange.
        /// </summary>
        private void OnClickMainLineMode(GameObject go)
        {
            if (curMainTaskMode == eSpiritTaskMain.MainLine)
            {
                return;
            }
            curMainTaskMode = eSpiritTaskMain.MainLine;
            ShowMainTask(curMainTaskMode);
            m_Obj_Main_Arrow_Growth.SetActive(false);
            m_Obj_Main_Arrow_Main.SetActive(true);
        }

        private void OnClickMainGrowthMode(GameObject go)
        {
            if (curMainTaskMode == eSpiritTaskMain.Growing)
            {
                return;
            }
            curMainTaskMode = eSpiritTaskMain.Growing;
            ShowMainTask(curMainTaskMode);
            m_Obj_Main_Arrow_Growth.SetActive(true);
            m_Obj_Main_Arrow_Main.SetActive(false);
        }

        /// <summary>
        /// Monster-invasion quests open the fight area window with this window's id. Other quests
        /// walk the local player to the configured coordinate. Every path past the null check
        /// closes this window.
        /// </summary>
        private void OnClickGoToTask(GameObject go)
        {
            if (curChooseTask == null)
            {
                return;
            }
            if (curChooseTask.ConfigData.f_Event == (uint) eReason.MonsterInvation)
            {
               UI_Spirit_Fight_AreaWnd.Create(m_UIID);
            }
            else
            {
                // An empty coordinate string or a missing config or room skips the move, but the
                // window still closes.
                var config =  Config_t_spirit_quest.Singleton.Array.FirstOrDefault(x => x.f_TaskId == curChooseTask.ConfigData.f_TaskId);
                if (config != null && room != null && config.f_Coordinate != "")
                {
                    Vector3 pos = Vector3.zero;
                    // The position starts at the origin, and Parse3DPos writes into it through the
                    // ref parameter.
                    GameHelper.Parse3DPos(config.f_Coordinate, ref pos); 
                    room.LocalPlayer.MoveTo(pos);
                }
            }
            Close();
        }

        /// <summary>
        /// Only a Completed quest is submitted. The result comes back through OnGetRewardRes.
        /// </summary>
        private void OnClickGetReward(GameObject go)
        {
            if (curChooseTask !=null && curChooseTask.EState == eQuestState.eQuestState_Completed)
            {
                CSingleton<ClientData.ClientTask>.Singleton.SendMsgSubmitQuest(curChooseTask.QuestID);
            }
        }

        private void AnimationTween(GameObject _Obj, bool isOpen)
        {
            TweenPosition.Begin(_Obj, 0.1f, isOpen ? tweenEndPos : Vector3.zero);
        }

        #endregion

        #region 网络消息

        /// <summary>
        /// 奖励道具
        /// </summary>
        /// <param name="rewards"></param>
        private void ShowRewardsInfo(List<RewardItemElem> rewards)
        {
            for (int i = 0; i < m_RewardsArr.Length; i++)
            {
                if (i >= rewards.Count)
                {
                    m_RewardsArr[i].gameObject.SetActive(false);
                    continue;
                }
                m_RewardsArr[i].gameObject.SetActive(true);
                m_RewardsArr[i].Init(rewards[i]);
            }
        }

        /// <summary>
        /// Handles the submit reply. A zero code schedules a refresh and shows the reward popup.
        /// Any other code is shown as a localized message keyed by the code's text.
        /// </summary>
        private void OnGetRewardRes(GameMsg_S2C_SubmitQuestRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode == 0)
            {
                //刷数据
                Invoke("RefreshData", 1f);
                // The rewards come from curTaskConfig, the row of the currently selected quest,
                // with the same sex choice as ShowTaskProcessInfo.
                var rewards = GameHelper.ParseRewardItems(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy ? curTaskConfig.f_MaleReward : curTaskConfig.f_FemaleReward);
                //展示领取奖励
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, rewards);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }
        }

        /// <summary>
        /// Re-reads the lists and redraws whichever tab curMode names. On the main tab, the titles
        /// are redrawn first because they can change curMainTaskMode.
        /// </summary>
        private void RefreshData()
        {
            //获取的时候，更新下任务列表数据并且刷新显示
            InitData();
            if (curMode ==eSpiritTaskMode.Main)
            {
                ShowMainTaskTitleInfo();
                ShowMainTask(curMainTaskMode);
            }
            else
            {
                ShowDailyTask(curDailyTaskMode);
            }
        }
        #endregion

        /// <summary>
        /// Removes the three task-change handlers added in OnShowWnd, and drops each red-point
        /// driver by the same hash-string key used in GetLittleRedPoint.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            CSingleton<ClientData.ClientTask>.Singleton.TaskChangeEvent -= OnSpiritMainTaskChage;
            CSingleton<ClientData.ClientTask>.Singleton.TaskChangeEvent -= OnSpiritDailyTaskChage;
            CSingleton<ClientData.ClientTask>.Singleton.TaskChangeEvent -= OnSpiritGrowthTaskChange;
            LittleRedPointManager.Singleton.RemoveEventDrive(tagCheckBox[0].GetHashCode().ToString());
            LittleRedPointManager.Singleton.RemoveEventDrive(m_Spr_Main_Line.GetHashCode().ToString());
            LittleRedPointManager.Singleton.RemoveEventDrive(tagCheckBox[1].GetHashCode().ToString());
            LittleRedPointManager.Singleton.RemoveEventDrive(m_Spr_Daily_Collect.GetHashCode().ToString());
            LittleRedPointManager.Singleton.RemoveEventDrive(m_Spr_Daily_Fight.GetHashCode().ToString());
            LittleRedPointManager.Singleton.RemoveEventDrive(m_Spr_Main_Growth.GetHashCode().ToString());
        }

        /// <summary>
        /// Sets the id that Create opens with and that OnClickGoToTask passes to the fight area
        /// window.
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_task_collect;
        }

        /// <summary>
        /// 注册小红点
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LittleRedPoint> GetLittleRedPoint()
        {
            yield return new LittleRedPoint(eFuncOpenKey.Spirit, tagCheckBox[0].gameObject.GetComponent<UIWidget>(), new Vector3(45f, 32f), tagCheckBox[0].GetHashCode().ToString());
            yield return new LittleRedPoint(eFuncOpenKey.Spirit, m_Spr_Main_Line.gameObject.GetComponent<UIWidget>(), new Vector3(112f, 32f), m_Spr_Main_Line.GetHashCode().ToString());
            OnSpiritMainTaskChage(true);
            yield return new LittleRedPoint(eFuncOpenKey.Spirit, tagCheckBox[1].gameObject.GetComponent<UIWidget>(), new Vector3(45f, 32f), tagCheckBox[1].GetHashCode().ToString());
            yield return new LittleRedPoint(eFuncOpenKey.Spirit, m_Spr_Daily_Collect.gameObject.GetComponent<UIWidget>(), new Vector3(112f, 32f), m_Spr_Daily_Collect.GetHashCode().ToString());
            yield return new LittleRedPoint(eFuncOpenKey.Spirit, m_Spr_Daily_Fight.gameObject.GetComponent<UIWidget>(), new Vector3(112f, 32f), m_Spr_Daily_Fight.GetHashCode().ToString());
            OnSpiritDailyTaskChage(true);
            yield return new LittleRedPoint(eFuncOpenKey.Spirit, m_Spr_Main_Growth.gameObject.GetComponent<UIWidget>(), new Vector3(112f, 32f), m_Spr_Main_Growth.GetHashCode().ToString());
            OnSpiritGrowthTaskChange(true);
        }

        private void OnSpiritMainTaskChage(bool add)
        {
            // The main tab's dot is lit if any main-line or growth quest is Completed.
            add = CSingleton<ClientData.ClientTask>.Singleton.SpiritMainQuestList.Find(_ => _.EState == eQuestState.eQuestState_Completed) != null ||
                                    CSingleton<ClientData.ClientTask>.Singleton.SpiritGrowthQuestList.Find(_ => _.EState == eQuestState.eQuestState_Completed) != null;

            LittleRedPointManager.Singleton.Show(tagCheckBox[0].GetHashCode().ToString(), add);
            // The main-line sub-tab's dot only considers the main list. The growth sub-tab's dot
            // is set in OnSpiritGrowthTaskChange.
            add = CSingleton<ClientData.ClientTask>.Singleton.SpiritMainQuestList.Find(_ => _.EState == eQuestState.eQuestState_Completed) != null;

            LittleRedPointManager.Singleton.Show(m_Spr_Main_Line.GetHashCode().ToString(), add);
        }

        private void OnSpiritDailyTaskChage(bool add)
        {
            // A missing PetInvation or MonsterInvation quest counts as not claimable. The daily
            // tab's dot is set if either is claimable.
            var d1 = CSingleton<ClientData.ClientTask>.Singleton.SpiritCollectQuestList.Exists(_ => _.ConfigData.f_Event == (uint)eReason.PetInvation && _.EState == eQuestState.eQuestState_Completed);
            LittleRedPointManager.Singleton.Show(m_Spr_Daily_Collect.GetHashCode().ToString(), d1);
            add = CSingleton<ClientData.ClientTask>.Singleton.SpiritCollectQuestList.Exists(_ => _.ConfigData.f_Event == (uint)eReason.MonsterInvation && _.EState == eQuestState.eQuestState_Completed);

            LittleRedPointManager.Singleton.Show(m_Spr_Daily_Fight.GetHashCode().ToString(), add);
            // Example: a claimable collect quest and no claimable fight quest light the collect
            // dot and the daily tab's dot, but not the fight dot.
            add = d1 || add;
            LittleRedPointManager.Singleton.Show(tagCheckBox[1].GetHashCode().ToString(), add);
        }

        private void OnSpiritGrowthTaskChange(bool add)
        {
            // Lit when any growth quest is Completed, so the reward can be claimed.
            add = CSingleton<ClientData.ClientTask>.Singleton.SpiritGrowthQuestList.Find(_ => _.EState == eQuestState.eQuestState_Completed) != null;

            LittleRedPointManager.Singleton.Show(m_Spr_Main_Growth.GetHashCode().ToString(), add);
        }




        /// <summary>
        /// Selects which root OnModeChange shows and which tab RefreshData redraws.
        /// </summary>
        public enum eSpiritTaskMode
        {
            Main,//主线
            Daily//日常
        }

        /// <summary>
        /// Collect shows the PetInvation quest and Battle shows the MonsterInvation quest from the
        /// collect list.
        /// </summary>
        public enum eSpiritTaskCollect
        {
            Collect,//采集
            Battle//战斗
        }

        /// <summary>
        /// MainLine reads the main quest list and Growing reads the growth quest list.
        /// </summary>
        public enum eSpiritTaskMain
        {
            MainLine,//主线任务
            Growing//成长任务
        }
    }

}
