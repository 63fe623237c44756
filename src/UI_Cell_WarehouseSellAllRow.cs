/*
 * Fills a fixed row of sell-all cells from a list starting at index min; cells past the list's end
 * are hidden and max is not read.
 */
using ClientData;
using System.Collections.Generic;
using UnityEngine;

public class UI_Cell_WarehouseSellAllRow : MonoBehaviour
{
    [SerializeField]
    private UI_Cell_WarehouseSellAllItem[] m_ArryItem;

    public void InitData(int min, int max, List<HomeHouseData> list, Modules.UI.UI_Courtyard_WarehouseSellAllWnd Wnd)
    {
        int count = list.Count;
        for(int i = 0;i < m_ArryItem.Length;i++)
        {
            // With 6 items, min 4 and three cells, cells 0 and 1 show items 4 and 5 and cell 2 is
            // hidden.
            if(min + i >= count)
            {
                m_ArryItem[i].HideUI();
            }
            else
            {
                m_ArryItem[i].ShowUI(list[min + i], Wnd);
            }
        }
    }
}
