/*
 * One wrap row that shows a run of consecutive spirits from the shared list, starting at min,
 * across its fixed cells.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// CF_Main_UI_Spirit_Team_Edit_ChooseCellGroup的行为组件
    /// </summary>
    public class UI_Spirit_Team_Edit_ChooseCellGroup : MonoBehaviour
    {
        [SerializeField] private UI_Spirit_Team_Edit_ChooseItem[] cells = new UI_Spirit_Team_Edit_ChooseItem[0];
        public void InitData(int min , int max ,List<ClientData.ClientSpiritData> list, UI_Spirit_Team_Edit_Choose inter)
        {
            int count = list.Count;
            for (int i = 0, icnt = cells.Length; i < icnt; ++i)
            {
                // Cells past the list end hide. With 7 spirits, min 6 and 3 cells, cell 0 shows
                // list[6] and cells 1 and 2 hide.
                if (min + i >= count)
                {
                    cells[i].HideUI();
                }
                else 
                {
                    cells[i].ShowUI(list[min+i], inter);
                }
            }
        }
    }
}
