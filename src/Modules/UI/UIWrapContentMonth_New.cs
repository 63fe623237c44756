/*
 * Drives the endless month wheel of the birthday picker and passes each centred month on to the
 * day wheel. ShowMonth wires the wrap content and centring, scrolls to the starting month and
 * redraws. OnUpdateItem names each cell after its month; OnCenter parses that name into month and
 * then asks the day wheel to reset its length.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UIWrapContentMonth_New : MonoBehaviour
    {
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

        [SerializeField]
        UIWrapContentDay_New m_UIWrapContentDay;

        int m_TotalCount = 12;
        int lastMonth = 0;
        public int month = 0;
        public void ShowMonth(int month, int day)
        {
            lastMonth = month;

            // Same offset rule as the day wheel: month 3 with itemSize 60 gives 2*60+120 = 240.
            float offV = (lastMonth - 1) * m_WrapContent.itemSize + 120;

            if (null != m_WrapContent)
            {
                m_WrapContent.minIndex = 0;
                // Equal min and max lift the index limit, so the twelve months repeat endlessly.
                m_WrapContent.maxIndex = 0;
                m_WrapContent.cullContent = true;
                m_WrapContent.onInitializeItem = OnUpdateItem;

                m_CenterOnChild.onCenter = OnCenter;
            }

            scrollView.onDragStarted = OnDragStart;

            Vector2 pos = scrollView.panel.clipOffset;
            pos.x = 0f;
            pos.y = offV;
            scrollView.panel.clipOffset = pos;
            scrollView.transform.localPosition = new Vector3(0f, -offV, 0f);

            m_WrapContent.UpdateAllItem();
        }

        int dataIndex = 0;
        /// <summary>
        /// Twelve cells wrap: realIndex 12 gives January and -1 gives December.
        /// </summary>
        void OnUpdateItem(GameObject go, int index, int realIndex)
        {
            dataIndex = Mathf.Abs(realIndex) % m_TotalCount;
            if (realIndex < 0 && dataIndex != 0)
            {
                dataIndex = m_TotalCount - dataIndex;
            }

            int currMonth = dataIndex + 1;
            go.name = currMonth.ToString();

            Cell_BirthdayWnd cell = go.GetComponent<Cell_BirthdayWnd>();
            if (cell != null)
            {
                cell.Show(currMonth, true);
            }
        }

        void OnCenter(GameObject go)
        {
            m_CenterLabel.cachedGameObject.SetActive(true);
            month = int.Parse(go.name);
            // Day count is refreshed on every centring, and the day wheel reads its chosen day again
            // from its renamed centre cell, so 31 is not kept after moving to a 30-day month.
            m_UIWrapContentDay.SetTotalValue(month);
        }

        /// <summary>
        /// Attached to scrollView.onDragStarted in ShowMonth. OnCenter shows the label again.
        /// </summary>
        public void OnDragStart()
        {
            m_CenterLabel.cachedGameObject.SetActive(false);
        }

    }
}
