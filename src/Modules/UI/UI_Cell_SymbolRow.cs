/*
 * Fills a row of symbol cells from offset min, giving cell i the 1-based index min+i+1 and hiding
 * cells at or beyond the symbol's f_MaxNum; with min 6 and f_MaxNum 8, only the first two cells
 * show.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_SymbolRow: MonoBehaviour
    {
        [SerializeField] private UI_Cell_Symbol[] m_ArrySymbol;

        public void InitData(int min, int max, Item_t_symbol symbol, bool isZoom)
        {
            int maxNum = symbol.f_MaxNum;
            for (int i = 0, imax = m_ArrySymbol.Length; i < imax; i++)
            {
                if (min + i >= maxNum)
                {
                    m_ArrySymbol[i].Hide();
                }
                else
                {
                    m_ArrySymbol[i].Show(min + i + 1, symbol, isZoom);
                }
            }
        }
    }
}
