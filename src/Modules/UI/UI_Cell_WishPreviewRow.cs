/*
 * Lays out a fixed row of preview cells over a slice of a shared item list. Cell i shows list[min
 * + i], or hides when that index runs past the list. The refresh methods touch only active cells
 * and pass selection or try-on changes down to them.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_WishPreviewRow : MonoBehaviour
    {
        [SerializeField] UI_Cell_WishPreviewItem[] m_ArryCell;

        public void InitData(int min, int max, List<ClientItemData> list, Dictionary<uint, bool> dicOutOfPrint, UI_WishingWellPreview wnd)
        {
            int count = list.Count;
            for (var i = 0; i < m_ArryCell.Length; ++i)
            {
                // For example, with 10 items, min 8 and four cells, cells 0 and 1 show items 8 and
                // 9, and cells 2 and 3 hide.
                if ((min + i) >= count)
                {
                    m_ArryCell[i].Hide();
                }
                else
                {
                    // The out-of-print flag is just key presence in dicOutOfPrint; the stored
                    // value is not read.
                    m_ArryCell[i].Show(list[min + i], dicOutOfPrint.ContainsKey(list[min + i].ItemID), wnd);
                }
            }
        }

        public void RefreshIsSelected(ClientItemData itemData)
        {
            for (var i = 0; i < m_ArryCell.Length; ++i)
            {
                if (m_ArryCell[i].cachedGameObject.activeSelf)
                {
                    m_ArryCell[i].SetIsSelected(itemData);
                }
            }
        }

        public void RefreshClothEquipedType(UI_WishingWellPreview wnd)
        {
            for (var i = 0; i < m_ArryCell.Length; ++i)
            {
                if (m_ArryCell[i].cachedGameObject.activeSelf)
                {
                    m_ArryCell[i].CheckClothEquiped(wnd);
                }
            }
        }
    }
}
