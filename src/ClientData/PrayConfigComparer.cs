/*
 * Sorts pray items by f_DefaultTheme in descending order, because b is compared against a.
 */
using System.Collections.Generic;

namespace ClientData
{
    public sealed class PrayConfigComparer : IComparer<Item_t_pray>
    {
        public int Compare(Item_t_pray a, Item_t_pray b)
        {
            return b.f_DefaultTheme.CompareTo(a.f_DefaultTheme);
        }
    }
}
