/*
 * Builds a row of three exchange cells by cloning the first child, then fills them from a slice of
 * an exchange list and asks the UIGrid to lay them out again. Init must run before the other
 * methods: ResetCell returns early without it, and HideAll and ResetPosition use the Cells and
 * grid that Init sets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{


    public class UI_ExchangeCell_Row : MonoBehaviour
    {
        public UI_ExchangeCell[] Cells { get;private set; }

        UIGrid grid;
        public void Init()
        {
            Cells = new UI_ExchangeCell[3];

            // The first child is the template and becomes cell "1"; the clones are named "2" and
            // "3".
            Transform child = transform.GetChild(0);
            child.gameObject.name = "1";
            Cells[0] = child.gameObject.GetComponent<UI_ExchangeCell>();
            if (Cells[0] == null)
            {
                Cells[0] = child.gameObject.AddComponent<UI_ExchangeCell>();
            }

            for (int i = 1; i < Cells.Length; i++)
            {
                GameObject instance = NGUITools.AddChild(gameObject, child.gameObject);
                instance.name = (i + 1).ToString();
                Cells[i] = instance.GetComponent<UI_ExchangeCell>();
                if (Cells[i] == null)
                {
                    Cells[i] = child.gameObject.AddComponent<UI_ExchangeCell>();
                }
            }

            grid = transform.GetComponent<UIGrid>();
            grid.repositionNow = true;
        }

        /// <summary>
        /// Cell i shows list[min + i] and the cells past the end of the list are hidden; for
        /// example, min 6 with 7 entries shows one cell and hides two.
        /// </summary>
        public void ResetCell(int min, int max, List<Item_t_activity_exchange> list, UI_ExchangeCell.IHandler handler)
        {
            if (Cells == null)
            {
                return;
            }
            for (int i = 0; i < Cells.Length; i++)
            {
                if (min + i < list.Count)
                {
                    Cells[i].ShowUI(list[min + i], handler);
                }
                else
                {
                    Cells[i].HideUI();
                }
            }
            // Asks the grid to place its children again after cells were shown or hidden.
            grid.repositionNow = true;
        }

        public void HideAll()
        {
            for(int i = 0; i < Cells.Length; i++)
            {
                Cells[i].HideUI();
            }
        }

        public void ResetPosition()
        {
            grid.repositionNow = true;
        }
    }


}
