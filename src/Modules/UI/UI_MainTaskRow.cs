/*
 * Fills one row of key slots from a list. min is a row index, so slot i shows list[min * slots +
 * i], and slots past the end are hidden. Example: four slots, row 2 and ten keys show entries 8
 * and 9. Every slot is registered with the task controller, whether shown or not.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_MainTaskRow : MonoBehaviour
    {
       [SerializeField]
       KeyCtrl[] m_ArryItem;

        public void InitData(int min, int max, List<MainKeyData> list, MainTaskCtrl taskCtrl)
        {
            int count = list.Count;
            int row = min;

            for (int i = 0, length = m_ArryItem.Length; i < length; i++)
            {
                taskCtrl.AddKeyCtrl(m_ArryItem[i]);
                if (row * length + i >= count)
                {
                    m_ArryItem[i].HideUI();
                }
                else
                {
                    m_ArryItem[i].ShowUI(list[row * length + i]);
                }
            }
        }

        public void HideAllItem()
        {
            for (int i = 0, length = m_ArryItem.Length; i < length; i++)
            {
                m_ArryItem[i].HideUI();
            }
        }
    }
}
