/*
 * Schedules server-time announcements for the dance ball and the guessing event. Each dance-party
 * status response records the server time, broadcasts the current and next open windows, may post
 * the "party started" notice, and restarts a one-second repeating check. That check sends a status
 * request once when the server day changes. When the next window begins or the current one ends,
 * it refreshes the dance ball and rebroadcasts the times. The guessing-event path chains Invoke
 * calls: a preview notice fires a configured lead time before the start, then the start notice
 * fires, and it schedules the next session.
 */
using System;
using JallaRa.Network.Utility;
using UnityEngine;
using ClientData;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_TimerWnd : MonoBehaviour
    {
        /// <summary>
        /// Set when a day-change status request goes out, so only one is sent. It is cleared when
        /// the response arrives.
        /// </summary>
        bool isSendStatus = false;
        bool change = false;
        /// <summary>
        /// Stays at MinValue until the ball is seen open, and IsBeginEnd ignores it while unset.
        /// </summary>
        DateTime openEnd = DateTime.MinValue;
        /// <summary>
        /// The window start already announced. RefreshChatTime skips the notice while this equals
        /// nextStart.
        /// </summary>
        DateTime chatTime = DateTime.MinValue;
        /// <summary>
        /// Server time of the last status response, compared only by day of year.
        /// </summary>
        DateTime curStatusTime;
        void Awake()
        {
            Messenger.AddListener("str_CallDancePartyStatusRes", OnDancePartyStatusRes);
            Messenger.AddListener("RestartGame", RestartGame);
        }
        public void OnDestroy()
        {
            CancelAllInvoke();
            Messenger.RemoveListener("str_CallDancePartyStatusRes", OnDancePartyStatusRes);
            Messenger.RemoveListener("RestartGame", RestartGame);
        }
        void Start()
        {
        }
        void RestartGame()
        {
            CancelAllInvoke();
        }
        void CancelAllInvoke()
        {
            // Invoke names are strings and must match the method names exactly.
            CancelInvoke ("DanceBallWaitNextOpen");
            CancelInvoke ("RefreshGuessBetTime");
        }
        void OnDancePartyStatusRes()
        {
            isSendStatus = false;
            curStatusTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            InitDanceBall();
            RefreshChatTime();
            CancelInvoke("DanceBallWaitNextOpen");
            // Cancels any earlier poll first, so only one runs, then fires immediately and every
            // second after.
            InvokeRepeating("DanceBallWaitNextOpen", 0.0f, 1.0f);
            CheckDreamBet();
        }
        void InitDanceBall()
        {
            bool isDanceOpent = CSingleton<ClientDanceBall>.Singleton.IsCurOpenTime;
            // openStart and openEnd are updated only while the ball is open and otherwise keep
            // their last values. The next window is always refreshed.
            if (isDanceOpent)
                CSingleton<ClientDanceBall>.Singleton.GetOpenTime(false, out openStart, out openEnd);
            
            CSingleton<ClientDanceBall>.Singleton.GetOpenTime(true, out nextStart, out nextEnd);
            int isOpen = (isDanceOpent ? 1 : 0);
            Messenger<int, string, string, string, string>.Broadcast
                ("Str_RefreshNextOpenTime", isOpen, openStart.ToString(), openEnd.ToString(), nextStart.ToString(), nextEnd.ToString());
        }
        DateTime openStart;
        DateTime nextStart;
        DateTime nextEnd;
        void DanceBallWaitNextOpen()
        {
            NeedRefreshSendMsg();
            // On a window start, chatTime takes the start that just passed. InitDanceBall then
            // moves nextStart on, so RefreshChatTime sees the two differ and, if the ball is open,
            // posts the notice.
            bool isBeginNext = CSingleton<ClientPlayer>.Singleton.CurDtServerTime > nextStart;
            if (isBeginNext||IsBeginEnd())
            {
                if (isBeginNext)
                {
                    CSingleton<ClientDanceBall>.Singleton.SendMsgInfo();
                }
                CSingleton<ClientDanceBall>.Singleton.RefreshStatus();
                chatTime = nextStart;
                InitDanceBall();
                RefreshChatTime();
                Messenger<int, string, string, string, string>.Broadcast
                ("Str_RefreshNextOpenTime", CSingleton<ClientDanceBall>.Singleton.IsCurOpenTime ? 1 : 0, openStart.ToString(), openEnd.ToString(), nextStart.ToString(), nextEnd.ToString());
            }
        }
        bool IsBeginEnd()
        {
            // True only once a known open window has passed its end while the ball still reports
            // open.
            return openEnd != DateTime.MinValue && CSingleton<ClientDanceBall>.Singleton.IsCurOpenTime && CSingleton<ClientPlayer>.Singleton.CurDtServerTime > openEnd;
        }
        void NeedRefreshSendMsg()
        {
            if (CSingleton<ClientConnent>.Singleton.IsConnented)
            {
                if (CSingleton<ClientPlayer>.Singleton.CurDtServerTime.DayOfYear != curStatusTime.DayOfYear)
                {
                    if (!isSendStatus)
                    {
                        isSendStatus = true;
                        CSingleton<ClientDanceBall>.Singleton.SendMsgStatus();
                    }
                }
            }
        }
        void RefreshChatTime()
        {
            // Adds the notice to the Admin channel and triggers the marquee. It then adds the same
            // object again with Channel set to System.
            if (CSingleton<ClientDanceBall>.Singleton.IsCurOpenTime && chatTime != nextStart)
            {
                ChatInfo tmpInfo = new ChatInfo
                {
                    Channel = eChatChannel.Admin,
                    OriginContent = Localization.Get("今日舞会已经召开了，快前往娱乐星天地，和你的舞伴一起参加吧！")
                };
                CSingleton<ClientChat>.Singleton.AddInfo(tmpInfo);
                Messenger.Broadcast("OnMargueeInfo");
                tmpInfo.Channel = eChatChannel.System;
                CSingleton<ClientChat>.Singleton.AddInfo(tmpInfo);
            }
        }
        #region 猜猜乐预告
        void CheckDreamBet()
        {
            if (IsInvoking("RefreshGuessBetTime"))
                CancelInvoke("RefreshGuessBetTime");
            m_betConfig = Config_t_partyisland_bet.Singleton.GetCurConfig();
            if (m_betConfig == null)
                return;
            if (m_betConfig != null)
            {
                actConfig = Config_t_partyisland_bet_activity.Singleton.GetConfigByID(m_betConfig.f_ActivityID);
                int index;
                // When a session is open, index moves to the following session, and otherwise the
                // index from isOpen is used as given.
                if (m_betConfig.isOpen(out index))
                {
                    index++;
                }
                var dates = m_betConfig.GetDateTimes(index);
                if (dates != null)
                {
                    DateTime startTime = dates[0];
                    DateTime now = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
                    int time = (int)actConfig.f_PreTime;
                    // Example: a start 600 s away with PreTime 300 schedules the preview in 300 s.
                    // A start 120 s away skips the preview and schedules the start notice in 120
                    // s. A start already past schedules nothing.
                    float cddtime = (float)(startTime - now).TotalSeconds;
                    float total = cddtime - time;
                    if (total >= 0)
                    {
                        Invoke("RefreshGuessBetTime", total);
                    }
                    else if (cddtime >= 0)
                    {
                        Invoke("RefreshGuessBetClickTime", (int)cddtime);
                    }
                }
            }
        }

        void RefreshGuessBetTime()
        {
            ChatInfo tmpInfo = new ChatInfo
            {
                Channel = eChatChannel.Admin,
                OriginContent = Localization.Get(actConfig.f_PreText)
            };
            CSingleton<ClientChat>.Singleton.AddInfo(tmpInfo);
            Messenger.Broadcast("OnMargueeInfo");
            tmpInfo.Channel = eChatChannel.System;
            CSingleton<ClientChat>.Singleton.AddInfo(tmpInfo);
            // The start notice follows the preview after PreTime seconds, which lands at the start
            // time.
            Invoke("RefreshGuessBetClickTime", (int)actConfig.f_PreTime);
        }
        void RefreshGuessBetClickTime()
        {
            ChatInfo tmpInfo = new ChatInfo
            {
                Channel = eChatChannel.Admin,
                OriginContent = Localization.Get("猜猜乐开启了！点击此处直接参加！")
            };
            CSingleton<ClientChat>.Singleton.AddInfo(tmpInfo);
            Messenger.Broadcast("OnMargueeClickInfo");
            tmpInfo.Channel = eChatChannel.System;
            CSingleton<ClientChat>.Singleton.AddInfo(tmpInfo);
            // Schedules the next session, closing the loop.
            CheckDreamBet();
        }
        Item_t_partyisland_bet m_betConfig;
        Item_t_partyisland_bet_activity actConfig;
        #endregion
    }
}
