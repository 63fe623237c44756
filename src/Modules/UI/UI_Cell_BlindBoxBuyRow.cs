/*
 * Lays out one row of goods cells in the blind-box purchase window and passes row-wide commands to
 * each cell. InitData maps cell i to entry min + i of the style ID list, showing it, or hiding the
 * cell once that index passes the goods count. The other methods call the same cell method on
 * every slot in the row, including hidden ones.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_BlindBoxBuyRow : MonoBehaviour
    {
        /// <summary>
        /// 缓存商品格子
        /// </summary>
        [SerializeField]
        private UI_Cell_BlindBoxBuyGoods[] m_ArryGoods;

        /// <summary>
        /// 必须调用的  初始化数据
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="goods"></param>
        public void InitData(int min, int max, List<Item_t_blindbox> goods, UI_BlindBoxBuyWnd m_BuyWnd, List<ushort> m_CurrVecID)
        {
            // The bound comes from goods, but IDs are read from m_CurrVecID, so that list must be
            // at least as long for every index shown. Example: min 6, three cells, 7 goods: cell 0
            // shows index 6, and cells 1 and 2 are hidden.
            var m_Count = goods.Count;
            
            for (int i = 0,max1 = m_ArryGoods.Length; i < max1; i++)
            {
                if (min + i >= m_Count)
                {
                    m_ArryGoods[i].HideUI();
                }
                else
                {
                    m_ArryGoods[i].ShowUI(m_BuyWnd, m_CurrVecID[min + i]);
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

        /// <summary>
        /// Puts every cell into little or super lucky mode; purchased cells skip this inside
        /// LuckSelsect.
        /// </summary>
        public void LuckAllSelsect(bool m_isLittleLuck)
        {
            for (int i = 0, max = m_ArryGoods.Length; i < max; i++)
            {
                m_ArryGoods[i].LuckSelsect(m_isLittleLuck);
            }
        }

        /// <summary>
        /// 幸运所有的tips
        /// </summary>
        public void CancelAllTips()
        {
            for (int i = 0, max = m_ArryGoods.Length; i < max; i++)
            {
                m_ArryGoods[i].CancelTips();
            }
        }

        /// <summary>
        /// 当前行的所有物品都选中
        /// </summary>
        public void AllSelect()
        {
            for (int i = 0, max = m_ArryGoods.Length; i < max; i++)
            {
                m_ArryGoods[i].SelectSelf();
            }
        }

        /// <summary>
        /// 当前行的所有物品都取消选择
        /// </summary>
        public void AllCancel()
        {
            for (int i = 0, max = m_ArryGoods.Length; i < max; i++)
            {
                m_ArryGoods[i].CancelSelf();
            }
        }

        /// <summary>
        /// 购买功能完成后刷新当前UI
        /// </summary>
        public void AllRefresh()
        {
            // Resets every cell after a purchase round; purchased cells are unlocked through
            // RefreshShow.
            for (int i = 0, max = m_ArryGoods.Length; i < max; i++)
            {
                m_ArryGoods[i].RefreshShow();
            }
        }
    }
}
