/*
 * Manages a fixed row of transformation item slots, filling them from a slice of an item list that
 * starts at min and hiding the slots past the list's end.
 */
using UnityEngine;
using System.Collections.Generic;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_TransformationRow : MonoBehaviour
    {
        [SerializeField]
        private UI_Cell_Transformation_Item[] m_ArryItem;

        public void InitData(int min, int max, List<ClientItemData> list, UI_MagicChangeClothWnd Wnd)
        {
            int listCount = list.Count;

            int arrayCount = m_ArryItem.Length;
            for (int i = 0; i < arrayCount; i++)
            {
                // Slot i shows list[min + i]; with min 8, four slots and 10 items, the first two
                // slots show items 8 and 9 and the last two are hidden.
                if (min + i < listCount)
                {
                    m_ArryItem[i].ShowUI(list[min + i], Wnd);
                }
                else
                {
                    m_ArryItem[i].HideUI();
                }
            }
        }

        public void RefreshClothEquipedType(UI_MagicChangeClothWnd Wnd)
        {
            int arrayCount = m_ArryItem.Length;
            for (int i = 0; i < arrayCount; i++)
            {
                // Hidden slots are skipped when the equipped marks are refreshed.
                if (m_ArryItem[i].cachedGameObject.activeSelf)
                {
                    m_ArryItem[i].CheckClothEquiped(Wnd);
                }
            }
        }

        public void HideAllItem()
        {
            int arrayCount = m_ArryItem.Length;
            for (int i = 0; i < arrayCount; i++)
            {
                m_ArryItem[i].HideUI();
            }
        }
    }
}
