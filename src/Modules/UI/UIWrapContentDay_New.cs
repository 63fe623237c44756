/*
 * Drives the endless day wheel of a birthday picker. ShowDay scrolls to the starting day and sets
 * the month's length. OnUpdateItem fills each recycled cell with a day number and also writes it
 * into the cell's name; OnCenter and SetTotalValue read the chosen day back from that name into
 * the public day field. The centre label is hidden while dragging and refreshed from the centred
 * cell every frame.
 */
using UnityEngine;

namespace Modules.UI
{
	public class UIWrapContentDay_New : MonoBehaviour {

        [SerializeField]
        UIWrapContent m_WrapContent;

        [SerializeField]
        UICenterOnChild m_CenterOnChild;

        [SerializeField]
        UI_FixBirthdayWnd m_Wnd;

        [SerializeField]
        UILabel m_CenterLabel;

        [SerializeField]
        UIScrollView scrollView;

        /// <summary>
        /// Days in the current month. It is also the modulus that wraps scroll indexes onto days.
        /// </summary>
        int m_TotalCount = 30;
        bool m_IsUpdateDays = true;
        public int day = 0;
        int m_lastDay = 0;

        public void ShowDay(int month, int day)
        {
            m_lastDay = day;

            // Scroll distance to the starting day. For example, day 5 with itemSize 60 gives
            // 4*60+120 = 360.
            float offV = (m_lastDay - 1) * m_WrapContent.itemSize + 120;

            m_CenterOnChild.onCenter = OnCenter;
            scrollView.onDragStarted = OnDragStart;

            // The clip offset and the transform move by the same amount in opposite directions, so
            // the visible window stays in place on screen while the content shifts.
            Vector2 pos = scrollView.panel.clipOffset;
            pos.x = 0f;
            pos.y = offV;
            scrollView.panel.clipOffset = pos;
            scrollView.transform.localPosition = new Vector3(0f, -offV, 0f);

            // Runs after the scroll has moved, so the rebuild fills the cells for the new
            // position.
            SetTotalValue(month);
        }

        int dataIndex = 0;
        /// <summary>
        /// With 30 days, realIndex 31 shows day 2, -1 shows day 30 and -30 shows day 1.
        /// </summary>
        void OnUpdateItem(GameObject go, int index, int realIndex)
        {
            dataIndex = Mathf.Abs(realIndex) % m_TotalCount;
            if (realIndex < 0 && dataIndex != 0)
            {
                dataIndex = m_TotalCount - dataIndex;
            }

            int currDay = dataIndex + 1;
            go.name = currDay.ToString();

            Cell_BirthdayWnd cell = go.GetComponent<Cell_BirthdayWnd>();
            if (cell != null)
            {
                cell.Show(currDay);
            }
        }

        void Update()
        {
            UpdateMonthValue();
        }

        bool IsLeapYear(int year)
        {
            if (year % 4 == 0 && year % 100 != 0 || year % 400 == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Month lengths: up to July, odd months get 31 days and even months 30; from August, even
        /// months get 31 and odd months 30; February is handled below. A month outside 1..12 keeps
        /// the previous count.
        /// </summary>
        public void SetTotalValue(int month)
        {
            if (m_IsUpdateDays == true)
            {
                // The fixed year 2000 is divisible by 400, so isLeapYear is true and February gets
                // 29 days.
                bool isLeapYear = IsLeapYear(2000);

                if (1 <= month && month <= 12)
                {
                    if (month <= 7)
                    {
                        if ((month % 2) == 0)
                        {
                            m_TotalCount = 30;
                            if (isLeapYear == true && 2 == month)
                            {
                                m_TotalCount = 29;
                            }
                            else if (isLeapYear == false && 2 == month)
                            {
                                m_TotalCount = 28;
                            }
                        }
                        else
                        {
                            m_TotalCount = 31;
                        }
                    }
                    else
                    {
                        if ((month % 2) == 0)
                        {
                            m_TotalCount = 31;
                        }
                        else
                        {
                            m_TotalCount = 30;
                        }
                    }
                }


                if (null != m_WrapContent)
                {
                    // In NGUI's UIWrapContent, equal min and max lift the index limit, so the
                    // wheel wraps endlessly and OnUpdateItem does the wrapping.
                    m_WrapContent.minIndex = 0;
                    m_WrapContent.maxIndex = 0;

                    // The handler is hooked only once; later calls keep the existing one.
                    if (m_WrapContent.onInitializeItem == null)
                    {
                        m_WrapContent.onInitializeItem = OnUpdateItem;
                    }
                  
                    m_WrapContent.UpdateAllItem();

                    // The rebuild renames the cells, so the chosen day is read again from the centred
                    // cell: 31 centred then a 30-day month gives the day that cell now shows.
                    if (null != m_CenterOnChild.centeredObject)
                    {
                        day = int.Parse(m_CenterOnChild.centeredObject.name);
                    }
                }

            }

        }

        void UpdateMonthValue()
        {
            if (null != m_CenterOnChild && null != m_CenterOnChild.centeredObject)
            {
                // Reads the label on the centred cell's first child. Empty text leaves the centre
                // label unchanged.
                UILabel label = m_CenterOnChild.centeredObject.transform.GetChild(0).GetComponent<UILabel>();
                if (null != label && false == string.IsNullOrEmpty(label.text))
                {
                    m_CenterLabel.text = label.text;
                }
            }
        }

        void OnCenter(GameObject go)
        {
            m_CenterLabel.cachedGameObject.SetActive(true);
            m_CenterLabel.text = go.transform.GetChild(0).GetComponent<UILabel>().text;

            // The name holds the day number written by OnUpdateItem, so parsing it gives the
            // chosen day.
            day = int.Parse(go.name);
        }

        /// <summary>
        /// Attached to scrollView.onDragStarted in ShowDay. OnCenter shows the label again once a
        /// cell is centred.
        /// </summary>
        public void OnDragStart()
        {
            m_CenterLabel.cachedGameObject.SetActive(false);
        }

    }

}
