/*
 * Groups a fixed set of mall item slots into one row of the wrapped list. InitRow fills slot i
 * with entry min+i and hides any slot past the end of the list. For example, with 7 entries and 3
 * slots, the row starting at 6 shows one item and hides two. The equipped refresh only touches
 * active slots.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_IllShop_Row : MonoBehaviour
    {
        [SerializeField]
        private UI_IllShop_Item[] items;

        public void InitRow(int min, int max, List<Item_t_Illustratedhandbook_Mall> mallList, UI_IllShop wnd)
        {
            int count = mallList.Count;
            for (int i = 0, j = items.Length; i < j; i++)
            {
                if (min + i >= count)
                {
                    items[i].HideItem();
                    continue;
                }
                else
                {
                    items[i].InitItem(mallList[min + i], wnd);
                }
            }
        }

        public void RefreshClothEquipedType(UI_IllShop wnd)
        {
            for (int i = 0, j = items.Length; i < j; i++)
            {
                if (items[i].cachedGameObject.activeSelf == true)
                {
                    items[i].CheckClothEquiped(wnd);
                }
            }
        }

        public void HideAllItem()
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].HideItem();
            }
        }
    }
}
