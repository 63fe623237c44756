/*
 * Fills one row of the quick-resolve grid, assigning consecutive items from a list to a fixed set
 * of item cells.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class UI_QuickResolveRow : MonoBehaviour
    {
        [SerializeField] private UI_QuickResolveItem[] itemArray;

        public void InitData(int min, int max, List<ClientItemData> list)
        {
            int start = min;
            int tempCount = list.Count;
            for (int i = 0, count = itemArray.Length; i < count; i++)
            {
                // Slots past the end of the list are hidden. For example, min 8 with 3 slots and
                // 10 items shows items 8 and 9 and hides the third slot.
                if (start + i >= tempCount)
                {
                    itemArray[i].HideUI();
                }
                else
                {
                    itemArray[i].ShowUI(list[start + i]);
                }
            }
        }

        public void HideAllItem()
        {
            for (int i = 0, count = itemArray.Length; i < count; i++)
            {
                itemArray[i].HideUI();
            }
        }
    }
}
