/*
 * One row of bag cells filled from a shared item list: InitData gives cell i the entry at min + i
 * and hides cells past the end of the list. The other methods forward refresh, hide, effect and
 * lookup calls to each cell.
 */
using ClientData;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 背包一行物品UI
    /// </summary>
    public class UI_Cell_BagRow : MonoBehaviour
    {
        [SerializeField]
        UI_Cell_BagItem[] m_ArryItem;

        public void InitData(int min, int max, List<ClientItemData> list, UI_BagWnd bagWnd, bool isQuickResolve, bool isStarUp)
        {
            // E.g. with 10 items, min 8 and four cells, cells 0 and 1 show items 8 and 9 and cells
            // 2 and 3 are hidden. The window is asked about isLeftOne only in quick-resolve mode.
            int itemCount = list.Count;
            for (int i = 0, imax = m_ArryItem.Length; i < imax; i++)
            {
                if (min + i >= itemCount)
                {
                    m_ArryItem[i].Show = false;
                    continue;
                }

                bool isLeftOne = false;
                if (isQuickResolve)
                {
                    isLeftOne = bagWnd.IsLeftOne(list[min + i]);
                }
                m_ArryItem[i].ShowUI(list[min + i], bagWnd, isQuickResolve, isStarUp, isLeftOne);
            }
        }

        public void RefreshClothEquipedType(UI_BagWnd bagWnd)
        {
            for (int i = 0, imax = m_ArryItem.Length; i < imax; i++)
            {
                // Only active cells get their try-on markers refreshed.
                if (m_ArryItem[i].gameObject.activeSelf)
                {
                    m_ArryItem[i].CheckClothEquiped(bagWnd);
                }
            }
        }

        public void HideAllItem()
        {
            for (int i = 0, imax = m_ArryItem.Length; i < imax; i++)
            {
                m_ArryItem[i].Show = false;
            }
        }

        public void ShowEffect(bool show)
        {
            for (int i = 0, imax = m_ArryItem.Length; i < imax; i++)
            {
                m_ArryItem[i].EffectShow(show);
            }
        }

        public UI_Cell_BagItem CellBag(long singleId)
        {
            // Returns the cell whose item has this SingleID, or null; cells without ItemData are
            // skipped.
            for (int i = 0, imax = m_ArryItem.Length; i < imax; i++)
            {
                if (m_ArryItem[i].ItemData != null && m_ArryItem[i].ItemData.SingleID == singleId)
                {
                    return m_ArryItem[i];
                }
            }
            return null;
        }
    }
}
