/*
 * Scrolls server chat messages across a panel one at a time. A marquee message starts display by
 * growing the background with a height tween. When that tween ends, and again whenever a scroll
 * ends, OnDisplayFinished takes the next message and scrolls it, or hides the UI when none is
 * left. It takes from the local queue first, otherwise from ClientChat. Messages arriving while
 * one is showing are fetched from ClientChat at once and queued, and m_ClickIndex makes the
 * clickable background appear only for the message sent with "OnMargueeClickInfo".
 */
using UnityEngine;
using Common;
using Common.Messenger;
using ClientData;
using UIAnimation.Actions;
using UIAnimation.Tween;
using System.Collections.Generic;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 实现跑马灯的效果，数据来源为服务器下发的后台聊天信息
    /// </summary>
    public class UI_MarqueeWnd : MonoBehaviour
    {
        [SerializeField]
        GameObject root;

        [SerializeField]
        UILabel lblContent;

        [SerializeField]
        UIPanel panel;

        [SerializeField]
        TweenHeight thSpBG;

        [SerializeField]
        TweenHeight thSpClickBG;

        [SerializeField]
        ActionRunner aRunner;

        [SerializeField]
        TweenTransformMoveTo tweenMoveTo;

        //横移速度
        [SerializeField]
        float oneSecondMovePixel = 100f;

        /// <summary>
        /// Messages fetched while display was busy; they are shown before ClientChat is asked
        /// again.
        /// </summary>
        Queue<ChatInfo> waitLine = new Queue<ChatInfo>();

        float panelWidth = 0f;
        /// <summary>
        /// True from the start of display until HideUI; it decides whether a new message starts
        /// display or is queued.
        /// </summary>
        bool isDisplaying = false;

        UIPanel rootPanel;

        void Awake()
        {
            Messenger.AddListener("OnMargueeInfo", OnMarqueeInfo);
            Messenger<bool>.AddListener("IsOpenMarqueeUI", OnChangeMarqueeUIActive);
            Messenger.AddListener("CleanMarqueeUI", OnCleanMarqueeUI);
            Messenger.AddListener("OnMargueeClickInfo", OnMarqueeClickInfo);
        }
        void OnDestroy()
        {
            Messenger.RemoveListener("OnMargueeInfo", OnMarqueeInfo);
            Messenger<bool>.RemoveListener("IsOpenMarqueeUI", OnChangeMarqueeUIActive);
            Messenger.RemoveListener("CleanMarqueeUI", OnCleanMarqueeUI);
            Messenger.RemoveListener("OnMargueeClickInfo", OnMarqueeClickInfo);
        }
        void Start()
        {
            rootPanel = root.GetComponent<UIPanel>();
            panelWidth = panel.GetViewSize().x;
            root.SetActive(false);
            aRunner.OnFinishedAllActionsEvent += OnMoveToFinished;
        }
        void HideUI()
        {
            // Cleared first so that OnMarqueeInfo, if the queue still has messages, restarts
            // display instead of queueing.
            isDisplaying = false;     //播放多次的话   魔奇小镇跑马灯错乱
            if (waitLine.Count > 0)
            {
                OnMarqueeInfo();
            }
            else
            {
                thSpBG.SetOnFinished(OnHideFinished);
                thSpBG.PlayReverse();
            }
            
            m_ClickIndex = -1;
        }
        void OnHideFinished()
        {
            root.SetActive(false);
        }
        void ShowUI(ChatInfo info)
        {
            lblContent.text = info.OriginContent;
            // Travel distance is label width plus panel width, at oneSecondMovePixel px per
            // second: e.g. 300 + 700 = 1000 px at 100 gives 10 s.
            float totalWidth = lblContent.width + panelWidth;
            float totalTime = totalWidth / oneSecondMovePixel;

            tweenMoveTo.ToPosition = new Vector3(totalWidth * -1f, 0f, 0f);

            tweenMoveTo.DurationSeconds = totalTime;
            // Stopping before Run restarts the runner. Its finish event calls OnMoveToFinished,
            // which loops back to OnDisplayFinished.
            aRunner.Stop();
            aRunner.Run();
        }
                 
        void OnMarqueeInfo()            
        {
            if (!isDisplaying)
            {
                root.SetActive(true);
                tweenMoveTo.ResetStatus();
                isDisplaying = true;
                thSpBG.SetOnFinished(OnDisplayFinished);
                thSpBG.enabled = false;
                thSpBG.value = thSpBG.from;
                thSpBG.tweenFactor = 0f;
                thSpBG.PlayForward();
            }
            else
            {
                // Taken from ClientChat now, so OnDisplayFinished later dequeues it instead of
                // fetching.
                ChatInfo info = CSingleton<ClientChat>.Singleton.GetOneAdminInfo();
                waitLine.Enqueue(info);
            }
        }
        void OnDisplayFinished()
        {
            // Uses the index before decrementing. If the queue held 2 when the click message
            // arrived, the index goes 2, then 1, then 0 as the third (clickable) message starts,
            // so only that message gets the click background.
            ShowClickBG(m_ClickIndex);

            ChatInfo info;
            if (waitLine.Count > 0)
            {
                info = waitLine.Dequeue();
                m_ClickIndex--;
            }
            else
            {
                info = CSingleton<ClientChat>.Singleton.GetOneAdminInfo();
            }
            if (info == null)
            {
                HideUI();
            }
            else
            {
                ShowUI(info);
            }
        }
        void OnMoveToFinished()
        {
            OnDisplayFinished();
        }

        /// <summary>
        /// 换线关闭跑马灯 包换动画回复 比较突兀  隐藏掉
        /// </summary>
        private void OnChangeMarqueeUIActive(bool isDisplay)
        {
            // Only changes alpha; scrolling and the queue keep running.
            if (isDisplay)
                rootPanel.alpha = 1;
            else
                rootPanel.alpha = 0;
        }
        void OnCleanMarqueeUI()
        {
            if (isDisplaying)
            {
                aRunner.Stop();
                HideUI();
            }
        }

        /// <summary>
        /// -1 means no clickable message is pending; HideUI resets it to this value.
        /// </summary>
        int m_ClickIndex = -1;
        void OnMarqueeClickInfo()     //可跳转跑马灯
        {
            m_ClickIndex = waitLine.Count;
            OnMarqueeInfo();
        }

        void ShowClickBG(int index)
        {
            thSpClickBG.gameObject.SetActive(index == 0);
            thSpBG.transform.GetComponent<UISprite>().enabled = (index != 0);

            UIEventListener.Get(thSpClickBG.gameObject).onClick = OnClickMarquee;   
        }


        void OnClickMarquee(GameObject btn)
        {
            // Inside the island room the registered enter handler runs; elsewhere a quick-enter
            // request is sent and isMarqueeEnter is set.
            if (Room.DreamIsLandRoom.InDreamIsLand)
            {
                ClientDreamIsLand.Singleton.OnClickEnterBet?.Invoke (this.gameObject);
            }
            else
            {
                ClientDreamIsLand.Singleton.SendDreamIslandQuickEnterRoom();
                ClientDreamIsLand.Singleton.isMarqueeEnter = true;
            }
            
            

        }
    }
}
