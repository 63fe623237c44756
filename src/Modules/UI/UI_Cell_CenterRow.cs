/*
 * Builds one row of the VIP comparison table. It splits the config's f_VIPSubstance on '|' and
 * instantiates one UI_Cell_VipContentNum per piece under the grid.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_CenterRow : MonoBehaviour
    {
        [SerializeField] private UIGrid m_Grid;
        [SerializeField] private GameObject m_Cell;

        private List<UI_Cell_VipContentNum> array = new List<UI_Cell_VipContentNum> {  };

        public void Show(Item_t_vipcontent config, uint rowIndex)
        {
            gameObject.SetActive(true);
            string[] content = config.f_VIPSubstance.Split('|');
            // Cells are built only on the first call. Later calls, with cells already in the list,
            // only reactivate the row and leave the cells' text as it is.
            if (array.Count == 0)
            {
                for (int i = 0; i < content.Length; i++)
                {
                    UI_Cell_VipContentNum wnd = UnityEngine.Object.Instantiate(m_Cell.gameObject, m_Grid.transform).GetComponent<UI_Cell_VipContentNum>();
                    wnd.gameObject.SetActive(true);
                    array.Add(wnd);
                    // Columns are numbered from 1: for "a|b|c" the cells get columns 1, 2 and 3,
                    // which UI_Cell_VipContentNum compares with the player's VIP level.
                    wnd.Show(content[ i ],rowIndex,(ushort)(i+1));
                }
            }
        }
    }
}
