/*
 * Shows roulette log entries for one roulette type, seven per page, with previous and next buttons
 * and a typed page number. OnShowWnd reads the roulette type from the window data and asks
 * ClientActivity for the log list. When the list arrives, the callback resets to page 1, works out
 * the page count and fills the cells. Every page change then runs UpdateRecord followed by
 * RefreshBtnRecordState, which redraws the cells and restyles the buttons.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// One log line: its 1-based position in the full list, the date and time of the entry, and its
    /// text.
    /// </summary>
    public class UI_Cell_Record : MonoBehaviour
    {
        [SerializeField] private UILabel m_LblIndex;
        [SerializeField] private UILabel m_LblDate;
        [SerializeField] private UILabel m_LblTime;
        [SerializeField] private UILabel m_LblContent;

        public void SetInfo(int index, CarnivalRouletteLogInfo logInfo)
        {
            m_LblIndex.text = index.ToString();
            // Month/day and 24-hour time are split into two labels from the same timestamp.
            m_LblDate.text = logInfo.Time.ToString("MM/dd");
            m_LblTime.text = logInfo.Time.ToString("HH:mm:ss");
            m_LblContent.text = logInfo.Content;
        }
    }

    public class UI_RecordWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] private UITextureEx m_TexBg;
        [SerializeField] private GameObject m_BtnClose;
        [SerializeField] private UISprite m_BtnPre;
        [SerializeField] private UILabel m_LblPre;
        [SerializeField] private UISprite m_BtnNext;
        [SerializeField] private UILabel m_LblNext;
        [SerializeField] private UIGrid m_Grid;
        [SerializeField] private UIInput m_Input;
        [SerializeField] private UI_Cell_Record[] m_CellRecords;
        /// <summary>
        /// Pages are 1-based, and every page handler keeps the value between 1 and m_MaxPage, or at
        /// 1 when there are no entries.
        /// </summary>
        private int m_CurPage = 1;
        private const int PageMaxCount = 7;
        private List<CarnivalRouletteLogInfo> m_ListInfos;
        private int m_MaxPage;
        private RouletteType rouletteType;

        /// <summary>
        /// The roulette type travels as the window's ExData, and OnShowWnd casts it back.
        /// </summary>
        public static void Create(RouletteType type)
        {
            UIManager.ShowUISync(UIFlag.ui_record, UIFlag.ui_record, UIFlag.none, false, type);
        }

        protected override UIFlag UIFlag => UIFlag.ui_record;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
            UIEventListener.Get(m_BtnPre.gameObject).onClick = OnClickPre;
            UIEventListener.Get(m_BtnNext.gameObject).onClick = OnClickNext;
            EventDelegate.Add(m_Input.onSubmit, OnSubmitInputCount);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            rouletteType = (RouletteType)wndData.ExData;
            m_TexBg.SetMainTexture("Activity/Bg/", "bg_roulette_record", true, false, false);

            // The list arrives by callback; until it does, m_ListInfos stays unset and the cells
            // keep their previous content.
            CSingleton<ClientActivity>.Singleton.GetLogData(rouletteType, (list) =>
            {
                m_ListInfos = list;
                m_CurPage = 1;
                // The page count rounds up; for example 15 entries give 3 pages and 0 entries give
                // 0 pages, which shows as "1/0".
                m_MaxPage = Mathf.CeilToInt(m_ListInfos.Count / (float)PageMaxCount);
                UpdateRecord();
                RefreshBtnRecordState();
            });
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        private void OnClickClose(GameObject go)
        {
            Close();
        }

        private void OnClickPre(GameObject go)
        {
            if (m_CurPage > 1)
            {
                m_CurPage--;
                UpdateRecord();
                RefreshBtnRecordState();
            }
        }

        /// <summary>
        /// Moves forward only while pages remain, so with 0 or 1 pages the click does nothing.
        /// </summary>
        private void OnClickNext(GameObject go)
        {
            if (m_CurPage < m_MaxPage)
            {
                m_CurPage++;
                UpdateRecord();
                RefreshBtnRecordState();
            }
        }

        /// <summary>
        /// The field shows "page/max", so submitting that text unchanged fails to parse and keeps
        /// the current page; only a bare number changes the page.
        /// </summary>
        private void OnSubmitInputCount()
        {
            if (!int.TryParse(m_Input.value, out int page))
            {
                page = m_CurPage;
            }
            m_CurPage = page;
            // The upper bound is applied before the lower one, so when m_MaxPage is 0 the page
            // still ends at 1. Typing 9 with 3 pages gives 3.
            if (m_CurPage > m_MaxPage)
            {
                m_CurPage = m_MaxPage;
            }
            if (m_CurPage < 1)
            {
                m_CurPage = 1;
            }

            UpdateRecord();
            RefreshBtnRecordState();
        }

        private void UpdateRecord()
        {
            for (int ii = 0, iiMax = m_CellRecords.Length; ii < iiMax; ii++)
            {
                // Entry number on the page; on page 2 cell 0 is entry 8, read from m_ListInfos[7].
                // Cells past the end of the list are hidden.
                int index = (m_CurPage - 1) * PageMaxCount + ii + 1;
                bool isShow = index <= m_ListInfos.Count;
                m_CellRecords[ii].gameObject.SetActive(isShow);
                if (isShow)
                {
                    m_CellRecords[ii].SetInfo(index, m_ListInfos[index - 1]);
                }
            }
            // The grid is repositioned after cells are toggled, so hidden cells leave no gaps.
            m_Grid.Reposition();
            // Writing the field back turns a typed number into the "page/max" form.
            m_Input.value = string.Format("{0}/{1}", m_CurPage, m_MaxPage);
        }

        /// <summary>
        /// Only restyles the buttons, black with no outline at a limit and white with an outline
        /// otherwise; the page limits themselves are checked in OnClickPre and OnClickNext.
        /// </summary>
        private void RefreshBtnRecordState()
        {
            if (m_CurPage == 1)
            {
                m_BtnPre.color = Color.black;
                m_LblPre.color = Color.black;
                m_LblPre.effectStyle = UILabel.Effect.None;
            }
            else
            {
                m_BtnPre.color = Color.white;
                m_LblPre.color = Color.white;
                m_LblPre.effectStyle = UILabel.Effect.Outline8;
            }

            if (m_CurPage >= m_MaxPage)
            {
                m_BtnNext.color = Color.black;
                m_LblNext.color = Color.black;
                m_LblNext.effectStyle = UILabel.Effect.None;
            }
            else
            {
                m_BtnNext.color = Color.white;
                m_LblNext.color = Color.white;
                m_LblNext.effectStyle = UILabel.Effect.Outline8;
            }
        }
    }
}
