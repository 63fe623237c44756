/*
 * Drives the encounter result panel in two modes. ShowTaskInfo shows the task details, and
 * ShowOverTaskInfo shows the task-over like and give-up panel. Both recompute two countdowns from
 * ClientCouple's end and give-up stamps against the saved server time. The give-up-allowed timer
 * swaps itself for the give-up button when it ends. The auto-give-up timer only shows a tip naming
 * the matched player. Timer-finish handlers are attached only while the object is enabled.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// 偶遇相遇结果界面控制器
    /// </summary>
    public class ResultNodeCtrl : MonoBehaviour
    {
        [SerializeField] GameObject commonNode;

        [SerializeField] GameObject dropBtn;

        [SerializeField] LabelTimer autoDropTimer;

        [SerializeField] LabelTimer canDropTimer;

        [SerializeField] TaskInfoNodeCtrl infoCtrl;

        [SerializeField] OverTaskNodeCtrl overTaskCtrl;

        GameObject obj;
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

        private void OnEnable()
        {
            autoDropTimer.EvFinish += AutoDropLabelTimerFinish;
            canDropTimer.EvFinish += CanDropLabelTimerFinish;
        }

        private void OnDisable()
        {
            autoDropTimer.EvFinish -= AutoDropLabelTimerFinish;
            canDropTimer.EvFinish -= CanDropLabelTimerFinish;
        }

        private void Awake()
        {
            UIEventListener.Get(dropBtn).onClick = OnClickDropBtn;
        }

        /// <summary>
        /// 显示偶遇任务信息
        /// </summary>
        /// <param name="taskId"></param>
        public void ShowTaskInfo(uint taskId)
        {
            // The button's position differs between the two modes; the over-task mode places it at
            // its own coordinates.
            dropBtn.transform.localPosition = new Vector3(6, -127, 0);
            // 隐藏放弃按钮，显示定时器
            SetDropBtnStatus(false);
            // 计算放弃倒计时
            CalTimeDownd();
            // 隐藏被喜欢节点
            overTaskCtrl.Hide();
            infoCtrl.Show(taskId);
            cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// Example: with an end stamp of 5000, a give-up stamp of 4300 and a server time of 4000,
        /// the auto-give-up timer gets 1000 seconds and the button appears after 300.
        /// </summary>
        private void CalTimeDownd()
        {
            int now = CSingleton<ClientPlayer>.Singleton.SavedServerTime;
            // 自动放弃倒计时
            int autoDore = (int)CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_nEndTime - now;
            // 显示放弃按钮倒计时
            int dropT = (int)CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_nGiveUpTime - now;

            LabelTimer.Begin(autoDropTimer.gameObject, autoDore, ETimerType.TimeFormat);
            LabelTimer.Begin(canDropTimer.gameObject, dropT, ETimerType.TimeFormat);
        }

        /// <summary>
        /// 显示任务结束情况
        /// </summary>
        public void ShowOverTaskInfo()
        {
            // Unlike ShowTaskInfo, this does not call SetDropBtnStatus, so the button keeps
            // whatever visibility it last had.
            dropBtn.transform.localPosition = new Vector3(-110, -45, 0);
            // 计算放弃倒计时
            CalTimeDownd();

            // 隐藏任务信息节点
            infoCtrl.Hide();
            overTaskCtrl.Show();
            cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// 被喜欢后的提示
        /// </summary>
        public void RefreshBeLikedTips()
        {
            overTaskCtrl.RefreshTips();
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            infoCtrl.Hide();
            overTaskCtrl.Hide();
            cachedGameObject.SetActive(false);
        }

        // 点击“放弃”按钮
        private void OnClickDropBtn(GameObject go)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("相逢不如偶遇，确定要放弃吗？"), () =>
            {
                UIMessageMgr.ShowMsgWait(true);

                //发送放弃请求
                CSingleton<ClientCouple>.Singleton.SendMsg_MeetGiveUp();
            });
        }

        // 设置放弃按钮状态
        void SetDropBtnStatus(bool active)
        {
            // The button and its countdown are mutually exclusive: while the button is hidden, the
            // countdown is shown in its place.
            dropBtn.SetActive(active);

            canDropTimer.gameObject.SetActive(!active);
        }

        // 可放弃按钮的倒计时结束
        private void CanDropLabelTimerFinish()
        {
            SetDropBtnStatus(true);
        }

        // 自动放弃倒计时结束
        private void AutoDropLabelTimerFinish()
        {
            // Only informs the player; no give-up request is sent from here.
            UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ComeAcrossAutoGiveUp"), CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_strMatchName));
        }
    }
}
