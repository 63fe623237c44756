/*
 * One row of cells in the wrapped scroll list; it maps a slice of the consumable list onto its
 * fixed array of cells.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Spirit_Evolution_ChooseCellRow : MonoBehaviour
    {
        [SerializeField]
        UI_Spirit_Evolution_Cell[] cells;

        /// <summary>
        /// Cell i shows list[min + i], and cells past the end of the list are hidden. For example,
        /// with 3 cells, min 6 and 8 entries, the cells show entries 6 and 7 and the third cell is
        /// hidden.
        /// </summary>
        public void InitData(int min, int max, List<ClientData.ClientSpiritEvolutionConsumble> list,UI_Spirit_Evolution_ChooseWnd controller)
        {
            var count = list.Count;

            for (int i = 0, cnt = cells.Length; i < cnt; i++)
            {
                if (min + i >= count)
                {
                    cells[i].HideUI();
                    continue;
                }
                cells[i].ShowUI(list[min + i],controller);
            }
        }
    }
}
