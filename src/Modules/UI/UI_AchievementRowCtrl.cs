/*
 * Fills a fixed row of achievement cells from a shared list, starting at offset min: cell i shows
 * list[min + i], and cells past the end of the list are hidden. For example, with 7 items, min 6
 * and 4 cells, cell 0 shows item 6 and cells 1 to 3 are hidden.
 */
using System.Collections.Generic;
using ClientData;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    public class UI_AchievementRowCtrl : MonoBehaviour
    {
        [SerializeField] private UI_Cell_AchievementItem[] m_ArryItem;


        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="list">要显示的列表</param>
        public void InitData(int min, int max, List<AchievementItemInfo> list)
        {
            int maxCount = list.Count;
            for (int i = 0, length = m_ArryItem.Length; i < length; i++)
            {
                if (min + i >= maxCount)
                {
                    m_ArryItem[i].HideUI();
                }
                else
                {
                    m_ArryItem[i].ShowUI(list[min + i]);
                }
            }
        }

        public void HideAllItem()
        {
            for (int i = 0, length = m_ArryItem.Length; i < length; i++)
            {
                m_ArryItem[i].HideUI();
            }
        }
    }
}
