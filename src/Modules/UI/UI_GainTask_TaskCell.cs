/*
 * A task cell that shows one quest's name with progress, its description, and either a go button
 * or a finished marker. InitUI looks up the quest config and the client's quest record by id and
 * caches the config. Refresh, IsLimitTime and the button handler all read that cached config, so
 * InitUI must run before them. The go button jumps to the quest's target panel only when
 * f_JumpPanel is 1.
 */
using System;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_GainTask_TaskCell : UI_BaseWidget
    {
        [SerializeField]
        GameObject m_BtnGo;
        [SerializeField]
        UILabel m_LabelTaskName;
        [SerializeField]
        UILabel m_LabelTaskInfo;
        [SerializeField]
        GameObject m_Finished;

        private Item_t_quest _config;

        /// <summary>
        /// True for event type 6, the same type whose progress is shown divided by 60.
        /// </summary>
        public bool IsLimitTime => _config.f_Event == 6;

        private void Awake()
        {
            UIEventListener.Get(m_BtnGo).onClick = GotoOtherPanel;
        }

        bool canJump = false;

        private void GotoOtherPanel(GameObject go)
        {
            if (canJump)
            {
                EQuest_Complete_Type eType = (EQuest_Complete_Type)_config.f_Event;
                CommonFunJump.Singleton.QuestJump(eType, UIFlag.none, UIFlag.ui_task);
            }
        }

        public void Refresh()
        {
            // Re-reads the quest state for the task cached by the last InitUI.
            InitUI(_config.f_TaskId);
        }

        public void InitUI(uint taskId)
        {
            canJump = Config_t_quest.Singleton.GetConfig(taskId).f_JumpPanel == 1;
            ClientData.ClientQuestData questData = CSingleton<ClientTask>.Singleton.GetQuestInfoById(taskId);
            _config = questData.ConfigData;

            if (_config.f_Event == 6)
            {
                // Event 6 shows both values divided by 60 with integer division, so 150/300 reads
                // 2/5.
                m_LabelTaskName.text = $"{_config.f_TaskName}  {questData.Progress / 60}/{questData.ConfigData.f_Value / 60}";
            }
            else
            {
                m_LabelTaskName.text = $"{_config.f_TaskName}  {questData.Progress}/{questData.ConfigData.f_Value}";
            }

            m_LabelTaskInfo.text = _config.f_Describe;

            // A task that cannot jump darkens the button sprite and the label on its first child.
            if (!canJump)
            {
                m_BtnGo.GetComponent<UISprite>().color = Color.black;
                m_BtnGo.gameObject.transform.GetChild(0).GetComponent<UILabel>().color = new Color(82 / 255.0f, 82 / 255.0f, 82 / 255.0f, 205 / 255.0f);
            }

            ClientData.ClientQuestData clientQuestData = CSingleton<ClientTask>.Singleton.GetQuestInfoById(taskId);
            // Completed and rewarded quests both show the finished marker and hide the go button.
            if ((clientQuestData != null && clientQuestData.EState == JallaRa.eQuestState.eQuestState_Completed) || (clientQuestData.EState == JallaRa.eQuestState.eQuestState_HasReward))
            {
                m_Finished.SetActive(true);
                m_BtnGo.SetActive(false);
            }
            else
            {
                m_Finished.SetActive(false);
                m_BtnGo.SetActive(true);
            }
        }
        public void Reset()
        {
        }

        /// <summary>
        /// Clones this cell under parent through the generic Instantiate helper.
        /// </summary>
        public UI_GainTask_TaskCell Instantiate(Transform parent)
        {
            return this.Instantiate<UI_GainTask_TaskCell>(parent);
        }
    }
}
