/*
 * Fills one row of the blind-box mall list. Cell i shows series min + i from goods, or is hidden
 * once that index reaches the list length. HideAllItem hides every cell in the row.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_BlindBoxMallRow : MonoBehaviour
    {
        /// <summary>
        /// 缓存商品格子
        /// </summary>
        [SerializeField] private UI_Cell_BlindBoxMallGoods[] m_ArryGoods;

        /// <summary>
        /// 必须调用的  初始化数据
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="goods"></param>
        public void InitData(int min, int max, List<Item_t_blindbox_series> goods, UI_BlindBoxWnd m_Wnd)
        {
            var m_Count = goods.Count;

            for (int i = 0, max1 = m_ArryGoods.Length; i < max1; i++)
            {
                // Example: 10 series, min 8, four cells: cells 0 and 1 show series 8 and 9, and
                // cells 2 and 3 are hidden, which also releases their icons.
                if (min + i >= m_Count)
                {
                    m_ArryGoods[i].HideUI();
                }
                else
                {
                    m_ArryGoods[i].ShowUI(goods[min + i], m_Wnd);
                }
            }
        }

        /// <summary>
        /// 强制清理所有的物品
        /// </summary>
        public void HideAllItem()
        {
            for (int i = 0, max = m_ArryGoods.Length; i < max; i++)
            {
                m_ArryGoods[i].HideUI();
            }
        }
    }
}
