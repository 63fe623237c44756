/*
 * Shows or hides the fixed item slots of one row depending on how many items exist in total.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_HotSpringCell_Row : MonoBehaviour
    {
        [SerializeField] private UI_HotSpringCell_Item[] itemArray;

        /// <summary>
        /// Slot i is shown when min + i is below count. For example, with min 8, count 10 and four
        /// slots, slots 0 and 1 are shown and slots 2 and 3 are hidden.
        /// </summary>
        public void InitData(int min, int max, int count)
        {
            for (int i = 0, len = itemArray.Length; i < len; i++)
            {
                if ((min + i) >= count)
                {
                    itemArray[i].HideUI();
                }
                else
                {
                    itemArray[i].ShowUI();
                }
            }
        }

        public void HideAllItem()
        {
            
        }
    }
}
