/*
 * Shows the newer notice window over the login screen as a carousel of four notice images with a
 * row of page dots and a caption. A coroutine waits until ClientNotice reports the download is
 * done, then builds the pages and dots. Centering on a page checks its dot, sets the caption,
 * resizes the bottom bars and restarts an auto-advance timer. Dragging stops the timer, and when
 * the timer fires it centers the next page, wrapping to the first.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using ClientData;
using UIAnimation.Actions;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_NoticeWnd_New : UIWndBase
    {
        [SerializeField] private UILabel m_LabelTitleUp;
        [SerializeField] private UITexture m_TexturePrefab;
        [SerializeField] private UIButton m_ButtonClose;
        [SerializeField] private ActionRunner m_ActionRunner;
        [SerializeField] private UITextureEx noticeBgTex;
        [SerializeField] private UITextureEx noticeTitleBgTex;

        [SerializeField] private UISprite m_LeftBottom;
        [SerializeField] private UISprite m_RightBottom;
        [SerializeField] private UICenterOnChild m_UICenterOnChild;

        [SerializeField] private UICheckBox m_PreCheckBox;
        [SerializeField] private UIScrollView m_Scroll;
        [SerializeField] private UICenterGrid pointGrid;
        [SerializeField] private UILabel m_LblSelectNotice;

        private List<UITexture> texList = new List<UITexture>();
        private List<UICheckBox> pointList = new List<UICheckBox>();
        /// <summary>
        /// Page index parsed from the centered page's name in OnCenter; the timer advances from it.
        /// </summary>
        private int nowIndex;

        /// <summary>
        /// Becomes true once the pages are built and false on Hide; IsShow exposes it.
        /// </summary>
        private bool isShow;
        private bool isInit;
        public bool IsShow
        {
            get { return isShow; }
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_notice_new;
        }

        public static void Create()
        {
            if (!UIManager.IsUIShowing(UIFlag.ui_login))
            {
                return;
            }

            UIManager.ShowUISync(UIFlag.ui_login, UIFlag.ui_notice_new, UIFlag.none, false);
        }

        protected override void Awake()
        {
            base.Awake();
            EventDelegate.Add(m_ButtonClose.onClick, CloseClick);
            m_UICenterOnChild.onCenter = OnCenter;
            m_Scroll.onDragStarted += OnViewDragStarted;
        }

        public override void RegisterMessage()
        {
            Messenger.AddListener("OnNoticeImageOK", OnNoticeImageOK);
        }

        public override void RemoveMessage()
        {
            Messenger.RemoveListener("OnNoticeImageOK", OnNoticeImageOK);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_LabelTitleUp.text = CSingleton<ClientNotice>.Singleton.titleUp;
            ShowBG();
            // Runs on GameDefine.Mono, so the wait does not depend on this window's own GameObject
            // being active.
            GameDefine.Mono.StartCoroutine(GetImage());
        }

        private void ShowBG()
        {
            noticeBgTex.SetMainTexture("UI_BG/", "notice_bg2", true, false, false);
            noticeTitleBgTex.SetMainTexture("UI_BG/", "notice_bg_title", true, false, false);
        }

        public override void OnReadShow()
        {
            base.OnReadShow();
            m_ActionRunner.Run();
        }

        /// <summary>
        /// Polls once per frame until downloadHaveDone is set, then builds the pages.
        /// </summary>
        private IEnumerator GetImage()
        {
            while (!CSingleton<ClientNotice>.Singleton.downloadHaveDone)
            {
                yield return null;
            }
             
            OnNoticeImageOK();
        }

        /// <summary>
        /// Builds exactly four pages and four dots, reading textureNotice[0] to [3]. Page names
        /// join the two loop counters, "00" to "33", so the first character is the page index that
        /// OnCenter reads.
        /// </summary>
        private void OnNoticeImageOK()
        {
            int id = 0;
            for (int i = 0; i < 4; i++)
            {
                GameObject obj = NGUITools.AddChild(m_UICenterOnChild.gameObject, m_TexturePrefab.cachedGameObject);
                obj.SetActive(true);
                obj.name = id.ToString() + i.ToString();
                UITexture texture = obj.GetComponent<UITexture>();
                texture.mainTexture = CSingleton<ClientNotice>.Singleton.textureNotice[i];
                texList.Add(texture);

                GameObject objBox = NGUITools.AddChild(pointGrid.cachedGameObject, m_PreCheckBox.gameObject);
                objBox.SetActive(true);

                id += 1;
            }

            // Lays out the pages and then the dots. The dot grid is disabled afterwards so it
            // keeps that layout.
            m_UICenterOnChild.transform.GetComponent<UIGrid>().Reposition();
            pointGrid.Reposition();
            pointGrid.enabled = false;

            Transform pointRoot = pointGrid.transform;
            int count = pointRoot.childCount;
            // Collects the active dots in child order; only the first one starts checked.
            for (int i = 0; i < count; i++)
            {
                Transform child = pointRoot.GetChild(i);
                if (child && child.gameObject.activeSelf)
                {
                    UICheckBox box = child.GetComponent<UICheckBox>();
                    pointList.Add(box);
                    box.startsActive = i == 0;
                }
            }
            isShow = true;
            BeginTimer();
        }

        /// <summary>
        /// Runs when a page is centered. The first character of its name gives the index; for
        /// example, "22" gives 2. That dot is checked, the timer restarts and the caption shows the
        /// matching m_TexLabel entry. The bottom sprites are resized so the right one grows by the
        /// caption width (220 + w) and the left one shrinks by it (885 - w), keeping their sum at
        /// 1105.
        /// </summary>
        void OnCenter(GameObject go)
        {
            nowIndex = 0;
            if (int.TryParse(go.name[0].ToString(), out nowIndex))
            {
                if (nowIndex < pointList.Count)
                {
                    pointList[nowIndex].Set(true, false);
                }
                
                BeginTimer();
                m_LblSelectNotice.text = CSingleton<ClientNotice>.Singleton.m_TexLabel[nowIndex];
                m_RightBottom.width = 220 + m_LblSelectNotice.width;
                m_LeftBottom.width = 885 - m_LblSelectNotice.width;
            }
        }

        //定时器计时
        Timer autoTimer = null;

        /// <summary>
        /// Replaces any running timer with a new one of 3 that calls OnAutoChangeTexture.
        /// </summary>
        void BeginTimer()
        {
            StopTimer();
            autoTimer = TimerManager.AddTimerReturn(3, OnAutoChangeTexture);
        }

        void StopTimer()
        {
            if (autoTimer != null)
            {
                TimerManager.Remove(autoTimer);
                autoTimer = null;
            }
        }

        void OnAutoChangeTexture()
        {
            // Cleared because this timer has fired. CenterOn triggers OnCenter, which starts the
            // next one.
            autoTimer = null;
            // With four pages, index 3 gives newId 4, which equals the count and wraps to 0.
            int newId = nowIndex + 1;
            if (newId == texList.Count)
            {
                newId = 0;
            }

            m_UICenterOnChild.CenterOn(texList[newId].cachedTransform);
        }

        private void OnViewDragStarted()
        {
            StopTimer();
        }

        /// <summary>
        /// Stops auto-advance only when the window is marked shown, so repeated calls do nothing
        /// more.
        /// </summary>
        public void Hide()
        {
            if (isShow)
            {
                isShow = false;
                StopTimer();
            }
        }

        public void CloseClick()
        {
            Hide();
            UIManager.HideUIWnd(UIID);
        }

        /// <summary>
        /// Stops the timer and empties the page list.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            StopTimer();
            texList.Clear();
        }
    }
}
