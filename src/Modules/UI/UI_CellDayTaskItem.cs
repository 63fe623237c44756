/*
 * Renders one daily-task row and handles its single action. InitData reads the quest config for
 * the quest ID it is given, and fills the name, description, icon, progress text and slider, and
 * the first reward for the current player's sex. It then sets button visibility from the quest
 * state. Awake points both buttons at ClickGetTaskAward, which either shows a tip, jumps to
 * another panel and closes the star light window, or submits the quest through ClientTask. Hide
 * clears the stored quest, and the red point created here treats a cleared row the same as a
 * completed one.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_CellDayTaskItem : MonoBehaviour {
        /// <summary>
        /// Compared with the config's f_Event. Quests of this event type have their progress
        /// numbers divided by 60 for display.
        /// </summary>
        private const uint OnlineTime = 6;

        [SerializeField] private UISprite m_SpriteStart;
        [SerializeField] private UILabel m_SpriteStartLabel;
        [SerializeField] private UILabel m_LabelDec;
        [SerializeField] private UILabel m_LabelName;
        [SerializeField] private UILabel m_LabelPlan;
        [SerializeField] private UISlider m_Slider;
        [SerializeField] private UILabel m_LabelAward;
        [SerializeField] private GameObject m_BtnGetTaskAward;
        [SerializeField] private GameObject m_BtnGO;
        [SerializeField] private GameObject m_ObjRedPoint;
        [SerializeField] private UISprite m_taskIcon;

        private uint m_TaskId = 0;
        private Item_t_quest m_config;
        private ClientQuestData m_taskInfo;
        public ClientQuestData TaskInfo {
            get {
                return m_taskInfo;
            }
        }

        public void Awake() {
            UIEventListener.Get(m_BtnGetTaskAward).onClick = ClickGetTaskAward;
            UIEventListener.Get(m_BtnGO).onClick = ClickGetTaskAward;
        }

        public void InitData(ClientQuestData taskInfo) {
            m_config = Config_t_quest.Singleton.GetConfig(taskInfo.QuestID);
            m_taskInfo = taskInfo;
            m_TaskId = taskInfo.QuestID;
            m_LabelDec.text = m_config.f_Describe;
            m_LabelName.text = m_config.f_TaskName;
            m_taskIcon.spriteName = m_config.f_TaskIcon.ToString();
            uint totalProgress = m_config.f_Value;
            uint progress = taskInfo.Progress;

            // Integer division. Example: progress 125 out of 600 shows as 2/10.
            if (m_config.f_Event == OnlineTime) {
                totalProgress /= 60;
                progress /= 60;
            }

            // Progress is clamped so the text never exceeds the total. Example: 7 out of 5 shows
            // as 5/5 and uses the completed format.
            if (progress > totalProgress) {
                progress = totalProgress;
            }

            if (progress >= totalProgress) {
                // NGUI color tags. Below the total, the current number gets its own color.
                m_LabelPlan.text = string.Format("[596b86]{0}/{1}[-]", progress.ToString(), totalProgress.ToString());
            } else {
                m_LabelPlan.text = string.Format("[FF0000]{0}[-][596b86]/{1}[-]", progress.ToString(), totalProgress.ToString());
            }

            // The ratio uses the raw Progress and f_Value, not the scaled or clamped numbers
            // above. The thumb is hidden only when the value is exactly 0.
            m_Slider.value = (float)(taskInfo.Progress / (float)m_config.f_Value);
            m_Slider.thumb.gameObject.SetActive(!(m_Slider.value == 0));
            // Only the first reward's item name and count are shown, so the parsed list must hold
            // at least one entry.
            List<GameHelper.RewardItem> awardList = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.eSex_Male ? GameHelper.ParseRewards(m_config.f_MaleReward) : GameHelper.ParseRewards(m_config.f_FemaleReward);
            Item_t_item item = Config_t_item.Singleton.GetConfig(awardList[0].ItemID);
            m_LabelAward.text = string.Format("{0}+{1}", item.f_Name, awardList[0].ItemCount);

            // Only these three states change visibility. Any other state leaves the widgets as a
            // previous InitData set them.
            if (taskInfo.EState == eQuestState.eQuestState_HasReward) {
                m_SpriteStart.gameObject.SetActive(true);
                m_LabelPlan.gameObject.SetActive(false);
                m_BtnGetTaskAward.gameObject.SetActive(false);
                m_BtnGO.gameObject.SetActive(false);
                m_SpriteStart.spriteName = "completed_img";
                m_SpriteStartLabel.text = Localization.Get("已完成");
                m_SpriteStartLabel.color = GameHelper.HexToColor("#ff2c76");
            }

            if (taskInfo.EState == eQuestState.eQuestState_Completed) {
                m_LabelPlan.gameObject.SetActive(true);
                m_BtnGetTaskAward.gameObject.SetActive(true);
                m_BtnGO.gameObject.SetActive(false);
                m_SpriteStart.gameObject.SetActive(false);
            }

            if (taskInfo.EState == eQuestState.eQuestState_Accepted) {
                m_LabelPlan.gameObject.SetActive(true);
                m_SpriteStart.gameObject.SetActive(false);
                m_BtnGetTaskAward.gameObject.SetActive(false);

                // The go button appears only for jump-panel quests, or when the config is null.
                if (m_config != null && m_config.f_JumpPanel != 1) {
                    m_BtnGO.gameObject.SetActive(false);
                } else {
                    m_BtnGO.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Both buttons come here. States other than HasReward and Accepted, including Completed,
        /// go straight to submitting the quest.
        /// </summary>
        public void ClickGetTaskAward(GameObject go) {
            if (this.m_taskInfo.EState == eQuestState.eQuestState_HasReward) {
                UIMessageMgr.ShowMessageTips(Localization.Get("该任务奖励已经领取"));
                return;
            }

            if (this.m_taskInfo.EState == eQuestState.eQuestState_Accepted) {
                // Jump-panel quests open the panel for their event type and close the star light
                // window instead of submitting.
                if (m_config != null && m_config.f_JumpPanel == 1) {
                    if (m_taskInfo != null && m_taskInfo.EState == eQuestState.eQuestState_Accepted) {
                        EQuest_Complete_Type type = (EQuest_Complete_Type)m_config.f_Event;
                        CommonFunJump.Singleton.StarLightJump(type);
                        UIManager.HideUIWnd(UIFlag.ui_star_light);
                        return;
                    }
                } else if (m_config != null && m_config.f_JumpPanel != 1) {
                    UIMessageMgr.ShowMessageTips(Localization.Get("该任务还未完成"));
                    return;
                }
            }

            CSingleton<ClientTask>.Singleton.SendMsgSubmitQuest(m_TaskId);
        }

        public void Hide() {
            if (gameObject.activeSelf) {
                gameObject.SetActive(false);
            }

            // Once this is cleared, the red point predicate returns true, and ClickGetTaskAward
            // must not be called.
            this.m_taskInfo = null;
        }

        public LittleRedPoint CreateRedPoint() {
            var pos = new Vector3(0, 0, 0);

            // The predicate is re-evaluated by LittleRedPoint. It marks rows whose task is
            // Completed, meaning the reward can be claimed.
            return new LittleRedPoint(eFuncOpenKey.None, m_ObjRedPoint.transform, 100, pos, () => {
                return m_taskInfo == null || m_taskInfo.EState == eQuestState.eQuestState_Completed;
            });
        }
    }
}
