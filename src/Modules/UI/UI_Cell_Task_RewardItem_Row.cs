/*
 * Fills a fixed row of reward slots from a list, using min as the list index of the first slot and
 * hiding slots past the list's end. Example: min 6, four slots and eight rewards shows entries 6
 * and 7 and hides the last two slots.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Cell_Task_RewardItem_Row : MonoBehaviour
    {
        [SerializeField]
        UI_Cell_Task_RewardItem[] m_ArryItem;

        public void InitData(int min, int max, List<RewardItemElem> list,UI_Task_BuyActiveLevelWnd buyActiveLevelWnd)
        {
            int count = list.Count;

            for (int i = 0; i < m_ArryItem.Length; i++)
            {
                if (min + i >= count)
                {
                    m_ArryItem[i].gameObject.SetActive(false);
                    continue;
                }
                m_ArryItem[i].Show(list[min + i]);
                Debug.Log((min + i).ToString() + " open");
            }
        }
    }

}
