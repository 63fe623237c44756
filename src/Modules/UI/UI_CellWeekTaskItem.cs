/*
 * Drives one row of a weekly task list. InitData asks the activity entry whether it is locked,
 * overdue or unlocked at the saved server time, looks up the quest config and, for expired or open
 * tasks, the player's quest record. It then sets the text, progress bar, award label and buttons
 * to match. The chosen state, config and record are kept in fields that ClickGetTaskAward and the
 * red-point predicate read later, so InitData must run first. All three buttons wired in Awake
 * share ClickGetTaskAward, which shows a tip, jumps to another panel and closes the star-light
 * window, or sends a quest submit request.
 */
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_CellWeekTaskItem : MonoBehaviour
    {
        [SerializeField] private UISprite m_SpriteStart;
        [SerializeField] private UILabel m_SpriteStartLabel;
        [SerializeField] private UILabel m_LabelDec;
        [SerializeField] private UILabel m_LabelPlan;
        [SerializeField] private UISlider m_Slider;
        [SerializeField] private UILabel m_LabelAward;
        [SerializeField] private UILabel m_LabelName;
        [SerializeField] private UILabel m_LabelEndTime;
        [SerializeField] private UISprite m_SpriteLock;
        [SerializeField] private GameObject m_BtnGetTaskAward;
        [SerializeField] private GameObject m_BtnGO;
        [SerializeField] private GameObject m_lockSprite;
        [SerializeField] private GameObject m_ObjRedPoint;
        [SerializeField] private UISprite m_taskIcon;
        private GameObject m_Obj;
        /// <summary>
        /// m_TaskId, m_config, m_TaskInfo and taskStateType are written by InitData and read by
        /// ClickGetTaskAward and the red-point predicate; m_TaskInfo is assigned only on the
        /// unlocked path.
        /// </summary>
        private uint m_TaskId;
        private Item_t_quest m_config;
        private ClientQuestData m_TaskInfo;
        private Item_t_activity_Activeweeklytask.OpenType taskStateType;

        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        /// <summary>
        /// All three buttons route to a single handler, which decides from the stored state what a
        /// tap does.
        /// </summary>
        public void Awake()
        {
            UIEventListener.Get(m_BtnGetTaskAward).onClick = ClickGetTaskAward;
            UIEventListener.Get(m_BtnGO).onClick = ClickGetTaskAward;
            UIEventListener.Get(m_lockSprite).onClick = ClickGetTaskAward;
        }

        /// <summary>
        /// On every path the award label shows the first parsed reward for the role's sex, written
        /// as item name plus count.
        /// </summary>
        public void InitData(Item_t_activity_Activeweeklytask Info)
        {
            // The open state is judged against the server time stored on ClientPlayer.
            var type = Info.IsOpen(CSingleton<ClientPlayer>.Singleton.SavedServerTime);
            m_config = Config_t_quest.Singleton.GetConfig(Info.f_TaskId);
            m_TaskId = Info.f_TaskId;
            m_taskIcon.spriteName = m_config.f_TaskIcon.ToString();
            // Locked: both buttons are hidden, progress shows zero, the lock sprite is shown, and
            // the start time appears where the end time would be.
            if (type == Item_t_activity_Activeweeklytask.OpenType.Lock)
            {
                m_BtnGO.SetActive(false);
                m_BtnGetTaskAward.SetActive(false);
                taskStateType = Item_t_activity_Activeweeklytask.OpenType.Lock;
                if (m_config != null)
                {
                    m_LabelDec.text = m_config.f_Describe;
                    m_LabelName.text = m_config.f_TaskName;
                    uint totalConditionValue = m_config.f_Value;
                    // Event type 6 shows its target divided by 60 using integer division; for
                    // example, a value of 1800 shows as 30 and 119 would show as 1.
                    if(m_config.f_Event == 6)
                        totalConditionValue /= 60;
                    m_LabelPlan.text = string.Format("[FF0000]{0}[-][596b86]/{1}[-]", 0, totalConditionValue);
                    m_LabelPlan.gameObject.SetActive(true);
                    m_Slider.value = 0.0f;
                    m_Slider.thumb.gameObject.SetActive(false);
                    var rewards = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? GameHelper.ParseRewards(m_config.f_MaleReward) : GameHelper.ParseRewards(m_config.f_FemaleReward);
                    var config = Config_t_item.Singleton.GetConfig(rewards[0].ItemID);
                    m_LabelAward.text = string.Format("{0}+{1}", config.f_Name, rewards[0].ItemCount);
                    m_LabelEndTime.text = string.Format(Localization.Get("开始时间:{0}"), Info.f_StartTime);
                    m_SpriteStart.gameObject.SetActive(false);
                    m_SpriteLock.gameObject.SetActive(true);
                }
                else
                {
                    Debug.LogError(string.Format("Wrong task ID:{0} Task Type : Lock", Info.f_TaskId));
                }
            }
            else if (type == Item_t_activity_Activeweeklytask.OpenType.Overdue)
            {
                // Overdue: both buttons are hidden, the expired stamp is shown, and progress comes
                // from the quest record if there is one.
                m_BtnGO.SetActive(false);
                m_BtnGetTaskAward.SetActive(false);
                if (m_config != null)
                {
                    ClientQuestData questInfo = CSingleton<ClientTask>.Singleton.GetQuestInfoById(Info.f_TaskId);
                    m_LabelEndTime.text = string.Format(Localization.Get("截至时间:{0}"), Info.f_EndTime);
                    taskStateType = Item_t_activity_Activeweeklytask.OpenType.Overdue;
                    m_SpriteStart.gameObject.SetActive(true);
                    m_SpriteLock.gameObject.SetActive(false);
                    m_SpriteStart.spriteName = "have_expired _img";
                    m_SpriteStartLabel.text = Localization.Get("已过期");
                    m_SpriteStartLabel.color = GameHelper.HexToColor("#6a6768");
                    m_LabelDec.text = m_config.f_Describe;
                    m_LabelName.text = m_config.f_TaskName;
                    var rewards = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? GameHelper.ParseRewards(m_config.f_MaleReward) : GameHelper.ParseRewards(m_config.f_FemaleReward);
                    var config = Config_t_item.Singleton.GetConfig(rewards[0].ItemID);
                    m_LabelAward.text = string.Format("{0}{1}{2}", config.f_Name, "+", rewards[0].ItemCount);
                    // The plan label is hidden in this state, but its text is still filled below.
                    m_LabelPlan.gameObject.SetActive(false);
                    if (questInfo != null)
                    {
                        // The bar uses raw progress over the raw target, e.g. 900 of 1800 gives
                        // 0.5; the thumb is hidden only when the value is exactly zero.
                        m_Slider.value = (float)(questInfo.Progress / (float)m_config.f_Value);
                        m_Slider.thumb.gameObject.SetActive(m_Slider.value == 0 ? false : true);
                        var max = m_config.f_Value;
                        var cur = questInfo.Progress;
                        // Both values are divided by 60 before the clamp, so the pair stays in one
                        // unit; cur is then capped at max, so the label never shows more than the
                        // target.
                        if(m_config.f_Event == 6)
                        {
                            max /= 60;
                            cur /= 60;
                        }
                        if(cur > max)
                        {
                            cur = max;
                        }
                        // Once the target is reached the whole pair is drawn in one colour; below
                        // it, the current value is drawn in red.
                        if(cur >= max)
                        {
                            this.m_LabelPlan.text = string.Format("[596b86]{0}/{1}[-]", cur.ToString(), max.ToString());
                        }
                        else
                        {
                            this.m_LabelPlan.text = string.Format("[FF0000]{0}[-][596b86]/{1}[-]", cur.ToString(), max.ToString());
                        }
                    }
                    else
                    {
                        // With no quest record, the bar and the count start at zero.
                        m_Slider.value = 0.0f;
                        m_Slider.thumb.gameObject.SetActive(false);
                        uint totalConditionValue = m_config.f_Value;
                        if(m_config.f_Event == 6)
                            totalConditionValue /= 60;
                        this.m_LabelPlan.text = string.Format("[FF0000]{0}[-][596b86]/{1}[-]", 0, totalConditionValue.ToString());
                    }
                }
                else
                {
                    Debug.LogError(string.Format("Wrong task ID:{0} Task Type : Overdue", Info.f_TaskId));
                }
            }
            else
            {
                // Unlocked: needs both the config and the player's quest record; if either is
                // missing, only an error is logged and the row keeps its earlier contents.
                taskStateType = Item_t_activity_Activeweeklytask.OpenType.UnLock;
                if (m_config != null)
                {
                    m_TaskInfo = CSingleton<ClientTask>.Singleton.GetQuestInfoById(Info.f_TaskId);
                    if (m_TaskInfo != null)
                    {
                        m_LabelEndTime.text = string.Format(Localization.Get("截至时间:{0}"), Info.f_EndTime);
                        var rewards = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? GameHelper.ParseRewards(m_config.f_MaleReward) : GameHelper.ParseRewards(m_config.f_FemaleReward);
                        var config = Config_t_item.Singleton.GetConfig(rewards[0].ItemID);
                        m_LabelAward.text = string.Format("{0}{1}{2}", config.f_Name, "+", rewards[0].ItemCount);
                        this.m_SpriteLock.gameObject.SetActive(false);
                        m_LabelDec.text = m_config.f_Describe;
                        m_LabelName.text = m_config.f_TaskName;
                        m_Slider.value = (float)(m_TaskInfo.Progress / (float)m_config.f_Value);
                        this.m_Slider.thumb.gameObject.SetActive(m_Slider.value == 0 ? false : true);
                        var max = m_config.f_Value;
                        var cur = m_TaskInfo.Progress;
                        if(m_config.f_Event == 6)
                        {
                            max /= 60;
                            cur /= 60;
                        }
                        if(cur > max)
                        {
                            cur = max;
                        }
                        if (cur >= max)
                        {
                            this.m_LabelPlan.text = string.Format("[596b86]{0}/{1}[-]", cur.ToString(), max.ToString());
                        }
                        else
                        {
                            this.m_LabelPlan.text = string.Format("[FF0000]{0}[-][596b86]/{1}[-]", cur.ToString(), max.ToString());
                        }
                        // The three quest states are checked independently; a state matching none
                        // of them leaves the buttons and the stamp as they were. A completed quest
                        // shows the claim button.
                        if (m_TaskInfo.EState == eQuestState.eQuestState_Completed)
                        {
                            this.m_SpriteStart.gameObject.SetActive(false);
                            this.m_LabelPlan.gameObject.SetActive(true);
                            m_BtnGO.SetActive(false);
                            m_BtnGetTaskAward.SetActive(true);
                        }
                        // Reward already taken: the completed stamp replaces the progress label
                        // and both buttons are hidden.
                        if (m_TaskInfo.EState == eQuestState.eQuestState_HasReward)
                        {
                            this.m_SpriteStart.gameObject.SetActive(true);
                            this.m_LabelPlan.gameObject.SetActive(false);
                            m_SpriteStart.spriteName = "completed_img";
                            m_SpriteStartLabel.text = Localization.Get("已完成");
                            m_SpriteStartLabel.color = GameHelper.HexToColor("#ff2c76");
                            m_BtnGO.SetActive(false);
                            m_BtnGetTaskAward.SetActive(false);
                        }
                        // Still in progress: the go button appears only when f_JumpPanel is 1.
                        if (m_TaskInfo.EState == eQuestState.eQuestState_Accepted)
                        {
                            this.m_SpriteStart.gameObject.SetActive(false);
                            this.m_LabelPlan.gameObject.SetActive(true);
                            if (m_config != null)
                            {
                                if (m_config.f_JumpPanel != 1)
                                {
                                    m_BtnGO.gameObject.SetActive(false);
                                }
                                else
                                {
                                    m_BtnGO.gameObject.SetActive(true);
                                }
                            }
                            m_BtnGetTaskAward.SetActive(false);
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Format("Wrong task ID:{0} Task Type : UnLock", Info.f_TaskId));
                    }
                }
                else
                {
                    Debug.LogError(string.Format("Wrong task ID:{0} Task Type : UnLock", Info.f_TaskId));
                }
            }
        }

        /// <summary>
        /// Taps from all three buttons arrive here. Overdue and locked rows only show a tip. For an
        /// unlocked row with f_JumpPanel 1, an accepted quest jumps to the panel for its event
        /// type; without a jump panel, an accepted quest shows a not-finished tip. On both paths a
        /// quest whose reward is already taken shows a tip.
        /// </summary>
        public void ClickGetTaskAward(GameObject go)
        {
            if (taskStateType == Item_t_activity_Activeweeklytask.OpenType.Overdue)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该任务已经过期"));
                return;
            }
            else if(taskStateType == Item_t_activity_Activeweeklytask.OpenType.Lock)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该任务尚未开启"));
                return;
            }
            else if(taskStateType == Item_t_activity_Activeweeklytask.OpenType.UnLock)
            {
                if(m_config != null && m_config.f_JumpPanel == 1)
                {
                    if(m_TaskInfo != null)
                    {
                        if(m_TaskInfo.EState == eQuestState.eQuestState_Accepted)
                        {
                            // f_Event is cast directly to EQuest_Complete_Type, so the jump target
                            // follows the quest's event type.
                            EQuest_Complete_Type type = (EQuest_Complete_Type)m_config.f_Event;
                            CommonFunJump.Singleton.StarLightJump(type);
                            // The return keeps a jump from also sending a submit request.
                            UIManager.HideUIWnd(UIFlag.ui_star_light);
                            return;
                        }
                        else if(m_TaskInfo.EState == eQuestState.eQuestState_HasReward)
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("该任务奖励已经领取"));
                            return;
                        }
                    }
                }
                else
                {
                    if(m_config != null && m_config.f_JumpPanel != 1 && m_TaskInfo != null)
                    {
                        if(m_TaskInfo.EState == eQuestState.eQuestState_Accepted)
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("该任务还未完成"));
                            return;
                        }
                        else if(m_TaskInfo.EState == eQuestState.eQuestState_HasReward)
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("该任务奖励已经领取"));
                            return;
                        }
                    }
                }
            }
            // Reached for any case not handled above, such as an unlocked row with a completed
            // quest or with no quest record.
            CSingleton<ClientTask>.Singleton.SendMsgSubmitQuest(m_TaskId);
        }

        /// <summary>
        /// Deactivates only when the object is active, so repeated calls change nothing.
        /// </summary>
        public void Hide()
        {
            if (this.gameObject.activeSelf)
            { 
                this.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Builds a red-point marker on m_ObjRedPoint at a fixed local offset; its predicate is
        /// true only for an unlocked row whose quest is completed, the same state that shows the
        /// claim button.
        /// </summary>
        public LittleRedPoint CreateRedPoint()
        {
            Vector3 tmpRedPointPos = new Vector3(80f, 100f, 0f);
            return new LittleRedPoint(eFuncOpenKey.None, m_ObjRedPoint.transform, 100, tmpRedPointPos, () =>
            {
                return m_TaskInfo != null && taskStateType == Item_t_activity_Activeweeklytask.OpenType.UnLock && m_TaskInfo.EState == eQuestState.eQuestState_Completed;
            });
        }
    }
}
