/*
 * Fills a row of preview cells from a slice of an item ID list, and forwards selection and try-on
 * refreshes only to the cells that are visible. ParamCommonCommonRewardPreview pairs a preview
 * type with the item IDs to show.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Modules.UI
{
    public class ParamCommonCommonRewardPreview
    {
        public eCommonRewardPreview rewardType;
        public List<uint> itemIdList = new List<uint>();
    }

    public class UI_CommonRewardPreviewRow : MonoBehaviour
    {
        [SerializeField] UI_CommonRewardPreviewCellCtrl[] m_ArryCell;


        /// <summary>
        /// Cell i shows list[min + i] and hides once that index passes the list end. For example,
        /// with min 8, four cells and 10 items, cells 0 and 1 show items 8 and 9, and cells 2 and 3
        /// are hidden.
        /// </summary>
        public void InitData(int min, int max, List<uint> list, UI_CommonRewardPreviewWnd wnd)
        {
            int itemCount = list.Count;
            for (int i = 0, count = m_ArryCell.Length; i < count; ++i)
            {
                if (min + i >= itemCount)
                {
                    m_ArryCell[i].Hide();
                    continue;
                }

                m_ArryCell[i].Show(list[min + i], wnd);
            }
        }

        public void RefreshIsSelected(uint Id)
        {
            for (int i = 0, count = m_ArryCell.Length; i < count; ++i)
            {
                // Hidden cells are skipped because Hide cleared their item, which SetIsSelected
                // would read.
                if (true == m_ArryCell[i].cachedGameObject.activeSelf)
                {
                    m_ArryCell[i].SetIsSelected(Id);
                }
            }
        }

        public void RefreshClothEquipedType(UI_CommonRewardPreviewWnd wnd)
        {
            for (int i = 0, count = m_ArryCell.Length; i < count; ++i)
            {
                if (true == m_ArryCell[i].cachedGameObject.activeSelf)
                {
                    m_ArryCell[i].CheckClothEquiped(wnd);
                }
            }
        }
    }
}
