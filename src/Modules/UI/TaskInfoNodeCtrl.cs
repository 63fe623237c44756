/*
 * Fills the task card from the encounter task config: title, description and up to one reward per
 * slot, choosing the male or female reward string by the player's sex. The GO button either tips
 * that the task is done or jumps by the config's task type. The config looked up in Show is kept
 * in currMeetTaskCfg for the GO click.
 */
using ClientData; using GameHelper = JallaRa.GameHelper;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 任务介绍节点控制器
    /// </summary>
    public class TaskInfoNodeCtrl : MonoBehaviour
    {
        [SerializeField] UILabel nameLbl; // 任务标题
        [SerializeField] UILabel descLbl; // 任务描述
        [SerializeField] UILabel numLbl; // 任务进度
        [SerializeField] GameObject goBtn; // go按钮

        [SerializeField] RewardItemCtrl[] rewardArray;

        Item_t_quest_encounter currMeetTaskCfg; // 正在进行的匹配任务配置

        void Awake()
        {
            UIEventListener.Get(goBtn).onClick = OnClickGoBtn;
        }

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

        public void Show(uint taskId)
        {
            ShowTaskInfo(taskId);
            cachedGameObject.SetActive(true);
        }

        // 显示任务信息
        private void ShowTaskInfo(uint taskId)
        {
            currMeetTaskCfg = Config_t_quest_encounter.Singleton.GetConfig(taskId);

            // With no config for the id, the labels and reward slots keep whatever they showed
            // before.
            if (null != currMeetTaskCfg)
            {
                // 任务名
                nameLbl.text = string.Format("< {0}/3 >", currMeetTaskCfg.f_Name);
                // 任务描述
                descLbl.text = currMeetTaskCfg.f_Describe;

                for (int i = 0, cnt = rewardArray.Length; i < cnt; i++)
                {
                    rewardArray[i].Hide();
                }
                // 奖励
                var rewards = GameHelper.ParseRewardItems(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? currMeetTaskCfg.f_MaleReward : currMeetTaskCfg.f_FemaleReward);
                // Slots fill in order and any leftover slots stay hidden; for example, 4 slots and
                // 2 rewards fill slots 0 and 1, and rewards beyond the slot count are not shown.
                for (int i = 0, cnt = Mathf.Min(rewardArray.Length, rewards.Count); i < cnt; i++)
                {
                    ClientData.ClientItemData data = ClientData.ClientItemData.CreateItem(rewards[i].m_nItemID, rewards[i].m_nCount);
                    rewardArray[i].InitRewardItem(data);
                }
            }

            // 进度信息
            numLbl.text = string.Format("[FF0000]{0}[-][000000]/{1}[-]", 10, 13);
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }

        // 点击GO按钮
        void OnClickGoBtn(GameObject go)
        {
            if (CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_bFinished)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("你已完成该任务!"));
            }
            else
            {
                // Without a looked-up config the click does nothing.
                if (null != currMeetTaskCfg)
                {
                    CommonFunJump.Singleton.MeetQuestJumpFun((MeetQuestJump)currMeetTaskCfg.f_Type);
                }
            }

        }
    }


}
