/*
 * Drives one row of UI_Cell_SynthesisItem cells over a shared formula list, with one InitData
 * overload for each window type a cell can be bound to. The refresh methods loop over all cells,
 * and each cell returns early when it holds no formula.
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
    /// 合成列表一行
    /// </summary>
    public class UI_Cell_SynthesisItemRow : MonoBehaviour
    {
        [SerializeField] private UI_Cell_SynthesisItem[] m_ArryItem;

        /// <summary>
        /// 初始化ALl
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="list"></param>
        public void InitData(int min, int max, List<ClientFormulaData> list,UI_SynthesisWnd wnd)
        {
            int count = list.Count;
            for (int i = 0, iMax = m_ArryItem.Length; i < iMax; ++i)
            {
                // Cell i shows list[min + i], and cells past the end of the list are hidden; with
                // 3 cells, min 6 and 7 formulas, only cell 0 is shown.
                if (min + i >= count)
                {
                    m_ArryItem[i].HideUI();
                    continue;
                }

                m_ArryItem[i].ShowUI(list[min + i], wnd);
            }
        }

        public void InitData(int min, int max, List<ClientFormulaData> list, UI_MagicShopWnd wnd)
        {
            int count = list.Count;
            for (int i = 0, iMax = m_ArryItem.Length; i < iMax; ++i)
            {
                if (min + i >= count)
                {
                    m_ArryItem[i].HideUI();
                    continue;
                }

                m_ArryItem[i].ShowUI(list[min + i], wnd);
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

        /// <summary>
        /// 刷新当前所有的Item
        /// </summary>
        public void RefeshAllItem()
        {
            for (int i = 0, iMax = m_ArryItem.Length; i < iMax; ++i)
            {
                // Re-runs each cell's material check against the current held counts.
                m_ArryItem[i].CheckedIsCanCompose();
            }
        }

        //设置子item风格
        public void UpdateStyle()
        {
            for (int i = 0, iMax = m_ArryItem.Length; i < iMax; ++i)
            {
                // Refreshes each cell's selection marker from its window's current formula.
                m_ArryItem[i].SetStyle();
            }
        }
    }
}
