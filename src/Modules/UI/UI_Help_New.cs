/*
 * Pages through help pictures with left and right buttons. Each click sets a target one m_MoveDis
 * step away, and Update eases the picture grid toward it while the page dots and arrow buttons
 * follow m_CurPage. Left clicks are ignored while either slide runs, and right clicks while a
 * right slide runs. OnShowWnd records the help id from ExData and creates the dot toggle list if
 * it is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;

namespace Modules.UI
{
    class UI_Help_New : UIWndBase
    {
        private UILabel m_LabelTitle;
        private GameObject m_BtnClose;
        private GameObject m_BtnLeft;
        private GameObject m_BtnRight;
        private GameObject m_PicItem;
        private UIGrid m_PicGrid;
        private UIScrollBar m_PicScrollBar;
        private GameObject m_RedPointItem;
        private UIGrid m_RedPointGrid;

        private int m_HelpId = 0;
        /// <summary>
        /// Horizontal distance of one page, added to the target for a left move and subtracted for
        /// a right move.
        /// </summary>
        private float m_MoveDis;
        /// <summary>
        /// Number of pictures; the right button hides on page m_TextrueCount - 1.
        /// </summary>
        private int m_TextrueCount = 0;
        private List<UIToggle> m_RedPointTogLst = null;
        private int m_CurPage = 0;    // 当前页

        private bool m_CanLeftMove = false;
        private bool m_CanRightMove = false;
        /// <summary>
        /// Target local position of the grid during a slide; only its x is set by the clicks.
        /// </summary>
        private Vector3 m_PosOne;
        private float m_StupDis;
        private GameObjectContainer m_Container;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_help_new;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_Container = transform.GetComponent<GameObjectContainer>();

            m_LabelTitle = m_Container.GetComponent<UILabel>("m_LabelTitle");
            m_BtnClose = m_Container.GetGameObj("m_BtnClose");
            m_BtnLeft = m_Container.GetGameObj("m_BtnLeft");
            m_BtnRight = m_Container.GetGameObj("m_BtnRight");
            m_PicItem = m_Container.GetGameObj("m_PicItem");
            m_PicGrid = m_Container.GetComponent<UIGrid>("m_PicGrid");
            m_PicScrollBar = m_Container.GetComponent<UIScrollBar>("m_PicScrollBar");
            m_RedPointItem = m_Container.GetGameObj("m_RedPointItem");
            m_RedPointGrid = m_Container.GetComponent<UIGrid>("m_RedPointGrid");

            UIEventListener.Get(m_BtnClose).onClick = OnCloseClick;
            UIEventListener.Get(m_BtnLeft).onClick = OnLeftClick;
            UIEventListener.Get(m_BtnRight).onClick = OnRightClick;
        }

        /// <summary>
        /// Each frame moves the grid a fraction of 10 * deltaTime of the remaining gap; at 60 fps
        /// that is about a sixth. A flag clears once x is within 0.01 of the target, which ends the
        /// slide.
        /// </summary>
        void Update()
        {
            if(m_CanLeftMove == true)
            {
                Vector3 nowPos = m_PicGrid.transform.localPosition;
                m_PicGrid.transform.localPosition = Vector3.Lerp(nowPos, m_PosOne, 10 * Time.deltaTime);
                if(Math.Abs(m_PicGrid.transform.localPosition.x - m_PosOne.x) <= 0.01f)
                {
                    m_CanLeftMove = false;
                }
            }
            if (m_CanRightMove == true)
            {
                Vector3 nowPos = m_PicGrid.transform.localPosition;
                m_PicGrid.transform.localPosition = Vector3.Lerp(nowPos, m_PosOne, 10 * Time.deltaTime);
                if (Math.Abs(m_PicGrid.transform.localPosition.x - m_PosOne.x) <= 0.01f)
                {
                    m_CanRightMove = false;
                }
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Without window data or ExData, the window keeps its previous help id.
            if (wndData == null)
            {
                return;
            }
            if (wndData.ExData == null)
            {
                return;
            }

            if (m_RedPointTogLst == null)
            {
                m_RedPointTogLst = new List<UIToggle>();
            }

            m_HelpId = (int)wndData.ExData;
        }

        #region 重置红点
        /// <summary>
        /// Turns on only the dot of the current page; on page 1 with three dots the values are
        /// false, true, false.
        /// </summary>
        private void RestRedPoint()
        {
            for(int i = 0; i < m_RedPointTogLst.Count; ++i)
            {
                bool ret = m_CurPage == i;
                m_RedPointTogLst[i].value = ret;
            }
        }
        #endregion

        private void RestLeftRightBtn()
        {
            // Example: with 3 pictures, page 0 hides the left button, page 2 hides the right
            // button, and page 1 shows both.
            m_BtnLeft.SetActive(m_CurPage == 0 ? false : true);
            m_BtnRight.SetActive(m_CurPage == m_TextrueCount - 1 ? false : true);
        }

        #region 退出点击
        private void OnCloseClick(GameObject go)
        {
            Close();
        }
        #endregion

        #region 左点击
        private void OnLeftClick(GameObject go)
        {
            if(m_CurPage <= 0)
            {
                return;
            }
            if (m_CanLeftMove == true || m_CanRightMove == true)
            {
                return;
            }
            m_CurPage--;
            // Going back a page shifts the grid right by one step from its current x; for example,
            // -800 with a step of 400 targets -400.
            m_PosOne.x = m_PicGrid.transform.localPosition.x + m_MoveDis;
            m_CanLeftMove = true;
            RestRedPoint();
            RestLeftRightBtn();
        }
        #endregion

        #region 右点击
        private void OnRightClick(GameObject go)
        {
            // The last page is judged here by the dot count, while button visibility uses the
            // picture count.
            if(m_CurPage >= m_RedPointTogLst.Count - 1)
            {
                return;
            }
            if(m_CanRightMove == true)
            {
                return;
            }
            m_CurPage++;
            m_PosOne.x = m_PicGrid.transform.localPosition.x - m_MoveDis;
            m_CanRightMove = true;
            RestRedPoint();
            RestLeftRightBtn();
        }
        #endregion
    }
}
