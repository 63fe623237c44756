/*
 * Drives an endlessly wrapping NGUI scroll list of moods. ShowMood stores the list and owning
 * window, hooks the callbacks, positions the panel and refreshes the items. Each item is filled
 * and named with its mood ID. Centering an item shows its label and parses that name back into the
 * window's selected mood index.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Modules.UI
{
    public class UIWrapContentMood : MonoBehaviour
    {
        [SerializeField] UIWrapContent m_WrapContent;
        [SerializeField] UICenterOnChild m_CenterOnChild;
        [SerializeField] UILabel m_CenterLabel;

        [SerializeField] UIScrollView scrollView;

        List<Item_t_mood> m_MoodList = new List<Item_t_mood>();
        int m_TotalCount;

        UI_FixMoodWnd m_wnd;

        public void ShowMood(List<Item_t_mood> moodList, int m_index, UI_FixMoodWnd wnd)
        {
            m_MoodList = moodList;
            m_TotalCount = moodList.Count;
            m_wnd = wnd;

            // Scroll distance to the starting item; e.g. m_index 3 with itemSize 100 gives
            // 2*100+120 = 320.
            float offset = (m_index - 1) * m_WrapContent.itemSize + 120;
            if (null != m_WrapContent)
            {
                // Equal min and max index leave the wrap unbounded, so items keep cycling past
                // either end of the list.
                m_WrapContent.minIndex = 0;
                m_WrapContent.maxIndex = 0;
                m_WrapContent.cullContent = true;

                m_WrapContent.onInitializeItem = OnUpdateItem;
                m_CenterOnChild.onCenter = OnCenter;
            }

            scrollView.onDragStarted = OnDragStart;

            // 重置坐标
            Vector2 temp = scrollView.panel.clipOffset;
            temp.x = 0;
            temp.y = offset;
            scrollView.panel.clipOffset = temp;
            scrollView.transform.localPosition = new Vector3(0, -offset, 0);

            // 刷新数据
            m_WrapContent.UpdateAllItem(false);
        }


        int dataIndex;
        void OnUpdateItem(GameObject go, int index, int realIndex)
        {
            // Wraps any real index, negative included, into 0..m_TotalCount-1; e.g. with 5 moods,
            // realIndex -2 gives 2, then 5-2 = 3, while -5 gives 0 and stays 0.
            dataIndex = Mathf.Abs(realIndex) % m_TotalCount;
            if (realIndex < 0 && dataIndex != 0)
            {
                dataIndex = m_TotalCount - dataIndex;
            }

            // The name carries the mood ID that OnCenter later parses as a byte, so IDs must fit
            // in 0..255.
            go.name = this.m_MoodList[dataIndex].f_moodID.ToString();

            Cell_BirthdayWnd moodCell = go.GetComponent<Cell_BirthdayWnd>();
            if (moodCell != null)
            {
                moodCell.ShowMood(m_MoodList[dataIndex]);
            }
        }

        void OnCenter(GameObject go)
        {
            m_CenterLabel.cachedGameObject.SetActive(true);
            m_CenterLabel.text = go.transform.GetChild(0).GetComponent<UILabel>().text;
            if (m_wnd != null) m_wnd.CurrSelectMood.m_moodIndex = byte.Parse(go.name);
        }

        public void OnDragStart()
        {
            m_CenterLabel.cachedGameObject.SetActive(false);
        }

    }
}
