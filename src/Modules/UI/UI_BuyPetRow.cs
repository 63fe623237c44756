/*
 * Fills one row of pet shop slots from a shared list, where slot i shows item min + i or is hidden
 * past the list end. For example, min 6 with three slots and seven items shows item 6 and hides
 * the other two slots.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_BuyPetRow : MonoBehaviour
    {
        [SerializeField]
        UI_CourtyardPetItem[] Items;

        public void InitRow(int min, int max, List<Item_t_home_pet> itemList, UI_CourtyPetCtrl exchangeWnd)
        {
            int count = itemList.Count;
            for (int i = 0, imax = Items.Length; i < imax; ++i)
            {
                if (min + i >= count)
                {
                    Items[i].Hide();
                }
                else
                {
                    Items[i].Init(itemList[min + i], exchangeWnd);
                }
            }
        }
    }
}
