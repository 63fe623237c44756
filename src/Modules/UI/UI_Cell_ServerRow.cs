/*
 * Fills one row of server cells from an index range, showing a cell for each index below the total
 * count and hiding the rest.
 */
using UnityEngine;
using ClientData;
namespace Modules.UI
{
    public class UI_Cell_ServerRow : MonoBehaviour
    {
        [SerializeField]
        private UI_Cell_Server[] m_ArrayItem;

        public int currentCount;
        public int dataCount;

        //按索引进行数据加载
        public void InitData(int min, int max, int count)
        {
            dataCount = count;
            for (int i = 0; i < m_ArrayItem.Length; i++)
            {
                // currentCount ends at min plus the array length minus one, even when trailing
                // cells are hidden. For example, 3 cells with min 6 and count 8 show indexes 6 and
                // 7, hide the third cell, and leave currentCount at 8.
                currentCount = min + i;
                if (min + i >= dataCount)
                {
                    m_ArrayItem[i].cachedGameObject.SetActive(false);
                    continue;
                }

                m_ArrayItem[i].cachedGameObject.SetActive(true);
                m_ArrayItem[i].InitUI(min + i);
            }
        }
    }
}
