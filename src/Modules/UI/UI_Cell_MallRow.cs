/*
 * Drives one row of mall goods cells over a shared goods list. InitData binds cell i to list[min +
 * i] and hides the cells that fall past the end of the list. The other methods pass hide, try-on
 * refresh and effect visibility to every cell in the row.
 */
using System.Collections.Generic;
using Common;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 一行商品格子
    /// </summary>
    public class UI_Cell_MallRow : MonoBehaviour
    {
        /// <summary>
        /// 一行的item
        /// </summary>
        [SerializeField] private UI_Cell_MallGoods[] m_ArryGoods;

        /// <summary>
        /// 初始化一行数据
        /// </summary>
        public void InitData(int min, int max, List<ClientGoodsData> list, UI_MallWnd bagWnd)
        {
            // Example: 10 goods, min 8 and 4 cells. Cells 0 and 1 show goods 8 and 9, and cells 2
            // and 3 are hidden.
            int totalNum = list.Count;
            for (int i = 0, count = m_ArryGoods.Length; i < count; i++)
            {
                // Past the end of the list the cell is hidden and unbound rather than left showing
                // stale goods.
                if (min + i >= totalNum)
                {
                    m_ArryGoods[i].HideUI();
                }
                else
                {
                    m_ArryGoods[i].ShowUI(list[min + i], bagWnd);
                }
            }
        }

        /// <summary>
        /// 隐藏单位格子
        /// </summary>
        public void HideAllItem()
        {
            for (int i = 0, count = m_ArryGoods.Length; i < count; i++)
            {
                m_ArryGoods[i].HideUI();
            }
        }

        /// <summary>
        /// 更新试穿结果
        /// </summary>
        public void UpdateIsTryOn(UI_MallWnd bagWnd)
        {
            for (int i = 0, count = m_ArryGoods.Length; i < count; i++)
            {
                m_ArryGoods[i].CheckIsTryOn(bagWnd);
            }
        }

        /// <summary>
        /// 是否显示品质特效
        /// </summary>
        public void ShowEffect(bool show)
        {
            for (int i = 0, count = m_ArryGoods.Length; i < count; i++)
            {
                m_ArryGoods[i].EffectShow(show);
            }
        }
    }
}
