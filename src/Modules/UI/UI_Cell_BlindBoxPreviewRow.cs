/*
 * Lays out one row of a style preview grid by mapping its fixed set of cells onto the full style
 * list, starting at min. Cell i shows entry min + i, and any cell past the end of the list is
 * hidden. UpdateUI and CleanAllData pass the selection refresh and the asset release down to each
 * cell.
 */
using System.Collections.Generic;
using UnityEngine;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_BlindBoxPreviewRow : MonoBehaviour
    {
        [SerializeField]
        private UI_Cell_BlindBoxPreviewGoods[] m_ArryGoods;

        public void InitData(int min, int max, List<Item_t_blindbox> m_allConfig, List<ushort> _ListHaveStye, UI_BlindBoxBuyWnd wnd)
        {
            int iAllConfigCount = m_allConfig.Count;
            for (int i = 0, icount = m_ArryGoods.Length; i < icount; i++)
            {
                // With 7 styles and min = 6 on a row of 4 cells, cell 0 shows index 6 and cells 1
                // to 3 are hidden.
                if (min + i >= iAllConfigCount)
                {
                    m_ArryGoods[i].HideUI();
                }
                else
                {
                    m_ArryGoods[i].ShowUI(m_allConfig[min + i], _ListHaveStye, min + i, wnd);
                }
            }
        }

        public void UpdateUI()
        {
            for (int i = 0, icount = m_ArryGoods.Length; i < icount; i++)
            {
                m_ArryGoods[i].RefreshUI();
            }
        }

        public void CleanAllData()
        {
            for (int i = 0, icount = m_ArryGoods.Length; i < icount; i++)
            {
                m_ArryGoods[i].CleanData();
            }
        }
    }
}
