/*
 * Shows one activeness reward box for a given threshold value. It reads the box config and the
 * current quest-day info and checks whether the player's activeness score reaches the threshold
 * and whether the reward was already taken. From that it switches between the closed, glowing and
 * opened states. A click on a reachable closed box asks the task window to claim it, and any other
 * click opens a reward preview. RefreshBoxStatusByVal lets the window switch a box to opened after
 * a claim.
 */
using Common;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;
using JallaRa;

namespace Modules.UI
{
    //UI 箱子 控件
    internal class UI_ActiveTaskBoxCtrl : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_BoxBtn;
        [SerializeField]
        private GameObject m_BoxOpenObj;
        [SerializeField]
        private GameObject m_EfObj;
        [SerializeField]
        private UILabel m_ActiveValueLbl;
        [SerializeField]
        private GameObject hightlightedNode;

       private  UI_TaskWndNew taskNewWnd = null;

        /// <summary>
        /// Threshold this box stands for. It is also the config key and the activity id sent to the
        /// preview.
        /// </summary>
        private uint m_ActiveValue = 0;
        /// <summary>
        /// True once the score reaches the threshold. It is not cleared after claiming, but the
        /// closed button is hidden then, so clicks land on the opened object and only open the
        /// preview.
        /// </summary>
        private bool m_IsCanGetReward = false;

        private bool hadGotReward;


        void Start ( )
        {
            UIEventListener.Get ( m_BoxBtn ).onClick = OnClickBtn;

            UIEventListener.Get ( m_BoxOpenObj ).onClick = this.OnClickBtnOpen;
        }
        /// <summary>
        /// 领取奖励
        /// </summary>
        /// <param name="go"></param>
        private void OnClickBtn ( GameObject go )
        {
            if ( m_IsCanGetReward )//真能打开箱子
            {
                if ( null != taskNewWnd )
                {
                    taskNewWnd.GetRewardBox ( m_ActiveValue );
                }
                return;
            }
            else//只是显示物品
            {
                ShowReward ( go );
            }

        }

        private void OnClickBtnOpen ( GameObject go )
        {
            ShowReward ( go );
        }


        private void ShowReward ( GameObject go )
        {
            RewardPreviewParam param = new RewardPreviewParam();
            param.type = ERewardPreviewType.ActivityID;
            // The preview opens at the clicked object's world position.
            param.pos = go.transform.position;
            param.activityId = m_ActiveValue;
            UIManager.ShowUISync ( UIFlag.ui_task , UIFlag.ui_reward_preview, UIFlag.none, false, param );
        }
          public void InItInfo(uint value,UI_TaskWndNew wnd)
        {
            this.m_ActiveValue = value;
            taskNewWnd = wnd;
            RefreshInfoByVal();

        }

        //更新箱子的数据
        private void RefreshInfoByVal()
        {

            Item_t_active config = Config_t_active.Singleton.GetConfig ( this.m_ActiveValue );
            
            JallaRa.QuestDayInfo questdayInfo = CSingleton<ClientTask>.Singleton.CurrQuestDayInfo;
            // A missing config or day info leaves the box and its label as they were.
            if ( null != config && null != questdayInfo )
            {
                 // Example: a score of 60 against a threshold of 50 makes the reward claimable, so
                 // the highlight and the glow effect show while the box is still closed.
                 int currentActiveValue = (int)questdayInfo.m_nActivenessScore;

                // The claimed check uses the config's threshold field, while the config itself is
                // looked up by m_ActiveValue.
                hadGotReward = CSingleton<ClientTask>.Singleton.CheckHadGotActiveBoxRewardByVal ( config.f_VctiveValue );
                m_IsCanGetReward = currentActiveValue >= config.f_VctiveValue;
                // The highlight follows reachability only, so it stays on for an opened box too.
                hightlightedNode.SetActive(m_IsCanGetReward);

                if ( hadGotReward )
                {
                    HadGotRewardBox ( );
                }
                else
                {
                    m_BoxBtn.SetActive ( true );
                    m_BoxOpenObj.SetActive(false);
                    m_EfObj.SetActive ( m_IsCanGetReward );
                }

                m_ActiveValueLbl.text = this.m_ActiveValue.ToString ( );

            }
        }
       //已经领取过箱子奖励
       private void HadGotRewardBox()
        {
           
            m_BoxBtn.SetActive(false);
            m_BoxOpenObj.SetActive(true);
            m_EfObj.SetActive(false);

        }
     
       public void RefreshBoxStatusByVal (uint val)
        {
            // Boxes with a different value ignore the call, so the same claimed value can be
            // passed to every box.
            if ( val == this.m_ActiveValue )
            {
                HadGotRewardBox ( );
            }
        }
     

    }
}
