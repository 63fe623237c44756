/*
 * Fills a fixed row of preview slots from a run of entries in a hatch config list.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    class UI_Cell_SpiritHatchPreviewRow : MonoBehaviour
    {
        [SerializeField]
        UI_Cell_SpiritHatchPreviewItem[] m_ArryItem;

        public void InitData(int min, int max, List<Item_t_spirit_hatch> list)
        {
            int count = list.Count;
            // Slot i shows list[min + i], or is hidden when that index passes the end. With 5
            // entries, min 4 and 3 slots, slot 0 shows list[4] and slots 1 and 2 are hidden.
            for (int i = 0, count2 = m_ArryItem.Length; i < count2; i++)
            {
                if (min + i >= count)
                {
                    m_ArryItem[i].Hide();
                    continue;
                }
                m_ArryItem[i].Show(list[min + i]);
            }
        }

        public void Hide()
        {
            for (int i = 0, count2 = m_ArryItem.Length; i < count2; i++)
            {
                m_ArryItem[i].Hide();
            }
        }
    }
}
