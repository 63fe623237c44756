/*
 * Lays out one row of UI_Cell_DiyItem cells over a shared item list and passes row-level calls on
 * to each cell. InitData maps the row's cells onto list entries starting at min. The other methods
 * forward refresh, selection and try-on checks to the cells.
 */
using System.Collections.Generic;
using ClientData;
using UIAnimation;
using Common;
using JallaRa;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 单属性行
    /// </summary>
    public class UI_Cell_DiyItemRow : MonoBehaviour
    {
        [SerializeField] private UI_Cell_DiyItem[] m_ArryItem;

          
        public void InitData(int min, int max, List<ClientItemData> list,UI_Cell_DiyItem.IHandler m_ihander)
        {  
            
            int count = list.Count;
            for (int i = 0, iMax = m_ArryItem.Length; i < iMax; ++i)
            {
                // Cell i shows list[min + i]; for example, with 4 cells, min 8 and 10 entries,
                // cells 0 and 1 show entries 8 and 9, and cells 2 and 3 are hidden.
                if (min + i >= count)
                {
                    m_ArryItem[i].HideUI();
                    continue;
                }
                m_ArryItem[i].ShowUI(m_ihander, list[min + i]);
            }
        }

        /// <summary>
        /// 隐藏当前所有的Item
        /// </summary>
        public void HideAllItem()
        {
            for (int i = 0, iMax = m_ArryItem.Length; i < iMax; ++i)
            {
                m_ArryItem[i].HideUI(); 
            }
        }

        public void RefreshClothEquipedType(UI_DiyCtrl diyCtrl)
        {
            for (int i = 0, iMax = m_ArryItem.Length; i < iMax; ++i)
            {
                // Hidden cells are skipped, so their leftover data does not change the marker.
                if (m_ArryItem[i].cachedGameObject.activeSelf)
                {
                    m_ArryItem[i].CheckClothEquiped(diyCtrl);
                } 
            }
        }

        /// <summary>
        /// 外部刷新
        /// </summary>
        public void UpdateUI()
        {
            foreach (var item in m_ArryItem)
            {
                // Runs on every cell, hidden or not; each cell returns early when it has no dye
                // config.
                item.UpdateUI();
            }
        }

      

        /// <summary>
        /// 查找选中对象
        /// </summary>
        /// <param name="jumpSelectItem"></param>
        public void FindSelctItem(ClientItemData jumpSelectItem)
        {
            foreach (var item in m_ArryItem)
            {
                item.FindSelctItem(jumpSelectItem); 
            }
        }

        public void Show(ClientItemData data)
        {             
            for (int i = 0, iMax = m_ArryItem.Length; i < iMax; ++i)
            {
                if (m_ArryItem[i].cachedGameObject.activeSelf)
                {
                    if (m_ArryItem[i].ItemData != null)
                    {
                        Debug.Log(m_ArryItem[i].ItemData == null);
                        // Marks only the shown cell whose item has the same SingleID as data and
                        // clears the marker on the other shown cells.
                        bool isSelect = m_ArryItem[i].ItemData.SingleID == data.SingleID;
                        m_ArryItem[i].SetStyle(isSelect);
                    }
                    
                }
            }
        }

    }
}
