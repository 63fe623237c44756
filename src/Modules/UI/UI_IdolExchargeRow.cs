/*
 * One row of the exchange scroll list, holding a fixed array of item slots and forwarding each
 * window command to every slot. InitRow fills slot i with list entry min + i and hides slots past
 * the end: with 10 entries, 4 slots and min 8, slots 0 and 1 show entries 8 and 9 and slots 2 and
 * 3 are hidden.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;
using JallaRa;

namespace Modules.UI
{
    public class UI_IdolExchargeRow : MonoBehaviour
    {   
        [SerializeField]
        private UI_IdolExchangeItem[] Items;

        public void InitRow(int min, int max,List<Item_t_idolshop> itemList,UI_IdolExchangeWnd exchangeWnd)
        {         
            int idListLen = itemList.Count;
            for (int i = 0, len = Items.Length; i < len; i++)
            {
                if (min + i >= idListLen)
                {
                    Items[i].Hide();
                    continue;
                }
                Items[i].Init(itemList[min + i],exchangeWnd);
            }
        }

        public void RefreshExchanged(ushort itemId)
        {
            for (int i = 0, len = Items.Length; i < len; i++)
            {
                Items[i].RefreshExchanged(itemId);
            }
        }

        public void RefreshSelected()
        {
            for (int i = 0; i < Items.Length; i++)
            {
                Items[i].RefreshSelected();
            }
        }      

        /// <summary>
        /// Passes the selected exchange ID to every slot, including hidden ones.
        /// </summary>
        public void RefreshSelected(ushort selectedID)
        {
            for (int i = 0; i < Items.Length; i++)
            {
                Items[i].RefreshSelected(selectedID);
            }
        }

        /// <summary>
        /// Each slot receives the window so it can check its own equipped state.
        /// </summary>
        public void CheckClothEquiped(UI_IdolExchangeWnd exchangeWnd)
        {
            for(int i = 0; i < Items.Length; i++)
            {
                Items[i].CheckClothEquiped(exchangeWnd);
            }
        }

        public void HideAllItem()
        {
            for (int i = 0, len = Items.Length; i < len; i++)
            {
                Items[i].Hide();
            }
        }
    }
}
