/*
 * Holds a fixed set of item cells for one line of the wrapped scroll view and passes each window
 * call on to all of them. InitRow maps cell i to list entry min + i and hides cells past the end
 * of the list, so the last row may be partly empty.
 */
using System.Collections.Generic;
using ClientData;
using Modules.UI;
using Common;
using UnityEngine;

namespace Modules.UI
{
    public class UI_SirenExchangeRow : MonoBehaviour
    {
        [SerializeField]
        UI_SirenExchangeItem[] Items;
        

        /// <summary>
        /// Example: with three cells, min 6 and seven entries, cell 0 shows entry 6 and cells 1 and
        /// 2 are hidden.
        /// </summary>
        public void InitRow(int min, int max, List<Item_t_Witchshop> itemList, UI_SirenExchangeShopWnd exchangeWnd)
        {
            int itemCount = itemList.Count;
            for(int i = 0, count = Items.Length; i < count; i++)
            {
                if (min + i >= itemCount)
                {
                    Items[i].Hide();
                }
                else
                {
                    
                    Items[i].Init(itemList[min + i], exchangeWnd);
                }
            }
        }

        /// <summary>
        /// Each cell checks for itself whether the exchanged ID is its own.
        /// </summary>
        public void RefreshExchanged(ushort itemId)
        {
            for(int i = 0, count = Items.Length; i < count; i++)
            {
                Items[i].RefreshExchanged(itemId);
            }
        }

        public void RefreshSelected(ushort selectedID)
        {
            for (int i = 0; i < Items.Length; i++)
            {
                Items[i].RefreshSelected(selectedID);
            }
        }

        public void CheckClothEquiped(UI_SirenExchangeShopWnd exchangeWnd)
        {
            for (int i = 0; i < Items.Length; i++)
            {
                Items[i].CheckClothEquiped(exchangeWnd);
            }
        }

        public void HideAllItem()
        {
            for(int i = 0, count = Items.Length; i < count; i++)
            {
                Items[i].Hide();
            }
        }
    }
}
