/*
 * Shows one level-quest entry: its description, a progress label, the first reward, and an action
 * control chosen by the quest's state. Show takes the quest config and the owning task window,
 * looks up the player's quest data by task id, then rebuilds the reward and the buttons. The Go
 * button jumps to the quest's target panel through CommonFunJump, with ui_task as both flags. The
 * Over button asks the owning window to submit the quest, so it only acts after Show has supplied
 * a window.
 */
using ClientData;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class LevelTaskCtrl : MonoBehaviour
    {
        [SerializeField]
        private UIGrid goodsParent;
        [SerializeField]
        private UILabel lblDesc;
        [SerializeField]
        private UILabel lblSchedule;
        [SerializeField]
        private GameObject btnGo;
        [SerializeField]
        private GameObject btnOver;
        [SerializeField]
        private GameObject btnOverNoLink;
        [SerializeField]
        private GameObject objGot;
        [SerializeField]
        private GameObject rewardRoot;
        private GameObject obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj)
                {
                    obj = gameObject;
                }
                return obj;
            }
        }
        private Item_t_quest CurrConfig;
        private ClientQuestData CurrQuestData;
        private List<GoodsItemCtrl> goodsList = new List<GoodsItemCtrl>();
        UI_TaskWndNew taskWnd;
        private List<ClientItemData> itemDataList = new List<ClientItemData>();
        private void Awake()
        {
            UIEventListener.Get(btnGo).onClick = ClickGoBtn;
            UIEventListener.Get(btnOver).onClick = ClickOverBtn;
        }
        /// <summary>
        /// Re-reads the config by the quest data's id and casts its f_Event to a completion type.
        /// It then passes f_ItemID along as the jump target.
        /// </summary>
        private void ClickGoBtn(GameObject go)
        {
            if (CurrQuestData != null)
            {
                Item_t_quest config = Config_t_quest.Singleton.GetConfig(CurrQuestData.QuestID);
                EQuest_Complete_Type eEvent = (EQuest_Complete_Type)config.f_Event;
                CommonFunJump.Singleton.QuestJump(eEvent, config.f_ItemID, UIFlag.ui_task, UIFlag.ui_task);
            }
        }
        /// <summary>
        /// Does nothing until Show has set the window and quest data was found.
        /// </summary>
        private void ClickOverBtn(GameObject go)
        {
            if (null != taskWnd)
            {
                if (CurrQuestData != null)
                {
                    taskWnd.SendMsgSubmitQuest(CurrQuestData.QuestID);
                }
            }
        }

        /// <summary>
        /// A null config only updates taskWnd and leaves the earlier content and visibility as they
        /// were. The quest data is fetched before RefreshBtnState because that method reads it.
        /// </summary>
        public void Show(Item_t_quest config, UI_TaskWndNew wnd)
        {
            taskWnd = wnd;
            if (config != null)
            {
                CurrConfig = config;
                CurrQuestData = CSingleton<ClientTask>.Singleton.GetLevelQuestDataById(CurrConfig.f_TaskId);
                ClearGoods();
                ShowGoods();
                RefreshBtnState();
                lblDesc.text = config.f_Describe;
                cachedGameObject.SetActive(true);
            }
        }
        public void Hide()
        {
            ClearGoods();
            cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Every control is hidden first. Accepted shows progress plus Go when f_JumpPanel is 1, or
        /// the no-link control when it is 0; any other value shows no button. Completed shows
        /// progress and Over. HasReward shows only the collected mark. Without quest data nothing
        /// is shown.
        /// </summary>
        private void RefreshBtnState()
        {
            if (CurrConfig != null)
            {
                btnGo.SetActive(false);
                btnOver.SetActive(false);
                objGot.SetActive(false);
                btnOverNoLink.SetActive(false);
                lblSchedule.cachedGameObject.SetActive(false);

                if (CurrQuestData != null)
                {
                    lblSchedule.cachedGameObject.SetActive(false);

                    // At the target the whole text uses one colour tag. Below it, the progress
                    // number gets a different tag, so for 3 / 5 the 3 stands out.
                    if (CurrQuestData.Progress == CurrConfig.f_Value)
                    {
                        lblSchedule.text = string.Format("[323333]{0} / {1}[-]", CurrQuestData.Progress, CurrConfig.f_Value);
                    }
                    else
                    {
                        lblSchedule.text = string.Format("[ff4C7f]{0}[-][323333] / {1}[-]", CurrQuestData.Progress, CurrConfig.f_Value);
                    }

                    if (CurrQuestData.EState == eQuestState.eQuestState_Accepted)
                    {
                        lblSchedule.cachedGameObject.SetActive(true);

                        if (CurrConfig.f_JumpPanel == 1)
                        {
                            btnGo.SetActive(true);
                        }
                        else if (CurrConfig.f_JumpPanel == 0)
                        {
                            btnOverNoLink.SetActive(true);
                        }
                    }
                    else
                    {
                        if (CurrQuestData.EState == eQuestState.eQuestState_Completed)
                        {
                            lblSchedule.cachedGameObject.SetActive(true);

                            btnOver.SetActive(true);
                        }
                        else if (CurrQuestData.EState == eQuestState.eQuestState_HasReward)
                        {
                            lblSchedule.cachedGameObject.SetActive(false);
                            objGot.SetActive(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears any children left under rewardRoot, then builds a single item at 0.55 scale under
        /// goodsParent.
        /// </summary>
        private void ShowGoods()
        {
            if (rewardRoot.transform.childCount > 0)
            {
                NGUITools.DestroyChildren(rewardRoot.transform);
            }

            if (CurrConfig != null)
            {
                List<ClientItemData> rewardList = CSingleton<ClientTask>.Singleton.GetQuestRewardById(CurrConfig.f_TaskId);
                // Only the first reward is displayed, even when the list holds more.
                if (rewardList.Count > 0)
                {
                    GoodsItemCtrl goodsCtrl = GoodsItemCtrl.Create(goodsParent.gameObject);
                    goodsCtrl.SetScale(0.55f);
                    goodsCtrl.Show(rewardList[0], false, false, true);
                }
            }
        }

        /// <summary>
        /// Hides each entry held in goodsList, without destroying it.
        /// </summary>
        private void ClearGoods()
        {
            for (int i = 0, imax = goodsList.Count; i < imax; i++)
            {
                goodsList[i].Hide();
            }
        }
    }
}
