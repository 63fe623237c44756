/*
 * Fills one row of shop cells from a shared data collection, showing entry min + i in the i-th
 * child cell or hiding that cell past the end of the collection.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Coutryard_PurchaseRow : MonoBehaviour {
        private List<UI_Cell_Courtyard_Purchase> m_ArryItem;
        /// <summary>
        /// Cells are collected once from the direct children in hierarchy order, and each child is
        /// expected to carry a UI_Cell_Courtyard_Purchase.
        /// </summary>
        private void Awake()
        {
            m_ArryItem = new List<UI_Cell_Courtyard_Purchase>();

            int child_Count = transform.childCount;
            for (int i = 0; i < child_Count; i++)
            {
                GameObject obj = transform.GetChild(i).gameObject;
                UI_Cell_Courtyard_Purchase ucc = obj.GetComponent<UI_Cell_Courtyard_Purchase>();
                m_ArryItem.Add(ucc);
            }
        }

        /// <summary>
        /// With min 8, four cells and a count of 10, entries 8 and 9 are shown and the last two
        /// cells are hidden, which also unloads their textures.
        /// </summary>
        public void InitData(int min, int max, CourtyardShopDataColl list)
        {
            var count = list.count;
            for (int i = 0, imax = m_ArryItem.Count; i < imax; ++i)
            {
                if (min + i >= count)
                {
                    m_ArryItem[i].HideUI();
                }
                else
                {
                    m_ArryItem[i].ShowUI(list.GetDataValueAt(min + i));
                }
            }
        }

        public void HideAllItem()
        {
            for (int i = 0, imax = m_ArryItem.Count; i < imax; ++i)
            {
                m_ArryItem[i].HideUI();
            }
        }
    }
}
