/*
 * Fills a fixed row of map item cells from a slice of a shared list. Each slot shows the list
 * entry at the row's start offset plus the slot's position. Slots past the end of the list are
 * hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;
namespace Modules.UI
{
    public class UI_MapRow : MonoBehaviour
    {
        [SerializeField]
        private UI_CellMapItemCtrl[] m_ArryItem;

        /// <summary>
        /// Example: with 4 slots, min 8 and a list of 10, slots 0 and 1 show entries 8 and 9, and
        /// slots 2 and 3 are hidden.
        /// </summary>
        public void InitData(int min, int max, List<PersonalShowPokedexItem> list)
        {
            int curCount = list.Count;

            int len = m_ArryItem.Length;
            for (int i = 0; i < len; i++)
            {
                if (min + i < curCount)
                {
                    m_ArryItem[i].ShowUI(list[min + i]);
                }
                else
                {
                    m_ArryItem[i].HideUI();
                }
            }

        }

        /// <summary>
        /// 将所有格子隐藏
        /// </summary>
        public void HideAllItem()
        {
            int len = m_ArryItem.Length;
            for (int i = 0; i < len; i++)
            {
                m_ArryItem[i].HideUI();
            }
        }
    }
}
