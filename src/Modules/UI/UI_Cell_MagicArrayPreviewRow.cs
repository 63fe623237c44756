/*
 * Fills a fixed set of preview cells from a slice of a config list and hides the cells past the
 * end of the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_MagicArrayPreviewRow : MonoBehaviour
    {
        [SerializeField] private UI_Cell_MagicArrayPreviewItem[] m_ArryItem;

        public void InitData(int min, int max, List<Item_t_spirit_magic> list)
        {
            int count = list.Count;
            for (int i = 0, _cnt = m_ArryItem.Length; i < _cnt; i++)
            {
                // Slot i shows list[min + i]. With 5 entries, min 3 and four slots, slots 0 and 1
                // show entries 3 and 4, and slots 2 and 3 are hidden.
                if (min + i >= count)
                {
                    m_ArryItem[i].Hide();
                }
                else
                {
                    m_ArryItem[i].Show(list[min + i]);
                }
            }
        }

        public void Hide()
        {
            for (int i = 0, _cnt = m_ArryItem.Length; i < _cnt; i++)
            {
                m_ArryItem[i].Hide();
            }
        }
    }
}
