/*
 * Tracks how many units of one item the player chooses to spend and the exp that choice yields,
 * keeping two bound UI cells refreshed. Selected must run before AddUseCount or UnSelected,
 * because those call UpdateCell on the cells it stores. The comparer puts owned items first and
 * then higher per-unit exp.
 */
using System;
using System.Collections.Generic;

using Modules.UI;

namespace ClientData
{
    public class SpiritExpItem
    {
        public ClientItemData itemData;
        public UInt16 ownCount;
        public UInt16 useCount;
        public UInt32 addExp;
        public bool isSelected;

        public UI_Cell_SpiritSelectItem selectItemUI;
        public UI_Cell_SpiritExpItem expItemUI;

        public bool AddUseCount()
        {
            // The sum is computed as int, so it cannot wrap. With ownCount 3 and useCount 3 this
            // returns false and nothing changes.
            if (useCount + 1 > ownCount)
            {
                return false;
            }

            useCount++;

            // Recomputed before the UI refresh so the cells show the new addExp.
            UpdatePrice();

            this.selectItemUI.UpdateCell();
            this.expItemUI.UpdateCell();
            return true;
        }

        /// <summary>
        /// Starts at one unit, binds the cells and then refreshes them; calling it again rebinds
        /// the cells and resets useCount to 1.
        /// </summary>
        public void Selected(UI_Cell_SpiritSelectItem select, UI_Cell_SpiritExpItem expItem)
        {
            isSelected = true;
            useCount = 1;
            UpdatePrice();
            this.selectItemUI = select;
            this.expItemUI = expItem;

            selectItemUI.UpdateCell();
            expItemUI.UpdateCell();
        }

        public void UnSelected()
        {
            isSelected = false;
            useCount = 0;
            addExp = 0;

            // The cells are refreshed while still referenced and only then released.
            selectItemUI.UpdateCell();
            expItemUI.UpdateCell();
            selectItemUI = null;
            expItemUI = null;
        }

        public void UpdatePrice()
        {
            // For example, useCount 4 and f_Assignment 250 give addExp 1000.
            addExp = useCount * itemData.ConfigData.f_Assignment;
        }
    }

    public class SpiritExpItemComparer : IComparer<SpiritExpItem>
    {
        public int Compare(SpiritExpItem a, SpiritExpItem b)
        {
            // Owned items sort before unowned ones; when both or neither are owned, comparison
            // falls through to exp value.
            if (a.ownCount == 0 && b.ownCount > 0)
            {
                return 1;
            }
            if (b.ownCount == 0 && a.ownCount > 0)
            {
                return -1;
            }

            // Comparing b to a gives descending f_Assignment, so the richest exp item comes first.
            return b.itemData.ConfigData.f_Assignment.CompareTo(a.itemData.ConfigData.f_Assignment);
        }
    }
}
