/*
 * Fills a fixed row of warehouse cells from a list starting at index min, showing list[min + i] in
 * cell i and hiding cells past the list's end.
 */
using ClientData;
using System.Collections.Generic;
using UnityEngine;

public class UI_Cell_WarehouseRow : MonoBehaviour
{
    [SerializeField]
    private UI_Cell_WarehouseItem[] m_ArryItem;

    public void InitData(int min,int max,List<HomeHouseData> list, Modules.UI.UI_Courtyard_WarehouseWnd warehouseWnd)
    {
        int count = list.Count;
        for(int i = 0;i < m_ArryItem.Length;i++)
        {
            // For example, a list of 10 with min 8 and four cells shows items 8 and 9 in cells 0
            // and 1 and hides cells 2 and 3; max is not read.
            if(min + i >= count)
            {
                m_ArryItem[i].HideUI();
            }
            else
            {
                m_ArryItem[i].ShowUI(list[min +i], warehouseWnd);
            }
        }
    }
}
