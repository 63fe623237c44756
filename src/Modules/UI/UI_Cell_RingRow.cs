/*
 * A row of ring cells that shows a slice of the ring list and can hide or repaint all its cells.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    class UI_Cell_RingRow : MonoBehaviour
    {
        [SerializeField] UI_Cell_ChruchRingItem[] m_ArryGoods;
        /// <summary>
        /// Slot i shows list[min + i] or hides once that index reaches the list count. For example,
        /// with 5 rings, 3 slots and min 3, slots 0 and 1 show rings 3 and 4 and slot 2 hides.
        /// </summary>
        public void InitData(int min, int max, List<ClientData.Ring> list, UI_ChurchRingWnd ringWnd)
        {
            int count = list.Count;
            for (int i = 0, len = m_ArryGoods.Length; i < len; i++)
            {
                if (min + i >= count)
                {
                    m_ArryGoods[i].HideUI();
                }
                else
                {
                    m_ArryGoods[i].Show(list[min + i], ringWnd);
                }
            }
        }

        public void HideAllItem()
        {
            for (int i = 0, len = m_ArryGoods.Length; i < len; i++)
            {
                m_ArryGoods[i].HideUI();
            }
        }

        public void ResetBG()
        {
            for (int i = 0, len = m_ArryGoods.Length; i < len; i++)
            {
                m_ArryGoods[i].RefreshBG();
            }
        }
    }
}
