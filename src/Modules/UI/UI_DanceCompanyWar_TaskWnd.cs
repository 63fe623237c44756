/*
 * Shows the daily dance company war quests in two tabs, support and perform, and handles claiming
 * their rewards. The tab choice sets taskType and points taskList at one of ClientTask's daily
 * quest lists; ResetPanel sizes the wrap content to that list and OnInitializeItem fills each
 * visible cell. Claims come back either as one batch reply for every completed quest or as a
 * single-quest submit reply. Both replies show the reward window, refresh the panel and ask
 * ClientDanceCompany for fresh war info. Listeners added at awake are removed on hide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using JallaRa;
using Common.Messenger;
using Modules;

namespace Modules.UI
{
    public class UI_DanceCompanyWar_TaskWnd : UIWndBase
    {
        [SerializeField]
        private UI_TagManager tagManager;

        [SerializeField]
        GameObject cellPrefab;

        [SerializeField]
        private UIWrapContentHelper wrapContent;

        [SerializeField]
        GameObject BtnReceiveAll;

        [SerializeField]
        GameObject LabelNoTask;

        private List<UI_Cell_DanceCompanyWar_Task> listRank = new List<UI_Cell_DanceCompanyWar_Task>();
        private List<ClientQuestData> taskList = new List<ClientQuestData>();
        /// <summary>
        /// Doubles as the tab index: TagChooseHandle maps 0 to support and 1 to perform, and
        /// OnShowWnd casts it back to int for SetSelectedIndex.
        /// </summary>
        private DCWTaskType taskType;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_company_war_task;
        }

        public override void InitWndOnAwake()
        {
            //活动结束后，不显示领取所有奖励按键
            DCWStageType stage = ClientDanceCompany.Singleton.GetCurDCWStageType();
            // The stage is read once at awake, so the button's visibility reflects the stage at
            // the time the window was built.
            if (stage == DCWStageType.EDanceGroupFightState_End || stage == DCWStageType.EDanceGroupFightState_Settle)
            {
                BtnReceiveAll.SetActive(false);
            }
            UIEventListener.Get(BtnReceiveAll).onClick = OneKeyGetAllReward;
            ClientTask.Singleton.BatchSubmitQuestRes += BatchSubmitQuestRes;
            // Single-quest submit replies, separate from the batch reply handled by
            // BatchSubmitQuestRes.
            Messenger<GameMsg_S2C_SubmitQuestRes>.AddListener("SubmitQuestRes", OnGetRewardRes);
            Messenger.AddListener(ClientDanceCompany.RefreshDCWTask, RefreshDCWTask);
            Messenger.AddListener(ClientDanceCompany.RefreshDCWTask_NewDay, RefreshDCWTask_NewDay);
            tagManager.onChooseHandle += TagChooseHandle;
            wrapContent.onInitItem = OnInitializeItem;
        }

        void RefreshDCWTask()
        {
            // Only redraws rows from the list taskList already points at; unlike
            // RefreshDCWTask_NewDay it does not re-read ClientTask.
            ResetPanel(false);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Defaults to the support tab; a TaskTag passed as ExData picks the starting tab
            // instead.
            taskType = DCWTaskType.support;
            if (wndData.ExData != null)
            {
                var tag = wndData.ExData as TaskTag;
                taskType = tag.Tag;
            }
            tagManager.SetSelectedIndex((int)taskType);
            TagChooseHandle((int)taskType);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            ClientTask.Singleton.BatchSubmitQuestRes -= BatchSubmitQuestRes;
            Messenger<GameMsg_S2C_SubmitQuestRes>.RemoveListener("SubmitQuestRes", OnGetRewardRes);
            Messenger.RemoveListener(ClientDanceCompany.RefreshDCWTask, RefreshDCWTask);
            Messenger.RemoveListener(ClientDanceCompany.RefreshDCWTask_NewDay, RefreshDCWTask_NewDay);
        }

        void RefreshDCWTask_NewDay()
        {
            // Re-reads the current tab's list from ClientTask so a new day's quests are shown; any
            // other value falls back to the support list.
            switch ((int)taskType)
            {
                case 0:
                    taskList = ClientTask.Singleton.DanceCompanyWarDayQuest_Support;
                    break;
                case 1:
                    taskList = ClientTask.Singleton.DanceCompanyWarDayQuest_Perform;
                    break;
                default:
                    taskList = ClientTask.Singleton.DanceCompanyWarDayQuest_Support;
                    break;
            }
            ResetPanel(false);
        }

        public void ResetPanel(bool isResetPanel)
        {
            if (!wrapContent.WasInitPrefab)
            {
                List<GameObject> list = wrapContent.PrepareCell(cellPrefab);
                for (int i = 0, imax = list.Count; i < imax; ++i)
                {
                    UI_Cell_DanceCompanyWar_Task cell = list[i].GetComponent<UI_Cell_DanceCompanyWar_Task>();
                    listRank.Add(cell);
                }
            }
            // Set from taskList.Count on each call, so an empty list gives zero rows and
            // LabelNoTask is shown instead.
            wrapContent.SetItemRange(taskList.Count);
            if (isResetPanel)
            {
                wrapContent.ResetPanelAndClildPos();
            }
            else
            {
                wrapContent.ResetChildPositions();
            }
            if (taskList.Count == 0) { LabelNoTask.SetActive(true); } else { LabelNoTask.SetActive(false); }
        }

        //tab页切换
        private void TagChooseHandle(int index)
        {
            switch (index)
            {
                case 0:
                    taskType = DCWTaskType.support;
                    taskList = ClientTask.Singleton.DanceCompanyWarDayQuest_Support;
                    break;
                case 1:
                    taskType = DCWTaskType.perform;
                    taskList = ClientTask.Singleton.DanceCompanyWarDayQuest_Perform;
                    break;
                default:
                    // Any other index loads the support list but leaves taskType as it was.
                    taskList = ClientTask.Singleton.DanceCompanyWarDayQuest_Support;
                    break;
            }
            ResetPanel(true);
        }

        //给预设赋值
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Guards rows beyond the list; wrapIndex selects the recycled cell and minIndex the
            // quest.
            if (minIndex < taskList.Count)
            {
                listRank[wrapIndex].InitItem(taskList[minIndex]);
            }
        }

        void OneKeyGetAllReward(GameObject go)
        {
            List<uint> listQuest = new List<uint>();
            // Only quests in the completed state are sent; for example, with states Completed,
            // other and Completed, two IDs go out in one batch request.
            for (int i = 0; i < taskList.Count; i++)
            {
                if (taskList[i].EState == eQuestState.eQuestState_Completed)
                {
                    listQuest.Add(taskList[i].QuestID);
                }
            }
            if (listQuest.Count > 0)
            {
                ClientTask.Singleton.SendMsgBatchSubmitQuest(listQuest);
            }
            else
            {
                // Nothing is sent when no quest is completed; a tip is shown instead.
                UIMessageMgr.ShowMessageTips(Localization.Get("暂无可领取奖励"));
            }
        }

        //批量交任务回应
        void BatchSubmitQuestRes(List<uint> questIds)
        {
            // Rewards from all submitted quests are merged into one list so a single reward window
            // shows them all; repeated items stay as separate entries.
            List<ClientItemData> listAllRewards = new List<ClientItemData>();
            for (int i = 0, imax = questIds.Count; i < imax; ++i)
            {
                listAllRewards.AddRange(ClientTask.Singleton.GetQuestRewardById(questIds[i]));
            }
            List<RewardItemElem> reDatas = new List<RewardItemElem>();
            for (int i = 0, imax = listAllRewards.Count; i < imax; i++)
            {
                // Copies the item ID, count and maturity timestamp into the element type the
                // reward window takes.
                RewardItemElem tempReward = new RewardItemElem();
                tempReward.m_nItemID = listAllRewards[i].ItemID;
                tempReward.m_nCount = listAllRewards[i].Count;
                tempReward.m_nMatune = listAllRewards[i].MatureTimestamp;
                reDatas.Add(tempReward);
            }
            UIManager.ShowUISync(UIFlag.ui_item_reward, reDatas);
            ResetPanel(false);
            ClientDanceCompany.Singleton.GetDCWInfo();
        }

        private void OnGetRewardRes(GameMsg_S2C_SubmitQuestRes msg)
        {
            // The wait indicator is closed before the result is checked, so it also closes on
            // failure.
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg.m_nMsgCode == 0)
            {
                Item_t_quest configData = Config_t_quest.Singleton.GetConfig(msg.m_nQuestID);
                // Rewards come from the quest config, which has separate male and female reward
                // fields chosen by the player's sex.
                List<RewardItemElem> reDatas = GameHelper.ParseRewardItems(ClientPlayer.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? configData.f_MaleReward : configData.f_FemaleReward);
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, reDatas, UIFlag.none);
                ResetPanel(false);
                ClientDanceCompany.Singleton.GetDCWInfo();
            }
            else
            {
                // A nonzero code is itself used as the localization key for the error text.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
            }
        }
    }
    /// <summary>
    /// Carried in UIWndData.ExData to open the task window on a chosen tab.
    /// </summary>
    public class TaskTag
    {
        public DCWTaskType Tag;
        public TaskTag(DCWTaskType tag)
        {
            Tag = tag;
        }
    }
}
