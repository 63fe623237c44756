/*
 * Icon for the monthly extra random reward: it shows the configured tip, spins while the reward is
 * claimable, and on click either sends the claim or toggles the description.
 */
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Task_Monthly_AddtionalReward : MonoBehaviour
    {
        public UITextureEx m_Icon;
        public UILabel m_Progress;
        public GameObject m_Desc_Obj;
        public UILabel m_Description;

        public TweenRotation m_TweenRotation;

        private void Awake()
        {
            // Reads the first monthly setting entry, which the claim checks also use.
            m_Description.text = ClientTask.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_RandomTip;


            // 点击图标领取奖励
            UIEventListener.Get(gameObject).onClick = OnClickReward;
        }

        private void OnClickReward(GameObject go)
        {
            // Claimable when the levels above the buyable maximum reach f_RandomActive, e.g. level
            // 50, maximum 40 and f_RandomActive 10 give 10/10 = 1. Claiming also stops the spin.
            if ((int)(ClientTask.Singleton.activeLevel - ClientTask.Singleton.GetMaxActiveLevelCanBuy()) /
                ClientTask.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_RandomActive >= 1)
            {
                ClientTask.Singleton.SendMsgGetRandomReward();

                m_TweenRotation.enabled = false;
            }
            else
            {
                m_Desc_Obj.SetActive(!m_Desc_Obj.activeSelf);
            }
        }

        /// <summary>
        /// Starts the spin whenever the icon is enabled while the same condition holds.
        /// </summary>
        private void OnEnable()
        {
            if ((int)(ClientTask.Singleton.activeLevel - ClientTask.Singleton.GetMaxActiveLevelCanBuy()) /
                ClientTask.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_RandomActive >= 1)
            {
                m_TweenRotation.PlayForward();
            }
        }
    }
}
