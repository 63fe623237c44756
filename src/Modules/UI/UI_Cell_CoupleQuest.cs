/*
 * Fills one couple-quest row in the task window from a ClientQuestData and its config, much like
 * the branch-quest row but with a refresh button and its own show and hide calls. ShowUI sets the
 * icon, texts, clamped progress label and rewards. It then picks the state widget and decides
 * whether refresh is visible from the quest type and state. Clicks either jump to the quest's
 * target, ask the window to submit, or open a refresh confirmation that calls back into the
 * window.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network;

namespace Modules.UI
{
    public class UI_Cell_CoupleQuest : MonoBehaviour
    {
        [SerializeField]
        private UISprite iconSpr;
        [SerializeField]
        private UILabel titleLbl;
        [SerializeField]
        private UILabel contentLbl;
        [SerializeField]
        private RewardItemCtrl[] rewardArray;
        [SerializeField]
        private GameObject refreshBtn;
        [SerializeField]
        private GameObject goBtn;
        [SerializeField]
        private UILabel counterLbl;
        [SerializeField]
        private GameObject goNode;
        [SerializeField]
        private GameObject overBtn;
        [SerializeField]
        private GameObject noLinkNode;
        [SerializeField]
        private GameObject gotFlagObj;

        private ClientData.ClientQuestData currInfo = null;
        private bool m_IsCanSubmit;
        private UI_TaskWndNew tankWnd;

        [SerializeField]
        private UITextureEx cell_Bg;
        void Awake()
        {
            cell_Bg.SetMainTexture("Task", "task_cell_bg");
        }
        void Start()
        {
            UIEventListener.Get(goBtn).onClick = OnClickGoBtn;
            UIEventListener.Get(overBtn).onClick = OnClickOverBtn;
            UIEventListener.Get(refreshBtn).onClick = OnClickRefreshBtn;
        }
        /// <summary>
        /// 显示情侣任务
        /// </summary>
        public void ShowUI(ClientData.ClientQuestData info, UI_TaskWndNew wnd)
        {
            // A null quest leaves the row as it was, hidden or shown. A quest with no config still
            // makes the row visible with its old content.
            if (info != null)
            {
                tankWnd = wnd;
                currInfo = info;
                var itemConfig = Config_t_quest.Singleton.GetConfig(currInfo.QuestID);
                if (itemConfig != null)
                {
                    this.iconSpr.spriteName = itemConfig.f_TaskIcon.ToString();
                    this.titleLbl.text = string.Format("{0}", itemConfig.f_TaskName);
                    this.contentLbl.text = itemConfig.f_Describe;
                    uint totalValueuint = itemConfig.f_Value;
                    uint currValueuint = this.currInfo.Progress;
                    // No division by 60 happens here; the raw progress is clamped to the target,
                    // so 7 of 5 shows as 5 / 5.
                    if (currValueuint > totalValueuint)
                    {
                        currValueuint = totalValueuint;
                    }
                    if (currValueuint == totalValueuint)
                        this.counterLbl.text = string.Format("[323333]{0} / {1}[-]", currValueuint.ToString(), totalValueuint.ToString());
                    else
                        this.counterLbl.text = string.Format("[FF4C7F]{0}[-][323333] / {1}[-]", currValueuint.ToString(), totalValueuint.ToString());

                    // Set from the clamped values; the over button checks this flag before
                    // submitting.
                    m_IsCanSubmit = currValueuint >= totalValueuint;

                    if (rewardArray != null)
                    {
                        // All slots are hidden, then only the first min(slots, rewards) are
                        // filled, so slots from a previously shown quest do not linger.
                        for (int i = 0, count = rewardArray.Length; i < count; i++)
                        {
                            if (null != rewardArray[i])
                            {
                                rewardArray[i].CachedGameObject.SetActive(false);
                            }
                        }

                        var rewardList = JallaRa.Network.Utility.CSingleton<ClientData.ClientTask>.Singleton.GetQuestRewardById(currInfo.QuestID);
                        for (int i = 0, count = Mathf.Min(rewardArray.Length, rewardList.Count); i < count; i++)
                        {
                            rewardArray[i].InitRewardItem(rewardList[i]);
                        }
                    }

                    // Clearing every state widget first keeps a reused row from showing two states
                    // at once.
                    this.goBtn.SetActive(false);
                    this.overBtn.SetActive(false);
                    this.noLinkNode.SetActive(false);
                    this.gotFlagObj.SetActive(false);
                    this.counterLbl.cachedGameObject.SetActive(true);

                    // Refresh visibility is decided in layers: quest type first, then the
                    // Completed and HasReward states hide it, and the FamilyQuest check at the end
                    // hides it in any state. An accepted quest of any other type keeps the button.
                    if (info.EQuestType == ClientData.eQuestType.RandQuest || info.EQuestType == ClientData.eQuestType.MasterQuest)
                    {
                        refreshBtn.SetActive(false);
                    }
                    else
                    {
                        refreshBtn.SetActive(true);
                    }

                    if (currInfo.EState == eQuestState.eQuestState_Accepted)
                    {
                        // Values of f_JumpPanel other than 1 and 0 leave an accepted quest with
                        // neither the go button nor the no-link node.
                        if (itemConfig.f_JumpPanel == 1)
                        {
                            this.goBtn.SetActive(true);
                        }
                        else if (itemConfig.f_JumpPanel == 0)
                        {
                            this.noLinkNode.SetActive(true);
                        }
                    }
                    else if (currInfo.EState == eQuestState.eQuestState_Completed)
                    {
                        refreshBtn.SetActive(false);
                        this.overBtn.SetActive(true);
                    }
                    else if (currInfo.EState == eQuestState.eQuestState_HasReward)
                    {
                        refreshBtn.SetActive(false);
                        this.counterLbl.cachedGameObject.SetActive(false);
                        this.gotFlagObj.SetActive(true);
                    }

                    // Runs last, so it overrides any earlier choice for family quests.
                    if (currInfo.EQuestType == ClientData.eQuestType.FamilyQuest)
                    {
                        refreshBtn.SetActive(false);
                    }
                }
                this.gameObject.SetActive(true);
            }
        }

        public void Hide()
        {
            // Only deactivates the object; currInfo and tankWnd stay set.
            this.gameObject.SetActive(false);
        }

        private void OnClickGoBtn(GameObject go)
        {
            if (currInfo != null)
            {
                // The config's f_Event, cast to the completion type, chooses where QuestJump goes,
                // with the task window given as both UI flags.
                EQuest_Complete_Type eCompleteType = (EQuest_Complete_Type)Config_t_quest.Singleton.GetConfig(currInfo.QuestID).f_Event;
                CommonFunJump.Singleton.QuestJump(eCompleteType, UIFlag.ui_task, UIFlag.ui_task);
            }
        }

        private void OnClickOverBtn(GameObject go)
        {
            if (m_IsCanSubmit && currInfo != null && null != tankWnd)
            {
                // This row submits through OneKeySubmitQuest, whereas the branch row uses
                // OneKeySubmitActiveQuest.
                tankWnd.OneKeySubmitQuest();
            }
        }

        private void OnClickRefreshBtn(GameObject go)
        {
            if(currInfo != null && null != tankWnd)
            {
                // Passes the quest ID to the refresh box, with the window's RefreshCoupleQuest as
                // its callback.
                UI_RefreshCoupleTipWnd.ShowRefreshCoupleQuestBox(currInfo.QuestID, tankWnd.RefreshCoupleQuest);
            }
        }
    }
}
