/*
 * Fills one branch-quest row in the task window from a ClientQuestData and its quest config: icon,
 * title, description, a coloured progress label and reward slots. InitBranchItem stores the quest
 * and window and calls RefreshInfo, which also chooses which state widget is visible. The go
 * button jumps to the quest's target screen. The over button asks the owning UI_TaskWndNew to
 * submit, but only after RefreshInfo has marked the row as submittable.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network;

namespace Modules.UI
{
    class UI_Cell_BranchTask : MonoBehaviour
    {
        [SerializeField]
        private UISprite m_IconSp;
        [SerializeField]
        private UILabel m_TitleLbl;
        [SerializeField]
        private UILabel m_DesxLbl;
        [SerializeField]
        private UILabel m_ScheduleLbl;
        [SerializeField]
        private RewardItemCtrl[] m_ArrayRewardItem;
        [SerializeField]
        private GameObject m_BtnGo;
        [SerializeField]
        private GameObject m_BtnOver;
        [SerializeField]
        private GameObject m_BtnOverNoLink;
        [SerializeField]
        private GameObject m_HadGotReward;

        [SerializeField]
        private UITextureEx cell_Bg;
        private GameObject mObj;
        private bool m_IsCanSubmit;
        private UI_TaskWndNew taskNewWnd;
        private ClientData.ClientQuestData CurrQuestInfo = null;
        public GameObject CachedGameObject
        {
            get
            {
                if (null == mObj)
                {
                    mObj = gameObject;
                }

                return mObj;
            }
        }

        void Awake()
        {
            cell_Bg.SetMainTexture("Task", "task_cell_bg");
        }

        void Start()
        {
            // Handlers are attached in Start and read CurrQuestInfo at click time, so they act on
            // whichever quest InitBranchItem last set.
            UIEventListener.Get(m_BtnGo).onClick = OnClickGoBtn;
            UIEventListener.Get(m_BtnOver).onClick = OnClickOverBtn;
        }

        private void RefreshInfo()
        {
            if (CurrQuestInfo != null)
            {
                var itemConfig = Config_t_quest.Singleton.GetConfig(CurrQuestInfo.QuestID);
                if (itemConfig != null)
                {
                    this.m_IconSp.spriteName = itemConfig.f_TaskIcon.ToString();
                    // Icons named 14 and 17 get their own x offsets; every other icon sits at x =
                    // 2.
                    if (m_IconSp.spriteName == "14")
                    {
                        this.m_IconSp.gameObject.transform.localPosition = new Vector3(3.8f, 0);
                    }
                    else if (m_IconSp.spriteName == "17")
                    {
                        this.m_IconSp.gameObject.transform.localPosition = new Vector3(4.6f, 0);
                    }
                    else
                    {
                        this.m_IconSp.gameObject.transform.localPosition = new Vector3(2f, 0);
                    }
                    if (null != this.m_TitleLbl)
                    {
                        this.m_TitleLbl.text = string.Format("{0}", itemConfig.f_TaskName);
                    }
                    this.m_DesxLbl.text = itemConfig.f_Describe;

                    uint totalValueuint = itemConfig.f_Value;
                    uint currValueuint = CurrQuestInfo.Progress;
                    // For event type 6, both values are integer-divided by 60 before display:
                    // progress 150 against a target of 600 shows as 2 / 10.
                    if (itemConfig.f_Event == 6u)
                    {
                        totalValueuint = (totalValueuint / 60);
                        currValueuint = (currValueuint / 60);
                    }
                    // Clamping keeps the label from showing more than the target. For example, 12
                    // of 10 becomes 10 / 10, which then takes the single-colour format.
                    if (currValueuint > totalValueuint)
                    {
                        currValueuint = totalValueuint;
                    }
                    // The bracketed hex codes are NGUI colour tags, each closed by [-]. An
                    // unfinished count colours only the current value differently.
                    if (currValueuint == totalValueuint)
                        this.m_ScheduleLbl.text = string.Format("[323333]{0} / {1}[-]", currValueuint.ToString(), totalValueuint.ToString());
                    else
                        this.m_ScheduleLbl.text = string.Format("[FF4C7F]{0}[-][323333] / {1}[-]", currValueuint.ToString(), totalValueuint.ToString());

                    // Computed from the divided and clamped values. For type 6, progress 590 of
                    // 600 gives 9 / 10 and is not submittable.
                    m_IsCanSubmit = currValueuint >= totalValueuint;

                    if (m_ArrayRewardItem != null)
                    {
                        // Every slot is hidden first, so slots left over from an earlier quest
                        // stay hidden. Then only the first min(slots, rewards) are filled; for
                        // example, 4 slots and 2 rewards fill slots 0 and 1.
                        for (int i = 0; i < m_ArrayRewardItem.Length; i++)
                        {
                            if (null != m_ArrayRewardItem[i])
                            {
                                m_ArrayRewardItem[i].CachedGameObject.SetActive(false);
                            }
                        }

                        var rewardList = JallaRa.Network.Utility.CSingleton<ClientData.ClientTask>.Singleton.GetQuestRewardById(CurrQuestInfo.QuestID);
                        for (int j = 0, count = Mathf.Min(m_ArrayRewardItem.Length, rewardList.Count); j < count; j++)
                        {
                            m_ArrayRewardItem[j].InitRewardItem(rewardList[j]);
                        }
                    }

                    // All state widgets are cleared before one is chosen, so a row reused for a
                    // quest in another state shows no stale button.
                    this.m_BtnGo.SetActive(false);
                    this.m_BtnOver.SetActive(false);
                    this.m_BtnOverNoLink.SetActive(false);
                    this.m_HadGotReward.SetActive(false);
                    this.m_ScheduleLbl.cachedGameObject.SetActive(true);

                    if (CurrQuestInfo.EState == eQuestState.eQuestState_Accepted)
                    {
                        // Only f_JumpPanel values 1 and 0 show a widget; any other value leaves an
                        // accepted quest with no button.
                        if (itemConfig.f_JumpPanel == 1)
                        {
                            this.m_BtnGo.SetActive(true);
                        }
                        else if (itemConfig.f_JumpPanel == 0)
                        {
                            m_BtnOverNoLink.SetActive(true);
                        }
                    }
                    else if (CurrQuestInfo.EState == eQuestState.eQuestState_Completed)
                    {
                        this.m_BtnOver.SetActive(true);
                    }
                    else if (CurrQuestInfo.EState == eQuestState.eQuestState_HasReward)
                    {
                        this.m_ScheduleLbl.cachedGameObject.SetActive(false);
                        this.m_HadGotReward.SetActive(true);
                    }
                }
            }
        }

        public void InitBranchItem(ClientData.ClientQuestData info, UI_TaskWndNew wnd)
        {
            // A null quest is ignored, and the row keeps its previous quest and window.
            if (info != null)
            {
                CurrQuestInfo = info;
                taskNewWnd = wnd;
                RefreshInfo();
            }
        }

        private void OnClickGoBtn(GameObject go)
        {
            if (CurrQuestInfo != null)
            {
                // The quest's f_Event is read again from config and cast to the completion type
                // that picks the jump target; both UI flags name the task window.
                EQuest_Complete_Type eCompleteType = (EQuest_Complete_Type)Config_t_quest.Singleton.GetConfig(CurrQuestInfo.QuestID).f_Event;
                CommonFunJump.Singleton.QuestJump(eCompleteType, UIFlag.ui_task, UIFlag.ui_task);
            }
        }

        private void OnClickOverBtn(GameObject go)
        {
            // Submitting needs the stored flag, a quest and an owning window. The work is handed
            // to the window's OneKeySubmitActiveQuest.
            if (m_IsCanSubmit && CurrQuestInfo != null && null != taskNewWnd)
            {
                taskNewWnd.OneKeySubmitActiveQuest();
            }
        }
    }
}
