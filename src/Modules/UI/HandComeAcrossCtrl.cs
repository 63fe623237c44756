/*
 * Drives the encounter entry button by showing one of three nodes picked by the current meet state
 * from ClientCouple, and starting a countdown for the running-match or cooldown states. Start and
 * cancel clicks put up the message-wait display and send the match or cancel request to
 * ClientCouple. When either countdown finishes, it broadcasts "RefresMeetUIStatus" so listeners
 * can re-read state and call RefreshUI again. Timer-finish handlers are attached in OnEnable and
 * detached in OnDisable, so they fire only while the object is active.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;
using Common.Messenger;

namespace Modules.UI
{
    /// <summary>
    /// 偶遇入口控制器
    /// </summary>
    public  class HandComeAcrossCtrl : MonoBehaviour
    {
        [SerializeField] GameObject startBtn;
        [SerializeField] UILabel timesLbl;

        [SerializeField] GameObject infoNode;
        [SerializeField] GameObject timerNode;
        [SerializeField] GameObject cdNode;

        [SerializeField] LabelTimer labelTimer;
        [SerializeField] LabelTimer cdTimer;

        [SerializeField] GameObject cancelMeetBtn;

        GameObject obj;
        /// <summary>
        /// Caches gameObject on first access so that later show and hide calls reuse the stored
        /// reference.
        /// </summary>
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

        void Awake()
        {
            UIEventListener.Get(startBtn).onClick = OnClickStartBtn;
            UIEventListener.Get(cancelMeetBtn).onClick = OnClickCancelBtn;
        }

        private void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable keeps exactly one handler per timer
            // across repeated activate and deactivate cycles.
            labelTimer.EvFinish += LabelTimerFinish;
            cdTimer.EvFinish += LaberTimerCD;
        }

        private void OnDisable()
        {
            labelTimer.EvFinish -= LabelTimerFinish;
            cdTimer.EvFinish -= LaberTimerCD;
        }

        /// <summary>
        /// 刷新偶遇按钮界面
        /// </summary>
        public void RefreshUI()
        {
            // All three nodes are hidden first, so a state other than the three handled below
            // leaves every node hidden while the root object is still shown.
            cdNode.SetActive(false);

            infoNode.SetActive(false);
            timerNode.SetActive(false);

            // 当前正在偶遇中
            if (CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_nState == EMeetState.EMeetState_Meeting)
            {
                timerNode.SetActive(true);
                // Remaining seconds are the server end stamp minus the last saved server time,
                // capped by the configured keep time; for example, a stamp of 1000, a server time
                // of 900 and a keep time of 60 give min(60, 100) = 60.
                int t = (int)CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_nCDTime - CSingleton<ClientPlayer>.Singleton.SavedServerTime;
                t = Mathf.Min((int)Config_t_system_config.Singleton.ComeAcrossKeepTime, t);
                LabelTimer.Begin(labelTimer.gameObject, t, ETimerType.CommonFormat);
            }
            // 当前还未开始偶遇
            else if (CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_nState == EMeetState.EMeetState_Init)
            {
                infoNode.SetActive(true);

                // 开始按钮颜色
                startBtn.GetComponent<UISprite>().color = CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_nCount > 0 ? Color.white : Color.black;

                // 偶遇剩余次数
                timesLbl.text = string.Format("{0}/{1}", CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_nCount, Config_t_system_config.Singleton.ComeAcrossTotalTimes);

                Messenger.Broadcast("ShowMeetSetEntry");
            }
            // 正处于偶遇倒计时CD中
            else if (CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_nState == EMeetState.EMeetState_InCD)
            {
                cdNode.SetActive(true);
                int t = (int)CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_nCDTime - CSingleton<ClientPlayer>.Singleton.SavedServerTime;
                // Uses the same m_nCDTime stamp as the matching branch, but caps the result with
                // the configured cooldown length instead of the keep time.
                t = Mathf.Min((int)Config_t_system_config.Singleton.ComeAcrossCDTime, t); 
                LabelTimer.Begin(cdTimer.gameObject, t, ETimerType.CommonFormat);
            }

            cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }

        // 点击开始偶遇按钮回调
        private void OnClickStartBtn(GameObject go)
        {
            // With a count of 0 the click does nothing, which matches the greyed button colour.
            if (CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_nCount > 0)
            {
                UIMessageMgr.ShowMsgWait(true);

                // 发送开始偶遇请求
                CSingleton<ClientCouple>.Singleton.SendMsg_Meet_Match();
            }           
        }

        // 点击取消偶遇按钮
        void OnClickCancelBtn(GameObject go)
        {
            UIMessageMgr.ShowMsgWait(true);
            CSingleton<ClientCouple>.Singleton.SendMsg_Meet_MatchCacel();
        }

        /// <summary>
        /// 偶遇任务倒计时结束
        /// </summary>
        private void LabelTimerFinish()
        {
            // Reached when the match countdown runs out without a result; the broadcast asks
            // listeners to refresh the meet UI.
            UIMessageMgr.ShowMessageTips(Localization.Get("理想的TA还未出现，继续偶遇吧~"));
            Messenger.Broadcast("RefresMeetUIStatus");
        }

        /// <summary>
        /// 偶遇CD倒计时结束
        /// </summary>
        private void LaberTimerCD()
        {
            Messenger.Broadcast("RefresMeetUIStatus");
        }

        // 偶遇倒计时是否正在计时
        public bool TimeKeeping
        {
            get
            {
                // Reports only the match countdown; the cooldown timer is not consulted.
                return labelTimer.TimeKeeping;
            }
        }
    }
}
