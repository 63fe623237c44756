/*
 * Lays out one row of cabinet cells from a dictionary of entries keyed by ID. Cell i shows the
 * entry whose key sits at position min + i in the key list, and cells past the entry count are
 * hidden. HideAllItem hides every cell, which also releases each cell's icon.
 */
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using JallaRa;

namespace Modules.UI
{
    public class UI_Cell_CabinetRow : MonoBehaviour
    {
        [SerializeField]
        private UI_Cell_CabinetGoods[] m_ArryGoods;

        public void InitData(int min, int max, BlindBoxFilter_Cabine currType, UI_BlindBoxWnd m_Wnd, Dictionary<uint, BlindboxData> data)
        {
            int count = data.Count;
            // Keys are copied into a list so entries can be reached by position. With 5 entries
            // and min = 4 on a row of 3 cells, cell 0 shows the fifth key and cells 1 and 2 are
            // hidden.
            List<uint> keys = new List<uint>(data.Keys);
            for (int i = 0, icount = this.m_ArryGoods.Length; i < icount; i++)
            {
                if (min + i >= count)
                {
                    this.m_ArryGoods[i].HideUI();
                }
                else
                {
                    this.m_ArryGoods[i].ShowUI(currType, m_Wnd, keys[min + i], data[keys[min + i]]);
                }
            }
        }

        public void HideAllItem()
        {
            int num = 0;
            while (num < this.m_ArryGoods.Length)
            {
                this.m_ArryGoods[num].HideUI();
                num++;
            }
        }
    }
}
